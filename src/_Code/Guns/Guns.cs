using UnityEngine;
using System.Collections;

// The player's guns: the gun table, the equipped weapon, firing, reloading, and the recorded opponent's shots.
// A component of the Camera object, beside Game (which it reports shots to) and Gyro (which aims).
public class Guns : MonoBehaviour
{
	/// <summary>
	/// One entry of AllGuns. Requirement holds the constructor's Gold argument, the gold price to
	/// unlock.
	/// </summary>
	public class Gun
	{
		public string Name;
		public int MaxAmmo;
		public int Requirement;
		public float Accuracy;
		public float ReloadSpeed;
		public float Recoil;
		public AudioClip Fire;
		public Texture2D BoardImage;
		public Texture2D Crosshair;

		public Gun(string MyName, int Ammo, int Gold, float MyAccuracy, float MyReloadSpeed, float MyRecoil)
		{
			Name = MyName;
			MaxAmmo = Ammo;
			Requirement = Gold;
			Accuracy = MyAccuracy;
			ReloadSpeed = MyReloadSpeed;
			Recoil = MyRecoil;
		}

		//read only by Game.SetupGame (the previous game's setup, never run)
		public virtual GameObject SoundSystem()
		{
			return null;
		}
	}

	//name, ammo, gold to unlock, accuracy, reload speed, recoil (the match sets the last three from the upgrades)
	public static Gun[] AllGuns = new Gun[]
	{
		new Gun("Pistol", 12, 0, 0.08f, 0.10f, 0.12f),
		new Gun("Revolver", 8, 150, 0.30f, 0.33f, 0.34f),
		new Gun("Carbine", 15, 400, 0.43f, 0.48f, 0.48f),
		new Gun("Rifle", 20, 900, 0.55f, 0.66f, 0.58f),
		new Gun("Assault Rifle", 30, 1800, 0.66f, 0.85f, 0.68f),
		new Gun("Marksman", 40, 3500, 0.93f, 0.92f, 0.92f)
	};
	/// <summary>
	/// This is the same array as AllGuns, not a copy, so a change made through either shows in
	/// both.
	/// </summary>
	public static Gun[] RndGuns = AllGuns;
	public static int CurrentGun;
	public static Gun YouGun;

	public static GameObject Weapon;
	public static GameObject InstantiatedBullet;
	public static Vector3 OpponentBulletPosition;
	public static bool AllowFireReload;
	public static bool AllowOpponentFire;
	public static bool UseVibration = true;

	public static AudioClip[] GunSources;
	public static AudioSource YouGunSource;
	public static AudioSource OppGunSource;
	public static AudioSource YouSource;
	public static AudioSource OppSource;
	public static GUITexture YouCrosshairSource;
	public static GUITexture OppCrosshairSource;
	public static GameObject UIFrame;

	//the scene's weapon, bullet, fire sounds and gun audio, for the statics above
	public GameObject WeaponObject;
	public GameObject BulletObject;
	public AudioClip[] FireSounds;
	public AudioSource YouFireSource;
	public AudioSource OppFireSource;

	public AudioClip[] SmallMetalSounds;

	static int PointFontNumber = 0;

	int Ammo = 0;
	float ReloadEnds = 0;
	float RecoilKick = 0;
	System.Collections.Generic.List<int> NoTaps = new System.Collections.Generic.List<int>();
	bool PopupWasUp = false;
	GUITexture ReloadButtonTexture;
	GUIText AmmoText;

	public virtual void Awake()
	{
		// Inspector fields are copied into statics so static methods such as Equip can reach them.
		// FireSounds needs at least one clip per gun, or the loop below throws.
		Weapon = WeaponObject;
		InstantiatedBullet = BulletObject;
		GunSources = FireSounds;
		YouGunSource = YouFireSource;
		OppGunSource = OppFireSource;

		UseVibration = Saver.Get("UseVibration") != "0";
		AllowFireReload = false;
		AllowOpponentFire = false;

		for (int i = 0; i < AllGuns.Length; i++)
		{
			AllGuns[i].Fire = GunSources[i];
			AllGuns[i].BoardImage = (Texture2D)Resources.Load("GunsBoard" + i + Settings.Suffix, typeof(Texture2D));
			AllGuns[i].Crosshair = (Texture2D)Resources.Load("GunsCrosshair" + i + Settings.Suffix, typeof(Texture2D));
		}
		// CurrentGun is static and keeps its value for the life of the app. It is 0 until the
		// first Equip.
		YouGun = AllGuns[CurrentGun];

		//the weapon in view: the gun's model and its muzzle flash
		Weapon.transform.parent = transform;
		Weapon.transform.localPosition = new Vector3(0.35f, -0.3f, 0.8f);
		Weapon.transform.Find("MuzzleFlash").gameObject.SetActive(false);
		Weapon.SetActive(false);
	}

