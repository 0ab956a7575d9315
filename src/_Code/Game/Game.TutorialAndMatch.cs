/*
 * Runs the guided tutorials, the 40-second match clock, the end-of-match screen and the moving
 * targets of the match scenes, almost all as coroutines on the Game component. Each tutorial step
 * names the one button that Menus.ButtonPressed will accept, flashes it, and waits for that press
 * to raise Menus.TutorialState before it dims the button and moves on. RunGame counts down,
 * starting SimMatch by name for simulated matches, and then starts GameOver, which stops SimMatch,
 * scores the result, saves coins and XP and counts them up on screen. The scene coroutines move
 * one transform a frame; some run until stopped, others end when their object is destroyed or
 * reaches its goal, and those outdoors rest objects on the ground line given by
 * OutdoorGroundPosition.
 */
#pragma warning disable 0108
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

public partial class Game : MonoBehaviour {
	/// <summary>
	/// The block that MoveBlockTarget relocates; that coroutine reads its position every frame, so
	/// it must be assigned before it starts.
	/// </summary>
	GameObject moveBlockTarget;
	GameObject CarObj;
	/// <summary>
	/// Position along the car's track, in degrees: MoveCar advances it, CarPosition turns it into a
	/// point, and CarRadius * 7 + 16 sets where it wraps.
	/// </summary>
	float CarProgress;
	float CarRadius;
	/// <summary>
	/// 1 by default; CarPosition tests it for -1, and MoveCar multiplies the tilt by its negative.
	/// </summary>
	int FlipCar = 1;
	/// <summary>
	/// Time since the simulated player's last shot, compared by SimMatchYou against 2.2 and 3; that
	/// loop only resets it to 0.
	/// </summary>
	float SimCounterYou;

	/// <summary>
	/// The direction SimMatchYou fires along, scaled by 2: the component's forward axis unless a
	/// subclass overrides it.
	/// </summary>
	public virtual Vector3 GetFireDir() {
		return transform.forward;
	}

	/// <summary>
	/// Main-menu tutorial: the steps wait in turn on TutorialState 0, 1 (only when login shows), 2,
	/// 3 and 4, so the state must be 0 when this starts.
	/// </summary>
	public virtual IEnumerator Tutorial() {
		// While IsTutorial is true, ButtonPressed drops every press except the one whose name
		// equals TutorialAllow.
		Menus.IsTutorial                               = true;
		Menus.TutorialAllow                            = "MainPlay";
		
		// Started by name so that StopCoroutine("TutorialFlash") can stop it; Unity stops by
		// string only coroutines that were started by string.
		StartCoroutine("TutorialFlash", MainPlay);
		while (Menus.TutorialState == 0) yield return null;
		StopCoroutine("TutorialFlash");


		// Half grey marks the pressed button as done and replaces whatever colour the flash left
		// on it.
		MainPlay.color                                 = new Color(0.5f,0.5f,0.5f,0.5f);
		yield                                          return null;
		// If the login menu is shown, the gate is lifted so its own buttons can be pressed, and
		// once it closes MainPlay is asked for again, taking TutorialState from 1 to 2.
		if (LoginMenu.activeInHierarchy) {
			Menus.IsTutorial                            = false;
			while ((LoginMenu.activeInHierarchy)) yield                                          return null;


			Menus.IsTutorial                            = true;
			Menus.TutorialAllow                         = "MainPlay";
			StartCoroutine("TutorialFlash", MainPlay);
			while (Menus.TutorialState == 1) yield         return null;
			StopCoroutine("TutorialFlash");

			MainPlay.color                              = new Color(0.5f,0.5f,0.5f,0.5f);
		}
		else {
			Menus.TutorialState += 1;
		}
		Menus.TutorialAllow                            = "SuiteIndoor";
		StartCoroutine("TutorialFlash", SuiteIndoor);
		while (Menus.TutorialState == 2) yield         return null;
		StopCoroutine("TutorialFlash");

		SuiteIndoor.color                              = new Color(0.5f,0.5f,0.5f,0.5f);


		Menus.TutorialAllow                            = "PlayPractice";
		StartCoroutine("TutorialFlash", PlayPractice);
		while (Menus.TutorialState == 3) yield         return null;
		StopCoroutine("TutorialFlash");

		PlayPractice.color                             = new Color(0.5f,0.5f,0.5f,0.5f);


		Menus.TutorialAllow                            = "ModesPractice";
		StartCoroutine("TutorialFlash", ModesPractice);
		while (Menus.TutorialState == 4) yield         return null;
		StopCoroutine("TutorialFlash");

		ModesPractice.color                            = new Color(0.5f,0.5f,0.5f,0.5f);


		// After the ModesPractice press has taken the state to 5, it is put back to 0 for the next
		// tutorial and the gate is lifted.
		Menus.TutorialState                            = 0;
		Menus.IsTutorial                               = false;
		// Marks this tutorial as done; Tutorial2 sets MidTutorial to 2 and Tutorial3 sets it to 0.
		MidTutorial                                    = 1;
	}

