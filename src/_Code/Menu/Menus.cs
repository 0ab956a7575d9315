/*
 * Keeps the state that menus and matches share in statics (names, mode, seed, tutorial gate,
 * game-over flag) and runs the GUITexture and GUIText interface. Awake publishes the instance as
 * Menus.Menu; Start gathers the GUI root's menus, textures and texts, hides every menu, loads the
 * player name and starts gamepad navigation. Touches reach buttons through CheckButtons, ButtonAt
 * and ButtonPressed, which applies the tutorial gate and sends ButtonWasPressed to every component
 * on this object. LoadGame fades to half black, resets the per-match statics and restarts Game's
 * RunMatch; the other members wrap popups, loading screens, keyboard entry, server calls,
 * leaderboards, the store, rewarded videos and sharing.
 */
#pragma warning disable 0108
using UnityEngine;
using System.Collections;

public partial class Menus : MonoBehaviour {

	public static string             PlayerName;
	public static string             OpponentName;
	public static bool               IsLeft;
	/// <summary>
	/// Set for simulated matches, for which RunGame starts SimMatch; LoadGame clears it for
	/// practice modes.
	/// </summary>
	public static bool               IsSim;
	public static int                GameMode;
	/// <summary>
	/// While true, ButtonPressed lets through only the button named by TutorialAllow and counts
	/// each such press in TutorialState, the value Game's tutorial coroutines wait on.
	/// </summary>
	public static bool               IsTutorial;
	public static int                TutorialState;
	public static bool               RequestFromUI;
	public static bool               CanSwipeMenu    = true;
	public static float              MenuDiv         = 0.375f;
	public static string             TutorialAllow;
	public static float              RandomSeed;
	/// <summary>
	/// Set by Game.GameOver and cleared by LoadGame; Game.Tutorial2 waits for it.
	/// </summary>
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
	/// <summary>
	/// This component, set in Awake.
	/// </summary>
	public static Menus              Menu;
	public static bool               MenusCreated;
	/// <summary>
	/// True only until the first LoadGame, which then skips its fade to black.
	/// </summary>
	public static bool               Startup                           = true;
	public static bool               ConsumedCurrency;
	public static IAP                iap;
	private static GameObject        FBIcon;
	private static Vector3           LastMouse;
	private static bool              Processed;
	public static bool 				 CSProcessed;
	private static Rect              Rnect;
	private static float             TouchVelocity;
	/// <summary>
	/// The Game on the same object, found in Start.
	/// </summary>
	public static Game               Game_;

	// A colour that a GUIText name can ask for ("Title 0,1,Gold"), and that the scripts read by index.
	[System.Serializable]
	public class NamedColor {
		public string Name;
		public Color Col;

		public NamedColor(string Name, Color Col) {
			this.Name = Name;
			this.Col = Col;
		}
	}

	/// <summary>
	/// The mode played before the current one, kept by LoadGame.
	/// </summary>
	public static int                LastMode;
	public static bool               FirstOpen       = true;
	public static bool               FirstPrize;
	public static float              TimeSinceLastPrize;
	public static float              TimeUntilNextPrize;
	public static string             FlurryStats     = "";
	public static string             PopupInstance   = "";
	public static string             SelectedButton  = "";
	/// <summary>
	/// Replaced from Input.touches on each CheckButtons.
	/// </summary>
	public static Touch[]            Touches         = new Touch[0];
	internal static GameObject       NewUI;          // stays null: the game uses the old GUI

	internal GameObject              GUI;            // the GUI root; its direct children are the menus
	/// <summary>
	/// Direct children of the GUI root in sibling order, inactive ones included; MenuObject and
	/// MenuParentExists search these first.
	/// </summary>
	public GameObject[]              Parents         = new GameObject[0];
	/// <summary>
	/// Filled in Start and then copied into the typed GUITextures and GUITexts arrays.
	/// </summary>
	public UnityScript.Lang.Array    GUITexturesArray = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array    GUITextsArray   = new UnityScript.Lang.Array();
	public GUITexture[]              GUITextures     = new GUITexture[0];
	public GUIText[]                 GUITexts        = new GUIText[0];
	/// <summary>
	/// True only during Start's pass over the texts.
	/// </summary>
	public bool                      FirstMenuInitialization = true;
	public UnityScript.Lang.Array    OriginalTextPositions = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array    OriginalTextSizes = new UnityScript.Lang.Array();
	public int                       OriginalTextIndex;
	public GUITexture                FadeTexture;
	/// <summary>
	/// 24 * 60 * 60 = 86400 seconds, one day.
	/// </summary>
	public float                     TimeBetweenPrizes = 24 * 60 * 60;
	internal GUIText                 StorePrizeText; // InitializePrizes finds it ("StorePrizeTimer")
	public int                       PlayNameMaxLength = 12;
	public string                    kExperienceKey  = "Experience";
	public int                       kFactor         = 1;
	public int                       kMaxLevel       = 33;
	public int                       ExperienceFunction = 0;
	private TouchScreenKeyboard      Keyboard;
	/// <summary>
	/// Scripts read this by index (GameOver uses 3, 7, 13 and 14), so an entry added anywhere but
	/// the end shifts the colours they get.
	/// </summary>
	public NamedColor[]              Colors          = new NamedColor[] {
		new NamedColor("White",    new Color(1f, 1f, 1f, 1f)),
		new NamedColor("Black",    new Color(0f, 0f, 0f, 1f)),
		new NamedColor("Gray",     new Color(0.5f, 0.5f, 0.5f, 1f)),
		new NamedColor("Green",    new Color(0.35f, 1f, 0.3f, 1f)),      // victory
		new NamedColor("Yellow",   new Color(1f, 0.95f, 0.3f, 1f)),
		new NamedColor("Orange",   new Color(1f, 0.6f, 0.15f, 1f)),
		new NamedColor("Blue",     new Color(0.3f, 0.6f, 1f, 1f)),
		new NamedColor("Gold",     new Color(1f, 0.8f, 0.08f, 1f)),      // rematch
		new NamedColor("Cyan",     new Color(0.3f, 1f, 1f, 1f)),
		new NamedColor("Purple",   new Color(0.7f, 0.35f, 1f, 1f)),
		new NamedColor("Pink",     new Color(1f, 0.45f, 0.75f, 1f)),
		new NamedColor("Brown",    new Color(0.6f, 0.4f, 0.2f, 1f)),
		new NamedColor("DarkGray", new Color(0.25f, 0.25f, 0.25f, 1f)),
		new NamedColor("Red",      new Color(1f, 0.25f, 0.2f, 1f)),      // defeat
		new NamedColor("Silver",   new Color(0.85f, 0.85f, 0.85f, 1f))   // draw, neutral
	};

