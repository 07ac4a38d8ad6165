/*
 * Forwards a list of finished-revenge row data objects to the serialized list view for display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NSUListView;

namespace Beast.Revenge {
    public class RevengeCompleteView : MonoBehaviour {

        [SerializeField]
        private IUListView listView;

        public void SetRecords(List<object> list) {
            this.listView.SetData(list);
        }
    }
}
