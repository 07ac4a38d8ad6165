/*
 * Shows one DataEggItem by loading its image through Res.Items into the egg Image and writing its
 * count as text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class EggItem : MonoBehaviour
    {
        [SerializeField]
        private Image egg;
        [SerializeField]
        private Text numTxt;


        public void SetData(DataEggItem data)
        {
            egg.Load(Res.Items(data.image));
            numTxt.text = data.num.ToString();
        }
    }
}