	/// <summary>
	/// Unity runs every Awake before any Start, so Menus.Menu is already set when other components
	/// start.
	/// </summary>
	public virtual void Awake() {
		Menu = this;
	}

	// Start runs before Game.Start (Game is added after Menus), which loads the main menu.
	public virtual void Start() {
		Game_ = (Game)GetComponent(typeof(Game));
		// GameObject.Find returns only active objects, so the GUI root has to be active at this
		// point.
		GUI = GameObject.Find("GUI");
		Parents = new GameObject[GUI.transform.childCount];
		int i = 0;
		// Enumerating a transform visits only its direct children, inactive ones included, in
		// sibling order.
		foreach (Transform Child in GUI.transform) {
			Parents[i] = Child.gameObject;
			i++;
		}

		SetupVR();
		GUITexturesArray = new UnityScript.Lang.Array();
		// Without includeInactive this lists only textures on active objects, so a button joins
		// GUITextures, and the gamepad's Buttons, only if it is active now.
		foreach (GUITexture Texture in GUI.GetComponentsInChildren(typeof(GUITexture))) {
			GUITexturesArray.Add(Texture);
			VRCreateGUI(Texture.gameObject, true, Texture.name == "LoadingDark" || Texture.name == "EXIT");
		}
		GUITextsArray = new UnityScript.Lang.Array();
		FirstMenuInitialization = true;
		foreach (GUIText Text in GUI.GetComponentsInChildren(typeof(GUIText))) {
			if (Anchored(Text.transform)) ResizeText(Text); // ResizeText adds it to GUITextsArray
			else GUITextsArray.Add(Text);
		}
		FirstMenuInitialization = false;
		GUITextures = new GUITexture[GUITexturesArray.length];
		for (i = 0; i < GUITextures.Length; i++) GUITextures[i] = (GUITexture)GUITexturesArray[i];
		GUITexts = new GUIText[GUITextsArray.length];
		for (i = 0; i < GUITexts.Length; i++) GUITexts[i] = (GUIText)GUITextsArray[i];
		VRSetupMenus();
		VRSetupFade();

		// The fade starts clear and off, and RestartMenus then hides every menu before anything is
		// shown.
		FadeTexture.color = new Color(0f, 0f, 0f, 0f);
		FadeTexture.enabled = false;
		RestartMenus();

		// Saver.Get gives "" when no name has been saved yet.
		PlayerName = Saver.Get("PlayerName");
		InitializePrizes();
		StartCoroutine_Auto(new ControllerGenerator(this).GetEnumerator());	// gamepad navigation (ends at once with no joystick)
	}

	// ResizeText reads the screen anchor ("Name h,v") from the text's name or a parent's; a text without one keeps its place.
	public virtual bool Anchored(Transform Target) {
		// Walks from the text up to, but not including, the GUI root: "Title 0,1,Gold" has a
		// second word with a comma and counts; "Score Big" does not, nor does a name with no
		// space.
		while (Target != null && Target.gameObject != GUI) {
			string[] Parts = Target.name.Split(' ');
			if (Parts.Length > 1 && Parts[1].Split(',').Length > 1) return true;
			Target = Target.parent;
		}
		return false;
	}

	// The GUI object of that name (its name, or its name before the anchor).
	public virtual GameObject MenuObject(string Name) {
		// Top-level menus are searched first, then every object under GUI with inactive ones
		// included, then any active object in the scene; the result is null when nothing matches,
		// and Sho, Hid and Get dereference it.
		for (int i = 0; i < Parents.Length; i++) {
			if (Parents[i] != null && NameIs(Parents[i].name, Name)) return Parents[i];
		}
		GameObject Target = FindUnderGUI(Name);
		if (Target == null) Target = GameObject.Find(Name);
		return Target;
	}

	public virtual GameObject FindUnderGUI(string Name) {
		foreach (Transform Target in GUI.GetComponentsInChildren(typeof(Transform), true)) {
			if (Target.gameObject != GUI && NameIs(Target.name, Name)) return Target.gameObject;
		}
		return null;
	}

