/*
 * Shared row data and list cell for the world ranking. DataRankRender pairs a rank entry with a
 * photo URL and an OnView callback. The cell copies level, name, score and rank into its text
 * fields and shows the icon whose index is the rank minus one.
 */
using UnityEngine;
using NSUListView;
using UnityEngine.UI;
using System;

namespace Beast.Common
{
    public class DataRankRender
    {
        public Data.VoRankData vo;
        public string photo;
        /// <summary>
        /// Called with the row itself when the view button is clicked; if it is null, the click
        /// does nothing.
        /// </summary>
        public Action<DataRankRender> OnView;
    }

    public class WorldRankRenderer : IUListItemView
    {
        public Text level;
        public Text userName;
        public Text score;
        public Text rank;
        public GameObject[] rankIcons;
        public Button btnView;

        DataRankRender data = null;

        public override void SetData(object data)
        {
            this.data = data as DataRankRender;
            userName.text = this.data.vo.name;
            level.text = this.data.vo.level.ToString();
            score.text = this.data.vo.score.ToString();
            rank.text = this.data.vo.ranking.ToString();
            for(int i =0;i < rankIcons.Length; i++)
            {
                rankIcons[i].SetActive((i + 1) == this.data.vo.ranking);
            }

            // Removing listeners before adding keeps one callback per click, however many times
            // the cell is filled.
            btnView.onClick.RemoveAllListeners();
            btnView.onClick.AddListener(() =>
            {
                if (this.data.OnView != null)
                    this.data.OnView(this.data);
            });
        }
    }
}
