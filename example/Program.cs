// The host's part, played as Unity would: builds the scenes "Menu", "Tuto" and "Subway" as plain
// GameObjects each time a script loads one, steps the engine's stand-in at 50 frames a second with
// scripted input and contacts, and prints what the scripts change that a player would see or hear.
// Art and sound are blank placeholders; it holds no game logic.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every scene is rebuilt from nothing in Build, because LoadScene destroys every object before it
/// raises sceneLoaded. The static fields below belong to the scene that is built now.
/// </summary>
static class Program {
    const float Step = 0.02f;
    /// <summary>
    /// Holds the last value seen for each watched label. The first value of a label is stored
    /// without printing, and Build clears this on each load, so a new scene's starting state never
    /// prints as a change.
    /// </summary>
    static readonly Dictionary<string, string> seen = new Dictionary<string, string>();
    /// <summary>
    /// Holds all watchers of the current scene and is called after every frame. Build resets it to
    /// the pointer watcher alone before the scene builders add theirs, so watchers of a destroyed
    /// scene stop running.
    /// </summary>
    static Action watch;
    /// <summary>
    /// An inactive holder for templates. Children made by Prefab are inactive only through it, so
    /// Find and Engine.Frame skip them. Instantiate copies their own activeSelf, which stays true,
    /// and leaves the copy unparented, so the copies run.
    /// </summary>
    static GameObject prefabs;
    /// <summary>
    /// One open and one closed sprite are shared by every hand, and the sprite watchers print them
    /// by these names.
    /// </summary>
    static readonly Sprite openHand = new Sprite { name = "hand" }, closedHand = new Sprite { name = "closedHand" };

    static void Main() {
        // This is subscribed before the first load, so the menu is built through it too. Any later
        // LoadScene, including one a script calls during a frame, rebuilds the scene through the
        // same handler.
        SceneManager.sceneLoaded += scene => Build(scene.name);
        SceneManager.LoadScene("Menu");
        // One frame runs first, so each menu script's Start has run before the hovers send it
        // messages.
        Run(Step);
        // Fire1 stays held through both hovers and into the tutorial, where it is let go together
        // with Fire2.
        Input.SetButton("Fire1", true);
        Over("ButtonJouer");
        Over("LaunchGame");

        // Tuto: both buttons pressed while pushing right, then released, closing the hands on bar and handle.
        Input.SetButton("Fire2", true);
        Input.SetAxis("Horizontal", 1);
        Run(0.1f);
        Input.SetButton("Fire1", false);
        Input.SetButton("Fire2", false);
        Input.SetAxis("Horizontal", 0);
        // The buttons are released before the touches because the tests show that a hand joins
        // what it touches only while its button is up.
        Run(0.1f);
        Touch("PlayerLhand", "barre");
        Touch("PlayerRhand", "handle");
        Run(0.1f);
        // This is called directly, outside any frame, so whatever it changes is first watched
        // after the next Run.
        GameObject.Find("GameManager").GetComponent<GameManager>().changeScene();

        // Subway: the bot holds a handle until it breaks; the right hand moves up and closes on another.
        Run(Step);
        // BotRhand and Handle1 both sit at x 8.
        Touch("BotRhand", "Handle1");
        // Seven seconds is 350 frames of Step.
        Run(7);
        Input.SetButton("Fire2", true);
        Input.SetAxis("Vertical", 1);
        Run(0.1f);
        Input.SetButton("Fire2", false);
        Input.SetAxis("Vertical", 0);
        Run(0.1f);
        // Handle2 at (3, 1) is straight above the right hand's starting point (3, 0).
        Touch("PlayerRhand", "Handle2");
        Run(3);
        // PressKey queues return, and the next frame's BeginFrame makes GetKeyDown true for that
        // frame only, so one Run(Step) is enough.
        Input.PressKey("return");
        Run(Step);
    }

    static void Run(float seconds) {
        // The frame count is seconds / Step rounded, not truncated, so 0.1f / 0.02f still gives 5
        // frames if the float quotient lands just under 5. Zero or negative seconds runs no frame.
        for (int i = 0; i < Math.Round(seconds / Step); i++) {
            Engine.Frame(Step);
            // Watchers run only after each whole frame, so a value that changes and changes back
            // within one frame is never printed.
            watch();
        }
    }

    static void Over(string button) {
        // SendMessage reaches every MonoBehaviour of the first active object with that name,
        // whether or not its Start has run. A name with no active object makes Find return null,
        // and this line then throws.
        GameObject.Find(button).SendMessage("OnMouseOver");
        Run(Step);
    }

    static void Touch(string hand, string other) {
        var body = GameObject.Find(other);
        // This is not a physics contact, so the hand need not be near the body. The contact point
        // is the body's own position, and the Collision2D carries that body's Rigidbody2D, which
        // is null if it has none.
        GameObject.Find(hand).SendMessage("OnCollisionEnter2D", new Collision2D(body, body.transform.position));
    }

