/*
 * Display record for an item or hero: images, amount, display type and star.
 */
namespace Beast.Data
{
    public class ShowItemData
    {
        public string itemImage;
        public int amount;
        public int displayType;

        public string heroImage;
        public int star;
    }
}
