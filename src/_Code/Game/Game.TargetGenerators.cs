/*
 * Coroutine state machines that animate the target objects in each mini-game: UFOs, cars, moles,
 * tires and robots. Each generator stores its arguments and hands them to a fresh enumerator,
 * which Game runs through StartCoroutine_Auto. In each enumerator, _state 1 means finished, and
 * any state other than the resume numbers (2, 3, 4) is the first call, which does the setup. All
 * of them move entries of game.InstantiatedTargets and place lanes from Game.SuiteCenter and
 * Game.SuiteOffset. Their pseudo-random timing comes from sines and cosines of a step counter
 * mixed with Menus.RandomSeed, so the same seed replays the same pattern.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class Game : MonoBehaviour
{
    internal sealed partial class UFOsGenerator : Boo.Lang.GenericGenerator<object>
    {
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator() => null;
        /// <summary>
        /// Per-frame coroutine that moves both UFO targets toward new x/z goals in timed segments,
        /// spins them and integrates their heights from game.LeftUFOSpeed and game.RightUFOSpeed.
        /// </summary>
        [System.Serializable]
        internal sealed class UFOsEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Segment counter; it shifts the sine and cosine phases so each segment draws new
            /// goals and a new duration.
            /// </summary>
            internal int step;
            /// <summary>
            /// Time spent in the current segment; it is reset to 0 whenever a new segment starts,
            /// so segmentTime / segmentDuration stays within 0..1.
            /// </summary>
            internal float segmentTime;
            internal float segmentDuration;
            /// <summary>
            /// Each UFO's x and world z at the start of the segment; the Vector2 y component holds
            /// z.
            /// </summary>
            internal Vector2[] startPositions;

            /// <summary>
            /// offset.x is a lateral shift shared by both UFOs; offset.y is the shared target z
            /// depth.
            /// </summary>
            internal Vector2 offset;

            /// <summary>
            /// Height offset above ground, integrated from the speed fields and never kept below
            /// -4; the right UFO mirrors this with rightHeight.
            /// </summary>
            internal float leftHeight;

            internal float rightHeight;

            internal float startTime;
            /// <summary>
            /// Total run time; it holds offset.x at 0 for the first 3 seconds.
            /// </summary>
            internal float elapsed;
            internal Transform[] ufos;

            internal Game game;
            public UFOsEnumerator( Game self_ ) => game = self_ ;
            /// <summary>
            /// Every call runs one frame and yields null with resume state 2. It returns false only
            /// after the state has been set to 1.
            /// </summary>
            public override bool MoveNext( )
            {
                if (_state == 1)
                {
                    return false;
                }
                if (_state != 2)
                {
                    step = default(int);
                    segmentTime = default(float);
                    segmentDuration = default(float);
                    startPositions = new Vector2[2];
                    offset = default(Vector2);
                    // Starts from the UFOs' current world y, which the code below then treats as
                    // an offset added to ground height plus 7.
                    leftHeight = game.InstantiatedTargets[0].transform.position.y;
                    rightHeight = game.InstantiatedTargets[1].transform.position.y;
                    startTime = Time.time;
                    elapsed = default(float);
                    ufos = new Transform[2];
                    ufos[0] = game.InstantiatedTargets[0].transform;
                    ufos[1] = game.InstantiatedTargets[1].transform;
                    // The audio starts silent and Menu.FadeAudio raises it, so it does not begin
                    // at full volume.
                    game.UFOAudio.volume = 0f;
                    game.UFOAudio.Play();
                    game.StartCoroutine_Auto(Game.Menu.FadeAudio(game.UFOAudio, 0.4f, 1f));
                }
                segmentTime += Time.deltaTime;
                elapsed += Time.deltaTime;
                // On the first frame segmentDuration is still 0, so a segment is chosen right
                // away.
                if (!(segmentTime <= segmentDuration))
                {
                    // Duration = 0.3 + |sin| * 2 * (50 - t) / 40, so segments shorten as time t
                    // passes. For example, at t = 10 with |sin| = 1 it is 0.3 + 2 = 2.3 s. After t
                    // = 50 the result goes negative and the clamp raises it to 0.5.
                    segmentDuration = 0.3f + Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 12.4f + step * 47.1f)) * 2f * (50f - (Time.time - startTime)) / 40f;
                    segmentDuration = Mathf.Clamp(segmentDuration, 0.5f, 8f);
                    // Records the current position so the next segment eases from where the UFO
                    // actually is, not from the old goal.
                    startPositions[0] = new Vector2(ufos[0].position.x, ufos[0].position.z);
                    startPositions[1] = new Vector2(ufos[1].position.x, ufos[1].position.z);
                    // After 3 seconds, adds a shared sideways drift of up to ±5 units; before that
                    // offset.x stays 0.
                    if (!(elapsed <= 3f)) offset.x = Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 14.4f + step * 13.1f) * 5f;
                    // Target depth is 36 ± 4, the same for both UFOs.
                    offset.y = 36 + Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 7.4f + step * 23.1f) * 4f;
                    segmentTime = 0;
                    step++;
                }
                Vector3 position = ufos[0].position;
                // Left goal x = SuiteCenter - SuiteOffset - 3 + offset.x, and the right one
                // mirrors it. SmoothStep eases the move in and out over the segment.
                position.x = Mathf.Lerp(startPositions[0].x, Game.SuiteCenter - Game.SuiteOffset - 3f + offset.x, Mathf.SmoothStep(0f, 1f, segmentTime / segmentDuration));
                ufos[0].position = position;
                position = ufos[1].position;
                position.x = Mathf.Lerp(startPositions[1].x, Game.SuiteCenter + Game.SuiteOffset + 3f + offset.x, Mathf.SmoothStep(0f, 1f, segmentTime / segmentDuration));
                ufos[1].position = position;
                position = ufos[0].position;
                // Both UFOs head to the same depth offset.y, each from its own start z.
                position.z = Mathf.Lerp(startPositions[0].y, offset.y, Mathf.SmoothStep(0f, 1f, segmentTime / segmentDuration));
                ufos[0].position = position;
                position = ufos[1].position;
                position.z = Mathf.Lerp(startPositions[1].y, offset.y, Mathf.SmoothStep(0f, 1f, segmentTime / segmentDuration));
                ufos[1].position = position;
                // Spin rate in degrees per second is (max(speed, 0) * 0.4 + 7) * 2. A UFO at rest
                // turns 14°/s; at speed 10 it turns 22°/s.
                ufos[0].Rotate(Vector3.up * (Mathf.Clamp(game.LeftUFOSpeed, 0f, 9999f) * 0.4f + 7f) * Time.deltaTime * 2f);
                ufos[1].Rotate(Vector3.up * (Mathf.Clamp(game.RightUFOSpeed, 0f, 9999f) * 0.4f + 7f) * Time.deltaTime * 2f);
                // Above -4 the speed falls by 10 per second down to -12, like gravity. Below -4
                // the speed is zeroed and the height is pinned to -4. At exactly -4 neither branch
                // runs, so the current speed stands: zero holds the UFO there and a positive value
                // lifts it.
                if (!(leftHeight <= -4f)) game.LeftUFOSpeed = Mathf.Clamp(game.LeftUFOSpeed - Time.deltaTime * 10f, -12f, 9999f);
                else if (!(leftHeight >= -4f))
                {
                    game.LeftUFOSpeed = 0;
                    leftHeight = -4f;
                }
                if (!(rightHeight <= -4f)) game.RightUFOSpeed = Mathf.Clamp(game.RightUFOSpeed - Time.deltaTime * 10f, -12f, 9999f);
                else if (!(rightHeight >= -4f))
                {
                    game.RightUFOSpeed = 0;
                    rightHeight = -4f;
                }
                // Integrates speed into the height offset after the speed update, so a pinned UFO
                // does not sink further.
                leftHeight += game.LeftUFOSpeed * Time.deltaTime;
                rightHeight += game.RightUFOSpeed * Time.deltaTime;
                // Final y = ground height at the UFO's z + height offset + 7. For example, a
                // ground height of 2 with an offset of -4 gives y = 5.
                float height = Game.OutdoorGroundPosition(game.InstantiatedTargets[0].transform.position.z) + leftHeight + 7f;
                position = ufos[0].position;
                position.y = height;
                ufos[0].position = position;
                height = Game.OutdoorGroundPosition(game.InstantiatedTargets[1].transform.position.z) + rightHeight + 7f;
                position = ufos[1].position;
                position.y = height;
                ufos[1].position = position;
                return YieldDefault(2);
            }
        }
    }

    /// <summary>
    /// Generator for the car race; each enumeration gets a new CarsEnumerator bound to the same
    /// game.
    /// </summary>
    [System.Serializable]
    internal sealed class CarsGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal Game game;
        public CarsGenerator( Game self_ ) => game = self_ ;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {

            return new Game.CarsGenerator.CarsEnumerator(game);
        }
        [System.Serializable]
        internal sealed class CarsEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Working copy of the progress values, rebuilt every frame so mirroring on the return
            /// leg leaves game.CarProgresses unchanged.
            /// </summary>
            internal float[] progresses;
            internal int car;
            /// <summary>
            /// +1 on the outbound leg and -1 on the return leg; it flips the x of CarPosition and
            /// the look-ahead direction.
            /// </summary>
            internal int direction;
            internal float laneX;
            internal int wheel;
            internal Quaternion previousRotation;
            internal Quaternion targetRotation;
            internal Game game;
            public CarsEnumerator( Game self_ ) => game = self_ ;
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                if (_state != 2)
                {
                    // The engine loop starts silent and is faded in; the start sound gets a random
                    // pitch so repeats vary.
                    game.CarAudio.volume = 0f;
                    game.CarAudio.Play();
                    game.FX.pitch = Random.Range(0.95f, 1.25f);
                    game.FX.PlayOneShot(game.CarStart, 0.8f);
                    game.StartCoroutine_Auto(Game.Menu.FadeAudio(game.CarAudio, 0.4f, 1f));
                }
                progresses = new float[2];
                progresses[0] = game.CarProgresses[0];
                progresses[1] = game.CarProgresses[1];
                // Score = round(progress / 5 * 100 / 101). For example, progress 540 gives 108 *
                // 100 / 101 ≈ 106.9, shown as 107.
                game.ScoreYou = (int)Mathf.Round(game.CarProgresses[0] / 5 * 100f / 101f);
                game.ScoreOpp = (int)Mathf.Round(game.CarProgresses[1] / 5 * 100f / 101f);
                game.ScoreValueYou.text = game.ScoreYou.ToString();
                game.ScoreValueOpp.text = game.ScoreOpp.ToString();
                car = default(int);
                while (car < Extensions.get_length(game.CarProgresses))
                {
                    // Past 540 the car is on its way back, and the progress is mirrored as 1080 -
                    // p (600 becomes 480). Once the mirrored value drops below 70 (p > 1010),
                    // ObjectiveCompleted(0) is started again on every frame that condition holds.
                    if (!(game.CarProgresses[car] <= 540))
                    {
                        progresses[car] = 1080f - game.CarProgresses[car];
                        if (!(progresses[car] >= 70)) game.StartCoroutine_Auto(game.ObjectiveCompleted(0));
                        direction = -1;
                    }
                    else direction = 1;

                    // Car 0 drives at SuiteCenter + SuiteOffset * sign(seed), and car 1 on the
                    // opposite side. Unity's Mathf.Sign returns 1 for 0, so a zero seed puts car 0
                    // on the plus side.
                    if (car == 0) laneX = Game.SuiteCenter + Game.SuiteOffset * Mathf.Sign(Menus.RandomSeed);
                    else laneX = Game.SuiteCenter - Game.SuiteOffset * Mathf.Sign(Menus.RandomSeed);

                    wheel = default(int);
                    // Wheels turn 5° per unit of raw, unmirrored progress about their local X
                    // axis.
                    for (; wheel < 4; wheel++)
                        if (car == 0) game.CarWheels0[wheel].localEulerAngles = new Vector3(game.CarProgresses[car] * 5f, 0f, 0f);
                        else game.CarWheels1[wheel].localEulerAngles = new Vector3(game.CarProgresses[car] * 5f, 0f, 0f);
                    // CarPosition's x is multiplied by direction before the lane is added, which
                    // mirrors the path for the return leg; y and z are used as given.
                    game.InstantiatedTargets[car].transform.position = new Vector3(game.CarPosition(progresses[car], direction).x * direction + laneX, game.CarPosition(progresses[car], direction).y, game.CarPosition(progresses[car], direction).z);
                    // The old rotation is kept so the new heading can be blended in rather than
                    // snapped.
                    previousRotation = game.InstantiatedTargets[car].transform.rotation;
                    // Looks at the path point 0.05 progress ahead in the travel direction, at the
                    // car's own height, so the look adds no pitch.
                    game.InstantiatedTargets[car].transform.LookAt(new Vector3(game.CarPosition(progresses[car] + 0.05f * direction, direction).x * direction + laneX, game.InstantiatedTargets[car].transform.position.y, game.CarPosition(progresses[car] + 0.05f * direction, direction).z));
                    // Adds a fixed -7.37° tilt about world X on top of the look direction.
                    game.InstantiatedTargets[car].transform.Rotate(new Vector3(-7.37f, 0f, 0f), Space.World);
                    targetRotation = game.InstantiatedTargets[car].transform.rotation;
                    // Blends by deltaTime * 10, about 0.17 of the way per frame at 60 fps, which
                    // smooths sudden turns such as the one at the 540 turnaround.
                    game.InstantiatedTargets[car].transform.rotation = Quaternion.Lerp(previousRotation, targetRotation, Time.deltaTime * 10f);
                    car++;
                }
                return YieldDefault(2);
            }
        }
    }
    [System.Serializable]
    internal sealed class MolesGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal Game game;
        public MolesGenerator( Game self_ ) => game = self_ ;
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {

            return new Game.MolesGenerator.MolesEnumerator(game);
        }
        [System.Serializable]
        internal sealed class MolesEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float startTime;

            internal int step;

            /// <summary>
            /// Group pick from 0 to 4. Groups 3 and 4 raise the mole pairs (3, 4) and (5, 6).
            /// </summary>
            internal int choice;

            /// <summary>
            /// Index of the first mole in the picked group: choices 0 to 3 map to the same index
            /// and choice 4 maps to 5. Only this mole is checked before raising.
            /// </summary>
            internal int moleIndex;
            internal float raiseTime;
            internal Game game;
            public MolesEnumerator( Game self_ ) => game = self_ ;
            // The wait before the next mole: shorter as the match goes on.
            WaitForSeconds NextWait() => new WaitForSeconds((0.5f + Mathf.Abs(Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed))) * 2f) * (58 - (Time.time - startTime)) / 40f);
            /// <summary>
            /// The first call only stores startTime, sets step to 1 and yields the first wait. Each
            /// later resume in state 2 raises one group and yields the next wait.
            /// </summary>
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                if (_state == 2)
                {
                    // After 38 seconds of play the coroutine ends and no more moles are raised.
                    if (!(Time.time - startTime <= 38))
                    {
                        return false;
                    }
                    step++;
                    // floor(|sin| * 4.99) gives 0 to 4; the factor 4.99 keeps |sin| = 1 from
                    // producing 5. For example, |sin| = 0.5 gives floor(2.495) = 2.
                    choice = (int)Mathf.Floor(Mathf.Abs(Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed))) * 4.99f);
                    moleIndex = default(int);
                    if (choice == 0) moleIndex = 0;
                    else if (choice == 1) moleIndex = 1;
                    else if (choice == 2) moleIndex = 2;
                    else if (choice == 3) moleIndex = 3;
                    else moleIndex = 5;
                    // If game.MolesAllRaised() is true this turn raises nothing and just waits
                    // again.
                    if (game.MolesAllRaised()) return Yield(2, NextWait());
                    // Keeps advancing step and picking again until the chosen mole's y is not
                    // above its starting height.
                    while (game.InstantiatedTargets[moleIndex].transform.position.y > game.MoleStartingHeights[moleIndex])
                    {
                        step++;
                        choice = (int)Mathf.Floor(Mathf.Abs(Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed))) * 4.99f);
                        if (choice == 0) moleIndex = 0;
                        else if (choice == 1) moleIndex = 1;
                        else if (choice == 2) moleIndex = 2;
                        else if (choice == 3) moleIndex = 3;
                        else moleIndex = 5;
                    }
                    // The first RaiseMole to run clears this flag, so a pair of moles plays a
                    // single sound.
                    game.PlayMoleSound = true;
                    // Hold time at the top = |cos| * 2 * (58 - t) / 40. For example, at t = 18
                    // with |cos| = 1 it is 2 s; it can be 0 when the cosine is 0.
                    raiseTime = Mathf.Abs(Mathf.Cos(step * 3.7f + Mathf.Abs(Menus.RandomSeed) * 1.9f)) * 2f * (58 - (Time.time - startTime)) / 40f;
                    if (choice == 0) game.StartCoroutine_Auto(game.RaiseMole(0, raiseTime));
                    else if (choice == 1) game.StartCoroutine_Auto(game.RaiseMole(1, raiseTime));
                    else if (choice == 2) game.StartCoroutine_Auto(game.RaiseMole(2, raiseTime));
                    else if (choice == 3)
                    {
                        game.StartCoroutine_Auto(game.RaiseMole(3, raiseTime));
                        game.StartCoroutine_Auto(game.RaiseMole(4, raiseTime));
                    }
                    else
                    {
                        game.StartCoroutine_Auto(game.RaiseMole(5, raiseTime));
                        game.StartCoroutine_Auto(game.RaiseMole(6, raiseTime));
                    }
                }
                else
                {
                    startTime = Time.time;
                    step = 1;
                }
                // Wait = (0.5 + |sin| * 2) * (58 - t) / 40. For example, at t = 18 with |sin| =
                // 0.5 it is 1.5 s, and at t = 38 the same sine gives 0.75 s.
                return Yield(2, NextWait());
            }
        }
    }

    /// <summary>
    /// Holds the mole index and hold time for one raise; each enumeration gets its own
    /// RaiseMoleEnumerator.
    /// </summary>
    [System.Serializable]
    internal sealed class RaiseMoleGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal int chosenMole;
        internal float raiseTime;
        internal Game game;
        public RaiseMoleGenerator( int ChosenMole, float RaiseTime, Game self_ ) {
            chosenMole = ChosenMole;
            raiseTime = RaiseTime;
            game = self_;
        }
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {

            return new Game.RaiseMoleGenerator.RaiseMoleEnumerator(chosenMole, raiseTime, game);
        }
        [System.Serializable]
        internal sealed class RaiseMoleEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal Transform mole;
            internal int moleIndex;
            internal float raiseTime;
            internal Game game;
            public RaiseMoleEnumerator( int ChosenMole, float RaiseTime, Game self_ ) {
                moleIndex = ChosenMole;
                raiseTime = RaiseTime;
                game = self_;
            }
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                // After the hold, lowers the mole at 10 units/s, clamped so it never drops below
                // its starting height.
                if (_state == 3 || _state == 4)
                {
                    if (mole.position.y > game.MoleStartingHeights[moleIndex])
                    {
                        Vector3 lowered = mole.position;
                        lowered.y = Mathf.Clamp(mole.position.y - 10f * Time.deltaTime, game.MoleStartingHeights[moleIndex], 99999f);
                        mole.position = lowered;
                        return YieldDefault(4);
                    }
                    // Snaps exactly to the starting height; setting state 1 makes any later
                    // MoveNext return false.
                    Vector3 resting = mole.position;
                    resting.y = game.MoleStartingHeights[moleIndex];
                    mole.position = resting;
                    YieldDefault(1);
                    return false;
                }
                if (_state != 2)
                {
                    // First call: caches the transform and plays one random mole clip if the
                    // shared flag is still set.
                    mole = game.InstantiatedTargets[moleIndex].transform;
                    if (game.PlayMoleSound)
                    {
                        game.PlayMoleSound = false;
                        game.FX.pitch = Random.Range(1f, 1.2f);
                        // Volume = 15 / distance from the game object to the mole. For example, a
                        // mole 30 units away plays at 0.5.
                        game.FX.PlayOneShot(game.MoleSounds[Random.Range(0, Extensions.get_length(game.MoleSounds))], 15f / Vector3.Distance(game.transform.position, mole.position));
                    }
                }
                // Rises 10 units/s up to starting height + 5.1, about 0.51 s in all, then waits
                // raiseTime with state 3.
                if (mole.position.y < game.MoleStartingHeights[moleIndex] + 5.1f)
                {
                    Vector3 raised = mole.position;
                    raised.y = Mathf.Clamp(mole.position.y + 10f * Time.deltaTime, -9999f, game.MoleStartingHeights[moleIndex] + 5.1f);
                    mole.position = raised;
                    return YieldDefault(2);
                }
                return Yield(3, new WaitForSeconds(raiseTime));
            }
        }
    }

    [System.Serializable]
    internal sealed class TiresGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal Game game;
        public TiresGenerator( Game self_ ) => game = self_ ;
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {

            return new Game.TiresGenerator.TiresEnumerator(game);
        }
        [System.Serializable]
        internal sealed class TiresEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Per-tire flag so DropTire starts only once for each tire.
            /// </summary>
            internal bool[] dropped;

            internal int tire;


            internal float laneOffset;
            internal Game game;
            public TiresEnumerator( Game self_ ) => game = self_ ;
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                if (_state != 2)
                {
                    dropped = new bool[2];
                }
                tire = default(int);
                while (tire < Extensions.get_length(Game.TireProgresses))
                {
                    // Same lane rule as the cars: tire 0 on +SuiteOffset * sign(seed), tire 1 on
                    // the opposite side.
                    if (tire == 0) laneOffset = Game.SuiteOffset * Mathf.Sign(Menus.RandomSeed);
                    else laneOffset = -Game.SuiteOffset * Mathf.Sign(Menus.RandomSeed);
                    // At progress 50 or more the tire is dropped once, but ObjectiveCompleted(1)
                    // is started again on every frame.
                    if (!(Game.TireProgresses[tire] < 50))
                    {
                        if (!dropped[tire])
                        {
                            dropped[tire] = true;
                            game.StartCoroutine_Auto(game.DropTire(game.InstantiatedTargets[tire].transform));
                        }
                        game.StartCoroutine_Auto(game.ObjectiveCompleted(1));
                    }
                    else game.InstantiatedTargets[tire].transform.position = new Vector3(Game.SuiteCenter + laneOffset, Game.OutdoorGroundPosition(14f + Game.TireProgresses[tire]) + 3.13f + 1.5f + Game.TireProgresses[tire] * 0.09f, 14f + Game.TireProgresses[tire]);
                    tire++;
                }
                return YieldDefault(2);
            }
        }
    }

    /// <summary>
    /// Holds one push, given as tire index, strength and whether the local player made it.
    /// </summary>
    [System.Serializable]
    internal sealed class PushTireGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal int index;
        internal float amount;
        internal bool wasYou;
        internal Game game;
        public PushTireGenerator( int Index, float Amount, bool WasYou, Game self_ ) {
            index = Index;
            amount = Amount;
            wasYou = WasYou;
            game = self_;
        }
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {

            return new Game.PushTireGenerator.PushTireEnumerator(index, amount, wasYou, game);
        }
        [System.Serializable]
        internal sealed class PushTireEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal int index;
            internal float amount;
            internal bool wasYou;
            internal Game game;
            public PushTireEnumerator( int Index, float Amount, bool WasYou, Game self_ ) {
                index = Index;
                amount = Amount;
                wasYou = WasYou;
                game = self_;
            }
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                // The first call settles the direction from the push's sign; resume state 2 means
                // forward and 3 means backward.
                bool forward;
                if (_state == 2) forward = true;
                else if (_state == 3) forward = false;
                else
                {
                    // The push is cut to 60%, and the score is round(amount * 2). For example, a
                    // push of 10 becomes 6 and scores 12.
                    amount *= 0.6f;
                    game.Score(wasYou, (int)Mathf.Round(amount * 2f));
                    // A push of zero rolls in neither direction and ends at once.
                    forward = amount > 0;
                }
                if (forward && amount > 0)
                {
                    // Speed decays by 1.5 per second, and progress grows by amount * dt * 2.5. For
                    // example, a push of 6 rolls for 4 s and moves the tire about 2.5 * (24 - 12)
                    // = 30 units.
                    amount -= Time.deltaTime * 1.5f;
                    Game.TireProgresses[index] = Game.TireProgresses[index] + amount * Time.deltaTime * 2.5f;
                    game.InstantiatedTargets[index].transform.Rotate(new Vector3(amount, 0f, 0f));
                    return YieldDefault(2);
                }
                // A negative push mirrors the forward case, rising toward zero while moving the
                // tire back.
                if (!forward && amount < 0)
                {
                    amount += Time.deltaTime * 1.5f;
                    Game.TireProgresses[index] = Game.TireProgresses[index] + amount * Time.deltaTime * 2.5f;
                    game.InstantiatedTargets[index].transform.Rotate(new Vector3(amount, 0f, 0f));
                    return YieldDefault(3);
                }
                YieldDefault(1);
                return false;
            }
        }
    }

    [System.Serializable]
    internal sealed class RobotsGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal Game game;
        public RobotsGenerator( Game self_ ) => game = self_ ;
        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {

            return new Game.RobotsGenerator.RobotsEnumerator(game);
        }
        [System.Serializable]
        internal sealed class RobotsEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Index into InstantiatedTargets of the left robot in the current pair; robotIndex
            /// points at the matching RobotHealth and RobotMat slots.
            /// </summary>
            internal int targetIndex;

            internal int robotIndex;

            internal float startTime;

            internal int step;

            internal int side;

            internal int stage;

            internal float seed;
            internal Game game;
            public RobotsEnumerator( Game self_ ) => game = self_ ;
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }
                if (_state == 2)
                {
                    // Step rises once here on resume and once more below, so it advances by 2 per
                    // pair.
                    step++;
                    if (!(Time.time - startTime <= 37))
                    {
                        return false;
                    }
                }
                else
                {
                    targetIndex = default(int);
                    robotIndex = default(int);
                    startTime = Time.time;
                    step = 1;
                }
                // Both robots start below ground at y = -12, z = 57, on opposite lanes, turned to
                // face 180°.
                game.InstantiatedTargets[targetIndex].transform.position = (new Vector3(Game.SuiteCenter - Game.SuiteOffset, -12, 57));
                game.InstantiatedTargets[targetIndex + 1].transform.position = (new Vector3(Game.SuiteCenter + Game.SuiteOffset, -12, 57));
                game.InstantiatedTargets[targetIndex].transform.eulerAngles = new Vector3(0f, 180f, 0f);
                game.InstantiatedTargets[targetIndex + 1].transform.eulerAngles = new Vector3(0f, 180f, 0f);
                // Names each object with its robot index as a decimal string, for example "4" and
                // "5".
                game.InstantiatedTargets[targetIndex].name = robotIndex.ToString();
                game.InstantiatedTargets[targetIndex + 1].name = (robotIndex + 1).ToString();
                game.RobotHealth[robotIndex] = 1f;
                game.RobotHealth[robotIndex + 1] = 1f;
                side = default(int);
                while (side < 2)
                {
                    // Only a child named "Robot2" gets the robot's own material, whose color is
                    // then reset to white.
                    foreach (Transform child in game.InstantiatedTargets[targetIndex + side].transform)
                    {
                        if (child.name == "Robot2")
                        {
                            child.gameObject.renderer.material = (game.RobotMat[robotIndex + side]);
                            game.RobotMat[robotIndex + side].color = Color.white;
                        }
                    }

                    side++;
                }
                // Stage by elapsed time: under 10 s it is 0, under 20 s it is 1, under 30 s it is
                // 2, and otherwise 3.
                if (!(Time.time - startTime >= 10)) stage = 0;
                else if (!(Time.time - startTime >= 20)) stage = 1;
                else if (!(Time.time - startTime >= 30)) stage = 2;
                else stage = 3;
                seed = Mathf.Abs(Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed)));
                step++;
                game.PlayRobotLanding = true;
                game.StartCoroutine_Auto(game.SlideRobot(game.InstantiatedTargets[targetIndex].transform, robotIndex, stage, seed));
                game.StartCoroutine_Auto(game.SlideRobot(game.InstantiatedTargets[targetIndex + 1].transform, robotIndex + 1, stage, seed));
                game.FX.pitch = Random.Range(0.95f, 1.15f);
                game.FX.PlayOneShot(game.RobotGrind, 0.8f);
                // Both indexes advance by 2 and return to 0 once they reach RobotHealth's length -
                // 1. With 6 slots the pairs go 0, 2, 4, 0; with 5 slots they go 0, 2, 0.
                robotIndex += 2;
                if (robotIndex >= Extensions.get_length(game.RobotHealth) - 1) robotIndex = 0;
                targetIndex += 2;
                if (targetIndex >= Extensions.get_length(game.RobotHealth) - 1) targetIndex = 0;

                // Wait = 1 + (3.5 - stage) * 1.5, so pairs come every 6.25 s at stage 0 and every
                // 1.75 s at stage 3.
                return Yield(2, new WaitForSeconds(1f + (3.5f - stage) * 1.5f));
            }
        }
    }
    [System.Serializable]
    internal sealed partial class SlideRobotGenerator : Boo.Lang.GenericGenerator<object>
    {
        internal Transform target;

        internal int index;

        internal int state;


        internal float seed;
        internal Game game;
        public SlideRobotGenerator( Transform Target, int Ind, int State, float Seed, Game self_ ) {
            target = Target;
            index = Ind;
            state = State;
            seed = Seed;
            game = self_;
        }
        public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {

            return new Game.SlideRobotGenerator.SlideRobotEnumerator(target, index, state, seed, game);
        }
        [System.Serializable]
        internal sealed partial class SlideRobotEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
        {
            internal float su;
            internal Animator animator;
            internal float sw;
            internal float sx;
            internal float sy;
            internal int sz;
            internal float ta;
            internal float tb;
            internal float tc;
            internal bool td;
            internal float te;
            internal bool tf;
            internal int tg;
            internal float th;
            internal float ti;
            internal float tj;
            internal float tk;
            internal Vector3 tl;
            internal float tm;

            internal Vector3 tn;

            internal Transform target;

            internal int index;

            internal int state;

            internal float seed;
            internal Game game;
            public SlideRobotEnumerator( Transform Target, int Ind, int State, float Seed, Game self_ ) {
                target = Target;
                index = Ind;
                state = State;
                seed = Seed;
                game = self_;
            }
            /// <summary>
            /// Returns false on the first call, so this enumerator ends without yielding anything.
            /// </summary>
            public override bool MoveNext() => false;
        }
    }
}
