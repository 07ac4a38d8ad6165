 /*
  * Mail record: type, status, title, content, sent and expiry time strings, and attached items.
  */
 using System.Collections.Generic;
namespace Beast.Data
{
    public class VoUserMail : AbstractPropUser
    {
        public int type;
        public int status;
        public string title;
        public string content;
        public string sentAt;
        public string expiredAt;
        public List<VoUserItem> itemList;
    }

}
