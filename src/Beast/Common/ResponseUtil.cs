/*
 * Static accessors that read the code, display, user, ts and uuid keys of a LitJson server
 * response and cast them to the expected types; HttpModel reads the same code, user and display
 * keys.
 */
using LitJson;

namespace Beast.Common
{
    public class ResponseUtil
    {
        public ResponseUtil()
        { }

        public static int Code(JsonData data)
        {
            return (int)data["code"];
        }
        public static JsonData Display(JsonData data)
        {
            return data["display"];
        }
        public static JsonData User(JsonData data)
        {
            return data["user"];
        }
        public static long Ts(JsonData data)
        {
            return (long)data["ts"];
        }
        public static string Uuid(JsonData data)
        {
            return (string)data["uuid"];
        }
    }
}
