/*
 * One reward: a hero or a hero shard (the item categories that carry a star) as its portrait and
 * stars, any other item as its icon, with the shard mark for display type 16 (a hero shard) and
 * the amount as x3 (nothing where no amount is set).
 */
using Beast.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class RewardRender : MonoBehaviour
    {
        [SerializeField]
        Image icon;
        [SerializeField]
        Image hero;
        [SerializeField]
        Image star;
        [SerializeField]
        GameObject shard;
        [SerializeField]
        Text amount;

        public void SetData(ShowItemData data)
        {
            bool isHero = data.star > 0;
            icon.gameObject.SetActive(!isHero);
            hero.gameObject.SetActive(isHero);
            star.gameObject.SetActive(isHero);
            shard.SetActive(data.displayType == 16);
            if (isHero)
            {
                hero.LoadAsnyc(Res.Items(data.heroImage));
                star.LoadAsnyc(Res.Stars(data.star));
            }
            else
            {
                icon.LoadAsnyc(Res.Items(data.itemImage));
            }
            amount.text = data.amount > 0 ? "x" + data.amount : "";
        }
    }
}
