/*
 * Pins the level-side rules through whole scenes: story win scores, survival points and
 * achievements, the effect pool, the shell magazine, interactive speech and pause listeners. Each
 * test loads a scene, most turn off enemies so nothing interferes, then drive the clock and input
 * by hand and check labels, stored scores and trophies. The two private helpers fake enemy deaths
 * without real combat, and the two nested classes are probes that the game code calls back into.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the level jobs rest on: scores, the effect pool, ammo, speech areas, pause and listeners.
/// </summary>
public class LevelRuleTests : LevelTest {

    /// <summary>The first frame, the bonus frames and the win frame add 0.02 to 0.07 s to the seconds waited.</summary>
    [Theory]
    [InlineData(1, 100f, false, 9000)]
    [InlineData(4, 99.95f, true, 18000)]
    [InlineData(7, 1100f, true, 0)]
    public void StoryScoreLosesTenPointsASecondDoublesWithTheBonusAndStopsAtZero(int level, float seconds, bool bonus, int score) {
        // The score falls ten points per second waited. Level 1 waits about 100 s and gets 9000.
        // Level 4 waits 99.95 s plus the 0.05 s bonus step, again about 100 s, and the bonus
        // doubles 9000 to 18000. On level 7, 1100 s would push the score below zero, so it shows
        // 0.
        Load(level);
        Find("EnemyContainer").SetActive(false);
        if (bonus) {
            // Standing at x 9 takes the bonus before the long wait; moving to x 42 afterwards ends
            // the level, so the win comes after the wait.
            Put("Player", 9f, 1f);
            Do("run 0.05");
        }
        EngineHost.Step(seconds);
        Put("Player", 42f, 1f);
        Do("run 0.05");

        Assert.Equal(score.ToString(), Text("WinScore"));
        Assert.Equal(score, Best(GameSocialConstants.LEVEL_LEADERBOARDS[level]));
        string trophy = GameSocialConstants.LEVEL_TROPHIES[level];
        // The trophy appears in both the achievement list and the game's own trophy list only on
        // bonus rows; without the bonus neither list has it.
        Assert.Equal(bonus, Completed().Contains(trophy));
        Assert.Equal(bonus, ApplicationController.instance.GetGainedTrophyList().Contains(trophy));
        // Winning opens the next level whether or not the bonus was taken.
        Assert.True(ApplicationController.instance.IsLevelOpen(level + 1));
    }

    /// <summary>
    /// Reports a rifle kill straight to the game controller, skipping combat, so kill scoring can
    /// be checked by enemy type alone.
    /// </summary>
    private static void Killed(GameObject actor) {
        GameController.getInstance().OnActorKilled(actor, DeathType.RifleShot);
    }

    /// <summary>
    /// Creates the object inactive before adding T, so T's Awake and Update never run and the enemy
    /// cannot act; only its component type matters to kill scoring.
    /// </summary>
    private static GameObject Enemy<T>() where T : Component {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void SurvivalScoresFiftyPointsEachFiveSecondsAndKillPointsByEnemyType() {
        Load(10);
        Find("EnemyGenerator").SetActive(false);
        // The score adds 50 at each full 5 s: 4.8 s gives 0, 5.2 s gives 50 and 12.2 s gives 100.
        Run(4.8f);
        Assert.Equal("0", Text("Score"));
        Run(0.4f);
        Assert.Equal("50", Text("Score"));
        Run(7f);
        Assert.Equal("100", Text("Score"));

        // Kill points depend on type: a zombie adds 100, a slimer and a fiend together add 400,
        // and a bear adds 1000, taking the score from 100 to 200, 600 and then 1600.
        Killed(Enemy<ZombieBehaviour>());
        Assert.Equal("200", Text("Score"));
        Killed(Enemy<SlimerEnemyBehaviour>());
        Killed(Enemy<FiendBehaviour>());
        Assert.Equal("600", Text("Score"));
        Killed(Enemy<BearBehaviour>());
        Assert.Equal("1600", Text("Score"));
        // The player's own death scores nothing and is no kill.
        Find("Player").SendMessage("Kill", DeathType.Spikes);
        // The death screen carries the final score and counts only the four enemy kills.
        Assert.Equal("1600", Text("DeathScore"));
        Assert.Equal("4", Text("DeathKills"));
    }

    [Fact]
    public void SurvivalAchievementsComeAfterFiftyHundredTwoHundredKillsAndThreeSixTenMinutes() {
        Load(9);
        Find("EnemyGenerator").SetActive(false);
        GameObject zombie = Enemy<ZombieBehaviour>();
        var unlocked = new List<int>();
        // One zombie object is reported killed 201 times, and the completed count is sampled right
        // after kills 50, 51, 100, 101, 200 and 201.
        for (int kill = 1; kill <= 201; kill++) {
            Killed(zombie);
            if (System.Array.IndexOf(new[] { 50, 51, 100, 101, 200, 201 }, kill) >= 0) {
                unlocked.Add(Completed().Count);
            }
        }
        // Each kill achievement appears one kill past its round number: after kill 50 the count is
        // still 0, after 51 it is 1, and the same pattern holds at 100/101 and 200/201.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, unlocked);

        foreach (float minutes in new[] { 3f, 6f, 10f }) {
            // Subtracting Time.time lands the clock half a second before each mark, for example
            // 179.5 s for three minutes; one more second crosses the mark, and exactly one time
            // achievement must appear.
            EngineHost.Step(minutes * 60f - Time.time - 0.5f);
            int before = Completed().Count;
            EngineHost.Step(1f);
            Assert.Equal(before + 1, Completed().Count);
        }
        // Three kill achievements and three time achievements make six.
        Assert.Equal(6, Completed().Count);
    }

    /// <summary>
    /// Counts PoolObjectInit calls, which the pool makes on every hand-out, whether the object is
    /// new or reused.
    /// </summary>
    private class PoolProbe : MonoBehaviour {
        public int inits;

        private void PoolObjectInit() {
            inits++;
        }
    }

    [Fact]
    public void PoolReusesReturnedObjectsInitializesEveryHandOutAndDropsObjectsWithoutPoolItem() {
        Load(1);
        PrefabController pool = Find("PrefabController").GetComponent<PrefabController>();
        // Adding the probe to the RisingNumber object means every instance the pool builds from it
        // carries one.
        Find("RisingNumber").AddComponent<PoolProbe>();
        GameObject first = pool.InstantiateRisingNumber(100);
        Assert.Equal(1, first.GetComponent<PoolProbe>().inits);
        // While the first number is still out, a second request must build a new object.
        Assert.NotSame(first, pool.InstantiateRisingNumber(200));
        first.GetComponent<PrefabControllerPoolItem>().MoveToPool();
        Assert.False(first.activeSelf);
        // A returned object is reactivated, gets the new text and is initialized again, so inits
        // goes from 1 to 2.
        GameObject again = pool.InstantiateRisingNumber(300);
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        Assert.Equal("300", again.GetComponent<TextMesh>().text);
        Assert.Equal(2, again.GetComponent<PoolProbe>().inits);

        // An object without PrefabControllerPoolItem is only deactivated when returned; the next
        // request for key 99 builds a fresh one instead of reusing it.
        GameObject plain = new GameObject("Plain");
        GameObject handed = pool.GetOrCreateInstance(99, plain);
        pool.MoveInstanceToPool(handed);
        Assert.False(handed.activeSelf);
        Assert.NotSame(handed, pool.GetOrCreateInstance(99, plain));
    }

    [Fact]
    public void PlayerShootsFiveShellsWithATimeoutAndReloadsShellByShellUntilTheNextShot() {
        Load(1);
        Find("EnemyContainer").SetActive(false);
        Run(0.5f);
        // The magazine holds five shells. A tap 0.2 s after a shot is refused by the timeout, so
        // the count stays at 4, and holding fire then empties the magazine.
        Tap("FireButton");
        Assert.Equal(4, Shells());
        Run(0.2f);
        Tap("FireButton");
        Assert.Equal(4, Shells());
        Do("press FireButton");
        RunUntil(() => Shells() == 0);
        Do("release FireButton");
        // A second after the last shot the timeout is over, but with no shell the shot is refused and the
        // reload goes on: the first shell comes 0.5 s + 0.8 s after the last shot, then one each 0.8 s.
        Run(1f);
        Tap("FireButton");
        // The muzzle staying dark shows the tap was refused.
        Assert.False(Find("Muzzle").GetComponent<SpriteRenderer>().enabled);
        // Counting from the last real shot: at 1.2 s there are still no shells, at 1.3 s one and
        // at 2.1 s two. The refused tap at 1 s did not restart the timing.
        Run(0.2f);
        Assert.Equal(0, Shells());
        Run(0.1f);
        Assert.Equal(1, Shells());
        Run(0.8f);
        Assert.Equal(2, Shells());
        // A new shot takes a shell and restarts the reload: 1.2 s later there is still 1 shell,
        // and at 1.4 s the next one arrives.
        Tap("FireButton");
        Assert.Equal(1, Shells());
        Run(1.2f);
        Assert.Equal(1, Shells());
        Run(0.2f);
        Assert.Equal(2, Shells());
    }

    [Fact]
    public void InteractiveSpeechAreaNeverRepeatsItsPreviousLine() {
        Load(2);
        Find("EnemyContainer").SetActive(false);
        // At x 3 the player stands in an interactive area with two speech entries. Each entry is a
        // '/'-separated list, and its first phrase identifies the entry in the bubble.
        Put("Player", 3f, 1f);
        Do("run 0.05");
        var firstPhrases = new Dictionary<string, string>();
        foreach (string key in new[] { "speech_area_2", "speech_area_3" }) {
            firstPhrases[Localization.instance.Get(key).Split('/')[0]] = key;
        }
        string previous = null;
        for (int talk = 0; talk < 6; talk++) {
            Tap("InteractButton");
            string key = firstPhrases[Text("SpeechBubble")];
            Assert.NotEqual(previous, key);
            previous = key;
            // The 6.5 s wait lets each talk end before the next tap; with only two entries, the
            // keys must alternate.
            Run(6.5f);
        }
    }

    /// <summary>
    /// Records IsPaused at each pause notification, which shows the game is already paused when
    /// listeners hear of it; other events are ignored.
    /// </summary>
    private class Listener : GameController.IGameEventListener {
        public readonly List<bool> pauses = new List<bool>();

        public void OnGameUserPaused() {
            pauses.Add(GameController.getInstance().IsPaused());
        }

        public void OnActorKilled(GameObject obj) { }
        public void OnBonusTaken(GameObject obj) { }
        public void OnGameOver(DeathType death) { }
        public void OnGameWin() { }
    }

    [Fact]
    public void PauseFreezesTimeAndNotifiesEachListenerOnceAlreadyPausedResumeNotifiesNone() {
        Load(1);
        GameController game = GameController.getInstance();
        var listener = new Listener();
        // Adding the same listener twice must still give one notification per pause.
        game.AddListener(listener);
        game.AddListener(listener);
        // Holding RightButton keeps the player moving, so an unchanged x proves that the pause
        // stops time.
        Do("press RightButton");
        Do("click PauseButton");
        Assert.Equal(new[] { true }, listener.pauses);
        float x = Find("Player").transform.position.x;
        Run(1f);
        Assert.Equal(x, Find("Player").transform.position.x);

        // Resuming sends no pause notification, and after RemoveListener a new pause reaches
        // nobody.
        Do("click PauseResume");
        Assert.False(game.IsPaused());
        Assert.Single(listener.pauses);
        Run(0.5f);
        Assert.True(Find("Player").transform.position.x > x);
        game.RemoveListener(listener);
        Do("click PauseButton");
        Assert.Single(listener.pauses);
    }
}