    static void Watch(string what, string value) {
        // The first call for a label fails TryGetValue and only stores the value. Values are
        // compared as strings, so two forces that print alike to two decimals count as unchanged.
        if (seen.TryGetValue(what, out var before) && before != value) Console.WriteLine($"{what}: {value}");
        seen[what] = value;
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged") {
        var made = new GameObject(name) { tag = tag };
        // The Vector2 converts to a Vector3 with z 0, so every object made here lies at z 0.
        made.transform.position = new Vector2(x, y);
        return made;
    }

    static GameObject Prefab(string name) {
        var prefab = Make(name);
        prefab.transform.parent = prefabs.transform;
        return prefab;
    }

    /// <summary>
    /// The order matters: seen is cleared and watch reset before the builders add watchers, and the
    /// final watch() records every starting value, so the scene as built prints nothing. Any other
    /// scene name gets only the Prefabs holder and the pointer watcher.
    /// </summary>
    static void Build(string scene) {
        Console.WriteLine($"scene loaded: {scene}");
        seen.Clear();
        watch = () => Watch("pointer", Cursor.visible ? "shown" : "hidden");
        prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        if (scene == "Menu") Menu();
        if (scene == "Tuto") Tuto();
        if (scene == "Subway") Subway();
        watch();
    }

    static void Menu() {
        Make("Config").AddComponent<ConfigScript>();
        foreach (var name in new[] { "levels", "credits", "options" }) {
            var panel = Make(name).AddComponent<Renderer>();
            panel.enabled = false;
            // Panels start disabled, so each is watched from hidden. The foreach variable is a new
            // one on each pass, so every watcher keeps its own panel name.
            watch += () => Watch($"{name} panel", panel.enabled ? "shown" : "hidden");
        }
        foreach (var name in new[] { "ButtonJouer", "ButtonCredit", "ButtonOptions", "LaunchGame", "ButtonQuitter" })
            Make(name).AddComponent<ButtonClick>();
    }

    static void Tuto() {
        // isTuto is set right after AddComponent, before any frame runs Start.
        Make("GameManager").AddComponent<GameManager>().isTuto = true;
        // Each hand sits 2 units outward from its shoulder: the left one at -3 with its shoulder
        // at -1 on Fire1, and the right one at 3 with its shoulder at 1 on Fire2.
        Hand("PlayerLhand", "Fire1", Make("ShoulderL", -1), -3);
        Hand("PlayerRhand", "Fire2", Make("ShoulderR", 1), 3);
        var textTuto = Make("TextTuto");
        for (int i = 0; i < 5; i++) {
            var line = Make("Line" + i);
            line.transform.parent = textTuto.transform;
            // Line0 to Line2 start active and Line3 and Line4 inactive. line and text are declared
            // inside the loop, so each watcher reads its own pair.
            line.SetActive(i < 3);
            var text = line.AddComponent<Text>();
            watch += () => Watch($"tutorial {line.name}", !line.activeSelf ? "hidden" : text.color.g > 1 ? "green" : "shown");
        }
        Make("TutoManager").AddComponent<TutoManager>();
        // barre and handle stay Untagged. The tests show a hand still joins either one and sets
        // attachedBarre or attachedPoigne, without counting as grabbing.
        Make("barre", -3, 2).AddComponent<Rigidbody2D>();
        Make("handle", 3, 2).AddComponent<Rigidbody2D>();
    }