	public static bool NameIs(string ObjectName, string Name) {
		// "Title" matches "Title" and "Title 0,1" but not "Titles", so an anchor after the space
		// never changes which name is meant.
		return ObjectName == Name || ObjectName.StartsWith(Name + " ");
	}

	// The GUI element of that name: its GUITexture, else its GUIText.
	public virtual GUIElement Get(string Name) {
		GameObject Target = MenuObject(Name);
		// A texture wins over a text on the same object.
		Component[] Found = Target.GetComponents(typeof(GUITexture));
		if (Found.Length > 0) return (GUIElement)Found[0];
		Found = Target.GetComponents(typeof(GUIText));
		if (Found.Length > 0) return (GUIElement)Found[0];
		return Target.guiTexture;
	}

	public virtual void Sho(string Name) {
		MenuObject(Name).SetActive(true);
	}

	public virtual void Hid(string Name) {
		MenuObject(Name).SetActive(false);
	}

	// Hides the menu and every menu whose name goes on from it ("GameOver", "GameOverXP"...).
	public virtual void HidRec(string Name) {
		// The named object is hidden even when nested, but the prefix pass only covers top-level
		// menus.
		Hid(Name);
		foreach (Transform Child in GUI.transform) {
			if (Child.name.StartsWith(Name)) Child.gameObject.SetActive(false);
		}
	}

	// Hides every menu.
	public virtual void RestartMenus() {
		foreach (Transform Child in GUI.transform) {
			Child.gameObject.SetActive(false);
		}
	}

	public virtual bool MenuParentExists(string Name) {
		for (int i = 0; i < Parents.Length; i++) {
			if (Parents[i] != null && NameIs(Parents[i].name, Name)) return true;
		}
		return false;
	}

	public virtual bool Begins(string Prefix) {
		return SelectedButton.StartsWith(Prefix);
	}

	// The number that ends the pressed button's name ("WeaponsUpgrade2" gives 2).
	public virtual int Trim() {
		// Scans back over the trailing digits: "Slot12" gives 12 and "Upgrade" gives 0.
		int Start = SelectedButton.Length;
		while (Start > 0 && char.IsDigit(SelectedButton[Start - 1])) Start--;
		if (Start == SelectedButton.Length) return 0;
		return int.Parse(SelectedButton.Substring(Start));
	}

	public virtual bool Began(Touch Target) {
		return Target.phase == TouchPhase.Began;
	}

	public virtual bool Moved(Touch Target) {
		return Target.phase == TouchPhase.Moved;
	}

	// Called by Game.Update every frame: a touch that begins on a button presses it; one while the stat help
	// is shown only closes the help.
	public virtual void CheckButtons() {
		Touches = Input.touches;
		for (int i = 0; i < Touches.Length; i++) {
			// Only touches that begin this frame press anything; a finger that is held or moving
			// does nothing.
			if (!Began(Touches[i])) continue;
			// While StatHelp is open a touch only closes it and presses nothing.
			if (MenuObject("StatHelp").activeInHierarchy) {
				Hid("StatHelp");
				continue;
			}
			GUITexture Button = ButtonAt(Touches[i].position);
			// Only the name up to its first space is sent, so "PlayPractice 0,1" arrives as
			// "PlayPractice", the form that TutorialAllow and the handlers compare against.
			if (Button != null) ButtonPressed(Button.name.Split(' ')[0]);
		}
	}

	// The active, enabled button under the point (the one whose centre is nearest); while a popup, the
	// loading screen or the name entry is up only its buttons answer, and none while the screen fades.
	public virtual GUITexture ButtonAt(Vector2 Point) {
		// No button answers while the screen is fading.
		if (FadeTexture.enabled && FadeTexture.gameObject.activeInHierarchy) return null;
		GameObject Modal = null;
		// Popup outranks Loading, which outranks Login; only the highest one shown limits the
		// search.
		if (MenuObject("Popup").activeInHierarchy) Modal = MenuObject("Popup");
		else if (MenuObject("Loading").activeInHierarchy) Modal = MenuObject("Loading");
		else if (MenuObject("Login").activeInHierarchy) Modal = MenuObject("Login");
		GameObject Root = Modal != null ? Modal : GUI;
		GUITexture Nearest = null;
		float NearestDistance = 0;
		Vector3 Position = new Vector3(Point.x, Point.y, 0);
		foreach (GUITexture Button in Root.GetComponentsInChildren(typeof(GUITexture))) {
			if (Button == FadeTexture || !Button.enabled || !Button.gameObject.activeInHierarchy || !Button.HitTest(Position)) continue;
			Rect Area = Button.GetScreenRect();
			// Squared distance from the touch to the rect's centre: where buttons overlap, the one
			// centred nearest the touch gets it.
			float Distance = new Vector2(Area.x + Area.width / 2 - Point.x, Area.y + Area.height / 2 - Point.y).sqrMagnitude;
			if (Nearest == null || Distance < NearestDistance) {
				Nearest = Button;
				NearestDistance = Distance;
			}
		}
		return Nearest;
	}

