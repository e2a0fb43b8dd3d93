// The start: a console host that does Unity's part for the scripts of src/. It builds the scene,
// runs frames with the keys typed on standard input and brings objects into contact.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads one command a line: "touch a b" or "part a b" starts or ends contact between two live
    /// objects, and a positive count followed by key names runs that many frames holding those
    /// keys. Every command, even an unreadable one, is followed by a status line and a list of live
    /// objects.
    /// </summary>
    public static void Main()
    {
        Open();
        string line;
        // Host.quit is checked before ReadLine, so a frame that calls Application.Quit ends the
        // loop without waiting for more input.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 3 && (w[0] == "touch" || w[0] == "part"))
            {
                // Find sees only live objects, so the prefabs flame and goblet cannot be named,
                // but copies such as flame(Clone) can.
                GameObject a = GameObject.Find(w[1]), b = GameObject.Find(w[2]);
                if (a == null || b == null)
                {
                    Console.WriteLine("No live object is named " + (a == null ? w[1] : w[2]));
                }
                else
                {
                    // Contact sends the messages and ends the step like a frame; no Update runs
                    // for it.
                    Host.Contact(a, b, w[0] == "touch");
                }
            }
            else if (w.Length > 0 && int.TryParse(w[0], out int n) && n > 0 && w.Skip(1).All(k => Enum.IsDefined(typeof(KeyCode), k)))
            {
                // Key names must match KeyCode members exactly, case included: "20 RightArrow J"
                // runs 20 frames holding both keys, and "5" alone runs five frames with no key.
                Run(n, w.Skip(1).Select(k => Enum.Parse<KeyCode>(k)).ToArray());
            }
            else
            {
                Console.WriteLine("Cannot read: " + line);
            }
            // Looked up anew after each command because a scene reload replaces every object, so
            // references kept from before would point at removed ones.
            var gm = GameObject.Find("AppManager").GetComponent<GameManager>();
            var player = GameObject.Find("player").GetComponent<PlayerController>();
            var v = player.GetComponent<Rigidbody2D>().velocity;
            Console.WriteLine($"frame {Host.frame} | {gm.flameText.text} | {gm.endGame.text.Replace('\n', ' ')} | player x {player.transform.position.x:0.##}"
                + $" speed {player.speed:0.##} velocity ({v.x:0.##}, {v.y:0.##}) blocked {player.blocked}");
            Console.WriteLine(string.Join(", ", Host.objects.Select(o => $"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})")));
        }
    }

    // Registers the scene as build index 0, so that R reloads it, and loads it.
    public static void Open()
    {
        // Load removes every live object first, so each call to Open starts a fresh scene;
        // Time.timeScale and Host.quit are not reset by it.
        Host.scenes[0] = Build;
        Host.Load(0);
    }

    // Runs n frames holding the keys; they go down in the first and are let go after the last.
    public static void Run(int n, params KeyCode[] keys)
    {
        // down is cleared after each frame, so GetKeyDown is true only in the first; a run stops
        // early once Host.quit is set.
        Input.held.UnionWith(keys);
        Input.down.UnionWith(keys);
        for (int i = 0; i < n && !Host.quit; i++)
        {
            Host.Frame();
            Input.down.Clear();
        }
        Input.held.Clear();
    }

    /// <summary>
    /// Host.Frame calls behaviours in the order their objects are made here, so each pass reaches
    /// GameManager before PlayerController; the objects are wired through fields, not found by
    /// name.
    /// </summary>
    public static void Build()
    {
        var gm = Make("AppManager", 0, 0).AddComponent<GameManager>();
        gm.flameText = Make("flameText", 0, 0).AddComponent<Text>();
        gm.endGame = Make("endGame", 0, 0).AddComponent<Text>();

        // As a prefab it stays out of Host.objects and gets no frames; Instantiate makes live
        // copies named flame(Clone).
        var flame = Make("flame", 0, 0, "Untagged", true);
        flame.AddComponent<FlameBehaviour>();
        flame.AddComponent<Collider2D>().isTrigger = true;

        var player = Make("player", 0, 0, "player");
        player.AddComponent<Collider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        var pc = player.AddComponent<PlayerController>();
        // At the fixed 0.02 s step, 50 frames holding RightArrow move the player 3 × 0.02 × 50 = 3
        // units in the tests.
        pc.speed = 3;
        pc.gm = gm;
        pc.flame = flame;
        gm.player = player;

        var cam = Make("Main Camera", 0, 0);
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<CameraMovement>().character = player;

        var goblet = Make("goblet", 0, 0, "Untagged", true);
        goblet.AddComponent<GobletBehaviour>();
        goblet.AddComponent<Collider2D>().isTrigger = true;

        var god = Make("Dionysus", -6, 0, "god");
        god.AddComponent<Collider2D>();
        god.AddComponent<Animator>();
        var db = god.AddComponent<DionysusBehaviour>();
        db.speed = 1;
        db.range = 15;
        db.player = player;
        db.gm = gm;
        db.goblet = goblet;
        db.launchPoint = Make("launchPoint", -6, 1);

        var nymph = Make("nymph", 8, 0, "enemy");
        nymph.AddComponent<Collider2D>().isTrigger = true;
        nymph.AddComponent<Animator>();
        var nb = nymph.AddComponent<NymphBehaviour>();
        nb.player = player;
        nb.self = nymph;

        Make("liquid_fire", 12, 0, "goodie").AddComponent<Collider2D>();

        var minotaur = Make("minotaur", 20, 0, "enemy");
        minotaur.AddComponent<Collider2D>();
        minotaur.AddComponent<Animator>();
        minotaur.AddComponent<SpriteRenderer>();
        var mb = minotaur.AddComponent<MinotaurBehaviour>();
        mb.player = player;
        mb.Target = Make("Target", 20, 0);

        Make("ground", 0, -1, "ground").AddComponent<Collider2D>();

        var edge = Make("edge", 40, 0);
        edge.AddComponent<Collider2D>();
        var es = edge.AddComponent<EdgeScript>();
        es.player = player;
        es.god = god;
        es.gm = gm;
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", bool prefab = false)
    {
        // The tag is set after the constructor has already put a non-prefab object into
        // Host.objects.
        var go = new GameObject(name, prefab) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
}
