/*
 * Turns each bullet's raycast hit into physics pushes, sounds, effects and points, and prepares a
 * round before play starts. GunsHit reads the layer of the collider in Bullet.RayHit and runs one
 * branch for it. Each branch checks which side may hit the object, using OwnerHit,
 * InstantiatedTargets[0]/[1] or the sign of Menus.RandomSeed, and then calls Score. Score updates
 * ScoreYou or ScoreOpp, and in networked play without the sim it sends your points under the name
 * OpponentScore, the same name as the method here that adds such a value to ScoreOpp. SetupGame
 * resets the state these branches share at the start of a round: the chain flags and materials,
 * robot health, plate and shatter counters, and the slot and reflex states. BeginGame,
 * FakeFindMatch and CameraSway are coroutines for the versus screen, the match-search text and the
 * idle camera motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Only use here is muting its AudioSource in SetupGame for ranked and versus rounds.
	/// </summary>
	GameObject FXHolder;
	/// <summary>
	/// Assigned in SetupGame from the object returned by the current gun's SoundSystem, and its
	/// clip is copied onto the object named AOne.
	/// </summary>
	AudioSource ExtraSource;
	/// <summary>
	/// Empty here; SetupGame calls it with true, so any effect comes from an override.
	/// </summary>
	public virtual void RedoAmmo(bool Full) { }
	/// <summary>
	/// Empty here; SetupGame calls it once per setup, so any effect comes from an override.
	/// </summary>
	public virtual void UpdateWheel() { }
	
	/// <summary>
	/// A null collider means the ray hit nothing, and then nothing happens. Otherwise exactly one
	/// layer branch runs. In every handled layer a hit by you calls ShotHit first, and hits on
	/// unlisted layers are ignored. Bullet.WasYou separates the local player's shots from the
	/// opponent's, and most branches use it both for ownership checks and for which score to
	/// change.
	/// </summary>
	public virtual void GunsHit( BulletInfo Bullet )
	{
		//rigid
		if (Bullet.RayHit.collider != null)
		{
						
			GameObject HitObject = Bullet.RayHit.collider.gameObject;
			// Layer numbers are compared directly, so moving an object to another layer in the
			// scene changes which rules apply to it.
			int HitLayer = HitObject.layer;
			
			
			
			//chains
			
			if (HitLayer == 10)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				
				
				//make sure it's the targets too
				if	(OwnerHit(Bullet.WasYou, HitObject.transform))
				{
					//drop da chain
					
					float newX = HitObject.rigidbody.velocity.x + (
						(HitObject.transform.position.x - Bullet.Origin.x)*(1)
						+ UnityEngine.Random.Range(-4f, 4f)
						)
						;
					// The shove grows with the chain's horizontal distance from the shot's origin.
					// Example: chain at x=5, origin x=2 and a random value of 1 add 4 to the x
					// velocity, and the next line adds 20 to z.
					HitObject.rigidbody.velocity = new Vector3(newX,HitObject.rigidbody.velocity.y,HitObject.rigidbody.velocity.z);
					HitObject.rigidbody.velocity = new Vector3(HitObject.rigidbody.velocity.x,HitObject.rigidbody.velocity.y,HitObject.rigidbody.velocity.z + 20);
					
					// Set to true only on the hit that first raises a side's destroyed flag, so
					// the 15-point bonus is paid once per flag and later breaks on that side score
					// 3.
					bool ChainCompletion = false;
					
					Chain MyChainDamage = (Chain) HitObject.GetComponent(typeof(Chain));
					// Damage also selects the material. The index is clamped to the last entry of
					// ChainMats, so with 4 materials a Damage of 6 shows ChainMats[3].
					MyChainDamage.Damage++;
					
					
					
					
					
					//change da material loll
					HitObject.renderer.material = ChainMats[ Mathf.Clamp(MyChainDamage.Damage,0,ChainMats.Length-1) ];
					
					// Your chains break at 6 damage and the opponent's at 4. The parent named "0"
					// sets the left flag, and any other parent sets the right one.
					if (Bullet.WasYou)
					{
						//wreck it if its time
						if (MyChainDamage.Damage >= 6)
						{
							//which one?
							if (HitObject.transform.parent.name == "0")
							{
								if (ChainDestroyedLeftYou == false)
								{
									ChainCompletion = true;
								}
								ChainDestroyedLeftYou = true;
							}
							else
							{
								if (ChainDestroyedRightYou == false)
								{
									ChainCompletion = true;
								}
								ChainDestroyedRightYou = true;
							}
							// Unity's Destroy is deferred to the end of the frame, so the scoring
							// below still runs for this hit.
							Destroy(HitObject);
						}
						
						
						if (ChainCompletion == true)
						{
							// 15 for the first break of this side, otherwise 3 for any damaging
							// hit, including hits that do not break the chain.
							Score(Bullet.WasYou,15);
						}
						else
						{
							Score(Bullet.WasYou,3);
						}
					}
					else
					{
						//wreck it if its time
						if (MyChainDamage.Damage >= 4)
						{
							//which one?
							if (HitObject.transform.parent.name == "0")
							{
								// Same left/right bookkeeping as above, but with the opponent's
								// flags and the lower threshold of 4.
								if (ChainDestroyedLeftOpp == false)
								{
									ChainCompletion = true;
								}
								ChainDestroyedLeftOpp = true;
							}
							else
							{
								if (ChainDestroyedRightOpp == false)
								{
									ChainCompletion = true;
								}
								ChainDestroyedRightOpp = true;
							}
							Destroy(HitObject);
						}
						
						
						if (ChainCompletion == true)
						{
							Score(Bullet.WasYou,15);
						}
						else
						{
							Score(Bullet.WasYou,3);
						}
					}
					
				}

				
			}//end chain check
			else if (HitLayer == 11)
			{
				
				//billoards

				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				// Your bullets count only on objects whose root is InstantiatedTargets[0], and the
				// opponent's only on InstantiatedTargets[1].
				if ((((Bullet.WasYou == true) && (HitObject.transform.root.gameObject == InstantiatedTargets[0])) || 
					((Bullet.WasYou == false) && (HitObject.transform.root.gameObject == InstantiatedTargets[1]))))
				{

				
					float Force = 2;
					
					// Low hits below y=-3.5 score 2 but shove the billboard gently (Force 0.25);
					// higher hits score 1 with Force 2.
					if (HitObject.transform.position.y < -3.5f)
					{
						Score(Bullet.WasYou,2);
						Force = 0.25f;
					}
					else
					{
						Score(Bullet.WasYou,1);
					}
					
					
					// Example with Force 2: the parent sits 1.5 right of the origin, so the x
					// velocity gains 1.5*2*2=6 plus a random value in -16..16, and the next step
					// adds 20 to z (2.5 when Force is 0.25).
					float newX = HitObject.transform.parent.rigidbody.velocity.x + 
						( (HitObject.transform.parent.position.x - Bullet.Origin.x)*2*Force + 
							UnityEngine.Random.Range(-8f,8f) * Force
							) 
						;
					
					
					HitObject.transform.parent.rigidbody.velocity = new Vector3(newX,
						HitObject.transform.parent.rigidbody.velocity.y,
						HitObject.transform.parent.rigidbody.velocity.z );
					
					
					
					HitObject.transform.parent.rigidbody.velocity = new Vector3(HitObject.transform.parent.rigidbody.velocity.x,
						HitObject.transform.parent.rigidbody.velocity.y,
						HitObject.transform.parent.rigidbody.velocity.z + 10 * Force );
					
				}
				
				
			}//end billboard check
			
			//small billboards
			else if (HitLayer == 12)
			{
				//see what guns
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				// No ownership check here: either side can break any small billboard and score for
				// it.
				ShowFragments(Bullet.WasYou, HitObject.transform.position, HitObject.renderer.material);
				
				// Opponent hits play at 60% volume.
				float Adjust = 1;
				if (Bullet.WasYou == false)
				{
					Adjust = 0.6f;
				}
				
				FX.pitch = UnityEngine.Random.Range(0.95f,1.15f);
				
				// GC0 scores 1, GC1 scores 3 and any other name scores 9, with louder dings for
				// the cheaper ones. Example: an opponent hit on GC1 scores 3 and plays at
				// 0.5*0.6=0.3.
				if (HitObject.name == "GC0")
				{
					Score(Bullet.WasYou,1);
					FX.PlayOneShot(Ding,0.7f * Adjust);
				}
				else if (HitObject.name == "GC1")
				{
					Score(Bullet.WasYou,3);
					FX.PlayOneShot(Ding,0.5f * Adjust);
				}
				else
				{
					Score(Bullet.WasYou,9);
					FX.PlayOneShot(Ding,0.4f * Adjust);
				}
				
				// Removed whichever side shot it, after its fragments and sound have started.
				Destroy(HitObject);
			}//end small casino billboards
			
			//targets
			else if (HitLayer == 14)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//boom
				float newX = HitObject.transform.parent.rigidbody.velocity.x + 
					( (HitObject.transform.position.x - Bullet.Origin.x)*2 + 
						UnityEngine.Random.Range(-8f,8f)
						) 
					;
				
				
				// The push goes to the parent's rigidbody, away from the shot's origin
				// horizontally. The next step adds 7 up and 6 forward.
				HitObject.transform.parent.rigidbody.velocity = new Vector3(newX,
					HitObject.transform.parent.rigidbody.velocity.y,
					HitObject.transform.parent.rigidbody.velocity.z );
				
				
				
				//bounce it up
				
				HitObject.transform.parent.rigidbody.velocity = new Vector3(HitObject.transform.parent.rigidbody.velocity.x,
					HitObject.transform.parent.rigidbody.velocity.y + 7,
					HitObject.transform.parent.rigidbody.velocity.z + 6 );
				
				// The int overload of Random.Range excludes its upper bound, so each spin
				// component is a whole number from -20 to 19.
				HitObject.transform.parent.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(-20,20));
				
				// Parent names "0" to "3" give pitches 0.9 to 1.2 in steps of 0.1, and any other
				// name gives 1.3.
				string TargetNumber = HitObject.transform.parent.name;
				
				//audio function
				float Pitch;
				
				if (TargetNumber == "0")
				{
					Pitch = 0.9f;
				}
				else if (TargetNumber == "1")
				{
					Pitch = 1.0f;
				}
				else if (TargetNumber == "2")
				{
					Pitch = 1.1f;
				}
				else if (TargetNumber == "3")
				{
					Pitch = 1.2f;
				}
				else
				{
					Pitch = 1.3f;
				}
				
				float MyVolume;
				if ( Bullet.WasYou == true )
				{
					MyVolume = .6f;
				}
				else
				{
					MyVolume = .3f;
				}
				// Volume falls with distance from this object. Example: at distance 22, FactorSide
				// is 0.5, so your hit plays at 0.6*0.5=0.3. Closer than 11, the factor exceeds 1.
				float FactorSide = 11/Vector3.Distance(transform.position,HitObject.transform.position);
				
				FX.pitch = Pitch;
				// The int Random.Range excludes the array length, so any clip can be picked and
				// the index stays in range.
				FX.PlayOneShot(SmallMetalSounds[UnityEngine.Random.Range(0,SmallMetalSounds.Length)], MyVolume * FactorSide); 
				
				
				
				
				
				
				//find all the dice
				foreach (Transform MyDice in HitObject.transform)
				{
					// Only children that are also on layer 14 are flashed.
					if (MyDice.gameObject.layer == 14) //die
					{
						StartCoroutine(FlashDice(MyDice.gameObject));
					}
				}
				
				// Points equal the hit object's name read as an integer, so the name must be
				// numeric or int.Parse throws.
				Score(Bullet.WasYou,int.Parse(HitObject.name));
				
			} //end targets
			else if (HitLayer == 28)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				
				//bulb
				int BulbNumber = int.Parse(HitObject.transform.parent.name);
								
				// The parent's name gives the bulb number, and the points are that number plus 1
				// (bulb "4" scores 5). The loop stops at the first child named Flare, and if that
				// flare is inactive in the hierarchy, nothing scores.
				foreach (Transform MyFlare in HitObject.transform.parent)
				{
					if (MyFlare.name == "Flare")
					{
						if (MyFlare.gameObject.activeInHierarchy)
						{
							Score(Bullet.WasYou,BulbNumber+1);
							StartCoroutine(HitBulb(MyFlare.gameObject));
						}
						break;
					}
				}
			}//end bulb
			else if (HitLayer == 16) //fireworks
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				// A firework renamed "L" has already been lit; further hits score 2 and do nothing
				// else.
				if (HitObject.name == "L")
				{
					Score(Bullet.WasYou,2);
				}
				else
				{
					Score(Bullet.WasYou,1);

					// Renaming marks the firework as lit, so its fuse, sound and launch routine
					// start only once.
					HitObject.name = "L";
					
					//do am toaster fuse
					foreach (Transform child in HitObject.transform)
					{
						if (child.name == "Fuse")
						{
							foreach (Transform SubChild in child)
							{
								SubChild.gameObject.SetActive(true);
							}
						}
					}
					
					//play sfx
					FX.pitch = UnityEngine.Random.Range(0.95f,1.25f);
					// Volume is 10 divided by the distance to this object, so nearer fireworks are
					// louder; at distance 20 the volume is 0.5.
					FX.PlayOneShot(FireworkFuse, 10/Vector3.Distance(transform.position,HitObject.transform.position)); 
					
					//begin upwards movement
					StartCoroutine(new FireworkRoutine(HitObject.transform, this).GetEnumerator());
				}
				
			}//end fireworks
			else if (HitLayer == 17)
			{
				
				//ufo
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				// A hit counts only if the UFO's parent matches the shooter's side for the sign of
				// Menus.RandomSeed. For your bullets that is target 0 when the seed is negative
				// and target 1 when it is positive, and the opponent's sides are the reverse. A
				// seed of 0 makes no UFO hit count.
				bool Correct = false;
				
				if (Bullet.WasYou)
				{				
					if ((HitObject.transform.parent.gameObject == InstantiatedTargets[0]) && Menus.RandomSeed < 0)
					{
						Correct = true;
						HitUFO(true);
					}
					else if ((HitObject.transform.parent.gameObject == InstantiatedTargets[1]) && Menus.RandomSeed > 0)
					{
						Correct = true;
						HitUFO(false);
					}
				}
				else
				{
					if ((HitObject.transform.parent.gameObject == InstantiatedTargets[1]) && Menus.RandomSeed < 0)
					{
						Correct = true;
						HitUFO(false);
					}
					else if ((HitObject.transform.parent.gameObject == InstantiatedTargets[0]) && Menus.RandomSeed > 0)
					{
						Correct = true;
						HitUFO(true);
					}
				}
				
				if (Correct == true)
				{
					// The child named "0" scores 2 and plays the hit sound; other parts score 1
					// silently.
					if (HitObject.name == "0")
					{
						Score(Bullet.WasYou,2);
						FX.pitch = UnityEngine.Random.Range(0.95f,1.25f);
						FX.PlayOneShot(UFOHit,1.0f); 
					}
					else
					{
						Score(Bullet.WasYou,1);
					}
				}
			}//end ufos
			else if (HitLayer == 18)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
								
				//car
				if (Bullet.WasYou && (HitObject.transform.root.gameObject == InstantiatedTargets[0]))
				{
					// Car hits give no points here; they only rev and start HitCar for target 0.
					FX.pitch = UnityEngine.Random.Range(0.95f,1.25f);
					FX.PlayOneShot(CarRev, 0.8f); 
				
					StartCoroutine(HitCar(0));
					
					//gamecenter
					if ( (Menus.GameMode > 0) && (Menus.IsSim == false) )
					{
						// Reported only in networked play without the sim.
						Menus.GameCenterSend("Camera", "GameCenterHitCar", string.Empty, true);	
					}
				}
				else if ((Bullet.WasYou == false) && (HitObject.transform.root.gameObject == InstantiatedTargets[1]) && (Menus.IsSim == true) )
				{
					// Opponent car hits are acted on only when the opponent is simulated.
					FX.pitch = UnityEngine.Random.Range(0.95f,1.25f);
					FX.PlayOneShot(CarRev, 0.6f); 
				
					StartCoroutine(HitCar(1));
				}
			}//end car
			else if (HitLayer == 19)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//toast shat
				HitObject.SetActive(false);
				
				// ShatterIndex picks the slot for this plate's shatter object. It grows by one per
				// plate and is reset to 0 in SetupGame.
				ShatteredTargets[ShatterIndex] = (GameObject)Instantiate( PlateShatter,HitObject.transform.position, Quaternion.identity );
				// Scale follows the plate's size: a plate with x scale 0.28 gives a shatter object
				// twice its normal size.
				ShatteredTargets[ShatterIndex].transform.localScale = Vector3.one*HitObject.transform.localScale.x/0.14f;
				
				
				foreach (Transform Shattercur in ShatteredTargets[ShatterIndex].transform)
				{
					//scale shatterrs
					Shattercur.localScale = new Vector3(0.12f,0.12f,0.12f)*UnityEngine.Random.Range(0.3f,1.2f);
					
					//angulars
					Shattercur.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(8,14));
				
					//ham
					Shattercur.renderer.material = HitObject.renderer.material;
					
					//vels
					Shattercur.rigidbody.velocity = new Vector3((HitObject.transform.position.x - Bullet.Origin.x)*2 + UnityEngine.Random.Range(-30,30), UnityEngine.Random.Range(0, 15), UnityEngine.Random.Range(10,30));;
					
					// Each piece gets a random size (0.036 to 0.144), a random spin, the plate's
					// material and a push away from the shot's origin. Then it is handed to
					// DestroyShatterPieces.
					StartCoroutine(DestroyShatterPieces(Shattercur));	
				}
				
				ShatterIndex++;
				
				PlatesRemaining--;
				
				//score
				if (Menus.GameMode != 0)
				{
					// In GameMode 0 plates give no points. Otherwise the points are the plate's
					// name read as an integer.
					Score(Bullet.WasYou,int.Parse(HitObject.name));
				}
				
				if (PlatesRemaining == 0 && Menus.GameEnded == false )
				{
					// Fires when the last plate goes, and only while the game has not ended.
					StartCoroutine( ObjectiveCompleted(1) );
				}
			}//end toaster
			else if (HitLayer == 21)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				//tier
				if ((Bullet.WasYou == true) && (HitObject == InstantiatedTargets[0]) )
				{
					// The value passed is how far above the tire's own position the ray hit; a
					// negative value means below.
					StartCoroutine(HitTire(0,Bullet.RayHit.point.y - HitObject.transform.position.y, Bullet.WasYou));
				}
				else if ((Bullet.WasYou == false) && (HitObject == InstantiatedTargets[1]) )
				{
					StartCoroutine(HitTire(1,Bullet.RayHit.point.y - HitObject.transform.position.y, Bullet.WasYou));
				}
			}//end tier
			else if (HitLayer == 22)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//bike tier
				if ((Bullet.WasYou == true) && (HitObject.transform.parent.gameObject == InstantiatedTargets[0]))
				{
					// Bike tires are matched through their parent, and the height offset is scaled
					// by 4. A hit 0.1 above the parent passes 0.4.
					StartCoroutine(HitTire(0,(Bullet.RayHit.point.y - HitObject.transform.parent.position.y)*4, Bullet.WasYou));
				}
				else if ((Bullet.WasYou == false) && (HitObject.transform.parent.gameObject == InstantiatedTargets[1]) )
				{
					StartCoroutine(HitTire(1,(Bullet.RayHit.point.y - HitObject.transform.parent.position.y)*4, Bullet.WasYou));
				}
			}//end bike tier
			else if (HitLayer == 23)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//robot
				if (OwnerHit(Bullet.WasYou, HitObject.transform))
				{
					
					// The root's name indexes RobotHealth, which SetupGame creates with two
					// entries, so the root must be named "0" or "1".
					int RobotNumber = int.Parse(HitObject.transform.root.gameObject.name);
					
					float OriginalHealth = RobotHealth[RobotNumber];
					
					//take a health hit
					RobotHealth[RobotNumber] -= int.Parse(HitObject.name) * 0.1f;
					
					//discolour
					Color RobotColor = RobotMat[RobotNumber].color;
					// Health fades the green and blue channels from 1 at full health to 0.5 at
					// zero. Example: a part named "3" takes health from 1 to 0.7, giving 0.85 for
					// both.
					RobotColor.g = 0.5f + RobotHealth[RobotNumber] * 0.5f;
					RobotColor.b = 0.5f + RobotHealth[RobotNumber] * 0.5f;
					RobotMat[RobotNumber].color = RobotColor;
					
					// The 10-point kill bonus and the death sound come only on the hit that takes
					// health from above zero to zero or below.
					if ((OriginalHealth > 0) && (RobotHealth[RobotNumber] <= 0))
					{
						Score(Bullet.WasYou,10);
						//its dead
						StartCoroutine( KilledRobot(HitObject) );
						
						
						
						FX.pitch = UnityEngine.Random.Range(0.95f,1.15f);
						if (Bullet.WasYou == true)
						{
							FX.PlayOneShot(RobotDying,0.8f); 
						}
						else
						{
							FX.PlayOneShot(RobotDying,0.5f); 
						}
					}
					else
					{
						Score(Bullet.WasYou,int.Parse(HitObject.name));
					}
				}
				
				
			}//end robit
			else if (HitLayer == 24)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				//balloon
				if (Bullet.WasYou || Menus.IsSim)
				{			
					HitBalloon(Bullet.WasYou, HitObject);
				
					if ( (Bullet.WasYou == true) && (Menus.GameMode > 0) && (Menus.IsSim == false) )
					{
						Menus.GameCenterSend("Camera", "GameCenterHitBalloon",HitObject.name, true);	
					}
				}	
			}
			else if (HitLayer == 25)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//fishies
				Score(Bullet.WasYou,1);		
			}//end fish
				
			else if (HitLayer == 26)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//reflex
				if (ReflexTargetState == 1)
				{
					if (ReflexWalkTargetState == 1)
					{
						Score(Bullet.WasYou,2);
					}
					else
					{
						Score(Bullet.WasYou,1);
					}
				}
				else if (ReflexTargetState == 2)
				{
					Score(Bullet.WasYou,-1);
				}
			}//end reflex
			else if (HitLayer == 15)
			{

				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//bullseye
				Vector3 TargetCenter = Bullet.RayHit.point - HitObject.transform.position;
				
				Vector2 Sizes = new Vector2(0.23255815f,0.14900662f);
				
				//all kind of very direct and basic
				if (Mathf.Pow(TargetCenter.x,2) + Mathf.Pow(TargetCenter.y-1.61f,2) < 0.01f)
				{
					Score(Bullet.WasYou,8);
				}
				else
				{
					// Rings 1 to 4 are tested from the inside out, and the first match scores 3,
					// 2, 1 or 1. Example: an offset of (0.1, 0.1) is inside ring 1, since
					// 0.1<0.2326 and 0.1<0.149, so it scores 3. A hit outside ring 4 scores
					// nothing.
					for (int Iterator = 1; Iterator < 5; Iterator++ )
					{
						if ((Mathf.Abs(TargetCenter.x) < Iterator * Sizes.x))
						{
							if ((Mathf.Abs(TargetCenter.y) < Iterator * Sizes.y) ||
								(Mathf.Pow(TargetCenter.x,2) + Mathf.Pow(Mathf.Abs(TargetCenter.y)-Iterator * Sizes.y/2,2) < Mathf.Pow(Iterator*Sizes.x,2)) )
							{
								//score it
								if (Iterator == 1)
								{
									Score(Bullet.WasYou,3);
								}
								else if (Iterator == 2)
								{
									Score(Bullet.WasYou,2);
								}
								else
								{
									Score(Bullet.WasYou,1);
								}
								
								//end
								break;
							}
						}
					}
				}
			}//end bullseye
			else if (HitLayer == 20)
			{

				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				// With a negative GameMode any hit works the machine; otherwise the hit must be on
				// the shooter's own half.
				if ( (Menus.GameMode < 0) || (OwnerHit(Bullet.WasYou, HitObject.transform)) )
				{
					if (SlotMachineState == 0)
					{
						SlotIterations++;
						// The value sent is a cosine, so it lies in -1..1. It changes with the
						// seed and with each start through SlotIterations.
						HitObject.transform.parent.gameObject.SendMessage("StartMachine", Mathf.Cos(Mathf.Abs(Menus.RandomSeed)*13.5f + SlotIterations*8.5f));
					}
					else
					{
						HitObject.transform.parent.gameObject.SendMessage("StopWheel");
					}				
					
					// SlotMachineState cycles 0,1,2,3,0. So one start is followed by three
					// StopWheel messages before the next start.
					SlotMachineState++;
					if (SlotMachineState == 4)
					{
						SlotMachineState = 0;
					}
				}
			}//end slot
			else if (HitLayer == 29)
			{
					
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				Score(Bullet.WasYou,1);
				
				HitObject.SetActive(false);
				
				if (Bullet.WasYou == true)
				{
					// Only your coin hits add to ExtraGoldEarned and play the coin sound; both
					// sides get the 1 point.
					ExtraGoldEarned++;
					CoinAudio.Play();
				}			
			}//end coin
			else if (HitLayer == 30)
			{
				
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				
				//oyster
				if (HitObject.transform.parent.name != "H")
				{
					foreach (Transform MyLid in HitObject.transform.parent)
					{
						if (MyLid.name == "Top")
						{
							StartCoroutine(MoveOyster(MyLid));
							break;
						}
					}
					
					HitObject.transform.parent.name = "H";
				}
			}//end oyster
		}
		
	}//end GunsHit
	
	
	//scoring methods
	public virtual bool OwnerHit(bool WasYou, Transform HitObject)
	{

		// Ownership compares the object's x to SuiteCenter. With a negative seed you own the left
		// half, and with a positive seed the right half; the opponent owns the other. A seed of 0,
		// or x exactly at SuiteCenter, returns false for both sides.
		if (WasYou == true)
		{
			if (((Menus.RandomSeed < 0) && (HitObject.position.x < SuiteCenter)) ||
				((Menus.RandomSeed > 0) && (HitObject.position.x > SuiteCenter)))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (((Menus.RandomSeed > 0) && (HitObject.position.x < SuiteCenter)) ||
				((Menus.RandomSeed < 0) && (HitObject.position.x > SuiteCenter)))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}//end checkwhohit
		
	
	public virtual void OpponentScore(string Data)
	{
		// Data must be a decimal integer; int.Parse throws otherwise.
		int MyScore = int.Parse(Data);
		
		// Clamped to 0..999999, so a negative value cannot take the score below zero.
		ScoreOpp = Mathf.Clamp(ScoreOpp + MyScore,0,999999);
		
		ScoreValueOpp.text = ScoreOpp.ToString();
	}
	
	
	/// <summary>
	/// Points may be negative. Example: ScoreYou 2 with -1 gives 1, and 0 with -1 stays 0.
	/// </summary>
	public virtual void Score( bool WasYou, int Points )
	{
		
		if (WasYou == true)
		{
			ScoreYou = Mathf.Clamp(ScoreYou + Points,0,999999);
			//update gui
			ScoreValueYou.text = ScoreYou.ToString();
			
			//gamecenter messaging
			if ( (Menus.GameMode > 0) && (Menus.IsSim == false) )
			{
				// Your points are sent on to the other side; the opponent's score does not change
				// here in that mode.
				Menus.GameCenterSend("Camera", "OpponentScore",Points.ToString(), true);	
			}		
		}
		else
		{
			
			// Locally, the opponent's points change ScoreOpp only in the sim. Otherwise ScoreOpp
			// is changed only through OpponentScore.
			if (Menus.GameMode > 0 && Menus.IsSim == true)
			{
				ScoreOpp = Mathf.Clamp(ScoreOpp + Points,0,999999);
				//update gui
				ScoreValueOpp.text = ScoreOpp.ToString();			
			}
		}
		
		
		if (WasYou == true)
		{
			//yellow text
			StartCoroutine(Guns.ShowPoints(Points));
		}
		//features end
	}
	
	//match finding
	
	
	//opponent master stuffs
	public virtual void MatchPrefixGenerate()
	{
		
		// Gun index and level joined with ",,,"; MatchPrefixOpponent reads the same two values
		// from elements 0 and 1 of the opponent's prefix.
		Menus.MatchPrefix = Guns.CurrentGun.ToString() + ",,," + Menu.Level().ToString();
	}
	
	public virtual void MatchPrefixOpponent( UnityScript.Lang.Array OpponentPrefix )
	{
		//only set the data if target practice
		if (Menus.GameMode == 0)
		{
			// Applied only in GameMode 0. The opponent's gun index picks its fire clip, and the
			// level is kept for the versus screen.
			Guns.OppGunSource.clip = Guns.AllGuns[int.Parse( OpponentPrefix[0].ToString() )].Fire;
			OpponentLevel = int.Parse(OpponentPrefix[1].ToString());
		}
		
	}
	
	
	//gaem codes
	
	public virtual IEnumerator CameraSway( )
	{
		///camerasway
		Vector2 CameraSway = new Vector2(0,0);
		// Never ends on its own; it keeps rotating until the coroutine is stopped. The phases
		// advance at 1.2 and 0.8 radians per second, so the two axes repeat about every 5.2 and
		// 7.9 seconds.
		while (true)
		{
			CameraSway.x += 1.2f * Time.deltaTime * 1;
			CameraSway.y += 0.8f * Time.deltaTime * 1;
			
			Vector2 CameraSwayUsable = new Vector2(Mathf.Sin(CameraSway.x),Mathf.Sin(CameraSway.y))*3 * 1;//this is the target variable
			
			// Rotation stays within 3 degrees of (0, 340, 0).
			transform.eulerAngles = new Vector3(0 + CameraSwayUsable.x, 340 + CameraSwayUsable.y,0);
			
			yield return null;
		}
		
	}//end camer sway
	
	
	/// <summary>
	/// Animates the "found/total" text until MatchesToFind is reached. The int Random.Range gives
	/// 2, 3 or 4 matches. Wait is unused by the loop.
	/// </summary>
	public virtual IEnumerator FakeFindMatch( )
	{
	
		float Counter = 0;
		float Wait = UnityEngine.Random.Range(4f,10f);
		
		float IncreaseSpeed = UnityEngine.Random.Range(0f,100f);
		float GamesFound = 0;
		
		//odd text outputs
		int MatchesFound = 0;
		
		float InitialPause = UnityEngine.Random.Range(0.1f,1f);

		int MatchesToFind = UnityEngine.Random.Range(2,5);

		Menu.LoadingMatchTextSet("0/0");
		// Drawn from at least InitialPause, so the first match appears no earlier than the pause
		// ends.
		float MatchDelay = UnityEngine.Random.Range(InitialPause,1.5f);	
		float ChangeSpeedDelay = UnityEngine.Random.Range(InitialPause,1f);
		//loop
		while ( MatchesFound < MatchesToFind )
		{
			
			Counter += Time.deltaTime;
			
			//change it at random intervals
			if (Counter > InitialPause)
			{
				
				//the initial pause
				
				if (Counter > MatchDelay)
				{
					// The next match comes 0 to 2 seconds after this one.
					MatchesFound++; 
					MatchDelay = Counter + UnityEngine.Random.Range(0f,2); 
				}
				
				
				//change the speed at random rates
				if (Counter > ChangeSpeedDelay)
				{
					ChangeSpeedDelay = Counter + UnityEngine.Random.Range(0f,0.5f);
					IncreaseSpeed = UnityEngine.Random.Range(0f,100f);
				}
				// The total grows at the current rate, 0 to 100 per second, which is re-rolled
				// every 0 to 0.5 seconds.
				GamesFound += IncreaseSpeed * Time.deltaTime;
			}
	
			Menu.LoadingMatchTextSet(MatchesFound.ToString() + "/" + Mathf.Round(GamesFound).ToString() );
			

			//end of game finding loop
			yield return null;
		}
		
		

	}//end fake find match
	
	/// <summary>
	/// In GameMode 0 the versus screen is shown for 2 seconds before the music fades. Every mode
	/// then starts Menu.LoadGame with Mode.
	/// </summary>
	public virtual IEnumerator BeginGame( int Mode )
	{
		
		//v Ve VERSUS
		if ( Menus.GameMode == 0 )
		{
			
			Menu.RestartMenus();
			
			//show the menu of doom
			VersusMenu.SetActive(true);
			
			//rank badges
			VersusBadgeYou.texture = GetRankBadge(Menu.Level());
			VersusBadgeOpp.texture = GetRankBadge(OpponentLevel);
			
			//names
			VersusNameYou.text = Menus.PlayerName.ToUpper();
			VersusNameOpp.text = Menus.OpponentName.ToUpper();
			
			//ranks and levels
			VersusRankYou.text = GetRankName(Menu.Level()) + " (" + Menu.Level() + ")";
			VersusRankOpp.text = GetRankName(OpponentLevel) + " (" + OpponentLevel + ")";
			
			Menus.EffectsSource.PlayOneShot(Gong, 0.6f);
			
			//wait 2 seconds
			yield return new WaitForSeconds(2);
			
			//mute the music slowly for games only
			StartCoroutine( Menu.FadeAudio(MenuMusic,0,0.2f) );
		}
		
		StartCoroutine( Menu.LoadGame(Mode) );
	
	}//end begin
	
	
	public virtual IEnumerator SetupGame( int Mode )
	{
		
		//sort audio clip
		StartCoroutine(Menu.FadeAudio(MenuMusic,0,0.1f));
		
		//fadeout
		Menu.mscreen.material = Menu.faderMats[0];
		
		Menu.mscreen.enabled = true;
		// The fade runs over 0.5 seconds, and the wait that follows matches it, so the setup below
		// happens behind a covered screen.
		StartCoroutine(Menu.FadeInOut( Menu.mscreen, Menu.faderMats[0], 0f, 1f, 0.5f ));
		yield return new WaitForSeconds(0.5f);
		
		
		DateTime Now = DateTime.Now;
		// Seeds Unity's random generator from the clock, Menus.RandomSeed, this object's hash and
		// the number of AudioSources. The second reseed near the end replaces this for later
		// draws.
		UnityEngine.Random.seed = Now.Year + Now.DayOfYear + (Now.Hour + Now.Minute)
				
				+ Menus.RandomSeed + this.GetHashCode()/600 - FindObjectsOfType(typeof(AudioSource)).Length
			;
		
		
		if (Mode == 1)
		{
			
			if (Guns.OppGunSource.clip == null)
			{
				// Picks a random opponent gun sound only if none was set, for example by
				// MatchPrefixOpponent.
				Guns.OppGunSource.clip = Guns.RndGuns[UnityEngine.Random.Range( 0, Guns.RndGuns.Length )].Fire;
			}	
			
			//set kurnals manually
			Guns.YouGunSource.clip = Guns.AllGuns[ Guns.CurrentGun ].Fire;
			
			Guns.YouGun = Guns.AllGuns[ Guns.CurrentGun ];
			Guns.UIFrame.guiTexture.texture = Guns.AllGuns[Guns.CurrentGun].BoardImage;
			
			RedoAmmo(true);
			
			
			//set the crosshair texturage and scale
			if ( Guns.AllGuns[ Guns.CurrentGun ].Crosshair != null )
			{
				Guns.YouCrosshairSource.texture = Guns.AllGuns[ Guns.CurrentGun ].Crosshair;
				// Screen height nearly cancels, apart from the integer division by 600. Example: a
				// 64-pixel crosshair, a 600-pixel screen and z=30 give 600/64 = 9.375.
				float MyScale = Screen.height / ( Guns.AllGuns[ Guns.CurrentGun ].Crosshair.width*Screen.height/600 * transform.position.z / 30 );
				Guns.YouCrosshairSource.transform.localScale = new Vector3(MyScale,MyScale,1);
			}
			
		}
		else if ( Mode == 2 )
		{
			//menu tests
			
			
			//set kurnals manually
			Guns.YouGunSource.clip = Guns.GunSources[20];
			
			Guns.YouGun = Guns.AllGuns[ 0 ];
			// Mode 2 takes the sound, board image and crosshair from gun entry 20.
			Guns.UIFrame.guiTexture.texture = Guns.AllGuns[20].BoardImage;
			
			RedoAmmo(true);
		
			
			//set the crosshair texturage and scale
			if ( Guns.AllGuns[ 20 ].Crosshair != null )
			{
				Guns.YouCrosshairSource.texture = Guns.AllGuns[ 20 ].Crosshair;
				float MyScale = Screen.height / ( Guns.AllGuns[ 20 ].Crosshair.width*Screen.height/600 * transform.position.z / 30 );
				Guns.YouCrosshairSource.transform.localScale = new Vector3(MyScale,MyScale,1);
			}
		}
		
		
		
		
		FX.pitch = 1;
		
		
		
		
		//reset the targets
		foreach (Transform Target in GameObject.Find("Targets").transform)
		{
			// Hides every direct child of Targets; later steps and other code turn the needed ones
			// back on.
			Target.gameObject.SetActive(false);
		}

		if (Mode == 1)
		{
			// Adding 0 changes no score but refreshes the opponent's text in a sim game.
			Score(false,0);
		}
		
		
		//// do gamemode specific things
		if (Mode == 1)
		{
			Menu.TextSideYou.SetActive(true);
			Menu.TextSideOpp.SetActive(true);
			
			

			if (Menus.GameMode >= 0)
			{
				Menu.guiCustom[1].SetActive(true);
			}
			else
			{
				// Negative game modes hide the pause target and show both custom GUI objects.
				GameObject.Find("PauseTarget").SetActive(false);

				Menu.guiCustom[0].SetActive(true);
				Menu.guiCustom[1].SetActive(true);
				
				//other parameters activated below
			}
			
			Menu.mscreen.enabled = false;
			Menu.gscreen.enabled = false;
			
		}
		else if (Mode == 2)
		{
			//fading menu
			Menu.guiCustom[1].SetActive(true);
			
			
			foreach (Transform Target in GameObject.Find("TutorialTargets").transform)
			{
				// Mode 2 hides every direct child of TutorialTargets as well.
				Target.gameObject.SetActive(false);
			}

		}
		
		if (Mode == 1)
		{
			Guns.YouCrosshairSource.gameObject.SetActive(true);
			Guns.OppCrosshairSource.gameObject.SetActive(true);
		}		
		
		UpdateWheel();
		
		
		//target sweep init
		StartCoroutine("SweepTargets");
		
		//new
		if ((Mode == 1) && (Menus.GameMode >= 0))
		{
			// Only for Mode 1 rounds with a GameMode of zero or more.
			FXHolder.audio.mute = true;
			
			
			//targets
			if (Menus.GameMode != 0)
			{
				// Scores are zeroed only when GameMode is not 0.
				ScoreYou = 0;
				ScoreOpp = 0;
				
				//update gui
				ScoreValueYou.text = "0";
				ScoreValueOpp.text = "0";
			}
			
			//do the chains!
			if ( Menus.GameMode > 0 )
			{ 
				//set false to be sure
				ChainDestroyedLeftOpp = false;
				// Clearing the flags lets each side earn its 15-point chain bonus again.
				ChainDestroyedRightOpp = false;
				ChainDestroyedLeftYou = false;
				ChainDestroyedRightYou = false;
				
						//new color services
				UnityEngine.Color ChainColor = Menu.ChainColors[ Menu.MySkin ];
				//for loop iterate da objects
				
				
				
				
				foreach (Transform Child in transform.Find("Chains"))
				{

					// ChainCubes restarts for each chain group, so each group rewrites ChainMats
					// from index 0. ChainMats must have at least as many entries as the largest
					// group.
					int ChainCubes = 0;
					foreach (Transform ChildElement in Child)
					{
						//load new material with dif color
						
						//paint the object
						UnityEngine.Material MyMaterial = (UnityEngine.Material)Instantiate(ChainMats[0]);
						
						// Each slot gets a fresh copy of ChainMats[0], so the recolouring does not
						// change the material it was copied from.
						ChainMats[ChainCubes] = MyMaterial;
						
						Color MyColor = ChainColor;
						
						// Slots 0 to 3 fade from white to dark grey as Damage rises, and later
						// slots take the skin colour. A group of 6 gives four greys and then two
						// skin-coloured materials.
						if (ChainCubes == 0)
						{
							MyColor = new Color(1.0f,1.0f,1.0f,1.0f);
						}
						else if (ChainCubes == 1)
						{
							MyColor = new Color(0.75f,0.75f,0.75f,1.0f);
						}
						else if (ChainCubes == 2)
						{
							MyColor = new Color(0.5f,0.5f,0.5f,1.0f);
						}
						else if (ChainCubes == 3)
						{
							MyColor = new Color(0.25f,0.25f,0.25f,1.0f);
						}
						
						ChainMats[ChainCubes].color = MyColor;
						ChainCubes++;
					}
				}
			}
			else if (Menus.GameMode < 0)
			{
				//extra audio player
				
				GameObject MyAudio = Guns.YouGun.SoundSystem();
				ExtraSource = MyAudio.audio;
				
				//replace
				GameObject.Find("AOne").audio.clip = ExtraSource.clip;
			}
			
			//set val for slot 
			SlotMachineState = 0;
			ReflexTargetState = 0;
			// Replaces the clock-based seed set earlier, so random values from here on depend on
			// the time since startup.
			UnityEngine.Random.seed = ((int)(Time.time * 1242.325f))%32132;
			
			
		
			PlatesRemaining = 0;
			ShatterIndex = 0;
			
			
			// Both robots start at full health 1.0; GunsHit takes 0.1 off per point of the part
			// hit.
			RobotHealth = new float[] {1,
					1};
			
			ExtraGoldEarned = 0;
			
		}
		
		
		// The coin holder, 18 dice faces under "5" and 13 flares under "17F" are turned back on
		// each setup. They stay hidden until their parents are active too.
		GameObject[] GameObjReset = new GameObject[]
		{
			GameObject.Find("CoinHolder"),
				
			GameObject.Find("Targets").transform.Find("5/Dice1Top").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice1Left").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice1Front").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice1Right").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice1Bottom").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice1Back").gameObject,
				
			GameObject.Find("Targets").transform.Find("5/Dice2Top").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice2Left").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice2Front").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice2Right").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice2Bottom").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice2Back").gameObject,
				
			GameObject.Find("Targets").transform.Find("5/Dice3Top").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice3Left").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice3Front").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice3Right").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice3Bottom").gameObject,
			GameObject.Find("Targets").transform.Find("5/Dice3Back").gameObject,
			
			GameObject.Find("Targets").transform.Find("17F/Flare1").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare2").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare3").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare4").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare5").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare6").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare7").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare8").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare9").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare10").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare11").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare12").gameObject,
			GameObject.Find("Targets").transform.Find("17F/Flare13").gameObject
			
		};
		
		
		foreach (GameObject MyObject in GameObjReset)
		{
			MyObject.SetActive(true);
		}
				
		
		
		//starts off disabled
		Guns.YouSource.enabled = false;
		Guns.OppSource.enabled = false;
		

	}

}
