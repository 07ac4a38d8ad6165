using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Data;

namespace Beast.Common
{
    public class RadioHeroRenderView : MonoBehaviour, IPaginationCellView
    {
        public Image CardBg;
        public Image Hero;
        public Image Star;
        public SwitchButton Select;
        public Text Level;
        public RawImage FrameTopRight;
        public RawImage FrameBottomLeft;
        public GameObject Using;
        private DataRadioHeroRender heroData;

        public virtual void SetData(object data)
        {
            if (heroData != null)
            {
                heroData.OnUpdateRender = null;
            }
            heroData = data as DataRadioHeroRender;

            Hero.LoadAsnyc(Res.HeroIcon(heroData.vo.icon));
            Star.LoadAsnyc(Res.Stars(heroData.vo.star));

            Level.text = "Lv " + heroData.vo.level;

            Using.SetActive(heroData.isUsing);

            var bg = CfgService._sheets.TbCardEvolutionBackground.Find(x => { return x.star == heroData.vo.star; });

            CardBg.LoadAsnyc(Res.Items(bg.iconNumber));

            if (heroData.vo.evolveCount > 0)
            {
                XlsCardEvolutionBackground frameData = CfgService._sheets.TbCardEvolutionBackground.Find(x => { return x.evolutionTimes == heroData.vo.evolveCount; });

                if (frameData != null && frameData.iconFrameNumber != "none")
                {
                    FrameTopRight.LoadAsnyc(Res.Items(frameData.iconFrameNumber));
                    FrameBottomLeft.LoadAsnyc(Res.Items(frameData.iconFrameNumber));
                    FrameBottomLeft.gameObject.SetActive(true);
                    FrameTopRight.gameObject.SetActive(true);
                }
                else
                {
                    FrameBottomLeft.gameObject.SetActive(false);
                    FrameTopRight.gameObject.SetActive(false);
                }
            }
            else
            {
                FrameBottomLeft.gameObject.SetActive(false);
                FrameTopRight.gameObject.SetActive(false);
            }

            SetSwitch();
            heroData.OnUpdateRender = (x) =>
                {
                    heroData = x as DataRadioHeroRender;
                    SetSwitch();
                };
        }

        void Awake()
        {
            Select.onValueChanged = OnValueChange;
        }

        private void OnDestroy()
        {
            Select.onValueChanged = null;
        }

        void OnValueChange(bool value)
        {
            heroData.select = value;
            SetSwitch();
            heroData.OnUpdateData.TryCall(heroData);
        }

        private void SetSwitch()
        {
            Select.IsOn = heroData.select;
            Select.enabled = !Select.IsOn;
        }
    }
}
