// The host's part: builds the game scene and its prefabs in code, as the engine's scene file would
// hold them, and the demo scene of the two DOTween scripts; prints the screen as one status line.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The --ad option replaces this before the scene is built; Game copies it into the ad loader.
    /// </summary>
    public static string adUrl = "http://127.0.0.1:8000/lv1/ball/";
    public static GameObject ball;
    public static UICtrl ui;

    /// <summary>
    /// The parent is set while the object is still at the world origin, so x, y and z end up
    /// measured from the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Material[] Materials(params string[] names) => names.Select(n => new Material { name = n }).ToArray();

    /// <summary>A box whose top is at its y, 1 long and wide, 0.5 deep; trigger ones are centred.</summary>
    static GameObject Box(string name, Transform parent, float x, float y, float z, string tag, Vector3 size, bool trigger = false)
    {
        GameObject g = Make(name, parent, x, y, z, tag);
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        // Solid boxes hang below their position: a tile of depth 0.5 at y 0 has its centre at
        // -0.25 and spans -0.5 to 0. Triggers are centred on the position.
        box.center = trigger ? default : new Vector3(0, -size.y / 2, 0);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static GameObject Tile(Transform parent, float x, float z, string tag = "Ground") => Box("Tile", parent, x, 0, z, tag, new Vector3(1, 0.5f, 1));

    static GameObject Pickup(string tag, Transform parent = null, float z = 0)
    {
        // A 0.6 trigger cube centred 0.5 above its parent's origin, so it spans y 0.2 to 0.8; its
        // name and its tag are the same.
        GameObject g = Box(tag, parent, 0, 0.5f, z, tag, new Vector3(0.6f, 0.6f, 0.6f), true);
        g.AddComponent<RoateProp>();
        return g;
    }

    /// <summary>A road piece prefab, pivot at its start: RoadLen, its intro script T, and tiles at z 0.5 to 5.5 (or none).</summary>
    static GameObject Piece<T>(int idx, bool tiles = true) where T : MonoBehaviour, new()
    {
        // Marked a prefab at once, so neither it nor its tiles get messages or turn up in
        // searches; only the copies made by Instantiate are live.
        GameObject g = Engine.Prefab(Make(typeof(T).Name));
        var len = g.AddComponent<RoadLen>();
        len.idx = idx;
        len.len = 6;
        len.matList = Materials("road" + idx + "a", "road" + idx + "b");
        g.AddComponent<T>();
        // Six tiles centred at z 0.5 to 5.5 cover z 0 to 6, the length given in len.
        for (int i = 0; tiles && i < 6; i++) Tile(g.transform, 0, i + 0.5f);
        return g;
    }

    /// <summary>Two children tagged Group, with three tiles each.</summary>
    static GameObject[] Groups(GameObject piece)
    {
        GameObject[] groups = { Make("Group", piece.transform, tag: "Group"), Make("Group", piece.transform, tag: "Group") };
        // i / 3 puts tiles 0 to 2 (z 0.5 to 2.5) in the first group and tiles 3 to 5 (z 3.5 to
        // 5.5) in the second.
        for (int i = 0; i < 6; i++) Tile(groups[i / 3].transform, 0, i + 0.5f);
        return groups;
    }

    public static void Game()
    {
        GameObject canvas = Make("UI");
        ui = canvas.AddComponent<UICtrl>();
        ui.scoreTxt = Add<Text>("Score", canvas.transform);
        ui.scoreTxt.text = "0";
        ui.tapTxt = Add<Text>("TapText", canvas.transform).gameObject;
        ui.timePanel = Make("TimePanel", canvas.transform);
        ui.timeTxt = Add<Text>("Time", ui.timePanel.transform);
        ui.timePanel.SetActive(false);
        ui.overPanel = Make("EndScreen", canvas.transform);
        ui.overScoreTxt = Add<Text>("Score", ui.overPanel.transform);
        ui.bestTxt = Add<Text>("Best", ui.overPanel.transform);
        ui.restartBtn = Add<Button>("Restart", ui.overPanel.transform);
        ui.overPanel.SetActive(false);
        ui.adPanel = Make("AdPanel", canvas.transform);
        var loader = Make("AdLoader", canvas.transform).AddComponent<LoadMyAd>();
        loader.ui = ui;
        loader.fileUrl = adUrl;
        loader.img = Add<Button>("AdImage", ui.adPanel.transform);
        loader.img.gameObject.AddComponent<Image>();
        loader.close = Add<Button>("AdClose", ui.adPanel.transform);
        ui.adPanel.SetActive(false);

        ui.popPrefab = Engine.Prefab(Make("Pop"));
        // Eleven digit prefabs: indices 0 to 9 are named by their digit, and index 10 is the plus
        // sign.
        ui.popPrefab.AddComponent<RemoveTxt>().numList = Enumerable.Range(0, 11).Select(i =>
        {
            GameObject digit = Engine.Prefab(Make(i < 10 ? "" + i : "+"));
            // An 18 by 24 pixel sprite, which at 100 pixels a unit is 0.18 by 0.24 units.
            digit.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(18, 24), new Rect(0, 0, 18, 24), new Vector2(0.5f, 0.5f));
            return digit;
        }).ToArray();

        GameObject roadCG = Piece<RoadCG>(1);
        // A thin trigger across the piece's start, centred 1.1 below it, so it spans y -2.1 to
        // -0.1, under the tiles.
        Box("FrontBlock", roadCG.transform, 0, -1.1f, 0, "FrontBlock", new Vector3(1, 2, 0.1f), true);
        GameObject roadDrop = Piece<RoadDrop>(2);
        // Drop tiles alternate sides: x -1 at z 0.5, 2.5 and 4.5, and x 1 at z 1.5, 3.5 and 5.5.
        for (int i = 0; i < 6; i += 2) { Tile(roadDrop.transform, -1, i + 0.5f, "Drop"); Tile(roadDrop.transform, 1, i + 1.5f, "Drop"); }
        // These three get no tiles of their own; Groups gives each of them two tagged groups of
        // tiles.
        GameObject groupCG = Piece<GroupCG>(3, false), groupUp = Piece<GroupUp>(4, false), orderCG = Piece<OrderCG>(5, false);
        Groups(groupCG);
        Groups(groupUp);
        GameObject[] order = Groups(orderCG);
        orderCG.GetComponent<OrderCG>().orderList = new[]
        {
            new OrderCG.Order { group = order[0], initPos = new Vector3(-3, 0, 0) },
            new OrderCG.Order { group = order[1], initPos = new Vector3(3, 0, 0) },
        };
        // Sits in the first group of the order piece, 1.5 along it, so it moves with that group.
        Pickup("Speed", order[0].transform, 1.5f);

        // The sphere's radius of 0.5 scaled by 0.3 is 0.15, so at y 0.15 the ball rests on the
        // platform top at y 0.
        ball = Make("Ball", null, 0, 0.15f, 2, "Ball");
        ball.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<TrailRenderer>().startWidth = 0.05f;
        var game = ball.AddComponent<GameCtrl>();
        game.roadList = new[] { roadCG, roadDrop, groupCG, groupUp, orderCG };
        game.waterCubePre = Engine.Prefab(Pickup("Water"));
        game.rainbowPrefab = Engine.Prefab(Pickup("Big"));
        game.rocketPrefab = Engine.Prefab(Pickup("Speed"));
        game.waterEffPre = Engine.Prefab(Make("Splash"));
        game.matList = Materials("skin0", "skin1", "skin2");
        // All six sounds are one clip loaded from Resources; it is null when no such file is
        // beside the program.
        game.jumpClip = game.zjClip = game.deadClip = game.waterClip = game.landClip = game.speedClip = Resources.Load<AudioClip>("up");
        game.ui = ui;

        // Top at y 0, centred on z 6.4 with a length of 12.8, so it runs from z 0 to 12.8 under
        // the ball's start at z 2.
        Box("StartPlatform", null, 0, 0, 6.4f, "Ground", new Vector3(1, 0.5f, 12.8f));
        // The MainCamera tag is how Camera.main, and so the score pops, find this camera.
        GameObject camera = Make("Main Camera", null, 0, 3, -3, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<FollowTarget>().target = ball.transform;
        Make("Sky").AddComponent<RotaSky>();
    }

    public static string Status()
    {
        Transform b = ball.transform;
        string status = $"t={Engine.time:F2} ball={b.position} scale={b.localScale.x:F2} score={ui.scoreTxt.text}";
        if (ui.tapTxt.activeInHierarchy) status += " | tap to start";
        if (ui.timePanel.activeInHierarchy) status += " | big " + ui.timeTxt.text;
        if (ui.overPanel.activeInHierarchy) status += $" | END score {ui.overScoreTxt.text} best {ui.bestTxt.text} [Restart]";
        if (ui.adPanel.activeInHierarchy) status += " | AD [AdImage] [AdClose]";
        // Only pops in the scene count: the pop prefab is skipped, as FindObjectsOfType ignores
        // prefabs.
        foreach (RemoveTxt pop in Object.FindObjectsOfType<RemoveTxt>()) status += " | pop +" + pop.score;
        return status;
    }

    static Transform[] demo;

    public static void Tween()
    {
        var basics = Make("Basics").AddComponent<Basics>();
        basics.cubeA = Make("cubeA", null, -2).transform;
        basics.cubeB = Make("cubeB", null, 2).transform;
        var sequences = Make("Sequences").AddComponent<Sequences>();
        sequences.target = Make("target", null, 0, 0, 3).transform;
        demo = new[] { basics.cubeA, basics.cubeB, sequences.target };
    }

    /// <summary>
    /// One status line: the time, then for each demo object its world position, local angles and
    /// local scale.
    /// </summary>
    public static string TweenStatus() =>
        $"t={Engine.time:F2}" + string.Concat(demo.Select(t => $" | {t.gameObject.name} {t.position} angles {t.localEulerAngles} scale {t.localScale}"));
}
