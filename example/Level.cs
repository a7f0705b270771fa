// The start: builds the scene that Unity would load for the level in Resources/Att.txt, runs it on the
// engine stand-in with the keys read from standard input ("<seconds> <key>" a line), and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Build wires the scene and keeps its components here. Run and Screen then work on that same scene
/// through Engine's shared lists, so Build must come first.
/// </summary>
public class Level
{
    public GlobalScript Global;
    public Map Map;
    public InstantiatorScript Instantiator;
    public MovementTestScript Player;
    public HUDScript Hud;
    public MetronomeGUIScript Metronome;
    public BoxCollider Portal;
    public EnemyAI Enemy;

    /// <summary>
    /// Indexed together with steps: side k sits one 10-unit cell away, North at +z, East at +x,
    /// South at -z and West at -x.
    /// </summary>
    static readonly string[] sides = { "North Collider", "East Collider", "South Collider", "West Collider" };
    static readonly Vector3[] steps = { new Vector3(0, 0, 10), new Vector3(10, 0, 0), new Vector3(0, 0, -10), new Vector3(-10, 0, 0) };

    // Cell (i, j) is at (10 i, 0, 10 j).
    public static Level Build()
    {
        // GameObject constructors add themselves to Engine.objects, so the reset must come before
        // any object is made. Without it, an earlier build's objects would stay in the scene for
        // Find, the triggers and Screen.
        Engine.Reset();
        var level = new Level();
        var global = new GameObject("Global") { tag = "Global" };
        level.Global = global.AddComponent<GlobalScript>();
        level.Global.MetronomeSound = Sound("MetronomeSound");
        level.Global.LoseSound = Sound("LoseSound");
        level.Map = new GameObject("Map").AddComponent<Map>();
        level.Instantiator = new GameObject("Instantiator").AddComponent<InstantiatorScript>();
        level.Instantiator._global = level.Global;
        level.Instantiator._map = level.Map;
        level.Instantiator._tree = Prefab("Tree");
        level.Instantiator._bush = Prefab("Bush");

        GameObject player = Body("Player", "Player", 0, 0, 10);
        // One component is held twice, as the level's Player and as the Instantiator's player.
        level.Player = level.Instantiator._player = player.AddComponent<MovementTestScript>();
        level.Player._sprite = player.AddComponent<OTAnimatingSprite>();
        level.Player.DerpHit = Sound("DerpHit");
        level.Player.Thump = Sound("Thump");
        // With a null enemy, these side colliders report to the player only.
        Sides(player, level.Player, null);

        level.Hud = new GameObject("HUD").AddComponent<HUDScript>();
        level.Hud._heart_texture = new Texture2D { width = 40, height = 40 };
        level.Hud._global = level.Global;
        var metronome = new GameObject("Metronome");
        level.Metronome = metronome.AddComponent<MetronomeGUIScript>();
        level.Metronome._GUI_metronome = metronome.AddComponent<GUITexture>();
        level.Metronome._global = level.Global;

        // Cell (5,1) is the map's end in the tests. Its collider starts disabled, and the tests
        // expect it enabled once three gifts are gathered.
        GameObject portal = Body("Portal", "Untagged", 5, 1, 10);
        portal.AddComponent<ExitScript>().WinSound = Sound("WinSound");
        level.Portal = portal.GetComponent<BoxCollider>();
        level.Portal.enabled = false;
        // The gifts fill cells (2,1) to (4,1), the row between the start (1,1) and the portal, so
        // three D presses gather them.
        for (int i = 2; i <= 4; i++)
        {
            var gift = Body("Gift", "Gift", i, 1, 10).AddComponent<GiftScript>();
            gift._MySound = Sound("GiftSound");
            gift._MySound.volume = 0;
            gift._Gather = Sound("Gather");
        }
        GameObject enemy = Body("Enemy", "Enemy", 1, 2, 10);
        enemy.AddComponent<EnemyScript>().MonsterHit = Sound("MonsterHit");
        level.Enemy = enemy.AddComponent<EnemyAI>();
        Sides(enemy, null, level.Enemy);
        return level;
    }

