/*
 * Runs the game's menu screens: the store with its login-prize countdown and claim streak, the
 * mode suite and mode detail pages, the weapon pages with upgrade stats, the profile stats, and
 * the settings sensitivity slider. Nearly all state is read from and written to Saver keys such as
 * "LastPrize", "ConsecutiveLogins", "ProPack", "AllLevels" and "GunUpgrades…", so each Show method
 * rebuilds its screen from stored values. Two coroutines loop without end: PrizeCounter updates
 * the prize button once a second, and SettingsSlider follows touches every frame. Modes are locked
 * and unlocked by one rule: a mode is open when Menu.Level() reaches its requirement or AllLevels,
 * ProPack or Settings.IsPro is set.
 */
using UnityEngine;
using System.Collections;

public partial class Game : MonoBehaviour 
{
	/// <summary>
	/// Loops forever once started with StartCoroutine, since nothing inside ends it. Each second it
	/// measures the time since the stored "LastPrize". Once that passes Menu.TimeBetweenPrizes, it
	/// brightens the prize button and shows CLAIM. Before that, it dims the button and shows an
	/// H:MM:SS countdown.
	/// </summary>
	public virtual IEnumerator PrizeCounter() 
	{
		while(true)
		{
			// Waits before the first update, so the button shows whatever it held before for the
			// first second.
			yield return new WaitForSeconds(1);
			Menus.TimeSinceLastPrize = (float)System.DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds;
			if(Menus.TimeSinceLastPrize>Menu.TimeBetweenPrizes)
			{
				var PrizeColor = StorePrize.color;
				PrizeColor.a = 0.5f;
				StorePrize.color = PrizeColor;
				var TextColor = StorePrizeText.material.color;
				TextColor.a = 1.0f;
				StorePrizeText.material.color = TextColor;
				StorePrizeText.text = Loc.L("CLAIM");
			}
			else
			{
				// The remaining time is truncated to whole seconds, and the integer divisions
				// below truncate again. For example, with 86400 between prizes and 3600.5 elapsed,
				// the remainder is 82799: 82799/60/60 = 22 hours, (82799/60)%60 = 1379%60 = 59
				// minutes, and 59 seconds, shown as "22:59:59".
				var TimeUntilNextPrize = (int)(Menu.TimeBetweenPrizes-Menus.TimeSinceLastPrize);
				var Hours = (int)Mathf.Floor(TimeUntilNextPrize/60/60);
				var Minutes = (int)Mathf.Floor((TimeUntilNextPrize/60)%60);
				var Seconds = TimeUntilNextPrize%60;
				
				var PrizeColor = StorePrize.color;
				PrizeColor.a = 0.2f;
				StorePrize.color = PrizeColor;
				var TextColor = StorePrizeText.material.color;
				TextColor.a = 0.5f;
				StorePrizeText.material.color = TextColor;
				
				// Only minutes and seconds are padded to two digits (5 becomes "05"); hours are
				// shown unpadded.
				var ExtraZeroSec = string.Empty;
				var ExtraZeroMin = string.Empty;
				if(Seconds<10) ExtraZeroSec = "0";
				if(Minutes<10) ExtraZeroMin = "0";
				
				StorePrizeText.text = Hours.ToString()+":"+ExtraZeroMin+Minutes.ToString()+":"+ExtraZeroSec+Seconds.ToString();
			}	
		}
	}
	
	/// <summary>
	/// Pays the login reward and updates the streak. FirstPrize resets the streak to 1 and pays
	/// LoginPrizes[0]. Otherwise the streak grows by one if the previous claim was under 48 hours
	/// ago, and resets to 1 if not. In the reset branch the local stays 0, so the clamp below picks
	/// index 0. Example: a stored streak of 3 claimed in time becomes 4 and pays LoginPrizes[3], or
	/// the last prize if the array is shorter. The store is then reshown so its prize ladder
	/// reflects the new streak.
	/// </summary>
	public virtual void PrizeClaimed(bool FirstPrize)
	{
		if(FirstPrize)
		{
			Saver.Set("ConsecutiveLogins",1);
			AddCurrency(LoginPrizes[0]);
		}
		else
		{
			var ConsecutiveLogins = 0;
			// The 48-hour window is measured from "LastPrize", so that key must still hold the
			// previous claim time when this runs.
			if(System.DateTime.Now.Subtract(Saver.GetDate("LastPrize")).TotalSeconds<(48*60*60))
			{
				ConsecutiveLogins = Saver.GetInt("ConsecutiveLogins");
				ConsecutiveLogins++;
				Saver.Set("ConsecutiveLogins",ConsecutiveLogins);
			}
			else
			{
				Saver.Set("ConsecutiveLogins",1);
			}
			
			AddCurrency(LoginPrizes[Mathf.Clamp(ConsecutiveLogins-1,0,LoginPrizes.Length-1)]);
		}
		
		CoinAudio.Play();
		
		ShowStore();
	}
	
