/*
 * Popup that holds the quest and achievement list views and hides itself when its close button is
 * clicked.
 */
using Beast.Common;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Quest
{
    public class QuestView : PopupView
    {
        [SerializeField]
        private Button closeBtn;
        public listview.ListView quests;
        public listview.ListView achievements;

        protected override void Awake()
        {
            base.Awake();

            closeBtn.onClick.AddListener(() => { Hide(); });
        }


    }
}
