/*
 * The heart shop popup: one GemItemRender slot per TbShopHeart offer (hearts for a currency), the
 * prefab setting how many slots there are; laid out as the gem shop, with its own mediator.
 */
namespace Beast.Shop
{
	public class HeartShopView : GemShopView
	{
	}
}
