/*
 * Drives whole levels frame by frame at 0.02 s and checks what a player would see and hear: the
 * timer text, win and loss animations, scene changes on keys, gravity, events and announcements.
 * Each test builds a level with Level, adds hands and items, steps frames, and then reads the
 * results from Animator.lastPlayed, the active scene name and AudioSource.played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Host {
    [Fact]
    public void ClockShowsRoundedTimeAndLevelIsWonWhenAHandHoldsAGrabbableAtZero() {
        Level(1);
        var hand = Hand("PlayerRhand");
        Hand("PlayerLhand");
        var timer = GameObject.Find("TextTimer").GetComponent<Text>();
        // After one frame 0.98 s remain, which is shown as 1.
        Frames(1);
        Assert.Equal("1", timer.text);
        Touch(hand, Grabbable("Handle").gameObject);
        // 31 frames are 0.62 s, leaving 0.38 s, which rounds to 0 while the win has not yet
        // played.
        Frames(30);
        Assert.Equal("0", timer.text);
        Assert.Null(Played("Win"));
        // At 61 frames (1.22 s) time has run out with the Handle held, so the Win object has
        // played and the player no death clip.
        Frames(30);
        Assert.Equal("YouLose", Played("Win"));
        Assert.Null(Played("Player"));
        // Return then loads the scene named in nextLevel.
        Input.PressKey("return");
        Frames(1);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelIsLostWithoutAGrabbableHeld_PerduAfterTwoSeconds_ReturnReloads() {
        var manager = Level(1);
        var hand = Hand("PlayerRhand");
        Hand("PlayerLhand");
        Frames(1);
        // Gripping a plain body still makes exactly one FixedJoint2D, but it is not a Grabbable,
        // so the level counts as lost.
        Touch(hand, Body("Pole"));
        Assert.Single(hand.GetComponents<FixedJoint2D>());
        // By 56 frames (1.12 s) time has passed zero and the player plays its death clip.
        Frames(55);
        Assert.Equal("DeathAnim2", Played("Player"));
        Assert.Null(Played("Win"));
        // Time ran out at frame 50. Perdu is silent at frame 146 (2.92 s) and has played by frame
        // 156 (3.12 s), which brackets two seconds later.
        Frames(90);
        Assert.Null(Played("Perdu"));
        Frames(10);
        Assert.Equal("YouLose", Played("Perdu"));
        Input.PressKey("return");
        Frames(1);
        // A destroyed Unity object converts to false, so this shows the reload destroyed the old
        // manager.
        Assert.False(manager);
        Assert.Equal("Subway", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RReloadsAndEscapeLoadsMenuInTutorialAndLevels() {
        // A tutorial manager, made without Level, is enough to test the keys.
        var tuto = Manager(true);
        Frames(1);
        Input.PressKey("r");
        Frames(1);
        Assert.False(tuto);
        Assert.Equal("Subway", SceneManager.GetActiveScene().name);
        Level(10);
        Frames(1);
        Input.PressKey("escape");
        Frames(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GravitySwaysBy45DegreesTimesSinOfTwoPiT() {
        Level(10);
        // One 0.25 s frame gives sin(2π·0.25) = 1, the full 45 degree sway, so x is 9.81·sin 45°
        // and y the same negated.
        Frames(1, 0.25f);
        Assert.Equal(9.81f * Mathf.Sin(Mathf.PI / 4), Physics2D.gravity.x, 3);
        Assert.Equal(-9.81f * Mathf.Sin(Mathf.PI / 4), Physics2D.gravity.y, 3);
    }

    [Fact]
    public void BlackoutShowsForItsDurationAndTrainSlidesLeftUnderTheirTimes() {
        var manager = Level(6);
        manager.lightOffLevel = manager.trainPassingLevel = true;
        var lightOff = GameObject.Find("LightOff");
        var train = GameObject.Find("TrainPassing");
        // At 45 frames (0.9 s) neither the blackout nor the train has started. By 55 frames (1.1
        // s) both have, and by 155 frames (3.1 s) the blackout is over.
        Frames(45);
        Assert.False(lightOff.activeSelf);
        Assert.Equal(0, train.transform.position.x);
        Frames(10);
        Assert.True(lightOff.activeSelf);
        Assert.True(train.transform.position.x < 0);
        Frames(100);
        Assert.False(lightOff.activeSelf);
    }

    [Fact]
    public void RollerCoasterCameraTiltsToOneSideThenTheOtherAgainAndAgainAndZoomsTo4() {
        var manager = Level(100);
        manager.montagnesRusses = true;
        var sides = new List<int>();
        // The loop is capped at 2000 frames (40 s), so the test ends even if the camera never
        // swings.
        for (int i = 0; i < 2000 && sides.Count < 3; i++) {
            Frames(1);
            // This folds eulerAngles.y from 0..360 into -180..180, so 340 reads as -20.
            float tilt = (manager.camera.transform.eulerAngles.y + 180) % 360 - 180;
            // Tilts within 19 degrees count as level. A side is recorded only when it differs from
            // the last one, so the list holds the alternations.
            int side = tilt > 19 ? 1 : tilt < -19 ? -1 : 0;
            if (side != 0 && (sides.Count == 0 || sides[^1] != side)) sides.Add(side);
        }
        Assert.Equal(new[] { 1, -1, 1 }, sides);
        Assert.Equal(4, manager.camera.orthographicSize, 1);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnnouncementsPlayOnceEach_StationAt7SignalAt4ThenWinOrLossClip(bool won) {
        Level(8);
        var hand = Hand("PlayerRhand");
        Hand("PlayerLhand");
        var handle = Grabbable("Handle");
        // Ten seconds is longer than the level's eight.
        handle.timeBeforeBreak = 10;
        var sounds = Make("SoundManager");
        var source = sounds.AddComponent<AudioSource>();
        var announcer = sounds.AddComponent<SoundManager>();
        announcer.gares = new List<AudioClip> { new AudioClip(), new AudioClip() };
        announcer.signal = new AudioClip();
        announcer.attention = new AudioClip();
        announcer.malaise = new AudioClip();
        Frames(1);
        if (won) Touch(hand, handle.gameObject);
        // 49 frames are 0.98 s, with 7.02 s left and nothing played. At 51 frames, with 6.98 s
        // left, exactly one clip drawn from gares plays.
        Frames(48);
        Assert.Empty(source.played);
        Frames(2);
        Assert.Contains(Assert.Single(source.played), announcer.gares);
        // By 201 frames, with 3.98 s left, the signal has played as the second clip.
        Frames(150);
        Assert.Equal(2, source.played.Count);
        Frames(300);
        // GetRange(1, 2) skips the station clip, whose pick varies, and expects the signal, then
        // attention on a win or malaise on a loss.
        Assert.Equal(new[] { announcer.signal, won ? announcer.attention : announcer.malaise }, source.played.GetRange(1, 2));
    }
}
