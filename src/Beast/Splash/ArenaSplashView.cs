/*
 * The arena VS screen: the player and the opponent by name and avatar.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Splash
{
	public class ArenaSplashView : View
	{
		public Text selfName;
		public Text opponentName;
		public Image selfAvatar;
		public Image opponentAvatar;

		public void SetPlayers(VoUserProfile self, VoUserProfile opponent)
		{
			Set(selfName, selfAvatar, self);
			Set(opponentName, opponentAvatar, opponent);
		}

		void Set(Text name, Image avatar, VoUserProfile vo)
		{
			if (vo == null) return;
			name.text = vo.name;
			avatar.Load(Res.Items(vo.AvatarIcon()));
		}
	}
}
