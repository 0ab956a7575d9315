using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// This ticks the match clock each frame and starts GameOver when it runs out.
    /// </summary>
    [Serializable]
    internal sealed class ScoreTimerRoutine : Boo.Lang.GenericGenerator<object>
    {
        internal Game game;

        public ScoreTimerRoutine(Game self_) => game = self_;

        public override IEnumerator<object> GetEnumerator()
        {
            // SimMatch is started by name so that GameOver can stop it with
            // StopCoroutine("SimMatch"). Unity stops a coroutine by name only if it was started by
            // that name.
            if (Menus.IsSim)
                game.StartCoroutine("SimMatch");

            game.LastFire = Time.time;

            float remaining = default(float);
            float startTime = Time.time;

            while (true)
            {
                // This counts down 40 seconds. The remaining time is below 60, so the modulo
                // leaves the whole seconds. For example, 12.345 shows "12.34".
                remaining = 40 + startTime - Time.time;
                int seconds = (int)(remaining % 60);
                int hundredths = (int)(remaining * 100 % 100);

                // The negated test also treats NaN as time up. The negative value is never shown.
                if (!(remaining >= 0))
                {
                    game.ScoreTimer.text = "0.00";
                    game.StartCoroutine_Auto(game.GameOver());
                    yield break;
                }

                game.ScoreTimer.text = string.Format("{0:0}.{1:00}", seconds, hundredths);
                yield return null;
            }
        }
    }

    /// <summary>
    /// This replays the opponent's recorded actions as timed OpponentFire calls.
    /// </summary>
    [Serializable]
    internal sealed class SimMatchRoutine : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal Game game;

        public SimMatchRoutine(Game self_) => game = self_;

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            // Actions are separated by a double comma and fields by a single comma, so the split
            // on ",," has to come first.
            UnityScript.Lang.Array actions = Regex.Split(Menus.MatchActionOpp, ",,");
            UnityScript.Lang.Array parts;

            for (int index = 0; index < actions.length; index++)
            {
                parts = actions[index]
                    .ToString()
                    .Split(new[] { ',' });

                // Each action reads "delay,a,b,c". For example, "1.5,x,y,z" waits 1.5 seconds and
                // then fires "x,y,z". It must have at least four fields. The invariant culture
                // makes '.' the decimal point whatever the device locale.
                yield return new WaitForSeconds(float.Parse((string)parts[0], System.Globalization.CultureInfo.InvariantCulture));

                game.StartCoroutine_Auto(game.GetComponent<Guns>()
                    .OpponentFire(parts[1].ToString() + ","
                                  + parts[2].ToString() + ","
                                  + parts[3].ToString()));
            }

            // After the first full pass, the script repeats forever from index 1, so the first
            // action plays only once. Its delay works as an opening pause.
            while (true)
            {
                for (int index = 1; index < actions.length; index++)
                {
                    parts = actions[index]
                        .ToString()
                        .Split(new[] { ',' });

                    yield return new WaitForSeconds(float.Parse((string)parts[0], System.Globalization.CultureInfo.InvariantCulture));

                    game.StartCoroutine_Auto(game.GetComponent<Guns>().OpponentFire(parts[1].ToString() + "," + parts[2].ToString() +
                                                                                    "," + parts[3].ToString()));
                }

                // Without this yield, a list with at most one action would spin forever inside one
                // frame, because the inner loop would have nothing to wait on.
                yield return null;
            }
        }
    }

    /// <summary>
    /// This settles the match: results screen, XP, coins, high score and counters.
    /// </summary>
    [Serializable]
    internal sealed class GameOverRoutine : Boo.Lang.GenericGenerator<object>
    {
        internal Game game;

        public GameOverRoutine(Game self_) => game = self_;

        public override IEnumerator<object> GetEnumerator()
        {
            Menu.RestartMenus();
            Menus.EffectsSource.PlayOneShot(game.Gong, 0.6f);

            game.OfferVideoGold   = false;
            game.GameOverMenu     .SetActive(true);
            game.TickerMenu       .SetActive(true);
            Menus.GameEnded       = true;
            game.StartCoroutine_Auto(new Menus.ReportMatchGenerator(Menu).GetEnumerator());
            game.GameOverRematch.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            game.GameOverRematchText.material.color = Menu.Colors[7].Col;
            game.GameOverSpeech.text        = "...";
            game.GameOverNameYou.text       = Menus.PlayerName  .ToUpper();
            game.GameOverNameOpp.text       = Menus.OpponentName.ToUpper();
            game.GameOverScoreYou.text      = game.ScoreYou.ToString();
            game.GameOverScoreOpp.guiText.text = game.ScoreOpp.ToString();
            game.StartCoroutine_Auto(Menu.Fade(0.25f));
            game.StopCoroutine("SimMatch");
            game.CoinsEarned = 0;
            int victoryXP = default(int);
            int streakXP = default(int);
            int performanceXP = default(int);

            // A positive GameMode shows rematch and the opponent. Zero or negative shows retry and
            // clears the opponent fields.
            if (Menus.GameMode > 0)
            {
                game.GameOverRetry.gameObject.SetActive(false);
                game.GameOverRematch.gameObject.SetActive(true);
                game.GameOverSpeechBubble.gameObject.SetActive(true);
                game.StartCoroutine_Auto(Menu.RematchProcessBegan());
            }
            else
            {
                game.GameOverRetry.gameObject.SetActive(true);
                game.GameOverRematch.gameObject.SetActive(false);
                game.GameOverSpeechBubble.gameObject.SetActive(false);
                game.GameOverHeaderText.text = Loc.L("Game Over").ToUpper();
                game.GameOverHeaderText.material.color = Menu.Colors[14].Col;
                game.GameOverNameOpp.text              = string.Empty;
                game.GameOverScoreOpp.text             = string.Empty;
            }

            // A mode whose absolute value is past the indoor and outdoor counts gets no retry or
            // rematch, and it is left out of NonBonusGames.
            if (Mathf.Abs(Menus.GameMode) >= game.IndoorModes + game.OutdoorModes + 1)
            {
                game.GameOverRetry.gameObject.SetActive(false);
                game.GameOverRematch.gameObject.SetActive(false);
                game.GameOverSpeechBubble.gameObject.SetActive(false);
            }
            else
                Saver.Set("NonBonusGames", Saver.GetInt("NonBonusGames") + 1);

            if (Menus.GameMode > 0)
            {
                if (game.ScoreYou > game.ScoreOpp)
                {
                    game.CoinsEarned = 10;
                    // The 1f makes the arithmetic float, so the value passed equals totalWins and
                    // isn't truncated by integer division.
                    Menu.Achievement("wins1",
                        Saver.GetInt("totalWins") * 1f / 100 * 100);
                    Saver.Set("WinStreak", Saver.GetInt("WinStreak") + 1);
                    victoryXP = 100;
                    // WinStreak has already been raised, so the first win gives 20. A streak of 4
                    // or more is capped at 80.
                    streakXP = Mathf.Clamp(20 * Saver.GetInt("WinStreak"), 0, 80);
                    // Integer Random.Range excludes the maximum, so this gives 40 to 98. The
                    // ranges below are 1–59, 20–59 and 1–98.
                    performanceXP = UnityEngine.Random.Range(40, 99);
                    game.GameOverHeaderText.text = Loc.L("Victory").ToUpper();
                    game.GameOverHeaderText.material.color = Menu.Colors[3].Col;
                    Menus.Score("totalWins");
                    game.WonLastGame = true;

                    if (!(UnityEngine.Random.value >= 0.33f)
                        && Menu.CachedVideo())
                        game.OfferVideoGold = true;
                }
                else if (game.ScoreYou < game.ScoreOpp)
                {
                    game.CoinsEarned         = 4;
                    Saver.Set("WinStreak", 0);
                    performanceXP            = UnityEngine.Random.Range(1, 60);
                    game.GameOverHeaderText.text = Loc.L("Defeat").ToUpper();
                    game.GameOverHeaderText.material.color = Menu.Colors[13].Col;
                    Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
                    game.WonLastGame = false;
                }
                else
                {
                    game.CoinsEarned = 6;
                    performanceXP    = UnityEngine.Random.Range(20, 60);
                    game.GameOverHeaderText.text = Loc.L("Draw").ToUpper();
                    game.GameOverHeaderText.material.color = Menu.Colors[14].Col;
                    game.WonLastGame = false;
                }
            }
            else
            {
                game.CoinsEarned = 5;
                performanceXP    = UnityEngine.Random.Range(1, 99);

                if (game.ScoreYou == 0)
                    performanceXP = 0;
            }

            // The pro bonus, and ExtraGoldEarned below, are added before the Doubler, so both get
            // doubled. For example, a win with pro and 3 extra gives (10 + 5 + 3) * 2 = 36.
            if (Settings.IsPro)
                game.CoinsEarned += 5;

            game.GameOverStatValues.text = victoryXP + "\n" + streakXP + "\n" + performanceXP;

            // Mode boards come after NonModeBoards entries. For example, with NonModeBoards = 2,
            // GameMode 3 or -3 uses index 4.
            if (game.ScoreYou > Saver.GetInt(
                    App
                        .Leaderboards[
                            Mathf.Abs(Menus.GameMode) - 1 +
                            game.NonModeBoards].ID))
            {
                game.GameOverHighScore.enabled = true;
                Menus.HighScore(
                    App.Leaderboards[
                        Mathf.Abs(Menus.GameMode) - 1 + game.NonModeBoards
                    ].ID, game.ScoreYou);
            }
            else
                game.GameOverHighScore.enabled = false;

            int earnedXP = victoryXP + streakXP + performanceXP;

            // Progress and level are read before AddXP so the bar can animate from the old value
            // and detect a level-up.
            float previousProgress = Menu.Progress();
            int previousLevel = Menu.Level();

            game.AddXP(earnedXP);
            game.StartCoroutine_Auto(game.GameOverXPBar(previousProgress, Menu.Progress(),
                !(previousLevel == Menu.Level())));

            // 234.5 * Settings.Scale is the full bar width used throughout. The fill never exceeds
            // the current progress share of it.
            Rect fillInset = game.GameOverFill.pixelInset;
            fillInset.width = Mathf.Clamp(
                game.GameOverFill.pixelInset.width +
                Time.deltaTime * Settings.DPI / 2.5f,
                0,
                Menu.Progress() * 234.5f * Settings.Scale);
            game.GameOverFill.pixelInset = fillInset;

            Rect earnedInset = game.GameOverFillEarned.pixelInset;
            // The earned segment starts where the fill ends.
            earnedInset.x = game.GameOverFill.pixelInset.x +
                            game.GameOverFill.pixelInset.width;
            game.GameOverFillEarned.pixelInset = earnedInset;

            earnedInset = game.GameOverFillEarned.pixelInset;
            // The earned width is XP as a share of the level requirement, clamped so the two
            // segments fit in the bar. For example, 150 of 600 XP is a quarter of the bar.
            earnedInset.width = Mathf.Clamp(earnedXP * 1f / Menu.ExperienceForCompletingLevel(Menu.Level()) * 234.5f * Settings.Scale,
                0, 234.5f * Settings.Scale - game.GameOverFill.pixelInset.width);
            game.GameOverFillEarned.pixelInset = earnedInset;

            game.GameOverRank.text = "(" + Menu.Level() + ")";
            game.GameOverRankTitlePrevious.text = game.GetRankName(Menu.Level());
            game.GameOverBadgePrevious.texture = game.GetRankBadge(Menu.Level());
            game.GameOverRankTitleNext.text = game.GetRankName(Menu.Level() + 1);
            game.GameOverBadgeNext.texture = game.GetRankBadge(Menu.Level() + 1);
            game.GameOverRankProgress.text = Menu.Experience() -
                                             Menu.TotalExperienceAtLevel(
                                                 Menu.Level()) + " / " +
                                             Menu.ExperienceForCompletingLevel(
                                                 Menu.Level()) + " XP";

            game.CoinsEarned += game.ExtraGoldEarned;

            if (Saver.GetBoolean("Doubler"))
                game.CoinsEarned *= 2;

            Menus.Score("careerCoins", game.CoinsEarned);
            int coinsShown                 = 0;
            int xpShown                    = 0;

            // The balance is read before AddCurrency so the ticker counts up from the old value.
            int startingCurrency           = Saver.GetInt("Currency");
            game.AddCurrency(game.CoinsEarned);
            game.IncrementerSource.Play();

            // If both totals are zero, the loop is skipped and the coin sound plays at once.
            while (coinsShown < game.CoinsEarned || xpShown < earnedXP)
            {
                if (coinsShown < game.CoinsEarned)
                    coinsShown++;

                // Steps of 4 while more than 10 remain leave a gap of at least 7, so the final
                // single steps never overshoot. xpShown is not displayed and only decides how long
                // the count runs.
                if (earnedXP - xpShown > 10)
                    xpShown += 4;
                else
                    xpShown++;

                game.TickerCurrencyText.text = (startingCurrency + coinsShown).ToString();
                game.GameOverFinalCurrency.text = "+" + coinsShown;
                yield return null;
            }

            game.IncrementerSource.Stop();
            game.CoinAudio.Play();
        }
    }

    [Serializable]
    internal sealed class GameOverXPBarRoutine : Boo.Lang.GenericGenerator<object>
    {
        internal float previousProgress;
        internal float newProgress;
        internal bool gainedLevel;
        internal Game game;

        public GameOverXPBarRoutine(float PreviousProgress, float NewProgress, bool GainedLevel,
            Game self_)
        {
            previousProgress = PreviousProgress;
            newProgress = NewProgress;
            gainedLevel = GainedLevel;
            game = self_;
        }

        public override IEnumerator<object> GetEnumerator()
        {
            game.GameOverRankProgress.text = Menu.Experience() -
                                             Menu.TotalExperienceAtLevel(
                                                 Menu.Level()) + " / " +
                                             Menu
                                                 .ExperienceForCompletingLevel(
                                                     Menu.Level());

            float fromWidth;

            // After a level-up, the previous progress belongs to the old level, so the fill
            // regrows from empty.
            if (gainedLevel)
                fromWidth = 0;
            else
                fromWidth = 234.5f * Settings.Scale * previousProgress;

            float toWidth  = 234.5f * Settings.Scale * newProgress;
            float elapsed  = default(float);
            float duration = 1.5f;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                Rect inset = game.GameOverFill.pixelInset;
                // Mathf.Lerp clamps t, so overshooting the duration on the last frame still ends
                // exactly at toWidth.
                inset.width = Mathf.Lerp(fromWidth, toWidth, elapsed / duration);
                game.GameOverFill.pixelInset = inset;
                yield return null;
            }
        }
    }

    /// <summary>
    /// This drops targets in seeded patterns for about 38 seconds.
    /// </summary>
    [Serializable]
    internal sealed class GuncrafterRoutine : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal Game game;

        public GuncrafterRoutine(Game self_) => game = self_;

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            float startTime = Time.time;
            int step = 1;
            int slot = default(int);

            while (true)
            {
                // The delay is (0.5 + |sin| * 2) scaled by (58 - elapsed) / 40. At the start the
                // scale is 1.45, so waits run 0.725 to 2.9 s. At 38 s the scale is 0.5, so spawns
                // speed up over the round.
                yield return new WaitForSeconds(
                    (0.5f +
                     Mathf.Abs(
                         Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed))) *
                     2.0f) * (58 - (Time.time - startTime)) / 40.0f);

                // The check comes after the wait, so nothing spawns once more than 38 s have
                // passed since the routine began.
                if (!(Time.time - startTime <= 38))
                    yield break;

                // The step advances before the pattern is picked. Each pattern shares its sine
                // value with the next wait, and the same RandomSeed always gives the same
                // sequence.
                step++;
                float volume = default(float);
                // |sin| * 4.99 floors to 0 through 4, one value per spawn pattern below.
                int pattern = (int)Mathf.Floor(
                    Mathf.Abs(Mathf.Sin(step + Mathf.Abs(Menus.RandomSeed))) *
                    4.99f);
                int materialIndex;

                if (pattern == 0)
                {
                    materialIndex = 0;
                    game.InstantiatedTargets[slot] = (GameObject)UnityEngine
                        .Object.Instantiate(game.GuncrafterBlock,
                            new Vector3(-7.4f, 7.5f, 13), Quaternion.identity);
                    game.InstantiatedTargets[slot + 1] =
                        (GameObject)UnityEngine.Object
                            .Instantiate(game.GuncrafterBlock,
                                new Vector3(7.4f, 7.5f, 13),
                                Quaternion.identity);
                    game.InstantiatedTargets[slot].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot + 1].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    // The name carries the material index of the block.
                    game.InstantiatedTargets[slot].name = "GC" + materialIndex;
                    game.InstantiatedTargets[slot + 1].name = "GC" + materialIndex;
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot].transform);
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot + 1].transform);
                    volume = 1;
                    slot += 2;
                }
                else if (pattern == 1)
                {
                    materialIndex = 0;
                    game.InstantiatedTargets[slot] = (GameObject)UnityEngine
                        .Object.Instantiate(game.GuncrafterBlock,
                            new Vector3(0, 7.5f, 20), Quaternion.identity);
                    game.InstantiatedTargets[slot].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot].name = "GC" + materialIndex;
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot].transform);
                    volume = 0.85f;
                    slot++;
                }
                else if (pattern == 2)
                {
                    materialIndex = 1;
                    game.InstantiatedTargets[slot] = (GameObject)UnityEngine
                        .Object.Instantiate(game.GuncrafterBlock,
                            new Vector3(-7.4f, 7.5f, 27), Quaternion.identity);
                    game.InstantiatedTargets[slot + 1] =
                        (GameObject)UnityEngine.Object
                            .Instantiate(game.GuncrafterBlock,
                                new Vector3(7.4f, 7.5f, 27),
                                Quaternion.identity);
                    game.InstantiatedTargets[slot].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot + 1].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot].name = "GC" + materialIndex;
                    game.InstantiatedTargets[slot + 1].name = "GC" + materialIndex;
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot].transform);
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot + 1].transform);
                    volume = 0.75f;
                    slot += 2;
                }
                else if (pattern == 3)
                {
                    materialIndex = 1;
                    game.InstantiatedTargets[slot] = (GameObject)UnityEngine
                        .Object.Instantiate(game.GuncrafterBlock,
                            new Vector3(0, 7.5f, 34), Quaternion.identity);
                    game.InstantiatedTargets[slot].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot].name = "GC" + materialIndex;
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot].transform);
                    volume = 0.6f;
                    slot++;
                }
                else
                {
                    materialIndex = 2;
                    game.InstantiatedTargets[slot] = (GameObject)UnityEngine
                        .Object.Instantiate(game.GuncrafterBlock,
                            new Vector3(-7.4f, 7.5f, 41), Quaternion.identity);
                    game.InstantiatedTargets[slot + 1] =
                        (GameObject)UnityEngine.Object
                            .Instantiate(game.GuncrafterBlock,
                                new Vector3(7.4f, 7.5f, 41),
                                Quaternion.identity);
                    game.InstantiatedTargets[slot].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot + 1].renderer.material =
                        game.GCBlockMaterials[materialIndex];
                    game.InstantiatedTargets[slot].name = "GC" + materialIndex;
                    game.InstantiatedTargets[slot + 1].name = "GC" + materialIndex;
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot].transform);
                    game.StartCoroutine("DropBlockTarget",
                        game.InstantiatedTargets[slot + 1].transform);
                    volume = 0.5f;
                    slot += 2;
                }

                // The pitch varies on each eject. Farther spawn rows play quieter.
                game.FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
                game.FX.PlayOneShot(game.CrafterEject, volume * 0.7f);

                // Wrap while at least two slots are free. This keeps slot + 1 in bounds for the
                // two-block patterns.
                if (slot >= game.InstantiatedTargets.Length - 1)
                    slot = 0;
            }
        }
    }

    /// <summary>
    /// This launches one firework, bursts it at height 70 and counts it toward the objective.
    /// </summary>
    [Serializable]
    internal sealed class FireworkRoutine : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal Transform target;

        internal Game game;

        public FireworkRoutine(Transform Target, Game self_)
        {
            target = Target;
            game = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            yield return new WaitForSeconds(2);

            game.FireworkWhistleAudio.pitch = UnityEngine.Random.Range(0.95f, 1.35f);
            // Volume falls with distance: 1 at 14 units, 0.5 at 28.
            game.FireworkWhistleAudio.PlayOneShot(game.FireworkWhistle,
                14f / Vector3.Distance(game.transform.position, target.position));

            foreach (Transform child in target)
            {
                if (child.name == "Fuse")
                    child.gameObject.SetActive(false);
                else if (child.name == "T")
                    child.gameObject.SetActive(true);
            }

            float speed = 0;

            // The loop ends only once y reaches 70, so the target's forward axis needs an upward
            // part. Speed grows by 200 per second.
            while (target.position.y < 70)
            {
                speed += Time.deltaTime * 200;
                target.Translate(Vector3.forward * speed * Time.deltaTime);
                Vector3 position = target.position;
                // This adds a world-z drift on top of the local forward move.
                position.z += 0.2f * speed * Time.deltaTime;
                target.position = position;
                yield return null;
            }

            target.renderer.enabled = false;
            // The count drops when the firework bursts, not when it launches.
            game.FireworksRemaining -= 1;

            foreach (Transform child in target)
            {
                if (child.name == "FW")
                    child.gameObject.SetActive(true);
                else
                    child.gameObject.SetActive(false);
            }

            game.FireworkAudio.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
            game.FireworkAudio.PlayOneShot(
                game.FireworkExplosions[
                    UnityEngine.Random.Range(0,
                        game.FireworkExplosions.Length)]);

            // Only the burst that brings the count to exactly zero completes the objective.
            if (game.FireworksRemaining == 0)
                game.StartCoroutine_Auto(game.ObjectiveCompleted(1));
        }
    }

    [Serializable]
    internal sealed partial class ObjectivesRoutine : Boo.Lang.GenericGenerator<object>
    {
        internal Game game;

        public ObjectivesRoutine(Game self_) => game = self_;

        public override IEnumerator<object> GetEnumerator() => new ObjectivesEnumerator(game);

        internal sealed class ObjectivesEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>
        {
            public ObjectivesEnumerator(Game self_) { }

            public override bool MoveNext() => false;
        }
    }
}
