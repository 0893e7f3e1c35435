// Plays Unity's part for the scripts in src/: builds the scenes in code as the editor would lay them out, turns each
// typed line into input and one frame, and prints what the screen would show.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// Application.Quit raises quitting, which ends the loop below before the next line is read.
bool quit = false;
Application.quitting += () => quit = true;
Console.WriteLine(Host.Usage);
Host.Start();
Console.WriteLine(Host.Status());
// The status prints after every line, unreadable ones included.
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    Host.Do(line);
    Console.WriteLine(Host.Status());
}

public static class Host
{
    public const string Usage = "Each line is one frame: press Move X | press Jump, Sprint or Pickup | release NAME | wait N"
        + " | ChangeCeneToIndex N | ChangeCeneToName NAME | RestartLevel | NextLevel | ExitGame | Resume";

    /// <summary>
    /// One asset for the whole run: each scene's Player gets this instance, and Do presses its
    /// actions by name, so an action missing from the file makes the indexer throw.
    /// </summary>
    public static readonly InputActionAsset controls =
        InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Controls.inputactions")));

    /// <summary>
    /// Each level's Build sets these anew; Status reads them only when a Player exists, which
    /// Victory lacks.
    /// </summary>
    public static GameObject pauseMenu, gameOverMenu;

    /// <summary>
    /// Build places pickup i at x = 4 + 3i, so at 4, 7, 10 and 13.
    /// </summary>
    private static readonly string[] pickups = { "gulerot", "bowl", "sopp", "Nextlevel" };

    /// <summary>
    /// Loads Level1, the first scene in the build, and runs its first frame, in which Movment subscribes to the keys.
    /// </summary>
    public static void Start()
    {
        Engine.scenes = new[] { "Level1", "Level2", "Victory" };
        Engine.buildScene = Build;
        // LoadScene only records index 0; the Step after it runs a frame of whatever scene is live
        // and ends by building and waking Level1.
        SceneManager.LoadScene(0);
        Engine.Step();
        // The second Step is Level1's first frame, where each script's Start runs before its first
        // FixedUpdate.
        Engine.Step();
    }

    /// <summary>
    /// A key or a menu button, then one frame; "wait N" runs N frames.
    /// </summary>
    public static void Do(string line)
    {
        // Looked up on each call since a load replaces these objects; Victory's Canvas has no
        // PauseMenu, so menu is null there and Resume falls to the default case.
        var ceneManager = GameObject.Find("EventSystem").GetComponent<CeneManager>();
        var menu = GameObject.Find("Canvas").GetComponent<PauseMenu>();
        int frames = 1;
        // Empty entries are dropped, so "press  Move  0.5" presses Move with (0.5, 0).
        switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            case ["press", "Move", var x] when float.TryParse(x, out float value):
                controls["Move"].Press(new Vector2(value, 0));
                break;
            case ["press", "Jump" or "Sprint" or "Pickup"] words:
                controls[words[1]].Press(1f);
                break;
            case ["release", "Move" or "Jump" or "Sprint" or "Pickup"] words:
                controls[words[1]].Release();
                break;
            // A failed parse leaves frames at 0, but the case then fails and the default returns
            // first; an N of 0 or less runs no frame.
            case ["wait", var n] when int.TryParse(n, out frames):
                break;
            case ["ChangeCeneToIndex", var n] when int.TryParse(n, out int index):
                ceneManager.ChangeCeneToIndex(index);
                break;
            case ["ChangeCeneToName", var name]:
                ceneManager.ChangeCeneToName(name);
                break;
            case ["RestartLevel"]:
                ceneManager.RestartLevel();
                break;
            case ["NextLevel"]:
                ceneManager.NextLevel();
                break;
            case ["ExitGame"]:
                ceneManager.ExitGame();
                break;
            case ["Resume"] when menu:
                menu.Resume();
                break;
            default:
                // No frame runs for a mistyped line.
                Console.WriteLine($"Cannot read \"{line}\". {Usage}");
                return;
        }

        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    public static string Status()
    {
        var player = GameObject.Find("Player");
        // Ground0 is created before Ground1, so this is the ground carrying RothsOfDeth.
        var ground = GameObject.FindGameObjectsWithTag("CollorChange").FirstOrDefault();
        // Victory has no Timer object, so ?. leaves the timer blank.
        string status = $"[{SceneManager.GetActiveScene().name}] timer {GameObject.Find("Timer")?.GetComponent<TextMeshProUGUI>().text}";
        if (player)
        {
            Vector3 at = player.transform.position;
            Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;
            // Facing follows the sign of localScale.x.
            status += $" | player at ({at.x:0.00}, {at.y:0.00}) velocity ({velocity.x:0.00}, {velocity.y:0.00})"
                + $" facing {(player.transform.localScale.x > 0 ? "right" : "left")}"
                + $" | pickups {string.Join(" ", pickups.Where(n => GameObject.Find(n)))}"
                + $" | character {GameObject.Find("Sprite").GetComponent<Animator>().runtimeAnimatorController?.name}"
                + $" | ground {ground.GetComponent<SpriteRenderer>().sprite?.name} deadly {ground.GetComponent<PolygonCollider2D>().isTrigger}"
                + $" | pause menu {pauseMenu.activeSelf} game over {gameOverMenu.activeSelf}";
        }
        return status + $" | timeScale {Time.timeScale}";
    }

