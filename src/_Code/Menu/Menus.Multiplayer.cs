/*
 * Handles the online side of the menu: login, experience and levels, timed prizes, server-tuned
 * values, friend codes, server time, matchmaking and rematches. Experience is stored through
 * Saver, and Level, Progress and TotalExperienceAtLevel all rebuild their answers from
 * ExperienceForCompletingLevel. InitializePrizes must run before any TuneAdd call, because it
 * creates the Tunes dictionaries and list and reads the RefreshedTunes flag. The reply from
 * checkUnlocks.php is parsed by HandleUnlocks, which writes server values back in the order the
 * TuneAdd calls were made. FindMatch or a rematch hands the server reply to StartMatch, which
 * either replays a recorded opponent (IsSim) or syncs mode and seed with a live one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Boo.Lang.Runtime;
using UnityEngine.UI;

using UnityScript.Lang;

public partial class Menus : MonoBehaviour
{
	/// <summary>
	/// Stores the name, then tells other components on this object that login finished; no receiver
	/// is required.
	/// </summary>
	public virtual  void  LoginCompleted ( string TheName  ) 
	{
		SetPlayerName (TheName);
		SendMessage ("LoginSubmitted", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only the legacy GUIText login screen uses this; when NewUI exists the method returns at
	/// once.
	/// </summary>
	public virtual  void  LoginWasPressed ( string Name  ) 
	{
		if (NewUI != null) return;
		if ( Name == "LoginNameBox" )
		{
			Menu.KeyboardEntry ( Get("LoginName").guiText, PlayNameMaxLength, LoginCheck );
		}
		else
		{
			if ( Name == "LoginSubmit" )
			{
				string typedName= Get("LoginName").guiText.text;
				// Names shorter than four characters show an error and leave the login panel open.
				if ( UnityScript.Lang.Extensions.get_length(typedName) < 4 )
				{
					Get("LoginError").guiText.text = RuntimeServices.op_Addition(Loc.L("MinCharacters"), ": 4");
					return ;
				}
				Hid ("Login");
				LoginCompleted ( Menu.Get("LoginName").guiText.text );
			}
		}
	}

	public virtual  int  Experience (  ) 
	{
		return Saver.GetInt (kExperienceKey);
	}

	/// <summary>
	/// Levels are compared before and after the save, so GainedLevel is sent once with the new
	/// level even when one award crosses several levels.
	/// </summary>
	public virtual  int  AddExperience ( int amount  ) 
	{
		int previousLevel= Level();
		int experience= Experience();
		experience += amount;
		SetExperience (experience);
		if (Level() > previousLevel)
		{
			Menu.SendMessage("GainedLevel", Level(), SendMessageOptions.DontRequireReceiver);
		}
		return experience;
	}

	public virtual  void  SetExperience ( int exp  ) 
	{
		Saver.Set (kExperienceKey, exp);
	}

	/// <summary>
	/// With ExperienceFunction 0, level 1 and level 99 are fixed values. Other levels map onto a
	/// 0..10 scale: a level equal to half of kMaxLevel gives scaledLevel 5 and (150*25 - 9*125) =
	/// 2625, times kFactor. Any other ExperienceFunction uses 150*level^1.55, so level 1 needs 150
	/// and level 2 needs (int)439.2 = 439; level 0 or below needs 0.
	/// </summary>
	public virtual  int  ExperienceForCompletingLevel ( int level  ) 
	{
		int result;
		if (ExperienceFunction == 0)
		{
			if (level == 1)
			{
				result = 5 * Menu.kFactor;
			}
			else
			{
				if (level == 99)
				{
					result = 10000 * Menu.kFactor;
				}
				else
				{
					float scaledLevel= level * 1f / Menu.kMaxLevel * 10.0f;
					result = (int)((150.0f * scaledLevel * scaledLevel - 9.0f * scaledLevel * scaledLevel * scaledLevel) * Menu.kFactor);
				}
			}
		}
		else
		{
			if (level > 0)
			{
				result = (int)(150.0f * UnityEngine.Mathf.Pow(level, 1.55f));
			}
			else
			{
				result = 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Sums the cost of every level below the given one, so level 1 starts at 0 and, with the power
	/// curve, level 3 starts at 150+439 = 589.
	/// </summary>
	public virtual  int  TotalExperienceAtLevel ( int level  ) 
	{
		int total= 0;
		for (int i= 1; i < level; i ++)
		{
			total += ExperienceForCompletingLevel (i);
		}
		return total;
	}

	/// <summary>
	/// Fraction of the current level completed. With the power curve and 300 experience the level
	/// is 2, giving (300-150)/439 ≈ 0.34. At kMaxLevel it is pinned to 1.
	/// </summary>
	public virtual  float  Progress (  ) 
	{
		int level= Level();
		float result;
		if (level == Menu.kMaxLevel)
		{
			result = 1;
		}
		else
		{
			int levelExperience= ExperienceForCompletingLevel (level);
			result = 1f * (Experience() - TotalExperienceAtLevel(level)) / levelExperience;
		}
		return result;
	}

	/// <summary>
	/// Returns the first level whose running total is strictly greater than the stored experience.
	/// With the power curve, 150 experience gives level 2, because after level 1 the total of 150
	/// is not greater. If the total never exceeds the experience, the result is kMaxLevel.
	/// </summary>
	public virtual  int  Level (  ) 
	{
		int experience= Experience();
		int total= 0;
		for (int i= 1; i <= Menu.kMaxLevel; i ++)
		{
			total += ExperienceForCompletingLevel (i);
			if (total > experience)
			{
				return i;
			}
		}
		return Menu.kMaxLevel;
	}

	/// <summary>
	/// The order matters here. RefreshedTunes is read before it is saved as true, so on the very
	/// first run every TuneAdd writes its default over Saver. After that, saved values win.
	/// </summary>
	public virtual  void  InitializePrizes (  ) 
	{
		CheckUnlocks ();
		StartCoroutine_Auto (PrizeCounter ());
		GameObject prizeTimer= GameObject.Find ("StorePrizeTimer");
		if (prizeTimer != null)
		{
			StorePrizeText = prizeTimer.guiText;
		}
		Tunes = new System.Collections.Generic.Dictionary<string, float>();
		TunesStrings = new System.Collections.Generic.Dictionary<string, string>();
		TunesList = new List<string>();
		RefreshedTunes = Saver.GetBoolean ("RefreshedTunes");
		// Receivers call TuneAdd here. The order of those calls fixes the order in which
		// HandleUnlocks expects server values.
		SendMessage ("InitializeTune", null, SendMessageOptions.DontRequireReceiver);
		Saver.Set ("RefreshedTunes", true);
	}

	/// <summary>
	/// The device ID is sent as both the tag and the DeviceID parameter. HandleUnlocks receives the
	/// split reply.
	/// </summary>
	public virtual  void  CheckUnlocks (  ) 
	{
		StartCoroutine_Auto (Menu.CallScript (RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(App.SystemName, "/checkUnlocks.php?tag="), Settings.DeviceID), "&DeviceID="), Settings.DeviceID), HandleUnlocks, null));
	}

	public virtual  IEnumerator  ClaimPrizeHit ( bool VersionCheckBeSureToHandlePrizesInPrizeClaimed  ) 
	{
		WWWForm Form= new UnityEngine.WWWForm();
		Form.AddField ("DeviceID", Settings.DeviceID);
		Form.AddField ("Time", (Random.Range(0f, 9999f) * -1).ToString());
		Form.AddField ("Advantage", Advantage);
		Form.AddField ("Checksum", (1).ToString());
		// Posts the claim form through GetWWWDbetween and waits for that coroutine to finish; the
		// result is handled elsewhere.
		yield return StartCoroutine(GetWWWDbetween(RuntimeServices.op_Addition(App.SystemName, "/prize.php"), Form, ( 1.0f / 3.0f )));
	}

	public virtual  void  RequestFailed (  ) 
	{
	}

	/// <summary>
	/// The first field is parsed with int.Parse, which throws on non-numeric text. Only status 1
	/// grants the prize. It sets NextPrize and sets LastPrize, which PrizeCounter uses to count
	/// down.
	/// </summary>
	public virtual  void  DataLoaded ( string[] data  ) 
	{
		Menu.Hid ("Loading");
		int status= int.Parse(data[0]);
		if (status == 1)
		{
			SendMessage ("PrizeClaimed", FirstPrize);
			Saver.Set ("NextPrize", System.DateTime.Now.AddSeconds(TimeBetweenPrizes).ToString());
			Saver.Set ("LastPrize", System.DateTime.Now.ToString());
			if (NewUI == null) Popup (Loc.L("PR_Claimed"), Loc.L("PR_ComeBack"));
			Saver.Save ();
		}
	}
	
	/// <summary>
	/// A missing key logs an error and returns 0 rather than throwing.
	/// </summary>
	public static  float  Tune ( string Name  ) 
	{
		float result;
		if ( Tunes.ContainsKey(Name) )
		{
			result = Tunes[Name];
		}
		else
		{
			UnityEngine.Debug.LogError (RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tune key ", Name), " not present in Menus.Tunes dictionary"));
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// A missing key logs an error and returns an empty string.
	/// </summary>
	public static  string  TuneString ( string Name  ) 
	{
		string result;
		if ( TunesStrings.ContainsKey(Name) )
		{
			result = TunesStrings[Name];
		}
		else
		{
			UnityEngine.Debug.LogError (RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tune key ", Name), " not present in Menus.TunesStrings dictionary"));
			result = "";
		}
		return result;
	}
	
	/// <summary>
	/// TuningVariableIsString runs parallel to TunesList, one entry per call, and tells
	/// HandleUnlocks how to parse each server value. A saved value replaces the default only when
	/// one already exists and tunes have been refreshed before.
	/// </summary>
	public static  void  TuneAdd ( string SaverVar , float Var  ) 
	{
		if ( RuntimeServices.EqualityOperator(TuningVariableIsString, null) )
		{
			TuningVariableIsString = new List<bool>();
		}
		TuningVariableIsString.Add (false);
		ReceivedTuneVariable = true;
		if ( Saver.Get(SaverVar) == "" || !RefreshedTunes )
		{
			Saver.SetFloat (SaverVar, Var);
			Tunes[SaverVar] = Var;
		}
		else
		{
			Tunes[SaverVar] = Saver.GetFloat(SaverVar);
		}
		TunesList.Add (SaverVar);
	}

	/// <summary>
	/// String version of TuneAdd, with the same ordering and save rules; it marks its slot as a
	/// string.
	/// </summary>
	public static  void  TuneAdd ( string SaverVar , string Var  ) 
	{
		if ( RuntimeServices.EqualityOperator(TuningVariableIsString, null) )
		{
			TuningVariableIsString = new List<bool>();
		}
		TuningVariableIsString.Add (true);
		ReceivedTuneVariable = true;
		if ( Saver.Get(SaverVar) == "" || !RefreshedTunes )
		{
			Saver.Set (SaverVar, Var);
			TunesStrings[SaverVar] = Var;
		}
		else
		{
			TunesStrings[SaverVar] = Saver.Get(SaverVar);
		}
		TunesList.Add (SaverVar);
	}

	/// <summary>
	/// The reply is split into fields with the status in data[0]. Replies with fewer than two
	/// fields, or a status that does not parse, are ignored.
	/// </summary>
	public static  void  HandleUnlocks ( string[] data  ) 
	{
		int length= data.Length;
		if (length < 2) return;
		int status;
		try
		{
			status = UnityScript.Lang.UnityBuiltins.parseInt(data[0]);
		}
		catch ( System.Exception )
		{
			return ;
		}
		// For statuses ±1..3, data[1] must be exactly six characters and data[2] must be present
		// before anything is saved.
		if (Mathf.Abs(status) == 1 || Mathf.Abs(status) == 2 || Mathf.Abs(status) == 3)
		{
			if ((length < 3 || UnityScript.Lang.Extensions.get_length(data[1]) != 6)) return;
			Saver.Set ("code", data[1]);
			Saver.Set ("Secret", data[2]);
			int extraFields= 0;
			if (Mathf.Abs(status) == 2 || Mathf.Abs(status) == 3)
			{
				// Status 2 puts a friend count in data[3]. It becomes a 0..100 popularity: 5
				// friends give round(5/13*100) = 38. Status 3 puts server seconds there instead.
				// Either way, tune values then start one field later.
				if (length >= 4)
				{
					extraFields = 1;
					if (Mathf.Abs(status) == 2)
					{
						int friends= UnityScript.Lang.UnityBuiltins.parseInt(data[3]);
						int popularity= (int)(Mathf.Clamp(Mathf.Round(friends / 13f * 100.0f), 0f, 100.0f));
						Saver.Set ("Popularity", popularity);
						Saver.Set ("NumberOfFriendsWhoEnteredYourCode", friends);
						Menu.SendMessage ("PopularityRetrieved", null, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						int seconds = 0;
						if (int.TryParse(data[3], out seconds)) Menu.StoreServerTime (seconds);
					}
				}
			}
			// Tune values are applied only when their count matches TunesList exactly. For
			// example, status 2 with 6 fields and 2 tunes gives 6-3-1 = 2, which are read from
			// data[4] and data[5] in TuneAdd order.
			if (length >= 4 + extraFields)
			{
				int tune = 0;
				if (length - 3 - extraFields == TunesList.Count)
				{
					for (int i= 3 + extraFields; i < length; i ++)
					{
						if (!TuningVariableIsString[tune])
						{
							float tuneValue= 0;
							// A numeric slot whose server text does not parse keeps its current
							// value, and an error is logged.
							if (float.TryParse(data[i], out tuneValue))
							{
								Tunes[TunesList[tune]] = tuneValue;
								Saver.SetFloat (TunesList[tune], tuneValue);
							}
							else
							{
								UnityEngine.Debug.LogError (RuntimeServices.op_Addition(RuntimeServices.op_Addition("Tuning variable named ", TunesList[tune]), " is a number according to Game.InitializeTune(), but the server variable couldn't be parsed"));
							}
						}
						else
						{
							TunesStrings[TunesList[tune]] = data[i];
							Saver.Set (TunesList[tune], data[i]);
						}
						tune ++;
					}
				}
				else if (ReceivedTuneVariable)
				{
					UnityEngine.Debug.LogError (RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Game.InitializeTune() defined ", TunesList.Count.ToString()), " tunes, but only only received "), (length - 3 - extraFields).ToString()), " from server"));
				}
			}
			else if (ReceivedTuneVariable)
			{
				UnityEngine.Debug.LogError ("Game.InitializeTune() defined tune variables, but we didn't receive any back from server");
			}
		}
		else
		{
			// Statuses 6 to 8 are only handled when positive. data[1] holds the amount. After any
			// of these, checkUnlocks is requested again.
			if (status >= 6 && status <= 8 && length > 1)
			{
				int amount = UnityScript.Lang.UnityBuiltins.parseInt(data[1]);
				if (status == 6)
				{
					Menu.SendMessage("AddCurrency", amount);
				}
				else if (status == 7)
				{
					Menu.SendMessage("AddGems", amount);
				}
				else if (status == 8 && amount == 1)
				{
					Saver.Set ("MadePurchase", true);
					Saver.Save ();
				}
				Menu.CheckUnlocks ();
			}
		}
	}

	public virtual  System.DateTime  ServerTime (  ) 
	{
		// Until StoreServerTime runs, this falls back to the device clock. After it, the result is
		// the stored server time plus the game time since storing: stored at Time.time 100 and
		// read at 160 gives 60 seconds later.
		return (ServerTimeSynced ? LastServerTime.AddSeconds(Time.time - ServerTimeReverifySubtraction + SupplementalServerSeconds) : System.DateTime.Now);
	}

	/// <summary>
	/// Waits up to 20 seconds of unscaled time, so a paused timeScale does not stall it. If the
	/// reply text is not an integer, seconds stays 0.
	/// </summary>
	public virtual  IEnumerator  SyncTime ( bool Paused  ) 
	{
		WWWForm Form= new UnityEngine.WWWForm();
		Form.AddField ("SystemName", App.SystemName);
		WWW Call= new UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://gameserver.example/System/", App.SystemName), "/gametime.php"), Form);
		float time= 20;
		while (time > 0) 
		{
			if (Call.isDone)
			{
				break;
			}
			time -= UnityEngine.Time.unscaledDeltaTime;
			yield return null;
		}
		if (Call.isDone && string.IsNullOrEmpty(Call.error) && Call.text != "")
		{
			int seconds = 0;
			int.TryParse(Call.text, out seconds);
			if ( Paused )
			{
				StoreServerTime (seconds);
			}
			else
			{
				// When not paused, int division of whole seconds by the divisor is subtracted and
				// 1 is added: Time.time 125 with divisor 60 gives seconds - 2 + 1.
				int divisor = (int)(App.AppFPS * App.AdnannFactor);
				seconds = (int)(seconds - Mathf.Round((int)(Time.time) / divisor) + 1.0f);
				StoreServerTime (seconds);
			}
		}
		Call.Dispose ();
	}

	/// <summary>
	/// The seconds are treated as a Unix timestamp. Time.time is recorded so that ServerTime can
	/// add the elapsed game time.
	/// </summary>
	public virtual  void  StoreServerTime ( int TheSeconds  ) 
	{
		System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		ServerTimeSynced = true;
		ServerTimeReverifySubtraction = (int)(Time.time);
		SupplementalServerSeconds = 0;
		LastServerTime = epoch.AddSeconds(TheSeconds);
	}

	/// <summary>
	/// Runs for the life of this component, updating once a second. It reads LastPrize from Saver
	/// each tick, so a claim shows on the next tick.
	/// </summary>
	public virtual  IEnumerator  PrizeCounter (  ) 
	{
		while (true)
		{
			yield return new UnityEngine.WaitForSeconds(1.0f);
			TimeSinceLastPrize = (float)System.DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds;
			if (StorePrizeText != null)
			{
				if (TimeSinceLastPrize <= TimeBetweenPrizes)
				{
					Color color= StorePrizeText.material.color;
					color.a = 0.5f;
					StorePrizeText.material.color = color;
					// For example, 3725 seconds left gives 1 hour, 2 minutes and 5 seconds. That
					// shows as "1:02:05" when the prize interval is over an hour, otherwise as
					// "02:05".
					TimeUntilNextPrize = TimeBetweenPrizes - TimeSinceLastPrize;
					int Hours= (int)(Mathf.Floor(TimeUntilNextPrize / 60 / 60));
					int Minutes= (int)(Mathf.Floor(TimeUntilNextPrize / 60 % 60));
					int Seconds= (int)(TimeUntilNextPrize % 60);
					string ExtraZeroSec= "";
					string ExtraZeroMin= "";
					if (Seconds < 10)
					{
						ExtraZeroSec = "0";
					}
					if (Minutes < 10)
					{
						ExtraZeroMin = "0";
					}
					if (TimeBetweenPrizes > 3600)
					{
						StorePrizeText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Hours.ToString(), ":"), ExtraZeroMin), Minutes.ToString()), ":"), ExtraZeroSec), Seconds.ToString());
					}
					else
					{
						StorePrizeText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ExtraZeroMin, Minutes.ToString()), ":"), ExtraZeroSec), Seconds.ToString());
					}
				}
				else
				{
					Color color= StorePrizeText.material.color;
					color.a = 1f;
					StorePrizeText.material.color = color;
					StorePrizeText.text = Loc.L("CLAIM");
				}
			}
		}
	}

	public virtual  void  EnteringFriendCode (  ) 
	{
		Menu.KeyboardEntry (Get("FriendCodeText").guiText, 6, KeyboardLetNum);
	}

	/// <summary>
	/// Codes are upper-cased and must be exactly six characters. The Add button is hidden until
	/// FriendCompleted or FriendError shows it again.
	/// </summary>
	public virtual  void  AddFriend (  ) 
	{
		GUIText friendBody= Get ("FriendEnterBoxBody").guiText;
		string text= Get("FriendCodeText").guiText.text.ToUpper();
		if ((text.Length != 6))
		{
			friendBody.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(Loc.L("LengthWarning_1"), " 6 "), Loc.L("LengthWarning_2"));
			return ;
		}
		friendBody.text = RuntimeServices.op_Addition(Loc.L("Adding"), "...");
		Get("FriendAdd").gameObject.SetActive (false);
		// vcode is built from the character codes and the device ID length. For "AAAAAA" the sum
		// is 390; with a 10-character ID the result is 36 + 393*395 + 1 = 155272.
		int sum = 0;
		for(int i = 0; i < 6; i++)
		{
			sum += text[i];
		}
		int vcode = (Settings.DeviceID.Length + 2) * 3 + (sum + 3) * (sum + 5) + 1;
		StartCoroutine_Auto (CallScript (RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(App.SystemName, "/friends.php?tag="), WWW.EscapeURL(Settings.DeviceID)), "&code="), text), "&vcode="), vcode), FriendCompleted, FriendError));
	}

	/// <summary>
	/// Replies 2 and 4 both show NoCode. Any reply other than 1 to 4 leaves the "Adding..." text in
	/// place, but the button always comes back.
	/// </summary>
	public virtual  void  FriendCompleted ( string[] Message  ) 
	{
		GUIText friendBody= Get ("FriendEnterBoxBody").guiText;
		string text= Message[0];
		if ( RuntimeServices.EqualityOperator(text, "1") )
		{
			friendBody.text = Loc.L("Added");
			// On success the friends score is raised, and the new saved count goes to AddFriends
			// before Saver is saved.
			Score ("friends");
			SendMessage ("AddFriends", Saver.GetInt("friends"), SendMessageOptions.DontRequireReceiver);
			Saver.Save ();
		}
		else
		{
			if ( RuntimeServices.EqualityOperator(text, "2") )
			{
				friendBody.text = Loc.L("NoCode");
			}
			else
			{
				if ( RuntimeServices.EqualityOperator(text, "3") )
				{
					friendBody.text = Loc.L("AlreadyFriends");
				}
				else
				{
					if ( RuntimeServices.EqualityOperator(text, "4") )
					{
						friendBody.text = Loc.L("NoCode");
					}
				}
			}
		}
		Get("FriendAdd").gameObject.SetActive (true);
	}

	public virtual  void  FriendError (  ) 
	{
		GUIText friendBody= Get ("FriendEnterBoxBody").guiText;
		friendBody.text = Loc.L("TryLater");
		Get("FriendAdd").gameObject.SetActive (true);
	}

	/// <summary>
	/// Dispatches button names from the legacy friends panel; it is ignored when NewUI exists.
	/// </summary>
	public virtual  void  FriendsWasPressed ( string Name  ) 
	{
		if (NewUI != null) return;
		if ( Name == "FriendCodeBox" )
		{
			EnteringFriendCode ();
		}
		else
		{
			if ( Name == "FriendAdd" )
			{
				AddFriend ();
			}
			else
			{
				if ( Name == "FriendEmailCode" )
				{
					string subject= Loc.L("FriendSubject");
					string body= RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Loc.L("FriendBody_1"), " "), App.Name), ": "), Saver.Get("code")), "\n\n" + Loc.L("FriendLast"));
					SendEmail (subject, body, true);
				}
			}
		}
	}

	/// <summary>
	/// Resets rematch state, then posts the player's mode, level and record to GameRetrieve.php.
	/// </summary>
	public virtual  IEnumerator  FindMatch ( int Mode  ) 
	{
		NextMode = Mode;
		IsFriendMatch = false;
		RematchData.Clear ();
		GenerateRandom ();
		LoadingExit (Loc.L("Finding match"));
		WWWForm Form= new UnityEngine.WWWForm();
		Form.AddField ("SystemName", App.MultiplayerName);
		Form.AddField ("DeviceID", Settings.DeviceID);
		Form.AddField ("GameMode", NextMode.ToString());
		Form.AddField ("OpponentDatabaseID", "0");
		Form.AddField ("Advantage", Advantage);
		Form.AddField ("Level", Level().ToString());
		Form.AddField ("Wins", Saver.GetInt("totalWins"));
		Form.AddField ("Losses", Saver.GetInt("totalLosses"));
		WWW Call= new UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://gameserver.example/System/", App.SystemName), "/GameRetrieve.php"), Form);
		float RandomWait= Random.Range(0.5f, 5f);
		bool Bailed= false;
		float Counter= 0;
		// The loop always waits at least RandomWait (0.5 to 5 seconds), even if the reply comes
		// sooner. It waits up to 20 seconds for an unfinished reply. Pressing EXIT sets Counter to
		// 999, which ends the loop at once.
		while (!Call.isDone && Counter < 20 || Counter < RandomWait) 
		{
			if ( RuntimeServices.EqualityOperator(SelectedButton, "EXIT") )
			{
				Bailed = true;
				Counter = 999f;
			}
			Counter += Time.deltaTime;
			yield return null;
		}
		Hid ("Loading");
		// An empty reply counts as failure. After the player bails, no failure popup is shown.
		if (Call.isDone && string.IsNullOrEmpty(Call.error) && !Bailed && Call.text != "")
		{
			StartMatch ( Call.text );
		}
		else
		{
			if (!Bailed)
			{
				if (!string.IsNullOrEmpty(Call.error)) UnityEngine.Debug.Log (Call.error);
				Popup ( Loc.L("MatchmakingFailed"), Loc.L("TryLater") );
			}
		}
		Call.Dispose ();
	}

	/// <summary>
	/// Builds up MatchAction by plain concatenation, with no separator added.
	/// </summary>
	public static  void  AppendMatchAction ( string TheData  ) 
	{
		MatchAction = RuntimeServices.op_Addition(MatchAction, TheData);
	}

	/// <summary>
	/// Drops the decimal when rounding to tenths equals rounding to a whole number: 2.96 becomes
	/// "3", while 2.44 becomes "2.4".
	/// </summary>
	public static  string  RoundToTenths ( float Value  ) 
	{
		string text= (Mathf.Round(Value * 10) / 10).ToString("F1");
		if ( Mathf.Round(Value * 10) / 10 == Mathf.Round(Value) )
		{
			text = Mathf.Round(Value).ToString("F0");
		}
		return text;
	}

	/// <summary>
	/// Waits 2 seconds and posts once. While a request is unfinished, each loop waits a delay
	/// scaled by the AI speed factors and the pieces remaining, throttles the opponent, then
	/// replaces the request with a GET carrying the current action counts. The loop ends once a
	/// request finishes before the next check.
	/// </summary>
	public virtual  IEnumerator  ReportYourSimData (  ) 
	{
		yield return new UnityEngine.WaitForSeconds(2);
		WWWForm Form= new UnityEngine.WWWForm();
		Form.AddField ("SystemName", App.MultiplayerName);
		Form.AddField ("DeviceID", Settings.DeviceID);
		Form.AddField ("GameMode", NextMode.ToString());
		Form.AddField ("Advantage", Advantage);
		Form.AddField ("Level", Level().ToString());
		Form.AddField ("Wins", Saver.GetInt("totalWins"));
		Form.AddField ("Losses", Saver.GetInt("totalLosses"));
		Form.AddField ("Action", App.IawAction);
		Form.AddField ("ActionPerPiece", App.IawActionPerPiece);
		float PiecesRemaining= kModuloModVariableConstant;
		if ( App.IsSurvival )
		{
			PiecesRemaining = App.OpponentStackHeight;
		}
		WWW Call= new UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://gameserver.example/System/", App.SystemName), "/GameReport.php"), Form);
		while (!Call.isDone) 
		{
			yield return new UnityEngine.WaitForSeconds((Random.Range(0f, kSongConstant) + kMultiplayerActionFrequency) / (App.AIPieceSpeed * App.AIMissPieceSpeedFactor) * PiecesRemaining);
			App.RegulateOpponentWPM ();
			Call.Dispose ();
			Call = new UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://gameserver.example/System/", App.SystemName), "/GameReport.php?Action="), App.IawAction), "&ActionPerPiece="), App.IawActionPerPiece), "&OpponentActions="), PlayedActions), "&OpponentLayersCleared="), PlayedLayersCleared), "&Checksum="), (App.AIWpm * 11).ToString()));
		}
		Call.Dispose ();
	}

	/// <summary>
	/// Segments are split on ",,,,". Segment 0 holds comma fields: mode, opponent database ID, name
	/// and seed. The name is read only when GameMode is 0.
	/// </summary>
	public virtual  void  StartMatch ( string Message  ) 
	{
		UnityScript.Lang.Array parts= System.Text.RegularExpressions.Regex.Split(Message, ",,,,");
		UnityScript.Lang.Array fields= parts[0].ToString().Split(new char[]
		{
			","[0]
		});
		int mode= int.Parse(fields[0].ToString());
		OpponentDatabaseID = int.Parse(fields[1].ToString());
		if (GameMode == 0)
		{
			OpponentName = WWW.UnEscapeURL(fields[2].ToString());
		}
		int seed= int.Parse(fields[3].ToString());
		// A third segment holds recorded opponent actions, so the match replays them and takes the
		// server's mode and seed.
		if (parts.length > 2)
		{
			IsSim = true;
			MatchActionOpp = parts[2].ToString();
			NextMode = mode;
			RandomSeed = seed * -1;
		}
		else
		{
			// With a live opponent, both sides pick the higher mode, clamped to at least
			// MinimumModeForMultiplayerSync. The seed with the larger magnitude is kept, stored
			// negated. RetainRandomSeed is restarted so its 10-second window begins again.
			IsSim = false;
			NextMode = (int)(Mathf.Clamp(NextMode, MinimumModeForMultiplayerSync, 999f));
			if (Mathf.Clamp(mode, MinimumModeForMultiplayerSync, 999) > NextMode)
			{
				NextMode = (int)(Mathf.Clamp(mode, MinimumModeForMultiplayerSync, 999f));
			}
			if (Mathf.Abs(seed) > Mathf.Abs(RandomSeed))
			{
				RandomSeed = seed * -1;
			}
			StopCoroutine ("RetainRandomSeed");
			StartCoroutine ("RetainRandomSeed");
		}
		// Segment 1 is split on ",,," into the opponent prefix, which is sent before BeginGame.
		UnityScript.Lang.Array prefix= System.Text.RegularExpressions.Regex.Split(parts[1].ToString(), ",,,");
		SendMessage ("MatchPrefixOpponent", prefix);
		SendMessage ("BeginGame", NextMode);
		FoundOpponent = true;
	}

	/// <summary>
	/// RetainingRandomSeed stays true for 10 seconds after each StartMatch with a live opponent.
	/// </summary>
	public virtual  IEnumerator  RetainRandomSeed (  ) 
	{
		RetainingRandomSeed = true;
		yield return new UnityEngine.WaitForSeconds(10);
		RetainingRandomSeed = false;
	}

	public virtual  void  OnApplicationPause ( bool pause  ) 
	{
		StartCoroutine_Auto (SyncTime (pause));
	}

	/// <summary>
	/// Losing focus while FoundOpponent is set is treated as leaving the match, and the time is
	/// saved as LastPauseBoost.
	/// </summary>
	public virtual  void  OnApplicationFocus ( bool GainedFocus  ) 
	{
		if (!GainedFocus)
		{
			if (FoundOpponent) MultiplayerYouDisconnectedMidMatch ();
			Saver.Set ("LastPauseBoost", System.DateTime.Now.ToString());
		}
		else
		{
			ResumeAd ();
		}
	}

	/// <summary>
	/// A loss is recorded only if the game had not already ended. In every case the Game
	/// component's coroutines stop and game 0 loads.
	/// </summary>
	public virtual  void  MultiplayerYouDisconnectedMidMatch (  ) 
	{
		if (!GameEnded)
		{
			Saver.Set ("totalLosses", Saver.GetInt("totalLosses") + 1);
			Popup (Loc.L("Disconnected"), Loc.L("YouDisconnected"));
			SendMessage ("YouDisconnected", null, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (Settings.Language != "English") Popup (Loc.L("Disconnected"), Loc.L("YouDisconnected")); else Popup (Loc.L("Disconnected"), "The connection to your opponent has been interrupted");
		}
		if (!IsSim) Menu.GameCenterYouDisconnected ();
		((Game) GetComponent(typeof(Game))).StopAllCoroutines();
		StartCoroutine_Auto (Menu.LoadGame(0));
	}

	/// <summary>
	/// Rounds to the given number of decimal places and drops a leading zero. With 1 place, 0.42
	/// becomes ".4" and 1.23 becomes "1.2". If the value has no further precision at twice the
	/// places, one fewer place is shown.
	/// </summary>
	public virtual  string  MultiplayerTrimValue ( float Variable , int SpotsAfterDecimal  ) 
	{
		float factor = Mathf.Pow(10, SpotsAfterDecimal);
		float finerFactor = Mathf.Pow(100, SpotsAfterDecimal);
		string text = (Mathf.Round(Variable * factor) / factor).ToString(RuntimeServices.op_Addition("F", SpotsAfterDecimal.ToString()));
		if (SpotsAfterDecimal != 0)
		{
			if (Mathf.Round(Variable * factor) / factor == Mathf.Round(Variable * finerFactor) / finerFactor) text = (Variable.ToString(RuntimeServices.op_Addition("F", (SpotsAfterDecimal - 1).ToString()))); 
			if (text.Substring(0, 1) == "0") text = text.Substring(1, text.Length - 1); 
		}
		return text;
	}


	/// <summary>
	/// Caches the new-UI game-over text and buttons; each one is assigned only if its child exists.
	/// </summary>
	public virtual  void  InitializeRematch (  ) 
	{
		if (NewUI != null && MenuParentExists("GameOver"))
		{
			GameOverMenu = (NewUI.transform.Find("GameOver")).gameObject;
			if (GameOverMenu.transform.Find("GameOverSpeechBubble/GameOverSpeech") != null) GameOverSpeech = (Text)(((GameOverMenu.transform.Find("GameOverSpeechBubble/GameOverSpeech")).gameObject.GetComponent(typeof(Text))));
			if (GameOverMenu.transform.Find("GameOverRematch") != null) GameOverRematch = (Button)(((GameOverMenu.transform.Find("GameOverRematch")).gameObject.GetComponent(typeof(Button))));
			if (GameOverMenu.transform.Find("GameOverQuit") != null) GameOverQuit = (Button)(((GameOverMenu.transform.Find("GameOverQuit")).gameObject.GetComponent(typeof(Button))));
		}
	}

	public virtual  void  RematchReset (  ) 
	{
		if (NewUI != null && GameOverSpeech != null && GameOverRematch != null)
		{
			GameOverSpeech.text = "...";
			GameOverRematch.interactable = true;
		}
	}

	/// <summary>
	/// Call is created only for a replayed opponent with no cached rematch data, which is the one
	/// branch that later waits on it.
	/// </summary>
	public virtual  IEnumerator  RematchProcessBegan (  ) 
	{
		UnityEngine.WWW Call = default(UnityEngine.WWW);
		RematchResponse = 0;
		WaitingForRematch = false;
		if (IsSim && RematchData.length == 0)
		{
			WWWForm Form= new UnityEngine.WWWForm();
			Form.AddField ("SystemName", App.MultiplayerName);
			Form.AddField ("DeviceID", Settings.DeviceID);
			Form.AddField ("GameMode", NextMode.ToString());
			Form.AddField ("OpponentDatabaseID", OpponentDatabaseID);
			Form.AddField ("Advantage", Advantage);
			Form.AddField ("Level", Level().ToString());
			Form.AddField ("Wins", Saver.GetInt("totalWins"));
			Form.AddField ("Losses", Saver.GetInt("totalLosses"));
			Call = new UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://gameserver.example/System/", App.SystemName), "/GameRetrieve.php"), Form);
		}
		float Counter= 0;
		float RandomWait= Random.Range(0.5f, 10f);
		float RandomQuitWait= Random.Range(6f, 25f);
		float WillRematch= Random.Range(0f, 1f);
		if (IsSim)
		{
			// After 0.5 to 10 seconds, the rematch is refused when WillRematch is below 0.2, about
			// a one-in-five chance.
			while ( Counter < RandomWait )
			{
				Counter += Time.deltaTime;
				yield return null;
			}
			if (WillRematch < 0.2f)
			{
				if (Call != null) Call.Dispose ();
				SendMessage ("RematchDeniedByOpponent", null, SendMessageOptions.DontRequireReceiver);
				yield break;
			}
			string CurrentData;
			// Each GameRetrieve reply is split on eight commas into queued rematches. Later
			// rematches use up the queue before a new request is made.
			if (RematchData.length > 0)
			{
				CurrentData = RematchData[0].ToString();
				RematchData.RemoveAt (0);
				StartCoroutine_Auto (RematchRequestedByOpponent(CurrentData));
			}
			else
			{
				while (!Call.isDone) yield return null;
				if (string.IsNullOrEmpty(Call.error))
				{
					if (Call.text == "") SendMessage ("RematchDeniedByOpponent", null, SendMessageOptions.DontRequireReceiver); else
					{
						RematchData = new UnityScript.Lang.Array();
						RematchData = Regex.Split(Call.text, ",,,,,,,,");
						CurrentData = RematchData[0].ToString();
						RematchData.RemoveAt (0);
						StartCoroutine_Auto (RematchRequestedByOpponent(CurrentData));
					}
				} else SendMessage ("RematchDeniedByOpponent", null, SendMessageOptions.DontRequireReceiver);
				Call.Dispose ();
			}
			// After 6 to 25 more seconds, a denial is sent. It sets RematchResponse to -1, so a
			// RematchRequestedByOpponent still waiting will not start the match.
			Counter = 0;
			while (Counter < RandomQuitWait) 
			{
				Counter += Time.deltaTime;
				yield return null;
			}
			if (IsSim) SendMessage ("RematchDeniedByOpponent", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Waits until WaitingForRematch becomes true, then starts the match only if no denial has
	/// changed RematchResponse in the meantime.
	/// </summary>
	public virtual  IEnumerator  RematchRequestedByOpponent ( string Message  ) 
	{
		RematchResponse = 1;
		if (NewUI != null) GameOverSpeech.text = Loc.L("GO_PlayAgain");
		else Get("GameOverSpeech").guiText.text = Loc.L("GO_PlayAgain");
		while (!WaitingForRematch)
		{
			yield return null;
		}
		if (RematchResponse == 1) RematchStart ( Message );
	}

	public virtual  void  RematchDeniedByOpponent (  ) 
	{
		IsRematch = false;
		RematchResponse = -1;
		if (NewUI != null)
		{
			GameOverSpeech.text = Loc.L("GO_GiveUp");
			GameOverRematch.interactable = false;
		}
		else
		{
			Get("GameOverSpeech").guiText.text = Loc.L("GO_GiveUp");
			Get("GameOverRematch").guiTexture.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
			if (Get("GameOverRematchText") != null) Get("GameOverRematchText").guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
		}
	}

	/// <summary>
	/// A replayed opponent with data goes through StartMatch; otherwise the Game Center path is
	/// used with an empty message.
	/// </summary>
	public virtual  void  RematchStart ( string Message  ) 
	{
		HidRec ("GameOver");
		IsRematch = true;
		if (IsSim && Message != "") StartMatch ( Message ); else StartCoroutine_Auto (GameCenterMatchmakerFoundMatch(""));
	}

	/// <summary>
	/// Waits one frame before greying out the rematch button.
	/// </summary>
	public virtual  IEnumerator  RematchHideButton (  ) 
	{
		yield return null;
		if (NewUI != null) GameOverRematch.interactable = false; else
		{
			Get("GameOverRematch").guiTexture.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
			if (Get("GameOverRematchText") != null) Get("GameOverRematchText").guiText.material.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
		}
	}
}
