/*
 * List cell for a friend ranking row. It fills in name, score and rank, shows the icon matching
 * the rank, loads the friend's photo from a URL in a coroutine, and rebinds the view button to the
 * row's OnView callback.
 */
using UnityEngine;
using System.Collections;
using NSUListView;
using UnityEngine.UI;
using Beast.Arena;

namespace Beast.Common
{
    public class FriendRankRenderer : IUListItemView
    {
        public Text facebookName;
        public Text score;
        public Text rank;
        public GameObject[] rankIcons;
        public RawImage photo;
        public Button btnView;

        DataRankRender data = null;

        public override void SetData(object data)
        {
            gameObject.SetActive(true);
            this.data = data as DataRankRender;

            facebookName.text = this.data.vo.name;
            score.text = this.data.vo.score.ToString();
            rank.text = this.data.vo.ranking.ToString();
            for (int i = 0; i < rankIcons.Length; i++ )
            {
                // Icon i stands for rank i+1: with three icons, rank 2 lights only rankIcons[1]
                // and rank 5 lights none.
                rankIcons[i].SetActive((i + 1) == this.data.vo.ranking);
            }
            // Stopping earlier coroutines keeps a slow download for a previous row from
            // overwriting this row's photo.
            StopAllCoroutines();
            StartCoroutine(SetPhoto());

            // Clearing listeners first means repeated SetData calls do not stack callbacks.
            btnView.onClick.RemoveAllListeners();
            btnView.onClick.AddListener(() =>
            {
                this.data.OnView(this.data);
            });
        }

        IEnumerator SetPhoto()
        {
            WWW www = new WWW(data.photo);
            yield return www;
            photo.texture = www.texture;
        }
    }
}
