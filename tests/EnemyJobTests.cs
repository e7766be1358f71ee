/*
 * Each test loads a numbered scene and places objects with Put. It advances the engine clock with
 * EngineHost.Run, Do("run ...") or RunUntil, and presses HUD buttons through Do and Tap. It then
 * reads animator state names, audio, UI sprites and the log text that Show captures. Two slimer
 * tests swap the slimer's brain for the Recorder so that jumps and waits can be planned directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies, the boss fight, level building tools, end menus and test rigs.
/// </summary>
public class EnemyJobTests : GameTest {

    /// <summary>
    /// Returns the name as the Animator reports it, with the "base." prefix the assertions use.
    /// </summary>
    static string State(string name) {
        return Find(name).GetComponent<Animator>().CurrentStateName;
    }

    /// <summary>The player is put at a distance from the enemy once the level has run a moment.</summary>
    [Theory]
    [InlineData(1, "Zombie", 4f, "base.follow", "zombie_growl", "death_zombie_melee")]
    [InlineData(2, "Fiend", 9f, "base.attack", "fireball_cast", "death_fireball")]
    [InlineData(3, "Bear", 6f, "base.jump", "bear_roar", "death_bear_melee")]
    public void EnemyHuntsAndKillsThePlayer(int scene, string enemy, float distance, string action, string sound, string death) {
        Load(scene);
        // A short run lets the level start before the player is placed the given distance to the
        // enemy's left, at y 1.
        Do("run 0.2");
        GameObject hunter = Find(enemy);
        Put("Player", hunter.transform.position.x - distance, 1f);
        var states = new HashSet<string>();
        // Add runs on every check and records that frame's state. Because && stops whenever Add
        // reports a new state, the loop ends only on a frame whose state was seen before while the
        // death menu is shown, or after 6 s.
        RunUntil(() => !states.Add(hunter.GetComponent<Animator>().CurrentStateName) && Shown("DeathContainer"), 6f);
        Assert.Contains(action, states);
        // The enemy's last one-shot sound and the death menu's image both identify the enemy that
        // killed the player.
        Assert.Equal(sound, hunter.audio.lastOneShot.name);
        Assert.Equal(death, GameObject.Find("DeathImage").GetComponent<UISprite>().spriteName);
        NoErrors();
    }

    /// <summary>The slimer carries out the jumps planned for it (its own brain is replaced by a recorder).</summary>
    [Fact]
    public void SlimerJumpsFromTheFloorToHangUnderTheCeilingAndBack() {
        Load(3);
        var slimer = Find("Slimer").GetComponent<SlimerEnemyBehaviour>();
        Recorder brain = slimer.gameObject.AddComponent<Recorder>();
        slimer.Brain = brain;
        // After 1.5 s the slimer rests on the floor at y 0.4.
        EngineHost.Run(1.5f);
        Assert.Equal(0.4f, slimer.transform.position.y, 2);
        // A wait cut short by a jump does not run out in the air.
        slimer.PlanWait(0.1f);
        // Planned right after the wait, the jump must replace it: the first callback is the
        // reached point, not "waited".
        slimer.PlanJumpRight();
        brain.Calls.Clear();
        EngineHost.Run(0.5f);
        // At the ceiling the slimer is 4.6 up and turned 180° about z, hanging upside down. The
        // jump left brings it back to 0.4 and 0°.
        Assert.Equal(4.6f, slimer.transform.position.y, 2);
        Assert.Equal(180f, slimer.transform.eulerAngles.z, 2);
        Assert.Equal("point", brain.Calls.First());
        slimer.PlanJumpLeft();
        EngineHost.Run(0.5f);
        Assert.Equal(0.4f, slimer.transform.position.y, 2);
        Assert.Equal(0f, slimer.transform.eulerAngles.z, 2);
        NoErrors();
    }

    /// <summary>Whatever its own brain picks, a jump on landing too, the slimer goes on acting.</summary>
    [Fact]
    public void SlimerGoesOnActingOnItsOwnBrain() {
        // A fixed seed keeps the brain's picks the same every run. With the player and lava off,
        // the slimer has no target and nothing kills it.
        UnityEngine.Random.seed = 1;
        Load(3);
        Find("Player").SetActive(false);
        Find("Lava").SetActive(false);
        for (int window = 0; window < 5; window++) {
            var states = new HashSet<string>();
            // The predicate never ends the wait, so each window runs the full 4 s while every
            // frame's state is collected. Each of the five windows must show a state other than
            // base.idle.
            RunUntil(() => { states.Add(State("Slimer")); return false; }, 4f);
            Assert.Contains(states, state => state != "base.idle");
        }
    }

    [Fact]
    public void BossWalksBetweenTheLedgesStrikesEveryTenSecondsAndItsStepsShakeTheCamera() {
        Load(8);
        var boss = Find("Boss").GetComponent<BossBehaviour>();
        Assert.Equal(-4f, boss.minWalkX, 3);
        Assert.Equal(24f, boss.maxWalkX, 3);
        // The boss starts in its attack state, matching the attack BossBrain plans on init.
        Assert.Equal("base.attack", State("Boss"));
        Transform camera = Find("Main Camera").transform;
        float shake = 0f;
        // The player stands still on the left ledge: only the shake moves the camera off x -8.
        RunUntil(() => (shake = Math.Max(shake, Math.Abs(camera.position.x + 8f))) < 0f, 1.5f);
        Assert.InRange(shake, 0.01f, 1f);
        Assert.Equal("base.run", State("Boss"));
        // By 1.5 s the boss is running and has reached x 10..13.5. The first strike has left a
        // lightning clone, and its steps have raised dust.
        Assert.InRange(boss.transform.position.x, 10f, 13.5f);
        Assert.Contains(EngineHost.AllObjects, g => g.name == "Lightning(Clone)");
        Assert.Contains(EngineHost.AllObjects, g => g.name == "StepDustPs(Clone)" && g.activeSelf);
        RunUntil(() => State("Boss") == "base.attack", 9f);
        // The second strike falls 10 s after the one at the start, within a 0.1 s margin.
        Assert.InRange(Time.time, 10f, 10.1f);

        // The player drops to the floor and, with the boss far off, jumps from the pad back onto the ledge: the
        // strikes go on.
        GameObject player = Find("Player");
        Do("press RightButton");
        // Holding right walks the player off the ledge until he is below y 1.1, on the floor.
        RunUntil(() => player.transform.position.y < 1.1f, 2f);
        Do("release RightButton");
        // The test waits for the boss to pass x 18, so the jump back is made far from it.
        RunUntil(() => boss.transform.position.x > 18f, 9f);
        Do("press LeftButton");
        Tap("JumpButton");
        Do("run 1.2");
        Do("release LeftButton");
        // The player is back on the ledge at y 5, checked to whole units, and the next strike
        // still comes at 20..20.1 s.
        Assert.Equal(5f, player.transform.position.y, 0);
        RunUntil(() => State("Boss") == "base.attack", 10f);
        Assert.InRange(Time.time, 20f, 20.1f);
        NoErrors();
    }

    [Fact]
    public void GeneratorSpawnsUpToItsMaximumAndShotZombiesVanishAndAreReplaced() {
        Load(9);
        Func<int> zombies = () => EngineHost.AllObjects.Count(g => g.name == "Zombie(Clone)");
        // After 0.6 s the first zombie has spawned, at x 19.5..20. After 7.1 s in all there are
        // three, the maximum.
        EngineHost.Run(0.6f);
        Assert.Equal(1, zombies());
        Assert.InRange(Find("Zombie(Clone)").transform.position.x, 19.5f, 20f);
        EngineHost.Run(6.5f);
        Assert.Equal(3, zombies());
        // Show returns the log written while the fire button is held for 0.6 s, and that log must
        // report both the harm and the kill.
        string log = Show(() => {
            Do("press FireButton");
            EngineHost.Run(0.6f);
            Do("release FireButton");
            EngineHost.Run(0.1f);
        });
        Assert.Contains("Zombie(Clone) harmed, harm:1", log);
        Assert.Contains("Killed Zombie On Level 9", log);
        Assert.Equal(2, zombies());
        Assert.Contains(EngineHost.AllObjects, g => g.name == "MeatDecayPs(Clone)" && g.activeSelf);
        // Three more seconds let the generator replace the shot zombie.
        EngineHost.Run(3f);
        Assert.Equal(3, zombies());
        // Two hits in one frame kill once.
        GameObject zombie = Find("Zombie(Clone)");
        string twice = Show(() => {
            // Two lethal hits sent in the same frame must log the kill only once; the regex counts
            // the matches.
            zombie.SendMessage("DoHarm", new HarmDTO(100f, DeathType.RifleShot));
            zombie.SendMessage("DoHarm", new HarmDTO(100f, DeathType.RifleShot));
        });
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(twice, "Killed Zombie"));
        NoErrors();
    }

    [Fact]
    public void ActivatorSwitchesEnemiesFarFromThePlayerOffAndBackOn() {
        Load(1);
        // At y 30 the player is far from the zombie, so the activator switches it off within 0.1
        // s.
        Put("Player", 0f, 30f);
        Do("run 0.1");
        Assert.False(Find("Zombie").activeSelf);
        // The zombie comes back while the player falls, and the player's height at that moment
        // must be 5..6.
        RunUntil(() => Find("Zombie").activeSelf, 3f);
        Assert.InRange(Find("Player").transform.position.y, 5f, 6f);
        NoErrors();
    }

    /// <summary>
    /// Puts the player at x, y 5 and lets him land. Then it holds the interact button for 0.1 s so
    /// at least one frame sees the press.
    /// </summary>
    void Interact(float x) {
        Put("Player", x, 5f);
        Do("run 0.1");
        Do("press InteractButton");
        Do("run 0.1");
        Do("release InteractButton");
    }

    [Fact]
    public void BothSwitchesThriceKillTheBossAndTheEndingGivesTrophyAchievementAndTitles() {
        Load(8);
        var boss = Find("Boss").GetComponent<BossBehaviour>();
        for (int strike = 1; strike <= 3; strike++) {
            // x -7 reaches the left switch.
            Interact(-7f);
            Assert.Equal("base.on", State("LeftSwitch"));
            // The right switch's ledge: the player is put there instead of jumping across.
            Interact(27f);
            // 2.1 s after both switches are on, both generators run and both bolts are drawn. 2 s
            // more brings the flash and the strike: health becomes 3 − strike, and the left switch
            // and right generator are back off.
            EngineHost.Run(2.1f);
            Assert.Equal("base.on", State("LeftGenerator"));
            Assert.Equal("base.on", State("RightGenerator"));
            Assert.True(Find("LeftBolt").GetComponent<LineRenderer>().enabled && Find("RightBolt").GetComponent<LineRenderer>().enabled);
            EngineHost.Run(2f);
            Assert.True(Find("FlashSprite").activeSelf);
            Assert.Equal((float)(3 - strike), boss.healthPoints);
            Assert.Equal("base.off", State("LeftSwitch"));
            Assert.Equal("base.off", State("RightGenerator"));
            // 1.5 s of rest comes before the next round.
            EngineHost.Run(1.5f);
        }
        Assert.False(boss.head.activeSelf);
        // Show keeps the log for up to 30 s until the win menu appears, and that log must report
        // the boss kill.
        string log = Show(() => RunUntil(() => Shown("WinContainer"), 30f));
        Assert.Contains("Killed Boss On Level 8", log);
        Assert.Contains("trophy8", ApplicationController.GetInstance().GetGainedTrophyList());
        Assert.Contains("<achievement-id-win-machine-boss>", Completed());
        Assert.True(Shown("LastLevelPane") && Shown("Titles"));
        // The titles roll up in unscaled time; a click skips them.
        Transform titles = GameObject.Find("TitlesContainer").transform;
        GameObject text = GameObject.Find("TitlesText");
        float y = titles.localPosition.y;
        Do("run 1");
        // One second moves the titles up by 100 units.
        Assert.Equal(y + 100f, titles.localPosition.y, 0);
        Do("click Titles");
        // The click puts the titles back at zero and hides their text.
        Assert.Equal(Vector3.zero, titles.localPosition);
        Assert.False(text.activeSelf);
        NoErrors();
    }

    [Fact]
    public void StairsAndWallsTakeTheirBuiltSizesAndFallDropsThePlayerThroughTheStairs() {
        Load(1);
        // Stairs of 4 steps from the floor at x 5..6; the floor from (-10, -1) to (45, 0).
        GameObject stairs = Find("Stairs");
        // Four steps of 0.29 give a top of 4 × 0.29 = 1.16. The step origins are 0, 0.29, 0.58 and
        // 0.87, rounded to two places.
        Assert.Equal(0f, stairs.renderer.bounds.min.y, 3);
        Assert.Equal(1.16f, stairs.renderer.bounds.max.y, 3);
        Assert.Equal(new Vector3(1.4f, 1.66f, 2f), stairs.GetComponent<BoxCollider>().size);
        Assert.Equal(new[] { 0f, 0.29f, 0.58f, 0.87f }, stairs.transform.Cast<Transform>().Select(t => (float)Math.Round(t.position.y, 2)));
        Assert.All(stairs.transform.Cast<Transform>(), t => Assert.Equal(new Vector3(1f, 0.29f, 2f), t.GetComponent<BoxCollider>().size));
        Assert.Equal(1.16f, stairs.GetComponent<MeshFilter>().mesh.uv.Max(uv => uv.y), 3);
        GameObject floor = Find("Floor");
        Assert.Equal(new Vector3(-10f, -1f, 0f), floor.renderer.bounds.min);
        Assert.Equal(new Vector3(45f, 0f, 0f), floor.renderer.bounds.max);
        Assert.Equal(new Vector3(55f, 1f, 4f), floor.GetComponent<BoxCollider>().size);
        // The floor's UV maximum equals its 55 × 1 size, one tile per unit.
        Assert.Equal(new Vector2(55f, 1f), new Vector2(floor.GetComponent<MeshFilter>().mesh.uv.Max(uv => uv.x), floor.GetComponent<MeshFilter>().mesh.uv.Max(uv => uv.y)));

        GameObject player = Put("Player", 5.5f, 2.5f);
        Do("run 0.5");
        // The player rests 1 above the surface under him, just as he stands at y 1 on the floor
        // whose top is 0. On the stairs' top, 1.16, that makes 2.16.
        Assert.Equal(2.16f, player.transform.position.y, 2);
        Do("press FallButton");
        Do("run 0.5");
        Do("release FallButton");
        // Holding the fall button for 0.5 s drops him through the stairs to the floor, at y 1.
        Assert.Equal(1f, player.transform.position.y, 2);
        NoErrors();
    }

    [Theory]
    [InlineData(1, 30f, "death_spikes")]
    [InlineData(9, 17f, "death_zombie_melee")]
    public void DeathMenuShowsTheFiguresAndAnswersOnlyAfterItsIntro(int scene, float x, string death) {
        Load(scene);
        // One second runs before the player is put on the hazard, so the death time reads 00:01 or
        // 00:02.
        Do("run 1");
        Put("Player", x, 1f);
        RunUntil(() => Shown("DeathContainer"), 3f);
        Assert.Matches("^00:0[12]$", Text("DeathTime"));
        UISprite image = GameObject.Find("DeathImage").GetComponent<UISprite>();
        Assert.Equal(death, image.spriteName);
        Assert.Equal(1.5f, image.transform.localScale.x, 3);
        // Only the survival scene 9 shows kills and score, and its death score must match the
        // HUD's.
        if (scene == 9) {
            Assert.Equal("0", Text("DeathKills"));
            Assert.Equal(Find("Score").GetComponent<UILabel>().text, Text("DeathScore"));
        }
        // Clicked at once, the menu refuses. After 0.5 s the same click reloads the scene just
        // played.
        Assert.Contains("does not respond yet", Do("click DeathRestart"));
        Do("run 0.5");
        Assert.Contains("Application.LoadLevel(" + scene + ")", Show(() => Do("click DeathRestart")));
        NoErrors();
    }

    [Theory]
    [InlineData(false, "giftbox")]
    [InlineData(true, "bonus_vodka")]
    public void WinMenuShowsFiguresAndBonusIconRatesAndPlaysIvan(bool bonus, string icon) {
        Load(1);
        Do("click PauseButton");
        Assert.True(Shown("PauseMenu(Clone)"));
        Do("click PauseResume");
        // x 9 is where level 1's treasure lies, so standing there gains the bonus.
        if (bonus) {
            Put("Player", 9f, 1f);
            Do("run 0.1");
        }
        // x 42 reaches the exit. Well under a second of level time has passed, hence 00:00.
        Put("Player", 42f, 1f);
        Do("run 0.1");
        Assert.Equal("00:00", Text("WinTime"));
        // The shown score must equal the best score stored for the leaderboard.
        Assert.Equal(Best("LEADERBOARD_ID_LEVEL_1").ToString(), Text("WinScore"));
        UISprite sprite = GameObject.Find("WinBonusIcon").GetComponent<UISprite>();
        Assert.Equal(icon, sprite.spriteName);
        // Without the bonus, the gift box shows black, does not rotate, and the question mark is
        // shown. With the bonus, the vodka icon shows white and rotates, with its label and glow.
        Assert.Equal(bonus ? Color.white : Color.black, sprite.color);
        Assert.Equal(bonus, sprite.GetComponent<TweenRotation>().enabled);
        Assert.Equal(bonus, Shown("WinBonusLabel") && Shown("WinBonusGlow"));
        Assert.Equal(!bonus, Shown("WinBonusQuestion"));
        // The rate button opens the store page, and the log shows the call.
        Assert.Contains("Application.OpenURL(market://details?id=com.melbetra.ivan)", Show(() => Do("click WinRate")));
        // The win music and Ivan's tweens start only after 0.5 s.
        Assert.False(GameObject.Find("StoryWinMenu(Clone)").audio.isPlaying);
        Do("run 0.5");
        Assert.All(GameObject.Find("IvanFigure").GetComponents<UITweener>(), tween => Assert.True(tween.enabled));
        Assert.True(GameObject.Find("StoryWinMenu(Clone)").audio.isPlaying);
        NoErrors();
    }

    [Fact]
    public void BearRigRunsAndJumpsOnTheHudButtonsAndSlimerRigOnAxisAndLeftControl() {
        Load(11);
        GameObject bear = Find("BearTest");
        // Scene 11 is the control rig. Half a second of the right button carries the bear to x
        // 1.5..2.5.
        Do("press RightButton");
        Do("run 0.5");
        Do("release RightButton");
        Assert.InRange(bear.transform.position.x, 1.5f, 2.5f);
        Do("press LeftButton");
        Do("run 0.2");
        Do("release LeftButton");
        // The left button turns the bear to 270° about y and moves it back left.
        Assert.Equal(270f, bear.transform.localEulerAngles.y, 2);
        Assert.InRange(bear.transform.position.x, 0.5f, 1.9f);
        Do("press JumpButton");
        Do("run 0.2");
        Do("release JumpButton");
        Assert.Equal("base.jump", State("BearTest"));
        // A 0.2 s jump lifts the bear to 2..3, and 0.6 s later it is back at y 1.
        Assert.InRange(bear.transform.position.y, 2f, 3f);
        Do("run 0.6");
        Assert.Equal(1f, bear.transform.position.y, 2);

        GameObject slimer = Find("SlimerTest");
        // The slimer rig moves on the Horizontal axis, first at 1 and then at -1. It jumps on
        // LeftControl: up to the ceiling at 4.6, upside down, then back to the floor at 0.4 within
        // 0.3 s.
        Do("axis Horizontal 1");
        Do("run 0.5");
        Assert.InRange(slimer.transform.position.x, 15.5f, 17.5f);
        Do("key LeftControl");
        Do("run 0.5");
        Assert.Equal(4.6f, slimer.transform.position.y, 2);
        Assert.Equal(180f, slimer.transform.eulerAngles.z, 2);
        Do("axis Horizontal -1");
        Do("key LeftControl");
        Do("run 0.3");
        Assert.Equal(0.4f, slimer.transform.position.y, 2);
        Assert.Equal(0f, slimer.transform.eulerAngles.z, 2);
        NoErrors();
    }
}
