/*
 * Builds the application-wide StrangeIoC context when the bootstrap object wakes, and keeps that
 * object alive across scene loads. The context binds shared services and models as cross-context
 * singletons, so every later scene context is injected with the same instances. It also maps
 * global events to the commands that handle them and pairs global views with their mediators.
 * Finally it lists the events that the cross-context bridge relays between contexts, which lets
 * scene code dispatch events such as LoadScene that only this context's commands handle.
 */
using UnityEngine;
using System;
using Beast.Common;
using Beast.MVC;
using Beast.Data;
using Beast.Login;

using System.Diagnostics;
using LitJson;

using strange.extensions.signal.impl;
using strange.extensions.command.impl;

namespace Beast.Bootstrap
{

	public class GlobalBootstrap : ContextView 
	{
		static  ImporterFunc<double,float> floatImporter;
		public GlobalBootstrap()
		{
		}
		
		void Awake ()
		{
			
			// Registers a double-to-float conversion with LitJson, which reads JSON numbers as
			// double, so those values can be assigned to float members.
			JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
			context = new GlobalContext(this);
			// StrangeIoC treats firstContext as the root context that later contexts attach to for
			// cross-context bindings and the event bridge.
			strange.extensions.context.impl.Context.firstContext = context;
			Application.targetFrameRate = 60;
			
			// Keeps this object, and the global context it holds, alive while SceneLoadCmd
			// replaces scenes.
			DontDestroyOnLoad(this);
			UnityEngine.Debug.logger.logEnabled = true;
		}
		
		/// <summary>
		/// The Conditional attribute removes every call to this method unless the XDEBUG symbol is
		/// defined. When it runs, it instantiates the Reporter prefab from Resources under this
		/// transform.
		/// </summary>
		[Conditional("XDEBUG")]
		void AddLogggingView()
		{
			GameObject go = GameObject.Instantiate(Resources.Load ("Reporter"), transform) as GameObject;
			go.name = "Reporter";
		}
	}
	
	
	public class GlobalContext : Context
	{
		public GlobalContext (MonoBehaviour view) : base (view)
		{
		}
		
