/*
 * Runs the moving targets, scoring effects and reward bookkeeping of the game's target modes as
 * Unity coroutines and message handlers on one Game component. Most motion is deterministic: sine
 * and cosine of Menus.RandomSeed, a seed argument and a running iteration count pick each timing,
 * position and choice, so one seed replays the same pattern. The coroutines share the Game's
 * fields: InstantiatedTargets and MoleStartingHeights for moles, tires and shadow targets, pooled
 * arrays with ShatterIndex, GoldBarsIndex and OysterIterations, and the FX audio source. Currency,
 * XP and purchases go through Saver keys and are written with Saver.Save after each change.
 */
using System;

public partial class Game : UnityEngine.MonoBehaviour
{
    public virtual System.Collections.IEnumerator MoveMoles()
    {
        // StartingTime measures elapsed play, which both sets when spawning stops and scales each
        // wait and raise time down as the round goes on.
        float StartingTime = UnityEngine.Time.time;
        int Iterations = 1;
        while (true) {
            // The wait is (0.5 + 2·|sin(Iterations + |seed|)|) · (58 − elapsed)/40. With seed 0 on
            // the first pass: sin(1) ≈ 0.84, so 0.5 + 1.68 = 2.18, times 58/40 = 1.45, gives about
            // 3.2 s. The time factor falls to 0.5 by 38 s, so waits get shorter.
            yield return new UnityEngine.WaitForSeconds((0.5f + UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(Iterations + UnityEngine.Mathf.Abs(Menus.RandomSeed)))*2)*(58 - (UnityEngine.Time.time - StartingTime))/40f);
            // This is checked after the wait, so no mole is raised once 38 s have passed, and the
            // coroutine ends.
            if (!(UnityEngine.Time.time - StartingTime <= 38)) break;
            Iterations++;
            // |sin| · 4.99 floored gives a set from 0 to 4. Sets 0–3 map to the mole with the same
            // index, and set 4 maps to mole 5.
            int ChosenSet = (int)UnityEngine.Mathf.Floor(UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(Iterations + UnityEngine.Mathf.Abs(Menus.RandomSeed)))*4.99f);
            int ChosenMole = default(int);
            if (ChosenSet == 0) ChosenMole = 0;
            else if (ChosenSet == 1) ChosenMole = 1;
            else if (ChosenSet == 2) ChosenMole = 2;
            else if (ChosenSet == 3) ChosenMole = 3;
            else ChosenMole = 5;
            // Without this check, the search loop below would never end, because every pick would
            // land on a mole that is already up.
            if (MolesAllRaised()) continue;
            // A mole counts as up while its y is above its starting height. Iterations keeps
            // advancing until a lowered mole comes up, which also shifts every later pick in the
            // sequence.
            while (InstantiatedTargets[ChosenMole].transform.position.y > MoleStartingHeights[ChosenMole]) {
                Iterations++;
                ChosenSet = (int)UnityEngine.Mathf.Floor(UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(Iterations + UnityEngine.Mathf.Abs(Menus.RandomSeed)))*4.99f);
                if (ChosenSet == 0) ChosenMole = 0;
                else if (ChosenSet == 1) ChosenMole = 1;
                else if (ChosenSet == 2) ChosenMole = 2;
                else if (ChosenSet == 3) ChosenMole = 3;
                else ChosenMole = 5;
            }
            PlayMoleSound = true;
            // Raise time is 2·|cos(3.7·Iterations + 1.9·|seed|)| times the same shrinking time
            // factor. For example, |cos| = 0.5 at the start gives 1 · 1.45 = 1.45 s.
            float RaiseTime = UnityEngine.Mathf.Abs(UnityEngine.Mathf.Cos(Iterations*3.7f+UnityEngine.Mathf.Abs(Menus.RandomSeed)*1.9f))*2 * (58 - (UnityEngine.Time.time - StartingTime)) / 40f;
            // Sets 3 and 4 raise pairs (3 with 4, 5 with 6). That is why only the first mole of
            // each pair is tested when choosing and in MolesAllRaised.
            if (ChosenSet == 0) StartCoroutine(RaiseMole(0, RaiseTime));
            else if (ChosenSet == 1) StartCoroutine(RaiseMole(1, RaiseTime));
            else if (ChosenSet == 2) StartCoroutine(RaiseMole(2, RaiseTime));
            else if (ChosenSet == 3) {
                StartCoroutine(RaiseMole(3, RaiseTime));
                StartCoroutine(RaiseMole(4, RaiseTime));
            } else {
                StartCoroutine(RaiseMole(5, RaiseTime));
                StartCoroutine(RaiseMole(6, RaiseTime));
            }
        }
    }
    
    // Whether every mole that MoveMoles chooses from (0, 1, 2, 3 and 5) is up.
    public virtual bool MolesAllRaised()
    {
        foreach (int Mole in new int[] { 0, 1, 2, 3, 5 })
            if (!(InstantiatedTargets[Mole].transform.position.y > MoleStartingHeights[Mole])) return false;
        return true;
    }
    
    /// <summary>
    /// The raise itself runs in RaiseMoleGenerator. This method only builds that generator for the
    /// given mole and duration, with this Game, and returns its enumerator.
    /// </summary>
    public virtual System.Collections.IEnumerator RaiseMole(int ChosenMole, float RaiseTime) => new RaiseMoleGenerator(ChosenMole, RaiseTime, this).GetEnumerator();
    
    public virtual System.Collections.IEnumerator HitTire(int Index, float Amount, bool WasYou)
    {
        // The amount is cut to 60% before scoring and spinning. A hit of 5 becomes 3 and scores
        // round(3·2) = 6 points for the player named by WasYou.
        Amount *= 0.6f;
        Score(WasYou, (int)UnityEngine.Mathf.Round(Amount * 2));
        // The sign of the amount picks the spin direction. A zero amount takes the else branch,
        // where the loop never runs, so only the score is applied.
        if (!(Amount <= 0))
        {
            // The amount decays toward zero at 1.5 per second, so a scaled amount of 3 spins for
            // about 2 s. Each frame adds to TireProgresses[Index] and turns the tire by Amount
            // degrees around x.
            while (Amount > 0) {
                Amount -= UnityEngine.Time.deltaTime * 1.5f;
                TireProgresses[Index] += Amount * UnityEngine.Time.deltaTime * 2.5f;
                InstantiatedTargets[Index].transform.Rotate(new UnityEngine.Vector3(Amount, 0, 0));
                yield return null;
            }
        }
        else
        {
            while (Amount < 0) {
                Amount += UnityEngine.Time.deltaTime * 1.5f;
                TireProgresses[Index] += Amount * UnityEngine.Time.deltaTime * 2.5f;
                InstantiatedTargets[Index].transform.Rotate(new UnityEngine.Vector3(Amount, 0, 0));
                yield return null;
            }
        }
    }
    
    public virtual System.Collections.IEnumerator DropTire(UnityEngine.Transform Target)
    {
        float Speed = 0.1f;
        // The tire falls until it is 3.13 above the outdoor ground at its z. Speed starts at 0.1
        // and grows by 70 units/s each second, so the fall accelerates.
        while (Target.position.y > OutdoorGroundPosition(Target.position.z) + 3.13f) {
            Speed += UnityEngine.Time.deltaTime*70;
            Target.position = new UnityEngine.Vector3(Target.position.x, Target.position.y - Speed * UnityEngine.Time.deltaTime, Target.position.z);
            yield return null;
        }
        // Snaps to the exact resting height so the last frame's overshoot does not leave the tire
        // sunk into the ground.
        Target.position = new UnityEngine.Vector3(Target.position.x, OutdoorGroundPosition(Target.position.z) + 3.13f, Target.position.z);
    }
    
    public virtual System.Collections.IEnumerator ConveyorBelt()
    {
        // Scrolls the belt texture left by 2 UV units per second. There is no exit condition, so
        // it runs until the coroutine is stopped or its object goes away.
        while (true) {
            ConveyorBeltMat.mainTextureOffset = new UnityEngine.Vector2(ConveyorBeltMat.mainTextureOffset.x - UnityEngine.Time.deltaTime*2, ConveyorBeltMat.mainTextureOffset.y);
            yield return null;
        }
    }
    
    public virtual System.Collections.IEnumerator SlideRobot(UnityEngine.Transform Target, int Ind, int State, float Seed)
    {
        float Speed = 1f;
        UnityEngine.Animator Anim = (UnityEngine.Animator)Target.gameObject.GetComponent("Animator");
        float StartX = Target.position.x;
        Anim.SetBool("Idle", false);
        // Jump is a vertical velocity that starts at 1.5 and drops by 3 per second. The robot
        // rises for half a second, then falls while sliding toward −z at 5 units/s. The loop waits
        // for both a non-positive velocity and y at or below −5.3.
        float Jump = 1.5f;
        while (Jump > 0 || Target.position.y > -5.3f) {
            Jump -= 3f * UnityEngine.Time.deltaTime;
            Target.position = new UnityEngine.Vector3(Target.position.x, Target.position.y + Jump * UnityEngine.Time.deltaTime * 30, Target.position.z - UnityEngine.Time.deltaTime * 5);
            yield return null;
        }
        // PlayRobotLanding is shared, so only the first robot to land after the flag is set plays
        // the landing sound.
        if (PlayRobotLanding) {
            PlayRobotLanding = false;
            FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
            FX.PlayOneShot(RobotLanding, 0.8f);
        }
        // State picks the gait bool and animator speed: 0 walk at 0.75, 1 jog at 0.55, 2 run at
        // 0.5. Any other value runs at 0.8 and also faces 195° instead of 180°.
        if (State == 0) {
            Anim.SetBool("Walk", true);
            Speed = 0.75f;
        } else if (State == 1) {
            Anim.SetBool("Jog", true);
            Speed = 0.55f;
        } else if (State == 2) {
            Anim.SetBool("Run", true);
            Speed = 0.5f;
        } else {
            Anim.SetBool("Run", true);
            Speed = 0.8f;
        }
        Anim.speed = Speed;
        float DefaultRot;
        if (State != 3) DefaultRot = 180 ;
        else DefaultRot = 195;
        int Iterations = default(int);
        float RotateTimer = default(float);
        // Until RotateWait (Seed·4 seconds) has passed, the robot walks straight, and x is pinned
        // back to StartX each frame.
        float RotateWait = Seed*4;
        // The first heading offset has magnitude (|sin Seed| + 0.5)·15, so 7.5° to 22.5°, with the
        // sign of sin Seed.
        float TargetRot = (UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(Seed))+0.5f)*15f*UnityEngine.Mathf.Sign(UnityEngine.Mathf.Sin(Seed));
        bool Flipped = default(bool);
        float FlipTimer = default(float);
        bool ShookCamera = default(bool);
        // The walk ends when this robot's health is at or below zero or when it passes z = −5.
        while (!(RobotHealth[Ind] <= 0) && Target.position.z > -5) {
            RotateTimer += UnityEngine.Time.deltaTime;
            if (!(RotateTimer <= RotateWait)) {
                // Flipped blocks another turn for 0.2 s after each turn, so the robot cannot
                // reverse again on the next frame while it is still more than 3 units off course.
                if (Flipped) {
                    FlipTimer += UnityEngine.Time.deltaTime;
                    if (!(FlipTimer <= 0.2f)) {
                        Flipped = false;
                        FlipTimer = 0;
                    }
                }
                // Once the robot drifts more than 3 units in x from its start, the offset swaps
                // sign with a new magnitude of 11° to 33° (factor 22), which steers it back
                // across.
                if (!(UnityEngine.Mathf.Abs(Target.position.x - StartX) <= 3) && !Flipped)
                {
                    Iterations++;
                    Flipped = true;
                    TargetRot = -1* UnityEngine.Mathf.Sign(TargetRot) * (UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(Seed + Iterations * 13.4f)) + 0.5f) * 22;
                }
                // The y angle eases toward the default plus the offset at rate 20·deltaTime, which
                // gives a quick but smooth turn.
                Target.eulerAngles = new UnityEngine.Vector3(0, UnityEngine.Mathf.Lerp(Target.eulerAngles.y, DefaultRot + TargetRot, UnityEngine.Time.deltaTime * 20), 0);
            }
            else
            {
                Target.position = new UnityEngine.Vector3(StartX, Target.position.y, Target.position.z);
            }
            // Runs at most once per robot (ShookCamera), when a living robot gets within z 0.3.
            // The side test checks whether x is below SuiteCenter for a negative seed or above it
            // for a positive seed. That case costs the first Score argument (true) 5 points, and
            // any other case costs the other one (false).
            if (!(Target.position.z > 0.3f) && !ShookCamera && !(RobotHealth[Ind] <= 0))
                if (!(Target.position.x >= SuiteCenter) && Menus.RandomSeed < 0 || !(Target.position.x <= SuiteCenter) && Menus.RandomSeed > 0) {
                    Score(true, -5);
                    int i = default(int);
                    // The burst count Random.Range(4, 7) is drawn again on every loop test, and
                    // the integer form never returns 7. Each burst twists this Game's transform by
                    // random rates for 0.05 s.
                    while (i < UnityEngine.Random.Range(4, 7)) {
                        float Counter = default(float);
                        float Rand1 = UnityEngine.Random.Range(-25f, 25f);
                        float Rand2 = UnityEngine.Random.Range(-25f, 25f);
                        while (Counter < 0.05f) {
                            Counter += UnityEngine.Time.deltaTime;
                            transform.Rotate(Rand1 * UnityEngine.Time.deltaTime * 30, Rand2 * UnityEngine.Time.deltaTime * 30, 0);
                            yield return null;
                        }
                        ++i;
                    }
                    ShookCamera = true;
                    StopCoroutine("ShakeyCam");
                    StartCoroutine("ShakeyCam");
                } else { Score(false, -5); ShookCamera = true; }
            // Holds the robot at floor height −5.3 during the walk phase.
            Target.position = new UnityEngine.Vector3(Target.position.x, -5.3f, Target.position.z);
            yield return null;
        }
        // Clears the same gait bool that was set before the walk, then returns the robot to Idle.
        if (State == 0) Anim.SetBool("Walk", false);
        else if (State == 1) Anim.SetBool("Jog", false);
        else if (State == 2) Anim.SetBool("Run", false);
        else Anim.SetBool("Run", false);
        Anim.SetBool("Idle", true);
    }
    
    public virtual void ShakeyCam()
    {
    }
    
    public virtual System.Collections.IEnumerator KilledRobot(UnityEngine.GameObject Target)
    {
        // Works on the root of the hit object, so a hit on any child part moves and animates the
        // whole robot.
        UnityEngine.Transform Parent = Target.transform.root;
        UnityEngine.Animator Anim = (UnityEngine.Animator)Parent.gameObject.GetComponent("Animator");
        float Speed = Anim.speed;
        Anim.SetBool("Idle", true);
        yield return new UnityEngine.WaitForSeconds(0.1f);
        while (Speed > 0) {
            // Lerping toward −0.05 instead of 0 and then clamping makes the speed reach exactly 0
            // in finite time, so the loop ends.
            Speed = UnityEngine.Mathf.Lerp(Speed, -0.05f, UnityEngine.Time.deltaTime * 5);
            Speed = UnityEngine.Mathf.Clamp(Speed, 0, 9999);
            Anim.speed = Speed;
            yield return null;
        }
        float TargetRot;
        float TargetPos;
        // The robot leaves toward x −12 facing 90° for a negative seed, otherwise toward x +12
        // facing 270°.
        if (Menus.RandomSeed < 0) {
            TargetRot = 90;
            TargetPos = -12;
        } else {
            TargetRot = 270;
            TargetPos = 12;
        }
        while (UnityEngine.Mathf.Abs(TargetPos - Parent.position.x) > 0.05f) {
            Parent.eulerAngles = new UnityEngine.Vector3(0, UnityEngine.Mathf.Lerp(Parent.eulerAngles.y, TargetRot, UnityEngine.Time.deltaTime * 2), 0);
            Parent.position = new UnityEngine.Vector3(UnityEngine.Mathf.Lerp(Parent.position.x, TargetPos, UnityEngine.Time.deltaTime * 2), Parent.position.y, Parent.position.z);
            // Past |x| 8.2 the robot also moves back at 10 units/s. It keeps going after x settles
            // until z reaches −13.
            if (!(UnityEngine.Mathf.Abs(Parent.position.x) <= 8.2f))
                Parent.position = new UnityEngine.Vector3(Parent.position.x, Parent.position.y, Parent.position.z - UnityEngine.Time.deltaTime * 10);
            yield return null;
        }
        while (Parent.position.z > -13) {
            Parent.position = new UnityEngine.Vector3(Parent.position.x, Parent.position.y, Parent.position.z - UnityEngine.Time.deltaTime * 10);
            yield return null;
        }
    }
    
    public virtual System.Collections.IEnumerator MoveBalloon(UnityEngine.Transform Loon, int Seed)
    {
        float Counter = default(float);
        int Iterations = default(int);
        float WaitTime = default(float);
        UnityEngine.Vector3 TargetPos = default(UnityEngine.Vector3);
        UnityEngine.Vector3 MoveAmount = default(UnityEngine.Vector3);
        UnityEngine.Vector3 StartPos = default(UnityEngine.Vector3);
        // Runs until the balloon is destroyed, since a destroyed Unity object compares equal to
        // null.
        while (Loon != null) {
            Counter += UnityEngine.Time.deltaTime;
            // WaitTime starts at 0, so the first frame picks a target right away and StartPos is
            // set before any lerp uses it. Later waits run from 4 to 16 s.
            if (!(Counter <= WaitTime)) {
                Counter = 0;
                WaitTime = 4f+12*UnityEngine.Mathf.Abs(UnityEngine.Mathf.Cos(Seed*4.5f*UnityEngine.Mathf.Abs(Menus.RandomSeed)+Iterations*47.59f));
                Iterations++;
                // Iterations advances three times per new target, so each axis draws from a
                // different point of the sequence. The steps are at most ±2.5 in x, ±3.5 in y and
                // ±2.5 in z.
                MoveAmount.x = UnityEngine.Mathf.Cos(Seed*28.9f*UnityEngine.Mathf.Abs(Menus.RandomSeed+Iterations)*Iterations)*2.5f;
                Iterations++;
                MoveAmount.y = UnityEngine.Mathf.Sin(Seed*12.6f*UnityEngine.Mathf.Abs(Menus.RandomSeed)*Iterations)*3.5f;
                MoveAmount.z = UnityEngine.Mathf.Sin(Seed*12.6f*UnityEngine.Mathf.Abs(Menus.RandomSeed+Iterations*11.8f))*2.5f;
                StartPos = Loon.position;
                TargetPos.x = UnityEngine.Mathf.Clamp(Loon.position.x+MoveAmount.x, -128, 128);
                // z is clamped before y because the y bounds, 7 to 44 above the ground, are
                // measured at the new z.
                TargetPos.z = UnityEngine.Mathf.Clamp(Loon.position.z+MoveAmount.z, 20, 95);
                TargetPos.y = UnityEngine.Mathf.Clamp(Loon.position.y+MoveAmount.y, OutdoorGroundPosition(TargetPos.z)+7, OutdoorGroundPosition(TargetPos.z)+44);
                Iterations++;
            }
            // SmoothStep eases each move in and out over the full wait, and the balloon arrives
            // exactly when the next target is chosen.
            Loon.position = UnityEngine.Vector3.Lerp(StartPos, TargetPos, UnityEngine.Mathf.SmoothStep(0, 1, Counter / WaitTime));
            yield return null;
        }
    }
    
    public virtual void GameCenterHitBalloon(string Message)
    {
        // The message is the balloon's index as text (for example "3"), parsed with int.Parse,
        // which throws on text that is not a number. The hit is credited with WasYou false.
        HitBalloon(false, Balloons[int.Parse(Message)].gameObject);
    }
    
    public virtual void HitBalloon(bool WasYou, UnityEngine.GameObject HitObject)
    {
        float VolumeModifier;
        if (WasYou) VolumeModifier = 1f ;
        else VolumeModifier = 0.6f;
        // Volume falls with the square root of 22/distance. At 22 units the factor is 1, and at 88
        // units it is 0.25, so the volume is 0.5. Hits by the other player are also scaled by 0.6.
        float DistanceFactor = 22f/UnityEngine.Vector3.Distance(transform.position, HitObject.transform.position);
        FX.pitch = UnityEngine.Random.Range(1.3f, 1.4f);
        FX.PlayOneShot(BalloonPop, VolumeModifier * UnityEngine.Mathf.Sqrt(DistanceFactor) * 1f);
        // The balloon's tag must be an integer. A tag of "2" scores 3 points.
        Score(WasYou, 1 + int.Parse(HitObject.tag));
        HitObject.SetActive(false);
        // Each pop stores a popped copy in the next ShatteredTargets slot. The copy is half the
        // balloon's x scale, uses the balloon's material, and is handed to FlatBall.
        ShatteredTargets[ShatterIndex] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(PoppedBalloon, HitObject.transform.position, UnityEngine.Quaternion.identity);
        ShatteredTargets[ShatterIndex].transform.localScale = UnityEngine.Vector3.one * HitObject.transform.localScale.x * 0.5f;
        ShatteredTargets[ShatterIndex].renderer.material = HitObject.renderer.material;
        StartCoroutine(FlatBall(ShatteredTargets[ShatterIndex].transform));
        ShatterIndex++;
    }
    
    public virtual System.Collections.IEnumerator MoveReflexTarget()
    {
        int Iterations = 1;
        int LastState = default(int);
        float Seed = default(float);
        ReflexWalkTargetState = 0;
        // The opening state is 1 or 2, depending on the sign of sin(|seed|). Its flare pair is lit
        // before the first wait.
        if (!(UnityEngine.Mathf.Sin(UnityEngine.Mathf.Abs(Menus.RandomSeed)) >= 0)) ReflexTargetState = 1;
        else ReflexTargetState = 2;
        ReflexFlares0[ReflexTargetState].SetActive(true);
        ReflexFlares1[ReflexTargetState].SetActive(true);
        while (!Menus.GameEnded) {
            // A change of state plays the switch sound at the top of the next pass, so the sound
            // also plays on the first pass, because LastState starts at 0.
            if (LastState != ReflexTargetState) {
                FX.pitch = UnityEngine.Random.Range(1f, 1.1f);
                FX.PlayOneShot(TrafficSwitch, 0.5f);
            }
            LastState = ReflexTargetState;
            // Iterations / 10 is integer division, so it subtracts 0 for passes 1–9 and 1 from
            // pass 10. On pass 1 the wait is 2.3 minus a cosine term from 0 to 1, so 1.3 to 2.3 s.
            // Waits never drop below 0.4 s.
            yield return new UnityEngine.WaitForSeconds(UnityEngine.Mathf.Clamp(2.3f - Iterations / 10 - (UnityEngine.Mathf.Cos(UnityEngine.Mathf.Abs(Menus.RandomSeed) + Iterations) + 1) / 2, 0.4f, 10));
            Seed = UnityEngine.Mathf.Sin(UnityEngine.Mathf.Abs(Menus.RandomSeed)+Iterations);
            ReflexWalkTargetState = 0;
            ReflexFlares0[0].SetActive(false);
            ReflexFlares0[1].SetActive(false);
            ReflexFlares0[2].SetActive(false);
            ReflexFlares1[0].SetActive(false);
            ReflexFlares1[1].SetActive(false);
            ReflexFlares1[2].SetActive(false);
            ReflexWalkFlare0.SetActive(false);
            ReflexWalkFlare1.SetActive(false);
            // The seed below −0.1 gives state 1, and a cosine above 0.7 also lights the walk
            // flares with a ding. From −0.1 up to 0.8 the state is 2, and from 0.8 up it is 0.
            if (!(Seed >= -0.1f)) {
                ReflexTargetState = 1;
                if (!(UnityEngine.Mathf.Cos(UnityEngine.Mathf.Abs(Menus.RandomSeed*4.6f)+Iterations*16.4f) <= 0.7f)) {
                    FX.pitch = UnityEngine.Random.Range(1f, 1.05f);
                    FX.PlayOneShot(TrafficDing, 0.8f);
                    ReflexWalkTargetState = 1;
                    ReflexWalkFlare0.SetActive(true);
                    ReflexWalkFlare1.SetActive(true);
                }
            } else if (!(Seed >= 0.8f)) ReflexTargetState = 2;
            else ReflexTargetState = 0;
            Iterations++;
            ReflexFlares0[ReflexTargetState].SetActive(true);
            ReflexFlares1[ReflexTargetState].SetActive(true);
        }
        // After the game ends, state 0 is left lit and every other flare is turned off. GameEnded
        // is only checked after each wait.
        ReflexTargetState = 0;
        ReflexWalkTargetState = 0;
        ReflexFlares0[0].SetActive(true);
        ReflexFlares0[1].SetActive(false);
        ReflexFlares0[2].SetActive(false);
        ReflexFlares1[0].SetActive(true);
        ReflexFlares1[1].SetActive(false);
        ReflexFlares1[2].SetActive(false);
        ReflexWalkFlare0.SetActive(false);
        ReflexWalkFlare1.SetActive(false);
    }
    
    public virtual System.Collections.IEnumerator MoveShadowTarget()
    {
        float TargetTracker = default(float);
        float StartTime = UnityEngine.Time.time;
        while (true) {
            // The tracker ping-pongs between 0 and 40. Targets 0 and 1 ride z 9 to 49, while
            // target 2 moves the opposite way, from z 53 down to 13.
            while (TargetTracker < 40) {
                // Speed is 5 units/s and grows linearly with elapsed time up to 15 units/s at 40 s
                // (factor 1 + 40/20 = 3). It then stays there.
                TargetTracker += 5 * UnityEngine.Time.deltaTime * (1 + UnityEngine.Mathf.Clamp(UnityEngine.Time.time - StartTime, 0, 40) / 20f);
                InstantiatedTargets[0].transform.position = new UnityEngine.Vector3(InstantiatedTargets[0].transform.position.x, InstantiatedTargets[0].transform.position.y, TargetTracker + 9);
                InstantiatedTargets[1].transform.position = new UnityEngine.Vector3(InstantiatedTargets[1].transform.position.x, InstantiatedTargets[1].transform.position.y, TargetTracker + 9);
                InstantiatedTargets[2].transform.position = new UnityEngine.Vector3(InstantiatedTargets[2].transform.position.x, InstantiatedTargets[2].transform.position.y, 40 - TargetTracker + 13);
                yield return null;
            }
            while (TargetTracker > 0) {
                TargetTracker -= 5 * UnityEngine.Time.deltaTime * (1 + UnityEngine.Mathf.Clamp(UnityEngine.Time.time - StartTime, 0, 40) / 20f);
                InstantiatedTargets[0].transform.position = new UnityEngine.Vector3(InstantiatedTargets[0].transform.position.x, InstantiatedTargets[0].transform.position.y, TargetTracker + 9);
                InstantiatedTargets[1].transform.position = new UnityEngine.Vector3(InstantiatedTargets[1].transform.position.x, InstantiatedTargets[1].transform.position.y, TargetTracker + 9);
                InstantiatedTargets[2].transform.position = new UnityEngine.Vector3(InstantiatedTargets[2].transform.position.x, InstantiatedTargets[2].transform.position.y, 40 - TargetTracker + 13);
                yield return null;
            }
            yield return null;
        }
    }
    
    public virtual void SlotMachineFinished(int Index)
    {
        // Slot results 0, 1 and 2 drop one, two and three bars. Any other index drops nothing.
        if (Index == 0) StartCoroutine(DropGoldBars(1));
        else if (Index == 1) StartCoroutine(DropGoldBars(2));
        else if (Index == 2) StartCoroutine(DropGoldBars(3));
    }
    
    public virtual System.Collections.IEnumerator DropGoldBars(int Count)
    {
        for (int i = 0; i < Count; i++) {
            // GoldBars is a ring buffer. GoldBarsIndex wraps with the modulo below, so once every
            // bar is in use the oldest is reused.
            UnityEngine.Transform Bar = GoldBars[GoldBarsIndex];
            Bar.gameObject.layer = 29;
            Bar.gameObject.SetActive(true);
            Bar.gameObject.collider.enabled = true;
            // Each bar appears near the slot machine with a random x offset and is thrown up and
            // toward −z. The bars come 0.3 s apart.
            Bar.position = SlotMachine.transform.position + new UnityEngine.Vector3(UnityEngine.Random.Range(-1f, 1f), 1, -1);
            Bar.rigidbody.velocity = new UnityEngine.Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(4f, 7f), -3);
            StartCoroutine(GoldBarShadow(GoldBarShadows[GoldBarsIndex]));
            GoldBarsIndex = (GoldBarsIndex + 1) % GoldBars.Length;
            yield return new UnityEngine.WaitForSeconds(0.3f);
        }
    }
    
    public virtual System.Collections.IEnumerator GoldBarShadow(UnityEngine.Transform Shadow)
    {
        UnityEngine.GameObject Par = Shadow.parent.gameObject;
        // Each frame keeps the shadow lying flat under its bar at a fixed height, until the bar's
        // object is deactivated.
        while (Par.activeInHierarchy) {
            Shadow.eulerAngles = new UnityEngine.Vector3(90, Shadow.eulerAngles.y, 0);
            Shadow.localPosition = UnityEngine.Vector3.zero;
            Shadow.position = new UnityEngine.Vector3(Shadow.position.x, -10.8392f, Shadow.position.z);
            yield return null;
        }
    }
    
    public virtual System.Collections.IEnumerator MoveOyster(UnityEngine.Transform Obj)
    {
        // OysterIterations is shared by every oyster, so whether each opening reveals a gold bar
        // follows one sequence per game mode. The bar shown is the first sibling named "GoldBar".
        if (!(UnityEngine.Mathf.Sin(System.Math.Abs(Menus.GameMode)*13.8f+OysterIterations*19.5f) <= 0)) {
            foreach (UnityEngine.Transform Child in Obj.parent) {
                if (Child.name == "GoldBar")
                {
                    Child.gameObject.collider.enabled = true;
                    Child.gameObject.SetActive(true);
                    break;
                }
            }
        }
        OysterIterations++;
        float Rot = default(float);
        while (Rot < 80) {
            // Lerping toward 83 makes the lid pass 80 in finite time, which ends the opening loop.
            // The lid then stays open 5 s.
            Rot = UnityEngine.Mathf.Lerp(Rot, 83, UnityEngine.Time.deltaTime*5);
            Obj.localEulerAngles = new UnityEngine.Vector3(Rot, 0, 0);
            yield return null;
        }
        yield return new UnityEngine.WaitForSeconds(5);
        while (Rot > 0) {
            // Lerping toward −3 with a clamp at 0 lets the closing loop reach exactly 0 and end.
            Rot = UnityEngine.Mathf.Lerp(Rot, -3, UnityEngine.Time.deltaTime*5);
            Rot = UnityEngine.Mathf.Clamp(Rot, 0, 9999);
            Obj.localEulerAngles = new UnityEngine.Vector3(Rot, 0, 0);
            yield return null;
        }
        // The oyster's parent is named "Oyster" once it has closed.
        Obj.parent.name = "Oyster";
    }
    
    public virtual System.Collections.IEnumerator HitBulb(UnityEngine.GameObject Obj)
    {
        float Volume = default(float);
        string Name = Obj.transform.parent.name;
        // Bulbs under parents named "0" to "3" get quieter in that order. Any other name leaves
        // Volume at 0, so the zap plays at 0.2 and the return sound is silent.
        if (Name == "0") Volume = 0.5f;
        else if (Name == "1") Volume = 0.4f;
        else if (Name == "2") Volume = 0.3f;
        else if (Name == "3") Volume = 0.25f;
        Obj.SetActive(false);
        FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
        FX.PlayOneShot(ZapShort, Volume + 0.2f);
        // The bulb stays off for 10 s and then comes back, unless the game has ended in the
        // meantime.
        yield return new UnityEngine.WaitForSeconds(10);
        if (!Menus.GameEnded) {
            Obj.SetActive(true);
            FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
            FX.PlayOneShot(ZapReverse, Volume);
        }
    }
    
    public virtual void UnlockCompleted(string Instance)
    {
    }
    
    public virtual void AddXP(int Change)
    {
        Menu.AddExperience(Change);
        // The ticker shows the level as "(n)" next to its badge. The fill width is Menu.Progress()
        // · Settings.Scale · 68 pixels, so progress 0.5 at scale 1 gives 34.
        TickerRankValue.text = "(" + Menu.Level();
        TickerRankValue.text += ")";
        TickerBadge.texture = GetRankBadge(Menu.Level());
        UnityEngine.Rect RankInset = TickerRankFill.pixelInset;
        RankInset.width = Menu.Progress() * Settings.Scale * 68;
        TickerRankFill.pixelInset = RankInset;
    }
    
    public virtual void AddCurrency(int Change)
    {
        // A read-modify-write on the "Currency" key, where a negative change spends. The ticker is
        // refreshed and the store saved on every call.
        Saver.Set("Currency", Saver.GetInt("Currency") + Change);
        TickerCurrencyText.text = Saver.GetInt("Currency").ToString();
        Saver.Save();
    }
    
    public virtual void FlurryStatsGenerate()
    {
        // Builds a flat comma-separated string of key and value pairs, for example
        // "Currency,120,Wins,3,Losses,1,Practices,0".
        Menus.FlurryStats = "Currency,";
        Menus.FlurryStats += Saver.GetInt("Currency");
        Menus.FlurryStats += ",Wins,";
        Menus.FlurryStats += Saver.GetInt("totalWins");
        Menus.FlurryStats += ",Losses,";
        Menus.FlurryStats += Saver.GetInt("totalLosses");
        Menus.FlurryStats += ",Practices,";
        Menus.FlurryStats += Saver.GetInt("totalPractices");
    }
    
    public virtual void LoginSubmitted()
    {
        TickerName.text = Menus.PlayerName;
    }
    
    public virtual bool EnoughGold(int Requirement)
    {
        int Enough;
        // An exact balance counts as enough: 100 against a requirement of 100 leaves 0. The cost
        // is deducted here, so a true result means the gold is already spent.
        if (Saver.GetInt("Currency") >= Requirement) {
            AddCurrency(-Requirement);
            Enough = 1;
        } else {
            // When gold is short, nothing is deducted and a localized popup is shown with the
            // "UnlockNotEnough" id.
            Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");
            Enough = 0;
        }
        return Enough != 0;
    }
    
    public virtual void CompletedRewardedVideo(int Amount)
    {
        // Credits CoinsEarned, then starts Menu.LoadGame(0).
        AddCurrency(CoinsEarned);
        StartCoroutine(Menu.LoadGame(0));
    }
    
    // The friend bonus that the profile shows, doubled with the Doubler.
    public virtual void AddFriends(int Friends)
    {
        if (Saver.GetBoolean("Doubler")) AddCurrency(40);
        else AddCurrency(20);
    }
    
    public virtual void CompletePurchase(string message)
    {
        // Each gold pack and its "managed" name grant the same amount. AddCurrency saves these
        // grants itself.
        if (message == "gold0" || message == "gold0managed") {
            AddCurrency(200);
        } else if (message == "gold1" || message == "gold1managed") {
            AddCurrency(600);
        } else if (message == "gold2" || message == "gold2managed") {
            AddCurrency(1500);
        } else if (message == "gold3" || message == "gold3managed") {
            AddCurrency(3500);
        } else if (message == "gold4" || message == "gold4managed") {
            AddCurrency(10000);
        } else if (message == "doubler") {
            // The doubler flag is saved, and its store button and label are dimmed to alpha 0.2.
            Saver.Set("Doubler", true);
            UnityEngine.Color DoublerColor = StoreDoubler.color;
            DoublerColor.a = 0.2f;
            StoreDoubler.color = DoublerColor;
            UnityEngine.Color DoublerTextColor = StoreDoublerText.material.color;
            DoublerTextColor.a = 0.2f;
            StoreDoublerText.material.color = DoublerTextColor;
            Saver.Save();
        } else if (message == "alllevels" || message == "bonuslevels") {
            Saver.Set("AllLevels", true);
            Saver.Save();
            // After unlocking, whichever of the mode or suite menus is open is redrawn, so the
            // change shows at once. The suite path also hides "BonusMaps" first.
            if (ModesMenu.activeInHierarchy) ShowModes(SelectedSuite, SelectedMode);
            else if (SuiteMenu.activeInHierarchy) {
                Menu.Hid("BonusMaps");
                ShowSuite();
            }
        } else if (message == "propack") {
            // The pro pack dims only its button, not a label, then refreshes the open menu the
            // same way. Purchase names not listed here change nothing.
            Saver.Set("ProPack", true);
            UnityEngine.Color ProPackColor = StoreProPack.color;
            ProPackColor.a = 0.2f;
            StoreProPack.color = ProPackColor;
            Saver.Save();
            if (ModesMenu.activeInHierarchy) ShowModes(SelectedSuite, SelectedMode);
            else if (SuiteMenu.activeInHierarchy) {
                Menu.Hid("BonusMaps");
                ShowSuite();
            }
        }
    }
}
