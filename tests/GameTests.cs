/*
 * Runs the example level under xUnit. Each test gets a fresh Level from Build, which resets the
 * engine, then drives it with bare frames or timed keys and checks script fields, positions, drawn
 * rectangles and printed lines. The key times rely on a beat every half second, that is every
 * tenth frame at deltaTime 0.05. Play counts what the sounds print.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the plan, on the example's scene, then the rules those jobs rest on.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test builds its own scene.
    /// </summary>
    readonly Level level = Level.Build();

    // Runs the keys and returns how many times each of these lines was printed.
    int[] Play(string[] keys, params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        level.Run(keys);
        string[] printed = output.ToString().Split('\n');
        // Only whole-line matches count, so a sound line must read exactly as AudioSource.Play
        // prints it: the name, then " plays".
        return lines.Select(l => printed.Count(p => p == l)).ToArray();
    }

    [Fact]
    public void MapReadsTheLevelAndKeepsMonstersAndGiftsOffListedWalls()
    {
        // One frame is enough for Awake and Start to have run before the map is checked.
        Engine.Frame();
        Map map = level.Map;
        Assert.Equal(new[] { 7, 4 }, map.size);
        Assert.Equal(new[] { 1, 1 }, map.init_pos);
        Assert.Equal(new[] { 5, 1 }, map.end_pos);
        Assert.Equal(new[,] { { 3, 2 }, { 4, 2 } }, map.muro_pos);
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 4; y++)
                Assert.Equal(x == 0 || y == 0 || x == 6 || y == 3, map.muro_ini_pos[x, y]);
        Assert.Equal(1, map.monster_pos.GetLength(0));
        Assert.Equal(3, map.regalo_pos.GetLength(0));
        foreach (int[,] cells in new[] { map.monster_pos, map.regalo_pos })
            for (int i = 0; i < cells.GetLength(0); i++)
                Assert.DoesNotContain((cells[i, 0], cells[i, 1]), new[] { (3, 2), (4, 2) });
    }

    [Fact]
    public void InstantiatorBuildsTheWallsAndPutsThePlayerOnTheStart()
    {
        Engine.Frame();
        var walls = Engine.objects.Where(o => o.transform.parent == level.Instantiator.transform).ToList();
        var expected = Enumerable.Range(0, 7).SelectMany(x => Enumerable.Range(0, 4).Select(y => (x, y)))
            .Where(c => c.x == 0 || c.y == 0 || c.x == 6 || c.y == 3).Concat(new[] { (3, 2), (4, 2) });
        // The 18 border cells plus the two inner walls make 20 walls, and each cell is read back
        // as position x and y over 10.
        Assert.Equal(expected.OrderBy(c => c), walls.Select(w => ((int)w.transform.position.x / 10, (int)w.transform.position.y / 10)).OrderBy(c => c));
        Assert.All(walls, w => Assert.Equal(w.transform.position.x, w.GetComponent<OTSprite>().position.x));
        Assert.Contains(walls, w => w.name == "Tree(Clone)");
        Assert.Contains(walls, w => w.name == "Bush(Clone)");
        // The player is moved from cell (0,0), where Build put it, to the start (1,1).
        Assert.Equal(new Vector3(10, 0, 10), level.Player.transform.position);
        Assert.Equal(new Vector2(10, 10), level.Player._sprite.position);
    }

    [Fact]
    public void GlobalTicksEveryHalfSecond()
    {
        // Twelve frames reach t = 0.55, past the first beat at 0.5.
        for (int frame = 0; frame <= 11; frame++)
            Engine.Frame();
        Assert.Equal(0.5f, level.Global._interval);
        Assert.Equal(0.5f, level.Global._last_beat);
    }

    [Fact]
    public void OnTheBeatAKeyMovesOneStep()
    {
        Play(new[] { "0.5 D", "1 W", "1.5 A" });
        Assert.Equal(new Vector3(10, 0, 20), level.Player.transform.position);
        Assert.Equal(new Vector2(10, 20), level.Player._sprite.position);
        Assert.Equal("W", level.Player._sprite.animationFrameset);
    }

    [Fact]
    public void OffTheBeatTheSixthPressInARowCostsAHeart()
    {
        // Each press lands halfway between beats, so all six miss. The sixth miss costs one of
        // five hearts and resets the count, and the player never moves.
        int[] played = Play(new[] { "0.75 D", "1.25 D", "1.75 D", "2.25 D", "2.75 D", "3.25 D" }, "DerpHit plays");
        Assert.Equal(6, played[0]);
        Assert.Equal(new Vector3(10, 0, 10), level.Player.transform.position);
        Assert.Equal(4, level.Global._Num_Hearts);
        Assert.Equal(0, level.Player.consecutiveDerps);
    }

    [Fact]
    public void AKeyTowardABlockedSideDoesNothing()
    {
        // South of the start is cell (1,0), on the border that the first test shows to be wall. A
        // blocked key neither moves the player nor counts as a miss, on or off the beat.
        int[] played = Play(new[] { "0.5 S", "0.75 S" }, "DerpHit plays");
        Assert.Equal(0, played[0]);
        Assert.Equal(new Vector3(10, 0, 10), level.Player.transform.position);
        Assert.Equal("Idle", level.Player._sprite.animationFrameset);
        Assert.Equal(0, level.Player.consecutiveDerps);
    }

    [Fact]
    public void ASideColliderOnAWallFlagsItsSideUntilItLeaves()
    {
        Engine.Frame();
        // Index 2 is South, in the order of Level.sides.
        Assert.Equal(new[] { false, false, true, false }, level.Player._colliding_side);
        Transform enemy = level.Enemy.transform;
        // At cell (3,1) only the South flag is set. At cell (1,2), whose South side sits on the
        // player's start, all flags clear, since the player's box is not a wall.
        enemy.position = new Vector3(30, 0, 10);
        Engine.Frame();
        Assert.Equal(new[] { false, false, true, false }, level.Enemy._colliding_side);
        enemy.position = new Vector3(10, 0, 20);
        Engine.Frame();
        Assert.Equal(new[] { false, false, false, false }, level.Enemy._colliding_side);
    }

    [Fact]
    public void ThreeGiftsEnableThePortalOnce()
    {
        // Three on-beat D presses walk over the gifts at (2,1) to (4,1).
        int[] played = Play(new[] { "0.5 D", "1 D", "1.5 D" }, "Gather plays");
        Assert.Equal(3, played[0]);
        Assert.Equal(3, level.Global._Num_Sounds);
        Assert.Null(GameObject.Find("Gift"));
        Assert.All(Engine.objects.Where(o => o.name == "GiftSound"), o => Assert.Equal(1, o.GetComponent<AudioSource>().volume));
        Assert.True(level.Portal.enabled);
        Assert.Null(Application.loadedLevelName);
        // A further Acc keeps the count at 3, and disabling the portal again shows it is not
        // re-enabled.
        level.Global.Acc();
        Assert.Equal(3, level.Global._Num_Sounds);
        level.Portal.enabled = false;
        Engine.Frame();
        Assert.False(level.Portal.enabled);
    }

    [Fact]
    public void OnlyThePlayerTouchingAGiftOrAnEnemyCounts()
    {
        // With no keys, the player's side boxes touch a gift and the enemy's side boxes touch the
        // player, yet nothing is gathered or lost.
        Play(new string[0]);
        Assert.Equal(0, level.Global._Num_Sounds);
        Assert.Equal(5, level.Global._Num_Hearts);
    }

    [Fact]
    public void EachEnemyHitCostsAHeartAndAHitAtZeroLoses()
    {
        // Six W presses go into the enemy's cell, each one a hit: five take the hearts to 0 and
        // the sixth loses.
        int[] played = Play(new[] { "0.5 W", "1 S", "1.5 W", "2 S", "2.5 W", "3 S", "3.5 W", "4 S", "4.5 W", "5 S", "5.5 W" },
            "MonsterHit plays", "LoseSound plays");
        Assert.Equal(new[] { 6, 1 }, played);
        Assert.Equal(0, level.Global._Num_Hearts);
        Assert.Equal("MenuScreen", Application.loadedLevelName);
    }

    [Fact]
    public void ThePortalWinsToTheMenu()
    {
        // The fourth D press steps onto the portal at (5,1) once the gifts have opened it.
        int[] played = Play(new[] { "0.5 D", "1 D", "1.5 D", "2 D" }, "WinSound plays");
        Assert.Equal(1, played[0]);
        Assert.Equal("MenuScreen", Application.loadedLevelName);
    }

    [Fact]
    public void HudDrawsOneHeartPerHeartAndShrinksLostSlots()
    {
        Engine.Frame();
        // Hearts are 40 by 40 and 45 apart from (10,10), so x = 10, 55, 100, 145, 190.
        Assert.Equal(Enumerable.Range(0, 5).Select(i => new Rect(10 + i * 45, 10, 40, 40)), Engine.drawn.Select(d => d.Key));
        level.Global.DecreaseHearts();
        Engine.Frame();
        Assert.Equal(4, Engine.drawn.Count);
        Assert.All(Engine.drawn, d => Assert.Equal(40, d.Value.width));
        // The lost fifth slot is shrunk to 1 by 1 and is not drawn.
        Assert.Equal(1, level.Hud._heart[4].width);
        Assert.Equal(1, level.Hud._heart[4].height);
    }

    [Fact]
    public void MetronomeSwingsNineTenthsRightAndBackOverTwoBeats()
    {
        Play(new string[0]);
        // The one-second run ends on frame 20 at t = 1.0, and ten more frames, half a second,
        // bring x back to 0.
        Assert.Equal(0.1f, level.Metronome._GUI_metronome.pixelInset.x);
        Assert.Equal(0.1f, level.Metronome._GUI_metronome.pixelInset.y);
        Assert.Equal(0.9f, level.Metronome.transform.position.x, 4);
        for (int frame = 0; frame < 10; frame++)
            Engine.Frame();
        Assert.Equal(0f, level.Metronome.transform.position.x, 4);
    }
}
