/*
 * Inventory list cell for equipment: it looks up the icon in the equipment table by item id, shows
 * the localized name, and adds a "Lv " level label, so level 4 shows "Lv 4".
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using NSUListView;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home
{
	public class PackageEquipmentItemRender : IUListItemView
	{
		public Image item;

		public LocaleText name;

		public Text level;

		public override void SetData(object data)
		{
			VoUserEquipment vo = data as VoUserEquipment;
			string iconNumber = CfgService._sheets.TbEquipment.Find((XlsEquipment x) => x.id == vo.itemId).iconNumber;
			item.LoadAsnyc(Res.Items(iconNumber));
			name.text = vo.name.i18n();
			level.text = "Lv " + vo.level;
		}
	}
}
