/*
 * The brain tests feed events to a fresh brain through Tell and compare the plan calls a Recorder
 * logged for the last event. The scene tests load levels through GameTest helpers, move objects
 * and run the engine clock with EngineHost.Run. They then read walker bounds, target states, wait
 * callbacks, wall UVs and the boss machine's health. The last two tests call the string helpers
 * directly with fixed inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Test helper: a recording enemy for the brains (limits 0..10, at x 5, target at x 8) and a recording brain
/// for the enemies.
/// </summary>
public class Recorder : MonoBehaviour, IEnemyBehaviour, IBrain {
    /// <summary>
    /// Every member appends a fixed word here, and BrainAnswersEachEvent joins the words with
    /// spaces, so they must match the expected strings in its InlineData exactly.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    /// <summary>
    /// Only the x of each planned point is kept, in call order. Tell clears Calls before each event
    /// but never this list, so it gathers the points of the whole event sequence.
    /// </summary>
    public readonly List<float> Points = new List<float>();
    /// <summary>
    /// This field can be changed so that Tell's "left" word can move the target to x 5, level with
    /// Position. The "left SecondRadius" case relies on that to get a jump left instead of a jump
    /// right.
    /// </summary>
    public Vector3 target = new Vector3(8f, 0f, 0f);

    public IBrain Brain { get; set; }
    public IEnemyBehaviour Enemy { get; set; }
    public Vector3 Position { get { return new Vector3(5f, 0f, 0f); } }
    public Vector3 Direction { get { return Vector3.right; } }
    public Vector2 LeftUpLimit { get { return Vector2.zero; } }
    public Vector2 RightBottomLimit { get { return new Vector2(10f, 0f); } }
    public Vector3 TargetPosition { get { return target; } }
    public void PlanJumpLeft() { Calls.Add("jump left"); }
    public void PlanJumpRight() { Calls.Add("jump right"); }
    public void PlanFollowTarget() { Calls.Add("follow"); }
    public void PlanMoveToPoint(Vector2 point) { Calls.Add("move"); Points.Add(point.x); }
    public void PlanWait(float time) { Calls.Add("wait"); }
    public void PlanMoveRight() { Calls.Add("right"); }
    public void PlanMoveLeft() { Calls.Add("left"); }
    public void TurnToTarget() { Calls.Add("turn"); }
    public void Attack() { Calls.Add("attack"); }
    public void OnEnemyInit() { Calls.Add("init"); }
    public void OnTargetStateChange(TargetState state) { Calls.Add(state.ToString()); }
    public void OnPointReached() { Calls.Add("point"); }
    public void OnWaitingEnded() { Calls.Add("waited"); }
    public void OnStuck() { Calls.Add("stuck"); }
    public void OnAttacked() { Calls.Add("attacked"); }
    public void OnLand() { Calls.Add("land"); }
}

/// <summary>
/// The rules the enemies rest on: the brains' answers, the walkers' view of their target and walk bounds,
/// the boss fight's switches, and the string helpers behind the stored progress and the shown times.
/// </summary>
public class BrainRuleTests : GameTest {

    /// <summary>
    /// Any name not matched, "Boss" included, gives a BossBrain.
    /// </summary>
    static IBrain NewBrain(string name) {
        switch (name) {
            case "Follower": return new FollowerBrain();
            case "Shooter": return new ShooterBrain();
            case "Restless": return new RestlessJumperBrain();
            case "Slimer": return new SlimerBrain();
            default: return new BossBrain();
        }
    }

    /// <summary>Plays the events to a brain and returns what it asked for on the last one.</summary>
    static Recorder Tell(IBrain brain, string events) {
        // Each call builds a new GameObject and Recorder, so no calls carry over between cases.
        // Calls is cleared before every event, so only the last event's answer remains. "left"
        // changes the target without telling the brain. Every other word is parsed as a
        // TargetState name, so a misspelled one makes Enum.Parse throw.
        Recorder enemy = new GameObject("Enemy").AddComponent<Recorder>();
        brain.Enemy = enemy;
        foreach (string e in events.Split(' ')) {
            enemy.Calls.Clear();
            switch (e) {
                case "init": brain.OnEnemyInit(); break;
                case "point": brain.OnPointReached(); break;
                case "waited": brain.OnWaitingEnded(); break;
                case "stuck": brain.OnStuck(); break;
                case "attacked": brain.OnAttacked(); break;
                case "land": brain.OnLand(); break;
                case "left": enemy.target = new Vector3(5f, 0f, 0f); break;
                default: brain.OnTargetStateChange((TargetState)Enum.Parse(typeof(TargetState), e)); break;
            }
        }
        return enemy;
    }

    /// <summary>
    /// An empty expected string means the last event planned nothing. For Follower with "Near
    /// point", Near is sent first and its attack is cleared, so only the wait planned for the
    /// reached point is compared.
    /// </summary>
    [Theory]
    [InlineData("Follower", "init", "wait")]
    [InlineData("Follower", "Accessable", "follow")]
    [InlineData("Follower", "Visible", "move")]
    [InlineData("Follower", "Inaccessable", "move")]
    [InlineData("Follower", "Near", "attack")]
    [InlineData("Follower", "SecondRadius", "")]
    [InlineData("Follower", "Near point", "wait")]
    [InlineData("Follower", "Near waited", "attack")]
    [InlineData("Follower", "Accessable attacked", "follow")]
    [InlineData("Follower", "Accessable stuck", "move")]
    [InlineData("Follower", "Near land", "")]
    [InlineData("Shooter", "init", "wait")]
    [InlineData("Shooter", "Inaccessable", "move")]
    [InlineData("Shooter", "Visible", "turn wait")]
    [InlineData("Shooter", "Accessable", "turn wait")]
    [InlineData("Shooter", "Near", "")]
    [InlineData("Shooter", "Visible waited", "turn attack")]
    [InlineData("Shooter", "Visible Inaccessable waited", "move")]
    [InlineData("Shooter", "Visible attacked", "wait")]
    [InlineData("Shooter", "Visible point", "wait")]
    [InlineData("Shooter", "Visible stuck", "move")]
    [InlineData("Restless", "init", "move")]
    [InlineData("Restless", "Inaccessable", "move")]
    [InlineData("Restless", "Visible", "move")]
    [InlineData("Restless", "Accessable", "follow")]
    [InlineData("Restless", "FirstRadius", "follow")]
    [InlineData("Restless", "SecondRadius", "jump right")]
    [InlineData("Restless", "left SecondRadius", "jump left")]
    [InlineData("Restless", "Near", "attack")]
    [InlineData("Restless", "Near attacked", "move")]
    [InlineData("Restless", "Near point", "move")]
    [InlineData("Restless", "Near waited", "move")]
    [InlineData("Restless", "Near stuck", "move")]
    [InlineData("Restless", "SecondRadius land", "jump right")]
    [InlineData("Slimer", "init", "wait")]
    [InlineData("Slimer", "Near", "")]
    [InlineData("Slimer", "Accessable", "")]
    [InlineData("Boss", "init", "attack move")]
    [InlineData("Boss", "init Accessable", "follow")]
    [InlineData("Boss", "init Near", "move")]
    [InlineData("Boss", "init Near attacked", "")]
    [InlineData("Boss", "init Near waited", "")]
    [InlineData("Boss", "init Near land", "")]
    public void BrainAnswersEachEvent(string brain, string events, string plans) {
        Assert.Equal(plans, string.Join(" ", Tell(NewBrain(brain), events).Calls));
    }

    [Fact]
    public void WanderingPointsStayInsideTheLimitsAndStuckTurnsBack() {
        // Twenty fresh brains are used, so the bounds must hold for every point picked, not just
        // one.
        for (int i = 0; i < 20; i++) {
            // Visible plans the first move and stuck plans the second. Both x values stay in
            // Points because Tell clears only Calls.
            Recorder enemy = Tell(new FollowerBrain(), "Visible stuck");
            float first = enemy.Points[0], back = enemy.Points[1];
            Assert.InRange(first, 0f, 10f);
            // From x 5: after a point on the right, stuck picks one on the left, and the other way round.
            Assert.InRange(back, first > 5f ? 0f : 5f, first > 5f ? 5f : 10f);
        }
    }

    [Fact]
    public void SlimerBrainPicksOneOfFourActionsWheneverAnActionEnds() {
        var seen = new HashSet<string>();
        // Thirty rounds of the four action-ending events give 120 single-event runs, each on a new
        // brain and Recorder, and every run must plan exactly one thing.
        foreach (string e in Enumerable.Repeat("point waited stuck attacked", 30).SelectMany(s => s.Split(' '))) {
            Recorder enemy = Tell(new SlimerBrain(), e);
            Assert.Single(enemy.Calls);
            seen.Add(enemy.Calls[0]);
        }
        // The kinds seen are sorted alphabetically to match the array, so all four must turn up
        // somewhere in the 120 picks.
        Assert.Equal(new[] { "jump left", "jump right", "move", "wait" }, seen.OrderBy(s => s));
    }

    [Fact]
    public void BossAlternatesSidesThreeInFromTheLimitsAndStrikesEveryTenSecondsWhileItHasAnEnemy() {
        var brain = new BossBrain();
        // The limits 0..10 put the two sides at 3 and 7. Event by event the expected points are:
        // init 3, Visible 3, point 7, stuck 3, point 7, Inaccessable 7. So point and stuck switch
        // sides, while target-state events repeat the current side.
        Recorder enemy = Tell(brain, "init Visible point stuck point Inaccessable");
        Assert.Equal(new[] { 3f, 3f, 7f, 3f, 7f, 7f }, enemy.Points);
        // After 9.9 s no strike has come; 0.2 s more passes the 10 s mark, and a strike follows.
        EngineHost.Run(9.9f);
        Assert.DoesNotContain("attack", enemy.Calls);
        EngineHost.Run(0.2f);
        Assert.Contains("attack", enemy.Calls);
        // With no enemy set, a further 10.1 s, past another strike time, must log nothing.
        brain.Enemy = null;
        enemy.Calls.Clear();
        EngineHost.Run(10.1f);
        Assert.Empty(enemy.Calls);
        NoErrors();
    }

    /// <summary>
    /// A zombie put on a shelf (x 30..36, top at 4) sees the player Near within 1 across, Accessable within the
    /// shelf widened by 1, Visible beyond, Inaccessable more than 1.7 above or below.
    /// </summary>
    [Theory]
    [InlineData(33.9f, 5f, TargetState.Near)]
    [InlineData(32f, 6.7f, TargetState.Near)]
    [InlineData(34.1f, 5f, TargetState.Accessable)]
    [InlineData(36.9f, 5f, TargetState.Accessable)]
    [InlineData(29.1f, 5f, TargetState.Accessable)]
    [InlineData(37.2f, 5f, TargetState.Visible)]
    [InlineData(28.8f, 5f, TargetState.Visible)]
    [InlineData(33f, 1f, TargetState.Inaccessable)]
    [InlineData(33f, 6.8f, TargetState.Inaccessable)]
    public void WalkerSeesItsTargetByDistanceAndTheFloorItStandsOn(float x, float y, TargetState state) {
        // Scene 1 holds the zombie. The shelf added here spans x 30..36 with its top at y 4.
        Load(1);
        Scenes.Wall("Shelf", null, 30f, 3f, 6f, 1f);
        GameObject zombie = Find("Zombie");
        zombie.transform.position = new Vector3(33f, 5f, 0f);
        // A short run lets the zombie settle on the shelf and take its walk bounds from it.
        Do("run 0.1");
        var walker = zombie.GetComponent<ZombieBehaviour>();
        Assert.Equal(30f, walker.minWalkX, 3);
        Assert.Equal(36f, walker.maxWalkX, 3);
        // The zombie is put back at x 33, y 5 after the run, so every case measures from the same
        // point. Worked cases: x 37.2 lies outside the shelf widened by 1 (29..37), so the state
        // is Visible; y 6.8 is 1.8 above, past 1.7, so it is Inaccessable.
        zombie.transform.position = new Vector3(33f, 5f, 0f);
        Find("Player").transform.position = new Vector3(x, y, 0f);
        // GetTargetState is non-public and reached by reflection. Renaming it or giving it
        // parameters therefore breaks this test only when it runs, not when it compiles.
        Assert.Equal(state, typeof(WalkerEnemyBehaviour).GetMethod("GetTargetState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(walker, null));
    }

    [Theory]
    [InlineData(1, "Zombie")]
    [InlineData(3, "Slimer")]
    public void EnemyTellsItsBrainOnceThatAWaitIsOver(int scene, string name) {
        Load(scene);
        GameObject go = Find(name);
        // The first component that implements IEnemyBehaviour is taken, since the enemy type
        // differs per scene.
        IEnemyBehaviour enemy = go.GetComponents<MonoBehaviour>().OfType<IEnemyBehaviour>().First();
        Recorder brain = go.AddComponent<Recorder>();
        enemy.Brain = brain;
        // 1.5 s lets the enemy settle after the load before the wait is planned.
        EngineHost.Run(1.5f);
        enemy.PlanWait(0.2f);
        // Calls are cleared after planning, so only callbacks during the next second count.
        // Exactly one "waited" is required, so a wait reported again on later frames also fails.
        brain.Calls.Clear();
        EngineHost.Run(1f);
        Assert.Equal(1, brain.Calls.Count(call => call == "waited"));
    }

    [Fact]
    public void WallTextureTilesUAcrossAndVDownLikeTheStairs() {
        // Width 3 and height 2 are read the same way as the shelf above. With u_size 2 the U
        // maximum is 3 × 2 = 6, while V runs to the height, 2.
        WallConstructor wall = Scenes.Wall("Wall", null, 0f, 10f, 3f, 2f).GetComponent<WallConstructor>();
        wall.u_size = 2f;
        // This is called again so the mesh is rebuilt with the new u_size.
        wall.SetWallParameters();
        Vector2[] uv = wall.GetComponent<MeshFilter>().mesh.uv;
        Assert.Equal(new Vector2(6f, 2f), new Vector2(uv.Max(p => p.x), uv.Max(p => p.y)));
    }

    /// <summary>One switch, or the same one twice, starts nothing; after a strike both are needed again.</summary>
    [Fact]
    public void MachineStrikesOnlyWithBothSwitchesOnAndBothAreNeededAgainAfterAStrike() {
        Load(8);
        var rules = Find("BossFightRules").GetComponent<BossFightRules>();
        var boss = Find("Boss").GetComponent<BossBehaviour>();
        // The switch is set twice to show that turning the same switch on again does not count as
        // the second switch.
        rules.LeftSwitchOn = true;
        rules.LeftSwitchOn = true;
        EngineHost.Run(5f);
        Assert.Equal(3f, boss.healthPoints);
        // With both switches on, a strike lands within 4.1 s and takes one health point, 3 to 2,
        // and afterwards both switches read off.
        rules.RightSwitchOn = true;
        EngineHost.Run(4.1f);
        Assert.Equal(2f, boss.healthPoints);
        Assert.False(rules.LeftSwitchOn || rules.RightSwitchOn);
        // The right switch alone after a strike does nothing for 5 s.
        rules.RightSwitchOn = true;
        EngineHost.Run(5f);
        Assert.Equal(2f, boss.healthPoints);
    }

    [Theory]
    [InlineData(75, "01:15")]
    [InlineData(3725, "01:02:05")]
    [InlineData(90061, "25:01:01")]
    public void TimesShowHoursOnlyWhenThereAreAny(double seconds, string shown) {
        // 75 s shows as 01:15. 3725 s is 1 h 2 min 5 s, shown as 01:02:05. 90061 s is one day plus
        // 1:01:01, and the day is folded into the hours as 25.
        Assert.Equal(shown, StringUtils.FormatTimeSpan(TimeSpan.FromSeconds(seconds)));
    }

    [Fact]
    public void StoredListsRoundTripAndEmptyOnesStayEmpty() {
        string[] levels = { "1", "9", "10" };
        // Items are joined with '|'. A string with no separator comes back as one item, and both
        // an empty array and null come back empty.
        Assert.Equal("1|9|10", SerializationUtils.SerializeSimple(levels));
        Assert.Equal(levels, SerializationUtils.DeserializeSimpleStringArray(SerializationUtils.SerializeSimple(levels)));
        Assert.Equal(new[] { "trophy8" }, SerializationUtils.DeserializeSimpleStringArray("trophy8"));
        Assert.Empty(SerializationUtils.DeserializeSimpleStringArray(SerializationUtils.SerializeSimple(new string[0])));
        Assert.Empty(SerializationUtils.DeserializeSimpleStringArray(null));
    }
}