	public virtual void ButtonPressed(string Name) {
		// In a tutorial every other name is dropped before any state changes, and the allowed one
		// moves TutorialState on by 1.
		if (IsTutorial) {
			if (Name != TutorialAllow) return;
			TutorialState++;
		}
		SelectedButton = Name;
		// A button whose name starts with "Popup" closes the popup before the handlers run, so
		// they see PopupInstance with the popup already hidden.
		if (Begins("Popup")) Hid("Popup");
		if (Name == "GameOverRematch") WaitingForRematch = true;
		if (Begins("Login")) LoginWasPressed(Name);
		else if (Begins("Friend")) FriendsWasPressed(Name);
		// SendMessage calls ButtonWasPressed on every component of this object, this one's board
		// handler included; a missing receiver is not an error.
		SendMessage("ButtonWasPressed", Name, SendMessageOptions.DontRequireReceiver);
	}

	// The only start of a match (Mode 0: the main menu; below 0: practice; above 0: against an opponent).
	public virtual IEnumerator LoadGame(int Mode) {
		// Fades to half black at 2.5 alpha per second, about 0.2 s; the first call after launch
		// skips the fade.
		if (!Startup) {
			FadeTexture.gameObject.SetActive(true);
			FadeTexture.enabled = true;
			float Alpha = 0;
			while (Alpha < 0.5f) {
				Alpha = Mathf.Clamp(Alpha + Time.deltaTime * 2.5f, 0, 0.5f);
				FadeTexture.color = new Color(0f, 0f, 0f, Alpha);
				yield return null;
			}
		}
		Startup = false;
		LastMode = GameMode;
		GameMode = Mode;
		GameEnded = false;
		// The previous match's action text and last pressed button are cleared so they do not
		// carry into the new mode.
		MatchAction = string.Empty;
		SelectedButton = string.Empty;
		if (Mode < 0) {
			IsSim = false;
			OpponentName = string.Empty;	// practice: no opponent
		}
		// Going back to the main menu forgets any opponent that was found.
		if (Mode == 0) FoundOpponent = false;
		RestartMenus();
		Game Owner = (Game)GetComponent(typeof(Game));
		Owner.StopAllCoroutines();	// the previous match's routines (this one may be among them: it starts nothing after)
		// RunMatch is started on Game, so the next LoadGame's StopAllCoroutines ends it.
		Owner.StartCoroutine(Owner.RunMatch(Mode));
		// Fade runs on Menus, so Game's StopAllCoroutines cannot cut it short.
		StartCoroutine(Fade(0.25f));
	}

	/// <summary>
	/// Moves the volume from its current level to Volume over Seconds and ends exactly on Volume;
	/// with Seconds 0 it jumps there at once. Game.MoveUFO uses it to bring the UFO sound from 0 to
	/// 0.4 over 1 s.
	/// </summary>
	public virtual IEnumerator FadeAudio(AudioSource Source, float Volume, float Seconds) {
		float From = Source.volume;
		float Counter = 0;
		while (Counter < Seconds) {
			Counter += Time.deltaTime;
			Source.volume = Mathf.Lerp(From, Volume, Counter / Seconds);
			yield return null;
		}
		Source.volume = Volume;
	}

	// The screen comes back from black.
	public virtual IEnumerator Fade(float Seconds) {
		FadeTexture.gameObject.SetActive(true);
		FadeTexture.enabled = true;
		// Starts from the half black that LoadGame fades to and loses 0.5 / Seconds alpha per
		// second, so Fade(0.25) clears in 0.25 s.
		float Alpha = 0.5f;
		while (Alpha > 0) {
			FadeTexture.color = new Color(0f, 0f, 0f, Alpha);
			Alpha -= Time.deltaTime * 0.5f / Seconds;
			yield return null;
		}
		FadeTexture.color = new Color(0f, 0f, 0f, 0f);
		FadeTexture.enabled = false;
	}

	// read only by Game.SetupGame (the previous game's setup, never run)
	public virtual IEnumerator FadeInOut(Object Screen, Material Fader, float From, float To, float Seconds) {
		yield break;
	}

	public virtual void Popup(string Title, string Body) {
		// An empty instance marks a popup with a single OK button.
		PopupShow(Title, Body, string.Empty);
		Get("PopupOK").gameObject.SetActive(true);
		Get("PopupTwo1").gameObject.SetActive(false);
		Get("PopupTwo2").gameObject.SetActive(false);
	}

	public virtual void Popup2(string Title, string Body, string Instance) {
		Popup2(Title, Body, Instance, Loc.L("Yes"), Loc.L("No"));
	}

	// A popup with two buttons, PopupTwo1 and PopupTwo2; Game.ButtonWasPressed reads PopupInstance.
	public virtual void Popup2(string Title, string Body, string Instance, string Button1, string Button2) {
		PopupShow(Title, Body, Instance);
		Get("PopupOK").gameObject.SetActive(false);
		Get("PopupTwo1").gameObject.SetActive(true);
		Get("PopupTwo2").gameObject.SetActive(true);
		Get("PopupTwo1Text").guiText.text = Button1.ToUpper();
		Get("PopupTwo2Text").guiText.text = Button2.ToUpper();
	}

	public virtual void PopupShow(string Title, string Body, string Instance) {
		PopupInstance = Instance;
		Sho("Popup");
		Get("PopupTitle").guiText.text = Title.ToUpper();
		Get("PopupBody").guiText.text = Body;
	}