	/// <summary>
	/// Runs after a match: it waits for GameOver to set Menus.GameEnded, then asks for one press of
	/// GameOverQuit (TutorialState 0 to 1) and resets the state.
	/// </summary>
	public virtual IEnumerator Tutorial2() {
		while (Menus.GameEnded == false) yield         return null; 


		Menus.IsTutorial                               = true;
		Menus.TutorialAllow                            = "GameOverQuit";
		StartCoroutine("TutorialFlash", GameOverQuit);
		while (Menus.TutorialState == 0) yield         return null;
		StopCoroutine("TutorialFlash");

		GameOverQuit.color                             = new Color(0.5f,0.5f,0.5f,0.5f);


		Menus.TutorialState                            = 0;
		Menus.IsTutorial                               = false;
		MidTutorial                                    = 2;
	}

	
	/// <summary>
	/// Shop tutorial: MainShop takes TutorialState from 0 to 1 and StorePrize from 1 to 2; the gate
	/// is then lifted while the prize popup opens and closes, both waited for, before the StoreBack
	/// step.
	/// </summary>
	public virtual IEnumerator Tutorial3() {

		Menus.IsTutorial                               = true;
		Menus.TutorialAllow                            = "MainShop";
		StartCoroutine("TutorialFlash", MainShop);
		while (Menus.TutorialState == 0) yield         return null;
		StopCoroutine("TutorialFlash");

		MainShop.color                                 = new Color(0.5f,0.5f,0.5f,0.5f);



		Menus.TutorialAllow                            = "StorePrize";
		StartCoroutine("TutorialFlash", StorePrize);
		while (Menus.TutorialState == 1) yield         return null;
		StopCoroutine("TutorialFlash");

		StorePrize.color                               = new Color(0.5f,0.5f,0.5f,0.5f);
		// With IsTutorial false the popup's own buttons work, and ButtonPressed leaves
		// TutorialState alone.
		Menus.IsTutorial                               = false;


		while (PopupMenu.activeInHierarchy == false) yield         return null;
		while (PopupMenu.activeInHierarchy) yield         return null;


		Menus.IsTutorial                               = true;
		Menus.TutorialAllow                            = "StoreBack";
		StartCoroutine("TutorialFlash", StoreBack);
		while (Menus.TutorialState == 3) yield         return null;
		StopCoroutine("TutorialFlash");

		StoreBack.color                                = new Color(0.5f,0.5f,0.5f,0.5f);


		Menus.IsTutorial                               = false;
		MidTutorial                                    = 0;
	}

	/// <summary>
	/// Blinks Target until it is stopped by name: after every 0.25 s of frame time it toggles
	/// between white at alpha 0.8 and dim grey at alpha 0.5, white first. It never ends by itself,
	/// so each start is paired with StopCoroutine("TutorialFlash").
	/// </summary>
	public virtual IEnumerator TutorialFlash(GUITexture Target) {
		float              Counter                          = default(float);
		bool               FlashOn                          = default(bool);


		while (true) {
		 	Counter                                     += Time.deltaTime;
		 	if (Counter > 0.25f) {
		 		// The counter restarts at 0 rather than losing 0.25, so time over the threshold in
		 		// a long frame is not carried into the next blink.
		 		Counter                                     = 0;
		 		FlashOn                                     = FlashOn ? false : true;
		 		if (FlashOn) {
		 			Target.color                            = new Color(1,1,1,0.8f);
		 		}
		 		else {
		 			Target.color                            = new Color(0.3f,0.3f,0.3f,0.5f);
		 		}
		 	}
		yield return null; }
	}

	/// <summary>
	/// Outdoor ground height as a straight line in Z: about -9.74 at Z 0, rising 0.1288 per unit to
	/// about 0 near Z 75.6. FlatBall, MoveUFO and CarPosition all place objects on it.
	/// </summary>
	public static float OutdoorGroundPosition(float ZPos) {
		return  0.1288428571f * ZPos - 9.740857143f;
	}

	/// <summary>
	/// Match clock: shows the time left every frame and hands over to GameOver once 40 seconds have
	/// passed since it began.
	/// </summary>
	public virtual IEnumerator RunGame() {


		if (Menus.IsSim) {
			// Started by name because GameOver stops it with StopCoroutine("SimMatch").
			StartCoroutine("SimMatch");
		}
		LastFire                                       = Time.time;
		float              TimeRemaining;
		float              StartTime                        = Time.time;

		
		while (true) {
			// Worked: with 12.345 s left, seconds is 12 and fraction is (1234.5 % 100) = 34, shown
			// as "12.34"; the time left never exceeds 40, so % 60 does not wrap.
			TimeRemaining                               = 40 + StartTime - Time.time;
			int seconds                                 = (int)(TimeRemaining % 60);
			int fraction                                = (int)((TimeRemaining * 100) % 100);
			// Below zero the timer is pinned at "0.00" and this coroutine ends right after
			// starting GameOver, so GameOver starts only once per run.
			if (TimeRemaining < 0) {
				ScoreTimer.text                             = "0.00";
				StartCoroutine(GameOver());

				yield break;
			}
			else {
				ScoreTimer.text                             = string.Format("{0:0}.{1:00}", seconds, fraction);
			}


			yield return null;
		}
	}

	/// <summary>
	/// Wraps SimMatchRoutine's enumerator so the routine can be started and stopped by the name
	/// "SimMatch".
	/// </summary>
	public virtual IEnumerator SimMatch() {
		return new SimMatchRoutine(this).GetEnumerator();
	}

