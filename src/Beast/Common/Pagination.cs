/*
 * Shows a data list one page at a time in a grid of reused cells, and each cell must carry an
 * IPaginationCellView component. The first Initialized call wires the previous and next buttons
 * and builds one container (Effect.None) or two (Effect.Normal), each holding cellNumber cells;
 * later calls only swap the data and page. JumpTo fills the cells for currentPageIndex, shows the
 * right container, then updates the buttons, the paging dots and OnValueChange. The buttons and
 * PaginationDrager move pages through JumpPrev and JumpNext.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
/// <summary>
/// Sets how many containers Pagination builds: None uses one, while Normal alternates two by page
/// parity.
/// </summary>
public enum Effect
{
    None, Normal
}
namespace Beast.Common
{
    public class Pagination : MonoBehaviour
    {
        public GameObject content;
        public GameObject pagingDotsGO;
        public Button previousBtn;
        public Button nextBtn;
        [SerializeField]
        private Layout layout;
        [SerializeField]
        private GameObject cellPrefab;

        /// <summary>
        /// Cells per page. It must be above zero because TotalPage divides by it.
        /// </summary>
        [SerializeField]
        private int cellNumber;

        [SerializeField]
        private Vector2 spacing;

        [SerializeField]
        private Vector2 cellSize;
        public Effect effect = Effect.Normal;

        public Action<int> OnValueChange;


        /// <summary>
        /// Zero-based page on display. JumpTo renders whatever this holds, so callers change it
        /// before calling JumpTo.
        /// </summary>
        private int currentPageIndex;

        private PagingDots pagingDots;

        private bool isIntialized;

        private List<GameObject> containers = new List<GameObject>();
        /// <summary>
        /// Maps each container to its cells in slot order. JumpTo reads the containers back with
        /// ElementAt(0) and ElementAt(1) and expects them in the order they were added.
        /// </summary>
        private Dictionary<GameObject, List<GameObject>> dic = new Dictionary<GameObject, List<GameObject>>();

        public List<object> Data { get; set; }

        // Update is called once per frame
        void Update()
        {
            AdjustLayout();
        }

        private void SetContainers()
        {
            switch (effect)
            {
                case Effect.None:
                    AddContainer("Container");
                    break;
                case Effect.Normal:
                    AddContainer("Container1");
                    AddContainer("Container2");
                    break;
            }
        }

        private void AddContainer(string name)
        {

            // Stretch anchors with zero offsets make every container cover content exactly, so the
            // two Normal containers overlap. The grid then places cells by cellSize and spacing.
            GameObject go = AddGameObjectChild(this.content, name, true);
            var layout = go.AddComponent<GridLayoutGroup>();
            var rect =  go.GetComponent<RectTransform>();
            rect.offsetMin = rect.offsetMax = Vector2.zero;
            layout.cellSize = this.cellSize;
            layout.spacing = spacing;
            containers.Add(go);
            dic.Add(go, new List<GameObject>());
            AddItems(go);
        }

        /// <summary>
        /// Creates an empty RectTransform child at the parent's origin with unit scale. With
        /// stretch, it anchors to all four parent edges and leaves the offsets to the caller.
        /// </summary>
        public static GameObject AddGameObjectChild(GameObject parent, string childName, bool stretch = false)
        {
            var child = new GameObject(childName);
            var childRT = child.AddComponent<RectTransform>();
            if (stretch)
            {
                childRT.anchorMin = new Vector2(0, 0);
                childRT.anchorMax = new Vector2(1, 1);
            }

            // SetParent keeps the world position by default, so the local position and scale are
            // reset after it.
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = Vector3.zero;
            childRT.localScale = Vector3.one;

            return child;
        }

        private void AddItems(GameObject container)
        {

            for (int i = 0; i < this.cellNumber; i++)
            {
                GameObject cell = Instantiate(this.cellPrefab);
                // Cells are named by their slot index, 0 to cellNumber minus 1, within each
                // container.
                cell.name = i.ToString();

                cell.transform.SetParent(container.transform);
                // The GridLayoutGroup on the container takes over the cell positions during
                // layout.
                cell.transform.localPosition = this.cellPrefab.transform.localPosition;
                cell.transform.localScale = Vector3.one;
                this.dic[container].Add(cell);
            }
        }

        private void AddEventListener()
        {
            // Runs only on the first Initialized, so repeated calls do not stack click listeners.
            if (this.previousBtn)
                this.previousBtn.onClick.AddListener(() =>
                {
                    JumpPrev();
                });
            if (this.nextBtn)
                this.nextBtn.onClick.AddListener(() =>
                {
                    JumpNext();
                });
        }

        /// <summary>
        /// 设置子单元页码
        /// </summary>
        private void SetPagingDots()
        {
            if (this.pagingDotsGO)
            {
                pagingDots = this.pagingDotsGO.GetComponent<PagingDots>();
                int totalPage = TotalPage();
                pagingDots.Initialized(totalPage);
                // With no data there are no pages, so no index is set. PagingDots.Initialized has
                // already selected page 0 before this call.
                if (totalPage > 0)
                {
                    this.pagingDots.SetPageIndex(currentPageIndex);
                }
            }
        }

        private void AdjustLayout()
        {
        }

        /// <summary>
        /// Null data leaves everything unchanged, including the first-time setup. pageIndex must be
        /// below TotalPage: past the end, every cell is hidden and the dots are asked for a missing
        /// index.
        /// </summary>
        public void Initialized(List<object> data, int pageIndex = 0)
        {
            if (data == null)
            {
                return;
            }
            if (!isIntialized)
            {
                isIntialized = true;
                AddEventListener();
                SetContainers();
            }
            this.Data = data;
            this.currentPageIndex = pageIndex;
            JumpTo(currentPageIndex);
            SetPagingDots();
        }
        /// <summary>
        /// index only picks the container by parity; the cells are filled from currentPageIndex.
        /// Under Normal, page 3 is odd, so Container2 is shown and Container1 hidden. Under None,
        /// the single container stays active.
        /// </summary>
        public void JumpTo(int index)
        {

            switch (effect)
            {
                case Effect.None:
                    SetView(this.dic.ElementAt(0).Value);
                    break;
                case Effect.Normal:
                    if (index % 2 == 0)
                    {
                        this.dic.ElementAt(1).Key.SetActive(false);
                        this.dic.ElementAt(0).Key.SetActive(true);
                        SetView(this.dic.ElementAt(0).Value);
                    }
                    else
                    {
                        this.dic.ElementAt(0).Key.SetActive(false);
                        this.dic.ElementAt(1).Key.SetActive(true);
                        SetView(this.dic.ElementAt(1).Value);
                    }
                    break;
            }

            if (previousBtn)
                previousBtn.interactable = HasPrev();
            if (nextBtn)
                nextBtn.interactable = HasNext();
            if (pagingDots)
                pagingDots.SetPageIndex(currentPageIndex);
            // Listeners hear of the page after the cells, buttons and dots already show it.
            OnValueChange.TryCall(currentPageIndex);
        }
        public int TotalPage()
        {
            // Ceiling division: 10 items at 4 per page give 2 remainder 2, so 3 pages. Eight items
            // give exactly 2, and an empty list gives 0.
            return this.Data.Count % this.cellNumber == 0 ? this.Data.Count / this.cellNumber : this.Data.Count / this.cellNumber + 1;
        }
        public void JumpPrev()
        {
            if (HasPrev())
            {
                this.currentPageIndex--;
                JumpTo(currentPageIndex);
            }
        }
        public void JumpNext()
        {
            if (HasNext())
            {
                this.currentPageIndex++;
                JumpTo(currentPageIndex);
            }
        }

        public bool HasPrev()
        {
            return this.currentPageIndex > 0;
        }

        public bool HasNext()
        {
            // True while the next page would start inside the data. With 10 items at 4 per page,
            // page 1 gives 2*4 = 8 < 10, so page 2 exists; on page 2, 12 < 10 fails.
            return (this.currentPageIndex + 1) * this.cellNumber < this.Data.Count;
        }

        private void SetView(List<GameObject> list)
        {
            // Slot i on page p shows item p*cellNumber+i, and slots past the end are hidden. Page
            // 2 of 10 items at 4 per page shows items 8 and 9 and hides two slots.
            for (int i = 0; i < this.cellNumber; i++)
            {
                GameObject go = list[i];
                if (go)
                {
                    if (this.Data.Count > i + this.currentPageIndex * this.cellNumber)
                    {
                        object data = this.Data[i + this.currentPageIndex * this.cellNumber];
                        go.SetActive(true);
                        go.GetComponent<IPaginationCellView>().SetData(data);
                    }
                    else
                    {
                        go.SetActive(false);
                    }

                }
            }
        }
    }
}
