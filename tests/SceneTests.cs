/*
 * Checks single scripts in a bare scene: arm chains spawned from pivot and fill templates, the
 * scrolling background, menu buttons, tutorial steps, a moving platform, the player's opening clip
 * and the hidden cursor. Spawned copies are told apart from their templates by the "(Clone)"
 * suffix that Instantiate adds, found through the shared tag. Chains are proved link by link by
 * following each SpringJoint2D's connectedBody back toward the shoulder or body.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Host {
    /// <summary>
    /// Templates share the tag, so the suffix filter keeps only copies. Tests index the result, so
    /// they assume it comes back in spawn order.
    /// </summary>
    static GameObject[] Clones(string tag) =>
        GameObject.FindGameObjectsWithTag(tag).Where(g => g.name.EndsWith("(Clone)")).ToArray();

    static (GameObject pivot, GameObject fill) ArmPrefabs() {
        var pivot = Make("Pivot", 0, 0, "Pivot");
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<SpringJoint2D>();
        var fill = Make("Fill", 0, 0, "Fill");
        fill.AddComponent<ArmFillScript>();
        // The 0.5 y scale reappears as a factor in the expected fill width.
        fill.transform.localScale = new Vector3(1, 0.5f, 1);
        return (pivot, fill);
    }

    static Rigidbody2D Spring(GameObject joined) => joined.GetComponent<SpringJoint2D>().connectedBody;

    [Fact]
    public void ArmChainsPivotsEvenlyFromShoulderToHandWithAFillMidwayAlongEachPair() {
        var (pivot, fill) = ArmPrefabs();
        var shoulder = Body("Shoulder");
        // The hand sits three units above the shoulder at the origin, making a vertical arm.
        var hand = Body("Hand", 0, 3);
        hand.AddComponent<SpringJoint2D>();
        var arm = shoulder.AddComponent<SpawnJointScript>();
        arm.hand = hand;
        arm.armPivot = pivot;
        arm.armRectangleFill = fill;
        Frames(2);
        var pivots = Clones("Pivot");
        // The four pivots are one unit apart, from y 0 on the shoulder itself up to y 3 on the
        // hand.
        Assert.Equal(new[] { 0f, 1, 2, 3 }, pivots.Select(p => p.transform.position.y));
        Assert.All(pivots, p => Assert.Same(shoulder.transform, p.transform.parent));
        // Springs point backward: the first pivot hangs on the shoulder, each later pivot on the
        // one before, and the hand on the last.
        Assert.Same(shoulder.GetComponent<Rigidbody2D>(), Spring(pivots[0]));
        for (int i = 1; i < 4; i++) Assert.Same(pivots[i - 1].GetComponent<Rigidbody2D>(), Spring(pivots[i]));
        Assert.Same(pivots[3].GetComponent<Rigidbody2D>(), Spring(hand));

        var fills = Clones("Fill").Select(f => f.GetComponent<ArmFillScript>()).ToArray();
        // The shoulder, four pivots and hand make six points and five neighbouring pairs, and each
        // pair needs a fill whose two parts are that pair in either order.
        var ends = new[] { shoulder }.Concat(pivots).Append(hand).ToArray();
        var pairs = fills.Select(f => new HashSet<GameObject> { f.armPartOne, f.armPartTwo });
        Assert.All(Enumerable.Range(0, 5), i => Assert.Contains(pairs, p => p.SetEquals(new[] { ends[i], ends[i + 1] })));
        // Each fill sits halfway between its two parts.
        Assert.All(fills, f => Assert.Equal((f.armPartOne.transform.position.y + f.armPartTwo.transform.position.y) / 2, f.transform.position.y, 3));
        var middle = fills.First(f => f.armPartOne == pivots[0]);
        // A vertical link is turned 90 degrees. Its expected x scale of 2 is written as 1 × 0.5 ×
        // 4, where 0.5 is the template's y scale.
        Assert.Equal(90, middle.transform.eulerAngles.z, 2);
        Assert.Equal(1 * 0.5f * 4, middle.transform.localScale.x, 3);
    }

    [Fact]
    public void TwoArmsAreChainedAlongXToTheRightAndLeftHands() {
        var (pivot, fill) = ArmPrefabs();
        var body = Body("Bot");
        // The hands sit three units to either side of the body, so the arms run along x.
        var right = Body("BotRhand", 3);
        var left = Body("BotLhand", -3);
        right.AddComponent<SpringJoint2D>();
        left.AddComponent<SpringJoint2D>();
        var arms = body.AddComponent<SpawnJoint>();
        arms.joint = pivot;
        arms.armRectangleFill = fill;
        arms.Rhand = right;
        arms.Lhand = left;
        Frames(1);
        var pivots = Clones("Pivot");
        foreach (var (hand, side, sign) in new[] { (right, 0, 1), (left, 1, -1) }) {
            // Copies alternate between right and left, so even indices form the right chain and
            // odd ones the left. The sign flips the expected x to 0, -1, -2, -3.
            var chain = pivots.Where((p, i) => i % 2 == side).ToArray();
            Assert.Equal(new[] { 0f, sign, 2 * sign, 3 * sign }, chain.Select(p => p.transform.position.x));
            Assert.Same(body.GetComponent<Rigidbody2D>(), Spring(chain[0]));
            for (int i = 1; i < 4; i++) Assert.Same(chain[i - 1].GetComponent<Rigidbody2D>(), Spring(chain[i]));
            Assert.Same(chain[3].GetComponent<Rigidbody2D>(), Spring(hand));
        }
        Assert.Equal(6, Clones("Fill").Length);
    }

    [Fact]
    public void BackgroundScrollsLeftSpeedingUpThenBrakingToAStop_TilePastTheEdgeIsReplaced() {
        Manager(true);
        var spawn = Make("Bckground1", 26.63f);
        var background = spawn.AddComponent<BackGroundScript>();
        background.backgroundImg = new List<GameObject> { Make("Tile", 0, 0, "Tile") };
        // Returns how far the newest tile moved in one frame, positive when it moves left.
        float Advance() {
            var tile = Clones("Tile").Last();
            float x = tile.transform.position.x;
            Frames(1);
            return x - tile.transform.position.x;
        }
        Frames(1);
        // After one frame there are two copies, one at x 0 and one at the spawner's 26.63, which
        // rounds to 27.
        Assert.Equal(new[] { 0f, 27 }, Clones("Tile").Select(t => Mathf.Round(t.transform.position.x)));
        // The first step is 1.4 units per second over 0.02 s.
        Assert.Equal(1.4f * 0.02f, Advance(), 4);
        Frames(200);
        // After about 200 more frames the speed has reached 21 units per second, and 300 frames
        // later it has braked to 0.
        Assert.Equal(21 * 0.02f, Advance(), 2);
        Frames(300);
        Assert.Equal(0, Advance());
        var front = Clones("Tile")[0];
        // A tile pushed to x -26.7 is destroyed next frame. Its replacement appears at the
        // spawner's x, so the count stays at two.
        front.transform.position = new Vector2(-26.7f, 0);
        Frames(1);
        Assert.False(front);
        Assert.Equal(2, Clones("Tile").Length);
        Assert.Equal(26.63f, Clones("Tile")[1].transform.position.x, 3);
    }

    [Fact]
    public void MenuButtonShowsItsPanelAndHidesTheOthers_LaunchLoadsTuto_QuitQuits() {
        var panels = new[] { "levels", "credits", "options" }.Select(n => Make(n).AddComponent<Renderer>()).ToArray();
        var buttons = new[] { "ButtonJouer", "ButtonCredit", "ButtonOptions", "ButtonQuitter", "LaunchGame" }
            .Select(n => Make(n).AddComponent<ButtonClick>().gameObject).ToArray();
        Frames(1);
        // Hovering without Fire1 held leaves every panel shown.
        buttons[1].SendMessage("OnMouseOver");
        Assert.All(panels, p => Assert.True(p.enabled));
        Input.SetButton("Fire1", true);
        // With Fire1 held, hovering button i shows only panel i: Jouer shows levels, Credit shows
        // credits and Options shows options.
        for (int i = 0; i < 3; i++) {
            buttons[i].SendMessage("OnMouseOver");
            Assert.Equal(Enumerable.Range(0, 3).Select(j => j == i), panels.Select(p => p.enabled));
        }
        // The last two buttons quit and load the Tuto scene.
        buttons[3].SendMessage("OnMouseOver");
        Assert.True(Application.quitAsked);
        buttons[4].SendMessage("OnMouseOver");
        Assert.Equal("Tuto", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialLinesTurnGreenStepByStepAndTheLastShowsAfterAllThree() {
        Manager(true);
        var left = Hand("PlayerLhand", "Fire1");
        var right = Hand("PlayerRhand", "Fire2");
        var textTuto = Make("TextTuto");
        var lines = Enumerable.Range(0, 5).Select(i => Make("Line" + i).AddComponent<Text>()).ToArray();
        foreach (var line in lines) line.transform.parent = textTuto.transform;
        lines[3].gameObject.SetActive(false);
        lines[4].gameObject.SetActive(false);
        Make("TutoManager").AddComponent<TutoManager>();
        var green = new Color(0, 128, 0);
        Input.SetButton("Fire1", true);
        // Fire1 alone leaves the first line uncoloured. It turns green only once Fire2 is also
        // down.
        Frames(1);
        Assert.NotEqual(green, lines[0].color);
        Input.SetButton("Fire2", true);
        Frames(1);
        Assert.Equal(green, lines[0].color);
        Input.SetButton("Fire1", false);
        Input.SetButton("Fire2", false);
        Frames(1);
        // The left hand gripping "barre" greens the second line, and then the right hand gripping
        // "handle" greens the third.
        Touch(left, Body("barre"));
        Frames(1);
        Assert.Equal(green, lines[1].color);
        Assert.NotEqual(green, lines[2].color);
        Touch(right, Body("handle"));
        Frames(1);
        Assert.Equal(green, lines[2].color);
        // The fourth line shows in the same frame the third turns green, and the fifth only one
        // frame later.
        Assert.True(lines[3].gameObject.activeSelf);
        Assert.False(lines[4].gameObject.activeSelf);
        Frames(1);
        Assert.True(lines[4].gameObject.activeSelf);
    }

    [Fact]
    public void PlatformSlidesAlongXBySinOfTimeTimesFrequency() {
        var platform = Body("Platform", 1, 2);
        platform.AddComponent<MovingElementScript>();
        Frames(10);
        // Expects x = 1 + 5·sin(5·Time.time), the start x plus a swing of five units, with y left
        // at its start of 2.
        Assert.Equal(1 + 5 * Mathf.Sin(Time.time * 5), platform.transform.position.x, 4);
        Assert.Equal(2, platform.transform.position.y);
    }

    [Fact]
    public void PlayerPlaysThinkingAnimAtStart() {
        Make("Player").AddComponent<Animator>();
        GameObject.Find("Player").AddComponent<PlayerScript>();
        Frames(1);
        // One frame is enough for the player's opening clip.
        Assert.Equal("ThinkingAnim", Played("Player"));
    }

    [Fact]
    public void PointerIsHiddenAtStart() {
        Make("Config").AddComponent<ConfigScript>();
        Frames(1);
        // One frame is enough for the config script to hide the cursor.
        Assert.False(Cursor.visible);
    }
}
