/*
 * Third-party account record: platform, name, email, token, id, locale and picture strings.
 */
namespace Beast.Data
{
    public class Vo3rdUser
    {
        public string platform;
        public string name;
        public string email;
        public string token;
        public string id;
        public string locale;
        public string picture;
    }
}
