/*
 * End-to-end tests that drive the whole game the way a player would, one behaviour per test. Each
 * test starts from GameTest's fresh temporary prefs and server store and sets up a device with
 * Device or Player. Launch then resets all statics and starts the game. Taps, touches, typing,
 * swipes, tilts and waits go through Program.Command as text. Assertions read the printed screen
 * (Shown, IsButton), the game's statics and the values Saver holds. Tests that need an opponent
 * switch devices within one test: the server store outlives a Launch, while each device keeps its
 * own prefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test per job of the game, driven as the player drives it.
public class JobTests : GameTest
{
	/// <summary>
	/// A first launch, with no prefs, is expected to show 0 gold and rank 1, save LaunchedBefore
	/// and hide the store's back button. After a relaunch with saved values, both the ticker and
	/// the store change.
	/// </summary>
	[Fact]
	public void StartShowsTheTickerAndTheTutorialOnFirstLaunch()
	{
		Launch();
		Assert.Equal("0", Shown("TickerCurrencyText"));
		Assert.Equal("(1)", Shown("TickerRankValue"));
		Assert.True(IsButton("MainPlay"));
		Assert.True(Saver.GetBoolean("LaunchedBefore"));
		Tap("MainShop");
		Assert.False(IsButton("StoreBack"));

		// Saver.Save writes the prefs file before Launch, which resets every static and restarts
		// the game as a new process; without the save these values would be lost. Experience 5 is
		// expected to show as rank 2.
		Saver.Set("PlayerName", "Carol");
		Saver.Set("Currency", 250);
		Saver.Set("Experience", 5);
		Saver.Save();
		Launch();
		Assert.Equal("Carol", Shown("TickerName"));
		Assert.Equal("250", Shown("TickerCurrencyText"));
		Assert.Equal("(2)", Shown("TickerRankValue"));
		Tap("MainShop");
		Assert.True(IsButton("StoreBack"));
	}

	[Fact]
	public void NameEntryAcceptsFourLettersOrMore()
	{
		Launch();
		Tap("MainPlay");
		Tap("LoginNameBox");
		// A name shorter than four letters is refused, and PlayerName stays empty.
		Do("type Al");
		Tap("LoginSubmit");
		Assert.Equal("Minimum characters: 4", Shown("LoginError"));
		Assert.True(IsButton("LoginSubmit"));
		Assert.Equal("", Saver.Get("PlayerName"));

		Tap("LoginNameBox");
		// The "!" in "Alice!" is expected to be dropped before the name is shown and saved.
		Do("type Alice!");
		Assert.Equal("Alice", Shown("LoginName"));
		Tap("LoginSubmit");
		Assert.False(IsButton("LoginSubmit"));
		Assert.Equal("Alice", Shown("TickerName"));
		Assert.Equal("Alice", Saver.Get("PlayerName"));
	}

	[Fact]
	public void SuitesCountUnlockedModesAndLockedModesShowTheirRank()
	{
		// Experience 175 is expected to give rank 4, with 3 of 7 indoor, 2 of 7 outdoor and 0 of 2
		// space modes open.
		Player("Experience=175");
		Assert.Equal("(4)", Shown("TickerRankValue"));
		Tap("MainPlay");
		Assert.Equal("3/7", Shown("SuiteProgressIndoor"));
		Assert.Equal("2/7", Shown("SuiteProgressOutdoor"));
		Assert.Equal("0/2", Shown("SuiteProgressSpace"));
		Tap("SuiteIndoor");
		Tap("PlayPractice");
		Assert.Equal("CERAMIC", Shown("ModesTitle"));
		// Two steps right reach the third indoor mode, which is open at rank 4. One more step
		// reaches a mode that needs rank 6, which offers ModesUnlock instead of ModesPractice.
		Tap("ModesArrowRight");
		Tap("ModesArrowRight");
		Assert.Equal("CRAFTER", Shown("ModesTitle"));
		Assert.True(IsButton("ModesPractice"));
		Assert.Null(Shown("ModesLockRank"));
		Tap("ModesArrowRight");
		Assert.Equal("SILHOUETTE", Shown("ModesTitle"));
		Assert.Equal("(6)", Shown("ModesLockRank"));
		Assert.False(IsButton("ModesPractice"));
		Assert.True(IsButton("ModesUnlock"));

		Tap("ModesBack");
		// The space suite is a paid unlock: it shows a price and no mode box.
		Tap("SuiteSpace");
		Assert.Equal("$1.99", Shown("BonusMapsUnlockPrice"));
		Assert.True(IsButton("BonusMapsUnlock"));
		Assert.False(IsButton("ModesBox"));
	}

	[Fact]
	public void APracticeMatchCountsDownTimesFiresAndQuitsFromPause()
	{
		Player();
		Tap("MainPlay");
		Tap("SuiteIndoor");
		Tap("PlayPractice");
		Tap("ModesPractice");
		Assert.True(IsButton("Countdown3"));
		Assert.Equal("40:00", Shown("ScoreTimer"));
		Assert.Equal("BOBBY", Shown("ScoreNameYou"));
		// The countdown moves from 3 to 2 after about a second; at fixed 1/30 s frames, 1.2 s is
		// 36 frames.
		Wait(1.2f);
		Assert.True(IsButton("Countdown2"));
		Until(() => Guns.AllowFireReload, 5);
		Wait(1);
		// After the countdown plus one second, the 40 s timer should read about 39. The range
		// allows for frames that Until may run past the exact moment.
		float left = float.Parse(Shown("ScoreTimer"), System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(left, 38.5f, 39.5f);
		Assert.Equal("12", Shown("GunsAmmo"));

		// 480,320 is the centre of the 960x640 screen. Each touch there fires once, so 12 rounds
		// become 10, and MatchAction holds two entries separated by ",,".
		Do("touch 480 320");
		Do("touch 480 320");
		Assert.Equal("10", Shown("GunsAmmo"));
		Assert.Equal(2, Saver.GetInt("ShotsFired"));
		Assert.Equal(2, Menus.MatchAction.Split(",,").Length);

		Tap("Pause");
		Assert.Equal("PAUSED", Shown("PopupTitle"));
		// While the game is paused a touch must not fire, so ammo stays at 10. PopupTwo2 resumes
		// the match; PopupTwo1 quits to the main menu, where no timer shows and GameMode is back
		// at 0.
		Do("touch 480 320");
		Assert.Equal("10", Shown("GunsAmmo"));
		Tap("PopupTwo2");
		Assert.Null(Shown("PopupTitle"));
		Tap("Pause");
		Tap("PopupTwo1");
		Wait(1);
		Assert.True(IsButton("MainPlay"));
		Assert.Null(Shown("ScoreTimer"));
		Assert.Equal(0, Menus.GameMode);
	}

	[Fact]
	public void GameOverPaysXpAndDoubledGoldSavesTheHighScoreAndRetriesOrQuits()
	{
		Player("Currency=100", "Doubler=1");
		StartPractice();
		// The test expects a score of 7 with Doubler set to pay +10, taking 100 to 110.
		Game.Score(true, 7);
		UntilGameOver();
		Assert.Equal("GAME OVER", Shown("GameOverHeaderText"));
		Assert.Equal("7", Shown("GameOverScoreYou"));
		Assert.Equal("+10", Shown("GameOverFinalCurrency"));
		Assert.Equal("110", Shown("TickerCurrencyText"));
		Assert.Equal(110, Saver.GetInt("Currency"));
		// The third " / "-separated stat value is the XP gained; starting from no Experience, the
		// saved Experience must equal it.
		int xp = int.Parse(Shown("GameOverStatValues").Split(" / ")[2]);
		Assert.InRange(xp, 1, 98);
		Assert.Equal(xp, Saver.GetInt("Experience"));
		// The practice high score of the first indoor mode is saved under "ceramic", and the match
		// counts as one NonBonusGames.
		Assert.Equal(7, Saver.GetInt("ceramic"));
		Assert.True(IsButton("GameOverHighScore"));
		Assert.Equal(1, Saver.GetInt("NonBonusGames"));

		// Retry restarts at once with the timer at 40:00. The second match scores 0, so the high
		// score stays 7 and no badge shows, yet gold still rises by 10, to 120.
		Tap("GameOverRetry");
		Assert.Equal("40:00", Shown("ScoreTimer"));
		Assert.Equal(-1, Menus.GameMode);
		UntilGameOver();
		Assert.Equal("0", Shown("GameOverScoreYou"));
		Assert.False(IsButton("GameOverHighScore"));
		Assert.Equal(7, Saver.GetInt("ceramic"));
		Assert.Equal("0 / 0 / 0", Shown("GameOverStatValues"));
		Assert.Equal(120, Saver.GetInt("Currency"));
		Tap("GameOverQuit");
		Wait(1);
		Assert.True(IsButton("MainPlay"));
		Assert.Equal("120", Shown("TickerCurrencyText"));
	}

	/// <summary>
	/// Opens competitive play in the indoor suite. What follows (matchmaking, versus screen) is
	/// left to each caller.
	/// </summary>
	static void Compete()
	{
		Tap("MainPlay");
		Tap("SuiteIndoor");
		Tap("PlayCompete");
	}

	// a victory may offer a video for double gold: declined
	static void QuitAfterVictory()
	{
		Tap("GameOverQuit");
		if (IsButton("VideoGoldButtonNo")) Tap("VideoGoldButtonNo");
		Wait(1);
	}

	/// <summary>
	/// Waits up to 12 s of game time for GameOverSpeech to change from "..." and returns the new
	/// text.
	/// </summary>
	static string Speech()
	{
		Until(() => Shown("GameOverSpeech") != "...", 12);
		return Shown("GameOverSpeech");
	}

	[Fact]
	public void AMatchAgainstARecordedOpponentReplaysItsShots()
	{
		// phones whose numbers have a decimal comma
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		// device-2 plays first, while the server store holds no recorded match, so matchmaking is
		// expected to fail after about 6 s.
		Device("device-2", "LaunchedBefore=1", "PlayerName=Dana", "EarlyBonus=1");
		Launch();
		Compete();
		Assert.Equal("Finding match", Shown("LoadingText"));
		Wait(6);
		Assert.Equal("MATCHMAKING FAILED", Shown("PopupTitle"));
		Tap("PopupOK");

		// device-1 then plays a practice match with two shots 0.6 s apart, which leaves the server
		// a recorded match for device-2 to be paired with.
		Player();
		StartPractice();
		Do("touch 480 320");
		Wait(0.6f);
		Do("touch 480 320");
		UntilGameOver();

		// Back on device-2, whose prefs file was kept, the opponent found is that recording: BOBBY
		// at rank 1.
		Device("device-2");
		Launch();
		Compete();
		Until(() => Shown("VersusNameOpp") != null, 10);
		Assert.Equal("BOBBY", Shown("VersusNameOpp"));
		Assert.Equal("DANA", Shown("VersusNameYou"));
		Assert.Equal("PRIVATE (1)", Shown("VersusRankOpp"));
		// something to hit where each recorded shot went
		var targets = Menus.MatchActionOpp.Split(",,").Select(a => a.Split(',')).Select(p =>
		{
			GameObject t = GameObject.CreatePrimitive(PrimitiveType.Cube);
			t.layer = 25;
			// Each action's fields are comma-separated. The first field is skipped and the next
			// three are parsed as x, y and z with the invariant culture, since under de-DE a "."
			// is a group separator.
			float[] to = p.Skip(1).Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			t.transform.position = new Vector3(to[0], to[1], to[2]);
			return t;
		}).ToList();
		// Two recorded touches give two targets.
		Assert.Equal(2, targets.Count);
		Until(() => Shown("ScoreNameOpp") == "BOBBY", 5);
		// Seeding the draws fixes the random choices the game makes at the match end, so the
		// speech checked below is predictable.
		EndMatchWithDraws(0.25f, 0.5f);
		// The replayed shots hit the targets, so the opponent scores over 10 and wins. A defeat
		// pays +4, counts one loss and offers no retry.
		Assert.Equal("DEFEAT", Shown("GameOverHeaderText"));
		Assert.True(int.Parse(Shown("GameOverScoreOpp")) > 10);
		Assert.Equal("+4", Shown("GameOverFinalCurrency"));
		Assert.Equal(1, Saver.GetInt("totalLosses"));
		Assert.False(IsButton("GameOverRetry"));

		// The targets are hidden before the rematch, so the replayed shots score nothing and a
		// score of 5 wins.
		targets.ForEach(t => t.SetActive(false));
		Assert.Equal("Play again?", Speech());
		Tap("GameOverRematch");
		// A rematch goes straight into the match with the same opponent and no versus screen.
		Assert.Null(Shown("VersusNameOpp"));
		Assert.Equal("BOBBY", Shown("ScoreNameOpp"));
		Until(() => Guns.AllowFireReload, 5);
		Game.Score(true, 5);
		UntilGameOver();
		Assert.Equal("VICTORY", Shown("GameOverHeaderText"));
		Assert.StartsWith("100 / 20 / ", Shown("GameOverStatValues"));
		Assert.Equal("+10", Shown("GameOverFinalCurrency"));

		QuitAfterVictory();
		Compete();
		Until(() => Shown("VersusNameOpp") != null, 10);
		Until(() => Guns.AllowFireReload, 10);
		Game.Score(true, 5);
		UntilGameOver();
		// Two wins in a row take the second stat value from 20 to 40 and WinStreak to 2.
		Assert.StartsWith("100 / 40 / ", Shown("GameOverStatValues"));
		Assert.Equal(2, Saver.GetInt("totalWins"));
		Assert.Equal(2, Saver.GetInt("WinStreak"));

		QuitAfterVictory();
		Compete();
		// Neither side scores this time, since the targets are still hidden. The result is a draw
		// that pays +6 and leaves the streak at 2 and losses at 1.
		Until(() => Guns.AllowFireReload, 15);
		UntilGameOver();
		Assert.Equal("DRAW", Shown("GameOverHeaderText"));
		Assert.Equal("+6", Shown("GameOverFinalCurrency"));
		Assert.Equal(2, Saver.GetInt("WinStreak"));
		Assert.Equal(1, Saver.GetInt("totalLosses"));
	}

	[Fact]
	public void WeaponsUnlockAndUpgradeWithGold()
	{
		Player("Currency=160");
		Tap("MainGuns");
		Assert.Equal("Pistol", Shown("WeaponsName"));
		Tap("WeaponsHelp0");
		Assert.Equal("ACCURACY", Shown("StatHelpHeaderText"));
		Assert.True(IsButton("StatHelpAccuracy"));
		Tap("WeaponsArrowRight");
		Assert.Null(Shown("StatHelpHeaderText"));
		Assert.Equal("Pistol", Shown("WeaponsName"));
		// The pistol's first upgrade costs 2: gold goes from 160 to 158, the stat from 80 to 90,
		// the next cost becomes 3, and GunUpgrades0,0 counts 1.
		Assert.Equal("80", Shown("WeaponsUpgradeStats0"));
		Assert.Equal("2", Shown("WeaponsUpgradeCosts0"));
		Tap("WeaponsUpgradeButtons0");
		Assert.Equal("90", Shown("WeaponsUpgradeStats0"));
		Assert.Equal("3", Shown("WeaponsUpgradeCosts0"));
		Assert.Equal("158", Shown("TickerCurrencyText"));
		Assert.Equal(1, Saver.GetInt("GunUpgrades0,0"));

		Tap("WeaponsArrowRight");
		Assert.Equal("Revolver", Shown("WeaponsName"));
		Assert.Equal("150", Shown("WeaponsUnlockCost"));
		Assert.False(IsButton("WeaponsUpgradeButtons0"));
		// Unlocking the revolver costs 150, taking 158 to 8. It also selects the revolver
		// (SelectedGun 1), after which its upgrades show.
		Tap("WeaponsUnlock");
		Assert.Equal("8", Shown("TickerCurrencyText"));
		Assert.True(Saver.GetBoolean("UnlockedGun1"));
		Assert.Equal(1, Saver.GetInt("SelectedGun"));
		Assert.True(IsButton("WeaponsUpgradeButtons0"));

		Tap("WeaponsArrowRight");
		// With only 8 gold the next weapon can't be unlocked: a popup appears, nothing is spent or
		// unlocked, and PopupTwo1 leads to the store's gold packs.
		Tap("WeaponsUnlock");
		Assert.Equal("NOT ENOUGH GOLD", Shown("PopupTitle"));
		Assert.Equal(8, Saver.GetInt("Currency"));
		Assert.False(Saver.GetBoolean("UnlockedGun2"));
		Tap("PopupTwo1");
		Assert.True(IsButton("StoreGold0"));
	}

	[Fact]
	public void ProfileShowsTheRecordAndFriendCodeAndTheLeaderboards()
	{
		Player("totalWins=12", "totalLosses=4", "Makes=3", "ShotsFired=4", "friends=2", "UnlockedGun2=1", "IndoorGamesPlayed=3");
		Tap("MainProfile");
		Assert.Equal("BOBBY", Shown("ProfileName"));
		Assert.Equal("PRIVATE (1)", Shown("ProfileRank"));
		// 29691 is formatted with "n0", so the expected text uses the current culture's group
		// separator. 3.00 and 75% match 12 wins over 4 losses and 3 makes in 4 shots.
		Assert.Equal(29691.ToString("n0") + " / 12 / 4 / 3.00 / 75% / 2 / 2/6 / INDOOR", Shown("ProfileStatValues"));
		// The friend code is six capital letters and equals the one saved under "code".
		Assert.Matches("^[A-Z]{6}$", Shown("FriendMyBoxCode"));
		Assert.Equal(Saver.Get("code"), Shown("FriendMyBoxCode"));

		// Two scores reported to GameCenter appear on the LEVEL board ranked from high to low; the
		// WINS board has none.
		GameCenter.Service.ReportScore("level", 3, "Amy");
		GameCenter.Service.ReportScore("level", 7, "Zed");
		Tap("ProfileLeaderboards");
		Assert.Equal("LEVEL", Shown("BoardsTitle"));
		Wait(1);
		Assert.Equal("1. / 2.", Shown("BoardsLeftNum"));
		Assert.Equal("Zed / Amy", Shown("BoardsLeftName"));
		Assert.Equal("7 / 3", Shown("BoardsLeftScore"));
		Tap("BoardsRight");
		Wait(1);
		Assert.Equal("WINS", Shown("BoardsTitle"));
		Assert.Null(Shown("BoardsLeftName"));
		Tap("BoardsBack");
		Assert.True(IsButton("ProfileLeaderboards"));
	}

	[Fact]
	public void StorePaysTheDailyPrizeAndOnlyPaidPurchases()
	{
		Player("Currency=50");
		Tap("MainShop");
		Assert.Equal("CLAIM", Shown("StorePrizeText"));
		// The daily prize answers after about 2 s and pays 10, taking 50 to 60.
		Tap("StorePrize");
		Assert.Equal("Connecting to store", Shown("LoadingText"));
		Wait(2);
		Assert.Equal("PRIZE CLAIMED", Shown("PopupTitle"));
		Assert.Equal(60, Saver.GetInt("Currency"));
		Assert.StartsWith("+10 / +?? / ", Shown("StorePrizePayouts"));
		Tap("PopupOK");
		Wait(1);
		// The prize then counts down from 23:59; a second claim within that time shows no popup
		// and pays nothing.
		Assert.Matches("^23:59:[0-5][0-9]$", Shown("StorePrizeText"));
		Tap("StorePrize");
		Wait(2);
		Assert.Null(Shown("PopupTitle"));
		Assert.Equal(60, Saver.GetInt("Currency"));

		// IAP answers unpaid unless told otherwise (Dispose sets it back), so the first purchase
		// is refused. Once it answers paid, StoreGold0 adds 200, taking 60 to 260.
		Tap("StoreGold0");
		Assert.Equal("PURCHASE NOT COMPLETED", Shown("PopupTitle"));
		Assert.Equal("60", Shown("TickerCurrencyText"));
		Tap("PopupOK");
		IAP.AnswerPaidForTest(true);
		Tap("StoreGold0");
		Assert.Null(Shown("PopupTitle"));
		Assert.Equal("260", Shown("TickerCurrencyText"));
		Assert.Equal(260, Saver.GetInt("Currency"));
	}

	[Fact]
	public void SettingsToggleVibrationAndKeepTheSensitivity()
	{
		Player(); // a device without a gyroscope: SS2_GYROSCOPE is not set
		Tap("MainSettings");
		Assert.Equal("NO GYROSCOPE", Shown("SettingsGyroscopeText"));
		Assert.Equal("VIBRATION", Shown("SettingsVibrationText"));
		Assert.True(IsButton("SettingsSensitivityButton"));
		// Without a gyroscope, the toggle leaves gyro use off.
		Tap("SettingsGyroscope");
		Assert.False(Gyro.UseGyro);
		Tap("SettingsVibration");
		Assert.Equal("NO VIBRATION", Shown("SettingsVibrationText"));
		Assert.False(Guns.UseVibration);
		// The touch at 570,130 is expected to set the swipe sensitivity to 1.5, which is saved and
		// read back on the next Launch.
		Do("touch 570 130");
		Tap("SettingsBack");
		Assert.True(IsButton("MainPlay"));
		Assert.Equal(1.5f, Saver.GetFloat("SwipeSensitivity"), 3);

		Launch();
		Assert.Equal(1.5f, Gyro.SwipeSensitivity, 3);
		Tap("MainSettings");
		Assert.Equal("NO VIBRATION", Shown("SettingsVibrationText"));
		// Vibration stayed off across the relaunch; turning it on again saves UseVibration as "1".
		Tap("SettingsVibration");
		Assert.Equal("VIBRATION", Shown("SettingsVibrationText"));
		Assert.Equal("1", Saver.Get("UseVibration"));
	}

	[Fact]
	public void TheTutorialLetsOnlyItsNextStepThrough()
	{
		Launch();
		Tap("MainGuns");
		// During the tutorial, only the button named by TutorialAllow is let through. Here the
		// weapons screen shows no back button.
		Assert.False(IsButton("WeaponsBack"));
		Tap("MainPlay");
		Tap("LoginNameBox");
		Do("type Tina");
		Tap("LoginSubmit");
		Tap("MainPlay");
		Tap("SuiteOutdoor");
		// The tap on SuiteOutdoor is ignored; the tutorial still waits for SuiteIndoor.
		Assert.Equal("SuiteIndoor", Menus.TutorialAllow);
		Tap("SuiteIndoor");
		Tap("PlayPractice");
		Tap("ModesPractice");
		Until(() => Guns.AllowFireReload, 10);
		// A tutorial match hides Pause.
		Assert.False(IsButton("Pause"));
		UntilGameOver();
		// Retry is refused. The tutorial waits for GameOverQuit, then for MainShop, and meanwhile
		// MainPlay does not open the suites.
		Tap("GameOverRetry");
		Assert.Equal("GameOverQuit", Menus.TutorialAllow);
		Tap("GameOverQuit");
		Wait(1);
		Assert.Equal("MainShop", Menus.TutorialAllow);
		Tap("MainPlay");
		Assert.Null(Shown("SuiteProgressIndoor"));
		Tap("MainShop");
		Tap("StorePrize");
		Wait(2);
		Assert.Equal("PRIZE CLAIMED", Shown("PopupTitle"));
		Tap("PopupOK");
		// After the prize only StoreBack is let through, so StoreGold0 opens no popup. StoreBack
		// then ends the tutorial, and the weapons' back button appears.
		Assert.Equal("StoreBack", Menus.TutorialAllow);
		Tap("StoreGold0");
		Assert.Null(Shown("PopupTitle"));
		Tap("StoreBack");
		Assert.False(Menus.IsTutorial);
		Tap("MainGuns");
		Assert.True(IsButton("WeaponsBack"));
	}

	[Fact]
	public void FriendCodesAreAddedOnceAndUnknownOnesRefused()
	{
		Device("device-2", "LaunchedBefore=1", "PlayerName=Dana");
		Launch();
		// device-2's code is read right after its own launch, before Player switches to device-1.
		string code = Saver.Get("code");
		Player("Currency=5");
		Tap("MainProfile");
		Assert.Equal("+20", Shown("FriendBonusValue"));
		// Each row holds the text typed, the expected reply and the expected gold. Codes must be 6
		// characters, unknown codes are refused, lowercase still matches, and only the first add
		// pays the 20 bonus (5 to 25).
		foreach (var (typed, answer, gold) in new[] { ("abc", "The code must be 6 characters long", "5"), ("ZZZZZZ", "No player has this code", "5"),
			(code.ToLower(), "Friend added!", "25"), (code, "You are already friends", "25") })
		{
			Tap("FriendCodeBox");
			Do("type " + typed);
			Tap("FriendAdd");
			Wait(0.5f);
			Assert.Equal(answer, Shown("FriendEnterBoxBody"));
			Assert.Equal(gold, Shown("TickerCurrencyText"));
		}
		Assert.Equal(code, Shown("FriendCodeText"));
		Assert.Equal(1, Saver.GetInt("friends"));
		Assert.Equal(25, Saver.GetInt("Currency"));
	}

	[Fact]
	public void BonusMatchesComeAfterThreeAndEightGames()
	{
		// With NonBonusGames at 2, one more match makes 3, which brings a bonus-match popup on
		// quitting.
		Player("NonBonusGames=2");
		Assert.False(IsButton("MainBonus"));
		StartPractice();
		UntilGameOver();
		Assert.Equal(3, Saver.GetInt("NonBonusGames"));
		Tap("GameOverQuit");
		Wait(1);
		Assert.Equal("BONUS MATCH", Shown("PopupTitle"));
		Tap("PopupOK");
		Assert.True(IsButton("MainBonus"));
		Tap("MainPlay");
		// The bonus match starts from MainPlay as mode -15, sets EarlyBonus and resets the count
		// to 0. Quitting it removes MainBonus.
		Assert.Equal(-15, Menus.GameMode);
		Assert.True(IsButton("CountdownBonus"));
		Assert.True(Saver.GetBoolean("EarlyBonus"));
		Assert.Equal(0, Saver.GetInt("NonBonusGames"));
		Until(() => Guns.AllowFireReload, 10);
		Tap("Pause");
		Tap("PopupTwo1");
		Wait(1);
		Assert.False(IsButton("MainBonus"));

		// A count of 8 gives the other bonus match, mode -16, which sets LateBonus.
		Saver.Set("NonBonusGames", 8);
		Saver.Save();
		Launch();
		Tap("MainPlay");
		Assert.Equal(-16, Menus.GameMode);
		Assert.True(Saver.GetBoolean("LateBonus"));
	}

	[Fact]
	public void ARewardedVideoDoublesTheGoldOfAVictory()
	{
		// Zed's recorded match in mode 1 gives device-1 an opponent to be paired with.
		Recorded("device-9", "Zed", 1, ".5,1,2,200");
		Player("Currency=100");
		Compete();
		Until(() => Guns.AllowFireReload, 15);
		Game.Score(true, 5);
		// Draws in [0, 0.3) at the match end lead to the video offer after quitting.
		EndMatchWithDraws(0, 0.3f);
		Assert.Equal("VICTORY", Shown("GameOverHeaderText"));
		Assert.Equal(110, Saver.GetInt("Currency"));
		Tap("GameOverQuit");
		Assert.Equal("WATCH A VIDEO TO EARN DOUBLE GOLD?", Shown("VideoGoldTitle"));
		Assert.Equal("+10", Shown("VideoGoldGoldBefore"));
		Assert.Equal("+20", Shown("VideoGoldGoldAfter"));
		// Accepting the video pays the +10 a second time: 110 becomes 120.
		Tap("VideoGoldButtonYes");
		Wait(1);
		Assert.True(IsButton("MainPlay"));
		Assert.Equal("120", Shown("TickerCurrencyText"));
		Assert.Equal(120, Saver.GetInt("Currency"));
	}

	[Fact]
	public void ALevelGainedShowsTheRankedUpScreenWithTheNewMap()
	{
		// Experience 4 plus this match's XP is expected to reach level 2. That unlocks the Dice
		// map and opens one more indoor mode (2/7).
		Player("Experience=4");
		StartPractice();
		Game.Score(true, 3);
		UntilGameOver();
		Assert.Equal("BOBBY", Shown("RankedUpName"));
		Assert.Equal("PVT FIRST CLASS (2)", Shown("RankedUpRank"));
		Assert.Equal("NEW MAP: Dice", Shown("RankedUpUnlock"));
		Assert.Equal("(2)", Shown("TickerRankValue"));
		Assert.Equal(2, Saver.GetInt("level"));
		Tap("GameOverQuit");
		Wait(1);
		Tap("MainPlay");
		Assert.Equal("2/7", Shown("SuiteProgressIndoor"));
	}

	[Fact]
	public void TheFeatureScreenShowsThePlayerAndSharesTheScore()
	{
		Player("Experience=5", "totalWins=3", "totalLosses=1", "Makes=2", "ShotsFired=8");
		Tap("MainFeature");
		Assert.Equal("BOBBY", Shown("FeatureName"));
		Assert.Equal("PVT FIRST CLASS (2)", Shown("FeatureRank"));
		// The values are 3 wins and 1 loss, and 2 makes in 8 shots give 25%.
		Assert.Equal("3 / 1 / 25% / 1/6", Shown("FeatureStatValues"));
		Tap("FeatureSubmit");
		// Application.OpenURL only logs here, so the last EngineHost.Log line is the share URL.
		Assert.Equal("Open URL: http://twitter.com/intent/tweet?text=%23SHOOTINGSHOWDOWN", EngineHost.Log.Last());
		Tap("FeatureBack");
		Tap("MainMore");
		// The More screen replaces the main menu until MoreBack is tapped.
		Assert.True(IsButton("MoreBack"));
		Assert.False(IsButton("MainPlay"));
		Tap("MoreBack");
		Assert.True(IsButton("MainPlay"));

		StartPractice();
		Game.Score(true, 7);
		UntilGameOver();
		Tap("GameOverShare");
		// The shared text carries the score 7 and the mode Ceramic, URL-escaped.
		Assert.StartsWith("Open URL: http://twitter.com/intent/tweet?text=I%20scored%207%20on%20Ceramic%20", EngineHost.Log.Last());
	}

	// a target worth a point, 10 degrees right of straight ahead: a shot misses it, and after the turn one hits it
	static void TurnOntoATargetOffTheCentre(string turn)
	{
		GameObject fish = GameObject.CreatePrimitive(PrimitiveType.Cube);
		fish.layer = 25;
		fish.transform.localScale = new Vector3(2, 2, 2);
		// A 2-unit cube 20 units away spans about ±2.9 degrees (atan(1/20)). A centre shot at 0
		// degrees therefore passes beside a target centred at 10 degrees.
		fish.transform.position = Game.transform.position + Quaternion.Euler(0, 10, 0) * Vector3.forward * 20;
		Do("touch 480 320");
		// The missed shot still spends a round: 12 becomes 11.
		Assert.Equal("11", Shown("GunsAmmo"));
		Assert.Equal("0", Shown("ScoreValueYou"));
		Do(turn);
		Do("touch 480 320");
		Assert.Equal("1", Shown("ScoreValueYou"));
	}

	[Fact]
	public void ASwipeTurnsTheAimOntoATargetOffTheCentre()
	{
		Player();
		StartPractice();
		// A 100-pixel horizontal swipe is expected to turn the aim far enough to bring the target
		// under the centre.
		TurnOntoATargetOffTheCentre("swipe 100 0");
	}

	[Fact]
	public void WithAGyroscopeTheAimFollowsTheDevicesTurnFromTheMatchStart()
	{
		// The variable is set before Player so the launch sees a gyroscope; GameTest's constructor
		// clears it for the next test.
		System.Environment.SetEnvironmentVariable("SS2_GYROSCOPE", "1");
		Player();
		Tap("MainSettings");
		Assert.Equal("GYROSCOPE", Shown("SettingsGyroscopeText"));
		// With a gyroscope the sensitivity control is hidden. The toggle turns gyro use off and on
		// again, saving UseGyro as "1".
		Assert.False(IsButton("SettingsSensitivityButton"));
		Tap("SettingsGyroscope");
		Assert.Equal("NO GYROSCOPE", Shown("SettingsGyroscopeText"));
		Assert.False(Gyro.UseGyro);
		Tap("SettingsGyroscope");
		Assert.True(Gyro.UseGyro);
		Assert.Equal("1", Saver.Get("UseGyro"));
		Tap("SettingsBack");

		// The tilt made before the match sets where the device points at the start. Only the tilt
		// made during the match is expected to move the aim onto the target.
		Do("tilt 30 0");
		StartPractice();
		TurnOntoATargetOffTheCentre("tilt 10 0");
	}

	[Fact]
	public void AGamepadsStickMovesTheHighlightOverTheMenu()
	{
		// The gamepad is enabled through this variable before the launch.
		System.Environment.SetEnvironmentVariable("SS2_GAMEPAD", "1");
		Player();
		// Reads the "gamepad: " line; Substring(9) skips those nine characters.
		string Highlighted() => Screen.Split('\n').Single(l => l.StartsWith("gamepad: ")).Substring(9);
		// Pushing the stick down highlights MainGuns, and pushing it right then highlights
		// MainProfile.
		Do("stick 0 -1");
		Assert.Equal("MainGuns", Highlighted());
		Do("stick 1 0");
		Assert.Equal("MainProfile", Highlighted());
		Rect from = GameObject.Find("MainGuns").guiTexture.pixelInset, to = GameObject.Find("MainProfile").guiTexture.pixelInset;
		// MainProfile's inset lies to the right of MainGuns on the same row, matching the
		// rightward push.
		Assert.True(to.x > from.x && to.y == from.y);
	}
}
