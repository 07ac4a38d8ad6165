/*
 * Computes SHA-1 hashes and returns them as lowercase hex; a string input is hashed as its UTF-8
 * bytes.
 */
namespace Beast.Crypto
{
	using System.Text;
	using System.Security.Cryptography;

	public class SHA
	{
		/// <summary>
		/// SHA1加密常规字符串
		/// </summary>
		/// <param name="src">加密的源字符串</param>
		/// <returns>加密后的字符串</returns>
		public static string SHA1String(string src)
		{
			return SHA1String(Encoding.UTF8.GetBytes(src));
		}

		/// <summary>
		/// SHA1加密常规字节
		/// </summary>
		/// <param name="src">加密的源字符串</param>
		/// <returns>加密后的字符串</returns>
		public static string SHA1String(byte[] src)
		{
			byte[] res = new SHA1Managed().ComputeHash(src);
			StringBuilder result = new StringBuilder();
			foreach (byte item in res)
			{
				// Two hex digits per byte, so the 20-byte digest yields 40 characters; e.g. byte
				// 10 becomes 0a.
				result.AppendFormat("{0:x2}", item);
			}

			return result.ToString();
		}
	}
}
