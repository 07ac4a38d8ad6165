/*
 * String constants for social platform names: none and facebook.
 */
namespace Beast.Data
{
    public class SNSFlatform
    {
        public const string NONE = "none";
        public const string Facebook = "facebook";
    }
}
