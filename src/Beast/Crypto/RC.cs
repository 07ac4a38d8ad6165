namespace Beast.Crypto
{
	using System.Text;
	using System.Security.Cryptography;

	public class RC
	{
		/// <summary>
		/// RC2 解密函数
		/// </summary>
		/// <param name="src">需要解密的源字符串</param>
		/// <param name="key">解密秘钥</param>
		/// <param name="mode">解密模式，默认ECB</param>
		/// <param name="padding">选择何种方式填充，默认None</param>
		/// <returns>解密后的字符串</returns>
		public static string RC2Decrypt(string src, string key,CipherMode mode = CipherMode.ECB,PaddingMode padding = PaddingMode.None)
		{
			return RC2Decrypt(Encoding.UTF8.GetBytes(src),key, mode, padding);
		}

		/// <summary>
		/// RC2 解密函数
		/// </summary>
		/// <param name="src">需要解密的源字节</param>
		/// <param name="key">解密秘钥</param>
		/// <param name="mode">解密模式，默认ECB</param>
		/// <param name="padding">选择何种方式填充，默认None</param>
		/// <returns>解密后的字符串</returns>
		public static string RC2Decrypt(byte[] src, string key, CipherMode mode = CipherMode.ECB, PaddingMode padding = PaddingMode.None)
		{
			return RC2Decrypt(src, Encoding.UTF8.GetBytes(key), mode, padding);
		}

		/// <summary>
		/// RC2 解密函数
		/// </summary>
		/// <param name="src">需要解密的源字符串</param>
		/// <param name="key">解密秘钥</param>
		/// <param name="mode">解密模式，默认ECB</param>
		/// <param name="padding">选择何种方式填充，默认None</param>
		/// <returns>解密后的字符串</returns>
		public static string RC2Decrypt(string src, byte[] key, CipherMode mode = CipherMode.ECB, PaddingMode padding = PaddingMode.None)
		{
			return RC2Decrypt(Encoding.UTF8.GetBytes(src), key, mode, padding);
		}

		/// <summary>
		/// RC2 解密函数
		/// </summary>
		/// <param name="src">需要解密的源字节</param>
		/// <param name="key">解密秘钥</param>
		/// <param name="mode">解密模式，默认ECB</param>
		/// <param name="padding">选择何种方式填充，默认None</param>
		/// <returns>解密后的字符串</returns>
		public static string RC2Decrypt(byte[] src, byte[] key, CipherMode mode = CipherMode.ECB, PaddingMode padding = PaddingMode.None)
		{

			RC2 rc2 = RC2.Create();
			rc2.Mode = mode;
			rc2.Key = key;
			rc2.Padding = padding;
			ICryptoTransform iCTrans = rc2.CreateDecryptor();
			byte[] res = iCTrans.TransformFinalBlock(src, 0, src.Length);
			return Encoding.UTF8.GetString(res);
		}
	}
}
