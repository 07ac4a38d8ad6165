/*
 * Fills a player summary card from a user profile: an avatar sprite loaded synchronously through
 * Resources, the name, a "Lv " level label and an optional progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class UserSummary : MonoBehaviour
    {
        public Image avatarIcon;
        public Text name;
        public Text level;
        public ProgressBar progress;

        public void SetData(Data.VoUserProfile vo)
        {
            avatarIcon.sprite = Resources.Load<Sprite>(Res.Items(vo.AvatarIcon()));
            name.text = vo.name;
            level.text = "Lv " + vo.level;
            // The progress bar may be left unassigned; the card then shows only the icon, name and
            // level.
            if (progress != null)
            {
                progress.SetValue(vo.GetProgress(), 0f);
            }
        }
    }
}
