/*
 * Gives each test a fresh world and short builders for the objects the scripts under test look
 * for. xUnit makes a new instance for every test, so the constructor runs before each one and
 * resets the Engine, reloads the scene and sets the latency constant. The assembly attribute stops
 * tests from running at the same time on that shared static state. Builders create GameObjects by
 * name and tag, add the components a script reads, and return the script. Frames advances time,
 * and Touch fakes a collision.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host for a test: an empty scene "Subway", then the few objects a scene would hold.</summary>
public abstract class Host {
    protected Host() {
        Engine.Reset();
        SceneManager.LoadScene("Subway");
        Constants.LATENCY = 0;
    }

    /// <summary>
    /// Each call advances by deltaTime. At the default of 0.02 s, 50 frames make one second, which
    /// is how the tests turn seconds into frame counts.
    /// </summary>
    protected static void Frames(int count, float deltaTime = 0.02f) {
        for (int i = 0; i < count; i++) Engine.Frame(deltaTime);
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged") {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector2(x, y);
        return made;
    }

    /// <summary>
    /// SendMessage calls OnCollisionEnter2D on every script on the hand's object as if it had hit
    /// other, with the contact point at other's position, and no physics step runs.
    /// </summary>
    protected static void Touch(Component hand, GameObject other) =>
        hand.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other, other.transform.position));

    protected static GameManager Manager(bool isTuto) {
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.isTuto = isTuto;
        return manager;
    }

    /// <summary>A level's GameManager with the objects it finds by name, and the Player.</summary>
    protected static GameManager Level(float timeLeft) {
        var manager = Manager(false);
        manager.TimeLeft = timeLeft;
        manager.nextLevel = "Level2";
        manager.camera = Make("Camera").AddComponent<Camera>();
        // Level scripts find these objects by name, so the names here must match theirs exactly.
        Make("TextTimer").AddComponent<Text>();
        Make("LightOff");
        Make("TrainPassing");
        foreach (var name in new[] { "Player", "Win", "Perdu" }) Make(name).AddComponent<Animator>();
        return manager;
    }

    /// <summary>
    /// Tests read null here as nothing played yet.
    /// </summary>
    protected static string Played(string name) => GameObject.Find(name).GetComponent<Animator>().lastPlayed;

    /// <summary>A player hand 2 units right of its shoulder, closed while its button is up.</summary>
    protected static CatchScript Hand(string name, string key = "Fire1") {
        // The Hand tag and an x of 2 put the hand two units right of the shoulder object, which
        // sits at the origin.
        var hand = Make(name, 2, 0, "Hand");
        hand.AddComponent<SpriteRenderer>();
        hand.AddComponent<Rigidbody2D>();
        var grip = hand.AddComponent<CatchScript>();
        grip.key = key;
        grip.hand = new Sprite();
        grip.closedHand = new Sprite();
        grip.shoulder = Make(name + "Shoulder");
        return grip;
    }

    protected static GrabbableItemScript Grabbable(string name, float x = 0, float y = 0) {
        var item = Make(name, x, y, "Grabbable");
        item.AddComponent<Rigidbody2D>();
        item.AddComponent<HingeJoint2D>();
        return item.AddComponent<GrabbableItemScript>();
    }

    protected static GameObject Body(string name, float x = 0, float y = 0) {
        var body = Make(name, x, y);
        body.AddComponent<Rigidbody2D>();
        return body;
    }
}
