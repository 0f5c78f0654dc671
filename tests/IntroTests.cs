/*
 * Checks how road pieces animate into place as the ball nears, and then the camera, the spinning
 * props and two tween example scenes. FirstPiece starts a game whose road uses one prefab type,
 * lets setup edit that prefab before the first frame, and returns the piece nearest the start, at
 * z 14. Parts collects the Ground, Group and Drop tiles of a piece. Tests pair these lists by
 * index, so they rely on prefab and copy listing their tiles in the same order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class IntroTests
{
    static Transform[] Parts(GameObject piece) => piece.GetComponentsInChildren<Transform>().Where(t => t.tag == "Ground" || t.tag == "Group" || t.tag == "Drop").ToArray();
    static bool Same(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;

    static GameObject FirstPiece(int type, Action<GameObject> setup = null)
    {
        Run.Game(setup: game =>
        {
            game.roadList = new[] { game.roadList[type] };
            setup?.Invoke(game.roadList[0]);
        });
        return Object.FindObjectsOfType<RoadLen>().OrderBy(p => p.transform.position.z).First().gameObject;
    }

    [Theory]
    [InlineData(0, "up")]
    [InlineData(1, "up")]
    [InlineData(2, "left")]
    [InlineData(3, "up")]
    [InlineData(4, null)]
    public void EachIntroWaitsForTheBallWithinFourThenPutsThePieceBackAsBuilt(int type, string sound)
    {
        GameObject piece = FirstPiece(type);
        // The prefab's tile positions shifted by the piece's position give where each tile sits
        // when built.
        Vector3[] built = Parts(Scenes.ball.GetComponent<GameCtrl>().roadList[0]).Select(t => t.position + piece.transform.position).ToArray();
        Vector3[] offset = Parts(piece).Select(t => t.position).ToArray();
        // Every type except 1 starts with at least one tile away from its built place.
        Assert.Equal(type != 1, !built.Zip(offset, Same).All(same => same));
        Run.Tap();
        Run.To(9.9f);
        // At z 9.9 the ball is still over 4 short of the piece at 14, so no tile has moved yet.
        Assert.Equal(offset, Parts(piece).Select(t => t.position));

        float lowest = 0;
        for (int i = 0; i < 100; i++)
        {
            Run.To(Run.Ball.position.z + 0.1f);
            // lowest starts at 0 and only ever falls, so it records the deepest point any tile
            // reached.
            lowest = Parts(piece).Min(t => Math.Min(t.position.y, lowest));
        }
        // Types 0, 1 and 3 play up, type 2 plays left, and type 4 has no AudioSource, which gives
        // null.
        Assert.Equal(sound, piece.GetComponent<AudioSource>()?.clip.name);
        Assert.True(sound == null || piece.GetComponent<AudioSource>().isPlaying);
        // Type 1 ends with 6 fewer tiles, after they sank to about −6. All other types keep every
        // tile in its built place.
        Assert.Equal(type == 1 ? 6 : 0, built.Length - Parts(piece).Length);
        Assert.All(Parts(piece), t => Assert.Contains(built, b => Same(b, t.position)));
        if (type == 1) Assert.InRange(lowest, -6.01f, -5.8f);
    }

    [Fact]
    public void RisingRoadCGTilesMoveLowestFirstAndOrderCGGroupsOneAfterAnother()
    {
        GameObject piece = FirstPiece(0, prefab =>
        {
            prefab.GetComponent<RoadCG>().off_y = 1;
            // Each tile is set on a slope, y = −z/10, so every tile has a different height.
            foreach (Transform tile in Parts(prefab)) tile.localPosition = new Vector3(0, -tile.localPosition.z / 10, tile.localPosition.z);
        });
        Run.Tap();
        Run.To(9.9f);
        float[] before = Parts(piece).Select(t => t.position.y).ToArray();
        var moved = new int[before.Length];
        for (int frame = 1; frame < 60; frame++)
        {
            Engine.Frame();
            Transform[] tiles = Parts(piece);
            for (int i = 0; i < tiles.Length; i++) if (moved[i] == 0 && tiles[i].position.y != before[i]) moved[i] = frame;
        }
        // The first-move frames must fall along the Parts order and all differ, so each tile
        // starts on its own frame.
        Assert.Equal(moved.OrderByDescending(f => f), moved);
        Assert.Equal(moved.Length, moved.Distinct().Count());

        piece = FirstPiece(4);
        Transform[] groups = Parts(piece).Where(t => t.tag == "Group").ToArray();
        Run.Tap();
        Run.To(9.9f);
        Engine.Wait(0.1f);
        // After 0.1 s the first group is on its way in from −3 while the second still waits at 3.
        // After a further 0.26 s the first has arrived and the second is moving.
        Assert.InRange(groups[0].position.x, -2.99f, -0.01f);
        Assert.Equal(3, groups[1].position.x);
        Engine.Wait(0.26f);
        Assert.Equal(0, groups[0].position.x);
        Assert.InRange(groups[1].position.x, 0.01f, 2.99f);
    }

    [Fact]
    public void TheCameraFollowsTheBallAlongZUntilGameOver()
    {
        Run.Game();
        Transform camera = Camera.main.transform;
        float distance = camera.position.z - Run.Ball.position.z;
        Run.Tap();
        Engine.Wait(1);
        // The gap between the camera and the ball along z stays the same while the ball runs. Once
        // the game is over the camera stops.
        Assert.Equal(distance, camera.position.z - Run.Ball.position.z, 3);
        for (int i = 0; i < 200 && !Global.gameOver; i++) Engine.Frame();
        float z = camera.position.z;
        Engine.Wait(1);
        Assert.Equal(z, camera.position.z);
    }

    [Fact]
    public void PickupsSpinAndTheSkyDrifts()
    {
        Run.Game();
        Transform[] turning = Object.FindObjectsOfType<RoateProp>().Select(p => p.transform).Append(Object.FindObjectsOfType<RotaSky>()[0].transform).ToArray();
        float[] angles = turning.Select(t => t.localEulerAngles.y).ToArray();
        Engine.Wait(1);
        // Over one second each RoateProp turns 50 degrees about y, while the sky, last in the
        // array, turns 1 degree.
        for (int i = 0; i < turning.Length; i++) Assert.Equal(i < turning.Length - 1 ? 50 : 1, turning[i].localEulerAngles.y - angles[i], 2);
    }

    /// <summary>
    /// The check passes within 0.01. The failure message names the object and its position.
    /// </summary>
    static void Near(Vector3 expected, Transform t, Vector3? actual = null) => Assert.True(((actual ?? t.position) - expected).magnitude < 0.01f, t.gameObject.name + (actual ?? t.position));

    [Fact]
    public void BasicsMovesBothCubesByMinusTwoTwoAndBackForGood()
    {
        UnityEngine.SceneManagement.SceneManager.builder = Scenes.Tween;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Basics basics = Object.FindObjectsOfType<Basics>()[0];
        Vector3 a = basics.cubeA.position, b = basics.cubeB.position;
        for (int second = 1; second <= 4; second++)
        {
            Engine.Wait(1);
            // In odd seconds both cubes are at (−2, 2, 0) from their start. In even seconds they
            // are back.
            Vector3 move = second % 2 == 1 ? new Vector3(-2, 2, 0) : default;
            Near(a + move, basics.cubeA);
            Near(b + move, basics.cubeB);
        }
    }

    [Fact]
    public void SequencesMovesUpTurnsSquashesAndSlidesThenYoyosFourTimes()
    {
        UnityEngine.SceneManagement.SceneManager.builder = Scenes.Tween;
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Transform target = Object.FindObjectsOfType<Sequences>()[0].target;
        Vector3 start = target.position;
        Engine.Wait(1);
        Assert.Equal((2, 135), (target.position.y, target.localEulerAngles.y));
        Engine.Wait(1);
        Near(start + new Vector3(4, 2, 0), target);
        Assert.Equal(0.2f, target.localScale.y, 3);
        // The waits fall at 4, 8 and 9 seconds in total. Each time the target is back at its
        // start, with unit scale and no rotation.
        foreach (float wait in new[] { 2f, 4, 1 })
        {
            Engine.Wait(wait);
            Near(start, target);
            Near(new Vector3(1, 1, 1), target, target.localScale);
            Near(default, target, target.localEulerAngles);
        }
    }
}
