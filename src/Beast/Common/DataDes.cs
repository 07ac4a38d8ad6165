/*
 * Title and description pair with default text, displayed by DescriptionPopup.
 */
namespace Beast.Common
{
    public class DataDes
    {
        public string title = "Description";
        public string des = "This is a special item!";
    }
}
