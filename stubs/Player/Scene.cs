// Stand-in for the Unity player: loading the game's scene (no scene file can be loaded here). It builds
// the GUI root "GUI" with the game's menus and the "Camera" object with the game's components; every
// other object is a blank placeholder that the engine stand-in makes as the scripts name it.
using UnityEngine;

public static class Scene
{
	// The menus directly under GUI: the Game fields XMenu (Feature, GameOver, Login, Main, Modes, Play, Popup,
	// Profile, RankedUp, Score, StatHelp, Suite, Ticker, Versus, VideoGold, Weapons) and the names that
	// Menu.Sho / Menu.Hid are given (Boards, BonusMaps, Countdown, Guns, Loading, More, Pause, Settings, Store).
	static readonly string[] MenuNames = {
		"Main", "Ticker", "Suite", "Play", "Modes", "Weapons", "StatHelp", "Profile", "Store", "Feature", "More",
		"Settings", "BonusMaps", "GameOver", "VideoGold", "RankedUp", "Versus", "Score", "Countdown", "Guns",
		"Pause", "Popup", "Loading", "Login", "Boards"
	};

	// Scene content the scripts index by name and no field makes: the buttons that Game.ButtonWasPressed,
	// Menus.ButtonWasPressed and Menus.FriendsWasPressed handle (each lands under its menu by the longest-prefix
	// rule; VideoGoldButtonNo stands for "any other VideoGold button"; "Pause" is a menu that is its own
	// button), the popup's, the loading screen's and the name entry's elements, and the texts that Menus.Get
	// reads and no field makes.
	static readonly string[] ButtonNames = {
		"MainGuns", "MainProfile", "MainFeature", "MainMore", "MainSettings",
		"TickerPlayer", "TickerCurrencyImage",
		"SuiteBack", "SuiteOutdoor", "SuiteSpace",
		"PlayCompete", "PlayBack",
		"ModesBack",
		"WeaponsBack", "WeaponsHelp0", "WeaponsHelp1", "WeaponsHelp2", "WeaponsUnlock",
		"ProfileLeaderboards", "ProfileBack",
		"FriendCodeBox", "FriendAdd", "FriendEmailCode",
		"StoreGold0", "StoreGold1", "StoreGold2", "StoreGold3", "StoreGold4",
		"FeatureSubmit", "FeatureBack",
		"MoreBack",
		"GameOverShare",
		"VideoGoldButtonYes", "VideoGoldButtonNo",
		"BonusMapsBack",
		"SettingsPrivacy", "SettingsChangeName", "SettingsRestore", "SettingsBack",
		"Pause",
		"BoardsBack", "BoardsLeft", "BoardsRight",
		"PopupOK", "PopupTwo1", "PopupTwo2", "LoadingDark", "LoginNameBox", "LoginSubmit"
	};
	static readonly string[] TextNames = {
		"StoreAds", "FriendMyBoxCode", "FriendCodeText", "FriendEnterBoxBody",
		"PopupTitle", "PopupBody", "PopupTwo1Text", "PopupTwo2Text", "LoadingText", "LoadingMatchText", "LoginName", "LoginError"
	};

	public static GameObject Load()
	{
		GameObject gui = new GameObject("GUI");
		foreach (string name in MenuNames) gui.transform.Find(name); // Transform.Find makes a blank child for a missing name
		// the friend code box is a panel of the Profile screen: ShowProfile fills FriendMyBoxCode
		GameObject.Find("Profile").transform.Find("Friend");

		// the weapon in view (Guns.WeaponObject): the gun's model, which RunMatch colours, and its muzzle flash
		GameObject weapon = GameObject.Find("WeaponObject");
		Children(weapon, "MuzzleFlash", "Model");
		weapon.transform.Find("Model").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Mobile/Diffuse"));

		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<Menus>();
		Game game = camera.AddComponent<Game>();
		camera.AddComponent<Guns>();
		camera.AddComponent<Gyro>();
		game.SlotMachine.AddComponent<SlotMachine>();

		foreach (string name in ButtonNames) GameObject.Find(name).GetComponent<GUITexture>();
		foreach (string name in TextNames) GameObject.Find(name).GetComponent<GUIText>();
		GameObject.Find("Loading").transform.Find("EXIT").GetComponent<GUITexture>();
		// the countdown's numbers: RunMatch shows each in turn
		for (int i = 1; i <= 3; i++) GameObject.Find("Countdown" + i).SetActive(false);
		// ShowModes hides ModesPlayButtons on a locked mode: the practice and invite buttons are in it
		foreach (string name in new[] { "ModesPractice", "ModesPracticeText", "ModesInvite", "ModesInviteText" })
			GameObject.Find(name).transform.parent = game.ModesPlayButtons.transform;
		// what the scene's prefabs and objects hold that the scripts look up by name or count: the stoplight's
		// lights (mode 8), the race car's body, wheels and indicator (mode 10), the seven mole mounds (mode 14),
		// a gold bar's shadow (mode 15)
		Children(game.ReflexTarget, "Green", "Yellow", "Red", "GreenWalk");
		Children(game.Car, "Body", "Wheel", "Wheel", "Wheel", "Wheel", "CarIndicator");
		Children(game.MoleMounds, "0", "1", "2", "3", "4", "5", "6");
		Children(game.GoldBar, "Shadow");
		// the weapons screen has three stat rows and the store five prize icons (placeholder arrays have six)
		game.WeaponsUpgradeStats = Rows(game.WeaponsUpgradeStats, 3);
		game.WeaponsUpgradeFills = Rows(game.WeaponsUpgradeFills, 3);
		game.WeaponsUpgradeButtons = Rows(game.WeaponsUpgradeButtons, 3);
		game.WeaponsUpgradeFillsMini = Rows(game.WeaponsUpgradeFillsMini, 3);
		game.WeaponsUpgradeCosts = Rows(game.WeaponsUpgradeCosts, 3);
		game.WeaponsUpgradeValues = Rows(game.WeaponsUpgradeValues, 3);
		game.StorePrizeIcons = Rows(game.StorePrizeIcons, 5);
		return camera;
	}

	static void Children(GameObject parent, params string[] names)
	{
		// Unity's Transform.Find gives null for a missing child, while this one makes a blank
		// child. The index keeps repeated names apart: Wheel#1 to Wheel#4 make four new children,
		// each then renamed Wheel.
		for (int i = 0; i < names.Length; i++) parent.transform.Find(names[i] + "#" + i).name = names[i];
	}

	static T[] Rows<T>(T[] all, int count) where T : Component
	{
		for (int i = count; i < all.Length; i++) Object.Destroy(all[i].gameObject);
		System.Array.Resize(ref all, count);
		return all;
	}
}
