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
        Frames(1);
        Assert.Equal("1", timer.text);
        Touch(hand, Grabbable("Handle").gameObject);
        Frames(30);
        Assert.Equal("0", timer.text);
        Assert.Null(Played("Win"));
        Frames(30);
        Assert.Equal("YouLose", Played("Win"));
        Assert.Null(Played("Player"));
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
        Touch(hand, Body("Pole"));
        Assert.Single(hand.GetComponents<FixedJoint2D>());
        Frames(55);
        Assert.Equal("DeathAnim2", Played("Player"));
        Assert.Null(Played("Win"));
        Frames(90);
        Assert.Null(Played("Perdu"));
        Frames(10);
        Assert.Equal("YouLose", Played("Perdu"));
        Input.PressKey("return");
        Frames(1);
        Assert.False(manager);
        Assert.Equal("Subway", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RollerCoasterCameraTiltsToOneSideThenTheOtherAgainAndAgainAndZoomsTo4() {
        var manager = Level(100);
        manager.montagnesRusses = true;
        var sides = new List<int>();
        for (int i = 0; i < 2000 && sides.Count < 3; i++) {
            Frames(1);
            float tilt = (manager.camera.transform.eulerAngles.y + 180) % 360 - 180;
            int side = tilt > 19 ? 1 : tilt < -19 ? -1 : 0;
            if (side != 0 && (sides.Count == 0 || sides[^1] != side)) sides.Add(side);
        }
        Assert.Equal(new[] { 1, -1, 1 }, sides);
        Assert.Equal(4, manager.camera.orthographicSize, 1);
    }
}
