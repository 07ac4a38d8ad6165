/*
 * Fills two text fields from a DataDes, passing its title and description strings through i18n()
 * before display.
 */
using Beast.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class DescriptionPopup : MonoBehaviour
    {
        [SerializeField]
        Text titleTxt;

        [SerializeField]
        Text descriptionTxt;

        public void InitView(DataDes data)
        {
            titleTxt.text = data.title.i18n();
            descriptionTxt.text = data.des.i18n();
        }
    }
}