		protected override void mapBindings ()
		{
			base.mapBindings ();
			
			// ToSingleton gives one shared instance, and CrossContext makes it injectable in other
			// contexts. This is why each scene's mediators see the same UserModel, BattleModel and
			// GlobalModel.
			injectionBinder.Bind<global::Beast.Common.HttpService> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Common.CfgService > ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Common.PlayerPrefsHelper> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<FirebaseService> ().ToSingleton ().CrossContext ();
			
			injectionBinder.Bind<BattleConf>().ToSingleton().CrossContext();
			injectionBinder.Bind<global::Beast.Common.BattleModel> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Common.SNSService> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Common.GlobalModel> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Common.UserModel> ().ToSingleton ().CrossContext ();
			
			injectionBinder.Bind<global::Beast.Login.AccountModel> ().ToSingleton ().CrossContext ();
			// BootstrapModel has no CrossContext call, so only this context can inject it.
			injectionBinder.Bind<BootstrapModel> ().ToSingleton ();
			injectionBinder.Bind<global::Beast.Loading.LoadingModel> ().ToSingleton ().CrossContext ();
			injectionBinder.Bind<global::Beast.Tutorial.TutorialModel> ().ToSingleton ().CrossContext ();
			
			// Dispatching a bound event through this context creates and executes a new instance
			// of its command.
			commandBinder.Bind (GlobalEvent.Startup).To<StartupCmd>();
			commandBinder.Bind (GlobalEvent.LoadScene ).To<SceneLoadCmd>();
			commandBinder.Bind (GlobalEvent.RemoveLoading ).To<RemoveLoadingCmd>();
			commandBinder.Bind (GlobalEvent.HttpServiceLoading ).To<HttpServiceLoadingCmd>();
			commandBinder.Bind (GlobalEvent.HttpServiceLoaded ).To<HttpServiceLoadedCmd>();
			commandBinder.Bind (GlobalEvent.UIPopup).To<UIPopupCmd>();
			commandBinder.Bind (GlobalEvent.Notification).To<GNotificationCmd>();
			commandBinder.Bind (GlobalEvent.Error).To<ErrorCmd>();
			commandBinder.Bind (GlobalEvent.OffLine).To<OffLineCmd>();
			commandBinder.Bind (GlobalEvent.FacebookShareCmd).To<FacebookShareCmd>();
			commandBinder.Bind (GlobalEvent.Firebase).To<FirebaseCmd>();
			
			// When a view of the bound type registers with the context, the paired mediator is
			// created and attached to it.
			mediationBinder.Bind<BootstrapView> ().To<BootstrapMediator> ();
			mediationBinder.Bind<GlobalNotificationContainer>().To<GlobalNotificationMediator>();
			mediationBinder.Bind<RebindView>().To<RebindViewMediator>();
			mediationBinder.Bind<global::Beast.Loading.LoadingView> ().To<global::Beast.Loading.LoadingViewMediator> ();
			
			// The bridge relays each bound event between the dispatchers of all contexts, so a
			// dispatch in one scene's context also reaches listeners and commands in the others.
			crossContextBridge.Bind (GlobalEvent.Startup);
			crossContextBridge.Bind (GlobalEvent.StartGame);
			crossContextBridge.Bind (GlobalEvent.Error);
			crossContextBridge.Bind (GlobalEvent.HttpError);
			
			crossContextBridge.Bind (GlobalEvent.Login);
			crossContextBridge.Bind (GlobalEvent.Alert);
			crossContextBridge.Bind (GlobalEvent.Popup);
			
			// Because LoadScene is bridged, scene mediators such as the battle result's exit
			// buttons reach SceneLoadCmd, which is bound above.
			crossContextBridge.Bind(GlobalEvent.LoadScene);
			crossContextBridge.Bind (GlobalEvent.ShowView);
			crossContextBridge.Bind (GlobalEvent.UnLoadReinforce);
			
			crossContextBridge.Bind(GlobalEvent.ShowLoading);
			crossContextBridge.Bind(GlobalEvent.HideLoading);
			crossContextBridge.Bind(GlobalEvent.ShowBigLoading);
			crossContextBridge.Bind(GlobalEvent.HideBigLoading);
			crossContextBridge.Bind(GlobalEvent.RemoveLoading);
			crossContextBridge.Bind(GlobalEvent.ShowSettingView);
			crossContextBridge.Bind(GlobalEvent.HttpServiceLoading);
			crossContextBridge.Bind(GlobalEvent.HttpServiceLoaded);
			
			crossContextBridge.Bind (GlobalEvent.UIPopup);
			crossContextBridge.Bind (GlobalEvent.Firebase);
			crossContextBridge.Bind (GlobalEvent.FacebookShareCmd);
			
			crossContextBridge.Bind (GlobalEvent.AccountNoteRebind);
			crossContextBridge.Bind (GlobalEvent.ShowTip);
			crossContextBridge.Bind (GlobalEvent.ShowRebind);
			crossContextBridge.Bind (GlobalEvent.ShowUserProfile);
			
			crossContextBridge.Bind (GlobalEvent.SnsLoginSuccess);
			
			crossContextBridge.Bind (GlobalEvent.UserUpdateProfile);
			crossContextBridge.Bind (GlobalEvent.UserUpdateArena);
			crossContextBridge.Bind (GlobalEvent.UserUpdateArenaRankRewards);
			crossContextBridge.Bind (GlobalEvent.UserUpdateHeroTeam);
			crossContextBridge.Bind (GlobalEvent.UserUpdateEquipments);
			crossContextBridge.Bind (GlobalEvent.UserUpdateArenaEquipments);
			crossContextBridge.Bind (GlobalEvent.UserUpdateWorldEquipments);
			crossContextBridge.Bind (GlobalEvent.UserUpdateBattleLogs);
			crossContextBridge.Bind (GlobalEvent.UserUpdateMails);
			crossContextBridge.Bind (GlobalEvent.UserUpateProperties);
			crossContextBridge.Bind (GlobalEvent.UserUpdateAvatars);
			crossContextBridge.Bind (GlobalEvent.UserUpdateShards);
			crossContextBridge.Bind (GlobalEvent.UserUpdateHeroes);
			crossContextBridge.Bind (GlobalEvent.UserUpdateHeroEvolveMaterials);
			crossContextBridge.Bind (GlobalEvent.UserUpdateEuipmentUpgradeMaterials);
			crossContextBridge.Bind (GlobalEvent.UserUpdateIncubator);
			crossContextBridge.Bind (GlobalEvent.UserUpdateHints);
			crossContextBridge.Bind (GlobalEvent.UserUpdateWorlds);
			crossContextBridge.Bind (GlobalEvent.UserUpdateWorldCDHeroes);
			crossContextBridge.Bind (GlobalEvent.UserUpdateQuests);
			crossContextBridge.Bind (GlobalEvent.UserUpdateAchievements);
			crossContextBridge.Bind (GlobalEvent.UserUpdateRevange);
			crossContextBridge.Bind (GlobalEvent.UserUpdateFriends);
			crossContextBridge.Bind (GlobalEvent.ShowItems);
			crossContextBridge.Bind (GlobalEvent.ShowFlags);
			crossContextBridge.Bind (GlobalEvent.ShowChangeName);
			crossContextBridge.Bind (GlobalEvent.GetFacebookBindToken);
			crossContextBridge.Bind (GlobalEvent.UserUpdateShardRefresh);
			crossContextBridge.Bind (GlobalEvent.UserUpdateShopShard);
			
			crossContextBridge.Bind (GlobalEvent.BattleCompleteSuccess);
			crossContextBridge.Bind (GlobalEvent.BattleCompleteFailed);
			
			crossContextBridge.Bind (GlobalEvent.ClaimSuccess);
			crossContextBridge.Bind (GlobalEvent.UserUpdateNewMailNum);
			
			crossContextBridge.Bind (GlobalEvent.Notification);
			crossContextBridge.Bind (GlobalEvent.SetBGM);
			
			crossContextBridge.Bind (GlobalEvent.JumpToArena);
			crossContextBridge.Bind (GlobalEvent.JumpToWorld);
			
			crossContextBridge.Bind (GlobalEvent.SelectFriendHero);
			
			crossContextBridge.Bind (GlobalEvent.WorldJumpNext);
			crossContextBridge.Bind (GlobalEvent.WorldJumpPre);
			
			crossContextBridge.Bind ( GlobalEvent.ShowIncubatorViewEffect );
			crossContextBridge.Bind ( GlobalEvent.HideIncubatorViewEffect );
			crossContextBridge.Bind ( GlobalEvent.ShowStaticViewEffect );
			crossContextBridge.Bind ( GlobalEvent.HideStaticViewEffect );
			crossContextBridge.Bind ( GlobalEvent.ShowBaseUIEffect );
			crossContextBridge.Bind ( GlobalEvent.HideBaseUIEffect );
			crossContextBridge.Bind ( GlobalEvent.ShowCreateEgg );
			crossContextBridge.Bind ( GlobalEvent.OffLine );
		}
		
		public override void Launch ()
		{
			base.Launch ();
		}
	}
	
	
	// configuration data model
	public class VoResource
	{
		/// <summary>
		/// The resource's name, stored as given.
		/// </summary>
		public string name;
		/// <summary>
		/// The url string paired with that name.
		/// </summary>
		public string url;
	}
	
	/// <summary>
	/// Groups a build number, a version string and an array of named url entries as public fields.
	/// </summary>
	public class ResourceConfig
	{
		public int build;
		public string version;
		public VoResource[] data;
	}
}