	/// <summary>
	/// Plays the simulated player against the opponent's score until stopped: while behind it fires
	/// every frame, while level only once SimCounterYou passes 2.2, while ahead once it passes 3.
	/// Each shot takes ScoreYou from iLC.Increment() and resets the counter.
	/// </summary>
	public virtual IEnumerator SimMatchYou() {
		while (true) {
			if (ScoreYou < Opponent.OpponentScore) {
				AutoPlayer.SimulateShot(GetFireDir() * 2f, Guns.InstantiatedBullet.transform.position, false);
				ScoreYou                                    = iLC.Increment();
				SimCounterYou                               = default(float);
			}
			else if (ScoreYou == Opponent.OpponentScore) {

				if (SimCounterYou > 2.2f) {
				AutoPlayer.SimulateShot(GetFireDir() * 2f, Guns.InstantiatedBullet.transform.position, false);
				ScoreYou                                    = iLC.Increment();
				SimCounterYou                               = default(float);
				}
			}
			else {

				if (SimCounterYou > 3f) {
				AutoPlayer.SimulateShot(GetFireDir() * 2f, Guns.InstantiatedBullet.transform.position, false);
				ScoreYou                                    = iLC.Increment();
				SimCounterYou                               = default(float);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Reports Menu.Level() to the "level" board and to two achievements as a percent of levels 10
	/// and 30 (level 6 reports 60 and 20). Unless Settings.IsPro, the Level argument is matched
	/// against ModeRequirements, and the first equal entry shows the rank-up screen naming the map
	/// at that index.
	/// </summary>
	public virtual void GainedLevel(int Level) {
			Menus.HighScore("level", Menu.Level());
			Menu.Achievement("level1", Menu.Level() * 1f /10f * 100f);
			Menu.Achievement("level2", Menu.Level() * 1f /30f * 100f);


			if (Settings.IsPro == false) {
				for (int a = 0; a < ModeRequirements.Length; a++) {
					if (Level == ModeRequirements[a]) {
						RankedUpMenu.SetActive(true);
						RankedUpBadge.texture = GetRankBadge(Level);
						RankedUpName.text = Menus.PlayerName.ToUpper();
						RankedUpRank.text = GetRankName(Level) + " (" + Level.ToString() + ")";
						RankedUpUnlock.text = Loc.L("NewMap").ToUpper() + ": " + ModeNames[a];
						break;
					}
				}
			}
	}


	/// <summary>
	/// Ends a match: hides every menu, shows the game-over and ticker menus, sets GameEnded, starts
	/// the match report, then works out coins and XP, saves them and counts the coins up on screen.
	/// A mode above 0 is an opponent match with a win, loss or draw; any other mode is scored as
	/// practice.
	/// </summary>
	public virtual IEnumerator GameOver() {
		Menu.RestartMenus();
		Menus.EffectsSource.PlayOneShot(Gong, 0.6f);


		OfferVideoGold = false;
		GameOverMenu.SetActive(true);
		TickerMenu.SetActive(true);
		Menus.GameEnded                                = true;
		StartCoroutine(new Menus.ReportMatchGenerator(Menu).GetEnumerator());


		GameOverRematch.color                          = new Color(0.5f,0.5f,0.5f,0.5f);
		GameOverRematchText.material.color             = Menu.Colors[7].Col;


		GameOverSpeech.text                            = "...";
		GameOverNameYou.text                           = Menus.PlayerName.ToUpper();
		GameOverNameOpp.text                           = Menus.OpponentName.ToUpper();
		GameOverScoreYou.text                          = ScoreYou.ToString();
		((GameOverScoreOpp).guiText).text              = ScoreOpp.ToString();

	
		StartCoroutine(Menu.Fade(0.25f));
		// Stops the simulated opponent that RunGame started by name.
		StopCoroutine("SimMatch");


		CoinsEarned                                    = 0;
		int                VictoryBonus                     = default(int);
		int                WinStreakBonus                   = default(int);
		int                PerformanceBonus                 = default(int);


		// Opponent matches show the rematch button and speech bubble and begin the rematch
		// process; otherwise retry is shown and the opponent's name and score are blanked.
		if (Menus.GameMode > 0) {
			(GameOverRetry).gameObject.SetActive(false);
			(GameOverRematch).gameObject.SetActive(true);
			(GameOverSpeechBubble).gameObject.SetActive(true);
			StartCoroutine(Menu.RematchProcessBegan());
		}
		else {
			(GameOverRetry).gameObject.SetActive(true);
			(GameOverRematch).gameObject.SetActive(false);
			(GameOverSpeechBubble).gameObject.SetActive(false);


			GameOverHeaderText.text                        = Loc.L("Game Over").ToUpper();
			GameOverHeaderText.material.color              = Menu.Colors[14].Col;
			GameOverNameOpp.text                           = string.Empty;
			GameOverScoreOpp.text                          = string.Empty;
		}

		// Modes beyond the last indoor and outdoor mode, by absolute value, get neither retry nor
		// rematch and are not counted in NonBonusGames; with 3 indoor and 4 outdoor modes, both 8
		// and -8 are such modes.
		if (Mathf.Abs(Menus.GameMode) >= IndoorModes + OutdoorModes + 1) {
			
			(GameOverRetry).gameObject.SetActive(false);
			(GameOverRematch).gameObject.SetActive(false);
			(GameOverSpeechBubble).gameObject.SetActive(false);
		}
		else {
			Saver.Set("NonBonusGames", Saver.GetInt("NonBonusGames") + 1);
		}

		// Base coins by result: a win 10, a loss 4, a draw 6, practice 5, then 5 more for pro
		// players; ExtraGoldEarned and doubling are applied further down.
		if (Menus.GameMode > 0) {
			if (ScoreYou > ScoreOpp) {
				CoinsEarned                                 = 10;
				Menu.Achievement("wins1", (Saver.GetInt("totalWins") * 1f) /100f * 100f);
				// The streak is raised before its bonus is computed, so a first win gives 20 and
				// the cap of 80 is reached on the fourth straight win. A loss resets it to 0, and
				// a draw leaves it unchanged.
				Saver.Set("WinStreak", Saver.GetInt("WinStreak") + 1);
				VictoryBonus                                = 100;
				WinStreakBonus                              = Mathf.Clamp(20 * Saver.GetInt("WinStreak"), 0, 80);
				// Random.Range on ints excludes its top value, so this gives 40 to 98; the loss,
				// draw and practice ranges likewise stop one short.
				PerformanceBonus                            = Random.Range(40, 99);
				GameOverHeaderText.text                     = Loc.L("Victory").ToUpper();
				GameOverHeaderText.material.color           = Menu.Colors[3].Col;
				Menus.          Score("totalWins");


				WonLastGame                                 = true;


				// About one win in three offers gold for a video, and only when a rewarded video
				// is already cached.
				if (Random.value < 0.33f && Menu.CachedVideo()) {
					OfferVideoGold                              = true;
				}
			}
			else if (ScoreYou < ScoreOpp) {
				CoinsEarned                                 = 4;
				Saver.Set("WinStreak", 0);
				PerformanceBonus                            = Random.Range(1, 60);
				GameOverHeaderText.text                     = Loc.L("Defeat").ToUpper();
				GameOverHeaderText.material.color           = Menu.Colors[13].Col;
				Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
				WonLastGame                                 = false;
			}
			else {
				CoinsEarned                                 = 6;
				PerformanceBonus                            = Random.Range(20, 60);
				GameOverHeaderText.text                     = Loc.L("Draw").ToUpper();
				GameOverHeaderText.material.color           = Menu.Colors[14].Col;
				WonLastGame                                 = false;
			}
		}
		else {
			CoinsEarned                                    = 5;
			PerformanceBonus                               = Random.Range(1, 99);
			if (ScoreYou == 0) PerformanceBonus = 0;
		}
		if (Settings.IsPro) {
			CoinsEarned                                    += 5;
		}



		// One value per stat row; after a loss, a draw or practice the victory and streak rows
		// show 0, their default.
		GameOverStatValues.text                        = VictoryBonus.ToString() + "\n" + WinStreakBonus.ToString() + "\n" + PerformanceBonus.ToString();


		// The per-mode board is at |GameMode| - 1 + NonModeBoards: with NonModeBoards 2, mode 3 or
		// -3 uses board 4. The high-score badge shows only when ScoreYou beats the value saved
		// under that board's ID.
		if (ScoreYou > Saver.GetInt(App.Leaderboards[Mathf.Abs(Menus.GameMode) - 1 + NonModeBoards].ID)) {
			(GameOverHighScore).enabled = true;
			Menus.HighScore(App.Leaderboards[Mathf.Abs(Menus.GameMode) - 1 + NonModeBoards].ID, ScoreYou);
		}
		else (GameOverHighScore).enabled = false;


		// Worked: a first win with a performance roll of 50 gives 100 + 20 + 50 = 170 XP.
		int                XPEarned                         = VictoryBonus + WinStreakBonus + PerformanceBonus;








		// Progress and level are read before AddXP so GameOverXPBar can animate from the old fill,
		// and start from empty when the level changed.
		float              PreviousProgress                 = Menu.Progress();
		int                PreviousLevel                    = Menu.Level();
		AddXP(XPEarned);
		StartCoroutine(GameOverXPBar(PreviousProgress, Menu.Progress(), !(PreviousLevel == Menu.Level())));


		Rect               FillInset                        = GameOverFill.pixelInset;
		FillInset.width                                = Mathf.Clamp(GameOverFill.pixelInset.width + (Time.deltaTime * Settings.DPI / 2.5f), 0, (Menu.Progress() * 234.5f) * Settings.Scale); 
		GameOverFill.pixelInset                        = FillInset;
		Rect               EarnedInset                      = GameOverFillEarned.pixelInset;
		// The earned segment starts where the fill ends and is the earned share of the XP the
		// current level needs, over the 234.5-pixel bar times Settings.Scale, cut to the room
		// left: 170 of 1000 XP is about 39.9 pixels before scaling.
		EarnedInset.x                                  = (GameOverFill.pixelInset.x + GameOverFill.pixelInset.width);
        EarnedInset.width                              = Mathf.Clamp(((XPEarned * 1f / Menu.ExperienceForCompletingLevel(Menu.Level())) * 234.5f) * Settings.Scale, 0, (234.5f * Settings.Scale) - GameOverFill.pixelInset.width); 
		GameOverFillEarned.pixelInset                  = EarnedInset;


		
		// Read after AddXP, so the rank texts show the level reached and the one after it.
		GameOverRank.text   = "(" + Menu.Level().ToString() + ")";
		GameOverRankTitlePrevious.text          = GetRankName(Menu.Level());
		GameOverBadgePrevious.texture   = GetRankBadge(Menu.Level());


		GameOverRankTitleNext.text          = GetRankName(Menu.Level() + 1);
		GameOverBadgeNext.texture   = GetRankBadge(Menu.Level() + 1);


        // XP gained within the level over the XP the level needs. GameOverXPBar's first step ran
        // inside StartCoroutine before this line, so this text, with " XP", is the one left on
        // screen.
        GameOverRankProgress.text  = (Menu.Experience() - Menu.TotalExperienceAtLevel(Menu.Level())).ToString() + " / " + Menu.ExperienceForCompletingLevel(Menu.Level()).ToString() + " XP";

		
		
		// Extra gold is added before doubling: a pro win with no extra gold gives (10 + 5) * 2 =
		// 30.
		CoinsEarned                                    += ExtraGoldEarned;


		if (Saver.GetBoolean("Doubler")) CoinsEarned *= 2;
		Menus.Score("careerCoins", CoinsEarned);
		int c = 0;
		int x = 0;
		// AddCurrency saves the whole amount before the count-up, so the ticker only replays the
		// change from the old total.
		int OrigialCoins = Saver.GetInt("Currency");
		AddCurrency(CoinsEarned);


		IncrementerSource.Play();
		// One frame per step: coins rise by 1, XP by 4 while more than 10 remain and then by 1,
		// until both totals are reached. For 170 XP that is 40 steps to 160 plus 10 single steps,
		// 50 frames, while 30 coins stop at "+30" after 30 frames. With nothing earned the loop is
		// skipped and the sound stops as soon as it starts.
		while (c < CoinsEarned || x < XPEarned) {
			if (c < CoinsEarned) c += 1;
			if (XPEarned - x > 10) {
				x += 4;
			}
			else {
				x += 1;
			}


			TickerCurrencyText.text = (OrigialCoins + c).ToString();
			GameOverFinalCurrency.text = "+" + c.ToString();
			yield return null;
		}


		IncrementerSource.Stop();
		CoinAudio.Play();
	}

	/// <summary>
	/// Eases the XP fill linearly from its old width to the new one over 1.5 s; after a level-up it
	/// starts from empty, since NewProgress is measured within the new level. Widths are fractions
	/// of the 234.5-pixel bar times Settings.Scale.
	/// </summary>
	public virtual IEnumerator GameOverXPBar(float PreviousProgress, float NewProgress, bool GainedLevel) {
		GameOverRankProgress.text  = (Menu.Experience() - Menu.TotalExperienceAtLevel(Menu.Level())).ToString() + " / " + Menu.ExperienceForCompletingLevel(Menu.Level()).ToString();
		float              StartingWidth;
		
		if (GainedLevel) StartingWidth = 0;
		else StartingWidth = 234.5f * Settings.Scale * PreviousProgress;
		
		float              EndingWidth                      = 234.5f * Settings.Scale * NewProgress;
		float              Elapsed                          = default(float);
		float              Duration                         = 1.5f;
		
		while (Elapsed < Duration) {
			Elapsed                                     += Time.deltaTime;
			Rect               FillInset                        = GameOverFill.pixelInset;
			// Elapsed/Duration passes 1 on the last frame, and Mathf.Lerp clamps its t, so the
			// final width is exactly EndingWidth.
			FillInset.width                             = Mathf.Lerp(StartingWidth, EndingWidth, Elapsed/Duration);
			GameOverFill.pixelInset                     = FillInset;
			yield return null;
		}
	}

	/// <summary>
	/// Moves the block target to one new random point and ends. It retries every frame until the
	/// block lies inside x -5..5 and z -3..7.5, less than 5 ahead of the bullet in z, and the pick
	/// is more than 2, 0.4 and 1.6 away from it in x, y and z.
	/// </summary>
	public virtual IEnumerator MoveBlockTarget() {
		float              TargetPosX                       = default(float);
		float              TargetPosY                       = default(float);
		float              TargetPosZ                       = default(float);


		while (true) {

			TargetPosX                                  = Random.Range(-5f, 5f);
			TargetPosY                                  = Random.Range(0f, 3f);
			TargetPosZ                                  = Random.Range(-3f, 7.5f);
			if (moveBlockTarget.transform.position.x > -5 && moveBlockTarget.transform.position.x < 5 && moveBlockTarget.transform.position.z > -3 && moveBlockTarget.transform.position.z < 7.5f && moveBlockTarget.transform.position.z < Guns.InstantiatedBullet.transform.position.z + 5) 
			{
				
				if (Mathf.Abs(moveBlockTarget.transform.position.x - TargetPosX) > 2 ) {
					if (Mathf.Abs(moveBlockTarget.transform.position.y - TargetPosY) > 0.4f ) {
						if (Mathf.Abs(moveBlockTarget.transform.position.z - TargetPosZ) > 1.6f ) {
							// Together the three assignments place the block at the picked point.
							moveBlockTarget.transform.position = new Vector3(TargetPosX,moveBlockTarget.transform.position.y,moveBlockTarget.transform.position.z);
							moveBlockTarget.transform.position = new Vector3(moveBlockTarget.transform.position.x,TargetPosY,moveBlockTarget.transform.position.z);
							moveBlockTarget.transform.position = new Vector3(moveBlockTarget.transform.position.x,moveBlockTarget.transform.position.y,TargetPosZ);
							yield break;

						}
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Shows Obj for 0.1 s and three more frames, then hides it.
	/// </summary>
	public virtual IEnumerator FlashDice(GameObject Obj) {
		Obj.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		yield                                          return null;
		yield                                          return null;
		yield                                          return null;
		Obj.SetActive(false);
	}
	/// <summary>
	/// Drops Target: its speed starts at 1 and grows by 1 per second until it reaches 1.4 (about
	/// 0.4 s), then by 15 per second, and the target is destroyed once below y -6.5. The loop also
	/// ends if it is destroyed elsewhere, since Unity compares destroyed objects equal to null.
	/// </summary>
	public virtual IEnumerator DropBlockTarget(Transform Target) {
		float              Speed                            = 1;

		while (Target != null) {
			if (Speed < 1.4f) Speed                                    += Time.deltaTime;
			else              Speed                                    += Time.deltaTime * 15;
			Vector3            NewPosition                      = Target.position;
			NewPosition.y                               -= Speed * Time.deltaTime;
			Target.position                             = NewPosition;
			if (Target.position.y < -6.5f) {
				Destroy(Target.gameObject);
				yield break;
			}


		yield return null; }
	}

	/// <summary>
	/// Throws a set of fragments from Location, textured like the broken block. Each side
	/// alternates between its sets 0 and 1, so two hits in a row use different sets. Sideways
	/// speeds centre on how far right of the shooter the hit was, measured from your own position
	/// or from the opponent's bullet.
	/// </summary>
	public virtual void ShowFragments(bool WasYou, Vector3 Location, Material Type) {
		GameObject         Frag                             = null;
		float              YourAddedFragmentX               = default(float);


		if (WasYou) {
			if (CurrentFragmentYou == 0) {
				Frag                                        = FragmentsYou0;
				CurrentFragmentYou                          += 1;
			}
			else {
				Frag                                        = FragmentsYou1;
				CurrentFragmentYou                          = 0;
			}
			// Worked: a hit 3 units to your right gives fragment x speeds from -12 to 18.
			YourAddedFragmentX                          = Location.x - transform.position.x;
		}
		else {
			if (CurrentFragmentOpp == 0) {
				Frag                                        = FragmentsOpp0;
				CurrentFragmentOpp                          += 1;
			}
			else {
				Frag                                        = FragmentsOpp1;
				CurrentFragmentOpp                          = 0;
			}
			YourAddedFragmentX                          = Location.x - Guns.OpponentBulletPosition.x;
		}


		Frag.SetActive(true);



		foreach (Transform fragment in Frag.transform) {
				// This sets the texture on the shared material itself, so every renderer that
				// shares it shows the new texture.
				fragment.renderer.sharedMaterial.mainTexture = Type.mainTexture;
				fragment.transform.position                 = Location;
				// These Random.Range calls use int bounds, so spins run -20 to 19 and 8 to 13, and
				// below the y and z speeds run 0 to 19 and -10 to 19; only the x speed, whose
				// bounds are floats, includes its top.
				fragment.rigidbody.angularVelocity             = new Vector3(Random.Range(-20, 20), Random.Range(-20, 20), Random.Range(8, 14));
				fragment.rigidbody.velocity                    = new Vector3(Random.Range(-15  + YourAddedFragmentX, YourAddedFragmentX + 15), Random.Range(0, 20), Random.Range(-10, 20));
		}
	}

	/// <summary>
	/// Flies a firework toward the bullet's x and z at 2 to 5 units a second sideways and 3 to 6.5
	/// times that forward, both doubled, and destroys it once its x is within 0.2 of the bullet's.
	/// </summary>
	public virtual IEnumerator MoveFirework(Transform Target) {
		Transform          Bullet                           = Guns.InstantiatedBullet.transform;
		float              Speed                            = Random.Range(2f, 5f);
		float              SpeedV                           = Random.Range(3 * Speed, 6.5f * Speed);


		while (true) {
			if (Target.position.x <= Bullet.position.x + 0.2f && Target.position.x >= Bullet.position.x - 0.2f)
			{
				Destroy(Target.gameObject);
				break;
			}
			else
			{
				Vector3            NewPosition                      = Target.position;
				NewPosition.x                               = Mathf.MoveTowards(Target.position.x, Bullet.position.x, Speed * Time.deltaTime * 2);
				NewPosition.z                               = Mathf.MoveTowards(Target.position.z, Bullet.position.z, SpeedV * Time.deltaTime * 2);
				Target.position                             = NewPosition;
			}
		yield return null; }
	}
	/// <summary>
	/// Moves the two UFO targets until stopped. They travel in segments: when one ends, a new
	/// duration and target come from RandomSeed and the segment count alone, and both UFOs ease
	/// there from where they are. Each also sinks faster and faster until HitUFO lifts it, and it
	/// settles at -4.
	/// </summary>
	public virtual IEnumerator MoveUFO() {
		int                Iterations                       = default(int);
		float              Counter                          = default(float);
		float              Wait                             = default(float);
		Vector2[]          StartPositions                   = new Vector2[2];
		Vector2            TargetPosition                   = default(Vector2);
		float              TargetYLeft                      = InstantiatedTargets[0].transform.position.y;
		float              TargetYRight                     = InstantiatedTargets[1].transform.position.y;
		float              StartTime                        = Time.time;
		float              TimeElapsed                      = default(float);
		Transform[]        UFOTs                            = new Transform[2];

		UFOTs[0] =  InstantiatedTargets[0].transform;
		UFOTs[1] =  InstantiatedTargets[1].transform;


		UFOAudio.volume                                = 0;
		UFOAudio.Play();
		StartCoroutine(Menu.FadeAudio(UFOAudio, 0.4f, 1));
		while (true) {
			Counter                                     += Time.deltaTime;
			TimeElapsed                                 += Time.deltaTime;


			if (Counter > Wait) {
				// Segments shorten as time goes on: with the sine term at 0.5, 10 s in gives 0.3 +
				// 0.5 * 2 * 40 / 40 = 1.3 s; from 50 s on the clamp holds 0.5 s, and 8 s is the
				// longest. Wait starts at 0, so the first segment is picked on the first frame.
				Wait                                        = 0.3f + Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 12.4f + Iterations * 47.1f)) * 2 * (50 - (Time.time - StartTime)) /40;
				Wait                                        = Mathf.Clamp(Wait, 0.5f, 8);
				StartPositions[0]                           = new Vector2(UFOTs[0].position.x, UFOTs[0].position.z);
				StartPositions[1]                           = new Vector2(UFOTs[1].position.x, UFOTs[1].position.z);


				// For the first 3 seconds TargetPosition.x stays 0, so the UFOs head straight for
				// SuiteCenter ± (SuiteOffset + 3); the z target is always 36 ± 4.
				if (TimeElapsed > 3) TargetPosition.x                                = Mathf.Cos(Mathf.Abs(Menus.RandomSeed) *14.4f + Iterations * 13.1f) * 5;
				TargetPosition.y                                = 36 + Mathf.Sin(Mathf.Abs(Menus.RandomSeed) *7.4f + Iterations * 23.1f) * 4;
				Counter                                     = 0;
				Iterations                                  += 1;
			}
			Vector3            LeftPosition                     = UFOTs[0].position;
			Vector3            RightPosition                    = UFOTs[1].position;
			LeftPosition.x                              = Mathf.Lerp(StartPositions[0].x, SuiteCenter - SuiteOffset - 3 + TargetPosition.x, Mathf.SmoothStep(0, 1, Counter/Wait));
			RightPosition.x                             = Mathf.Lerp(StartPositions[1].x, SuiteCenter + SuiteOffset + 3 + TargetPosition.x, Mathf.SmoothStep(0, 1, Counter/Wait));
			LeftPosition.z                              = Mathf.Lerp(StartPositions[0].y, TargetPosition.y, Mathf.SmoothStep(0, 1, Counter/Wait));
			RightPosition.z                             = Mathf.Lerp(StartPositions[1].y, TargetPosition.y, Mathf.SmoothStep(0, 1, Counter/Wait));
			UFOTs[0].position                           = LeftPosition;
			UFOTs[1].position                           = RightPosition;
			// Spin in degrees per second is (speed, clamped at 0) * 0.4 + 7, doubled: 14 at rest
			// and 18.8 just after a hit from 0.
			UFOTs[0].Rotate(Vector3.up * (Mathf.Clamp(LeftUFOSpeed, 0, 9999) * 0.4f + 7) * Time.deltaTime * 2);
			UFOTs[1].Rotate(Vector3.up * (Mathf.Clamp(RightUFOSpeed, 0, 9999) * 0.4f + 7) * Time.deltaTime * 2);
			// Above -4 the lift speed falls by 10 per second, down to -12; below -4 it is zeroed
			// and the height pinned at -4; at exactly -4 neither branch runs and the speed carries
			// on.
			if (TargetYLeft > -4)
			{
				LeftUFOSpeed                                = Mathf.Clamp(LeftUFOSpeed - Time.deltaTime * 10, -12, 9999);
			}
			else if (TargetYLeft < -4)
			{
				LeftUFOSpeed                                = 0;
				TargetYLeft                                 = -4;
			}
			if (TargetYRight > -4)
			{
				RightUFOSpeed                               = Mathf.Clamp(RightUFOSpeed - Time.deltaTime * 10, -12, 9999);
			}
			else if (TargetYRight < -4)
			{
				RightUFOSpeed                               = 0;
				TargetYRight                                = -4;
			}
			TargetYLeft                                 += LeftUFOSpeed * Time.deltaTime;
			TargetYRight                                += RightUFOSpeed * Time.deltaTime;
			LeftPosition                                = UFOTs[0].position;
			// Height is the ground under the UFO plus its offset plus 7.
			LeftPosition.y                              = OutdoorGroundPosition(InstantiatedTargets[0].transform.position.z) + TargetYLeft + 7;
			UFOTs[0].position                           = LeftPosition;
			RightPosition                               = UFOTs[1].position;
			RightPosition.y                             = OutdoorGroundPosition(InstantiatedTargets[1].transform.position.z) + TargetYRight + 7;
			UFOTs[1].position                           = RightPosition;

		yield return null; }
	}

	/// <summary>
	/// Adds 6 to that UFO's lift speed, which MoveUFO turns into height and spin.
	/// </summary>
	public virtual void HitUFO(bool IsLeft) {
		if (IsLeft)
		{
			LeftUFOSpeed                                += 6;
		}
		else
		{
			RightUFOSpeed                               += 6;
		}
	}

	/// <summary>
	/// Drives the car until stopped. Its speed grows with time, so that 10 s in the progress rises
	/// by (10 / 40) * 5 = 1.25 per second; past CarTotalProgress it drops by twice that, to the
	/// same distance below zero. The car faces 90 degrees about y and tilts by cos(progress) * 16
	/// degrees, mirrored by FlipCar.
	/// </summary>
	public virtual IEnumerator MoveCar() {
		float              MoveSpeed                        = default(float);
		float              StartTime                        = Time.time;
		Vector3            NewAngle                         = default(Vector3);
		float              CarTotalProgress                 = (CarRadius * 7 + 16);


		while (true) {
			MoveSpeed                                   = (Time.time - StartTime)/40;
			if (CarProgress > CarTotalProgress) CarProgress                                -= CarTotalProgress * 2;
			CarProgress                                 += Time.deltaTime * MoveSpeed * 5;
			(CarObj.transform).position                 = CarPosition(CarProgress, FlipCar);
			NewAngle                                    = new Vector3((0 + Mathf.Cos(CarProgress * Mathf.Deg2Rad) * 16f) *- FlipCar, 90, 0); 
			(CarObj.transform).eulerAngles              = NewAngle;
			(CarObj.transform.FindChild("Origin")).localEulerAngles = NewAngle;
			yield return null;
		}
	}

	/// <summary>
	/// Maps progress in degrees to a point: x = sin(progress) * 8, z = progress in radians * 7 +
	/// 19, and y = the ground height 4 units behind z, plus 0.54. Progress 90 gives x 8 and z about
	/// 30.0. With Flip -1, progress below 81 counts as 81 for x, so x holds near 7.9; otherwise
	/// progress below 0 counts as 0.
	/// </summary>
	public virtual Vector3 CarPosition(float Progress, int Flip) {
		return (Flip == -1)                     ? new Vector3(Mathf.Sin(Mathf.Clamp(Progress, 81, 1000) * Mathf.Deg2Rad) * 8, OutdoorGroundPosition(Progress * Mathf.Deg2Rad * 7 + 15) + 0.54f, Progress * Mathf.Deg2Rad * 7 + 19) : new Vector3(Mathf.Sin(Mathf.Clamp(Progress, 0, 1000)   * Mathf.Deg2Rad) * 8, OutdoorGroundPosition(Progress * Mathf.Deg2Rad * 7 + 15) + 0.54f, Progress * Mathf.Deg2Rad * 7 + 19);
	}

	/// <summary>
	/// Plays the rev at a random pitch from 0.95 to 1.25 and pushes car 1 along its track.
	/// </summary>
	public virtual void GameCenterHitCar(string Message) {
		FX.pitch = Random.Range(0.95f, 1.25f);
		FX.PlayOneShot(CarRev, 0.6f);
		StartCoroutine(HitCar(1));
	}

	/// <summary>
	/// Pushes CarProgresses[Index] forward for 2.5 s with a push that fades from 5 to 0, adding
	/// about 10 * 5 * 2.5 / 2 = 62.5 in all.
	/// </summary>
	public virtual IEnumerator HitCar(int Index) {
		if (Index == 0) {
		}

		float              Amount                           = 5;
		while (Amount > 0) {
			Amount                                      -= Time.deltaTime * 2;
			CarProgresses[Index]                        =  CarProgresses[Index] + (Amount * Time.deltaTime * 10);
			yield return null;
		}
	}

	/// <summary>
	/// After 2 s the piece stops being moved by physics and stops colliding; it is not destroyed.
	/// </summary>
	public virtual IEnumerator DestroyShatterPieces(Transform Piece) {
		yield return new WaitForSeconds(2);
		Piece.gameObject.rigidbody.isKinematic            = true;
		Piece.gameObject.collider.enabled              = false;
	}

	/// <summary>
	/// Lets a ball fall at 3 units a second, swaying ±1 around its starting x and spinning, and
	/// sets it 0.1 above the ground once it gets there; the loop also ends if the ball is
	/// destroyed.
	/// </summary>
	public virtual IEnumerator FlatBall(Transform TheBall) {
		float              RotSpeed                         = Random.Range(20f, 40f);
		float              OrigX                            = TheBall.position.x;
		float              Counter                          = 0;
		bool               Falling                          = true;


		while (TheBall != null && Falling != false) {
			Counter                                     += Time.deltaTime * 1.5f;
			Vector3            BallPosition                     = TheBall.position;
			BallPosition.y                              -= 3 * Time.deltaTime;
			BallPosition.x                              = OrigX + Mathf.Sin(Counter * 1);
			TheBall.position                            = BallPosition;
			TheBall.eulerAngles                         = new Vector3(Mathf.Sin(Counter) * 5, Counter * 200, 0);
			if (TheBall.position.y <= OutdoorGroundPosition(TheBall.position.z) + 0.1f) {
				Falling                                     = false;
				BallPosition                                = TheBall.position;
				BallPosition.y                              = OutdoorGroundPosition(TheBall.position.z) + 0.1f;
				TheBall.position                            = BallPosition;
			}


		yield return null; }
	}
}
