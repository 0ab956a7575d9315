/*
 * Tests that drive the game's scoring, ownership, progression, popup and server-message rules
 * directly on the loaded game. Each test first calls Player(), passing key=value strings where it
 * needs saved values. It then sets static menu state or private fields through Set, calls one game
 * or menu method, and reads the results back through Get, Saver, Shown and IsButton. Tests that
 * involve coroutines advance time with Wait before asserting.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, driven directly on the loaded game.
public class RuleTests : GameTest
{
	/// <summary>
	/// Each read calls Get again, so an assert sees the private score as it stands at that moment.
	/// </summary>
	static int ScoreYou => Get<int>(Game, "ScoreYou");
	static int ScoreOpp => Get<int>(Game, "ScoreOpp");

	// a shot of yours (or the opponent's) into a box of that layer and name, under a parent of that name
	[Theory]
	[InlineData(10, "Link", "0", -2, 0, 0, 3)]      // a chain link on your side
	[InlineData(10, "Link", "0", 2, 0, 0, 0)]       // on the opponent's side
	[InlineData(11, "Board", "B", -2, 0, 0, 1)]     // a billboard of yours
	[InlineData(11, "Board", "B", -2, -4, 0, 2)]    // low on its chain
	[InlineData(12, "GC0", "P", -2, 0, 0, 1)]       // small billboards
	[InlineData(12, "GC1", "P", -2, 0, 0, 3)]
	[InlineData(12, "GC7", "P", -2, 0, 0, 9)]
	[InlineData(14, "5", "3", -2, 0, 0, 5)]         // a die: its face
	[InlineData(15, "Eye", "P", -2, 0, 0, 3)]       // bullseye: inner ring
	[InlineData(15, "Eye", "P", -2, 0, 0.4, 2)]     // second ring
	[InlineData(16, "Rocket", "P", -2, 0, 0, 1)]    // a firework lit
	[InlineData(16, "L", "P", -2, 0, 0, 2)]         // one already lit
	[InlineData(17, "0", "U", -2, 0, 0, 2)]         // your UFO's dome
	[InlineData(17, "1", "U", -2, 0, 0, 1)]
	[InlineData(19, "4", "P", -2, 0, 0, 4)]         // a plate
	[InlineData(23, "5", "0", -2, 0, 0, 5)]         // a robot part
	[InlineData(25, "Fish", "P", -2, 0, 0, 1)]
	[InlineData(26, "Reflex", "P", -2, 0, 0, 0)]    // a reflex target not up
	[InlineData(28, "Bulb", "2", -2, 0, 0, 3)]      // a lit bulb
	[InlineData(29, "Coin", "P", -2, 0, 0, 1)]
	[InlineData(30, "Oyster", "P", -2, 0, 0, 0)]
	[InlineData(13, "Wall", "P", -2, 0, 0, 0)]      // no target
	public void GunsHitScoresByLayer(int layer, string name, string parent, float x, float y, float dy, int points)
	{
		// GameMode 1 in simulation, with seed -1 and centre 0, makes x = -2 your side and x = 2
		// the opponent's. That is why the link at x = 2 scores 0.
		Player();
		Menus.GameMode = 1;
		Menus.IsSim = true;
		Menus.RandomSeed = -1;
		Game.SuiteCenter = 0;
		Set(Game, "RobotHealth", new float[] { 1, 1 });
		// The hit box is a child of a root that carries the case's parent name and also has a
		// "Flare" child. The target's points come from the box's layer, its name and its parent's
		// name taken together.
		var root = new GameObject(parent);
		root.AddComponent<Rigidbody>();
		new GameObject("Flare").transform.parent = root.transform;
		GameObject hit = GameObject.CreatePrimitive(PrimitiveType.Cube);
		hit.name = name;
		hit.layer = layer;
		hit.transform.parent = root.transform;
		hit.transform.position = new Vector3(x, y, 10);
		hit.AddComponent<Rigidbody>();
		hit.AddComponent<Chain>();
		// Registers the root as the first spawned target so that GunsHit can find it.
		Game.InstantiatedTargets[0] = root;

		// The ray leaves from z = 0 and travels straight to the box at z = 10. The primitive cube
		// is one unit wide, so dy = 0.4 still hits the box but off centre, which is how the
		// bullseye case lands in the second ring.
		Vector3 from = new Vector3(x, y + dy, 0);
		// The ray must hit the box, or GunsHit would be tested on an empty RaycastHit.
		Assert.True(Physics.Raycast(from, Vector3.forward, out RaycastHit ray));
		Game.GunsHit(new BulletInfo { RayHit = ray, Origin = from, WasYou = true });
		Assert.Equal(points, ScoreYou);
		// The "Makes" counter rises by one for every layer except the wall (13). Gold is earned
		// only on the coin layer (29).
		Assert.Equal(layer == 13 ? 0 : 1, Saver.GetInt("Makes"));
		Assert.Equal(layer == 29 ? 1 : 0, Get<int>(Game, "ExtraGoldEarned"));

		// The same hit by the opponent leaves your "Makes" count where it was.
		Game.GunsHit(new BulletInfo { RayHit = ray, Origin = from, WasYou = false });
		Assert.Equal(layer == 13 ? 0 : 1, Saver.GetInt("Makes"));
	}

	/// <summary>
	/// Ownership depends on the seed's sign and on which side of SuiteCenter the target lies. With
	/// seed -1, your hits to the left are yours, for example x = 99 with the centre at 100. With
	/// seed 1, only x above 100 counts as yours, so x = 100 does not. The opponent's result is the
	/// mirror image.
	/// </summary>
	[Theory]
	[InlineData(true, -1, 99, true)]
	[InlineData(true, -1, 101, false)]
	[InlineData(true, 1, 101, true)]
	[InlineData(true, 1, 99, false)]
	[InlineData(true, 1, 100, false)]
	[InlineData(false, -1, 101, true)]
	[InlineData(false, -1, 99, false)]
	[InlineData(false, 1, 99, true)]
	[InlineData(false, 1, 101, false)]
	public void OwnerHitIsTheSideOfTheSeed(bool wasYou, float seed, float x, bool yours)
	{
		Player();
		Game.SuiteCenter = 100;
		Menus.RandomSeed = seed;
		var target = new GameObject("T");
		target.transform.position = new Vector3(x, 0, 10);
		Assert.Equal(yours, Game.OwnerHit(wasYou, target.transform));
	}

	[Fact]
	public void ScoreCountsYourPointsAndTheOpponentsOnlyInMatches()
	{
		Player();
		// In mode -1, points below zero are clamped: 4 + (-10) gives 0. Opponent points are
		// dropped in this mode.
		Menus.GameMode = -1;
		Game.Score(true, 4);
		Assert.Equal(4, ScoreYou);
		Assert.Equal("4", Get<GUIText>(Game, "ScoreValueYou").text);
		Game.Score(true, -10);
		Assert.Equal(0, ScoreYou);
		Game.Score(false, 5);
		Assert.Equal(0, ScoreOpp);

		// The opponent's score counts in mode 2 played as a simulation.
		Menus.GameMode = 2;
		Menus.IsSim = true;
		Game.Score(false, 5);
		Assert.Equal(5, ScoreOpp);
		Assert.Equal("5", Get<GUIText>(Game, "ScoreValueOpp").text);
	}

	// a robot that walks past the line costs the side it is on five points, once
	[Fact]
	public void ARobotPastTheLineCostsItsSideFivePointsOnce()
	{
		Player();
		Menus.GameMode = 7;
		Menus.IsSim = true;
		Menus.RandomSeed = -1;
		Game.SuiteCenter = 0;
		Set(Game, "RobotHealth", new float[] { 1, 1 });
		// Both sides start at 20 so that losing five points shows as 15 rather than being clamped
		// at 0.
		Game.Score(true, 20);
		Game.Score(false, 20);
		foreach (int side in new[] { 0, 1 })
		{
			var robot = new GameObject("Robot" + side);
			robot.AddComponent<Animator>();
			// The side 0 robot starts at x = -2 and the side 1 robot at x = 2, both low at y =
			// -12.
			robot.transform.position = new Vector3(side * 4 - 2, -12, 2);
			Game.StartCoroutine(Game.SlideRobot(robot.transform, side, 0, 0));
		}
		// The robots' coroutines need time to walk past the line. The assertions then check that
		// each side lost five points exactly once.
		Wait(3);
		Assert.Equal(15, ScoreYou);
		Assert.Equal(15, ScoreOpp);
	}

	// each turn a lowered mole comes up; while every mole is up, the turn passes
	[Fact]
	public void MolesComeUpOnlyWhereOneIsDown()
	{
		Player();
		// Seven moles, all starting lowered at height -1.
		Game.InstantiatedTargets = Enumerable.Range(0, 7).Select(i => new GameObject("Mole" + i)).ToArray();
		Set(Game, "MoleStartingHeights", Enumerable.Repeat(-1f, 7).ToArray());
		Game.StartCoroutine(Game.MoveMoles());
		// Wait runs on a separate task with a 30-second limit, so a MoveMoles loop that never ends
		// fails the test instead of hanging it.
		Assert.True(System.Threading.Tasks.Task.Run(() => Wait(8)).Wait(30000), "the moles' turn never ends");
		Assert.All(Game.InstantiatedTargets, m => Assert.Equal(0, m.transform.position.y));

		// An all-zero array marks every mole as up. Within five seconds, at least one mole must be
		// above 0.
		Set(Game, "MoleStartingHeights", new float[7]);
		Wait(5);
		Assert.Contains(Game.InstantiatedTargets, m => m.transform.position.y > 0);
	}

	// the scene's GUI names carry their anchors ("PopupOK 0.5,0.3"): a button that the last popup hid is found again
	[Fact]
	public void PopupsShowTheButtonsThatTheLastOneHid()
	{
		Player();
		foreach (string name in new[] { "PopupOK", "PopupTwo1", "PopupTwo2", "EXIT" })
			Menu.MenuObject(name).name = name + " 0.5,0.3";
		Menu.Popup2("Quit?", "", "Quit");
		// A single-button popup shown after a two-button one must re-show OK and keep the second
		// popup's buttons hidden.
		Menu.Popup("Bonus", "");
		Assert.True(Menu.MenuObject("PopupOK").activeSelf);
		Assert.False(Menu.MenuObject("PopupTwo1").activeSelf);
		Menu.Loading("Connecting");
		Menu.LoadingExit("Finding match");
		Assert.True(Menu.MenuObject("EXIT").activeSelf);
	}

	[Fact]
	public void LevelsFollowTheExperienceCurve()
	{
		Player();
		// Level 1 needs 5 XP, so 4 XP gives a progress of 4/5 = 0.8. Level 2 needs 53, so 31 XP
		// gives (31 - 5)/53. 58 = 5 + 53 is exactly level 3. Very large XP caps at level 33 with
		// full progress.
		foreach (var (xp, level, progress) in new[] { (0, 1, 0f), (4, 1, 0.8f), (5, 2, 0f), (31, 2, 26f / 53), (58, 3, 0f), (999999, 33, 1f) })
		{
			Menu.SetExperience(xp);
			Assert.Equal(level, Menu.Level());
			// Progress is compared to four decimal places.
			Assert.Equal(progress, Menu.Progress(), 4);
		}
		Assert.Equal(new[] { 5, 53, 10000 }, new[] { 1, 2, 99 }.Select(Menu.ExperienceForCompletingLevel));
		Assert.Equal(58, Menu.TotalExperienceAtLevel(3));
	}

	[Fact]
	public void GainingALevelReportsItAndOffersTheMapsOfThatRank()
	{
		Player("Experience=50");
		// 50 + 10 = 60 passes the 58 needed for level 3. The new level is saved, reported to the
		// GameCenter "level" score, and shown with the map it unlocks.
		Menu.AddExperience(10);
		Assert.Equal(3, Saver.GetInt("level"));
		Assert.Equal(3, GameCenter.Service.Scores("level").Single().Value);
		Assert.Equal("NEW MAP: Balloon", Get<GUIText>(Game, "RankedUpUnlock").text);
		Assert.True(Game.RankedUpMenu.activeSelf);

		Game.RankedUpMenu.SetActive(false);
		// Level 12 leaves the menu hidden. Level 8 shows both the unlocked map and the rank title.
		Game.GainedLevel(12);
		Assert.False(Game.RankedUpMenu.activeSelf);
		Game.GainedLevel(8);
		Assert.Equal("NEW MAP: Bulbs", Get<GUIText>(Game, "RankedUpUnlock").text);
		Assert.Equal("GUNNERY SERGEANT (8)", Get<GUIText>(Game, "RankedUpRank").text);
	}

	[Theory]
	[InlineData(2, "", 0)]
	[InlineData(3, "", 1)]
	[InlineData(3, "EarlyBonus", 0)]
	[InlineData(8, "", 2)]
	[InlineData(9, "LateBonus", 3)]
	[InlineData(9, "AllLevels", 0)]
	public void NextMatchIsBonusAfterThreeAndEightGames(int games, string flag, int bonus)
	{
		// Without flags, a bonus follows 3 and 8 games, with values 1 and 2. EarlyBonus cancels
		// the first. At 9 games, LateBonus gives 3 and AllLevels gives 0.
		Player("NonBonusGames=" + games, flag + "=1");
		Assert.Equal(bonus, Game.NextMatchIsBonus());
	}

	[Theory]
	[InlineData(0, "", 1, 1)]
	[InlineData(999999, "", 7, 7)]
	[InlineData(0, "AllLevels", 7, 7)]
	[InlineData(0, "ProPack", 7, 7)]
	public void ModesUnlockWithRankOrPurchase(int xp, string flag, int indoor, int outdoor)
	{
		// Zero XP opens one mode indoors and one outdoors. Maximum XP, AllLevels or ProPack opens
		// seven of each.
		Player("Experience=" + xp, flag + "=1");
		Assert.Equal(indoor, Game.ModesUnlockedIndoor());
		Assert.Equal(outdoor, Game.ModesUnlockedOutdoor());
	}

	[Fact]
	public void StartMatchReadsTheServersMatchAndGunsFiredRecordsShots()
	{
		Player();
		// Comma-separated fields: mode 3, ID 42, a URL-encoded name, seed 1234 (stored negated as
		// -1234), gun index 2 at field 7, and opponent level 5 at field 10. Everything from field
		// 14 on is kept as the opponent's shot record.
		Menu.StartMatch("3,42,Zed%20X,1234,,,,2,,,5,,,,.5,1,2,3");
		Assert.Equal("Zed X", Menus.OpponentName);
		Assert.Equal(42, Menus.OpponentDatabaseID);
		Assert.True(Menus.IsSim);
		Assert.Equal(".5,1,2,3", Menus.MatchActionOpp);
		Assert.Equal(3, Menus.NextMode);
		Assert.Equal(-1234f, Menus.RandomSeed);
		Assert.Equal(5, Get<int>(Game, "OpponentLevel"));
		Assert.Same(Guns.AllGuns[2].Fire, Guns.OppGunSource.clip);
		Wait(0.5f);
		// After half a second, the opponent's name is shown in upper case.
		Assert.Equal("ZED X", Shown("VersusNameOpp"));

		Menus.MatchAction = "";
		// The first shot comes 0.93 s after the last one, so it is recorded as ".93" followed by
		// the position rounded to one decimal: 1.04 → 1 and 200.26 → 200.3. An empty field
		// separates shots, and the immediate second shot records ".0".
		Set(Game, "LastFire", Time.time - 0.93f);
		Game.GunsFired(new Vector3(1.04f, 2f, 200.26f));
		Game.GunsFired(new Vector3(-1.5f, 0, 3));
		Assert.Equal(".93,1,2,200.3,,.0,-1.5,0,3", Menus.MatchAction);
		Assert.Equal(2, Saver.GetInt("ShotsFired"));
	}

	[Fact]
	public void HandleUnlocksKeepsTheFriendCodeAndServerMessages()
	{
		Player("Currency=5");
		// Type 1 stores the friend code and the secret. Messages that are too short, have a
		// non-numeric type, carry a five-letter code or lack a secret leave the stored code as it
		// was.
		Menus.HandleUnlocks(new[] { "1", "ABCDEF", "s3cret" });
		Assert.Equal("ABCDEF", Saver.Get("code"));
		Assert.Equal("s3cret", Saver.Get("Secret"));
		foreach (string[] ignored in new[] { new[] { "1" }, new[] { "x", "GHIJKL", "s" }, new[] { "1", "GHIJK", "s" }, new[] { "1", "GHIJKL" } })
			Menus.HandleUnlocks(ignored);
		Assert.Equal("ABCDEF", Saver.Get("code"));

		Menus.HandleUnlocks(new[] { "2", "ABCDEF", "s3cret", "4" });
		Assert.Equal(31, Saver.GetInt("Popularity"));
		Assert.Equal(4, Saver.GetInt("NumberOfFriendsWhoEnteredYourCode"));
		// Type 3 carries server seconds since the Unix epoch: 86400 is one day, giving 2 January
		// 1970.
		Menus.HandleUnlocks(new[] { "3", "ABCDEF", "s3cret", "86400" });
		Assert.True(Menus.ServerTimeSynced);
		Assert.Equal(new DateTime(1970, 1, 2), Menus.LastServerTime);

		// Type 6 adds gold to the balance (5 + 50 = 55) and updates the ticker. Type 8 records
		// that a purchase was made.
		Menus.HandleUnlocks(new[] { "6", "50" });
		Assert.Equal(55, Saver.GetInt("Currency"));
		Assert.Equal("55", Shown("TickerCurrencyText"));
		Menus.HandleUnlocks(new[] { "8", "1" });
		Assert.True(Saver.GetBoolean("MadePurchase"));
	}

	[Theory]
	[InlineData(true, 0, 0, 1, 10)]
	[InlineData(false, 5, 30, 6, 60)]
	[InlineData(false, 3, 50, 1, 10)]
	public void PrizeClaimedCountsConsecutiveDays(bool first, int logins, int hoursAgo, int nowLogins, int gold)
	{
		// A first claim pays 10 gold. Five logins with the last prize 30 hours ago continue the
		// streak to 6 and pay 60. A gap of 50 hours resets the streak to 1. At most five payouts
		// are revealed, the rest showing "+??".
		Player("ConsecutiveLogins=" + logins, "LastPrize=" + DateTime.Now.AddHours(-hoursAgo));
		Game.PrizeClaimed(first);
		Assert.Equal(nowLogins, Saver.GetInt("ConsecutiveLogins"));
		Assert.Equal(gold, Saver.GetInt("Currency"));
		Assert.True(IsButton("StorePrize"));
		Assert.Equal(Math.Min(nowLogins, 5), Shown("StorePrizePayouts").Split(" / ").Count(p => p != "+??"));
	}
}
