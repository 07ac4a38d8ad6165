/*
 * One stage target or limit, as the battle's TargetView shows it: type 1 shows a cell sprite, any
 * other type the item icon, with the count as text (hidden when 0).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.World
{
    public class TargetItemRender : MonoBehaviour
    {
        [SerializeField]
        Image icon;
        [SerializeField]
        Text num;

        public void SetData(DataTargetRender data)
        {
            icon.Load(data.type == 1 ? Res.CellSprite(data.resId) : Res.Items(data.icon));
            num.text = data.num.ToString();
            num.gameObject.SetActive(data.num > 0);
        }
    }
}
