#pragma warning disable 0108
using UnityEngine;
using System.Collections;

public class Menus : MonoBehaviour {

	public static string             PlayerName;
	public static string             OpponentName;
	public static bool               IsLeft;
	public static bool               IsSim;
	public static int                GameMode;
	public static bool               IsTutorial;
	public static int                TutorialState;
	public static bool               RequestFromUI;
	public static bool               CanSwipeMenu    = true;
	public static float              MenuDiv         = 0.375f;
	public static string             TutorialAllow;
	public static float              RandomSeed;
	public static bool               GameEnded       = false;
	public static bool               LeaderboardReset;
	public static string             GlobalLeaderboardTime     = "ALLTIME";
	public static string             FriendsLeaderboardTime    = "ALLTIME";
	public static bool               ValidateReceipt;
	public static bool               DisableValidation;
	public static bool               Initialized;
	public static bool               FirstSession    = true;
	public static AudioClip          Coin;
	public static AudioClip          FanfareVictory;
	public static AudioClip          FanfareLose;
	public static AudioClip          FanfareDraw;
	public static AudioClip          CoinsAdded;
	public static AudioSource        MusicSource;
	public static AudioSource        EffectsSource;
	public static GameObject         Blocker;
	public static GameObject         MatchOverallWallet;
	public static int                MenuSwipeCounter                  = 0;
	public static ArrayList          Menu                              = new ArrayList();
	public static bool               MenusCreated;
	public static bool               Startup                           = true;
	public static bool               ConsumedCurrency;
	public static IAP                iap;
	private static GameObject        FBIcon;
	private static Vector3           LastMouse;
	private static bool              Processed;
	public static bool 				 CSProcessed;
	private static Rect              Rnect;
	private static float             TouchVelocity;
	public static Game               Game_;


	
}
