/*
 * Displays one gem product with a quantity such as "x5", a price string and an image, and a buy
 * button that passes the product id to onBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Beast.Shop
{
	public class DataGemItemRender
	{
		public string image;
		public int num;
		public string price;
		public int id;
	}

	public class GemItemRender : MonoBehaviour
	{
		[SerializeField]
		private Image productImage;

		[SerializeField]
		private Text numTxt;

		[SerializeField]
		private Text priceTxt;

		[SerializeField]
		private Button buyBtn;

		public Action<int> onBuy;		

		public void SetData(DataGemItemRender data)
		{
			// Clearing listeners first means a reused item that gets SetData again keeps only one
			// buy handler, bound to the latest id.
			buyBtn.onClick.RemoveAllListeners();
			numTxt.text = "x" + data.num;
			priceTxt.text = data.price;
			productImage.LoadAsnyc(Res.Items(data.image));
			buyBtn.onClick.AddListener(() => {
				onBuy.TryCall(data.id);
			});
		}

		void OnDestroy()
		{
			buyBtn.onClick.RemoveAllListeners();
		}

		void OnDisable()
		{
			StopAllCoroutines();
		}
	}
}
