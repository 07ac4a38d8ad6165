/*
 * Fills one stage cell in a paged grid from a DataWorldStageItemRenderer: the star count, the
 * localized name and the lock overlay. It also rewires its button to pass the current data to
 * OnShowStageInfo. Unlike the world card it has no null check, so the pagination must not hand it
 * a null item.
 */
using Beast.World;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class WorldStageItemRenderer : MonoBehaviour, IPaginationCellView
    {
        [SerializeField]
        private WorldStageScoreStar star;
        [SerializeField]
        private Text stageName;
        [SerializeField]
        private RawImage imgLock;
        [SerializeField]
        private Button btn;
        private DataWorldStageItemRenderer data;
        public void SetData(object data)
        {
            btn.onClick.RemoveAllListeners();
            this.data = data as DataWorldStageItemRenderer;
            this.star.value = this.data.star;
            this.stageName.text = this.data.name.i18n();
            imgLock.gameObject.SetActive(this.data.isLock);
            btn.onClick.AddListener(() => this.data.OnShowStageInfo.TryCall(this.data));
        }
    }
}
