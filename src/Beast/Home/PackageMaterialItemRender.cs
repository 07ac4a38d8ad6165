/*
 * Inventory cell for a material: it loads the item icon, takes the localized name from the
 * material table row that matches its item id, and shows the amount as "x" plus the count.
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using NSUListView;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home
{
	public class PackageMaterialItemRender : IUListItemView
	{
		public Image item;

		public LocaleText name;

		public Text num;

		public override void SetData(object data)
		{
			VoUserItem vo = data as VoUserItem;
			item.LoadAsnyc(Res.Items(vo.icon));
			name.text = CfgService._sheets.TbMaterial.Find((XlsMaterial x) => x.id == vo.itemId).materialName.i18n();
			num.text = "x" + vo.amount;
		}
	}
}