	public virtual void Loading(string Text) {
		// Each call turns off the dark backing and the EXIT button, so an earlier LoadingDark or
		// LoadingExit does not carry over.
		Sho("Loading");
		Get("LoadingText").guiText.text = Text;
		Get("LoadingMatchText").guiText.text = string.Empty;
		Get("LoadingDark").enabled = false;
		Get("EXIT").gameObject.SetActive(false);
	}

	public virtual void LoadingDark(string Text) {
		Loading(Text);
		Get("LoadingDark").enabled = true;
	}

	// Its EXIT button makes SelectedButton "EXIT", which FindMatch reads.
	public virtual void LoadingExit(string Text) {
		Loading(Text);
		Get("EXIT").gameObject.SetActive(true);
	}

	public virtual void LoadingMatchTextSet(string Text) {
		Get("LoadingMatchText").guiText.text = Text;
	}

	public virtual void Login() {
		Sho("Login");
		Get("LoginName").guiText.text = PlayerName;
		Get("LoginError").guiText.text = string.Empty;
	}

	// Opens the on-screen keyboard; what is typed goes into Target through Check, cut to MaxLength.
	public virtual void KeyboardEntry(GUIText Target, int MaxLength, System.Func<string, string> Check) {
		// The field always holds the newest keyboard; a KeyboardTyping loop whose keyboard is no
		// longer that one ends on its next frame.
		Keyboard = TouchScreenKeyboard.Open(Target.text);
		StartCoroutine(KeyboardTyping(Keyboard, Target, MaxLength, Check));
	}

	public virtual IEnumerator KeyboardTyping(TouchScreenKeyboard Typing, GUIText Target, int MaxLength, System.Func<string, string> Check) {
		while (Typing == Keyboard) {
			// Check filters first, then the result is cut: 15 accepted characters with MaxLength
			// 12 keep the first 12. A null text counts as empty.
			string Text = Check(Typing.text == null ? string.Empty : Typing.text);
			if (Text.Length > MaxLength) Text = Text.Substring(0, MaxLength);
			Target.text = Text;
			// The text is written once more on the frame the keyboard reports done, and then the
			// loop ends.
			if (Typing.done) break;
			yield return null;
		}
	}

	// A name keeps letters, digits, spaces and - _ .
	public virtual string LoginCheck(string Text) {
		string Result = string.Empty;
		for (int i = 0; i < Text.Length; i++) {
			// Worked: "  x-1!" keeps "  x-1", and TrimStart gives "x-1"; trailing spaces are kept
			// here.
			if (char.IsLetterOrDigit(Text[i]) || Text[i] == ' ' || Text[i] == '-' || Text[i] == '_' || Text[i] == '.') Result += Text[i];
		}
		return Result.TrimStart();
	}

	// A friend code keeps letters and digits, in capitals.
	public virtual string KeyboardLetNum(string Text) {
		string Result = string.Empty;
		for (int i = 0; i < Text.Length; i++) {
			// "ab-12" gives "AB12".
			if (char.IsLetterOrDigit(Text[i])) Result += Text[i];
		}
		return Result.ToUpper();
	}

	public virtual void SetPlayerName(string Name) {
		// Trimmed at both ends, then written and flushed to PlayerPrefs at once.
		PlayerName = Name.Trim();
		Saver.Set("PlayerName", PlayerName);
		Saver.Save();
	}

	// The match seed: nonzero, its sign decides the sides.
	public static void GenerateRandom() {
		// Int Random.Range excludes its top value, so the magnitude is 1 to 99999, negated half
		// the time.
		RandomSeed = Random.Range(1, 100000);
		if (Random.value < 0.5f) RandomSeed = -RandomSeed;
	}

	// server calls: the studio's scripts answer "a:b:c", handed on split at ':'
	public static System.Collections.Generic.Dictionary<string, float>  Tunes;
	public static System.Collections.Generic.Dictionary<string, string> TunesStrings;
	public static System.Collections.Generic.List<string> TunesList;
	public static System.Collections.Generic.List<bool>   TuningVariableIsString;
	public static bool               RefreshedTunes;
	public static bool               ReceivedTuneVariable;
	public static System.DateTime    LastServerTime;
	public static bool               ServerTimeSynced;
	public static bool               SyncServerTime    = true;
	public static System.DateTime    DefaultDate;
	public int                       ServerTimeReverifySubtraction;
	public int                       SupplementalServerSeconds;
	public System.DateTime           LastPauseTime;

	/// <summary>
	/// Fetches the script at Path; a body such as "5:abc:1" reaches OnData as {"5", "abc", "1"}. An
	/// error or an empty body calls OnFail instead, logging the error when there is one. Either
	/// callback may be null.
	/// </summary>
	public virtual IEnumerator CallScript(string Path, System.Action<string[]> OnData, System.Action OnFail) {
		WWW Call = new WWW("http://gameserver.example/System/" + Path);
		yield return Call;
		if (string.IsNullOrEmpty(Call.error) && Call.text != "") {
			if (OnData != null) OnData(Call.text.Split(':'));
		}
		else {
			if (!string.IsNullOrEmpty(Call.error)) Debug.Log(Call.error);
			if (OnFail != null) OnFail();
		}
		Call.Dispose();
	}

