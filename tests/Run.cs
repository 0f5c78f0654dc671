using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game scene afresh, as a new start of the game would, and plays it.</summary>
public static class Run
{
    public static Transform Ball => Scenes.ball.transform;
    public static UICtrl Ui => Scenes.ui;

    /// <summary>setup runs on the scene before its first frame; bare takes the random pickups away.</summary>
    public static GameCtrl Game(int seed = 1, bool offline = true, string ad = "file:///nowhere/", string prefs = null, Action<GameCtrl> setup = null, bool bare = false)
    {
        Global.isFirst = true;
        Global.showMyAd = Global.gameOver = Global.inSpeed = false;
        Global.deadNum = 0;
        Application.persistentDataPath = prefs ?? Directory.CreateTempSubdirectory().FullName;
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        Scenes.adUrl = ad;
        UnityEngine.Random.InitState(seed);
        SceneManager.builder = Scenes.Game;
        SceneManager.LoadScene(0);
        GameCtrl game = Scenes.ball.GetComponent<GameCtrl>();
        setup?.Invoke(game);
        Engine.Frame();
        foreach (string tag in bare ? new[] { "Water", "Big", "Speed" } : new string[0])
            foreach (GameObject pickup in GameObject.FindGameObjectsWithTag(tag)) UnityEngine.Object.Destroy(pickup);
        return game;
    }

    public static void Tap()
    {
        Engine.fire = true;
        Engine.Frame();
    }

    public static string Score => Ui.scoreTxt.text;

    /// <summary>Plays frames until the ball has reached z, tapping from 0.8 before each gap between the road pieces.</summary>
    public static void To(float z)
    {
        for (int i = 0; i < 3000 && Ball.position.z < z && !Global.gameOver; i++)
        {
            float takeoff = 12 + 7.2f * MathF.Max(0, MathF.Round((Ball.position.z - 12) / 7.2f));
            Engine.fire = Ball.position.z >= takeoff && Ball.position.z < takeoff + 0.7f;
            Engine.Frame();
        }
    }

    /// <summary>A copy of a prefab put at a place in the scene, as the game's code places them.</summary>
    public static GameObject Put(GameObject prefab, float y, float z)
    {
        GameObject copy = UnityEngine.Object.Instantiate(prefab);
        copy.transform.position = new Vector3(0, y, z);
        return copy;
    }
}
