/*
 * Product record: a product id and an amount.
 */
namespace Beast.Data
{
    public class VoUserProduct : AbstractPropUser
    {
        public int productId;
        public int amount;
    }
}