	/// <summary>
	/// Waits Delay seconds, then posts Form to the script at Path; the answer is dropped and only
	/// an error is logged.
	/// </summary>
	public virtual IEnumerator GetWWWDbetween(string Path, WWWForm Form, float Delay) {
		yield return new WaitForSeconds(Delay);
		WWW Call = new WWW("http://gameserver.example/System/" + Path, Form);
		yield return Call;
		if (!string.IsNullOrEmpty(Call.error)) Debug.Log(Call.error);
		Call.Dispose();
	}

	// matches against recorded opponents
	public static int                NextMode;
	public static string             MatchAction       = "";
	public static string             MatchActionOpp    = "";
	public static string             MatchPrefix       = "";
	public static int                Advantage;
	public static int                OpponentDatabaseID;
	public static int                MinimumModeForMultiplayerSync = 1;
	public static bool               RetainingRandomSeed;
	public static bool               FoundOpponent;
	public static bool               IsFriendMatch;
	public static bool               IsRematch;
	public static UnityScript.Lang.Array RematchData   = new UnityScript.Lang.Array();
	public static int                RematchResponse;
	/// <summary>
	/// Set by ButtonPressed when GameOverRematch is pressed.
	/// </summary>
	public static bool               WaitingForRematch;
	public int                       MinActionForReporting = 0;
	public static float              kModuloModVariableConstant  = 1f;
	public static float              kMultiplayerActionFrequency = 1f;
	public static float              kSongConstant               = 1f;
	public static int                PlayedActions;
	public static int                PlayedLayersCleared;
	// the new GUI's game-over screen (NewUI stays null: the old GUI is used)
	internal GameObject              GameOverMenu;
	internal UnityEngine.UI.Text     GameOverSpeech;
	internal UnityEngine.UI.Button   GameOverRematch;
	internal UnityEngine.UI.Button   GameOverQuit;

	// scores, leaderboards, achievements
	public static int                CurrentBoard;
	public GUIText                   BoardsTitle;
	public GUIText                   BoardsError;
	public GUIText                   BoardsLeftNum;
	public GUIText                   BoardsLeftName;
	public GUIText                   BoardsLeftScore;
	public GUIText                   BoardsRightNum;
	public GUIText                   BoardsRightName;
	public GUIText                   BoardsRightScore;

	public static void Score(string Name) {
		Score(Name, 1);
	}

	/// <summary>
	/// Adds Amount to the saved counter and reports the new total; unlike HighScore it does not
	/// flush PlayerPrefs.
	/// </summary>
	public static void Score(string Name, int Amount) {
		Saver.Set(Name, Saver.GetInt(Name) + Amount);
		GameCenter.Service.ReportScore(Name, Saver.GetInt(Name), PlayerName ?? "");
	}

	/// <summary>
	/// The saved best only ever rises, but Value is reported even when it is lower; a null player
	/// name is sent as "".
	/// </summary>
	public static void HighScore(string Board, int Value) {
		if (Value > Saver.GetInt(Board)) {
			Saver.Set(Board, Value);
			Saver.Save();
		}
		GameCenter.Service.ReportScore(Board, Value, PlayerName ?? "");
	}

	public virtual void Achievement(string ID, float Percent) {
		// Percent is clamped to 0..100, so 150 is reported as 100.
		GameCenter.Service.ReportAchievement(ID, Mathf.Clamp(Percent, 0f, 100f));
	}

	public virtual void ShowLeaderboards() {
		Hid("Profile");
		Sho("Boards");
		StartCoroutine_Auto(new ShowBoardGenerator(this).GetEnumerator());
	}

	public virtual void ButtonWasPressed(string Name) {
		if (Name == "BoardsBack") {
			Hid("Boards");
			Sho("Profile");
		}
		else if (Name == "BoardsLeft" || Name == "BoardsRight") {
			// Adding Length - 1 steps back without going negative: with 3 boards, Left from 0
			// gives 2 and Right from 2 gives 0.
			CurrentBoard = (CurrentBoard + (Name == "BoardsLeft" ? App.Leaderboards.Length - 1 : 1)) % App.Leaderboards.Length;
			StartCoroutine_Auto(new ShowBoardGenerator(this).GetEnumerator());
		}
	}

	// Board counts from 1: ShowBoardGenerator asks for CurrentBoard + 1.
	public virtual void GetScores(int Board, System.Action<System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, long>>> OnScores, System.Action OnFail) {
		// Board 1 reads App.Leaderboards[0].
		OnScores(GameCenter.Service.Scores(App.Leaderboards[Board - 1].ID));
	}

	public virtual void LeaderboardsGotScores(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, long>> Scores) {
		Hid("Loading");
		// Up to ten rows: ranks 1 to 5 go in the left columns and 6 to 10 in the right. Rows are
		// appended with +=, with a newline before each row except the first of a column, so the
		// columns must be empty beforehand.
		for (int i = 0; i < Scores.Count && i < 10; i++) {
			GUIText Num = BoardsLeftNum, Name = BoardsLeftName, Value = BoardsLeftScore;
			if (i >= 5) {
				Num = BoardsRightNum;
				Name = BoardsRightName;
				Value = BoardsRightScore;
			}
			string Break = (i % 5 == 0) ? "" : "\n";
			Num.text += Break + (i + 1) + ".";
			Name.text += Break + Scores[i].Key;
			Value.text += Break + Scores[i].Value;
		}
	}