    static AudioSource Sound(string name)
    {
        return new GameObject(name).AddComponent<AudioSource>();
    }

    /// <summary>
    /// Size is the box's edge. Overlap uses a strict less-than, so two size-10 boxes in
    /// neighbouring cells never touch (centres 10 apart: 20 &lt; 20 fails). A size-5 side box
    /// centred on a size-10 neighbour does touch (0 &lt; 15).
    /// </summary>
    static GameObject Body(string name, string tag, float i, float j, float size)
    {
        var body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(10 * i, 0, 10 * j);
        body.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        return body;
    }

    // Prefabs stay far off the level, out of play.
    static Transform Prefab(string name)
    {
        GameObject wall = Body(name, "Wall", 0, -100, 10);
        wall.AddComponent<OTSprite>();
        return wall.transform;
    }

    // The four side colliders one step away, with the owner's tag.
    static void Sides(GameObject owner, MovementTestScript player, EnemyAI enemy)
    {
        for (int k = 0; k < 4; k++)
        {
            GameObject side = Body(sides[k], owner.tag, 0, 0, 5);
            // The side is placed before it is parented. The parent setter keeps this world
            // position, so the side keeps its 10-unit offset and follows the owner when it moves.
            side.transform.position = owner.transform.position + steps[k];
            side.transform.parent = owner.transform;
            var colliders = side.AddComponent<PlayerColliders>();
            colliders._player = player;
            colliders._enemy = enemy;
        }
    }

    // Each key is pressed on the first frame at or after its time; the run ends one second after the last key,
    // or at a level load.
    public void Run(params string[] lines)
    {
        // Lines that are not exactly two words, such as an empty trailing piece of the split
        // input, are skipped. A bad number or a key name outside KeyCode throws.
        var keys = lines.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length == 2)
            .Select(w => new KeyValuePair<float, KeyCode>(float.Parse(w[0], CultureInfo.InvariantCulture), Enum.Parse<KeyCode>(w[1]))).ToList();
        // With no keys, end is 0 + 1, a one-second run.
        float end = keys.Select(k => k.Key).DefaultIfEmpty(0).Max() + 1;
        // t is the time of the next frame, since Frame increments frames. Each key goes to the one
        // frame whose window (t - deltaTime, t], nudged by 0.001 against float drift, holds it.
        // With deltaTime 0.05, a key at 0.5 lands on frame 10 (t = 0.5) and a key at 0.52 on frame
        // 11 (t = 0.55).
        for (float t = Engine.frames * Time.deltaTime; t <= end + 0.001f && Application.loadedLevelName == null; t = Engine.frames * Time.deltaTime)
            Engine.Frame(keys.Where(k => k.Key > t - Time.deltaTime + 0.001f && k.Key <= t + 0.001f).Select(k => k.Value).ToArray());
    }

    public string[] Screen()
    {
        OTAnimatingSprite sprite = Player._sprite;
        // Walls are counted as the objects parented to the Instantiator, and hearts drawn are
        // those from the last frame's OnGUI.
        return new[]
        {
            "walls: " + Engine.objects.Count(o => o.transform.parent == Instantiator.transform),
            string.Format(CultureInfo.InvariantCulture, "player: ({0}, {1}) {2}", sprite.position.x, sprite.position.y, sprite.animationFrameset),
            "hearts drawn: " + Engine.drawn.Count,
            "gifts: " + Global._Num_Sounds,
            "portal: " + (Portal.enabled ? "enabled" : "disabled"),
            "metronome x: " + Metronome.transform.position.x.ToString("0.###", CultureInfo.InvariantCulture),
        };
    }

    static void Main()
    {
        Level level = Build();
        // Without redirected input, the run has no keys and lasts one second.
        level.Run(Console.IsInputRedirected ? Console.In.ReadToEnd().Split('\n') : new string[0]);
        foreach (string line in level.Screen())
            Console.WriteLine(line);
    }
}
