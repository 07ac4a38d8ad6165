/*
 * Renders one world card inside a paged grid. The pagination hands it a DataWorldItemRender
 * through SetData, and the card shows the icon, name, stage range, lock, completion state, and
 * either a star count or a quality badge. When all stars are shown with the first-quality flag
 * set, a short timed sequence swaps the star count for a quality effect and then for the badge. It
 * also clears that flag on the data, so later refreshes go straight to the badge. The button
 * listener is rebuilt on every SetData because cells are reused across pages.
 */
using Beast.World;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Beast.Common
{
    /// <summary>
    /// Plain data for one world card. The isFirst flags request one-off effects, and the renderer
    /// clears isFirstQuality once the quality animation starts.
    /// </summary>
    public class DataWorldItemRender
    {
        public int id;
        public string name;
        public string targetName;
        public int startStage;
        public int endStage;
        public string icon;
        public bool isComplete;
        public int quality;
        public int totalStarNum;
        /// <summary>
        /// The renderer treats a card as fully starred when this equals totalStarNum.
        /// </summary>
        public int currentStarNum;
        public int status;
        public bool isLock;
        public bool isFirstComplete;
        public bool isFirstQuality;
        public bool isFirstUnlock;
        /// <summary>
        /// Receives this same data object when the card's button is clicked.
        /// </summary>
        public Action<DataWorldItemRender> onSelect;

    }
    public class WorldItemRenderer : MonoBehaviour, IPaginationCellView
    {
        [SerializeField]
        private Image world;
        [SerializeField]
        private Image completed;
        [SerializeField]
        private ImageSpriteSwapper qualityEffectImage;
        [SerializeField]
        private ImageSpriteSwapper quality;
        [SerializeField]
        private Beast.i18n.LocaleText worldName;
        [SerializeField]
        private Image lockImage;
        [SerializeField]
        private Button btn;
        [SerializeField]
        private ParticleSystem completeEffect;
        [SerializeField]
        private ParticleSystem firstCompleteEffect;
        [SerializeField]
        private ParticleSystem firstUnlockEffect;
        [SerializeField]
        private GameObject starInfoGO;
        [SerializeField]
        private Text starInfoTxt;
        [SerializeField]
        private Text stagesTxt;
        [SerializeField]
        private GameObject qualityGO;
        public DataWorldItemRender data;
        /// <summary>
        /// Text colours captured at Awake, keyed by the Text found on or above each graphic under
        /// the world image.
        /// </summary>
        private Dictionary<Text, Color> colors = new Dictionary<Text, Color>();


        private void Awake()
        {
            // Records every Graphic below the world image that has a Text on itself or a parent.
            // Dictionary.Add throws on a repeated key, so each Text may be reached by only one
            // graphic.
            world.gameObject.GetComponentsInChildren<Graphic>().ForEachL(x =>
            {
                if (x.GetComponentInParent<Text>() != null)
                {
                    colors.Add(x.GetComponentInParent<Text>(), x.color);
                }
            });
        }
        public void SetData(object data)
        {
            // A null item marks an empty slot: the card hides itself and keeps its previous data.
            if (data == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            // The cast gives null for any other type, and the lines below would then throw, so the
            // pagination list must hold DataWorldItemRender entries here.
            this.data = data as DataWorldItemRender;
            world.LoadAsnyc(Res.Items(this.data.icon));
            completed.gameObject.SetActive(this.data.isComplete);
            if (completeEffect != null)
            {
                completeEffect.gameObject.SetActive(this.data.isComplete);
            }

            // These flags are not cleared here, so calling SetData again with the same data
            // replays the first-completion and first-unlock particles.
            if (this.data.isFirstComplete && firstCompleteEffect != null)
            {
                firstCompleteEffect.Play();
            }

            if (this.data.isFirstUnlock && firstUnlockEffect != null)
            {
                firstUnlockEffect.Play();
            }
            SetStarAndComplete();
            worldName.text = this.data.name.i18n();
            stagesTxt.text = this.data.startStage + "-" + this.data.endStage;
            lockImage.gameObject.SetActive(this.data.isLock);
            // Listeners are removed first because the cell is reused. Without this, one click
            // would call onSelect once for every earlier SetData, each time with the current data.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => this.data.onSelect.TryCall(this.data));
        }


        void SetStarAndComplete()
        {

            // Current over total, for example "2/3".
            starInfoTxt.text = data.currentStarNum + "/" + data.totalStarNum;
            quality.state = data.quality;

            // With 3 of 3 stars and isFirstQuality set, the star count shows for 0.5 s, then the
            // quality effect for 0.75 s, then the badge. With 3 of 3 and no flag, the badge shows
            // at once. With 2 of 3, only the star count shows.
            if (data.currentStarNum == data.totalStarNum)
            { //完成3星
                if (data.isFirstQuality)
                {
                    // Cleared before the sequence starts, so a refresh during the 1.25 s animation
                    // takes the plain badge branch instead of starting a second sequence.
                    data.isFirstQuality = false;
                    starInfoGO.SetActive(true);
                    quality.gameObject.SetActive(false);
                    DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
                    {
                        starInfoGO.SetActive(false);
                        qualityGO.SetActive(true);
                        qualityEffectImage.state = data.quality;
                    })
                      .AppendInterval(0.75f)
                      .AppendCallback(() =>
                      {
                          qualityGO.SetActive(false);
                          quality.gameObject.SetActive(true);
                      });

                }
                else
                {
                    starInfoGO.SetActive(false);
                    quality.gameObject.SetActive(true);
                }

            }
            else
            {
                starInfoGO.SetActive(true);
                quality.gameObject.SetActive(false);
            }

        }
    }
}
