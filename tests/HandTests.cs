/*
 * Checks the hand scripts through Host's helpers, which set objects up by name, step frames and
 * send contacts. MouseScript is judged by the force on the hand's Rigidbody2D, which Engine.Frame
 * clears every frame, so each assertion sees one frame's force. CatchScript and BotGrabScript are
 * judged by the FixedJoint2D components they add or remove, and GrabbableItemScript by
 * isBeingGrabbed, isBroken and its HingeJoint2D.
 */
using UnityEngine;
using Xunit;

public class HandTests : Host {
    [Fact]
    public void HeldButtonPushesTheHandWith600TimesTheAxesAndNoMoreOnADiagonal() {
        var body = Body("PlayerRhand").GetComponent<Rigidbody2D>();
        body.gameObject.AddComponent<MouseScript>();
        Input.SetAxis("Horizontal", 1);
        Frames(1);
        Assert.Equal(0, body.totalForce.x);
        Input.SetButton("Fire1", true);
        Frames(1);
        // Axis 1 with the button up gives 0, and with Fire1 held it gives 600.
        Assert.Equal(600, body.totalForce.x);
        Input.SetAxis("Vertical", -1);
        Frames(1);
        // With both axes at full, the push stays 600 long rather than 600 × √2 ≈ 849, and it
        // points down and to the right.
        Assert.Equal(600, body.totalForce.magnitude, 2);
        Assert.True(body.totalForce.y < 0);
    }

    [Fact]
    public void LatencyDelaysThePushAndTheGripByThatManySteps() {
        // With LATENCY 2, the force after the third frame is +600 from the first frame's
        // Horizontal 1, not the second frame's -1, and the open sprite appears only then.
        Constants.LATENCY = 2;
        Manager(true);
        var grip = Hand("PlayerRhand");
        var body = grip.GetComponent<Rigidbody2D>();
        grip.gameObject.AddComponent<MouseScript>();
        var sprite = grip.GetComponent<SpriteRenderer>();
        Input.SetButton("Fire1", true);
        Input.SetAxis("Horizontal", 1);
        Frames(1);
        Input.SetAxis("Horizontal", -1);
        Frames(1);
        Assert.Equal(0, body.totalForce.x);
        Assert.Null(sprite.sprite);
        Frames(1);
        Assert.Equal(600, body.totalForce.x);
        Assert.Same(grip.hand, sprite.sprite);
    }

    [Fact]
    public void ReleasedButtonClosesTheHandOnWhatItTouches_HeldButtonOpensAndLetsGo() {
        Manager(true);
        var grip = Hand("PlayerRhand");
        var handle = Grabbable("Handle");
        var sprite = grip.GetComponent<SpriteRenderer>();
        Input.SetButton("Fire1", true);
        Frames(1);
        Assert.Same(grip.hand, sprite.sprite);
        Touch(grip, handle.gameObject);
        // A touch while the button is held joins nothing, and after release the same touch adds
        // one FixedJoint2D to the handle's body.
        Assert.Empty(grip.GetComponents<FixedJoint2D>());
        Input.SetButton("Fire1", false);
        Frames(1);
        Assert.Same(grip.closedHand, sprite.sprite);
        Touch(grip, handle.gameObject);
        Assert.Same(handle.GetComponent<Rigidbody2D>(), Assert.Single(grip.GetComponents<FixedJoint2D>()).connectedBody);
        Assert.True(handle.isBeingGrabbed);
        Assert.True(grip.isGrabbingSomething());
        Input.SetButton("Fire1", true);
        Frames(1);
        // Holding the button again removes that joint within one frame.
        Assert.Empty(grip.GetComponents<FixedJoint2D>());
        Assert.False(grip.isGrabbingSomething());
    }

    [Fact]
    public void HandJoinsNoHandNorBrokenItem_OnlyAGrabbableCounts_BarAndHandleSetTutorialFlags() {
        Manager(true);
        var grip = Hand("PlayerRhand");
        var broken = Grabbable("Broken");
        broken.isBroken = true;
        Frames(1);
        Touch(grip, Hand("PlayerLhand").gameObject);
        Touch(grip, broken.gameObject);
        Assert.Empty(grip.GetComponents<FixedJoint2D>());
        Touch(grip, Body("barre"));
        Assert.Single(grip.GetComponents<FixedJoint2D>());
        // The bar joins the hand but does not count as grabbing.
        Assert.False(grip.isGrabbingSomething());
        Assert.True(grip.attachedBarre);
        Assert.False(grip.attachedPoigne);
        Touch(grip, Body("handle"));
        Assert.True(grip.attachedPoigne);
    }

    [Fact]
    public void HandLetsGoPast4UnitsFromItsShoulder() {
        Manager(true);
        var grip = Hand("PlayerRhand");
        Frames(1);
        Touch(grip, Grabbable("Handle").gameObject);
        grip.transform.position = new Vector2(4, 0);
        Frames(1);
        // At exactly 4 units the hand still holds, and at 4.1 it lets go.
        Assert.True(grip.isGrabbingSomething());
        grip.transform.position = new Vector2(4.1f, 0);
        Frames(1);
        Assert.False(grip.isGrabbingSomething());
    }

    [Fact]
    public void ItemBreaksAfterBeingHeldItsTime_HingeOff_GrabbersJointsToItGone() {
        Manager(true);
        var grip = Hand("PlayerRhand");
        var handle = Grabbable("Handle");
        handle.timeBeforeBreak = 1;
        var hinge = handle.GetComponent<HingeJoint2D>();
        Frames(1);
        Touch(grip, Body("Pole"));
        Touch(grip, handle.gameObject);
        // With timeBeforeBreak 1, the item is still whole 45 frames after the touch and broken 55
        // frames after it. Only the hand's joint to it goes, and the joint to Pole stays.
        Frames(45);
        Assert.False(handle.isBroken);
        Assert.True(hinge.enabled);
        Frames(10);
        Assert.True(handle.isBroken);
        Assert.False(hinge.enabled);
        Assert.Equal("Pole", Assert.Single(grip.GetComponents<FixedJoint2D>()).connectedBody.name);
    }

    [Fact]
    public void BotHandIsPushedToTheNearestUnbrokenGrabbableJoinsItAndLetsGoPast3Units() {
        Manager(true);
        var hand = Body("BotRhand");
        hand.tag = "Hand";
        var body = hand.GetComponent<Rigidbody2D>();
        var bot = hand.AddComponent<BotGrabScript>();
        bot.shoulder = Make("Bot");
        var broken = Grabbable("Broken", 1, 0);
        broken.isBroken = true;
        Grabbable("Far", 0, 2.5f);
        var nearest = Grabbable("Nearest", 0, -2);
        Frames(1);
        Assert.Equal(0, body.totalForce.x, 3);
        // Broken at (1, 0) and Far at (0, 2.5) are passed over for Nearest at (0, -2), so the push
        // is 400 straight down.
        Assert.Equal(-400, body.totalForce.y, 3);
        Touch(bot, broken.gameObject);
        Touch(bot, Hand("PlayerRhand").gameObject);
        Assert.Empty(hand.GetComponents<FixedJoint2D>());
        Touch(bot, nearest.gameObject);
        Assert.Single(hand.GetComponents<FixedJoint2D>());
        Assert.True(nearest.isBeingGrabbed);
        hand.transform.position = new Vector2(0, -3.1f);
        // Moving the hand to (0, -3.1), past 3 units, drops the joint.
        Frames(1);
        Assert.Empty(hand.GetComponents<FixedJoint2D>());
    }
}
