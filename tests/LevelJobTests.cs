/*
 * LevelTest fixes the random seed for every test and adds helpers that run the clock, run the
 * player to an x, make a running jump and count the HUD's full shells. LevelJobTests plays scenes
 * 1, 2, 3 and 9 through the HUD buttons. It checks pause, restart, death, win and score figures,
 * the level objects and the effects. The helpers build on GameTest's Do, Tap, RunUntil and Find.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Helpers of the level tests: the player's taps and runs, what the HUD and the social platform show.
/// </summary>
public abstract class LevelTest : GameTest {

    /// <summary>The enemies wander at random: the same walk every run.</summary>
    protected LevelTest() {
        // xUnit builds a new instance for every test, so each test starts from seed 1.
        Random.seed = 1;
    }

    protected static void Run(float seconds) {
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// Only the clock moves here. The right button must already be held, or the player may never
    /// reach x.
    /// </summary>
    protected static void RunTo(float x) {
        RunUntil(() => Find("Player").transform.position.x >= x);
    }

    /// <summary>A running jump to the right, taking off at x, with the button held until the landing.</summary>
    protected void RunningJump(float x) {
        Do("press RightButton");
        RunTo(x);
        Tap("JumpButton");
        Run(0.7f);
        Do("release RightButton");
    }

    /// <summary>The HUD's full shells.</summary>
    protected static int Shells() {
        // A shell counts as full when its sprite is white; the HUD starts with five.
        return EngineHost.AllObjects.Count(g => g.name == "Patron(Clone)" && g.GetComponent<UISprite>().color == Color.white);
    }
}

/// <summary>
/// The level scenes played through the HUD.
/// </summary>
public class LevelJobTests : LevelTest {

    [Fact]
    public void GameFlowStartsPausesResumesRestartsDiesAndGoesHome() {
        Load(1);
        Assert.True(Shown("HUD"));
        Assert.False(Shown("PauseContainer"));
        AudioSource music = GameObject.Find("MusicController").audio;
        // Level 1 starts with the ingame music, score 0 and five full shells.
        Assert.Equal("ingame", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal("0", Text("Score"));
        Assert.Equal(5, Shells());

        Do("click PauseButton");
        Assert.True(Shown("PauseContainer"));
        Assert.False(Shown("HUD"));
        // Pause sets the time scale to 0, and resume sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Do("click PauseResume");
        Assert.True(Shown("HUD"));
        Assert.Equal(1f, Time.timeScale);

        Do("click PauseButton");
        string restart = Show(() => {
            Do("click PauseRestart");
            Do("run 0.05");
        });
        // A restart from the pause menu shows an interstitial ad and leaves the time scale at 1.
        Assert.Contains("[Ads] interstitial shown", restart);
        Assert.True(Shown("HUD"));
        Assert.Equal(1f, Time.timeScale);

        // The player walks to the zombie, which kills him: the death menu answers once its tween is over.
        Do("press RightButton");
        // Jumping at x 3 carries the player toward the zombie, which kills him.
        RunTo(3f);
        Tap("JumpButton");
        RunUntil(() => Shown("DeathContainer"));
        Assert.True(Shown("DeathContainer"));
        Assert.Equal("death_zombie_melee", Find("DeathImage").GetComponent<UISprite>().spriteName);
        // The first click comes before the death menu's tween ends and is refused. 0.6 s later the
        // click shows the loading placeholder and then loads scene 0.
        Assert.Contains("does not respond yet", Do("click DeathHome"));
        Do("run 0.6");
        Do("click DeathHome");
        Assert.True(Shown("LoadingPlaceholder"));
        Do("run 0.05");
        Assert.Equal(0, Application.loadedLevel);
        NoErrors();
    }

    [Fact]
    public void PlayerMovesOpensJumpsDropsThroughStairsLooksShootsReloadsAndTalksWhenIdle() {
        Load(1);
        GameObject player = Find("Player");
        Do("press RightButton");
        Run(0.3f);
        Assert.True(player.transform.position.x > 1f);
        Assert.Equal("base.run", player.GetComponent<Animator>().CurrentStateName);
        // The closet near the start opens on interact while the player runs.
        Tap("InteractButton");
        Assert.Contains("animation open playing", Do("show Closet"));
        RunTo(3f);
        Tap("JumpButton");
        Run(0.2f);
        Assert.True(player.transform.position.y > 2f);
        RunTo(5.5f);
        Do("release RightButton");
        Run(0.3f);
        // Released at x 5.5, the player comes to rest on the stairs at about 2.2, then falls
        // through them to 1.
        Assert.Equal(2.2f, player.transform.position.y, 1);
        Do("press FallButton");
        Run(0.5f);
        Do("release FallButton");
        Assert.Equal(1f, player.transform.position.y, 1);

        Transform hands = player.transform.Find("body/root/hands");
        Do("press UpButton");
        Do("run 0.05");
        // Aiming up reads 340°, that is −20° wrapped into 0..360; aiming down reads 25°.
        Assert.Equal(340f, hands.localEulerAngles.x, 1);
        Do("release UpButton");
        Do("press DownButton");
        Do("run 0.05");
        Assert.Equal(25f, hands.localEulerAngles.x, 1);
        Do("release DownButton");

        float x = player.transform.position.x;
        // A shot harms the zombie, pushes the player back to the left, plays the shot sound and
        // spends a shell, which is refilled within 1.5 s.
        string shot = Show(() => Tap("FireButton"));
        Assert.Contains("Zombie harmed", shot);
        Assert.True(player.transform.position.x < x);
        Assert.Equal("shot", player.audio.lastOneShot.name);
        Assert.Equal(4, Shells());
        Run(1.5f);
        Assert.Equal(5, Shells());

        Run(0.6f);
        // A second shot, 0.6 s later, kills the zombie.
        string kill = Show(() => Tap("FireButton"));
        Assert.Contains("Zombie death", kill);
        Assert.False(Find("SpeechBubble").activeSelf);
        // 8.1 s without input bring up the speech bubble with one of the three idle phrases.
        Run(8.1f);
        Assert.True(Find("SpeechBubble").activeSelf);
        string[] idle = { "idle_1", "idle_2", "idle_3" };
        Assert.Contains(Text("SpeechBubble"), idle.Select(key => Localization.instance.Get(key)));
        NoErrors();
    }

    [Fact]
    public void StoryLevelScoresItsTimeDoubledByTheBonusGainsTheTrophyAndOpensTheNextLevel() {
        Load(1);
        Do("press RightButton");
        RunTo(3f);
        Tap("JumpButton");
        RunTo(12f);
        // By x 12 the treasure has been picked up, so it no longer exists.
        Assert.Null(Find("Treasure"));
        Do("release RightButton");
        Do("press FireButton");
        // The player fires from where he stopped until the zombie is dead.
        RunUntil(() => Find("Zombie").GetComponent<ZombieBehaviour>().IsDead());
        Do("release FireButton");
        Do("press RightButton");
        RunTo(28.6f);
        // The jump at 28.6 clears the spikes.
        Tap("JumpButton");
        string win = Show(() => RunUntil(() => Shown("WinContainer")));

        // The score is 10000 minus the time in tenths of a second, doubled by the bonus. At 31.4
        // s: 10000 − 314 = 9686, doubled to 19372.
        int score = 2 * (10000 - (int)System.Math.Round(Time.time * 10f));
        Assert.Equal(score.ToString(), Text("WinScore"));
        Assert.Equal("bonus_vodka", Find("WinBonusIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal(score, Best("LEADERBOARD_ID_LEVEL_1"));
        Assert.Contains("ACHIEVEMENT_ID_TROPHY_1", Completed());
        // The trophy is stored under the trophies key as well as completed as an achievement.
        // Level 2 opens, and the passing time is logged.
        Assert.Contains("ACHIEVEMENT_ID_TROPHY_1", PlayerPrefs.GetString("trophies"));
        Assert.True(ApplicationController.instance.IsLevelOpen(2));
        Assert.Contains("Level 1 Passing Time", win);
        Assert.Equal("victory", GameObject.Find("MusicController").audio.clip.name);

        Do("click WinNext");
        // Next shows the loading placeholder and loads level 2 after 0.05 s.
        Assert.True(Shown("LoadingPlaceholder"));
        Do("run 0.05");
        Assert.Equal(2, Application.loadedLevel);
        NoErrors();
    }

    [Fact]
    public void SurvivalScoresKillsAndTimeRaisesTheKillsNumberAndShowsTheFiguresOnDeath() {
        Load(9);
        Do("press RightButton");
        RunTo(5f);
        Do("release RightButton");
        Do("press FireButton");
        // The player fires from x 5 until the first kill's rising number shows 100.
        string kill = Show(() => RunUntil(() => Shown("RisingNumber(Clone)")));
        Do("release FireButton");
        Assert.Contains("Killed Zombie On Level 9", kill);
        Assert.Equal("100", Text("RisingNumber(Clone)"));
        Assert.Equal("100", Text("Score"));
        float y = Find("RisingNumber(Clone)").transform.position.y;
        Run(1f);
        // The number rises 0.2 in the next second and is gone after 1.1 s more.
        Assert.Equal(y + 0.2f, Find("RisingNumber(Clone)").transform.position.y, 1);
        Run(1.1f);
        Assert.False(Shown("RisingNumber(Clone)"));

        RunUntil(() => Shown("DeathContainer"), 30f);
        Assert.True(Shown("DeathContainer"));
        // The score is 100 for the kill plus 50 for every full 5 s. A death at 23.4 s gives 100 +
        // 4 × 50 = 300.
        int score = 100 + (int)(Time.time / 5f) * 50;
        Assert.Equal(score.ToString(), Text("Score"));
        Assert.Equal(score.ToString(), Text("DeathScore"));
        Assert.Equal("1", Text("DeathKills"));
        // Substring(3) takes the seconds of "mm:ss" and compares them with Time.time within 1.02
        // s, which holds only while the run stays under a minute.
        Assert.InRange(Time.time - int.Parse(Text("DeathTime").Substring(3)), 0f, 1.02f);
        Assert.Equal(score, Best("LEADERBOARD_ID_SURVIVAL_1"));
        NoErrors();
    }

    [Fact]
    public void ZombieLevelObjectsRewardTalkAndKill() {
        Load(1);
        // Enemies are switched off so only the level objects act.
        Find("EnemyContainer").SetActive(false);
        Put("Player", 9f, 1f);
        Do("run 0.05");
        // At x 9 the treasure hides its sprite and plays its sound, and it is removed within 0.6
        // s.
        Assert.False(Find("Treasure").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Find("Treasure").audio.isPlaying);
        Run(0.6f);
        Assert.Null(Find("Treasure"));

        // The auto speech area makes the player talk after a second inside, phrase by phrase.
        Put("Player", 12f, 1f);
        // Nothing shows after 0.8 s inside the area, and the first phrase appears by 1.2 s. The
        // phrases come from one localized string split on '/'.
        Run(0.8f);
        Assert.False(Find("SpeechBubble").activeSelf);
        Run(0.4f);
        string[] phrases = Localization.instance.Get("speech_area_1").Split('/');
        Assert.Equal(phrases[0], Text("SpeechBubble"));
        Run(2.1f);
        Assert.Equal(phrases[1], Text("SpeechBubble"));

        // A running jump clears the spikes; landing in them kills.
        Put("Player", 27f, 1f);
        // Taking off at 28.4 after starting from 27 clears the spikes and lands past 31; being put
        // at 30 lands in them.
        RunningJump(28.4f);
        Assert.False(Shown("DeathContainer"));
        Assert.True(Find("Player").transform.position.x > 31f);
        Put("Player", 30f, 1f);
        Do("run 0.05");
        Assert.True(Shown("DeathContainer"));
        Assert.Equal("death_spikes", Find("DeathImage").GetComponent<UISprite>().spriteName);

        // The lava of the bear layout creeps on and kills too.
        Load(3);
        Find("EnemyContainer").SetActive(false);
        float lava = Find("Lava").transform.position.x;
        Run(1f);
        // The lava moves 0.1 to the right in one second.
        Assert.Equal(lava + 0.1f, Find("Lava").transform.position.x, 2);
        Put("Player", Find("Lava").transform.position.x, 1f);
        Do("run 0.05");
        Assert.Equal("death_lava", Find("DeathImage").GetComponent<UISprite>().spriteName);
        NoErrors();
    }

    [Fact]
    public void FiendLevelObjectsSprayLaunchCarryBreakAndVanishOnTheWayToTheExit() {
        Load(2);
        Find("EnemyContainer").SetActive(false);
        GameObject player = Find("Player");
        // A shot at the crate sprays on its face.
        Put("Player", 3f, 1f);
        // From x 3, a shot sprays on the crate's face at x 7.
        Run(0.5f);
        Tap("FireButton");
        Assert.True(Shown("SolidPs(Clone)"));
        Assert.Equal(7f, Find("SolidPs(Clone)").transform.position.x, 1);

        Put("Player", 10f, 1f);
        Do("run 0.05");
        // At x 10 a jump takes the player above y 4.
        Tap("JumpButton");
        Run(0.4f);
        Assert.True(player.transform.position.y > 4f);
        Run(1.5f);

        // From here on by play: the rope carries the player to the ledge, a running jump from its edge lands on
        // the fragile platform, which holds five seconds and then breaks away.
        Do("press RightButton");
        // The test waits for the rope slide to begin and then to end, which leaves the player at x
        // 20, y 4.
        RunUntil(() => player.GetComponent<Animator>().CurrentStateName == "base.slide", 2f);
        RunUntil(() => player.GetComponent<Animator>().CurrentStateName != "base.slide", 3f);
        Assert.Equal(20f, player.transform.position.x, 0);
        Assert.Equal(4f, player.transform.position.y, 0);
        RunningJump(23.5f);
        Run(0.1f);
        Assert.Equal(4f, player.transform.position.y, 0);
        Assert.InRange(player.transform.position.x, 25f, 28f);
        // The landing time is kept to measure the fragile platform's five seconds.
        float landed = Time.time;

        // Meanwhile the disappearing floor crumbles ten seconds after the start.
        RunUntil(() => Find("DisappearingFloor") == null);
        // The disappearing floor is gone at 10 s of level time and leaves brick dust.
        Assert.Equal(10f, Time.time, 0);
        Assert.True(Shown("BricksCrashPs(Clone)"));

        RunUntil(() => Find("FragilePlatformBody") == null);
        // The platform breaks 4.5..5 s after the landing, and the player drops to y 1 and then
        // walks on to the exit at x 40..42.
        Assert.InRange(Time.time - landed, 4.5f, 5f);
        Run(0.5f);
        Assert.Equal(1f, player.transform.position.y, 0);
        Do("press RightButton");
        RunUntil(() => Shown("WinContainer"));
        Assert.InRange(player.transform.position.x, 40f, 42f);
        NoErrors();
    }

    [Fact]
    public void EffectsFlashTheMuzzleAndTracerPoolTheParticlesAndAnimateTheScene() {
        Load(1);
        Find("EnemyContainer").SetActive(false);
        Do("press RightButton");
        RunTo(3f);
        Do("release RightButton");
        Transform camera = Find("Main Camera").transform;
        // The camera follows the player to x 0.5..3 and stays at z −10.
        Assert.InRange(camera.position.x, 0.5f, 3f);
        Assert.Equal(-10f, camera.position.z);

        Tap("FireButton");
        SpriteRenderer muzzle = Find("Muzzle").GetComponent<SpriteRenderer>();
        Assert.True(muzzle.enabled);
        Assert.Equal("muzzle_1", muzzle.sprite.name);
        LineRenderer tracer = Find("Gun").GetComponent<LineRenderer>();
        // The gun's line renderer reports its two ends, and the tracer runs 49 units to the right.
        Assert.Contains("line not drawn " + tracer.positions[0] + " to " + tracer.positions[1], Do("show Gun"));
        Assert.Equal(49f, tracer.positions[1].x - tracer.positions[0].x, 1);
        GameObject smoke = Find("ShotSmokePs(Clone)");
        Assert.True(smoke.activeInHierarchy);
        Assert.True(Shown("ShotShellPs(Clone)"));
        Run(0.6f);
        Assert.False(muzzle.enabled);
        // After 0.6 s the muzzle, smoke and shells are off. The next shot reuses the same smoke
        // object, so only one clone exists.
        Assert.False(smoke.activeSelf);
        Assert.False(Shown("ShotShellPs(Clone)"));
        Tap("FireButton");
        Assert.True(smoke.activeInHierarchy);
        Assert.Single(EngineHost.AllObjects, g => g.name == "ShotSmokePs(Clone)");

        // The bear layout's waterfall scrolls and its blood splatter keeps one variant, fades in and out, then goes.
        Load(3);
        // Exactly one of the two splatter variants remains after level 3 loads.
        GameObject splatter = Assert.Single(EngineHost.AllObjects, g => g.name == "Splatter1" || g.name == "Splatter2");
        Assert.Equal(9.821409f, Find("BloodSplatter").transform.position.z, 3);
        Run(0.5f);
        // Half a second on, the splatter's projector far clip is 0.52. After 1 s the waterfall's
        // texture offset is 0.5, and after 2.2 s the splatter is gone.
        Assert.Contains("projector far clip 0.52", Do("show " + splatter.name));
        Run(0.5f);
        Assert.Contains("texture offset (0.0, 0.5)", Do("show Waterfall"));
        Run(1.2f);
        Assert.Null(Find("BloodSplatter"));
        NoErrors();
    }
}
