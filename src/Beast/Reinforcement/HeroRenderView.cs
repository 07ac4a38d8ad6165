/*
 * Cell for a paged hero list. DataHeroRender carries a hero, its selected flag and two callbacks,
 * and HeroRenderView draws it. Toggling writes the flag, shows or hides the check marks and
 * reports the data through OnUpdatedData. SetData also gives the data an OnCancel that clears the
 * selection from outside.
 */
using System;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Reinforcement
{
    public class DataHeroRender
    {
        public VoUserHero vo;
        /// <summary>
        /// Selection lives in the data so SetData can restore the toggle and check marks for this
        /// hero.
        /// </summary>
        public bool select;
        public Action<DataHeroRender> OnUpdatedData;
        public Action OnCancel;
    }
    public class HeroRenderView : MonoBehaviour, IPaginationCellView
    {
        public Image CardBg;
        public Image Hero;
        public Image Star;
        public Image FrameTopRight;
        public Image FrameBottomLeft;
        public SwitchButton Select;
        public List<GameObject> checkGOs;
        public Text Level;
        public Transform New;
        DataHeroRender heroData;

        /// <summary>
        /// Drops the toggle callback so the toggle no longer calls into this destroyed cell.
        /// </summary>
        void OnDestroy()
        {
            if (Select != null)
            {
                Select.onValueChanged = null;
            }
        }

        void Awake()
        {
            checkGOs.ForEach((go) => go.SetActive(false));
            if (Select != null)
            {
                Select.onValueChanged = ChangeValue;
            }
        }

        /// <summary>
        /// Needs SetData to have run first, since it writes into heroData.
        /// </summary>
        void ChangeValue(bool value)
        {
            heroData.select = value;
            checkGOs.ForEach((go) => go.SetActive(heroData.select));
            heroData.OnUpdatedData.TryCall(heroData);
        }

        public void SetData(object data)
        {
            heroData = data as DataHeroRender;
            Hero.LoadAsnyc(Res.HeroIcon(heroData.vo.icon));
            Star.LoadAsnyc(Res.Stars(heroData.vo.star));
            Level.text = "Lv " + heroData.vo.level;
            if (Select != null)
            {
                Select.IsOn = heroData.select;
                checkGOs.ForEach((go) => go.SetActive(heroData.select));
            }
            // The background is chosen by star count; nothing is loaded when no row matches.
            var item = CfgService._sheets.TbCardEvolutionBackground.Find((x) => heroData.vo.star == x.star);
            if (item != null)
            {
                CardBg.LoadAsnyc(Res.Items(item.iconNumber));
            }
            // Frames are shown only when a row for this evolve count has a frame icon other than
            // none. A missing row or none leaves the frames in their previous state.
            if (heroData.vo.evolveCount > 0)
            {
                var evolution = CfgService._sheets.TbCardEvolutionBackground.Find((x) => heroData.vo.evolveCount == x.evolutionTimes);
                if (evolution != null && evolution.iconFrameNumber != "none")
                {

                    FrameBottomLeft.LoadAsnyc(Res.Items(evolution.iconFrameNumber));
                    FrameTopRight.LoadAsnyc(Res.Items(evolution.iconFrameNumber));
                    FrameBottomLeft.gameObject.SetActive(true);
                    FrameTopRight.gameObject.SetActive(true);
                }
            }
            else
            {
                FrameBottomLeft.gameObject.SetActive(false);
                FrameTopRight.gameObject.SetActive(false);
            }
            // Replaced on every SetData, so it acts on the view that most recently received this
            // data.
            heroData.OnCancel = null;
            heroData.OnCancel = () =>
            {
                Select.IsOn = false;
                heroData.select = false;
                checkGOs.ForEach((go) => go.SetActive(false));
            };
        }


    }
}
