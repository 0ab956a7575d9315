using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public partial class Menus : MonoBehaviour
{
   internal sealed partial class em
   {
      internal sealed partial class en : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         public override bool MoveNext()
         {
            if (_state == 1)
            {
               return false;
            }

            if (Input.GetJoystickNames().Length > 0)
            {
               Menus.IsController = true;
            }
            else
            {
               Menus.IsController = false;
               return false;
            }

            if (Menus.ControllerAxis(5) < 0.1f)
            {
               this.afs.TriggerLeftReleased = true;
            }

            if (Menus.ControllerAxis(4) < 0.1f)
            {
               this.afs.TriggerRightReleased = true;
            }

            if (!Menus.IsVR)
            {
               if (Mathf.Abs(Menus.ControllerAxis(1)) > 0.5f && !this.afs.ShiftedY || Mathf.Abs(Menus.ControllerAxis(0)) > 0.5f && !this.afs.ShiftedX)
               {
                  this.afl = 0;
                  this.afm = 0;
                  if (Menus.ControllerAxis(1) > 0.5f)
                  {
                     this.afm = -1;
                  }
                  else if (Menus.ControllerAxis(1) < -0.5f)
                  {
                     this.afm = 1;
                  }

                  if (Menus.ControllerAxis(0) > 0.5f)
                  {
                     this.afl = 1;
                  }
                  else if (Menus.ControllerAxis(0) < -0.5f)
                  {
                     this.afl = -1;
                  }

                  if (this.afm != 0)
                  {
                     this.afs.ShiftedY = true;
                  }

                  if (this.afl != 0)
                  {
                     this.afs.ShiftedX = true;
                  }

                  if (this.afs.ChosenButton == null)
                  {
                     if (this.afm == -1)
                     {
                        this.afs.CurrentY = 999999;
                     }
                     else if (this.afm == 1)
                     {
                        this.afs.CurrentY = -999999;
                     }

                     if (this.afl == -1)
                     {
                        this.afs.CurrentX = 999999;
                     }
                     else if (this.afl == 1)
                     {
                        this.afs.CurrentX = -999999;
                     }
                  }

                  if (this.afm == -1 || this.afm == 1)
                  {
                     this.afn = new List<GameObject>();
                     this.afo = 0;
                     while (this.afo < this.afs.Buttons.Length)
                     {
                        if (this.afs.Buttons[this.afo].activeInHierarchy && this.afs.Buttons[this.afo].guiTexture.enabled && this.afs.Buttons[this.afo] != this.afs.ChosenButton)
                        {
                           if (this.afm == -1 && this.afs.Buttons[this.afo].guiTexture.pixelInset.y < this.afs.CurrentY || this.afm == 1 && this.afs.Buttons[this.afo].guiTexture.pixelInset.y > this.afs.CurrentY)
                           {
                              this.afn.Add(this.afs.Buttons[this.afo]);
                           }
                        }

                        this.afo++;
                     }

                     this.afp = null;
                     if (this.afm == -1)
                     {
                        this.afq = -99999f;
                     }
                     else
                     {
                        this.afq = 99999f;
                     }

                     this.afr = 99999f;
                     if (this.afs.ChosenButton != null)
                     {
                        this.afo = 0;
                        while (this.afo < this.afn.Count)
                        {
                           if (Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.x - this.afs.ChosenButton.guiTexture.pixelInset.x) < this.afr)
                           {
                              this.afr = Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.x - this.afs.ChosenButton.guiTexture.pixelInset.x);
                           }
                           this.afo++;
                        }
                     }

                     this.afo = 0;
                     while (this.afo < this.afn.Count)
                     {
                        if (this.afs.ChosenButton == null || Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.x - this.afs.ChosenButton.guiTexture.pixelInset.x) < this.afr + 5 * Settings.Scale)
                        {
                           if (this.afm == -1 && this.afn[this.afo].guiTexture.pixelInset.y > this.afq || this.afm == 1 && this.afn[this.afo].guiTexture.pixelInset.y < this.afq)
                           {
                              this.afq = this.afn[this.afo].guiTexture.pixelInset.y;
                              this.afp = this.afn[this.afo];
                           }
                        }

                        this.afo++;
                     }

                     if (this.afp != null)
                     {
                        this.afs.HighlightButton(this.afp);
                     }
                  }

                  if (this.afl == -1 || this.afl == 1)
                  {
                     this.afn = new List<GameObject>();
                     this.afo = 0;
                     while (this.afo < this.afs.Buttons.Length)
                     {
                        if (this.afs.Buttons[this.afo].activeInHierarchy && this.afs.Buttons[this.afo].guiTexture.enabled && this.afs.Buttons[this.afo] != this.afs.ChosenButton)
                        {
                           if (this.afl == -1 && this.afs.Buttons[this.afo].guiTexture.pixelInset.x < this.afs.CurrentX || this.afl == 1 && this.afs.Buttons[this.afo].guiTexture.pixelInset.x > this.afs.CurrentX)
                           {
                              this.afn.Add(this.afs.Buttons[this.afo]);
                           }
                        }

                        this.afo++;
                     }

                     this.afp = null;
                     if (this.afl == -1)
                     {
                        this.afq = -99999f;
                     }
                     else
                     {
                        this.afq = 99999f;
                     }

                     this.afr = 99999f;
                     if (this.afs.ChosenButton != null)
                     {
                        this.afo = 0;
                        while (this.afo < this.afn.Count)
                        {
                           if (Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.y - this.afs.ChosenButton.guiTexture.pixelInset.y) < this.afr)
                           {
                              this.afr = Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.y - this.afs.ChosenButton.guiTexture.pixelInset.y);
                           }
                           this.afo++;
                        }
                     }

                     this.afo = 0;
                     while (this.afo < this.afn.Count)
                     {
                        if (this.afs.ChosenButton == null || Mathf.Abs(this.afn[this.afo].guiTexture.pixelInset.y - this.afs.ChosenButton.guiTexture.pixelInset.y) < this.afr + 5 * Settings.Scale)
                        {
                           if (this.afl == -1 && this.afn[this.afo].guiTexture.pixelInset.x > this.afq || this.afl == 1 && this.afn[this.afo].guiTexture.pixelInset.x < this.afq)
                           {
                              this.afq = this.afn[this.afo].guiTexture.pixelInset.x;
                              this.afp = this.afn[this.afo];
                           }
                        }

                        this.afo++;
                     }

                     if (this.afp != null)
                     {
                        this.afs.HighlightButton(this.afp);
                     }

                     this.afs.HighlightButton(this.afs.ControllerHighestButton());
                  }
               }

               if (this.afs.ShiftedY && Mathf.Abs(Menus.ControllerAxis(1)) < 0.4f)
               {
                  this.afs.ShiftedY = false;
               }

               if (this.afs.ShiftedX && Mathf.Abs(Menus.ControllerAxis(0)) < 0.4f)
               {
                  this.afs.ShiftedX = false;
               }
            }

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
   internal sealed class fu : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public fu(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.fu.fv(this.self_);
      }

      [Serializable]
      internal sealed class fv : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public fv(Menus self_)
         {
            this.self_ = self_;
         }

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
                  this.self_.StartCoroutine_Auto(this.self_.InitializeMenuAds());
                  if (!this.self_.HasRewardedVideos)
                  {
                     this.YieldDefault(1);
                     return false;
                  }

                  return this.Yield(2, new WaitForSeconds(this.self_.VideoAdCacheDelay));
            }

            return this.Yield(3, new WaitForSeconds(40f));
         }
      }
   }

   [Serializable]
   internal sealed class gc : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public gc(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.gc.gd(this.self_);
      }

      [Serializable]
      internal sealed class gd : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public gd(Menus self_)
         {
            this.self_ = self_;
         }

         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  this.self_.GetScores(Menus.CurrentBoard + 1, this.self_.LeaderboardsGotScores, this.self_.LeaderboardsScoresFailed);
                  this.YieldDefault(1);
                  return false;
               default:
                  this.self_.BoardsError.gameObject.SetActive(false);
                  this.self_.BoardsTitle.text = App.Leaderboards[Menus.CurrentBoard].Name.ToUpper();
                  this.self_.Loading(Loc.L("Getting Scores"));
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
   internal sealed class ge : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public ge(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.ge.gf(this.self_);
      }

      [Serializable]
      internal sealed class gf : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal string deviceIDEscaped;
         internal int unlockCode;
         internal Menus self_;

         public gf(Menus self_)
         {
            this.self_ = self_;
         }

         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  this.self_.DataLoaded(new string[] { "1" });
                  Menus.TutorialState++;
                  return false;
            }

            if (Menus.TimeUntilNextPrize > 0)
            {
               return false;
            }

            this.self_.LoadingDark(Loc.L("Connecting to store"));
            if (Saver.GetBoolean("ClaimedPrizeBefore"))
            {
               Menus.FirstPrize = false;
               this.deviceIDEscaped = Settings.DeviceID;
               this.deviceIDEscaped = WWW.EscapeURL(this.deviceIDEscaped);
               this.unlockCode = (this.deviceIDEscaped.Length + 2) * (this.deviceIDEscaped.Length + 5) * (this.deviceIDEscaped.Length + 1);
               this.self_.StartCoroutine_Auto(this.self_.CallScript(App.SystemName + "/claiming.php?tag=" + this.deviceIDEscaped + "&vcode=" + this.unlockCode, this.self_.DataLoaded, this.self_.RequestFailed));
               this.YieldDefault(1);
               return false;
            }

            Menus.FirstPrize = true;
            Saver.Set("ClaimedPrizeBefore", true);
            return this.Yield(2, new WaitForSeconds(1.5f));
         }
      }
   }

   [Serializable]
   internal sealed class gg : Boo.Lang.GenericGenerator<WWW>
   {
      internal bool Paused;
      internal Menus self_;

      public gg(bool Paused, Menus self_)
      {
         this.Paused = Paused;
         this.self_ = self_;
      }

      public override IEnumerator<WWW> GetEnumerator()
      {
         return new Menus.gg.gh(this.Paused, this.self_);
      }

      [Serializable]
      internal sealed class gh : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
      {
         internal WWW w;
         internal string[] data2;
         internal int result;
         internal bool Paused;
         internal Menus self_;

         public gh(bool Paused, Menus self_)
         {
            this.Paused = Paused;
            this.self_ = self_;
         }

         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  if (string.IsNullOrEmpty(this.w.error))
                  {
                     this.data2 = Regex.Split(this.w.text, ":");
                     this.result = 0;
                     if (this.data2.Length == 2 && this.data2[0] == "1" && int.TryParse(this.data2[1], out this.result))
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
               if (this.self_.LastPauseTime != Menus.DefaultDate)
               {
                  this.self_.SupplementalServerSeconds = (int)(this.self_.SupplementalServerSeconds + Mathf.Clamp((float)DateTime.Now.Subtract(this.self_.LastPauseTime).TotalSeconds, 0f, float.PositiveInfinity));
               }

               if (this.self_.SupplementalServerSeconds >= 60 || this.self_.SupplementalServerSeconds < 0)
               {
                  this.w = new WWW("http://games.example/System/" + App.SystemName + "/firstScript.php?" + Settings.DeviceID);
                  return this.Yield(2, this.w);
               }
            }

            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class gk : Boo.Lang.GenericGenerator<object>
   {
      internal int Mode;
      internal Menus self_;

      public gk(int Mode, Menus self_)
      {
         this.Mode = Mode;
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.gk.gl(this.Mode, this.self_);
      }

      [Serializable]
      internal sealed class gl : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal WWWForm form;
         internal WWW w;
         internal float extendedTimeout;
         internal bool exit;
         internal float time;
         internal int Mode;
         internal Menus self_;

         public gl(int Mode, Menus self_)
         {
            this.Mode = Mode;
            this.self_ = self_;
         }

         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
                  break;
               default:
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
                  this.extendedTimeout = UnityEngine.Random.Range(0.5f, 5f);
                  this.exit = false;
                  this.time = 0f;
                  break;
            }

            if (!this.w.isDone && this.time < 20f || this.time < this.extendedTimeout)
            {
               if (Menus.SelectedButton == "EXIT")
               {
                  this.exit = true;
                  this.time = 999f;
               }

               this.time = this.time + Time.deltaTime;
               return this.YieldDefault(2);
            }

            this.self_.Hid("Loading");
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

            this.w.Dispose();
            this.YieldDefault(1);
            return false;
         }
      }
   }

   [Serializable]
   internal sealed class gm : Boo.Lang.GenericGenerator<WWW>
   {
      internal Menus self_;

      public gm(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WWW> GetEnumerator()
      {
         return new Menus.gm.gn(this.self_);
      }

      [Serializable]
      internal sealed class gn : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
      {
         internal WWWForm form;
         internal WWW w;
         internal Menus self_;

         public gn(Menus self_)
         {
            this.self_ = self_;
         }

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
                     this.self_.SendMessage("MatchPrefixGenerate");
                     this.form = new WWWForm();
                     this.form.AddField("SystemName", App.MultiplayerName);
                     this.form.AddField("DeviceID", Settings.DeviceID);
                     this.form.AddField("Advantage", Menus.Advantage);
                     this.form.AddField("Level", this.self_.Level().ToString());
                     this.form.AddField("GameMode", Mathf.Abs(Menus.GameMode).ToString());
                     this.form.AddField("PlayerName", WWW.EscapeURL(Menus.PlayerName));
                     this.form.AddField("RandomSeed", Menus.RandomSeed.ToString());
                     this.form.AddField("MatchPrefix", Menus.MatchPrefix);
                     this.form.AddField("MatchAction", Menus.MatchAction);
                     this.w = new WWW("http://games.example/System/" + App.SystemName + "/GameReport.php", this.form);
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
   internal sealed class gq : Boo.Lang.GenericGenerator<object>
   {
      internal Menus self_;

      public gq(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.gq.gr(this.self_);
      }

      [Serializable]
      internal sealed class gr : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal WWWForm form3;
         internal WWW w3;
         internal float delay_3;
         internal float time3;
         internal float ReportRematchTimeout;
         internal float ReportDenyTimeout;
         internal string RematchName;
         internal Menus self_;

         public gr(Menus self_)
         {
            this.self_ = self_;
         }

         public override bool MoveNext()
         {
            switch (_state)
            {
               case 1:
                  return false;
               case 2:
               case 3:
               case 4:
                  break;
               default:
                  Menus.RematchResponse = 0;
                  Menus.WaitingForRematch = false;
                  if (Menus.IsSim && Menus.RematchData.length == 0)
                  {
                     this.form3 = new WWWForm();
                     this.form3.AddField("SystemName", App.MultiplayerName);
                     this.form3.AddField("DeviceID", Settings.DeviceID);
                     this.form3.AddField("GameMode", Menus.NextMode.ToString());
                     this.form3.AddField("OpponentDatabaseID", Menus.OpponentDatabaseID);
                     this.form3.AddField("Advantage", Menus.Advantage);
                     this.form3.AddField("Level", this.self_.Level().ToString());
                     this.form3.AddField("Wins", Saver.GetInt("totalWins"));
                     this.form3.AddField("Losses", Saver.GetInt("totalLosses"));
                     this.w3 = new WWW("http://games.example/System/" + App.SystemName + "/GameRetrieve.php", this.form3);
                  }

                  this.time3 = 0f;
                  this.delay_3 = UnityEngine.Random.Range(0.5f, 10f);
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
               if (this.time3 < this.delay_3)
               {
                  this.time3 = this.time3 + Time.deltaTime;
                  return this.YieldDefault(2);
               }

               if (this.ReportDenyTimeout < 0.2f)
               {
                  this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
                  return false;
               }

               if (Menus.RematchData.length > 0)
               {
                  this.RematchName = Menus.RematchData[0].ToString();
                  Menus.RematchData.RemoveAt(0);
                  this.self_.StartCoroutine_Auto(this.self_.RematchRequestedByOpponent(this.RematchName));
                  this.time3 = 0f;
                  this._state = 4;
               }
               else
               {
                  this._state = 3;
               }
            }

            if (this._state == 3)
            {
               if (!this.w3.isDone)
               {
                  return this.YieldDefault(3);
               }

               if (string.IsNullOrEmpty(this.w3.error))
               {
                  if (this.w3.text == string.Empty)
                  {
                     this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
                  }
                  else
                  {
                     Menus.RematchData = new UnityScript.Lang.Array();
                     Menus.RematchData = Regex.Split(this.w3.text, ",,,,,,,,");
                     this.RematchName = Menus.RematchData[0].ToString();
                     Menus.RematchData.RemoveAt(0);
                     this.self_.StartCoroutine_Auto(this.self_.RematchRequestedByOpponent(this.RematchName));
                  }
               }
               else
               {
                  this.self_.SendMessage("RematchDeniedByOpponent", SendMessageOptions.DontRequireReceiver);
               }

               this.time3 = 0f;
               this._state = 4;
            }

            if (this.time3 < this.ReportRematchTimeout)
            {
               this.time3 = this.time3 + Time.deltaTime;
               return this.YieldDefault(4);
            }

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
   internal sealed class gs : Boo.Lang.GenericGenerator<object>
   {
      internal string Message;
      internal Menus self_;

      public gs(string Message, Menus self_)
      {
         this.Message = Message;
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.gs.gt(this.Message, this.self_);
      }

      [Serializable]
      internal sealed class gt : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal string Message;
         internal Menus self_;

         public gt(string Message, Menus self_)
         {
            this.Message = Message;
            this.self_ = self_;
         }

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

            if (!Menus.WaitingForRematch)
            {
               return this.YieldDefault(2);
            }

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
   internal sealed class gu : Boo.Lang.GenericGenerator<object>
   {
      internal Menus self_;

      public gu(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<object> GetEnumerator()
      {
         return new Menus.gu.gv(this.self_);
      }

      [Serializable]
      internal sealed class gv : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
      {
         internal Menus self_;

         public gv(Menus self_)
         {
            this.self_ = self_;
         }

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
                     if (this.self_.Get("GameOverRematchText") != null)
                     {
                        this.self_.Get("GameOverRematchText").guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
                     }
                  }

                  this.YieldDefault(1);
                  return false;
               default:
                  return this.YieldDefault(2);
            }
         }
      }
   }

   [Serializable]
   internal sealed class gy : Boo.Lang.GenericGenerator<WaitForSeconds>
   {
      internal Menus self_;

      public gy(Menus self_)
      {
         this.self_ = self_;
      }

      public override IEnumerator<WaitForSeconds> GetEnumerator()
      {
         return new Menus.gy.gz(this.self_);
      }

      [Serializable]
      internal sealed class gz : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
      {
         internal Menus self_;

         public gz(Menus self_)
         {
            this.self_ = self_;
         }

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
            return this.Yield(2, new WaitForSeconds(4f));
         }
      }
   }
}
