/*
 * Renders an expandable friend row and defines the plain data objects passed between the friend
 * lists: row data, task data and DataMsg, which pairs a friend uid with a task id. Clicking the
 * "first" child toggles vdata.selected, switches the row between the normal and open heights, and
 * dispatches "onResize" so the list can lay itself out again using GetItemSize. Opening takes a
 * task sub-view from UPool, fills its ListView with the friend's tasks and forwards the sub-view's
 * events, tagged with the uid, to this row's dispatcher. Folding returns the sub-view to the pool.
 * The view button sends the uid as a DataMsg.
 */
using System.Collections;
using System.Collections.Generic;
using listview;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Friends
{
    public class DataFriendItemRender
    {
        public string picture;
        public string name;
        public int level;
        public int uid;
        public bool isNew;
        public int points;
        /// <summary>
        /// Holds DataFriendTaskItemRender objects typed as object so the list can go straight into
        /// ListView.SetData.
        /// </summary>
        public List<object> tasks;
    }
    public class DataFriendTaskItemRender
    {
        public int id;
        public int progress;
        public int total;
        public string tDes;
        public string itemIcon;
        public int itemNum;
        /// <summary>
        /// True once the reward has been claimed; FriendTaskItemRender reads it only when progress
        /// reaches total.
        /// </summary>
        public bool status;
    }

    public class DataMsg
    {
        public int uid;
        public int taskId;
    }

    public class FriendItemRender : ItemView
    {
        [SerializeField]
        private RawImage picture;
        [SerializeField]
        private Text name;
        [SerializeField]
        private Text point;
        [SerializeField]
        private Button viewBtn;
        private DataFriendItemRender data;

        [SerializeField]
        public Vector2 normal;
        [SerializeField]
        public Vector2 open;
        public Vector2 position;

        public GameObject SubView;
        private GameObject subView;

        protected override void SetData(object data)
        {
            this.data = data as DataFriendItemRender;
            StartCoroutine(SetPicture());
            name.text = this.data.name;
            point.text = this.data.points.ToString();

            viewBtn.onClick.RemoveAllListeners();

            viewBtn.onClick.AddListener(OnView);

            //根据字段更新大小
            if (null == rectTransfrom) rectTransfrom = transform as RectTransform;
            Vector2 size = rectTransfrom.sizeDelta;
            // Applies the expanded state stored in vdata, so the row matches its entry rather than
            // how it looked before.
            if (vdata.selected)
            {
                Open();
            }
            else
            {
                Fold();
            }
        }

        IEnumerator SetPicture()
        {
            WWW www = new WWW(data.picture);
            yield return www;
            picture.texture = www.texture;
        }

        private void Open()
        {
            if (null == rectTransfrom) rectTransfrom = transform as RectTransform;
            Vector2 size = rectTransfrom.sizeDelta;
            size.y = open.y;
            rectTransfrom.sizeDelta = size;
            // The pooled sub-view is spawned and wired to OnClaim only on the first open; later
            // opens only reload its tasks.
            if (!subView)
            {
                subView = UPool.Instance.Spawn(SubView);
                ListView listView = subView.GetComponentInChildren<ListView>(true);
                listView.dispatcher.AddListener(OnClaim);

                listView.SetData(data.tasks);
            }
            else
            {
                ListView listView = subView.GetComponentInChildren<ListView>();
                listView.SetData(data.tasks);
            }
            subView.transform.SetParent(transform);
            subView.transform.localScale = Vector3.one;
            // Making the sub-view the first sibling puts it first in the row's draw order, under
            // the row's other children, at the anchored position set in the inspector.
            subView.transform.SetAsFirstSibling();
            (subView.transform as RectTransform).anchoredPosition = position;
            subView.SetActive(true);
        }

        private void Fold()
        {
            if (null == rectTransfrom) rectTransfrom = transform as RectTransform;
            Vector2 size = rectTransfrom.sizeDelta;
            size.y = normal.y;
            rectTransfrom.sizeDelta = size;
            if (subView != null)
            {
                // Unsubscribes before recycling so a pooled sub-view that is reused elsewhere does
                // not call back into this row.
                subView.GetComponentInChildren<ListView>().dispatcher.RemoveListener(OnClaim);
                UPool.Instance.Recycle(subView);
            }
            subView = null;
        }

        protected override void Awake()
        {
            base.Awake();
            transform.Find("first").GetComponent<Button>().onClick.AddListener(OnClick);
        }

        protected void OnClick()
        {
            if (vdata.selected)
            {
                Fold();
                vdata.selected = false;
            }
            else
            {
                Open();
                vdata.selected = true;
            }
            dispacther.Invoke("onResize", vdata);
        }

        /// <summary>
        /// Must agree with the heights that Open and Fold apply; a null or unselected entry gets
        /// the normal size.
        /// </summary>
        public override Vector2 GetItemSize(VirtualData<object> data)
        {
            if(data == null || !data.selected)
            {
                return normal;
            }else
            {
                return open;
            }
        }

        void OnClaim(string type, object data)
        {
            DataMsg d = new DataMsg();
            d.uid = this.data.uid;
            // The task id arrives as the object payload of FriendTaskItemRender's Claim, and the
            // event type is passed on unchanged.
            d.taskId = (int)data;
            dispacther.Invoke(type, d);
        }

        void OnView()
        {
            DataMsg d = new DataMsg();
            d.uid = data.uid;
            dispacther.Invoke("View", d);
        }
    }
}
