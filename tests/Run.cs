using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game scene afresh, as a new start of the game would.</summary>
public static class Run
{
    public static Transform Ball => Scenes.ball.transform;
    public static UICtrl Ui => Scenes.ui;

    public static GameCtrl Game(int seed = 1, bool offline = true, string ad = "file:///nowhere/", string prefs = null)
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
        Engine.Frame();
        return Scenes.ball.GetComponent<GameCtrl>();
    }

    public static void Tap()
    {
        Engine.fire = true;
        Engine.Frame();
    }
}
