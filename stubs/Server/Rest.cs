namespace BeastServer
{
	public partial class GameServer
	{
		private void RegisterWorld() { }
		private void RegisterArena() { }
		private void RegisterHeroes() { }
		private void RegisterSocial() { }
		private void RefreshShardShop(Ctx c) { }
		private void Quests(Ctx c) { }
		private void Mail(Ctx c, string t, string b, int r) { }
	}
}
