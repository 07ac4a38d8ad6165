/*
 * Fills one reward cell of a revenge challenge row: it loads the icon sprite from Resources
 * through the item path and shows the count with an x prefix.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Revenge
{
    public class DataRevengeRewardDetail
    {
        public string icon;
        public int num;
    }
    public class RevengeRewardDetail : MonoBehaviour
    {
        [SerializeField] Image itemImage;
        [SerializeField] Text numTxt;

        

        public void SetData(DataRevengeRewardDetail data)
        {
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(data.icon));
            numTxt.text = "x" + data.num.ToString();
        }
    }
}