	/// <summary>
	/// Opens the store and rebuilds its contents. Purchased Doubler and ProPack items are dimmed.
	/// The prize ladder is built from the login streak, and every price label is filled from
	/// Menu.PurchasableItemCost.
	/// </summary>
	public virtual void ShowStore()
	{	
		Menu.Sho("Store");
		Menu.Get("StoreAds").guiText.text = Loc.L("RemoveAds").ToUpper();
		
		if(Saver.GetBoolean("Doubler"))
		{
			var DoublerColor = StoreDoubler.color;
			DoublerColor.a = 0.2f;
			StoreDoubler.color = DoublerColor;
			var DoublerTextColor = StoreDoublerText.material.color;
			DoublerTextColor.a = 0.2f;
			StoreDoublerText.material.color = DoublerTextColor;
		}
		
		if(Saver.GetBoolean("ProPack"))
		{
			var ProPackColor = StoreProPack.color;
			ProPackColor.a = 0.2f;
			StoreProPack.color = ProPackColor;
		}
		
		var Info = string.Empty;
		
		var ConsecutiveLogins = Saver.GetInt("ConsecutiveLogins");
		// Days up to the streak show their amount and icon, and later days show "+??". Example:
		// LoginPrizes {10,20,30} with a streak of 2 gives "+10\n+20\n+??", with icons 0 and 1
		// enabled. StorePrizeIcons needs at least LoginPrizes.Length entries.
		for(var i=0;i<LoginPrizes.Length;i++)
		{
			if(i<ConsecutiveLogins)
			{
				Info += "+"+LoginPrizes[i].ToString();
				StorePrizeIcons[i].enabled = true;
			}
			else
			{
				Info += "+??";
				StorePrizeIcons[i].enabled = false;
			}
			
			if(i!=LoginPrizes.Length-1) Info+="\n";
		}
		StorePrizePayouts.text = Info;
		
		// The gold product IDs differ by storefront: the Google store uses the "managed" variants,
		// while doubler and propack use the same ID on both.
		if(Menus.AndroidStorefront()==AndroidStorefronts.Google)
		{
			StorePrice0.text = Menu.PurchasableItemCost("gold0managed");
			StorePrice1.text = Menu.PurchasableItemCost("gold1managed");
			StorePrice2.text = Menu.PurchasableItemCost("gold2managed");
			StorePrice3.text = Menu.PurchasableItemCost("gold3managed");
			StorePrice4.text = Menu.PurchasableItemCost("gold4managed");
		}
		else
		{
			StorePrice0.text = Menu.PurchasableItemCost("gold0");
			StorePrice1.text = Menu.PurchasableItemCost("gold1");
			StorePrice2.text = Menu.PurchasableItemCost("gold2");
			StorePrice3.text = Menu.PurchasableItemCost("gold3");
			StorePrice4.text = Menu.PurchasableItemCost("gold4");
		}
		
		StorePriceDoubler.text = Menu.PurchasableItemCost("doubler");
		StorePriceProPack.text = Menu.PurchasableItemCost("propack");
	}
	/// <summary>
	/// Returns the index of the first locked indoor mode. This equals the count of unlocked modes
	/// only when ModeRequirements rises through the indoor range. Example: requirements {0,2,5} at
	/// level 3 returns 2. Any override flag returns IndoorModes.
	/// </summary>
	public virtual int ModesUnlockedIndoor()
	{
		var Level = Menu.Level();
		var i=0;
		for(;i<IndoorModes;i++) if(Level<ModeRequirements[i] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack") && !Settings.IsPro) return i;
		return i;
	}
	
	/// <summary>
	/// Same scan over the outdoor slice, which starts at global index IndoorModes. The result is
	/// made relative to that slice, so it ranges from 0 to OutdoorModes.
	/// </summary>
	public virtual int ModesUnlockedOutdoor()
	{
		var Level = Menu.Level();
		var i=IndoorModes;
		for(;i<IndoorModes+OutdoorModes;i++) if(Level<ModeRequirements[i] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack") && !Settings.IsPro) return i-IndoorModes;
		return i-IndoorModes;
	}
	
	public virtual void ShowSuite()
	{
		MainMenu.SetActive(false);
		SuiteMenu.SetActive(true);
		
		SuiteProgressIndoor.text = ModesUnlockedIndoor().ToString()+"/"+IndoorModes.ToString();
		SuiteProgressOutdoor.text = ModesUnlockedOutdoor().ToString()+"/"+OutdoorModes.ToString();
		// Space progress has no level check: it shows all modes only with AllLevels or ProPack,
		// and Settings.IsPro is not consulted here.
		if(Saver.GetBoolean("AllLevels") || Saver.GetBoolean("ProPack")) SuiteProgressSpace.text = SpaceModes.ToString()+"/"+SpaceModes.ToString();
		else SuiteProgressSpace.text = "0/"+SpaceModes.ToString();
	}
	
	/// <summary>
	/// Index is a global mode index: indoor modes come first, then outdoor, then space.
	/// ModeTextures, ModeNames and ModeRequirements are all indexed by it, while Suite only decides
	/// where the arrows stop. The preview sound covers indices 0–13, and any higher index plays
	/// nothing. The high score uses leaderboard Index+NonModeBoards, since the first NonModeBoards
	/// entries belong to no mode.
	/// </summary>
	public virtual void ShowModes(int Suite, int Index)
	{
		PlayMenu.SetActive(false);
		ModesMenu.SetActive(true);
		SelectedMode = Index;
		
		if(SelectedMode==0) Menus.EffectsSource.PlayOneShot(ShatterImpact,0.3f);
		else if(SelectedMode==1) Menus.EffectsSource.PlayOneShot(SmallMetalSounds[0],0.2f);
		else if(SelectedMode==2) Menus.EffectsSource.PlayOneShot(Ding,0.22f);
		else if(SelectedMode==3) Menus.EffectsSource.PlayOneShot(WallImpact,0.3f);
		else if(SelectedMode==4) Menus.EffectsSource.PlayOneShot(ZapShort,0.3f);
		else if(SelectedMode==5) Menus.EffectsSource.PlayOneShot(MetalImpact,0.25f);
		else if(SelectedMode==6) Menus.EffectsSource.PlayOneShot(RobotGrind,0.25f);
		else if(SelectedMode==7) Menus.EffectsSource.PlayOneShot(TrafficDing,0.3f);
		else if(SelectedMode==8) Menus.EffectsSource.PlayOneShot(BalloonPop,0.3f);
		else if(SelectedMode==9) Menus.EffectsSource.PlayOneShot(CarRev,0.3f);
		else if(SelectedMode==10) Menus.EffectsSource.PlayOneShot(UFOHit,0.3f);
		else if(SelectedMode==11) Menus.EffectsSource.PlayOneShot(FireworkExplosions[0],0.3f);
		else if(SelectedMode==12) Menus.EffectsSource.PlayOneShot(BodyImpact,0.3f);
		else if(SelectedMode==13) Menus.EffectsSource.PlayOneShot(MoleSounds[0],0.4f);
		
		ModesBox.texture = ModeTextures[SelectedMode];
		
		// The left arrow hides on the first mode of the current suite, and the right arrow hides
		// on its last, so paging never leaves the suite.
		if(Suite==0 && Index==0 || Suite==1 && Index==IndoorModes || Suite==2 && Index == IndoorModes+OutdoorModes) ModesArrowLeft.gameObject.SetActive(false);
		else ModesArrowLeft.gameObject.SetActive(true);
		
		if(Suite==0 && Index==IndoorModes-1 || Suite==1 && Index == IndoorModes+OutdoorModes-1 || Suite==2 && Index == IndoorModes+OutdoorModes+SpaceModes-1) ModesArrowRight.gameObject.SetActive(false);
		else ModesArrowRight.gameObject.SetActive(true);
		
		ModesTitle.text = ModeNames[SelectedMode].ToUpper();	
		ModesHighScore.text = Loc.L("High Score")+": "+Saver.GetInt(App.Leaderboards[Index+NonModeBoards].ID);
		
		// Same unlock rule as ModesUnlockedIndoor/Outdoor. A locked mode swaps the play buttons
		// for the lock panel, which shows the required rank and badge.
		if(Menu.Level()<ModeRequirements[SelectedMode] && !Saver.GetBoolean("AllLevels") && !Saver.GetBoolean("ProPack") && !Settings.IsPro)
		{
			ModesPlayButtons.SetActive(false);
			ModesUnlock.gameObject.SetActive(true);
			ModesLock.SetActive(true);
			ModesLockRank.text = "("+ModeRequirements[SelectedMode]+")";
			ModesLockBadge.texture = GetRankBadge(ModeRequirements[SelectedMode]);
		}
		else
		{
			ModesPlayButtons.SetActive(true);
			ModesUnlock.gameObject.SetActive(false);
			ModesLock.SetActive(false);
		}
		
		// With realtime multiplayer, Practice and Invite sit side by side. Otherwise Practice is
		// shifted to stand alone and its label is reset to offset 0. All offsets are scaled by
		// Settings.Scale.
		if(Menus.RealtimeMultiplayer())
		{
			ModesInvite.gameObject.SetActive(true);
			
			var PracticeInset = ModesPractice.pixelInset;
			PracticeInset.x = -86*Settings.Scale;
			ModesPractice.pixelInset = PracticeInset;
			var PracticeOffset = ModesPracticeText.pixelOffset;
			PracticeOffset.x = -45*Settings.Scale;
			ModesPracticeText.pixelOffset = PracticeOffset;
			var InviteInset = ModesInvite.pixelInset;
			InviteInset.x = 4*Settings.Scale;
			ModesInvite.pixelInset = InviteInset;
			var InviteOffset = ModesInviteText.pixelOffset;
			InviteOffset.x = 45*Settings.Scale;
			ModesInviteText.pixelOffset = InviteOffset;
		}
		else
		{
			ModesInvite.gameObject.SetActive(false);
		
			var PracticeInset = ModesPractice.pixelInset;
			PracticeInset.x = -41*Settings.Scale;
			ModesPractice.pixelInset = PracticeInset;
			var PracticeOffset = ModesPracticeText.pixelOffset;
			PracticeOffset.x = 0;
			ModesPracticeText.pixelOffset = PracticeOffset;
		}
	}
	
	/// <summary>
	/// Shows gun VisibleGun. Gun 0 is always owned, and ProPack owns all guns. Viewing an owned gun
	/// also selects it and saves at once. Unowned guns show their unlock Requirement instead of the
	/// upgrade panel.
	/// </summary>
	public virtual void ShowWeapons()
	{
		MainMenu.SetActive(false);
		WeaponsMenu.SetActive(true);
		
		WeaponsName.text = Guns.AllGuns[VisibleGun].Name;
		WeaponsAmmo.text = Guns.AllGuns[VisibleGun].MaxAmmo.ToString()+" x";
		
		WeaponsImage.texture =WeaponsTextures[VisibleGun];
		
		if(VisibleGun==0) WeaponsArrowLeft.gameObject.SetActive(false);
		else WeaponsArrowLeft.gameObject.SetActive(true);
		
		if(VisibleGun==Guns.AllGuns.Length-1) WeaponsArrowRight.gameObject.SetActive(false);
		else WeaponsArrowRight.gameObject.SetActive(true);
		
		if(VisibleGun==0 || Saver.GetBoolean("UnlockedGun"+VisibleGun.ToString()) || Saver.GetBoolean("ProPack"))
		{
			WeaponsUpgrade.SetActive(true);
			Saver.Set("SelectedGun",VisibleGun);
			Saver.Save();
			
			WeaponsUnlock.SetActive(false);
			SelectedGun = VisibleGun;
		}
		else
		{
			WeaponsUpgrade.SetActive(false);
			WeaponsUnlock.SetActive(true);
			WeaponsUnlockCost.text = Guns.AllGuns[VisibleGun].Requirement.ToString();
		}
		
		// Each stat row shows its value times 1000, rounded, with a bar 237 scaled units wide at a
		// stat of 1.0. A category at the last upgrade level (UpgradeCosts.Length) hides its
		// button, mini bar and cost.
		for(var i=0;i<WeaponsUpgradeStats.Length;i++)
		{
			WeaponsUpgradeStats[i].text = Mathf.Round(GetGunStat(VisibleGun,i)*1000).ToString();
			var FillInset = WeaponsUpgradeFills[i].pixelInset;
			FillInset.width = GetGunStat(VisibleGun,i)*237*Settings.Scale;
			WeaponsUpgradeFills[i].pixelInset = FillInset;
			
			if(GetGunUpgradeLevel(VisibleGun,i)==UpgradeCosts.Length)
			{
				WeaponsUpgradeButtons[i].gameObject.SetActive(false);
				WeaponsUpgradeFillsMini[i].enabled = false;
				WeaponsUpgradeCosts[i].text = string.Empty;
				WeaponsUpgradeValues[i].text = string.Empty;
			}
			else
			{
				WeaponsUpgradeButtons[i].gameObject.SetActive(true);
				WeaponsUpgradeFillsMini[i].enabled = true;
				var MiniInset = WeaponsUpgradeFillsMini[i].pixelInset;
				// The mini bar fills in proportion to the level. Level 2 of 5 upgrade costs gives
				// 28*Scale*0.4.
				MiniInset.height = 28*Settings.Scale*GetGunUpgradeLevel(VisibleGun,i)*1f/UpgradeCosts.Length;
				WeaponsUpgradeFillsMini[i].pixelInset = MiniInset;
				// Cost grows with the square root of the gun's position. A base cost of 100 on gun
				// 3 gives 100*sqrt(4) = 200.
				WeaponsUpgradeCosts[i].text = Mathf.Round(UpgradeCosts[GetGunUpgradeLevel(VisibleGun,i)]*Mathf.Sqrt(VisibleGun+1)).ToString();
				WeaponsUpgradeValues[i].text = "+"+UpgradeIncrement.ToString();
			}
			
		}		
	}
	
	/// <summary>
	/// Starts at 1 for gun 0, which needs no unlock key. With ProPack every later gun counts, so
	/// the result is Guns.AllGuns.Length.
	/// </summary>
	public virtual int NumberOfWeaponsUnlocked()
	{
		var Count = 1;
	
		for(var i=1;i<Guns.AllGuns.Length;i++)
		{
			if(Saver.GetBoolean("UnlockedGun"+i.ToString()) || Saver.GetBoolean("ProPack")) Count++;
		}
		
		return Count;
	}
	
	/// <summary>
	/// Base stat from the per-gun arrays (0 accuracy, 1 recoil, 2 reload speed), plus
	/// UpgradeIncrement/1000 per upgrade level. Example: base 0.5, increment 25, level 2 gives
	/// 0.55, shown as 550. Any other category starts from 0.
	/// </summary>
	public virtual float GetGunStat(int Gun, int Category)
	{
		var Amount = 0.0f;
		
		if(Category==0) Amount = GunAccuracies[Gun];
		else if(Category==1) Amount = GunRecoils[Gun];
		else if(Category==2) Amount = GunReloadSpeeds[Gun];
		Amount+=UpgradeIncrement*1f/1000*GetGunUpgradeLevel(Gun,Category);
		
		return Amount;
	}
	
	/// <summary>
	/// ProPack reports the maximum level without reading storage. Otherwise the key combines gun
	/// and category, e.g. "GunUpgrades2,1".
	/// </summary>
	public virtual int GetGunUpgradeLevel(int Gun, int Category)
	{	
		if(Saver.GetBoolean("ProPack")) return UpgradeCosts.Length;
		else return Saver.GetInt("GunUpgrades"+Gun.ToString()+","+Category.ToString());
	}
	
	public virtual void SetGunUpgradeLevel(int Gun, int Category, int Amount)
	{	
		Saver.Set("GunUpgrades"+Gun.ToString()+","+Category.ToString(),Amount);
	}
	
	/// <summary>
	/// Ind 0 shows accuracy help and 1 shows recoil; any other value shows reload speed.
	/// </summary>
	public virtual void ShowStatHelp(int Ind)
	{
		StatHelpMenu.SetActive(true);
		
		StatHelpAccuracy.enabled = false;
		StatHelpRecoil.enabled = false;
		StatHelpReloadSpeed.enabled = false;
		
		if(Ind==0)
		{
			StatHelpHeaderText.text = Loc.L("Accuracy").ToUpper();
			StatHelpAccuracy.enabled = true;
		}
		else if(Ind==1)
		{
			StatHelpHeaderText.text = Loc.L("Recoil").ToUpper();
			StatHelpRecoil.enabled = true;
		}
		else
		{
			StatHelpHeaderText.text = Loc.L("Reload Speed").ToUpper();
			StatHelpReloadSpeed.enabled = true;
		}
	}
	
	public virtual void ShowProfile()
	{
		MainMenu.SetActive(false);
		ProfileMenu.SetActive(true);
		
		Menu.Get("FriendMyBoxCode").guiText.text = Saver.Get("code");
		
		ProfileName.text = Menus.PlayerName.ToUpper();
		ProfileRank.text = GetRankName(Menu.Level())+" ("+Menu.Level()+")";
		ProfileBadge.texture = GetRankBadge(Menu.Level());
		
		if(Saver.GetBoolean("Doubler")) FriendBonusValue.text = "+40";
		else FriendBonusValue.text = "+20";
		
		// Rating is piecewise in total wins. Below 10 wins it is (24-wins)^4.735, so 9 wins gives
		// about 370,000. From 10 to 299 wins it falls linearly: 10 gives 29897 and 299 gives 172.
		// From 300 it is 70-(wins-300)*0.18, kept at least 1.
		var Rating = 0;
		var Victories = Saver.GetInt("totalWins");
		if(Victories<10) Rating = (int)Mathf.Pow(24-Victories,4.735f);
		else if(Victories<300) Rating = (int)Mathf.Clamp(30000-(Victories-9)*102.854f,1,9999999999f);
		else Rating = (int)Mathf.Clamp(70-(Victories-300)*0.18f,1,99999);
		
		var PreferredMode = string.Empty;
		if(Saver.GetInt("IndoorGamesPlayed")>Saver.GetInt("OutdoorGamesPlayed")) PreferredMode = Loc.L("Indoor").ToUpper();
		else if(Saver.GetInt("IndoorGamesPlayed")<Saver.GetInt("OutdoorGamesPlayed")) PreferredMode = Loc.L("Outdoor").ToUpper();
		else PreferredMode = Loc.L("Balanced").ToUpper();
		
		// Loss and shot counts are clamped to at least 1 before dividing, so a new profile shows
		// wins/1 and 0% instead of dividing by zero.
		ProfileStatValues.text = Rating.ToString("n0")+"\n"+Victories.ToString()+"\n"+Saver.GetInt("totalLosses").ToString()+"\n"+(Victories*1f/Mathf.Clamp(Saver.GetInt("totalLosses"),1,9999999)).ToString("f2")+"\n"+Mathf.Round(Saver.GetInt("Makes")*1f/Mathf.Clamp(Saver.GetInt("ShotsFired"),1,99999999)*100).ToString()+"%"+"\n"+Saver.GetInt("friends").ToString()+"\n"+NumberOfWeaponsUnlocked().ToString()+"/"+Guns.AllGuns.Length+"\n"+PreferredMode;
	}
	
	public virtual void PopularityRetrieved()
	{
		// The friend count is multiplied by 100 as progress, so one friend entering the code
		// reaches 100.
		Menu.Achievement("friend1",(Saver.GetInt("NumberOfFriendsWhoEnteredYourCode")*1f/1f)*100);
	}
	
	/// <summary>
	/// Levels past the last rank reuse the final name, and negative levels use the first.
	/// </summary>
	public virtual string GetRankName(int Level)
	{
		return RankNames[Mathf.Clamp(Level,0,RankNames.Length-1)].ToUpper();
	}
	
	public virtual Texture2D GetRankBadge(int Level)
	{
		return RankBadges[Mathf.Clamp(Level,0,RankBadges.Length-1)];
	}
	
	/// <summary>
	/// Stops any running SettingsSlider before starting a new one, so reopening Settings doesn't
	/// stack copies. Sensitivity controls are shown only without the gyroscope. The knob's x comes
	/// from SwipeSensitivity: a value of 1 puts it at -16.5 scaled units, and each step of 1 moves
	/// it 90.
	/// </summary>
	public virtual void ShowSettings()
	{
		Menu.Sho("Settings");
		
		StopCoroutine("SettingsSlider");
		if(!SystemInfo.supportsVibration) SettingsVibration.gameObject.SetActive(false);
		
		if(Gyro.UseGyro==true)
		{
			SettingsGyroscopeText.text = Loc.L("Gyroscope").ToUpper();
			SettingsSensitivityButton.gameObject.SetActive(false);
			SettingsSensitivityBar.gameObject.SetActive(false);
			SettingsSensitivityText.gameObject.SetActive(false);
		}
		else
		{
			SettingsGyroscopeText.text = Loc.L("NoGyroscope").ToUpper();
			SettingsSensitivityButton.gameObject.SetActive(true);
			SettingsSensitivityBar.gameObject.SetActive(true);
			SettingsSensitivityText.gameObject.SetActive(true);
		}
		
		if(Guns.UseVibration==true) SettingsVibrationText.text = Loc.L("Vibration").ToUpper();
		else SettingsVibrationText.text = Loc.L("NoVibration").ToUpper();
		
		var ButtonInset = SettingsSensitivityButton.pixelInset;
		ButtonInset.x = -16.5f*Settings.Scale+(Gyro.SwipeSensitivity-1f)*90*Settings.Scale;
		SettingsSensitivityButton.pixelInset = ButtonInset;
		
		StartCoroutine("SettingsSlider");
	}
	
	/// <summary>
	/// While the gyroscope is off, any touch that begins or moves in the band 75–115 scaled pixels
	/// below screen centre drags the knob. The knob is clamped to ±80 scaled units around its
	/// centred position. This loop moves only the knob's inset.
	/// </summary>
	public virtual IEnumerator SettingsSlider()
	{
		while(true)
		{
			if(!Gyro.UseGyro)
			{
				for(var i=0;i<Menus.Touches.Length;i++)
				{
					if((Menu.Began(Menus.Touches[i]) || Menu.Moved(Menus.Touches[i])) && Menus.Touches[i].position.y>Screen.height/2-115*Settings.Scale && Menus.Touches[i].position.y<Screen.height/2-75*Settings.Scale)
					{
						var ButtonInset = SettingsSensitivityButton.pixelInset;
						ButtonInset.x = Mathf.Clamp(Menus.Touches[i].position.x-Screen.width/2-16.5f*Settings.Scale,-80*Settings.Scale-16.5f*Settings.Scale,80*Settings.Scale-16.5f*Settings.Scale);
						SettingsSensitivityButton.pixelInset = ButtonInset;
					}
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Returns 0 for no bonus and 1 once 3 or more non-bonus games have passed while "EarlyBonus"
	/// is unset. At 8 or more games it returns 2 while "LateBonus" is unset and 3 once it is set,
	/// whatever "EarlyBonus" holds. Example: 5 games returns 1, and 9 games returns 2. AllLevels
	/// always yields 0.
	/// </summary>
	public virtual int NextMatchIsBonus()
	{
		var NGames = Saver.GetInt("NonBonusGames");
		
		if(!Saver.GetBoolean("AllLevels"))
		{
			if(NGames>=8)
			{
				if(!Saver.GetBoolean("LateBonus")) return 2;
				else return 3;
			}
			else if(NGames>=3 && !Saver.GetBoolean("EarlyBonus")) return 1;
		}
		return 0;
	}
}
