/*
 * Renders one friend's hero entry in a list: level, name, friend points, a hero preview and a
 * photo downloaded from data.photo. SetData picks one of two states from data.endAt. While
 * TimeUtils.CD reports a cooldown, the countdown panel shows and a one-second TimerManager
 * callback refreshes it; once the time has expired, that callback calls SetData again, which shows
 * the confirm button. The confirm button sends "Confirm" with the item data to the list
 * dispatcher. SetRefresh and OnDestroy share the timer id in tid, so only the latest timer stays
 * registered.
 */
using System.Collections;
using Beast.Common;
using listview;
using Beast.Reinforcement;
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;
using Beast.Utils;

namespace Beast.Friends
{
    public class FriendHeroItemRender : ItemView
    {
        private DataFriendHeroItemRender data;

        [SerializeField] private RawImage photo;
        [SerializeField] private Text levelTxt;
        [SerializeField] private Text nameTxt;
        [SerializeField] private Text pointTxt;
        [SerializeField] private GameObject hero;

        [SerializeField] private Button confirm;
        [SerializeField] private GameObject cd;
        [SerializeField] private Text timeTxt;

        int tid;

        protected override void SetData(object data)
        {
            this.data = data as DataFriendHeroItemRender;
            levelTxt.text = "Lv." + this.data.level;
            nameTxt.text = this.data.name;
            pointTxt.text = this.data.point.ToString();

            DataHeroRender heroData = new DataHeroRender();
            heroData.vo = this.data.hero;
            hero.GetComponent<HeroRenderView>().SetData(heroData);

            // Stops a photo download still running for earlier data, so it cannot overwrite the
            // new photo.
            StopAllCoroutines();
            StartCoroutine(SetPhoto());

            if (TimeUtils.CD(this.data.endAt))
            {
                cd.SetActive(true);
                confirm.gameObject.SetActive(false);
                SetRefresh();
            }
            else
            {
                cd.SetActive(false);
                confirm.gameObject.SetActive(true);
                // Clears the listener from the previous binding so one click sends one Confirm.
                confirm.onClick.RemoveAllListeners();
                confirm.onClick.AddListener(() =>
                {
                    dispacther.Invoke("Confirm", this.data);
                });
            }
        }

        private void SetRefresh()
        {
            // Drops any timer from an earlier binding before registering a new one under a fresh
            // id.
            TimerManager.Remove(tid);
            tid = TimerManager.NewId();
            // Shows the first eight characters of the formatted remaining time right away, before
            // the first tick.
            timeTxt.text = string.Format("{0}", TimeUtils.Offset(data.endAt)).Substring(0, 8);
            TimerManager.Register(tid, 1f, () =>
            {
                timeTxt.text = string.Format("{0}", TimeUtils.Offset(data.endAt)).Substring(0, 8);
                if (TimeUtils.Expired(data.endAt))
                {
                    TimerManager.Remove(tid);
                    SetData(data);
                }
            }, int.MaxValue);
        }

        void OnDestroy()
        {
            TimerManager.Remove(tid);
        }

        IEnumerator SetPhoto()
        {
            WWW www= new WWW(data.photo);
            yield return www;
            photo.texture = www.texture;
        }
    }
}