	public virtual void LeaderboardsScoresFailed() {
		Hid("Loading");
		BoardsError.text = Loc.L("TryLater");
		BoardsError.gameObject.SetActive(true);
	}

	// Game Center: realtime matches, and what they send, go through the service
	public static bool               GameCenterFoundMatchRecently;

	public static bool RealtimeMultiplayer() {
		return GameCenter.Service.RealtimeAvailable;
	}

	public static void GameCenterSend(string Target, string Method, string Message, bool Reliable) {
		GameCenter.Service.Send(Target, Method, Message);
	}

	public virtual void GameCenterInviteFriend(int Mode) {
		GameCenter.Service.Invite(Mode);
	}

	public virtual void GameCenterYouDisconnected() {
		FoundOpponent = false;
	}

	public virtual IEnumerator GameCenterMatchmakerFoundMatch(string Message) {
		return new GameCenterMatchmakerFoundMatchGenerator(this).GetEnumerator();
	}

	// The message StartMatch reads: "mode,id,name,seed,,,,MatchPrefix".
	public virtual string GameCenterGenerateSyncData() {
		// Lets any component on this object set MatchPrefix before it is read.
		SendMessage("MatchPrefixGenerate", null, SendMessageOptions.DontRequireReceiver);
		// Eight comma-separated fields, the fifth to seventh empty: NextMode 2, seed -123 and
		// prefix P give "2,0,<name>,-123,,,,P". EscapeURL escapes commas in the name, so the name
		// cannot add fields.
		return NextMode + ",0," + WWW.EscapeURL(PlayerName ?? "") + "," + (int)RandomSeed + ",,,," + MatchPrefix;
	}

	// store
	public virtual void Purchase(string ID) {
		// The dark loading screen stays up until PurchaseAnswered hides it.
		LoadingDark(Loc.L("Connecting to store"));
		Store().Purchase(ID, PurchaseAnswered);
	}

	public virtual void PurchaseAnswered(string ID, bool Paid) {
		Hid("Loading");
		// Sent without DontRequireReceiver, so Unity logs an error if no component here handles
		// CompletePurchase.
		if (Paid) SendMessage("CompletePurchase", ID);
		else Popup(Loc.L("PurchaseFailed"), Loc.L("TryLater"));
	}

	public virtual string PurchasableItemCost(string ID) {
		return Store().Price(ID);
	}

	public virtual void Restore() {
		Store().Restore(PurchaseRestored);
	}

	public virtual void PurchaseRestored(string ID) {
		SendMessage("CompletePurchase", ID);
	}

	public static AndroidStorefronts AndroidStorefront() {
		return AndroidStorefronts.Google;
	}

	private static IAP Store() {
		// Created on first use; every store call shares this one IAP.
		if (iap == null) iap = new IAP();
		return iap;
	}

	// ads: rewarded videos only; the first main menu starts their caching (CacheVideoAdsGenerator)
	public bool                      HasRewardedVideos;
	public float                     VideoAdCacheDelay = 5f;
	private bool                     AdsStarted;
	private bool                     VideoShowing;
	private bool                     VideoCompleted;

	public virtual void FirstAd() {
		// Caching starts only once per Menus instance, however many times this is called.
		if (AdsStarted) return;
		AdsStarted = true;
		StartCoroutine_Auto(new CacheVideoAdsGenerator(this).GetEnumerator());
	}

	public virtual void MenuReturnAd() {
		ResumeAd();
	}

	public virtual void ResumeAd() {
		// A fetch is requested only when videos are enabled and none is ready.
		if (HasRewardedVideos && !Heyzap.HZIncentivizedAd.IsAvailable()) Heyzap.HZIncentivizedAd.Fetch();
	}

	public virtual IEnumerator InitializeMenuAds() {
		Heyzap.HZIncentivizedAd.SetDisplayListener(VideoListener);
		HasRewardedVideos = true;
		yield break;
	}

	public virtual void VideoListener(string AdState, string AdTag) {
		// Completion and closing arrive as separate states: RunVideo grants the reward on the
		// first and stops waiting on the second.
		if (AdState == "incentivized_result_complete") VideoCompleted = true;
		else if (AdState == "hide") VideoShowing = false;
	}

	public virtual bool CachedVideo() {
		return HasRewardedVideos && Heyzap.HZIncentivizedAd.IsAvailable();
	}

	/// <summary>
	/// Plays a cached rewarded video and waits for it to close. A finished video sends
	/// CompletedRewardedVideo with 1, while an unfinished one, or no cached video, goes back to the
	/// main menu through LoadGame(0).
	/// </summary>
	public virtual IEnumerator RunVideo() {
		VideoCompleted = false;
		if (CachedVideo()) {
			VideoShowing = true;
			Heyzap.HZIncentivizedAd.Show();
			while (VideoShowing) yield return null;
		}
		if (VideoCompleted) SendMessage("CompletedRewardedVideo", 1);
		else StartCoroutine_Auto(LoadGame(0));
	}

	// sharing
	public virtual void RateApp() {
		Application.OpenURL("http://studio.example/shooting-showdown-2/");
	}