    /// <summary>
    /// The scenes as the editor lays them out: a safe platform under the player, the corruptible ground to its right
    /// with the pickups along it, and a kill zone below.
    /// </summary>
    private static void Build(string scene)
    {
        // Every scene gets these two, so Do always finds them; Victory stops here.
        var canvas = new GameObject("Canvas");
        var eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<CeneManager>();
        if (scene == "Victory")
            return;

        new GameObject("Timer").AddComponent<TextMeshProUGUI>();
        // Minutes of countdown: 3 for Level1, 2 otherwise.
        Serialize(canvas.AddComponent<Timer>(), "timerMinut", scene == "Level1" ? 3 : 2);
        var menus = canvas.AddComponent<PauseMenu>();
        Serialize(menus, "pauseMenu", pauseMenu = new GameObject("PauseMenu"));
        Serialize(menus, "gameOverMenu", gameOverMenu = new GameObject("GameOverMenu"));
        // No script runs during a build, since Engine.Wake waits until loading ends.
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        eventSystem.AddComponent<ItemList>();
        eventSystem.AddComponent<ItemListingScript>();

        var player = new GameObject("Player") { tag = "Player" };
        var movment = player.AddComponent<Movment>();
        Serialize(movment, "speed", 3f);
        Serialize(movment, "jumpingPower", 5f);
        // Nothing here adds a CapsuleCollider2D or PlayerInput, so these lookups rely on adding
        // Movment to have put them on the player.
        var body = player.GetComponent<CapsuleCollider2D>();
        // The box spans y 0 to 1 above the player's origin, so at (0, 0) its bottom rests on
        // SafePlatform's top at y = 0.
        body.offset = new Vector2(0, 0.5f);
        body.size = new Vector2(0.5f, 1);
        player.GetComponent<PlayerInput>().actions = controls;
        player.AddComponent<Interactions>();
        player.AddComponent<CharacterAnimation>();
        var sprite = new GameObject("Sprite");
        sprite.AddComponent<Animator>();
        var animation = player.AddComponent<AnimationHandeler>();
        Serialize(animation, "characterSprieGO", sprite);
        for (int i = 0; i < 4; i++)
            Serialize(animation, "corupt" + i, new RuntimeAnimatorController { name = "corupt" + i });

        // The ground runs unbroken with its top at y = 0: SafePlatform covers x −5 to 1, Ground0 1
        // to 11, Ground1 11 to 21.
        Box("SafePlatform", -2, -0.5f, 6, 1, "Ground");
        for (int i = 0; i < 2; i++)
        {
            var ground = Box("Ground" + i, 6 + 10 * i, -0.5f, 10, 1, "Ground");
            ground.tag = "CollorChange";
            ground.AddComponent<SpriteRenderer>();
            ground.AddComponent<OutOfBounds>();
            // Only Ground0 carries RothsOfDeth, given four sprites coruption0 to coruption3.
            if (i == 0)
                Serialize(ground.AddComponent<RothsOfDeth>(), "coruptions", Enumerable.Range(0, 4).Select(n => new Sprite { name = "coruption" + n }).ToArray());
        }
        // A trigger spanning x −50 to 50 and y −11 to −9.
        Box("KillZone", 0, -10, 100, 2, "Default", true).AddComponent<OutOfBounds>();
        // Each pickup is a 0.5 square trigger on the Pickup layer, centred at y = 0.5 so it rests
        // on the ground.
        for (int i = 0; i < pickups.Length; i++)
            Box(pickups[i], 4 + 3 * i, 0.5f, 0.5f, 0.5f, "Pickup", true);
    }

    private static GameObject Box(string name, float x, float y, float width, float height, string layer, bool trigger = false)
    {
        // NameToLayer registers a name it has not seen, so layer indices follow the order of first
        // use.
        var box = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<PolygonCollider2D>();
        // Size is the full width and height, centred on the position, since every collider is
        // treated as a box.
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Stands for Unity's serializer: sets a field as the scene file would.
    /// </summary>
    private static void Serialize(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
