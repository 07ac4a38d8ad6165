/*
 * Fills a list view with twenty sample group rows at Start. Rows 0 and 10 are title rows, and the
 * others each hold an array of five items labelled "lv" plus j + i * 5. Rows 9 and 19 fill only
 * the first four slots, leaving the fifth null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using NSUListView;
using Beast.Reinforcement;



public class TestGroupItemView : MonoBehaviour {

	public NSUListView.IUListView listView;

	void Start () {
		List<object> listData = new List<object>();

		int totalCount = 20;
		int lineCount = 5;
		for (int i = 0; i < totalCount; i++) {

			GroupItemRendererData groupItemRendererData = new GroupItemRendererData();
			listData.Add(groupItemRendererData);

			if (i % 10 == 0) { //标题
				groupItemRendererData.title = "title" + i;
				
			} else {
				groupItemRendererData.title = null;

				//groupItemRendererData.items 保存著每个小item的数据
				groupItemRendererData.items = new ItemData[lineCount];

				if (i == 9 || i == 19) {
					for (int j = 0; j < lineCount - 1; j++) {
						ItemData itemData = new ItemData();
						groupItemRendererData.items[j] = itemData;

						itemData.res = "1";
						// For example, i = 9 and j = 3 give "lv 48".
						itemData.text = "lv " + (j + i * lineCount);
						groupItemRendererData.items[j] = itemData;
					}
				} else {
					for (int j = 0; j < lineCount; j++) {
						ItemData itemData = new ItemData();
						itemData.res = "1";
						itemData.text = "lv " + (j + i * lineCount);
						groupItemRendererData.items[j] = itemData;
					}
				}
			}
		}

		listView.SetData(listData);
	}
	


	void Update () {

	}

}
