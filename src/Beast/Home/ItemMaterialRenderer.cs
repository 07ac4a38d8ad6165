/*
 * Material list cell showing the item image and one grade marker.
 */
using Beast.Data;
using NSUListView;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home
{
	public class ItemMaterialRenderer : IUListItemView
	{
		public Image item;

		public GameObject[] grades;

		private ItemMaterialData vo;

		public override void SetData(object data)
		{
			vo = (data as ItemMaterialData);
			item.Load(Res.Items(vo.item.image));
			// Only the marker at index grade-1 is shown: grade 2 shows grades[1], while 0 or a
			// grade beyond the array shows none.
			for (int i = 0; i < grades.Length; i++)
			{
				grades[i].SetActive(i + 1 == vo.grade);
			}
		}
	}
}