	public virtual void ShareTwitter(string Text) {
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(Text));
	}

	public virtual void SendEmail(string Subject, string Body, bool Html) {
		// Subject and body are escaped, and no recipient is filled in.
		Application.OpenURL("mailto:?subject=" + System.Uri.EscapeDataString(Subject) + "&body=" + System.Uri.EscapeDataString(Body));
	}

	// gamepad: ControllerGenerator moves the highlight over the buttons (it ends at once with no joystick)
	public static bool               IsController;
	internal GameObject[]            Buttons          = new GameObject[0];
	internal GameObject              ChosenButton;
	private Color                    ChosenButtonColor;
	public float                     CurrentX;
	public float                     CurrentY;
	public bool                      ShiftedX;
	public bool                      ShiftedY;
	public bool                      TriggerLeftReleased;
	public bool                      TriggerRightReleased;

	public static float ControllerAxis(int Axis) {
		// Input axis names count from 1, so Axis 0 reads "Joystick Axis 1".
		return Input.GetAxis("Joystick Axis " + (Axis + 1));
	}

	public virtual void HighlightButton(GameObject Button) {
		if (Button == null) return;
		// The previous button gets its saved colour back before the new one's colour is saved and
		// it is greyed to 0.75 with its alpha kept.
		if (ChosenButton != null) ChosenButton.guiTexture.color = ChosenButtonColor;
		ChosenButton = Button;
		ChosenButtonColor = Button.guiTexture.color;
		Button.guiTexture.color = new Color(0.75f, 0.75f, 0.75f, ChosenButtonColor.a);
		CurrentX = Button.guiTexture.pixelInset.x;
		CurrentY = Button.guiTexture.pixelInset.y;
	}

	// The chosen button while it is shown, else the top one shown.
	public virtual GameObject ControllerHighestButton() {
		if (ChosenButton != null && ChosenButton.activeInHierarchy && ChosenButton.guiTexture.enabled) return ChosenButton;
		GameObject Highest = null;
		for (int i = 0; i < Buttons.Length; i++) {
			// Among shown, enabled buttons, the one with the largest pixelInset.y wins; the result
			// is null if none is shown.
			if (Buttons[i].activeInHierarchy && Buttons[i].guiTexture.enabled && (Highest == null || Buttons[i].guiTexture.pixelInset.y > Highest.guiTexture.pixelInset.y)) Highest = Buttons[i];
		}
		return Highest;
	}

	internal sealed partial class ControllerGenerator : Boo.Lang.GenericGenerator<object> {
		internal Menus self_;

		// The buttons to move over: the GUI's textures, which the menus' start has gathered.
		public ControllerGenerator(Menus self_) {
			this.self_ = self_;
			// Buttons mirrors GUITextures, so the generator has to be created after Start has
			// filled that array, as Start does.
			self_.Buttons = new GameObject[self_.GUITextures.Length];
			for (int i = 0; i < self_.Buttons.Length; i++) self_.Buttons[i] = self_.GUITextures[i].gameObject;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator() {
			return new Menus.ControllerGenerator.ControllerEnumerator(this.self_);
		}

		internal sealed partial class ControllerEnumerator {
			internal int directionX;
			internal int directionY;
			internal System.Collections.Generic.List<GameObject> candidates;
			internal int i;
			internal GameObject next;
			internal float nextPosition;
			internal float nearestOffset;
			internal Menus self_;

			public ControllerEnumerator(Menus self_) {
				this.self_ = self_;
			}
		}
	}

	// VR (IsVR stays false: SetupVR, VRSetupMenus, VRSetupFade and VRCreateGUI do nothing)
	public static bool               IsVR             = false;
	public static bool               VRGamepadAiming;
	public static string             VRTextureShaderString;
	public static string             VRTextShaderString;
	internal static Transform        OVRCameraController;
	internal static Transform        OVRCameraLeft;
	internal static Transform        OVRCameraRight;
	internal static GameObject       VRCrosshairParent;
	public bool                      UseVRDot;
	public bool                      GunsModulePresent;
	internal GUITexture              GunsCrosshairH1;
	internal GameObject              GUI3D;
	internal UnityScript.Lang.Array  GUITexturesArray3D;
	internal UnityScript.Lang.Array  GUITextsArray3D;
	internal GameObject[]            GUITextures3D;
	internal GameObject[]            GUITexts3D;
	internal TextMesh[]              GUITextsMeshes3D;
	internal GameObject[]            GUITextureParents;
	internal GameObject[]            GUITextParents;
	internal Shader                  VRTextureShader;
	internal Shader                  VRTextShader;
	internal GameObject              VRDot;
	internal GameObject              VRFade;
	internal Texture2D               VRCrosshairH;
	internal Texture2D               VRCrosshairV;
	internal Transform               VRCrosshairH1;
	internal Transform               VRCrosshairH2;
	internal Transform               VRCrosshairV1;
	internal Transform               VRCrosshairV2;
	internal Transform               VRGunsReloadShoot;
	internal Transform               VRGunsReloadLookDown;
	internal Transform               VRPointFont1;
	internal Transform               VRPointFont2;
	internal Transform               VRPointFontShadow1;
	internal Transform               VRPointFontShadow2;

	// read only by Game.SetupGame (the previous game's setup, never run)
	internal GameObject              TextSideYou;
	internal GameObject              TextSideOpp;
	internal GameObject[]            guiCustom;
	internal Renderer                mscreen;
	internal Renderer                gscreen;
	internal Material[]              faderMats;
	internal Color[]                 ChainColors;
	internal int                     MySkin;
}