    static void Subway() {
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.nextLevel = "Level2";
        manager.lightOffLevel = manager.trainPassingLevel = manager.montagnesRusses = true;
        var camera = manager.camera = Make("Main Camera").AddComponent<Camera>();
        // The tilt is y rounded to 10 degrees and moved into -180 to 180. For y = 350, (350 + 180)
        // % 360 is 170, / 10 rounds to 17, and 170 - 180 gives -10.
        watch += () => Watch("camera", $"tilt {Math.Round((camera.transform.eulerAngles.y + 180) % 360 / 10) * 10 - 180}, size {Mathf.Round(camera.orthographicSize)}");
        var timer = Make("TextTimer").AddComponent<Text>();
        var lightOff = Make("LightOff");
        var train = Make("TrainPassing", 20);
        watch += () => Watch("timer", timer.text);
        watch += () => Watch("blackout", lightOff.activeSelf ? "on" : "off");
        // The train waits at x 20 and reads as passing once its x drops below 20.
        watch += () => Watch("train", train.transform.position.x < 20 ? "passing" : "waiting");
        foreach (var name in new[] { "Player", "Win", "Perdu" }) {
            var animator = Make(name).AddComponent<Animator>();
            // lastPlayed is null until Play is called, so each animator's first state prints as a
            // change from null.
            watch += () => Watch($"{name} animation", animator.lastPlayed);
        }
        // Find returns the first active object of that name, which is the Player made just above.
        GameObject.Find("Player").AddComponent<PlayerScript>();

        // The arm pieces are inactive templates under Prefabs, shared by both player arms and the
        // bot.
        var pivot = Prefab("ArmPivot");
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<SpringJoint2D>();
        var fill = Prefab("ArmFill");
        fill.AddComponent<ArmFillScript>();
        // The right shoulder sits at x 1 with its hand at 3 on Fire2, and the left at -1 with its
        // hand at -3 on Fire1, matching Tuto.
        foreach (var (side, x) in new[] { ("R", 1), ("L", -1) }) {
            var shoulder = Make("Shoulder" + side, x);
            shoulder.AddComponent<Rigidbody2D>();
            var arm = shoulder.AddComponent<SpawnJointScript>();
            // Hand returns the CatchScript, whose gameObject is the hand object that the arm is
            // given.
            arm.hand = Hand("Player" + side + "hand", side == "R" ? "Fire2" : "Fire1", shoulder, 3 * x).gameObject;
            arm.armPivot = pivot;
            arm.armRectangleFill = fill;
        }

        // Handle1 at (8, 1) sits above the bot's right hand, and Handle2 at (3, 1) sits above the
        // player's right hand.
        foreach (var (name, x) in new[] { ("Handle1", 8), ("Handle2", 3) }) {
            var handle = Make(name, x, 1, "Grabbable");
            handle.AddComponent<Rigidbody2D>();
            handle.AddComponent<HingeJoint2D>();
            var item = handle.AddComponent<GrabbableItemScript>();
            // isBroken is checked first, so a broken item reads broken even while isBeingGrabbed
            // is still set.
            watch += () => Watch(name, item.isBroken ? "broken" : item.isBeingGrabbed ? "held" : "free");
        }

        var bot = Make("Bot", 6);
        bot.AddComponent<Rigidbody2D>();
        var botArms = bot.AddComponent<SpawnJoint>();
        botArms.joint = pivot;
        botArms.armRectangleFill = fill;
        // The right hand at 8 and the left at 4 are 2 units either side of the bot at 6.
        botArms.Rhand = BotHand("BotRhand", 8, bot);
        botArms.Lhand = BotHand("BotLhand", 4, bot);

        var platform = Make("Platform", 0, -3);
        platform.AddComponent<Rigidbody2D>();
        platform.AddComponent<MovingElementScript>();

        var tiles = new List<GameObject> { Prefab("TileA"), Prefab("TileB") };
        var background = Make("Bckground1", 26.63f).AddComponent<BackGroundScript>();
        background.backgroundImg = tiles;
        background.cam = camera;

        var sounds = Make("SoundManager");
        var source = sounds.AddComponent<AudioSource>();
        var announcer = sounds.AddComponent<SoundManager>();
        // Each clip is a new object named for its station. The assignments inside the list put the
        // same clip both in gares and in its own field, in this order.
        AudioClip Clip(string name) => new AudioClip { name = name };
        announcer.gares = new List<AudioClip> {
            (announcer.bastille = Clip("bastille")), (announcer.chatelet = Clip("chatelet")), (announcer.laumiere = Clip("laumiere")),
            (announcer.reuilly = Clip("reuilly")), (announcer.stlazare = Clip("stlazare")), (announcer.terminus = Clip("terminus")) };
        announcer.attention = Clip("attention");
        announcer.malaise = Clip("malaise");
        announcer.signal = Clip("signal");
        int heard = 0;
        // heard counts the clips already printed, so each PlayOneShot prints once and in order,
        // after the frame that played it. The counter lives only as long as this scene's watch.
        watch += () => { for (; heard < source.played.Count; heard++) Console.WriteLine($"sound: {source.played[heard].name}"); };
    }

    /// <summary>A hand at the end of an arm: a body that springs to the arm's last pivot.</summary>
    static GameObject ArmEnd(string name, float x) {
        var hand = Make(name, x, 0, "Hand");
        hand.AddComponent<Rigidbody2D>();
        hand.AddComponent<SpringJoint2D>();
        return hand;
    }

    static CatchScript Hand(string name, string key, GameObject shoulder, float x) {
        var hand = ArmEnd(name, x);
        var sprite = hand.AddComponent<SpriteRenderer>();
        // CatchScript and MouseScript get the same key, so one button drives both the grip and the
        // push of a hand.
        var grip = hand.AddComponent<CatchScript>();
        grip.key = key;
        grip.shoulder = shoulder;
        grip.hand = openHand;
        grip.closedHand = closedHand;
        hand.AddComponent<MouseScript>().key = key;
        var body = hand.GetComponent<Rigidbody2D>();
        // A hand with no sprite yet prints an empty value.
        watch += () => Watch($"{name} sprite", sprite.sprite?.name);
        // Engine.Frame zeroes totalForce before the scripts run, so this shows only the force of
        // the last frame.
        watch += () => Watch($"{name} push", body.totalForce.ToString());
        return grip;
    }

    static GameObject BotHand(string name, float x, GameObject bot) {
        var hand = ArmEnd(name, x);
        // Bot hands get no key and no sprite, and their BotGrabScript is given the bot body as the
        // shoulder.
        hand.AddComponent<BotGrabScript>().shoulder = bot;
        return hand;
    }
}
