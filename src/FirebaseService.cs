/*
 * Wraps Firebase Analytics for tutorial, level, purchase and first-play-time events. The
 * constructor resolves Firebase dependencies asynchronously and enables analytics collection only
 * once they report Available. Tutorial names double as keys in triggers and timers. OnTimer adds
 * one to the timer of each triggered tutorial, and TrackeFirstPlayTime reports the first
 * tutorial's count and then removes the timer with this service's id.
 */
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Beast.Common;
using Beast.Data;



public class FirebaseService
{
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

		public const string TYPE_TUTORIAL = "tutorial";
		public const string TYPE_PURCHASING = "purchasing";
		public const string TYPE_LEVEL = "level";
		public const string FIRST_PLAY_TIME ="first_play_time";

		public const string TUTORIAL1 = "tutorial_1";
		public const string TUTORIAL2 = "tutorial_2";
		public const string TUTORIAL3 = "tutorial_3";
		public const string TUTORIAL4 = "tutorial_4";
		public const string TUTORIAL5 = "tutorial_5";
		public const string TUTORIAL6 = "tutorial_6";
		public const string TUTORIAL7 = "tutorial_7";
		public const string TUTORIAL8 = "tutorial_8";
		public const string TUTORIAL9 = "tutorial_9";
		public const string TUTORIAL10 = "tutorial_10";
		public const string TUTORIAL11 = "tutorial_11";
		public const string TUTORIAL12 = "tutorial_12";
		public const string TUTORIAL13 = "tutorial_13";
		public const string TUTORIAL14 = "tutorial_14";
		public const string TUTORIAL15 = "tutorial_15";
		public const string TUTORIAL16 = "tutorial_16";
		public const string TUTORIAL17 = "tutorial_17";
		public const string TUTORIAL18 = "tutorial_18";
		public const string TUTORIAL19 = "tutorial_19";
		public const string TUTORIAL20 = "tutorial_20";

    public const string APP_QUIT = "app_quit";
    private int timerId = Config.TimerID.FIREBASE;

		public List<string> tutorials = new List<string>()
		{
			TUTORIAL1, TUTORIAL2, TUTORIAL3, TUTORIAL4, TUTORIAL5,
			TUTORIAL6, TUTORIAL7, TUTORIAL8, TUTORIAL9, TUTORIAL10,
			TUTORIAL11, TUTORIAL12, TUTORIAL13, TUTORIAL14,
			TUTORIAL15, TUTORIAL16, TUTORIAL17, TUTORIAL18, TUTORIAL19, TUTORIAL20
		};

		/// <summary>
		/// Every tutorial name must be a key here before OnTimer runs, and TUTORIAL1 must be one
		/// before TrackeFirstPlayTime runs, because the dictionary indexer throws for missing keys.
		/// </summary>
		public Dictionary<string, bool> triggers = new Dictionary<string, bool> ();

		/// <summary>
		/// Holds a count per tutorial, raised by OnTimer. A triggered name must already have an
		/// entry, since += reads the value first.
		/// </summary>
		public Dictionary<string, int> timers = new Dictionary<string, int>();


	public FirebaseService()
	{
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // The continuation reads CheckDependencies again after the fix attempt. Any status
            // other than Available only logs an error and leaves analytics uninitialised.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();

                }
                else
                {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
	}

    void InitializeFirebase() {
        Debug.Log("Init firebase");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
    }

	public void TrackeToturial(string name)
	{
		Debug.Log (name);
		FirebaseAnalytics.LogEvent (name);
	}

	/// <summary>
	/// Only levelId becomes the event name; star appears only in the debug log.
	/// </summary>
	public void TrackLevel(string levelId, int star)
	{
		Debug.Log ("Track level complete" + levelId + "star" + star); 
		FirebaseAnalytics.LogEvent (levelId);
	}

	public void TrackPurchasing(string name)
	{
		FirebaseAnalytics.LogEvent (name);
	}

	public void TrackeFirstPlayTime()
	{
		if (triggers [TUTORIAL1]) 
		{
			Debug.Log ("TrackeFirstPlayTime " + timers [TUTORIAL1]);
			// The count is sent as an int under the parameter name duration(s).
			FirebaseAnalytics.LogEvent (FirebaseService.FIRST_PLAY_TIME,
				"duration(s)", timers[TUTORIAL1]);

			TimerManager.Remove (timerId);
		}
	}

	public void OnTimer()
	{
		tutorials.ForEach (x => {
			if(triggers[x])
			{
				timers[x] += 1;	
			}
		});
	}

}
