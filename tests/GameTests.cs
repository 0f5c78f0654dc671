/*
 * Plays the game scene through Run and checks its rules: the start after the ad, jumping, forward
 * speed, road pieces appearing and being renewed, scoring, the water, big and speed pickups, the
 * fall, restart with the best score, and skin unlocks. Every test starts with Run.Game, which
 * resets the shared Global flags. Later steps are read through Scenes.ball, Run.Ui and
 * PlayerPrefs. Some tests limit roadList to one prefab in setup, and bare removes the random
 * pickups so that only the pickups placed with Run.Put are met.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    static Material Skin => Scenes.ball.GetComponent<MeshRenderer>().material;

    [Fact]
    public void StartWaitsForTheAdThenTheFirstTapJumpsAndRunsAtSpeedFive()
    {
        Run.Game();
        // The default ad URL has no file, so the ad closes before play starts.
        Assert.False(Global.isFirst);
        Engine.Wait(0.5f);
        // Before the first tap the ball stays at z 2 and the tap hint shows.
        Assert.Equal(2, Run.Ball.position.z, 3);
        Assert.True(Run.Ui.tapTxt.activeSelf);

        Run.Tap();
        Engine.Wait(0.2f);
        Assert.False(Run.Ui.tapTxt.activeSelf);
        Assert.True(Run.Ball.position.y > 1);
        float z = Run.Ball.position.z;
        Engine.Wait(0.4f);
        // At speed five, 0.4 seconds of running covers 2 units of z.
        Assert.Equal(2, Run.Ball.position.z - z, 1);
    }

    [Fact]
    public void ATapJumpsOnlyWhileTheBallTouchesGround()
    {
        Run.Game();
        Assert.Equal(-60, Physics.gravity.y);
        Run.Tap();
        float top = 0;
        for (int i = 0; i < 40; i++)
        {
            // The button is pressed only on frame 10, while the ball is in the air, so the peak
            // must stay near the 2 of a single jump and the ball must come back to rest at 0.15.
            Engine.fire = i == 10;
            Engine.Frame();
            top = Math.Max(top, Run.Ball.position.y);
        }
        Assert.InRange(top, 1.9f, 2.1f);
        Assert.Equal(0.15f, Run.Ball.position.y, 2);
        Run.Tap();
        Engine.Wait(0.1f);
        Assert.True(Run.Ball.position.y > 1);
    }

    [Fact]
    public void TheRoadStartsWithSixPiecesAndRenewsThoseTheBallLeavesBehind()
    {
        Run.Game();
        RoadLen[] pieces = Object.FindObjectsOfType<RoadLen>().OrderBy(p => p.transform.position.z).ToArray();
        Assert.Equal(6, pieces.Length);
        for (int i = 0; i < 6; i++)
        {
            // The pieces sit 7.2 apart from z 14: 14, 21.2, 28.4, 35.6, 42.8, 50.
            Assert.Equal(14 + 7.2f * i, pieces[i].transform.position.z, 3);
            // The solid boxes of each piece share one material, and that material comes from the
            // piece's matList.
            Material look = Assert.Single(pieces[i].GetComponentsInChildren<BoxCollider>().Where(b => !b.isTrigger).Select(b => b.GetComponent<MeshRenderer>().material).Distinct());
            Assert.Contains(look, pieces[i].matList);
        }

        // The ball is placed in the air past the second piece at 21.2. The first piece must go,
        // the other five keep their order, and a new piece appears at 14 + 7.2 × 6 = 57.2.
        Run.Ball.position = new Vector3(0, 5, 22.1f);
        Engine.Wait(0.04f);
        Assert.True(pieces[0] == null);
        RoadLen[] now = Object.FindObjectsOfType<RoadLen>().OrderBy(p => p.transform.position.z).ToArray();
        Assert.Equal(pieces.Skip(1), now.Take(5));
        Assert.Equal(14 + 7.2f * 6, now[5].transform.position.z, 3);
    }

    [Fact]
    public void LandingOnAPieceOfAnotherIdxScoresOneWithAPopAndTheSameIdxNothing()
    {
        // Every road piece comes from prefab 1. The first landing, at 14.6, is on a piece whose
        // idx differs from the start ground and scores 1 with a RemoveTxt pop. The next landing,
        // at 21.8, is on the same idx and adds nothing.
        Run.Game(setup: game => game.roadList = new[] { game.roadList[1] }, bare: true);
        Run.Tap();
        Run.To(14.6f);
        Assert.Equal("1", Run.Score);
        Assert.Equal(1, Assert.Single(Object.FindObjectsOfType<RemoveTxt>()).score);
        Run.To(21.8f);
        Assert.Equal("1", Run.Score);
    }

    [Fact]
    public void WaterScoresThreeShowsTheSplashAndGoes()
    {
        GameCtrl game = Run.Game(bare: true);
        Run.Tap();
        Run.To(5);
        // The water is placed just ahead of the ball at z 6. Hitting it scores 3, removes the
        // water and leaves a Splash object.
        GameObject water = Run.Put(game.waterCubePre, 0.3f, 6);
        Run.To(6.5f);
        Assert.Equal("3", Run.Score);
        Assert.True(water == null);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Splash");
    }

    [Fact]
    public void BigGrowsTheBallForFiveSecondsWithAWideTrailAndACountdown()
    {
        GameCtrl game = Run.Game(bare: true);
        Run.Tap();
        Run.To(5);
        Run.Put(game.rainbowPrefab, 0.5f, 6);
        Run.To(6);
        Assert.Equal(1, Run.Ball.localScale.x);
        Assert.Equal(0.5f, Run.Ball.GetComponent<TrailRenderer>().startWidth);
        Assert.True(Run.Ui.timePanel.activeSelf);
        // At speed 5, z 30 is 4.8 seconds after the pickup, so the ball is still big with under
        // half a second left. At 6 + 5 × 5.1 = 31.5 the five seconds are over, and the scale and
        // trail return to 0.3 and 0.05.
        Run.To(6 + 5 * 4.8f);
        Assert.Equal(1, Run.Ball.localScale.x);
        Assert.InRange(float.Parse(Run.Ui.timeTxt.text), 0.01f, 0.5f);
        Run.To(6 + 5 * 5.1f);
        Assert.Equal(0.3f, Run.Ball.localScale.x);
        Assert.Equal(0.05f, Run.Ball.GetComponent<TrailRenderer>().startWidth);
        Assert.False(Run.Ui.timePanel.activeSelf);
    }

    [Fact]
    public void WhileBigLandingAndWaterScoreTripleAndASecondBigAddsFiveSeconds()
    {
        GameCtrl game = Run.Game(bare: true);
        Run.Tap();
        Run.To(5);
        Run.Put(game.rainbowPrefab, 0.5f, 6);
        Run.Put(game.waterCubePre, 0.3f, 8);
        Run.To(9);
        Assert.Equal("6", Run.Score);
        Run.To(14.8f);
        // The landing on the piece at 14 moves the score from 6 to 9, a 1 tripled.
        Assert.Equal("9", Run.Score);
        float left = float.Parse(Run.Ui.timeTxt.text);
        Run.Put(game.rainbowPrefab, 0.5f, 16);
        Run.To(15.3f);
        // The second pickup adds five seconds less the frames played on the way, so the countdown
        // rises by 4.8 to 5.
        Assert.InRange(float.Parse(Run.Ui.timeTxt.text) - left, 4.8f, 5);
    }

    [Fact]
    public void AFallEndsTheRunTheEndScreenFollowsAndRestartKeepsTheBestScoreOnlyWhenBeaten()
    {
        string prefs = Directory.CreateTempSubdirectory().FullName;
        Run.Game(prefs: prefs, bare: true);
        // This is set after Run.Game so that it lands in the fresh prefs folder. A run scoring 0
        // must leave it at 2.
        PlayerPrefs.SetInt("bestScore", 2);
        Run.Tap();
        // With no further taps, the ball runs off the end of the start ground and falls.
        for (int i = 0; i < 200 && !Global.gameOver; i++) Engine.Frame();
        Assert.True(Global.gameOver);
        Assert.InRange(Run.Ball.position.x, 0.5f, 1);
        Engine.Wait(0.48f);
        Assert.False(Run.Ui.overPanel.activeSelf);
        Engine.Wait(0.04f);
        // The end panel appears between 0.48 and 0.52 seconds after the game is over.
        Assert.True(Run.Ui.overPanel.activeSelf);
        Assert.Equal(("0", "2"), (Run.Ui.overScoreTxt.text, Run.Ui.bestTxt.text));

        GameObject oldBall = Scenes.ball;
        Run.Ui.restartBtn.onClick.Invoke();
        // One frame is enough for the old ball to be destroyed, for the flags to reset and for
        // both panels to stay hidden.
        Engine.Frame();
        Assert.True(oldBall == null);
        Assert.False(Global.gameOver || Run.Ui.adPanel.activeSelf || Run.Ui.overPanel.activeSelf);
        Run.Tap();
        Run.Put(Scenes.ball.GetComponent<GameCtrl>().waterCubePre, 0.3f, 4);
        Engine.Wait(3.2f);
        // The water's 3 beats the best of 2, so the best becomes 3 and is saved.
        Assert.Equal(("3", "3"), (Run.Ui.overScoreTxt.text, Run.Ui.bestTxt.text));
        Assert.Equal(3, PlayerPrefs.GetInt("bestScore"));
    }

    [Fact]
    public void TouchingAFrontBlockEndsTheRun()
    {
        Run.Game(setup: game => game.roadList = new[] { game.roadList[0] });
        Run.Tap();
        Engine.Wait(2.4f);
        Assert.True(Global.gameOver);
        // The game ends while the ball is still above −4, so a block stopped it, not a fall.
        Assert.True(Run.Ball.position.y > -4);
    }

    [Fact]
    public void EveryFourthDeathUnlocksTheNextSkinAndAnUnknownSkinIsRandom()
    {
        Run.Game();
        for (int death = 1; death <= 7; death++)
        {
            Run.Tap();
            Run.Ball.position = new Vector3(0, -5, 2);
            Engine.Frame();
            // Moving the ball to y −5 kills it at once. Skin 1 is unlocked at the third death and
            // skin 2 at the seventh, four deaths apart.
            Assert.Equal(death < 3 ? 0 : death < 7 ? 1 : 2, PlayerPrefs.GetInt("headIdx"));
            Run.Ui.restartBtn.onClick.Invoke();
            Engine.Frame();
        }
        GameCtrl game = Scenes.ball.GetComponent<GameCtrl>();
        Assert.Same(game.matList[2], Skin);
        PlayerPrefs.SetInt("headIdx", 3);
        Run.Ui.restartBtn.onClick.Invoke();
        Engine.Frame();
        // With headIdx 3 the test only requires that the skin comes from matList.
        Assert.Contains(Skin, Scenes.ball.GetComponent<GameCtrl>().matList);
    }

    /// <summary>
    /// A piece counts as flat when every Ground tile in it lies within 0.01 of height 0.
    /// </summary>
    static bool Flat(RoadLen piece) => piece.GetComponentsInChildren<Transform>().Where(t => t.tag == "Ground").All(t => Math.Abs(t.position.y) < 0.01f);

    [Fact]
    public void ASpeedPickupGivesFiveSecondsOfLevelFlightThenPutsTheBallThreeAboveGroundAhead()
    {
        GameCtrl game = Run.Game(setup: g => g.roadList = new[] { g.roadList[0] }, bare: true);
        Rigidbody body = Scenes.ball.GetComponent<Rigidbody>();
        Run.Tap();
        Run.To(8);
        Run.Put(game.rocketPrefab, 0.5f, 9);
        Run.To(9);
        Assert.True(Global.inSpeed);
        float y = Run.Ball.position.y;
        RoadLen[] before = Object.FindObjectsOfType<RoadLen>();
        Engine.Wait(4.5f);
        // During the flight the ball goes level at z speed 20, with its collider, trail and
        // gravity switched off.
        Assert.Equal((0, 20), (body.velocity.y, body.velocity.z));
        Assert.Equal(y, Run.Ball.position.y, 3);
        Assert.False(Scenes.ball.GetComponent<SphereCollider>().enabled || Scenes.ball.GetComponent<TrailRenderer>().enabled || body.useGravity);

        for (int i = 0; i < 100 && Global.inSpeed; i++) Engine.Frame();
        Vector3 p = Run.Ball.position;
        Assert.Equal(3, p.y);
        // When the flight ends the ball is put 3 above a Ground tile at the same x and z, and its
        // normal state and speed 5 return.
        Assert.Contains(GameObject.FindGameObjectsWithTag("Ground"), g => g.transform.position.x == p.x && g.transform.position.z == p.z);
        Assert.True(Scenes.ball.GetComponent<SphereCollider>().enabled && Scenes.ball.GetComponent<TrailRenderer>().enabled && body.useGravity);
        Assert.Equal(5, body.velocity.z);

        // This is the first piece added during the flight that lies more than 4 beyond the landing
        // point. Reaching it must not end the game, and it and every piece behind the ball must
        // lie flat.
        RoadLen built = Object.FindObjectsOfType<RoadLen>().Except(before).OrderBy(r => r.transform.position.z).First(r => r.transform.position.z > p.z + 4);
        Run.To(built.transform.position.z + 1);
        Assert.False(Global.gameOver);
        Assert.True(Flat(built));
        Assert.All(Object.FindObjectsOfType<RoadLen>().Where(r => r.transform.position.z < p.z), r => Assert.True(Flat(r)));
    }
}