	public static void Equip(int Index)
	{
		CurrentGun = Index;
		YouGun = AllGuns[Index];
		YouGunSource.clip = AllGuns[Index].Fire;
		foreach (Transform Child in Weapon.transform)
		{
			// Every child except the flash takes the gun's name.
			if (Child.name != "MuzzleFlash") Child.name = AllGuns[Index].Name;
		}
		Weapon.SetActive(true);
	}

	public static void Unequip()
	{
		AllowFireReload = false;
		AllowOpponentFire = false;
		Weapon.SetActive(false);
	}

	public static void ToggleVibration(bool Use)
	{
		UseVibration = Use;
		Saver.Set("UseVibration", Use);
		Saver.Save();
	}

	//every frame of a match (Game.Update): swipes aim, taps fire or reload
	public virtual void UpdateGun()
	{
		Gyro MyGyro = GetComponent<Gyro>();

		// The kick decays by 8 per second, so a kick of 3 is gone in 0.375 s.
		RecoilKick = Mathf.MoveTowards(RecoilKick, 0, Time.deltaTime * 8);
		MyGyro.ApplyAim(RecoilKick);

		//a touch that moves aims; one that ends where it began is a tap, unless it was for the menus
		bool PopupUp = Game.Menu.MenuObject("Popup").activeInHierarchy;
		foreach (Touch MyTouch in Input.touches)
		{
			if (MyTouch.phase == TouchPhase.Began)
			{
				GUITexture Button = Game.Menu.ButtonAt(MyTouch.position);
				// Finger ids are reused, so any stale entry is dropped when a new touch begins.
				NoTaps.Remove(MyTouch.fingerId);
				// These touches never fire: those made while the popup is up, those on the frame
				// it closed, and those that start on a button not named "Guns…".
				if (PopupUp || PopupWasUp || (Button != null && !Button.name.StartsWith("Guns"))) NoTaps.Add(MyTouch.fingerId);
			}
			else if (MyTouch.phase == TouchPhase.Moved)
			{
				// Any movement turns the touch into an aim rather than a tap.
				if (!NoTaps.Contains(MyTouch.fingerId)) NoTaps.Add(MyTouch.fingerId);
				if (!Gyro.UseGyro)
				{
					MyGyro.Swipe(MyTouch.deltaPosition);
					MyGyro.ApplyAim(RecoilKick);
				}
			}
			else if (MyTouch.phase == TouchPhase.Ended)
			{
				if (!NoTaps.Contains(MyTouch.fingerId)) Tap(MyTouch.position);
				// A cancelled touch is not handled here. Its id stays listed until that id begins
				// again.
				NoTaps.Remove(MyTouch.fingerId);
			}
		}
		PopupWasUp = PopupUp;

		//an empty gun shows the reload button
		bool ShowReload = AllowFireReload && !Menus.GameEnded && Ammo == 0 && Time.time >= ReloadEnds;
		// The button is only toggled when its state changes.
		if (ReloadButton().gameObject.activeSelf != ShowReload) ReloadButton().gameObject.SetActive(ShowReload);
	}

	public virtual GUITexture ReloadButton()
	{
		// The button is cached on first use because it is set inactive and GameObject.Find skips
		// inactive objects. It must therefore be active the first time this is called.
		if (ReloadButtonTexture == null) ReloadButtonTexture = GameObject.Find("GunsReload").guiTexture;
		return ReloadButtonTexture;
	}

	//a tap fires, or on an empty gun a tap on the reload button reloads
	public virtual void Tap(Vector2 Position)
	{
		if (!AllowFireReload || Menus.GameEnded || Time.time < ReloadEnds) return;

		if (Ammo > 0) Fire();
		else if (ReloadButton().HitTest(Position)) StartCoroutine(Reload());
	}

