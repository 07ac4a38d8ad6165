/*
 * Renders one inbox row that expands to show a detail list and folds back. The row height is the
 * open or normal size, chosen by the virtual data's selected flag both when binding and in
 * GetItemSize, so the list layout matches the row. Opening spawns the detail view from a pool,
 * binds this row's detail data and forwards its "Claim" event with this mail's id. Folding returns
 * the detail view to the pool. A click toggles the state, raises "Select" for statuses below 3,
 * and always raises "onResize" so the list can lay itself out again.
 */
using UnityEngine;
using listview;
using UnityEngine.UI;
using System.Collections.Generic;
using Beast.i18n;

namespace Beast.Inbox
{
    public class InboxItemRender : ItemView
    {
        [SerializeField]
        Image openImage;
        [SerializeField]
        Image notopenImage;
        [SerializeField]
        Text newTxt;
        [SerializeField]
        Text titleTxt;
        [SerializeField]
        Text desTxt;
        [SerializeField]
        Text timeTxt;
        [SerializeField]
        Text validTxt;

        [SerializeField]
        public Vector2 normal;
        [SerializeField]
        public Vector2 open;
        public Vector2 position;
        public GameObject SubView;
        DataInboxItemRender data;
        GameObject subView;
        protected override void SetData(object data)
        {
            this.data = data as DataInboxItemRender;
            titleTxt.text = this.data.title.i18n();
            desTxt.text = this.data.des.i18n();
            timeTxt.text = this.data.date;
            validTxt.text = this.data.valid;
            

            // The new marker shows only for status 1.
            newTxt.gameObject.SetActive(this.data.status == 1);
            // The rect transform is fetched lazily here. Open and Fold repeat the check because
            // OnClick can call them directly.
            if (null == rectTransfrom)
            {
                rectTransfrom = base.transform as RectTransform;
            }
            if (vdata.selected)
            {
                Open();
            }
            else
            {
                Fold();
            }
        }

        void Open()
        {
            if (null == rectTransfrom)
            {
                rectTransfrom = base.transform as RectTransform;
            }
            var size = rectTransfrom.sizeDelta;
            // Only the height changes; the width is kept.
            size.y = open.y;
            rectTransfrom.sizeDelta = size;
            // A detail view is spawned and wired only when none is attached. If one is already
            // attached, only its data is refreshed.
            if (!subView)
            {
                subView = UPool.Instance.Spawn(SubView);
                var ds = subView.GetComponentInChildren<ListView>();
                ds.SetData(new List<object> { data.detail });
                // Clearing first drops handlers left over from the pooled object's previous use.
                ds.dispatcher.RemoveAllListeners();
                ds.dispatcher.AddListener((string evt,object o) =>
                {
                    if(evt == "Claim")
                    {
                        dispacther.Invoke("Claim", data.id);
                    }
                });
            }
            else
            {
                var ds = subView.GetComponentInChildren<ListView>();
                ds.SetData(new List<object> { data.detail });
            }
            subView.transform.SetParent(this.transform);
            subView.transform.localScale = Vector3.one;
            // Moving the detail view to first sibling draws it behind the row's other children, so
            // the header stays on top.
            subView.transform.SetAsFirstSibling();
            (subView.transform as RectTransform).anchoredPosition = position;
            subView.SetActive(true);
        }

        void Fold()
        {
            if (null == rectTransfrom)
            {
                rectTransfrom = base.transform as RectTransform;
            }
            var size = rectTransfrom.sizeDelta;
            size.y = normal.y;
            rectTransfrom.sizeDelta = size;
            if (subView != null)
            {
                // The view goes back to the pool, and nulling the field makes the next Open spawn
                // a new one.
                UPool.Instance.Recycle(subView);
            }
            subView = null;
        }
        protected override void Awake()
        {
            base.Awake();
            // This expects a child named "first" that has a Button component.
            transform.Find("first").GetComponent<Button>().onClick.AddListener(OnClick);
        }

        protected void OnClick()
        {
            if (vdata.selected)
            {
                //关闭
                Fold();
                vdata.selected = false;
            }
            else
            {
                Open();
                vdata.selected = true;
                // Only statuses below 3 raise "Select", which the mediator turns into a read
                // request; higher statuses just expand.
                if(data.status < 3)
                {
                    dispacther.Invoke("Select", data.id);
                }
            }
            dispacther.Invoke("onResize", vdata);
        }

        /// <summary>
        /// The list calls this for layout. Missing or unselected data gets the folded size.
        /// </summary>
        public override UnityEngine.Vector2 GetItemSize(VirtualData<object> data)
        {
            if (data == null || !data.selected)
            {
                return normal;
            }
            return open;
        }
    }
}
