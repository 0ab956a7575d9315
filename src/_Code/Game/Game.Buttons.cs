/*
 * Routes UI button presses in the Game MonoBehaviour to panel changes, match starts, purchases and
 * settings, and holds small coroutine state machines for the game-over delay, a simulated
 * matchmaking display and the pre-match versus screen. ButtonWasPressed first picks a screen
 * branch with Menu.Begins and a prefix, then compares the full button name. Most branches hide one
 * panel GameObject and show another, or start Menu coroutines such as LoadGame. Mode numbers run
 * indoor first, then outdoor, then space, and practice and bonus loads pass them negated. Each
 * generator class stores its arguments and hands out a fresh enumerator whose MoveNext steps
 * through numbered _state values, with 1 meaning finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Random = UnityEngine.Random;

#pragma warning disable 219, 618, 1591

public partial class Game : MonoBehaviour {
	/// <summary>
	/// Branches are tested in order and the first prefix match wins, so sub-prefixes such as
	/// WeaponsUpgrade are handled inside their parent branch. MoreBack and Pause are compared by
	/// full name.
	/// </summary>
	public virtual void ButtonWasPressed( String Name) {
		if (Menu.Begins("Popup")) {
			if (Name == "PopupTwo1") {
				// "Paused" is the instance set by the Pause button's Popup2 call below, so the
				// first popup button, labelled Quit, loads game 0.
				if (Menus.PopupInstance == "Paused") StartCoroutine_Auto(Menu.LoadGame(0));
				else if (Menus.PopupInstance == "UnlockNotEnough") ShowStore();
			}
			else if (Name == "PopupTwo2") {
			}
		}
		else if (Menu.Begins("Main")) {
			// Each else binds to the nearest if: with a player name, the bonus checks run and fall
			// back to ShowSuite; without one, Menu.Login runs. For example, with 5 indoor and 5
			// outdoor modes, bonus 1 loads -11, bonus 2 loads -12, and bonus 3 loads the negation
			// of a random space mode from 11 up to 10 + SpaceModes.
			if (Name == "MainPlay") if (Menus.PlayerName != (String.Empty)) if (NextMatchIsBonus() == 1) StartCoroutine_Auto(Menu.LoadGame(-(IndoorModes + OutdoorModes + 1)));
				else if (NextMatchIsBonus() == 2) StartCoroutine_Auto(Menu.LoadGame(-(IndoorModes + OutdoorModes + 2)));
				else if (NextMatchIsBonus() == 3) StartCoroutine_Auto(Menu.LoadGame(-Random.Range(IndoorModes + OutdoorModes + 1, IndoorModes + OutdoorModes + SpaceModes + 1)));
				else ShowSuite();
			else Menu.Login();
			else if (Name == "MainGuns") {
				// Starts the weapon browser on the equipped gun rather than wherever the arrows
				// were left.
				VisibleGun = SelectedGun;
				ShowWeapons();
			}
			else if (Name == "MainProfile") ShowProfile();
			else if (Name == "MainShop") ShowStore();
			else if (Name == "MainFeature") StartCoroutine_Auto(ShowFeature());
			else if (Name == "MainMore") {
				MainMenu.SetActive(false);
				Menu.Sho("More");
			}
			else if (Name == "MainSettings") {
				MainMenu.SetActive(false);
				ShowSettings();
			}
		}
		else if (Menu.Begins("Ticker")) {
			if (Name == "TickerPlayer") ShowProfile();
			else if (Name == "TickerCurrencyImage") ShowStore();
		}
		else if (Menu.Begins("Suite")) {
			if (Name == "SuiteBack") {
				SuiteMenu.SetActive(false);
				MainMenu.SetActive(true);
			}
			else if (Name == "SuiteIndoor") {
				SelectedSuite = 0;
				SuiteMenu.SetActive(false);
				PlayMenu.SetActive(true);
			}
			else if (Name == "SuiteOutdoor") {
				SelectedSuite = 1;
				SuiteMenu.SetActive(false);
				PlayMenu.SetActive(true);
			}
			else if (Name == "SuiteSpace") if (Saver.GetBoolean("AllLevels") || Saver.GetBoolean("ProPack")) {
				SelectedSuite = 2;
				SuiteMenu.SetActive(false);
				ShowModes(2, IndoorModes + OutdoorModes);
			}
			else {
				Menu.Sho("BonusMaps");
				// The price shown matches the product that BonusMapsUnlock buys: alllevels for
				// non-pro players and bonuslevels for pro players.
				if (!Settings.IsPro) BonusMapsUnlockPrice.text = Menu.PurchasableItemCost("alllevels");
				else BonusMapsUnlockPrice.text = Menu.PurchasableItemCost("bonuslevels");
			}
		}
		else if (Menu.Begins("Play")) {
			if (Name == "PlayCompete") if (Menus.PlayerName != (String.Empty)) {
				// The integer Random.Range excludes its upper bound. With 3 indoor modes unlocked
				// this picks 1 to 3, and outdoor picks from IndoorModes + 1 to IndoorModes + the
				// unlocked outdoor count.
				if (SelectedSuite == 0) SelectedMode = Random.Range(1, ModesUnlockedIndoor() + 1); else if (SelectedSuite == 1) SelectedMode = Random.Range(IndoorModes + 1, IndoorModes + ModesUnlockedOutdoor() + 1);
				else if (SelectedSuite == 2) SelectedMode = Random.Range(IndoorModes + OutdoorModes + 1, IndoorModes + OutdoorModes + SpaceModes + 1);
				StartCoroutine_Auto(Menu.FindMatch(SelectedMode));
				// Stopping by name first leaves only one FakeFindMatch running if Compete is
				// pressed again. This works only because both calls use the string form.
				StopCoroutine("FakeFindMatch");
				StartCoroutine("FakeFindMatch");
			}
			else Menu.Login();
			else if (Name == "PlayPractice") {
				// The second argument is the first mode index of the suite: 0 for indoor,
				// IndoorModes for outdoor, and their sum for space.
				if (SelectedSuite == 0) ShowModes(0, 0);
				else if (SelectedSuite == 1) ShowModes(1, IndoorModes);
				else if (SelectedSuite == 2) ShowModes(2, IndoorModes + OutdoorModes);
			}
			else if (Name == "PlayBack") {
				PlayMenu.SetActive(false);
				ShowSuite();
			}
		}
		else if (Menu.Begins("Modes")) {
			if (Name == "ModesBack") {
				ModesMenu.SetActive(false);
				ShowSuite();
			}
			else if (Name == "ModesArrowLeft") ShowModes(SelectedSuite, SelectedMode - 1);
			else if (Name == "ModesArrowRight") ShowModes(SelectedSuite, SelectedMode + 1);
			else if (Name == "ModesPractice") {
				StartCoroutine_Auto(Menu.FadeAudio(MenuMusic, 0f, 0.2f));
				// SelectedMode is zero-based here, so mode index 4 loads practice game -5.
				StartCoroutine_Auto(Menu.LoadGame(-(SelectedMode + 1)));
			}
			else if (Name == "ModesInvite") Menu.GameCenterInviteFriend(SelectedMode + 1);
			else if (Name == "ModesUnlock") Menu.Purchase("alllevels");
		}
		else if (Menu.Begins("Weapons")) {
			if (Name == "WeaponsBack") {
				WeaponsMenu.SetActive(false);
				MainMenu.SetActive(true);
			}
			else if (Name == "WeaponsArrowLeft") {
				VisibleGun -= 1;
				ShowWeapons();
			}
			else if (Name == "WeaponsArrowRight") {
				VisibleGun += 1;
				ShowWeapons();
			}
			else if (Name == "WeaponsUnlock") {
				// The cost is parsed back from the label's text, so the label must hold a plain
				// integer, or int.Parse throws.
				if (EnoughGold((int.Parse(WeaponsUnlockCost.text)))) {
					Saver.Set(("UnlockedGun" + VisibleGun), true);
					Saver.Save();
					ShowWeapons();
				}
			}
			else if (Name == "WeaponsHelp0") ShowStatHelp(0);
			else if (Name == "WeaponsHelp1") ShowStatHelp(1);
			else if (Name == "WeaponsHelp2") ShowStatHelp(2);
			else if (Menu.Begins("WeaponsUpgrade")) {
				// Category indexes WeaponsUpgradeCosts and is raised by one level on the visible
				// gun only after EnoughGold succeeds.
				int Category = Menu.Trim();
				if (EnoughGold((int.Parse(WeaponsUpgradeCosts[Category].text))))
					{
					SetGunUpgradeLevel(VisibleGun, Category, GetGunUpgradeLevel(VisibleGun, Category) + 1);
					ShowWeapons();
				}
			}
		}
		else if (Menu.Begins("Profile")) {
			if (Name == "ProfileLeaderboards") Menu.ShowLeaderboards();
			else if (Name == "ProfileBack") {
				ProfileMenu.SetActive(false);
				MainMenu.SetActive(true);
			}
		}
		else if (Menu.Begins("Store")) {
			if (Name == "StoreBack") Menu.Hid("Store");
			else if (Name == "StorePrize") {
				// A prize is claimed only once the wait has run out. For example,
				// TimeBetweenPrizes 3600 minus TimeSinceLastPrize 4000 gives -400, which is not
				// above 0.
				if(!(Menu.TimeBetweenPrizes - Menus.TimeSinceLastPrize > 0)) StartCoroutine_Auto(new Menus.ClaimPrizeGenerator(Menu).GetEnumerator());
			}
			else if (Name == "StoreGold0") if (Menus.AndroidStorefront() == AndroidStorefronts.Google) Menu.Purchase("gold0managed");
				else Menu.Purchase("gold0");
				else if (Name == "StoreGold1") if (Menus.AndroidStorefront() == AndroidStorefronts.Google) Menu.Purchase("gold1managed");
				else Menu.Purchase("gold1");
				else if (Name == "StoreGold2") if (Menus.AndroidStorefront() == AndroidStorefronts.Google) Menu.Purchase("gold2managed");
				else Menu.Purchase("gold2");
				else if (Name == "StoreGold3") if (Menus.AndroidStorefront() == AndroidStorefronts.Google) Menu.Purchase("gold3managed");
				else Menu.Purchase("gold3");
				else if (Name == "StoreGold4") if (Menus.AndroidStorefront() == AndroidStorefronts.Google) Menu.Purchase("gold4managed");
				else Menu.Purchase("gold4");
				else if (Name == "StoreDoubler") {
				// The doubler is offered for purchase only while the Doubler flag is unset.
				if (!Saver.GetBoolean("Doubler")) Menu.Purchase("doubler");
			}
			else if (Name == "StoreProPack") Menu.Purchase("propack");
		}
		else if (Menu.Begins("Feature")) {
			if (Name == "FeatureSubmit") Menu.ShareTwitter("#SHOOTINGSHOWDOWN");
			else if (Name == "FeatureBack") {
				FeatureMenu.SetActive(false);
				MainMenu.SetActive(true);
			}
		}
		else if (Name == "MoreBack") {
			Menu.Hid("More");
			MainMenu.SetActive(true);
		}
		else if (Menu.Begins("GameOver")) {
			if (Name == "GameOverRetry") {
				// A new random seed state is made before reloading the same GameMode.
				Menus.GenerateRandom();
				StartCoroutine_Auto(Menu.LoadGame(Menus.GameMode));
			}
			else if (Name == "GameOverQuit") if (OfferVideoGold) {
					VideoGoldMenu.SetActive(true);
					GameOverMenu.SetActive(false);
					if (Settings.Language == "English") VideoGoldTitle.text = "WATCH A VIDEO TO EARN DOUBLE GOLD?";
					else {
						String s = "";
						// Spanish questions open with an inverted mark, so it is placed before the
						// translated text.
						if (Settings.Language == "Spanish") s = "¿";
						VideoGoldTitle.text = s + Loc.L("Doubler_1").ToUpper() + " " + Loc.L("Doubler_2").ToUpper() + "?";
					}
					VideoGoldGoldBefore.text = ("+" + CoinsEarned);
					VideoGoldGoldBeforeShadow.text = VideoGoldGoldBefore.text;
					VideoGoldGoldAfter.text = ("+" + (CoinsEarned * 2));
					VideoGoldGoldAfterShadow.text = VideoGoldGoldAfter.text;
				}
				else StartCoroutine_Auto(Menu.LoadGame(0));
				else if (Name == "GameOverShare") Menu.ShareTwitter("I scored " + ScoreYou + " on " + ModeNames[Mathf.Abs(Menus.GameMode) - 1] + " in Shooting Showdown 2 for iOS, Android, and Kindle. It's free! http://studio.example/shooting-showdown-2/");
		}
		else if (Menu.Begins("VideoGold")) if (Name == "VideoGoldButtonYes") {
			// Any other VideoGold button falls to the else and loads game 0 without the video.
			Menus.FoundOpponent = false;
			StartCoroutine_Auto(Menu.RunVideo());
		}
		else StartCoroutine_Auto(Menu.LoadGame(0));
		else if (Name == "Pause") Menu.Popup2(Loc.L("Paused"), Loc.L("PausedWaiting"), "Paused", Loc.L("Quit"), Loc.L("Resume"));
		else if (Menu.Begins("BonusMaps")) {
			if (Name == "BonusMapsUnlock") if (!Settings.IsPro) Menu.Purchase("alllevels");
				else Menu.Purchase("bonuslevels");
				else if (Name == "BonusMapsBack") Menu.Hid("BonusMaps");
		}
		else if (Menu.Begins("Settings")) {
			// Runs on every Settings press before the name checks. With Scale 1, a pixelInset.x of
			// -16.5 gives sensitivity 1 and 73.5 gives 2, and each further 90 * Scale pixels adds
			// 1.
			if (!Gyro.UseGyro) Gyro.AdjustSwipeSensitivity((SettingsSensitivityButton.pixelInset.x + 16.5f * Settings.Scale) / (90 * Settings.Scale) + 1f);
			if (Name == "SettingsGyroscope") {
				// On devices without a gyroscope the press changes nothing.
				if (SystemInfo.supportsGyroscope) {
					Gyro.ToggleGyro(!Gyro.UseGyro);
					ShowSettings();
				}
			}
			else if (Name == "SettingsVibration") {
				Guns.ToggleVibration(!Guns.UseVibration);
				ShowSettings();
			}
			else if (Name == "SettingsPrivacy") Application.OpenURL("http://studio.example/AppPrivacyPolicy.pdf");
			else if (Name == "SettingsChangeName") Menu.Login();
			else if (Name == "SettingsRestore") Menu.Restore();
			else if (Name == "SettingsBack") {
				Menu.Hid("Settings");
				// The slider coroutine is stopped by name so it does not keep running after the
				// panel is hidden.
				StopCoroutine("SettingsSlider");
				MainMenu.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Fills every label at once and then ends, so starting it as a coroutine finishes in the same
	/// call.
	/// </summary>
	public virtual IEnumerator ShowFeature() {
		MainMenu.SetActive(false);
		FeatureMenu.SetActive(true);
		FeatureBannerTitle.text = App.Name.ToUpper();
		FeatureBannerDate.text = Menu.ServerTime().ToString("MMMM d, yyyy").ToUpper();
		FeatureName.text = Menus.PlayerName.ToUpper();
		FeatureRank.text = GetRankName(Menu.Level()) + " (" + Menu.Level() + ")";
		FeatureBadge.texture = GetRankBadge(Menu.Level());
		FeatureStatTitles.text = (Loc.L("Victories") + "\n" + Loc.L("Defeats") + "\n" + Loc.L("Accuracy") + "\n" + Loc.L("Weapons")).ToUpper();
		// ShotsFired is clamped to at least 1 so the division never uses zero. For example, 30
		// hits from 120 shots gives 25%.
		FeatureStatValues.text = Saver.GetInt("totalWins") + "\n" + Saver.GetInt("totalLosses") + "\n" + Mathf.Round(Saver.GetInt("Makes") * 1f / Mathf.Clamp(Saver.GetInt("ShotsFired"), 1, 99999999) * 100) + "%\n" + NumberOfWeaponsUnlocked() + "/" + Guns.AllGuns.Length;
		yield break;
	}
	[Serializable]
	internal sealed class ObjectiveCompletedGenerator : GenericGenerator<WaitForSeconds> {
		internal int delay;
		internal Game owner;
		public ObjectiveCompletedGenerator(int Delay, Game self_) {
			delay = Delay;
			owner = self_;
		}
		/// <summary>
		/// A fresh enumerator copies delay and owner, so each started coroutine keeps its own
		/// state.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator() {
			return new ObjectiveCompletedEnumerator(delay, owner);
		}
		[Serializable]
		internal sealed class ObjectiveCompletedEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator {
			internal int delay;
			internal Game owner;
			public ObjectiveCompletedEnumerator(int Delay, Game self_) {
				delay = Delay;
				owner = self_;
			}
			public override bool MoveNext() {
				// _state 1 is finished and 2 is after the wait. Yield stores the next state and
				// the value to hand to Unity.
				if (_state == 1) return false;
				if (_state == 2) {
					owner.StartCoroutine_Auto(owner.GameOver());
					YieldDefault(1);
					return false;
				}
				// Only the first caller to find the game still running stops RunGame and waits.
				// Later callers end at once, so GameOver starts once per match.
				if (!Menus.GameEnded) {
					owner.StopCoroutine("RunGame");
					Menus.GameEnded = true;
					return Yield(2, new WaitForSeconds(delay));
				}
				return false;
			}
		}
	}
	[Serializable]
	internal sealed class FakeFindMatchGenerator : GenericGenerator<object> {
		public FakeFindMatchGenerator() { }
		public override IEnumerator<object> GetEnumerator() {
			return new FakeFindMatchEnumerator();
		}
		[Serializable]
		internal sealed class FakeFindMatchEnumerator : GenericGeneratorEnumerator<object>, IEnumerator {
			internal float elapsed;
			internal float searchTime;
			internal bool searching;
			internal float progress;
			internal float totalTime;
			internal float rate;
			internal float pings;
			internal int players;
			internal float startDelay;
			internal int playersNeeded;
			internal float nextPlayerAt;
			internal float nextRateAt;
			public FakeFindMatchEnumerator() { }
			public override bool MoveNext() {
				if (_state == 1) return false;
				// Setup runs only on the first step. That same call then also does the first
				// frame's update below.
				if (_state != 2) {
					elapsed = 0;
					searchTime = Random.Range(4f, 10f);
					searching = false;
					progress = 0;
					totalTime = 0;
					rate = Random.Range(0f, 100f);
					pings = 0;
					players = 0;
					startDelay = Random.Range(0.1f, 1f);
					// The integer range excludes 5, so 2 to 4 players are needed before the
					// enumeration ends.
					playersNeeded = Random.Range(2, 5);
					Menu.LoadingMatchTextSet("0/0");
					nextPlayerAt = Random.Range(startDelay, 1.5f);
					nextRateAt = Random.Range(startDelay, 1f);
				}
				if (players < playersNeeded) {
					elapsed += Time.deltaTime;
					totalTime += Time.deltaTime;
					if (elapsed > startDelay) {
						// After startDelay one player is added each time elapsed passes
						// nextPlayerAt, and the next arrival is scheduled 0 to 2 seconds later.
						if (elapsed > nextPlayerAt) {
							players += 1;
							nextPlayerAt = elapsed + Random.Range(0, 2f);
						}
						if (elapsed > nextRateAt) {
							nextRateAt = elapsed + Random.Range(0, 0.5f);
							rate = Random.Range(0f, 100f);
						}
						// The ping count grows at a rate re-rolled between 0 and 100 per second at
						// most every half second, and is shown rounded next to the player count.
						pings += rate * Time.deltaTime;
					}
					Menu.LoadingMatchTextSet(players + "/" + Mathf.Round(pings));
					// Yielding the default value waits one frame, so the counters advance once per
					// frame by deltaTime.
					return YieldDefault(2);
				}
				YieldDefault(1);
				return false;
			}
		}
	}
	[Serializable]
	internal sealed class BeginGameGenerator : GenericGenerator<WaitForSeconds> {
		internal int mode;
		internal Game owner;
		public BeginGameGenerator(int Mode, Game self_) {
			mode = Mode;
			owner = self_;
		}
		public override IEnumerator<WaitForSeconds> GetEnumerator() {
			return new BeginGameEnumerator(mode, owner);
		}
		[Serializable]
		internal sealed class BeginGameEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator {
			internal int mode;
			internal Game owner;
			public BeginGameEnumerator(int Mode, Game self_) {
				mode = Mode;
				owner = self_;
			}
			public override bool MoveNext() {
				// On the first step with GameMode 0, the versus screen is shown and the gong plays
				// for a 2-second wait. The next step fades the menu music and then falls through
				// to LoadGame.
				if (_state == 1) return false;
				if (_state == 2) {
					owner.StartCoroutine_Auto(Menu.FadeAudio(owner.MenuMusic, 0f, 0.2f));
				}
				else if (Menus.GameMode == 0) {
					Menu.RestartMenus();
					owner.VersusMenu.SetActive(true);
					owner.VersusBadgeYou.texture = owner.GetRankBadge(Menu.Level());
					owner.VersusBadgeOpp.texture = owner.GetRankBadge(owner.OpponentLevel);
					owner.VersusNameYou.text = Menus.PlayerName.ToUpper();
					owner.VersusNameOpp.text = Menus.OpponentName.ToUpper();
					owner.VersusRankYou.text = owner.GetRankName(Menu.Level()) + " (" + Menu.Level() + ")";
					owner.VersusRankOpp.text = owner.GetRankName(owner.OpponentLevel) + " (" + owner.OpponentLevel + ")";
					Menus.EffectsSource.PlayOneShot(owner.Gong, 0.6f);
					return Yield(2, new WaitForSeconds(2));
				}
				owner.StartCoroutine_Auto(Menu.LoadGame(mode));
				YieldDefault(1);
				return false;
			}
		}
	}
	[Serializable]
	internal sealed partial class RunMatchGenerator : GenericGenerator<object> {
		internal int mode;
		internal Game owner;
		/// <summary>
		/// Stores the mode and owning Game so each enumerator from GetEnumerator gets its own copy.
		/// </summary>
		public RunMatchGenerator(int Mode, Game self_) {
			mode = Mode;
			owner = self_;
		}
		public override IEnumerator<object> GetEnumerator() {
			return new RunMatchEnumerator(mode, owner);
		}
		[Serializable]
		internal sealed partial class RunMatchEnumerator : GenericGeneratorEnumerator<object>, IEnumerator {
			internal int jl;
			internal Transform jm;
			internal GameObject jn;
			internal IEnumerator jo;
			internal int jp;
			internal String jq;
			internal object jr;
			internal IEnumerator js;
			internal Transform jt;
			internal IEnumerator ju;
			internal int jv;
			internal Transform jw;
			internal Transform jx;
			internal IEnumerator jy;
			internal IEnumerator jz;
			internal int ka;
			internal int kb;
			internal Transform kc;
			internal IEnumerator kd;
			internal int ke;
			internal Transform kf;
			internal IEnumerator kg;
			internal int kh;
			internal int ki;
			internal Transform kj;
			internal IEnumerator kk;
			internal Transform kl;
			internal LensFlare km;
			internal IEnumerator kn;
			internal object ko;
			internal IEnumerator kp;
			internal int kq;
			internal Transform kr;
			internal IEnumerator ks;
			internal Transform kt;
			internal Transform ku;
			internal IEnumerator kv;
			internal IEnumerator kw;
			internal GUITexture[] kx;
			internal float ky;
			internal float kz;
			internal Vector3 la;
			internal float lb;
			internal Color lc;
			internal float ld;
			internal Color le;
			internal int mode;
			internal Game owner;
			public RunMatchEnumerator(int Mode, Game self_) {
				mode = Mode;
				owner = self_;
			}
			public override bool MoveNext() => false;
		}
	}
}