	public virtual void Fire()
	{
		Gun MyGun = AllGuns[CurrentGun];
		Ammo--;
		ShowAmmo();

		//the ray through the crosshair, spread by the gun's accuracy
		float Spread = Mathf.Clamp01(1 - MyGun.Accuracy) * 12;
		Vector3 AimPoint = new Vector3(Screen.width / 2f + Random.Range(-Spread, Spread), Screen.height / 2f + Random.Range(-Spread, Spread), 0);
		Ray MyRay = camera.ScreenPointToRay(AimPoint);
		RaycastHit Hit;
		bool DidHit = Physics.Raycast(MyRay, out Hit, 1000);
		// A miss is recorded 200 units along the ray.
		Vector3 Destination = DidHit ? Hit.point : MyRay.origin + MyRay.direction * 200;

		InstantiatedBullet.transform.position = MyRay.origin;

		Game MyGame = GetComponent<Game>();
		MyGame.GunsFired(Destination);
		if (DidHit) MyGame.GunsHit(new BulletInfo { RayHit = Hit, Origin = MyRay.origin, WasYou = true });

		//recoil kicks the aim up
		RecoilKick += Mathf.Clamp01(1 - MyGun.Recoil) * 3;

		YouGunSource.PlayOneShot(MyGun.Fire, 1f);
		StartCoroutine(MuzzleFlash());
		if (UseVibration) Handheld.Vibrate();
	}

	public virtual IEnumerator MuzzleFlash()
	{
		GameObject Flash = Weapon.transform.Find("MuzzleFlash").gameObject;
		Flash.SetActive(true);
		yield return new WaitForSeconds(0.05f);
		Flash.SetActive(false);
	}

	public virtual void ShowAmmo()
	{
		// "GunsAmmo" must be active on the first call, since the result is cached.
		if (AmmoText == null) AmmoText = GameObject.Find("GunsAmmo").guiText;
		AmmoText.text = Ammo.ToString();
	}

	//refills the gun after the gun's reload time
	public virtual IEnumerator Reload()
	{
		// A second call made during a reload ends here.
		if (Time.time < ReloadEnds) yield break;

		// Pistol: 1.6 − 0.10 = 1.5 s. Marksman: 0.68 s. The time is never under 0.4 s.
		ReloadEnds = Time.time + Mathf.Clamp(1.6f - AllGuns[CurrentGun].ReloadSpeed, 0.4f, 1.6f);
		yield return new WaitForSeconds(ReloadEnds - Time.time);

		// Ammo starts at 0 and is refilled only here, so a new component must reload before its
		// first shot. The refill uses the gun current when the wait ends.
		Ammo = AllGuns[CurrentGun].MaxAmmo;
		ShowAmmo();
	}

	//the recorded opponent's shot from its side towards "x,y,z"
	public virtual IEnumerator OpponentFire(string Destination)
	{
		if (!AllowOpponentFire) yield break;

		// Reads the "x,y,z" written by Game.GunsFired, using the same invariant culture. Fewer
		// than three parts or a bad number throws.
		string[] Parts = Destination.Split(',');
		Vector3 Point = new Vector3(float.Parse(Parts[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(Parts[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(Parts[2], System.Globalization.CultureInfo.InvariantCulture));

		// The sound plays even when the ray hits nothing.
		OppGunSource.Play();

		RaycastHit Hit;
		// No range limit here, unlike the player's 1000.
		if (Physics.Raycast(OpponentBulletPosition, Point - OpponentBulletPosition, out Hit))
		{
			GetComponent<Game>().GunsHit(new BulletInfo { RayHit = Hit, Origin = OpponentBulletPosition, WasYou = false });
		}
	}

	//the points of a hit, rising and fading under the crosshair
	public static IEnumerator ShowPoints(int Points)
	{
		// Alternates 1, 2, 1, 2 so back-to-back popups use different texts. A third popup started
		// before the first ends shares the first one's text.
		PointFontNumber = PointFontNumber % 2 + 1;
		GUIText Font = GameObject.Find("GunsPointFont" + PointFontNumber).guiText;
		GUIText Shadow = GameObject.Find("GunsPointFontShadow" + PointFontNumber).guiText;

		// Zero shows as "+0".
		Font.text = Points < 0 ? Points.ToString() : "+" + Points;
		Shadow.text = Font.text;

		float Progress = 0;
		while (Progress < 1)
		{
			// Lasts 0.8 s and rises 0.1 of the screen. The shadow sits 0.002 right and 0.003
			// lower.
			Progress += Time.deltaTime * 1.25f;
			Font.transform.position = new Vector3(0.5f, 0.55f + Progress * 0.1f, Font.transform.position.z);
			Shadow.transform.position = new Vector3(0.502f, 0.547f + Progress * 0.1f, Shadow.transform.position.z);
			Color FontColor = Font.material.color;
			FontColor.a = 1 - Progress;
			Font.material.color = FontColor;
			Color ShadowColor = Shadow.material.color;
			ShadowColor.a = 1 - Progress;
			Shadow.material.color = ShadowColor;
			yield return null;
		}

		Font.text = string.Empty;
		Shadow.text = string.Empty;
	}
}
