/*
 * Runs the menu's coroutines as generator classes. Each generator stores the owning Menus instance
 * and any arguments, and hands out a fresh enumerator whose MoveNext is a state machine keyed on
 * _state. State 1 marks a finished coroutine and the default branch is the first step. Yield and
 * YieldDefault record the state to resume at, returning a WaitForSeconds, a WWW or nothing for
 * Unity to wait on. The work covers gamepad menu navigation, ad caching, leaderboard loading,
 * prize claims, server time syncing, matchmaking, match reports and the rematch handshake. Several
 * coroutines share static Menus fields such as RematchData, RematchResponse and WaitingForRematch,
 * so the order in which they run matters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public partial class Menus : MonoBehaviour
{
   internal sealed partial class ControllerGenerator
   {
      internal sealed partial class ControllerEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         /// <summary>
         /// Runs once per frame while alive. It tracks whether a controller is attached, latches
         /// trigger releases and, on a fresh stick push, moves the highlight to the nearest button
         /// in that direction. It ends by returning false as soon as no joystick names are
         /// reported.
         /// </summary>
         public override bool MoveNext()
         {
            // State 1 means the coroutine has already finished.
            if (_state == 1)
            {
               return false;
            }

            // With no joystick connected, IsController is cleared and the coroutine stops, so it
            // has to be started again to resume controller polling.
            if (Input.GetJoystickNames().Length > 0)
            {
               Menus.IsController = true;
            }
            else
            {
               Menus.IsController = false;
               return false;
            }

            // A trigger reading under 0.1 counts as let go. This coroutine only ever sets the
            // Released flags to true, never back to false.
            if (Menus.ControllerAxis(5) < 0.1f)
            {
               this.self_.TriggerLeftReleased = true;
            }

            if (Menus.ControllerAxis(4) < 0.1f)
            {
               this.self_.TriggerRightReleased = true;
            }

            // Stick navigation is skipped entirely in VR mode, including the reset of the Shifted
            // flags further down.
            if (!Menus.IsVR)
            {
               // A move fires only when an axis passes 0.5 while its Shifted flag is clear. The
               // flag is set on the move and cleared only below 0.4, so holding the stick gives
               // one step rather than one per frame. The gap between 0.4 and 0.5 stops jitter near
               // the threshold from retriggering.
               if (Mathf.Abs(Menus.ControllerAxis(1)) > 0.5f && !this.self_.ShiftedY || Mathf.Abs(Menus.ControllerAxis(0)) > 0.5f && !this.self_.ShiftedX)
               {
                  this.directionX = 0;
                  this.directionY = 0;
                  // A positive axis 1 gives directionY -1, which here means toward smaller
                  // pixelInset.y. A negative axis 1 means toward larger y.
                  if (Menus.ControllerAxis(1) > 0.5f)
                  {
                     this.directionY = -1;
                  }
                  else if (Menus.ControllerAxis(1) < -0.5f)
                  {
                     this.directionY = 1;
                  }

                  if (Menus.ControllerAxis(0) > 0.5f)
                  {
                     this.directionX = 1;
                  }
                  else if (Menus.ControllerAxis(0) < -0.5f)
                  {
                     this.directionX = -1;
                  }

                  if (this.directionY != 0)
                  {
                     this.self_.ShiftedY = true;
                  }

                  if (this.directionX != 0)
                  {
                     this.self_.ShiftedX = true;
                  }

                  // With no highlighted button, the current coordinate is pushed far past every
                  // button on the side the move starts from, so all buttons become candidates. For
                  // example, pressing down sets CurrentY to 999999, every button lies below it,
                  // and the search below picks the highest one.
                  if (this.self_.ChosenButton == null)
                  {
                     if (this.directionY == -1)
                     {
                        this.self_.CurrentY = 999999;
                     }
                     else if (this.directionY == 1)
                     {
                        this.self_.CurrentY = -999999;
                     }

                     if (this.directionX == -1)
                     {
                        this.self_.CurrentX = 999999;
                     }
                     else if (this.directionX == 1)
                     {
                        this.self_.CurrentX = -999999;
                     }
                  }

                  if (this.directionY == -1 || this.directionY == 1)
                  {
                     // Candidates are active, enabled buttons, other than the chosen one, that lie
                     // strictly beyond CurrentY in the pressed direction.
                     this.candidates = new List<GameObject>();
                     this.i = 0;
                     while (this.i < this.self_.Buttons.Length)
                     {
                        if (this.self_.Buttons[this.i].activeInHierarchy && this.self_.Buttons[this.i].guiTexture.enabled && this.self_.Buttons[this.i] != this.self_.ChosenButton)
                        {
                           if (this.directionY == -1 && this.self_.Buttons[this.i].guiTexture.pixelInset.y < this.self_.CurrentY || this.directionY == 1 && this.self_.Buttons[this.i].guiTexture.pixelInset.y > this.self_.CurrentY)
                           {
                              this.candidates.Add(this.self_.Buttons[this.i]);
                           }
                        }

                        this.i++;
                     }

                     // nextPosition starts past the far end, so the first candidate always wins
                     // the comparison below. Later candidates win only if they are closer to
                     // CurrentY.
                     this.next = null;
                     if (this.directionY == -1)
                     {
                        this.nextPosition = -99999f;
                     }
                     else
                     {
                        this.nextPosition = 99999f;
                     }

                     this.nearestOffset = 99999f;
                     // nearestOffset becomes the smallest horizontal distance from the chosen
                     // button to any candidate. With no chosen button it stays 99999, and the
                     // filter below is bypassed anyway.
                     if (this.self_.ChosenButton != null)
                     {
                        this.i = 0;
                        while (this.i < this.candidates.Count)
                        {
                           if (Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.x - this.self_.ChosenButton.guiTexture.pixelInset.x) < this.nearestOffset)
                           {
                              this.nearestOffset = Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.x - this.self_.ChosenButton.guiTexture.pixelInset.x);
                           }
                           this.i++;
                        }
                     }

                     this.i = 0;
                     while (this.i < this.candidates.Count)
                     {
                        // Only candidates within nearestOffset plus 5 * Settings.Scale
                        // horizontally are kept, so a move prefers the closest column over the
                        // closest row. Example moving down with Scale 1: chosen at x 100,
                        // candidates at (x 100, y 50) and (x 300, y 80). nearestOffset is 0 and
                        // the limit is 5, so the y 80 button is skipped and the y 50 one is
                        // picked.
                        if (this.self_.ChosenButton == null || Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.x - this.self_.ChosenButton.guiTexture.pixelInset.x) < this.nearestOffset + 5 * Settings.Scale)
                        {
                           if (this.directionY == -1 && this.candidates[this.i].guiTexture.pixelInset.y > this.nextPosition || this.directionY == 1 && this.candidates[this.i].guiTexture.pixelInset.y < this.nextPosition)
                           {
                              this.nextPosition = this.candidates[this.i].guiTexture.pixelInset.y;
                              this.next = this.candidates[this.i];
                           }
                        }

                        this.i++;
                     }

                     // If no candidate qualifies, the highlight stays where it is.
                     if (this.next != null)
                     {
                        this.self_.HighlightButton(this.next);
                     }
                  }

                  // This pass mirrors the vertical one with x and y swapped. Candidates lie beyond
                  // CurrentX, the filter uses the vertical offset, and the nearest x wins.
                  if (this.directionX == -1 || this.directionX == 1)
                  {
                     this.candidates = new List<GameObject>();
                     this.i = 0;
                     while (this.i < this.self_.Buttons.Length)
                     {
                        if (this.self_.Buttons[this.i].activeInHierarchy && this.self_.Buttons[this.i].guiTexture.enabled && this.self_.Buttons[this.i] != this.self_.ChosenButton)
                        {
                           if (this.directionX == -1 && this.self_.Buttons[this.i].guiTexture.pixelInset.x < this.self_.CurrentX || this.directionX == 1 && this.self_.Buttons[this.i].guiTexture.pixelInset.x > this.self_.CurrentX)
                           {
                              this.candidates.Add(this.self_.Buttons[this.i]);
                           }
                        }

                        this.i++;
                     }

                     this.next = null;
                     if (this.directionX == -1)
                     {
                        this.nextPosition = -99999f;
                     }
                     else
                     {
                        this.nextPosition = 99999f;
                     }

                     this.nearestOffset = 99999f;
                     if (this.self_.ChosenButton != null)
                     {
                        this.i = 0;
                        while (this.i < this.candidates.Count)
                        {
                           if (Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.y - this.self_.ChosenButton.guiTexture.pixelInset.y) < this.nearestOffset)
                           {
                              this.nearestOffset = Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.y - this.self_.ChosenButton.guiTexture.pixelInset.y);
                           }
                           this.i++;
                        }
                     }

                     this.i = 0;
                     while (this.i < this.candidates.Count)
                     {
                        if (this.self_.ChosenButton == null || Mathf.Abs(this.candidates[this.i].guiTexture.pixelInset.y - this.self_.ChosenButton.guiTexture.pixelInset.y) < this.nearestOffset + 5 * Settings.Scale)
                        {
                           if (this.directionX == -1 && this.candidates[this.i].guiTexture.pixelInset.x > this.nextPosition || this.directionX == 1 && this.candidates[this.i].guiTexture.pixelInset.x < this.nextPosition)
                           {
                              this.nextPosition = this.candidates[this.i].guiTexture.pixelInset.x;
                              this.next = this.candidates[this.i];
                           }
                        }

                        this.i++;
                     }

                     if (this.next != null)
                     {
                        this.self_.HighlightButton(this.next);
                     }

                     this.self_.HighlightButton(this.self_.ControllerHighestButton());
                  }
               }

               // The latch resets once the stick is back under 0.4, letting the next push on that
               // axis move again.
               if (this.self_.ShiftedY && Mathf.Abs(Menus.ControllerAxis(1)) < 0.4f)
               {
                  this.self_.ShiftedY = false;
               }

               if (this.self_.ShiftedX && Mathf.Abs(Menus.ControllerAxis(0)) < 0.4f)
               {
                  this.self_.ShiftedX = false;
               }
            }

            // YieldDefault(2) waits a frame and keeps the loop alive, since any state other than 1
            // re-enters this same body.
            return this.YieldDefault(2);
         }
      }
   }

   [Serializable]
   internal sealed class eo : Boo.Lang.GenericGenerator<object>
   {
      internal Menus self_;

      public eo(Menus self_)
      {
         this.self_ = self_;
      }

      /// <summary>
      /// Each enumeration gets a new ep bound to the same Menus instance.
      /// </summary>
      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.eo.ep(this.self_);
      }

      [Serializable]
      internal sealed class ep : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal Material factoryPoseMaterial;
         internal Texture2D factoryPose;
         internal Texture2D factoryImage;
         internal int i;
         internal UnityScript.Lang.Array array;
         internal int hdrPerc;
         internal int hdrType;
         internal int new_character;
         internal int new_hat;
         internal GUIText[] hdrHat;
         internal Vector3[] hdrPos;
         internal Vector2[] hdrOffset;
         internal bool[] hdrHorz;
         internal bool[] hdrVert;
         internal Transform[] hdrParent;
         internal int hatA;
         internal int j;
         internal Material[] hatMat;
         internal int k;
         internal Menus self_;

         public ep(Menus self_)
         {
            this.self_ = self_;
         }

         public override bool MoveNext() => false;
      }
   }

   [Serializable]
   internal sealed class CacheVideoAdsGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public CacheVideoAdsGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.CacheVideoAdsGenerator.CacheVideoAdsEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class CacheVideoAdsEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public CacheVideoAdsEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Starts the menu ads first. Then, only if rewarded videos are enabled, it waits
         /// VideoAdCacheDelay seconds, fetches an incentivized ad and re-checks every 40 seconds
         /// for as long as the coroutine runs, fetching again whenever no ad is available.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  Heyzap.HZIncentivizedAd.Fetch();
                  break;
               case 3:
                  if (!Heyzap.HZIncentivizedAd.IsAvailable())
                  {
                     Heyzap.HZIncentivizedAd.Fetch();
                  }

                  break;
               default:
                  // Menu ads start as a separate coroutine in every case, before the
                  // rewarded-video check.
                  this.self_.StartCoroutine_Auto(this.self_.InitializeMenuAds());
                  if (!this.self_.HasRewardedVideos)
                  {
                     // Setting state 1 marks the coroutine finished. The value YieldDefault
                     // returns is discarded, so MoveNext reports false here.
                     this.YieldDefault(1);
                     return false;
                  }

                  // Example: with VideoAdCacheDelay 3, the first fetch happens 3 seconds after
                  // start, and checks follow at 43 and 83 seconds and so on.
                  return this.Yield(2, new WaitForSeconds(this.self_.VideoAdCacheDelay));
            }

            // States 2 and 3 both reach this line, so every fetch or check is followed by a 40
            // second wait and a resume in state 3, looping without end.
            return this.Yield(3, new WaitForSeconds(40f));
         }
      }
   }

   [Serializable]
   internal sealed class ShowBoardGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public ShowBoardGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.ShowBoardGenerator.ShowBoardEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class ShowBoardEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public ShowBoardEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Resets the leaderboard panel and shows a loading message, waits 0.65 seconds, then
         /// requests scores and finishes. Results arrive through the LeaderboardsGotScores or
         /// LeaderboardsScoresFailed callbacks.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  // CurrentBoard indexes App.Leaderboards from 0, but GetScores receives that
                  // index plus 1, so board 0 is requested as 1.
                  this.self_.GetScores(Menus.CurrentBoard + 1, this.self_.LeaderboardsGotScores, this.self_.LeaderboardsScoresFailed);
                  this.YieldDefault(1);
                  return false;
               default:
                  this.self_.BoardsError.gameObject.SetActive(false);
                  this.self_.BoardsTitle.text = App.Leaderboards[Menus.CurrentBoard].Name.ToUpper();
                  this.self_.Loading(Loc.L("Getting Scores"));
                  // All six columns are blanked so the previous board's entries don't show while
                  // the new scores load.
                  this.self_.BoardsLeftNum.text = string.Empty;
                  this.self_.BoardsLeftName.text = string.Empty;
                  this.self_.BoardsLeftScore.text = string.Empty;
                  this.self_.BoardsRightNum.text = string.Empty;
                  this.self_.BoardsRightName.text = string.Empty;
                  this.self_.BoardsRightScore.text = string.Empty;
                  return this.Yield(2, new WaitForSeconds(0.65f));
            }
         }
      }
   }

   [Serializable]
   internal sealed class ClaimPrizeGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public ClaimPrizeGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.ClaimPrizeGenerator.ClaimPrizeEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class ClaimPrizeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal string deviceIDEscaped;
         internal int unlockCode;
         internal Menus self_;

         public ClaimPrizeEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Claims the timed prize, doing nothing while TimeUntilNextPrize is above 0. The very
         /// first claim is granted locally after a short delay. Later claims go through a server
         /// script whose reply is handled by DataLoaded or RequestFailed.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  // The first prize skips the server by passing DataLoaded a one-element array
                  // holding "1", then advances the tutorial.
                  this.self_.DataLoaded(new string[] { "1" });
                  Menus.TutorialState++;
                  return false;
            }

            if (Menus.TimeUntilNextPrize > 0)
            {
               return false;
            }

            this.self_.LoadingDark(Loc.L("Connecting to store"));
            // ClaimedPrizeBefore is saved as true on the first claim further down, so this branch
            // handles every claim after that one.
            if (Saver.GetBoolean("ClaimedPrizeBefore"))
            {
               Menus.FirstPrize = false;
               this.deviceIDEscaped = Settings.DeviceID;
               this.deviceIDEscaped = WWW.EscapeURL(this.deviceIDEscaped);
               // The verification code depends only on the escaped ID's length. For an escaped ID
               // of 10 characters it is 12 * 15 * 11 = 1980.
               this.unlockCode = (this.deviceIDEscaped.Length + 2) * (this.deviceIDEscaped.Length + 5) * (this.deviceIDEscaped.Length + 1);
               // The server call runs as its own coroutine, so this one ends right away and the
               // callbacks handle the outcome.
               this.self_.StartCoroutine_Auto(this.self_.CallScript(App.SystemName + "/claiming.php?tag=" + this.deviceIDEscaped + "&vcode=" + this.unlockCode, this.self_.DataLoaded, this.self_.RequestFailed));
               this.YieldDefault(1);
               return false;
            }

            Menus.FirstPrize = true;
            // The flag is saved before the prize is granted, so leaving during the 1.5 second wait
            // still counts the first prize as used.
            Saver.Set("ClaimedPrizeBefore", true);
            return this.Yield(2, new WaitForSeconds(1.5f));
         }
      }
   }

   [Serializable]
   internal sealed class SyncTimeGenerator : Boo.Lang.GenericGenerator<WWW>
   {
      internal bool Paused;
      internal Menus self_;

      public SyncTimeGenerator(bool Paused, Menus self_)
      {
         this.Paused = Paused;
         this.self_ = self_;
      }

      public override IEnumerator<WWW> GetEnumerator()
      {
         return new Menus.SyncTimeGenerator.SyncTimeEnumerator(this.Paused, this.self_);
      }

      [Serializable]
      internal sealed class SyncTimeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
      {
         internal WWW w;
         internal string[] data;
         internal int result;
         internal bool Paused;
         internal Menus self_;

         public SyncTimeEnumerator(bool Paused, Menus self_)
         {
            this.Paused = Paused;
            this.self_ = self_;
         }

         /// <summary>
         /// Keeps server time roughly current across pauses. On pause it stamps LastPauseTime. On
         /// resume it adds the paused time to SupplementalServerSeconds and asks the server again
         /// once that total reaches 60 or goes negative.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  // A reply counts only when the request had no error and the text splits on ':'
                  // into exactly two parts, "1" and an integer. For "1:500", StoreServerTime
                  // receives 500. Anything else sets ServerTimeSynced to false.
                  if (string.IsNullOrEmpty(this.w.error))
                  {
                     this.data = Regex.Split(this.w.text, ":");
                     this.result = 0;
                     if (this.data.Length == 2 && this.data[0] == "1" && int.TryParse(this.data[1], out this.result))
                     {
                        this.self_.StoreServerTime(this.result);
                     }
                     else
                     {
                        Menus.ServerTimeSynced = false;
                     }
                  }
                  else
                  {
                     Menus.ServerTimeSynced = false;
                  }

                  this.YieldDefault(1);
                  return false;
            }

            // With server sync turned off, both pause and resume are ignored.
            if (!Menus.SyncServerTime)
            {
               return false;
            }

            if (this.Paused)
            {
               this.self_.LastPauseTime = DateTime.Now;
            }
            else
            {
               // DefaultDate means no pause has been stamped yet, so a resume without an earlier
               // pause adds nothing.
               if (this.self_.LastPauseTime != Menus.DefaultDate)
               {
                  // Negative elapsed time, such as from a clock set backwards, is clamped to 0
                  // before the float sum is cast back to int. Example: 45 stored seconds plus a
                  // 20.7 second pause gives 65.7, stored as 65, which triggers a request.
                  this.self_.SupplementalServerSeconds = (int)(this.self_.SupplementalServerSeconds + Mathf.Clamp((float)DateTime.Now.Subtract(this.self_.LastPauseTime).TotalSeconds, 0f, float.PositiveInfinity));
               }

               // Below 60 and not negative, the accumulated offset is kept and no request is made.
               if (this.self_.SupplementalServerSeconds >= 60 || this.self_.SupplementalServerSeconds < 0)
               {
                  this.w = new WWW("http://games.example/System/" + App.SystemName + "/firstScript.php?" + Settings.DeviceID);
                  // Yielding the WWW makes Unity resume this coroutine in state 2 once the
                  // download is done.
                  return this.Yield(2, this.w);
               }
            }

            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class FindMatchGenerator : Boo.Lang.GenericGenerator<object>
   {
      internal int Mode;
      internal Menus self_;

      public FindMatchGenerator(int Mode, Menus self_)
      {
         this.Mode = Mode;
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.FindMatchGenerator.FindMatchEnumerator(this.Mode, this.self_);
      }

      [Serializable]
      internal sealed class FindMatchEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal WWWForm form;
         internal WWW w;
         internal float extendedTimeout;
         internal bool exit;
         internal float time;
         internal int Mode;
         internal Menus self_;

         public FindMatchEnumerator(int Mode, Menus self_)
         {
            this.Mode = Mode;
            this.self_ = self_;
         }

         /// <summary>
         /// Posts a matchmaking request, then polls each frame until the reply arrives or the wait
         /// runs out, keeping the loading screen up for a random minimum time. A reply starts the
         /// match, a failure shows a popup, and pressing EXIT cancels silently.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  break;
               default:
                  // The shared match state is reset before asking the server, so a rematch queue
                  // or friend flag from a previous game isn't carried into this one.
                  Menus.NextMode = this.Mode;
                  Menus.IsFriendMatch = false;
                  Menus.RematchData.Clear();
                  Menus.GenerateRandom();
                  this.self_.LoadingExit(Loc.L("Finding match"));
                  this.form = new WWWForm();
                  this.form.AddField("SystemName", App.MultiplayerName);
                  this.form.AddField("DeviceID", Settings.DeviceID);
                  this.form.AddField("GameMode", Menus.NextMode.ToString());
                  this.form.AddField("OpponentDatabaseID", "0");
                  this.form.AddField("Advantage", Menus.Advantage);
                  this.form.AddField("Level", this.self_.Level().ToString());
                  this.form.AddField("Wins", Saver.GetInt("totalWins"));
                  this.form.AddField("Losses", Saver.GetInt("totalLosses"));
                  this.w = new WWW("http://games.example/System/" + App.SystemName + "/GameRetrieve.php", this.form);
                  // A random minimum wait of 0.5 to 5 seconds keeps the loading screen up for a
                  // varying time even when the server answers instantly.
                  this.extendedTimeout = UnityEngine.Random.Range(0.5f, 5f);
                  this.exit = false;
                  this.time = 0f;
                  break;
            }

            // Waiting continues while the request is unfinished and under 20 seconds, or while the
            // random minimum has not passed. Example: with extendedTimeout 3 and a reply after 1
            // second, the loop still runs until time reaches 3. With no reply at all, it gives up
            // at 20 seconds.
            if (!this.w.isDone && this.time < 20f || this.time < this.extendedTimeout)
            {
               // EXIT is checked each frame. Setting time to 999 breaks both wait conditions on
               // the next pass, and the exit flag suppresses both the match start and the failure
               // popup.
               if (Menus.SelectedButton == "EXIT")
               {
                  this.exit = true;
                  this.time = 999f;
               }

               this.time = this.time + Time.deltaTime;
               return this.YieldDefault(2);
            }

            this.self_.Hid("Loading");
            // An empty reply with no error counts as a failure, not as a match.
            if (this.w.isDone && string.IsNullOrEmpty(this.w.error) && !this.exit && this.w.text != string.Empty)
            {
               this.self_.StartMatch(this.w.text);
            }
            else if (!this.exit)
            {
               if (!string.IsNullOrEmpty(this.w.error))
               {
                  Debug.Log(this.w.error);
               }

               this.self_.Popup(Loc.L("MatchmakingFailed"), Loc.L("TryLater"));
            }

            // The request is disposed on every path, including after a cancel or a timeout with
            // the download still running.
            this.w.Dispose();
            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class ReportMatchGenerator : Boo.Lang.GenericGenerator<WWW>
   {
      internal Menus self_;

      public ReportMatchGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WWW> GetEnumerator()
      {
         return new Menus.ReportMatchGenerator.ReportMatchEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class ReportMatchEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
      {
         internal WWWForm form;
         internal WWW w;
         internal Menus self_;

         public ReportMatchEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Uploads the finished match's settings and action record, but only when the record is
         /// longer than Menu.MinActionForReporting. Shorter matches are not reported, and the
         /// server reply is never read.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  break;
               default:
                  if (Menus.MatchAction.Length > Menus.Menu.MinActionForReporting)
                  {
                     // SendMessage calls MatchPrefixGenerate on this GameObject immediately,
                     // before MatchPrefix is read into the form. With the default options, Unity
                     // logs an error if no receiver exists.
                     this.self_.SendMessage("MatchPrefixGenerate");
                     this.form = new WWWForm();
                     this.form.AddField("SystemName", App.MultiplayerName);
                     this.form.AddField("DeviceID", Settings.DeviceID);
                     this.form.AddField("Advantage", Menus.Advantage);
                     this.form.AddField("Level", this.self_.Level().ToString());
                     // The absolute value of GameMode is sent, so a negative mode is reported as
                     // its positive counterpart.
                     this.form.AddField("GameMode", Mathf.Abs(Menus.GameMode).ToString());
                     this.form.AddField("PlayerName", WWW.EscapeURL(Menus.PlayerName));
                     this.form.AddField("RandomSeed", Menus.RandomSeed.ToString());
                     this.form.AddField("MatchPrefix", Menus.MatchPrefix);
                     this.form.AddField("MatchAction", Menus.MatchAction);
                     this.w = new WWW("http://games.example/System/" + App.SystemName + "/GameReport.php", this.form);
                     // Unity resumes in state 2 after the upload completes, and that state simply
                     // ends the coroutine.
                     return this.Yield(2, this.w);
                  }

                  break;
            }

            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class RematchProcessBeganGenerator : Boo.Lang.GenericGenerator<object>
   {
      internal Menus self_;

      public RematchProcessBeganGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.RematchProcessBeganGenerator.RematchProcessBeganEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class RematchProcessBeganEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal WWWForm form;
         internal WWW w;
         internal float delay;
         internal float time;
         internal float ReportRematchTimeout;
         internal float ReportDenyTimeout;
         internal string RematchName;
         internal Menus self_;

         public RematchProcessBeganEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Produces a rematch reply when IsSim is set. After a random delay it either declines,
         /// uses a queued rematch entry or fetches a new one from the server, then waits a random 6
         /// to 25 seconds before sending RematchDeniedByOpponent. Without IsSim it only resets the
         /// rematch flags and ends.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               // States 2 to 4 fall through to the if-chain below. Within one call, control can
               // move on from state 2 to state 3 or 4.
               case 1:
                  return false;
               case 2:
               case 3:
               case 4:
                  break;
               default:
                  Menus.RematchResponse = 0;
                  Menus.WaitingForRematch = false;
                  // A server request is made only when no rematch entries are already queued, and
                  // its result is read in state 3.
                  if (Menus.IsSim && Menus.RematchData.length == 0)
                  {
                     this.form = new WWWForm();
                     this.form.AddField("SystemName", App.MultiplayerName);
                     this.form.AddField("DeviceID", Settings.DeviceID);
                     this.form.AddField("GameMode", Menus.NextMode.ToString());
                     this.form.AddField("OpponentDatabaseID", Menus.OpponentDatabaseID);
                     this.form.AddField("Advantage", Menus.Advantage);
                     this.form.AddField("Level", this.self_.Level().ToString());
                     this.form.AddField("Wins", Saver.GetInt("totalWins"));
                     this.form.AddField("Losses", Saver.GetInt("totalLosses"));
                     this.w = new WWW("http://games.example/System/" + App.SystemName + "/GameRetrieve.php", this.form);
                  }

                  this.time = 0f;
                  // delay is the wait before any reply and ReportRematchTimeout is the wait after
                  // it. ReportDenyTimeout is a uniform draw from 0 to 1, checked against 0.2
                  // below.
                  this.delay = UnityEngine.Random.Range(0.5f, 10f);
                  this.ReportRematchTimeout = UnityEngine.Random.Range(6f, 25f);
                  this.ReportDenyTimeout = UnityEngine.Random.Range(0f, 1f);
                  if (!Menus.IsSim)
                  {
                     this.YieldDefault(1);
                     return false;
                  }

                  this._state = 2;
                  break;
            }

            if (this._state == 2)
            {
               if (this.time < this.delay)
               {
                  this.time = this.time + Time.deltaTime;
                  return this.YieldDefault(2);
               }

               // Draws under 0.2, about one run in five, decline straight away. Returning false
               // ends the coroutine without setting state 1.
               if (this.ReportDenyTimeout < 0.2f)
               {
                  this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
                  return false;
               }

               // Queued entries are consumed from the front: the first becomes the rematch name
               // and is removed, so the queue shrinks by one per rematch.
               if (Menus.RematchData.length > 0)
               {
                  this.RematchName = Menus.RematchData[0].ToString();
                  Menus.RematchData.RemoveAt(0);
                  this.self_.StartCoroutine_Auto(this.self_.RematchRequestedByOpponent(this.RematchName));
                  this.time = 0f;
                  this._state = 4;
               }
               else
               {
                  this._state = 3;
               }
            }

            if (this._state == 3)
            {
               // The request is polled once per frame rather than being yielded.
               if (!this.w.isDone)
               {
                  return this.YieldDefault(3);
               }

               if (string.IsNullOrEmpty(this.w.error))
               {
                  // An empty successful reply declines. Otherwise the reply is split on a run of
                  // eight commas, its first field becomes the rematch name, and the remaining
                  // fields stay queued in RematchData.
                  if (this.w.text == string.Empty)
                  {
                     this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
                  }
                  else
                  {
                     Menus.RematchData = new UnityScript.Lang.Array();
                     Menus.RematchData = Regex.Split(this.w.text, ",,,,,,,,");
                     this.RematchName = Menus.RematchData[0].ToString();
                     Menus.RematchData.RemoveAt(0);
                     this.self_.StartCoroutine_Auto(this.self_.RematchRequestedByOpponent(this.RematchName));
                  }
               }
               else
               {
                  this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
               }

               this.time = 0f;
               this._state = 4;
            }

            // State 4 waits ReportRematchTimeout seconds, counted from 0 after the reply is
            // handled, before the final step.
            if (this.time < this.ReportRematchTimeout)
            {
               this.time = this.time + Time.deltaTime;
               return this.YieldDefault(4);
            }

            // When that wait runs out, RematchDeniedByOpponent is sent while IsSim is set.
            // DontRequireReceiver stops a missing handler from raising an error.
            if (Menus.IsSim)
            {
               this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
            }

            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class RematchRequestedByOpponentGenerator : Boo.Lang.GenericGenerator<object>
   {
      internal string Message;
      internal Menus self_;

      public RematchRequestedByOpponentGenerator(string Message, Menus self_)
      {
         this.Message = Message;
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.RematchRequestedByOpponentGenerator.RematchRequestedByOpponentEnumerator(this.Message, this.self_);
      }

      [Serializable]
      internal sealed class RematchRequestedByOpponentEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal string Message;
         internal Menus self_;

         public RematchRequestedByOpponentEnumerator(string Message, Menus self_)
         {
            this.Message = Message;
            this.self_ = self_;
         }

         /// <summary>
         /// Records that the other side wants a rematch and updates the game-over text, then waits
         /// frame by frame until WaitingForRematch becomes true. If RematchResponse is still 1 at
         /// that point, it starts the rematch with Message.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  break;
               default:
                  Menus.RematchResponse = 1;
                  // When NewUI is set, the newer UI text is updated. Otherwise the legacy GUIText
                  // found by name is changed.
                  if (Menus.NewUI != null)
                  {
                     this.self_.GameOverSpeech.text = Loc.L("GO_PlayAgain");
                  }
                  else
                  {
                     this.self_.Get("GameOverSpeech").guiText.text = Loc.L("GO_PlayAgain");
                  }

                  break;
            }

            // Nothing here times out, so the coroutine lives until WaitingForRematch is set or the
            // coroutine is stopped.
            if (!Menus.WaitingForRematch)
            {
               return this.YieldDefault(2);
            }

            // RematchResponse is reset to 0 when a new rematch process begins, so a reset during
            // the wait stops this rematch from starting.
            if (Menus.RematchResponse == 1)
            {
               this.self_.RematchStart(this.Message);
            }

            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class RematchHideButtonGenerator : Boo.Lang.GenericGenerator<object>
   {
      internal Menus self_;

      public RematchHideButtonGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.RematchHideButtonGenerator.RematchHideButtonEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class RematchHideButtonEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal Menus self_;

         public RematchHideButtonEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Waits one frame, then disables the rematch button. The new UI makes it
         /// non-interactable, while the legacy UI greys out its texture and, if present, its label.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  if (Menus.NewUI != null)
                  {
                     this.self_.GameOverRematch.interactable = false;
                  }
                  else
                  {
                     this.self_.Get("GameOverRematch").guiTexture.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
                     // The label object is optional in the legacy layout, so it is checked before
                     // use.
                     if (this.self_.Get("GameOverRematchText") != null)
                     {
                        this.self_.Get("GameOverRematchText").guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
                     }
                  }

                  this.YieldDefault(1);
                  return false;
               default:
                  // The first call only yields, so the button change happens on the following
                  // frame.
                  return this.YieldDefault(2);
            }
         }
      }
   }

   [Serializable]
   internal sealed class GameCenterMatchmakerFoundMatchGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public GameCenterMatchmakerFoundMatchGenerator(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.GameCenterMatchmakerFoundMatchGenerator.GameCenterMatchmakerFoundMatchEnumerator(this.self_);
      }

      [Serializable]
      internal sealed class GameCenterMatchmakerFoundMatchEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public GameCenterMatchmakerFoundMatchEnumerator(Menus self_)
         {
            this.self_ = self_;
         }

         /// <summary>
         /// Sends StartMatch sync data through Game Center at most once per 4 second window. A call
         /// made while GameCenterFoundMatchRecently is set ends without sending, and the flag
         /// clears 4 seconds after each send.
         /// </summary>
         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  Menus.GameCenterFoundMatchRecently = false;
                  this.YieldDefault(1);
                  return false;
            }

            if (Menus.GameCenterFoundMatchRecently)
            {
               this.YieldDefault(1);
               return false;
            }

            Menus.GameCenterSend("Camera", "StartMatch", this.self_.GameCenterGenerateSyncData(), true);
            Menus.GameCenterFoundMatchRecently = true;
            // Example: after a send at time 0, further calls are ignored until this coroutine
            // clears the flag at 4 seconds.
            return this.Yield(2, new WaitForSeconds(4f));
         }
      }
   }
}
