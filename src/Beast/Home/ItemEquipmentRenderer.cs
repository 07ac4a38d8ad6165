/*
 * List cell for a user equipment entry: it shows the level after a localized "lv." prefix and
 * loads the item image asynchronously.
 */
using Beast.Data;
using Beast.i18n;
using NSUListView;
using UnityEngine.UI;

namespace Beast.Home
{
	public class ItemEquipmentRenderer : IUListItemView
	{
		public Image item;

		public Text text;

		private VoUserEquipment vo;

		public override void SetData(object data)
		{
			vo = (data as VoUserEquipment);
			text.text = "lv.".i18n() + vo.level;
			item.LoadAsnyc(Res.Items(vo.image));
		}
	}
}
