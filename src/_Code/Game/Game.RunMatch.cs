/*
 * Resets scene state left over from any previous run, then either rebuilds the main menu (mode 0)
 * or sets up a match and plays it in. For a match it chooses the indoor, outdoor or bonus
 * environment from the absolute mode and places the player and the opponent's bullet origin on
 * opposite sides of that suite based on Menus.RandomSeed. It then spawns the targets for
 * Menus.GameMode into InstantiatedTargets and runs a three-step countdown before enabling fire.
 * Last, it starts the per-mode coroutine and RunGame. The wrapper methods at the end give
 * generator classes a method name, so StartCoroutine(string) can start them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Coroutine that sets up the menu or a match. Mode 0 is the menu, a negative mode is practice
    /// with the opponent hidden, and a positive mode shows both scores. The environment comes from
    /// the absolute value of mode, while the target set comes from the absolute value of
    /// Menus.GameMode.
    /// </summary>
    public IEnumerator RunMatch(int mode)
    {
        // Menus are restarted first, so the branches below can show only the panels they need.
        Game.Menu.RestartMenus();
        
        // Runs alongside the rest of the setup rather than blocking it.
        StartCoroutine( gameObject.GetComponent<Gyro>().ReorientGyro() );
        
        // Scores are cleared for every mode, including the menu, so stale numbers never show on
        // the next scoreboard.
        ScoreYou = 0;
        ScoreOpp = 0;
        ScoreValueYou.text = "0";
        ScoreValueOpp.text = "0";

        // Every optional prop group is switched off and returned to the origin. Each target mode
        // then reactivates only its own groups, so nothing from the previous mode stays visible.
        Scaffolding.SetActive(false);
        Scaffolding.transform.position = Vector3.zero;
        
        ScaffoldingFloor.SetActive(false);
        ScaffoldingFloor.transform.position = Vector3.zero;
        
        ScaffoldingSplit.SetActive(false);
        ScaffoldingSplit.transform.position = Vector3.zero;
        
        BlockSpouts.SetActive(false);
        BlockSpouts.transform.position = Vector3.zero;
        
        RobotSpouts.SetActive(false);
        RobotSpouts.transform.position = Vector3.zero;
        
        ConveyorBelts.SetActive(false);
        ConveyorBelts.transform.position = Vector3.zero;
        
        GlassDivider.SetActive(false);
        GlassDivider.transform.position = Vector3.zero;
        
        MoleMounds.SetActive(false);
        
        TireTracks.SetActive(false);
        TireTracks.transform.localPosition = Vector3.zero;
        
        RaceCourse.SetActive(false);
        // RaceCourse doesn't have to reset its transform
        
        SlotMachine.SetActive(false);
        SlotParent.transform.localPosition = Vector3.zero;
        
        Oysters.SetActive(false);
        Oysters.transform.localPosition = Vector3.zero;
        
        // Destroys whatever the previous mode spawned. Null checks cover slots that the previous
        // mode never filled.
        int i;
        for(i = 0; i < InstantiatedTargets.Length; i++)
        {
            if(InstantiatedTargets[i] != null)
                Object.Destroy(InstantiatedTargets[i]);
        }
            
        // ShatterIndex is zeroed together with clearing the shatter pool, so new fragments are
        // written from the start of the array again.
        ShatterIndex = 0;
        for(i = 0; i < ShatteredTargets.Length; i++)
            if(ShatteredTargets[i] != null)
                Object.Destroy(ShatteredTargets[i]);
        
        // Gold bars are parked far below the scene as well as deactivated.
        for(i = 0; i < GoldBars.Length; i++)
        {
            GoldBars[i].gameObject.SetActive(false);
            GoldBars[i].position = new Vector3(0, -1000, 0);
        }
        
        // Unity does not deliver SendMessage to inactive objects, so the machine is briefly
        // activated to receive ResetMachine and then hidden again. The activeInHierarchy check
        // skips the message when a parent is still inactive. DontRequireReceiver avoids an error
        // when nothing handles it.
        if(SlotMachineState != 0)
        {
            SlotMachine.SetActive(true);
            if(SlotMachine.activeInHierarchy)
                SlotMachine.SendMessage("ResetMachine", SendMessageOptions.DontRequireReceiver);
            SlotMachine.SetActive(false);
        }
        
        // Extra gold is counted per run and starts from zero here.
        ExtraGoldEarned = 0;
        
        // Resumes a tutorial that is still in progress at the matching step: value 1 resumes
        // Tutorial2 and value 2 resumes Tutorial3.
        if(MidTutorial == 1)
            StartCoroutine( Tutorial2() );
        else if(MidTutorial == 2)
            StartCoroutine( Tutorial3() );
        
        // Audio only changes on a menu/match transition. Returning to the menu restarts the menu
        // music from the beginning, fades it up to MenuVolume, and fades the car and UFO loops to
        // silence. Leaving the menu for a match fades the menu music out. A menu-to-menu or
        // match-to-match call leaves audio alone.
        if(mode == 0 && Menus.LastMode != 0)
        {
            MenuMusic.Stop();
            MenuMusic.Play();
            StartCoroutine( Game.Menu.FadeAudio(MenuMusic, MenuVolume, 1.0f) );
            StartCoroutine( Game.Menu.FadeAudio(CarAudio, 0.0f, 1.0f) );
            StartCoroutine( Game.Menu.FadeAudio(UFOAudio, 0.0f, 1.0f) );
        }
        else if(mode != 0 && Menus.LastMode == 0)
            StartCoroutine( Game.Menu.FadeAudio(MenuMusic, 0.0f, 0.5f) );

        // These are the default camera settings. The outdoor branch overrides them, and resetting
        // them here on every call keeps the skybox and forward path from carrying into indoor or
        // menu scenes.
        camera.clearFlags = CameraClearFlags.Depth;
        camera.renderingPath = RenderingPath.VertexLit;
        
        // Menu branch.
        if(mode == 0)
        {
            // The first-open ad fires once, because the flag is cleared before the call.
            if (Menus.FirstOpen)
            {
                Menus.FirstOpen = false;
                Game.Menu.FirstAd();
            }

            // No gun is held on the menu.
            Guns.Unequip();
            
            Indoor.SetActive(true);
            Outdoor.SetActive(false);
            Bonus.SetActive(false);
            // Both menu coroutines are started by name, which lets StopCoroutine with the same
            // string stop them later.
            StartCoroutine("PrizeCounter");
    
            // Fixed menu camera position, with the sway coroutine animating the view from there.
            transform.position = new Vector3(3, -0.3f, 10);
            StartCoroutine("CameraSway");

            // First-ever launch: the tutorial is started and the flag is written and saved
            // immediately, so a crash mid-tutorial still will not replay it.
            if(!Saver.GetBoolean("LaunchedBefore"))
            {
                StartCoroutine("Tutorial");
                Saver.Set("LaunchedBefore", true);
                Saver.Save();
            }
            
            // The bonus marker on the main menu mirrors whether the next match will be a bonus
            // match.
            if(NextMatchIsBonus() > 0)
                MainBonus.enabled = true;
            else
                MainBonus.enabled = false;
            
            // Prompts below run only when returning from a match, not on the first menu display.
            if(Menus.LastMode != 0)
            {
                // The rate prompt needs four things: it has not been shown before, the last game
                // was won, wins are at least equal to losses, and there are at least two wins. For
                // example, 2 wins and 2 losses qualifies, but 3 wins and 4 losses does not. The
                // flag is saved before prompting, so it appears at most once.
                if(Saver.GetBoolean("HasShared") == false &&
                   WonLastGame &&
                   Saver.GetInt("totalWins") >= Saver.GetInt("totalLosses") &&
                   Saver.GetInt("totalWins") >= 2)
                {
                    Saver.Set("HasShared", true);
                    Saver.Save();

                    Game.Menu.RateApp();
                }
                else
                {
                    // When the rate prompt is not shown, the return ad plays unless video gold is
                    // being offered. The bonus-match popup can then follow.
                    if(!OfferVideoGold)
                        Game.Menu.MenuReturnAd();
                
                    if(NextMatchIsBonus() > 0)
                        Game.Menu.Popup(Loc.L("BonusMatch"), Loc.L("BonusMatchBody"));
                }
            }
            
            // Main and ticker panels go up after any popups are queued.
            Game.Menu.Sho("Main");
            Game.Menu.Sho("Ticker");

            // Exactly one of the two logos is active, chosen by the pro setting.
            if(!Settings.IsPro)
            {
                MainLogo.gameObject.SetActive(true);
                MainLogoPro.gameObject.SetActive(false);
            }
            else
            {
                MainLogo.gameObject.SetActive(false);
                MainLogoPro.gameObject.SetActive(true);
            }
        }
        else
        {
            // Match branch. The achievement call is made at the start of every match.
            Game.Menu.Achievement("playAMatch", 100);
            
            Indoor.SetActive(false);
            Outdoor.SetActive(false);
            Bonus.SetActive(false);
            
            // Name labels are refreshed from Menus. The practice branch below then blanks the
            // opponent's.
            ScoreNameOpp.text = Menus.OpponentName.ToUpper();
            ScoreValueOpp.text = "0";
            
            ScoreNameYou.text = Menus.PlayerName.ToUpper();
            ScoreValueYou.text = "0";

            // Game modes above IndoorModes + OutdoorModes are bonus modes. For example, with
            // IndoorModes = 2 and OutdoorModes = 3, mode 6 sets EarlyBonus, any mode of 7 or more
            // sets LateBonus, and both reset NonBonusGames to 0.
            if(Mathf.Abs(Menus.GameMode) >= IndoorModes + OutdoorModes + 1)
            {
                Saver.Set("NonBonusGames", 0);
                if(Mathf.Abs(Menus.GameMode) == IndoorModes + OutdoorModes + 1)
                    Saver.Set("EarlyBonus", true);
                else
                    Saver.Set("LateBonus", true);
            }
            
            // Practice: the opponent's name and score are emptied and hidden, a fresh random setup
            // is generated, and the practice score box replaces the multiplayer one.
            if(mode < 0)
            {
                Menus.OpponentName = string.Empty;
            
                ScoreNameOpp.text = string.Empty;
                ScoreValueOpp.text = string.Empty;
                ScoreNameOpp.enabled = false;
                ScoreValueOpp.enabled = false;
            
                // Runs before the seed is read below, so side placement and target layouts use the
                // newly generated values.
                Menus.GenerateRandom();
                
                // The pause button is withheld during the first tutorial step.
                if(MidTutorial != 1)
                    Game.Menu.Sho("Pause");
                
                ScoreBoxMutli.enabled = false;
                ScoreBoxPractice.enabled = true;
            }
            else
            {
                ScoreBoxMutli.enabled = true;
                ScoreBoxPractice.enabled = false;
                ScoreNameOpp.enabled = true;
                ScoreValueOpp.enabled = true;
            }
            
            // Timer text is reset to its starting display.
            ScoreTimer.text = "40:00";
            
            // Stats are written onto the selected gun before it is equipped. GetGunStat index 0
            // gives accuracy, 2 gives reload speed and 1 gives recoil.
            Guns.AllGuns[SelectedGun].Accuracy = GetGunStat(SelectedGun, 0);
            Guns.AllGuns[SelectedGun].ReloadSpeed = GetGunStat(SelectedGun, 2);
            Guns.AllGuns[SelectedGun].Recoil = GetGunStat(SelectedGun, 1);
            
            // Unequipping first ensures Equip starts from an empty hand.
            Guns.Unequip();
            Guns.Equip(SelectedGun);
            
            GameObject coloredObj = null;

            // Picks the last child in transform order that is not the muzzle flash as the object
            // to tint.
            foreach(Transform t in Guns.Weapon.transform)
            {
                if(t.name != "MuzzleFlash")
                {
                    coloredObj = t.gameObject;
                }
            }
            
            // sharedMaterial edits the material asset itself, so every renderer using it changes
            // too. The ProPack look uses the diffuse shader with a gold tint, and otherwise the
            // mobile shader is used with shininess 1.
            if(Saver.GetBoolean("ProPack"))
            {
                coloredObj.renderer.sharedMaterial.shader = DiffuseShader;
                coloredObj.renderer.sharedMaterial.color = new Color(1.0f, 0.8f, 0.078f);
            }
            else
            {
                coloredObj.renderer.sharedMaterial.shader = MobileDiffuseShader;
                coloredObj.renderer.sharedMaterial.SetFloat("_Shininess", 1f);
            }
            
            // Environment from the absolute mode. Modes 1 to IndoorModes are indoor (centre x 0,
            // half-spacing 3.5). The next OutdoorModes values are outdoor (centre 100,
            // half-spacing 5, with a skybox and forward rendering). Anything higher is bonus
            // (centre 300, half-spacing 4). Indoor and outdoor runs also add one to their
            // persisted play counters.
            if(Mathf.Abs(mode) < IndoorModes + 1)
            {
                Indoor.SetActive(true);
                
                SuiteCenter = 0;
                SuiteOffset = 3.5f;
                Saver.Set("IndoorGamesPlayed", Saver.GetInt("IndoorGamesPlayed")+1);
            }
            else if(Mathf.Abs(mode) < IndoorModes + OutdoorModes + 1)
            {
                Outdoor.SetActive(true);
                
                camera.renderingPath = RenderingPath.Forward;
                camera.clearFlags = CameraClearFlags.Skybox;
                
                SuiteCenter = 100;
                SuiteOffset = 5;
                Saver.Set("OutdoorGamesPlayed", Saver.GetInt("OutdoorGamesPlayed")+1);
            }
            else
            {
                Bonus.SetActive(true);
                
                SuiteCenter = 300;
                SuiteOffset = 4;
            }
                
            // Unity's Mathf.Sign returns 1 for zero too, so a seed of zero or above puts the
            // player on the +offset side and the opponent's bullets on the -offset side. For
            // example, indoors the player is at x 3.5 and the opponent at -3.5. A negative seed
            // mirrors this.
            if(Mathf.Sign(Menus.RandomSeed) == 1)
            {
                transform.position = new Vector3(SuiteCenter + SuiteOffset, 0, 0);
                Guns.OpponentBulletPosition = new Vector3(SuiteCenter - SuiteOffset, 0, 0);
            }
            else
            {
                transform.position = new Vector3(SuiteCenter - SuiteOffset, 0, 0);
                Guns.OpponentBulletPosition = new Vector3(SuiteCenter + SuiteOffset, 0, 0);
            }
        
            // Targets follow Menus.GameMode. Modes that set coroutineString have their movement
            // started only after the countdown, while modes that call StartCoroutine directly
            // begin during the countdown.
            var targetMode = Mathf.Abs(Menus.GameMode);
            var coroutineString = "";
            
            // Count of direct children of the spawned plate set.
            if(targetMode == 1) // Ceramic Plates
            {
                Scaffolding.SetActive(true);
                ScaffoldingFloor.SetActive(true);
                
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Plates, new Vector3(0, 0, 0), Quaternion.identity);
                
                foreach(var t in InstantiatedTargets[0].transform)
                    PlatesRemaining++;
            }
            else if(targetMode == 2) // Clay Pigeons
            {
                GlassDivider.SetActive(true);
                
                // Two copies are placed mirrored across x, with the second one turned 180 degrees.
                // The first copy's children are then given a world rotation of 180 degrees about
                // y.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Dice, new Vector3(-SuiteOffset, -4.333561f, 11), Quaternion.identity);
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(Dice, new Vector3(SuiteOffset, -4.333561f, 11), Quaternion.Euler(new Vector3(0,180,0)));
                
                foreach(Transform t in InstantiatedTargets[0].transform)
                    t.eulerAngles = new Vector3(0,180,0);
            }
            else if(targetMode == 3) // Falling Blocks
            {
                BlockSpouts.SetActive(true);
                // Block dropping is deferred until after the countdown.
                coroutineString = "DropBlockTargets";
            }
            else if(targetMode == 4) // Shadow People
            {
                Scaffolding.SetActive(true);
                ScaffoldingSplit.SetActive(true);
                
                // Three targets: one at each player position and one at the suite centre. Their
                // movement starts immediately.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(ShadowTarget, new Vector3(SuiteCenter-SuiteOffset, -0.46f, 9), Quaternion.identity);
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(ShadowTarget, new Vector3(SuiteCenter+SuiteOffset, -0.46f, 9), Quaternion.identity);
                
                InstantiatedTargets[2] = (GameObject)Object.Instantiate(ShadowTarget, new Vector3(SuiteCenter, -0.46f, 9), Quaternion.identity);
                
                StartCoroutine("MoveShadowTarget");
            }
            else if(targetMode == 5) // Lightbulb Guy
            {
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Bulbs, new Vector3(0, 0, 0), Quaternion.identity);
                // The flare array is sized on the count of direct children, and the fill below
                // looks one level deeper for children named Flare. ActivateBulbs walks the whole
                // array, so it relies on each direct child holding one.
                BulbFlares = new GameObject[InstantiatedTargets[0].transform.childCount];
                var bulbFlareIndex = 0;
                
                foreach(Transform parentT in InstantiatedTargets[0].transform)
                {
                    foreach(Transform t in parentT)
                    {
                        if(t.name == "Flare")
                        {
                            BulbFlares[bulbFlareIndex] = t.gameObject;
                            bulbFlareIndex++;
                        }
                    }
                }
                
                // Lights the bulbs one by one during the countdown.
                StartCoroutine( ActivateBulbs() );
            }
            else if(targetMode == 6) // Blacksmith
            {
                Scaffolding.SetActive(true);
                
                // Anvil index 0 takes the x sign of the player's side. A negative seed puts the
                // player at -offset, and index 0 at -4.
                if(Menus.RandomSeed < 0)
                {
                    InstantiatedTargets[0] = (GameObject)Object.Instantiate(Anvil, new Vector3(-4, 2.7f, 13.5f), Quaternion.identity);
                    InstantiatedTargets[1] = (GameObject)Object.Instantiate(Anvil, new Vector3(4, 2.7f, 13.5f), Quaternion.Euler(new Vector3(0,180,0)));
                }
                else
                {
                    InstantiatedTargets[1] = (GameObject)Object.Instantiate(Anvil, new Vector3(-4, 2.7f, 13.5f), Quaternion.identity);
                    InstantiatedTargets[0] = (GameObject)Object.Instantiate(Anvil, new Vector3(4, 2.7f, 13.5f), Quaternion.Euler(new Vector3(0,180,0)));
                }
            }
            else if(targetMode == 7) // Robots
            {
                RobotSpouts.SetActive(true);
                ConveyorBelts.SetActive(true);
            
                // One health slot per robot material, and one robot spawned per slot. The robots
                // start parked out of view at z -200 until MoveRobots brings them in.
                RobotHealth = new float[RobotMat.Length];
            
                for(i = 0; i < RobotMat.Length; i++)
                    InstantiatedTargets[i] = (GameObject)Object.Instantiate(Robot, new Vector3(0, -12, -200), Quaternion.Euler(new Vector3(0, 180)));
                
                // The belt animation starts now, but robot movement waits for the countdown.
                StartCoroutine( ConveyorBelt() );
                
                coroutineString = "MoveRobots";
            }
            else if(targetMode == 8) // Knockout
            {
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(ReflexTarget, new Vector3(SuiteCenter-SuiteOffset, -18, 14.8f), Quaternion.Euler(new Vector3(-90, 180, 0)));
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(ReflexTarget, new Vector3(SuiteCenter+SuiteOffset, -18, 14.8f), Quaternion.Euler(new Vector3(-90, 180, 0)));
                
                // Each target's lights are collected by child name: Yellow into slot 0, Green into
                // slot 1 and Red into slot 2. GreenWalk is kept separately, per target.
                ReflexFlares0 = new GameObject[3];
                ReflexFlares1 = new GameObject[3];
                
                for(i = 0; i < 2; i++)
                {
                    foreach(Transform t in InstantiatedTargets[i].transform)
                    {
                        if(t.name == "Green")
                        {
                            if(i == 0)
                            {
                                ReflexFlares0[1] = t.gameObject;
                            }
                            else
                            {
                                ReflexFlares1[1] = t.gameObject;
                            }
                        }
                        else if(t.name == "Yellow")
                        {
                            if(i == 0)
                            {
                                ReflexFlares0[0] = t.gameObject;
                            }
                            else
                            {
                                ReflexFlares1[0] = t.gameObject;
                            }
                        }
                        else if(t.name == "Red")
                        {
                            if(i == 0)
                            {
                                ReflexFlares0[2] = t.gameObject;
                            }
                            else
                            {
                                ReflexFlares1[2] = t.gameObject;
                            }
                        }
                        else if(t.name == "GreenWalk")
                        {
                            if(i == 0)
                            {
                                ReflexWalkFlare0 = t.gameObject;
                            }
                            else
                            {
                                ReflexWalkFlare1 = t.gameObject;
                            }
                        }
                    }
                }
                
                coroutineString = "MoveReflexTarget";
            }
            else if(targetMode == 9) // Balloons
            {
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Balloon, new Vector3(SuiteCenter, 0, 0), Quaternion.identity);
                BalloonsRemaining = 0;
                // Child names must parse as integers from 0 to childCount - 1, because each child
                // is stored at the index its name gives. Each balloon then gets its own
                // MoveBalloon coroutine with that index.
                Balloons = new Transform[InstantiatedTargets[0].transform.childCount];
                foreach(Transform t in InstantiatedTargets[0].transform)
                {
                    BalloonsRemaining++;
                    Balloons[int.Parse(t.name)] = t;
                }
                
                for(i = 0; i < Balloons.Length; i++)
                    StartCoroutine( MoveBalloon(Balloons[i], i) );
            }
            else if(targetMode == 10) // Race Cars
            {
                RaceCourse.SetActive(true);
                
                // Car index 0 is placed on the player's side, matching the seed rule used for
                // player placement.
                if(Menus.RandomSeed < 0)
                {
                    InstantiatedTargets[0] = (GameObject)Object.Instantiate(Car, new Vector3(SuiteCenter-SuiteOffset, -4.5f, 0), Quaternion.identity);
                    InstantiatedTargets[1] = (GameObject)Object.Instantiate(Car, new Vector3(SuiteCenter+SuiteOffset, -4.5f, 0), Quaternion.identity);
                }
                else
                {
                    InstantiatedTargets[0] = (GameObject)Object.Instantiate(Car, new Vector3(SuiteCenter+SuiteOffset, -4.5f, 0), Quaternion.identity);
                    InstantiatedTargets[1] = (GameObject)Object.Instantiate(Car, new Vector3(SuiteCenter-SuiteOffset, -4.5f, 0), Quaternion.identity);
                }
                
                // Each car contributes up to four children named Wheel, stored in child order.
                // Separate counters are used per car.
                CarWheels0 = new Transform[4];
                var index0 = 0;
                CarWheels1 = new Transform[4];
                var index1 = 0;
                
                for(i = 0; i < 2; i++)
                {
                    foreach(Transform t in InstantiatedTargets[i].transform)
                    {
                        if(t.name == "Body")
                        {
                            // The material follows position rather than index: the car at
                            // SuiteCenter - SuiteOffset always gets CarMats[0], and the other gets
                            // CarMats[1].
                            if(Menus.RandomSeed < 0)
                            {
                                if(i == 0)
                                    t.renderer.material = CarMats[0];
                                else
                                    t.renderer.material = CarMats[1];
                            }
                            else
                            {
                                if(i == 0)
                                    t.renderer.material = CarMats[1];
                                else
                                    t.renderer.material = CarMats[0];
                            }
                        }
                        else if(t.name == "Wheel")
                        {
                            if(i == 0)
                            {
                                CarWheels0[index0] = t;
                                index0++;
                            }
                            else
                            {
                                CarWheels1[index1] = t;
                                index1++;
                            }
                        }
                        else if(t.name == "CarIndicator")
                        {
                            // Only car 0, the player's car, shows its indicator.
                            if(i == 0)
                            {
                                t.gameObject.SetActive(true);
                            }
                        }
                        
                    }
                }
                
                // Progress slots for the two cars, driven by the CarsGenerator coroutine started
                // immediately.
                CarProgresses = new float[2];
                StartCoroutine(new CarsGenerator(this).GetEnumerator());
            }
            else if(targetMode == 11) // UFOs
            {
                // UFOs start three units further out than the player positions and 30 units deep.
                // Each one gets its own body and shadow material, plus a flare colour by index.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(UFO, new Vector3(SuiteCenter-SuiteOffset-3, -4, 30), Quaternion.identity);
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(UFO, new Vector3(SuiteCenter+SuiteOffset+3, -4, 30), Quaternion.identity);
                
                for(i = 0; i < 2; i++)
                {
                    InstantiatedTargets[i].renderer.material = UFOMats[i];
                
                    foreach(Transform t in InstantiatedTargets[i].transform)
                    {
                        if(t.name == "Shadow")
                        {
                            t.renderer.material = UFOLightMats[i];
                        }
                        else if(t.name == "FlareSide")
                        {
                            var flare = t.gameObject.GetComponent("LensFlare") as LensFlare;
                            
                            if(i == 0)
                                flare.color = new Color(1,1,0.25f);
                            else
                                flare.color = new Color(1,0.25f,1);
                        }
                    }
                }
                
                // Speeds are zeroed before MoveUFO reads them.
                LeftUFOSpeed = 0;
                RightUFOSpeed = 0;
                StartCoroutine("MoveUFO");
            }
            else if(targetMode == 12) // Fireworks
            {
                // Spawned at a fixed x of 100, and FireworksRemaining counts its direct children.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Fireworks, new Vector3(100, 0, 0), Quaternion.identity);
                
                foreach(var t in InstantiatedTargets[0].transform)
                    FireworksRemaining++;
            }
            else if(targetMode == 13) // Motorcycles
            {   
                TireTracks.SetActive(true);
                
                // Tires sit on the outdoor ground height at depth 18.5.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Tire, new Vector3(SuiteCenter-SuiteOffset, OutdoorGroundPosition(18.5f), 18.5f), Quaternion.identity);
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(Tire, new Vector3(SuiteCenter+SuiteOffset, OutdoorGroundPosition(18.5f), 18.5f), Quaternion.identity);
                
                // The flipped tire is always the opponent's. A positive seed puts the player at
                // +offset, so tire 0 at -offset is rotated. A negative seed puts the player at
                // -offset, so tire 1 is rotated.
                var tireIndex = 0;
                if(Menus.RandomSeed < 0) // Switches position
                    tireIndex = 1;

                foreach(Transform t in InstantiatedTargets[tireIndex].transform)
                {
                    if(t.name == "Wheel" || t.name == "Rim")
                        t.localEulerAngles = new Vector3(0, 180, 270);
                }
                
                // Progress slots for the two tires, read by MoveTires, which also starts
                // immediately.
                TireProgresses = new float[2];
                StartCoroutine("MoveTires");
            }
            else if(targetMode == 14) // Whack a Mole
            {
                MoleMounds.SetActive(true);
                
                // Seven moles at fixed mound positions.
                InstantiatedTargets[0] = (GameObject)Object.Instantiate(Mole, new Vector3(100, 0, 21.46788f), Quaternion.identity);
                InstantiatedTargets[1] = (GameObject)Object.Instantiate(Mole, new Vector3(100, 0, 42.66522f), Quaternion.identity);
                InstantiatedTargets[2] = (GameObject)Object.Instantiate(Mole, new Vector3(100, 0, 73.07445f), Quaternion.identity);
                InstantiatedTargets[3] = (GameObject)Object.Instantiate(Mole, new Vector3(81, 0, 35.11809f), Quaternion.identity);
                InstantiatedTargets[4] = (GameObject)Object.Instantiate(Mole, new Vector3(119, 0, 35.11809f), Quaternion.identity);
                InstantiatedTargets[5] = (GameObject)Object.Instantiate(Mole, new Vector3(86, 0, 59.04348f), Quaternion.identity);
                InstantiatedTargets[6] = (GameObject)Object.Instantiate(Mole, new Vector3(114, 0, 59.04348f), Quaternion.identity);
                
                // Each mole is sunk one unit below the ground height at its depth, and that y is
                // stored so MoveMoles can return it to rest.
                MoleStartingHeights = new float[MoleMounds.transform.childCount];
                
                for(i = 0; i < MoleStartingHeights.Length; i++)
                {
                    var height = OutdoorGroundPosition(InstantiatedTargets[i].transform.position.z);
                    height -= 1;
                    
                    var molePosition = InstantiatedTargets[i].transform.position;
                    molePosition.y = height;
                    InstantiatedTargets[i].transform.position = molePosition;
                    
                    MoleStartingHeights[i] = InstantiatedTargets[i].transform.position.y;
                }
                
                coroutineString = "MoveMoles";
            }
            else if(targetMode == 15) // SlotMachine
            {
                // The slot machine restarts from state 0 with no spins counted.
                SlotMachineState = 0;
                SlotIterations = 0;
                SlotMachine.SetActive(true);
            }
            else if(targetMode == 16) // Oysters
            {
                Oysters.SetActive(true);
                
                OysterIterations = 0;
                
                // Each oyster is closed and its gold bar hidden, so the mode starts with no prizes
                // showing.
                foreach(Transform oyster in Oysters.transform)
                {
                    foreach(Transform t in oyster)
                    {
                        if(t.name == "GoldBar")
                        {
                            t.gameObject.SetActive(false);
                        }
                        else if(t.name == "Top")
                        {
                            t.localEulerAngles = Vector3.zero;
                        }
                    }
                }
            }
                
            // The weapon starts reloading during the countdown.
            StartCoroutine( gameObject.GetComponent<Guns>().Reload() );
            
            ScoreMenu.SetActive(true);
            
            // The bonus countdown label uses the same threshold as the bonus environment.
            if(Mathf.Abs(Menus.GameMode) > IndoorModes + OutdoorModes)
                CountdownBonus.gameObject.SetActive(true);
            else
                CountdownBonus.gameObject.SetActive(false);
            
            Game.Menu.Sho("Countdown");
            
            // Countdown images are ordered 3, 2, 1.
            var countdowns = new GUITexture[3];
            
            countdowns[0] = (GUITexture)Game.Menu.Get("Countdown3");
            countdowns[1] = (GUITexture)Game.Menu.Get("Countdown2");
            countdowns[2] = (GUITexture)Game.Menu.Get("Countdown1");
            
            for(i = 0; i < countdowns.Length; i++)
            {
                FX.PlayOneShot(BeepLow, 0.7f);
                
                countdowns[i].gameObject.SetActive(true);
                
                // Each number fades from alpha 0.5 to 0 at 0.45 per second, which is about 1.1
                // seconds per step and about 3.3 seconds for all three. The bonus label fades in
                // step with each number.
                var tempAlpha = 0.5f;
                
                while(tempAlpha > 0)
                {
                    tempAlpha -= Time.deltaTime * 0.45f;
                    
                    var countdownColor = countdowns[i].color;
                    countdownColor.a = tempAlpha;
                    countdowns[i].color = countdownColor;
                    
                    var bonusColor = CountdownBonus.color;
                    bonusColor.a = tempAlpha;
                    CountdownBonus.color = bonusColor;
                    
                    yield return null;
                }
                
                countdowns[i].gameObject.SetActive(false);
            }
            
            // The high beep marks the start, after the three low beeps.
            FX.PlayOneShot(BeepHigh, 0.7f);
            
            // Opponent fire is enabled before the gun HUD appears, and player fire and reload are
            // enabled after it.
            Guns.AllowOpponentFire = true;
            
            Game.Menu.Sho("Guns");
            Game.Menu.Sho("GunsAmmo");
            Game.Menu.Sho("GunsCrosshair");
            Game.Menu.Sho("GunsReload");
            
            Guns.AllowFireReload = true;

            // Deferred movement for modes that named one. It is started by string, so the method
            // is found by name on this component.
            if(coroutineString != string.Empty)
                StartCoroutine( coroutineString );
            
            // RunGame takes over once all setup and the countdown are done.
            StartCoroutine("RunGame");
        }
    }

    /// <summary>
    /// These wrappers expose generator classes under method names, so StartCoroutine with a string
    /// can start them.
    /// </summary>
    public virtual IEnumerator DropBlockTargets() => new GuncrafterRoutine(this).GetEnumerator();
    public virtual IEnumerator MoveRobots() => new RobotsGenerator(this).GetEnumerator();
    public virtual IEnumerator MoveTires() => new TiresGenerator(this).GetEnumerator();

    /// <summary>
    /// Enables each bulb flare in array order, with a zap sound and a 0.1-second gap between them.
    /// For example, ten flares take about one second.
    /// </summary>
    public virtual IEnumerator ActivateBulbs()
    {
        for(int i = 0; i < BulbFlares.Length; i++)
        {
            BulbFlares[i].SetActive(true);
            FX.PlayOneShot(ZapReverse, 0.2f);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
