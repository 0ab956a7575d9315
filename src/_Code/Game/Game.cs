/*
 * Runs the match and menu flow on one MonoBehaviour that holds inspector references to audio, GUI
 * elements and mode prefabs, along with the gun, mode, rank and prize tables that Start builds.
 * Start fills those tables, loads textures from Resources with the Settings.Suffix ending,
 * pre-spawns pooled objects, and only then starts Menu.LoadGame(0). Update polls the menu buttons
 * every frame and updates the gun only outside game mode 0. GunsFired appends a compact text
 * record of each shot to the shared Menus match-action string. ObjectiveCompleted ends a match
 * once, guarded by the static Menus.GameEnded flag, by stopping RunGame and then starting GameOver
 * after a delay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start from the Menus component on this same object, so Update and the final
	/// LoadGame call depend on Start having run first.
	/// </summary>
	public static Menus Menu;		//Seutp a public variable for access to the GUI script in case you want to expand this
	public GameObject[] IndoorFlares;
	public AudioSource MenuMusic;
	/// <summary>
	/// Copied onto MenuMusic.volume in Start.
	/// </summary>
	float MenuVolume = 0.5f;
	public AudioSource FX;
	public AudioClip Zap;
	public AudioClip ZapShort;
	public AudioClip ZapReverse;
	public AudioClip Ding;
	public AudioClip RobotDying;
	public AudioClip RobotLanding;
	public AudioClip RobotGrind;
	public AudioClip CrafterEject;
	public AudioClip TrafficDing;
	public AudioClip TrafficSwitch;
	public AudioClip BalloonPop;
	public AudioSource CarAudio;
	public AudioClip CarStart;
	public AudioClip CarRev;
	public AudioSource UFOAudio;
	public AudioClip UFOHit;
	public AudioClip WallImpact;
	public AudioClip ShatterImpact;
	public AudioClip MetalImpact;
	public AudioClip BodyImpact;
	public AudioClip Gong;
	public AudioSource FireworkAudio;
	public AudioSource FireworkWhistleAudio;
	public AudioClip[] FireworkExplosions;
	public AudioClip FireworkFuse;
	public AudioClip FireworkWhistle;
	public AudioClip[] MoleSounds;
	public GUITexture BonusMapsUnlock;
	public GUIText BonusMapsUnlockText;
	public GUIText BonusMapsUnlockPrice;
	public GUITexture Countdown1;
	public GUITexture Countdown2;
	public GUITexture Countdown3;
	public GUITexture CountdownBonus;
	public GameObject FeatureMenu;
	public GUIText FeatureBannerTitle;
	public GUIText FeatureBannerDate;
	public GUIText FeatureName;
	public GUIText FeatureRank;
	public GUITexture FeatureBadge;
	public GUIText FeatureStatTitles;
	public GUIText FeatureStatValues;
	public GUIText FriendBonusValue;
	public GameObject GameOverMenu;
	public GUIText GameOverHeaderText;
	public GUITexture GameOverRetry;
	public GUITexture GameOverQuit;
	public GUITexture GameOverRematch;
	public GUIText GameOverRematchText;
	public GUIText GameOverSpeech;
	public GUITexture GameOverSpeechBubble;
	public GUIText GameOverNameYou;
	public GUIText GameOverNameOpp;
	public GUIText GameOverScoreYou;
	public GUIText GameOverScoreOpp;
	public GUIText GameOverStatTitles;
	public GUIText GameOverStatValues;
	public GUIText GameOverFinalCurrency;
	public GUIText GameOverRank;
	public GUIText GameOverRankProgress;
	public GUIText GameOverRankTitlePrevious;
	public GUIText GameOverRankTitleNext;
	public GUITexture GameOverBadgePrevious;
	public GUITexture GameOverBadgeNext;
	public GUITexture GameOverFill;
	public GUITexture GameOverFillEarned;
	public GUITexture GameOverHighScore;
	public GameObject LoginMenu;
	public GUITexture MainLogo;
	public GUITexture MainLogoPro;
	public GameObject MainMenu;
	public GUITexture MainPlay;
	public GUITexture MainShop;
	public GUITexture MainBonus;
	public GameObject ModesMenu;
	public GUITexture ModesArrowLeft;
	public GUITexture ModesArrowRight;
	public GUITexture ModesBox;
	public GUIText ModesTitle;
	public GUIText ModesHighScore;
	public GameObject ModesLock;
	public GUIText ModesLockRank;
	public GUITexture ModesLockBadge;
	public GUITexture ModesUnlock;
	public GUIText ModesUnlockText;
	public GameObject ModesPlayButtons;
	public GUITexture ModesPractice;
	public GUIText ModesPracticeText;
	public GUITexture ModesInvite;
	public GUIText ModesInviteText;
	public GameObject PlayMenu;
	public GUITexture PlayPractice;
	public GameObject PopupMenu;
	public GameObject ProfileMenu;
	public GUIText ProfileName;
	public GUIText ProfileRank;
	public GUITexture ProfileBadge;
	public GUIText ProfileStatValues;
	public GameObject RankedUpMenu;
	public GUITexture RankedUpBadge;
	public GUIText RankedUpName;
	public GUIText RankedUpRank;
	public GUIText RankedUpUnlock;
	public GameObject ScoreMenu;
	public GUITexture ScoreBoxMutli;
	public GUITexture ScoreBoxPractice;
	public GUIText ScoreTimer;
	public GUIText ScoreNameYou;
	public GUIText ScoreNameOpp;
	public GUIText ScoreValueYou;
	public GUIText ScoreValueOpp;
	public GUITexture SettingsGyroscope;
	public GUIText SettingsGyroscopeText;
	public GUITexture SettingsSensitivityButton;
	public GUITexture SettingsSensitivityBar;
	public GUIText SettingsSensitivityText;
	public GUITexture SettingsVibration;
	public GUIText SettingsVibrationText;
	public GameObject StatHelpMenu;
	public GUIText StatHelpHeaderText;
	public GUITexture StatHelpAccuracy;
	public GUITexture StatHelpRecoil;
	public GUITexture StatHelpReloadSpeed;
	public GUITexture StoreBack;
	public GUIText StorePrizeText;
	public GUITexture StorePrize;
	public GUITexture[] StorePrizeIcons;
	public GUIText StorePrizePayouts;
	public GUITexture StoreDoubler;
	public GUIText StoreDoublerText;
	public GUITexture StoreProPack;
	public GUIText StorePrice0;
	public GUIText StorePrice1;
	public GUIText StorePrice2;
	public GUIText StorePrice3;
	public GUIText StorePrice4;
	public GUIText StorePriceDoubler;
	public GUIText StorePriceProPack;
	public GameObject SuiteMenu;
	public GUITexture SuiteIndoor;
	public GUIText SuiteProgressIndoor;
	public GUIText SuiteProgressOutdoor;
	public GUIText SuiteProgressSpace;
	public GameObject TickerMenu;
	public GUIText TickerCurrencyText;
	public GUIText TickerRankValue;
	public GUITexture TickerRankFill;
	public GUIText TickerName;
	public GUITexture TickerBadge;
	public GameObject VersusMenu;
	public GUITexture VersusBadgeYou;
	public GUITexture VersusBadgeOpp;
	public GUIText VersusNameYou;
	public GUIText VersusNameOpp;
	public GUIText VersusRankYou;
	public GUIText VersusRankOpp;
	public GameObject VideoGoldMenu;
	public GUIText VideoGoldTitle;
	public GUIText VideoGoldGoldBefore;
	public GUIText VideoGoldGoldBeforeShadow;
	public GUIText VideoGoldGoldAfter;
	public GUIText VideoGoldGoldAfterShadow;
	public GameObject WeaponsMenu;
	public GUIText WeaponsName;
	public GUIText WeaponsAmmo;
	public GUITexture WeaponsArrowLeft;
	public GUITexture WeaponsArrowRight;
	public GUITexture WeaponsImage;
	public GUIText[] WeaponsUpgradeStats;
	public GUITexture[] WeaponsUpgradeFills;
	public GameObject WeaponsUnlock;
	public GUIText WeaponsUnlockCost;
	public GameObject WeaponsUpgrade;
	public GUITexture[] WeaponsUpgradeButtons;
	public GUITexture[] WeaponsUpgradeFillsMini;
	public GUIText[] WeaponsUpgradeCosts;
	public GUIText[] WeaponsUpgradeValues;

	int OpponentLevel;
	public AudioSource CoinAudio;
	public AudioClip BeepLow;
	public AudioClip BeepHigh;
	
	
	//Private Variables
	int ScoreYou;
	int ScoreOpp;
	/// <summary>
	/// Per-gun stat tables sized to Guns.AllGuns.Length; Start writes fractions between 0 and 1 for
	/// gun indices 0 to 5 only.
	/// </summary>
	float[] GunAccuracies;
	float[] GunRecoils;
	float[] GunReloadSpeeds;
	/// <summary>
	/// Seven upgrade prices set in Start.
	/// </summary>
	int[] UpgradeCosts;
	/// <summary>
	/// Five login prize amounts, with larger values chosen when Settings.IsPro is set.
	/// </summary>
	int[] LoginPrizes;
	/// <summary>
	/// Parallel to RankBadges: the name at index i goes with the texture loaded as "Badge" + i.
	/// </summary>
	string[] RankNames;
	Texture2D[] RankBadges;
	int UnlockedGuns;
	
	/// <summary>
	/// Time of the previous shot, used by GunsFired for the interval; it starts at 0, so the first
	/// interval is the time since load.
	/// </summary>
	float LastFire;
	bool WonLastGame;
	public AudioSource IncrementerSource;
	
	//Modes
	int IndoorModes = 7;
	int OutdoorModes = 7;
	int SpaceModes = 2;
	/// <summary>
	/// ModeNames, ModeRequirements and ModeTextures are public but reassigned in Start, so any
	/// inspector values are replaced.
	/// </summary>
	public int[] ModeRequirements;
	public string[] ModeNames;
	public Texture2D[] ModeTextures;
	public Texture2D[] WeaponsTextures;
	AudioClip[] SmallMetalSounds;
	public int SelectedSuite;
	public int SelectedMode;
	public int SelectedGun;
	int UpgradeIncrement = 10;
	
	int NonModeBoards = 4;
	
	/// <summary>
	/// Looked up by name in Start; Shader.Find returns null when the shader cannot be found.
	/// </summary>
	Shader DiffuseShader;
	Shader MobileDiffuseShader;
	int ExtraGoldEarned;
	/// <summary>
	/// Thirty slots, allocated in Start; ShatteredTargets gets two hundred.
	/// </summary>
	public GameObject[] InstantiatedTargets;
	
	//Prefabs
	public GameObject Indoor;
	public GameObject Outdoor;
	public GameObject Bonus;
	public GameObject Scaffolding;
	public GameObject ScaffoldingFloor;
	public GameObject ScaffoldingSplit;
	public GameObject BlockSpouts;
	public GameObject RobotSpouts;
	public GameObject ConveyorBelts;
	public GameObject GlassDivider;
	public GameObject MoleMounds;
	public GameObject TireTracks;
	public GameObject RaceCourse;
	public GameObject SlotParent;
	
	//Shared Prefab Variables and Modes
	public static float SuiteCenter;
	public static float SuiteOffset;
	
	public GameObject Anvil;
	public Material[] ChainMats;
	/// <summary>
	/// One flag per chain side (left or right) and per player (You or Opp).
	/// </summary>
	bool ChainDestroyedLeftYou = false;
	bool ChainDestroyedLeftOpp = false;
	bool ChainDestroyedRightYou = false;
	bool ChainDestroyedRightOpp = false;
	
	public GameObject GuncrafterBlock;
	public GameObject Fragments;
	public Material[] GCBlockMaterials;
	/// <summary>
	/// Two Fragments instances per player are spawned at the origin in Start, each player having
	/// its own index field that starts at 0.
	/// </summary>
	GameObject FragmentsYou0;
	GameObject FragmentsYou1;
	int CurrentFragmentYou = 0;
	GameObject FragmentsOpp0;
	GameObject FragmentsOpp1;
	int CurrentFragmentOpp = 0;
	
	public GameObject Dice;
	public GameObject FlipSet;
	
	public GameObject Fireworks;
	int FireworksRemaining = 0;
	
	public GameObject UFO;
	public Material[] UFOMats;
	public Material[] UFOLightMats;
	
	float LeftUFOSpeed;
	float RightUFOSpeed;
	
	public GameObject Car;
	public Material[] CarMats;
	float[] CarProgresses;
	public Transform[] CarWheels0;
	public Transform[] CarWheels1;
	
	public GameObject Plates;
	public GameObject PlateShatter;
	
	int PlatesRemaining = 0;
	int ShatterIndex = 0;
	
	GameObject[] ShatteredTargets;
	
	public GameObject Mole;
	float[] MoleStartingHeights;

	public GameObject Tire;
	public static float[] TireProgresses;
	
	public GameObject Robot;
	public Material[] RobotMat;
	float[] RobotHealth;
	public Material ConveyorBeltMat;
	
	public GameObject Balloon;
	public GameObject PoppedBalloon;
	int BalloonsRemaining = 0;
	Transform[] Balloons;
	
	public GameObject ReflexTarget;
	GameObject[] ReflexFlares0;
	GameObject[] ReflexFlares1;
	
	GameObject ReflexWalkFlare0;
	GameObject ReflexWalkFlare1;
	
	int ReflexTargetState = 0;
	int ReflexWalkTargetState = 0;
	
	public GameObject Bulbs;
	GameObject[] BulbFlares;
	
	public GameObject ShadowTarget;
	
	public GameObject SlotMachine;
	int SlotMachineState = 0;
	int SlotIterations = 0;
	
	public GameObject GoldBar;
	/// <summary>
	/// A pool of 50 bars spawned far below the scene at y = -1000, with one child transform of each
	/// kept in GoldBarShadows.
	/// </summary>
	Transform[] GoldBars;
	Transform[] GoldBarShadows;
	int GoldBarsIndex = 0;
	
	public GameObject Oysters;
	public int OysterIterations;
	
	
	//Scoring
	int MidTutorial = 0;
	bool OfferVideoGold = false;
	int CoinsEarned = 0;
	bool PlayMoleSound = false;
	bool PlayRobotLanding = false;
	int VisibleGun;
	
	/// <summary>
	/// Builds every lookup table and pool before starting LoadGame, because the menu code run by
	/// that coroutine can read any of them.
	/// </summary>
	public virtual void Start()
	{
		Game.Menu = this.GetComponent<Menus>();
		// In pro builds the unlock texture is swapped, and the caption is replaced only when the
		// language is English; other languages keep their existing text.
		if(Settings.IsPro){
			BonusMapsUnlock.texture = (Texture)Resources.Load("ModesUnlockPro" + Settings.Suffix);
			if(Settings.Language == "English"){
				BonusMapsUnlockText.text = "Unlimited Bonus Levels!".ToUpper();
			}
		}
		
		// Only indices 0-5 are written, so Start throws IndexOutOfRangeException if Guns.AllGuns
		// has fewer than six entries, and any guns past six keep 0.
		GunAccuracies = new float[Guns.AllGuns.Length];
		
		GunAccuracies[0] = 0.08f;
		GunAccuracies[1] = 0.3f;
		GunAccuracies[2] = 0.43f;
		GunAccuracies[3] = 0.55f;
		GunAccuracies[4] = 0.66f;
		GunAccuracies[5] = 0.93f;
		
		GunRecoils = new float[Guns.AllGuns.Length];
		
		GunRecoils[0] = 0.12f;
		GunRecoils[1] = 0.34f;
		GunRecoils[2] = 0.48f;
		GunRecoils[3] = 0.58f;
		GunRecoils[4] = 0.68f;
		GunRecoils[5] = 0.92f;
		
		GunReloadSpeeds = new float[Guns.AllGuns.Length];
		
		GunReloadSpeeds[0] = 0.10f;
		GunReloadSpeeds[1] = 0.33f;
		GunReloadSpeeds[2] = 0.48f;
		GunReloadSpeeds[3] = 0.66f;
		GunReloadSpeeds[4] = 0.85f;
		GunReloadSpeeds[5] = 0.92f;
		
		UpgradeCosts = new int[7];
		
		UpgradeCosts[0] = 2;
		UpgradeCosts[1] = 3;
		UpgradeCosts[2] = 8;
		UpgradeCosts[3] = 12;
		UpgradeCosts[4] = 20;
		UpgradeCosts[5] = 38;
		UpgradeCosts[6] = 80;
		
		
		// The position of each mode name is its mode index, and that index also picks the texture
		// loaded as "Modes" + index.
		ModeNames = new string[16];
		
		ModeNames[0] = "Ceramic";
		ModeNames[1] = "Dice";
		ModeNames[2] = "Crafter";
		ModeNames[3] = "Silhouette";
		ModeNames[4] = "Bulbs";
		ModeNames[5] = "Anvil";
		ModeNames[6] = "Robot";
		ModeNames[7] = "Stoplight";
		ModeNames[8] = "Balloon";
		ModeNames[9] = "Race";
		ModeNames[10] = "UFO";
		ModeNames[11] = "Fireworks";
		ModeNames[12] = "Tire";
		ModeNames[13] = "Mole";
		ModeNames[14] = "Slot";
		ModeNames[15] = "Oyster";

		// Index 0 of each group (0, 7, 14) and the extra mode 15 require 0; the rest rise within
		// each group, for example 2, 4, 6 for modes 1 to 3.
		ModeRequirements = new int[ModeNames.Length];
		
		ModeRequirements[0] = 0;
		ModeRequirements[1] = 2;
		ModeRequirements[2] = 4;
		ModeRequirements[3] = 6;
		ModeRequirements[4] = 8;
		ModeRequirements[5] = 10;
		ModeRequirements[6] = 14;
		
		ModeRequirements[7] = 0;
		ModeRequirements[8] = 3;
		ModeRequirements[9] = 5;
		ModeRequirements[10] = 7;
		ModeRequirements[11] = 9;
		ModeRequirements[12] = 11;
		ModeRequirements[13] = 16;
		
		ModeRequirements[14] = 0;
		ModeRequirements[15] = 0;

		ModeTextures = new Texture2D[ModeNames.Length];
		
		int i;
		// For example, i = 3 loads "Modes3" followed by Settings.Suffix; a missing resource leaves
		// a null entry rather than throwing.
		for(i = 0; i < ModeTextures.Length; i++){
			ModeTextures[i] = (Texture2D)Resources.Load("Modes" + i + Settings.Suffix);
		}
		
		WeaponsTextures = new Texture2D[Guns.AllGuns.Length];
		
		for(i = 0; i < WeaponsTextures.Length; i++){
			WeaponsTextures[i] = (Texture2D)Resources.Load("Weapons" + i + Settings.Suffix);
		}
		
		// Indices 3 and 28 hold the same string.
		RankNames = new string[34];
		
		RankNames[0] = "Conscript";
		RankNames[1] = "Private";
		RankNames[2] = "Pvt First Class";
		RankNames[3] = "Commander General";
		RankNames[4] = "Lance Corporal";
		RankNames[5] = "Corporal";
		RankNames[6] = "Sergeant";
		RankNames[7] = "Staff Sergeant";
		RankNames[8] = "Gunnery Sergeant";
		RankNames[9] = "Master Sergeant";
		RankNames[10] = "First Sergeant";
		RankNames[11] = "Master Chief";
		RankNames[12] = "Sergeant Major";
		RankNames[13] = "Ensign";
		RankNames[14] = "Lance Lieutenant";
		RankNames[15] = "Sr Lieutenant";
		RankNames[16] = "Lieutenant";
		RankNames[17] = "Captain";
		RankNames[18] = "Senior Captain";
		RankNames[19] = "Major";
		RankNames[20] = "Senior Major";
		RankNames[21] = "Commander";
		RankNames[22] = "Colonel";
		RankNames[23] = "Brigadier";
		RankNames[24] = "Brigadier General";
		RankNames[25] = "Major General";
		RankNames[26] = "Lt General";
		RankNames[27] = "General";
		RankNames[28] = "Commander General";
		RankNames[29] = "Fld Vice Marshall";
		RankNames[30] = "Field Marshall";
		RankNames[31] = "Vice Commander";
		RankNames[32] = "Supreme Commander";
		RankNames[33] = "Special Force";
		
		RankBadges = new Texture2D[RankNames.Length];
		
		for(i = 0; i < RankBadges.Length; i++){
			RankBadges[i] = (Texture2D)Resources.Load("Badge" + i + Settings.Suffix);
		}
		
		// The prize amount at each index differs only by Settings.IsPro; the pro amounts are 10 to
		// 20 higher.
		LoginPrizes = new int[5];
		
		if(!Settings.IsPro){
			LoginPrizes[0] = 10;
			LoginPrizes[1] = 20;
			LoginPrizes[2] = 40;
			LoginPrizes[3] = 50;
			LoginPrizes[4] = 60;
		}
		else{
			LoginPrizes[0] = 20;
			LoginPrizes[1] = 30;
			LoginPrizes[2] = 50;
			LoginPrizes[3] = 60;
			LoginPrizes[4] = 80;
		}
		
		DiffuseShader = Shader.Find("Diffuse");
		MobileDiffuseShader = Shader.Find("Mobile/Diffuse");
		
		// Requires a Guns component on the same GameObject; the sounds array is shared, not
		// copied.
		SmallMetalSounds = this.GetComponent<Guns>().SmallMetalSounds;
		
		FragmentsYou0 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		FragmentsYou1 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		
		FragmentsOpp0 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		FragmentsOpp1 = (GameObject)Instantiate(Fragments, Vector3.zero, Quaternion.identity);
		
		GoldBars = new Transform[50];
		GoldBarShadows = new Transform[GoldBars.Length];
		
		for(i = 0; i < GoldBars.Length; i++){
			// Each bar starts out of view, so the pool can be reused later by moving the bars.
			GoldBars[i] = ((GameObject)Instantiate(GoldBar, new Vector3(0, -1000, 0), Quaternion.identity)).transform;
			
			// A foreach over a Transform walks its direct children, so the last child wins; with
			// one child per bar, that child is stored.
			foreach(Transform t in GoldBars[i]){
				GoldBarShadows[i] = t;
			}
		}
		
		MenuMusic.volume = MenuVolume;
		
		InstantiatedTargets = new GameObject[30];
		ShatteredTargets = new GameObject[200];
		
		// Restores the gun selected in an earlier session from saved data.
		SelectedGun = Saver.GetInt("SelectedGun");
		
		AddCurrency(0);
		AddXP(0);
		
		TickerName.text = Menus.PlayerName;
		
		// All indoor flares start hidden.
		for(var i2 = 0; i2 < IndoorFlares.Length; i2++) IndoorFlares[i2].SetActive(false);
		
		// Runs last, once every table, pool and static reference above exists.
		StartCoroutine(Menu.LoadGame(0));
	}
	
	public virtual void Update()
	{
		// Runs every frame, including in menus.
		Menu.CheckButtons();
		
		// The gun is updated only when GameMode is not 0, so no aiming or firing updates happen in
		// that mode.
		if(Menus.GameMode != 0) this.GetComponent<Guns>().UpdateGun();
	}

	/// <summary>
	/// Counts a hit in the saved "Makes" total; together with "ShotsFired" this allows hit counts
	/// to be set against shots.
	/// </summary>
	public virtual void ShotHit() => Saver.Set("Makes", Saver.GetInt("Makes") + 1);
	
	/// <summary>
	/// Each shot is written as "interval,x,y,z", and shots are joined with ",,", so the record
	/// needs no other delimiter.
	/// </summary>
	public virtual void GunsFired(Vector3 Destination)
	{
		Saver.Set("ShotsFired", Saver.GetInt("ShotsFired") + 1);
		
		// The separator is added only when a record already exists, so the first shot has no
		// leading ",,".
		if(Menus.MatchAction != string.Empty) Menus.AppendMatchAction(",,");
		
		// Each coordinate is rounded to one decimal with the invariant culture, so a locale that
		// writes decimal commas cannot insert extra commas into the record; for example, 2.345
		// becomes "2.3".
		var xString = (Mathf.Round(Destination.x*10)/10f).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
		var yString = (Mathf.Round(Destination.y*10)/10f).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
		var zString = (Mathf.Round(Destination.z*10)/10f).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
		
		// Whole numbers drop the ".0": for 3.04, the one-decimal value 3.0 equals
		// Mathf.Round(3.04) = 3, so "3" is written.
		if(Mathf.Round(Destination.x*10)/10f == Mathf.Round(Destination.x)) xString = Mathf.Round(Destination.x).ToString("F0");
		if(Mathf.Round(Destination.y*10)/10f == Mathf.Round(Destination.y)) yString = Mathf.Round(Destination.y).ToString("F0");
		if(Mathf.Round(Destination.z*10)/10f == Mathf.Round(Destination.z)) zString = Mathf.Round(Destination.z).ToString("F0");

		// For example, (3.04, 1.5, -2.0) becomes "3,1.5,-2".
		var DestString = xString + "," + yString + "," + zString;
		
		// The interval since the previous shot is first written with two decimals.
		var diffString = (Time.time - LastFire).ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		
		// When the hundredths digit is zero, one decimal is used instead, so 0.50 is written as
		// "0.5".
		if(Mathf.Round((Time.time - LastFire)*10)/10f == Mathf.Round((Time.time - LastFire)*100)/100f) diffString = (Time.time - LastFire).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
		// A leading zero is removed, so "0.5" becomes ".5", while intervals of one second or more,
		// such as "1.25", keep their first digit.
		if(diffString.Substring(0, 1) == "0") diffString = diffString.Substring(1, diffString.Length-1);
		
		// With the examples above, a second shot appends ",," followed by ".5,3,1.5,-2".
		Menus.AppendMatchAction(diffString + "," + DestString);
		
		// Updated only after the interval is written, so the next shot measures from this one.
		LastFire = Time.time;
	}
	
	/// <summary>
	/// Ends the current match at most once, then starts GameOver after Delay seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator ObjectiveCompleted(int Delay)
	{
		// A completion that arrives after the match has ended does nothing.
		if(Menus.GameEnded) yield break;
		
		// StopCoroutine with a string stops only coroutines that were started by that same name
		// string.
		StopCoroutine("RunGame");
		// The flag is set before the wait, so another call during the delay returns at the guard
		// above and cannot schedule a second GameOver.
		Menus.GameEnded = true;
		
		// The int delay is converted to float seconds; a Delay of 0 still waits until the next
		// frame.
		yield return new WaitForSeconds(Delay);
		
		StartCoroutine(GameOver());
	}
}
