/*
 * Each test builds a fresh scene through GameScene, which clears the static host first. It then
 * drives that scene frame by frame with Host.Frame, holding axes or pressing Fire1, and checks
 * positions, levels and counters. Console output is captured in a StringWriter, so lines the
 * scripts log can be matched with Assert.Contains.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the scene that the example builds, through the stand-in's frames and input.
public class GameTests
{
    private readonly GameScene scene = new GameScene();
    private readonly StringWriter log = new StringWriter();
    private readonly PlayerController pc;
    private readonly Characteristics player;

    /// <summary>
    /// Field initialisers run first, so the scene is already built when the console is redirected,
    /// and only output from later frames reaches the log.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(log);
        pc = scene.Player.GetComponent<PlayerController>();
        player = scene.Player.GetComponent<Characteristics>();
    }

    /// <summary>
    /// Searches only active objects and throws when none has the name.
    /// </summary>
    private static GameObject Find(string name) => Host.Objects.First(o => o.name == name);

    /// <summary>
    /// Gives null when no active object has T and throws when more than one does.
    /// </summary>
    private static GameObject Monster<T>() => Host.Objects.SingleOrDefault(o => o.GetComponent<T>() != null);

    private static GameObject[] Attacks(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Running a frame after the move lets the physics step report the new overlap, so the object's
    /// OnTriggerEnter2D fires within this call.
    /// </summary>
    private void Stand(string name)
    {
        scene.Player.transform.position = Find(name).transform.position;
        Host.Frame();
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    /// <summary>
    /// Gives up after 600 frames, ten seconds at 60 per second, and then fails on the final
    /// assertion instead of looping for ever.
    /// </summary>
    private static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
            Host.Frame();
        Assert.True(done());
    }

    private float Distance(GameObject monster) => Vector3.Distance(monster.transform.position, scene.Player.transform.position);

    [Fact]
    public void TitleShowsTheNextImageOnEachFireAndHidesOnTheThird()
    {
        SpriteRenderer renderer = scene.Title.GetComponent<SpriteRenderer>();
        Host.Frame(pressed: "Fire1");
        Host.Frame();
        Assert.Equal("title1", renderer.sprite.name);
        Host.Frame(pressed: "Fire1");
        Assert.True(scene.Title.activeSelf);
        Host.Frame(pressed: "Fire1");
        Assert.False(scene.Title.activeSelf);
    }

    [Fact]
    public void AxesPushThePlayerWithItsSpeedLevelAndFlipTheSprite()
    {
        player.Speed = 2;
        Host.Frame(horizontal: 1);
        // Force (5 + 2) * 5 for one step, slowed by the drag.
        float velocity = 35 * Host.DeltaTime / (1 + GameScene.Drag * Host.DeltaTime);
        // The player starts at x 0, so after one frame its x is that one step's velocity times the
        // step length.
        Assert.Equal(velocity * Host.DeltaTime, scene.Player.transform.position.x, 5);
        Assert.False(scene.Player.GetComponent<SpriteRenderer>().flipX);
        Host.Frame(horizontal: -1);
        Assert.True(scene.Player.GetComponent<SpriteRenderer>().flipX);
        Host.Frame(horizontal: 1);
        Assert.False(scene.Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void FireSpawnsAnAttackAheadWithStrengthDamageAfterTheAttacksCooldown()
    {
        player.Strength = 2;
        player.Attacks = 4;
        Host.Frame(horizontal: 1);
        Vector3 at = scene.Player.transform.position;
        // A press on a frame with no physics step attacks on the next step.
        Host.Frame(pressed: "Fire1", steps: 0);
        Host.Frame();
        GameObject first = Attacks("PlayerAttack").Single();
        // The hitbox appears 1.5 units to the right of where the player stood, the direction the
        // player last moved at 713.
        Assert.Equal(at.x + 1.5f, first.transform.position.x, 4);
        Assert.Equal(at.y, first.transform.position.y, 4);
        Assert.Equal(3, first.GetComponent<GeneralAttack>().GetDamage());

        // Attacks level 4 gives a cooldown of 60 ticks; the hitbox lives 60 ticks.
        Frames(59);
        Host.Frame(pressed: "Fire1");
        Assert.Same(first, Attacks("PlayerAttack").Single());
        Host.Frame(pressed: "Fire1");
        Assert.NotSame(first, Attacks("PlayerAttack").Single());
        // Object's bool operator turns false once the replaced hitbox has been destroyed at the
        // end of the frame.
        Assert.False(first);
    }

    [Fact]
    public void FireOnATileChangesItsStatUntilThePlayerStepsOff()
    {
        Host.Frame(horizontal: 1);
        Stand("1");
        Host.Frame(pressed: "Fire1");
        // Tile 1 raises strength: the level goes to 1, the controller's strength goes from 16 to
        // 18, the indicator shows level1 and the monster prefab's level follows.
        Assert.Equal(1, player.Strength);
        Assert.Equal(18, pc.strength);
        Assert.Equal("level1", scene.Stats.sprre[1].sprite.name);
        Assert.Equal(1, scene.Stats.mobs[0].Strength);

        // The attack fired to the right lies over tile 2; its going leaves tile 2 in effect.
        Host.Frame();
        Stand("2");
        Frames(62);
        Host.Frame(pressed: "Fire1");
        Assert.Equal(0, player.Strength);

        Stand("4");
        Host.Frame(pressed: "Fire1");
        Assert.Equal(-1, player.Speed);
        Assert.Equal("level-1", scene.Stats.sprre[0].sprite.name);
        Assert.Equal(-1, scene.Stats.mobs[0].Speed);

        Stand("HomeSpawn");
        Host.Frame(pressed: "Fire1");
        Assert.Equal(-1, scene.Stats.speed);
        Assert.Equal(0, scene.Stats.strength);
    }

    [Fact]
    public void TheOpenHomeGateScrollsTheCameraAndLoadsRoomOne()
    {
        player.Strength = 2;
        Stand("Gate_0");
        Assert.Equal(1, scene.Manager.GetRoomID());
        // The gate moves the player to Spawn_1 at x 16 in the same frame; the monster appears a
        // frame later at x 23, room 1's spawn point.
        Assert.Equal(16, scene.Player.transform.position.x);
        Host.Frame();
        GameObject monster = Monster<GaneshController>();
        Assert.Equal(23, monster.transform.position.x, 4);
        Assert.Contains("1 3 1 1", log.ToString());
        Assert.Equal(4, monster.GetComponent<GaneshController>().strength);
        Frames(100);
        Assert.True(Camera.main.transform.position == new Vector3(20, 0, -10));
    }

    [Fact]
    public void GaneshChasesStrikesWithA500TickAttackAndLosesHPToPlayerAttacks()
    {
        player.Strength = 2;
        Stand("Gate_0");
        Host.Frame(horizontal: 1);
        Host.Frame();
        GameObject monster = Monster<GaneshController>();
        WaitFor(() => Attacks("MonsterAttack").Length > 0);
        Assert.True(Distance(monster) < 2.65f);
        GameObject attack = Attacks("MonsterAttack").Single();
        // 8 plus the mob's Strength, 3 from the player's 2.
        Assert.Equal(11, attack.GetComponent<GeneralAttack>().GetDamage());

        Host.Frame(pressed: "Fire1");
        Host.Frame();
        // The player's Strength 2 hit takes 3 of the 5 HP.
        Assert.Contains("Ganesh(Clone) -> HP: 2/5", log.ToString());
        Frames(498);
        Assert.True(attack);
        Host.Frame();
        Assert.False(attack);
    }

    [Fact]
    public void TheLastDeathGivesTheArtifactAndOpensTheGateToTheNextRoom()
    {
        player.Strength = 4;
        Stand("Gate_0");
        Host.Frame(horizontal: 1);
        GameObject monster = Monster<GaneshController>();
        // Facing right, the player waits until the monster is within 2 units, so the hitbox placed
        // ahead reaches it; a single Strength 4 hit then kills the monster.
        WaitFor(() => Distance(monster) < 2);
        Host.Frame(pressed: "Fire1");
        Host.Frame();
        Assert.False(monster);
        Assert.Contains("Player received artifact : Artifact_1", log.ToString());
        Assert.True(Find("Gate_1").GetComponent<Gate>().interractable);

        Stand("Gate_1");
        Assert.Equal(2, scene.Manager.GetRoomID());
        Assert.Equal(36, scene.Player.transform.position.x);
    }

    [Fact]
    public void AtZeroHPThePlayerGoesHomeAndTheRoomIsDestroyed()
    {
        pc.maxHP = 8;
        Stand("Gate_0");
        // With maxHP 8 the player stays in room 1 until a hit brings it to 0, which sends it home
        // to room 0.
        WaitFor(() => scene.Manager.GetRoomID() == 0);
        Assert.Contains("Player -> HP:0/8", log.ToString());
        Assert.Null(Monster<GaneshController>());
        Assert.Null(GameObject.FindGameObjectWithTag("RoomManager"));
        Assert.True(scene.Player.transform.position == new Vector3(0, 0, 0));
        Assert.Equal(0, Camera.main.transform.position.x);
    }

    [Fact]
    public void MonsterControllerChasesStrikesWithItsStrengthAndDiesTellingTheRoom()
    {
        pc.maxHP = 100;
        player.Strength = 4;
        Host.Frame();
        // Two direct calls step from home through room 1 to room 2, which holds both a Ganesh at
        // its spawn point and the hand-placed MonsterController.
        scene.Manager.InitiateNextRoom();
        scene.Manager.InitiateNextRoom();
        Host.Frame(horizontal: 1);
        GameObject monster = Monster<MonsterController>();
        monster.GetComponent<Characteristics>().Strength = 2;
        // Room 2's Ganesh also attacks, so the wait picks out the hitbox with damage 3, the
        // MonsterController's at Strength 2; maxHP 100 keeps the player alive meanwhile.
        WaitFor(() => Attacks("MonsterAttack").Any(a => a.GetComponent<GeneralAttack>().GetDamage() == 3));
        Assert.True(Distance(monster) < 1.75f);
        Host.Frame(pressed: "Fire1");
        Host.Frame();
        Assert.False(monster);
        // Worked through: 3 - 5 = -2, so the player's Strength 4 hit does 5, where Strength 2 did
        // 3 in the earlier tests.
        Assert.Contains("Monster -> HP: -2/3", log.ToString());
        Assert.Contains("Player received artifact : Artifact_2", log.ToString());
    }

    [Fact]
    public void LevelsHalveTheirCountersButSpeedAndStayWithinFour()
    {
        modificatorManager mod = scene.Player.GetComponent<tile>().mod;
        // Two strength counts halve to level 1, while a single speed count gives Speed 1.
        mod.addSomething(1);
        mod.addSomething(1);
        mod.addSomething(3);
        Assert.Equal(1, player.Strength);
        Assert.Equal(1, player.Speed);
        for (int i = 0; i < 10; i++)
        {
            mod.addSomething(1);
            mod.addSomething(8);
            mod.addSomething(8);
        }
        // Ten rounds take the strength counter to 12 and the health counter to -20, which clamp to
        // levels 4 and -4. The controller then has strength 16 + 2 × 4 = 24 and maxHP 16 - 2 × 4 =
        // 8.
        Assert.Equal(4, player.Strength);
        Assert.Equal(24, pc.strength);
        Assert.Equal("level4", scene.Stats.sprre[1].sprite.name);
        Assert.Equal(-4, player.Health);
        Assert.Equal(8, pc.maxHP);
        Assert.Equal("level-4", scene.Stats.sprre[3].sprite.name);
        Assert.Equal(4, scene.Stats.mobs[0].Strength);
        Assert.Equal(-4, scene.Stats.mobs[0].Health);
    }

    [Fact]
    public void OddTilesRaiseAndEvenTilesLowerTheirStatAndTileZeroDoesNothing()
    {
        CharacteristicsManager cha = scene.Stats;
        int[] Counters() => new[] { cha.strength, cha.speed, cha.attacks, cha.health };
        Stand("0");
        Host.Frame(pressed: "Fire1");
        Assert.Equal(new int[4], Counters());
        for (int tile = 1; tile <= 8; tile++)
        {
            int[] before = Counters();
            scene.Player.GetComponent<tile>().mod.addSomething(tile);
            int[] change = Counters().Zip(before, (a, b) => a - b).ToArray();
            // Tile t changes stat (t - 1) / 2 in the order strength, speed, attacks, health: by +1
            // when t is odd and by -1 when t is even. Tile 5 raises attacks; tile 8 lowers health.
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == (tile - 1) / 2 ? (tile % 2 == 1 ? 1 : -1) : 0), change);
        }
    }

    [Fact]
    public void CooldownsRunFrom240To60TicksAnd120OutsideTheLevels()
    {
        GaneshController ganesh = new GameObject("Ganesh").AddComponent<GaneshController>();
        foreach (Func<int, int> table in new Func<int, int>[] { pc.GetCooldownValue, ganesh.GetCooldownValue })
            Assert.Equal(new[] { 120, 240, 180, 120, 60, 120 }, new[] { -5, -4, -2, 0, 4, 5 }.Select(table));
    }

    [Fact]
    public void NegativeDamageIsIgnored()
    {
        var attack = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/P_MonsterAttack", typeof(GameObject))).GetComponent<GeneralAttack>();
        attack.SetDamage(3);
        attack.SetDamage(-1);
        Assert.Equal(3, attack.GetDamage());
    }

    [Fact]
    public void NextRoomStopsAtTheLastRoom()
    {
        Host.Frame();
        for (int i = 0; i < 3; i++)
            scene.Manager.InitiateNextRoom();
        Host.Frame();
        Assert.Equal(2, scene.Manager.GetRoomID());
    }
}
