/*
 * Builds the Main scene in code: Build creates the scene's objects, gives each component its
 * fields, and fills the two statics that Program reads afterwards. The hall, crate, switch, rift
 * and scary-thing prefabs sit under one inactive Prefabs object, while the start hall, player,
 * managers and UI are live objects at the root. Make places each object in its parent's space, and
 * Hall, Point, Switch and Rift build on it. A reload runs Build again, so every field it sets then
 * points at fresh objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Scene "Main", built in code from the game's scripts and wired as the editor would wire it. Art
// is left blank. A hall runs 10 m along its own forward from its root point to its exit point.
public static class MainScene
{
    public static Image staticOverlay;
    // The UI buttons: the object that must be on screen to be clicked, and what a click does.
    public static Dictionary<string, (GameObject button, Action click)> buttons;

    public static void Build()
    {
        // Kept inactive, so that the prefabs get no messages and are not found until instantiated.
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // The player starts 3 m into the start hall, whose root is the world origin, facing along
        // the hall toward its exit at z 10.
        GameObject playerObject = Make("Player", null, 0f, 3f);
        Player player = playerObject.AddComponent<Player>();
        // Player moves by setting rb.velocity, and each frame only Rigidbody objects are moved and
        // checked against triggers, so this is what lets the player walk and enter halls.
        player.rb = playerObject.AddComponent<Rigidbody>();
        Body(playerObject, 0.5f);
        player.sparkCharge = 25f;
        // Turning yaws the whole player while pitch goes on this child only, so aim and raycasts
        // come from the camera at the player's centre.
        GameObject cam = Make("Camera", playerObject.transform);
        cam.AddComponent<Camera>();
        player.cameraT = cam.transform;
        // Player looks up the ELine with GetComponentInChildren at each spark that hits, so it
        // must stay an active child of the player.
        GameObject sparkLine = Make("SparkLine", cam.transform);
        sparkLine.AddComponent<LineRenderer>().material = new Material();
        sparkLine.AddComponent<ELine>();
        GameObject playerLight = Make("PlayerLight", playerObject.transform);
        playerLight.SetActive(false);

        GameObject crate = Make("Crate", prefabs);
        crate.AddComponent<Rigidbody>();
        Body(crate, 0.5f);
        crate.AddComponent<PhysicsProp>();
        ScanObject scan = crate.AddComponent<ScanObject>();
        scan.scanName = "crate";
        scan.scanDesc = "SEALED. NO MARKINGS.";

        GameObject hall = Hall("Hall", prefabs);
        // The spawner sits 2 m right and 5 m along the hall; its list points at the crate prefab,
        // which lies outside the hall, so a cloned hall still points at the prefab.
        Make("PropSpawner", hall.transform, 2f, 5f).AddComponent<PropSpawner>().prefabs = new List<GameObject> { crate };
        GameObject endlessHall = Hall("EndlessHall", prefabs);

        // The switch-pair puzzle: six switches in a ring around the middle, the panel ahead.
        GameObject puzzleHall = Hall("PuzzleHall", prefabs);
        // Yaw 0 puts the panel 3 m straight ahead of (0, 0, 5), at (0, 0, 8) in the hall, with
        // powerRequired 0.
        AltSpark2 panel = Switch<AltSpark2>("Panel", puzzleHall.transform, 5f, 0f, 0f);
        panel.mr = panel.GetComponent<MeshRenderer>();
        panel.nm = new Material();
        // This is the ring's centre; AltSpark2 gets it as mRoot, and it is the parent of all six
        // switches.
        panel.mRoot = Make("Switches", puzzleHall.transform, 0f, 5f).transform;
        Material on = new Material(), off = new Material();
        for (int i = 0; i < 6; i++)
        {
            // Switch i sits 3 m from the centre at yaw 30 + 60i, so the six are 60 degrees apart:
            // Switch0 at yaw 30 lands at (1.5, 0, 2.6) from mRoot, which is (1.5, 0, 7.6) in the
            // hall.
            AltSpark mini = Switch<AltSpark>("Switch" + i, panel.mRoot, 0f, 30f + 60f * i, 1f);
            mini.onM = on;
            mini.offM = off;
            mini.GetComponent<MeshRenderer>().material = off;
        }
        // Here the rift's common and rare lists both hold the endless hall.
        Rift(puzzleHall, endlessHall, endlessHall);

        GameObject coreHall = Hall("CoreHall", prefabs);
        // CoreSwitch sits 3 m to the left of (0, 0, 5), at (-3, 0, 5), with powerRequired 12;
        // LampSwitch mirrors it at (3, 0, 5) with 5, against the player's starting sparkCharge of
        // 25.
        SparkDetector core = Switch<SparkDetector>("CoreSwitch", coreHall.transform, 5f, -90f, 12f);
        core.toEnable = new[] { Make("CoreLight", core.transform) };
        core.toEnable[0].SetActive(false);
        SparkDetector lamp = Switch<SparkDetector>("LampSwitch", coreHall.transform, 5f, 90f, 5f);
        lamp.toDisable = new[] { Make("LampOff", lamp.transform) };
        lamp.toEnable = new[] { Make("LampOn", lamp.transform) };
        lamp.toEnable[0].SetActive(false);
        // From the core hall, the rift offers the plain hall as common and the puzzle hall as
        // rare.
        Rift(coreHall, hall, puzzleHall);

        GameObject scary = Make("ScaryThing", prefabs);
        scary.AddComponent<VeryScaryThing>().sprites = new[] { new Sprite(), new Sprite() };
        Make("Figure", scary.transform).AddComponent<SpriteRenderer>();

        // This hall is live rather than a prefab, with no parent and no root point, so it has only
        // the exit connect point at (0, 0, 10).
        GameObject startHall = Hall("StartHall", null, false);
        player.currentHall = startHall.GetComponent<HallPart>();
        GameObject deployBay = Make("DeployBay", startHall.transform);
        Body(deployBay, 1f);
        MeshRenderer dockLight = Make("DockLight", deployBay.transform).AddComponent<MeshRenderer>();
        dockLight.material = new Material();
        GameObject door = Make("Door", startHall.transform, 0f, 10f);

        HallManager manager = Make("HallManager").AddComponent<HallManager>();
        // rareHallPrefabs is drawn only while HallManager.allowRare is set, and that starts false.
        manager.commonHallPrefabs = new[] { hall };
        manager.rareHallPrefabs = new[] { coreHall };
        Make("BigCoreManager").AddComponent<BigCoreManager>();
        Make("Sky").AddComponent<FakeSpace>();
        Label("BootText", null, "ESTABLISHING LINK...").gameObject.AddComponent<DeleteTimer>().timer = 1f;

        staticOverlay = Make("StaticOverlay").AddComponent<Image>();
        player.staticOverlay = staticOverlay;
        GameObject mainPanel = Make("MainPanel");
        Label("Title", mainPanel, "DEPLOY BAY 7. LINK READY.");
        // The button is the label's own object, so hiding mainPanel hides it and Program then
        // refuses the start command.
        GameObject startButton = Label("StartButton", mainPanel, "[ START ]").gameObject;

        GameObject connectionLost = Make("ConnectionLost");
        Label("LostText", connectionLost, "CONNECTION LOST");
        connectionLost.SetActive(false);
        GameObject info1 = Make("InfoPanel1");
        foreach (string text in new[] { "LOCATION", "X:", "Y:", "Z:", "SPARK CHARGE", "" })
        {
            Label("Text", info1, text);
        }
        InfoPanel1 infoPanel1 = info1.AddComponent<InfoPanel1>();
        infoPanel1.player = player;
        infoPanel1.deployBay = deployBay;
        infoPanel1.endlessSet = new[] { endlessHall };
        infoPanel1.connectionLostScreen = connectionLost;
        infoPanel1.staticSound = connectionLost.AddComponent<AudioSource>();
        infoPanel1.scaryThingPrefab = scary;
        infoPanel1.viewierBlock = Make("ViewBlock");
        GameObject info2 = Make("InfoPanel2");
        foreach (string text in new[] { "SCAN", "", "" })
        {
            Label("Text", info2, text);
        }
        info2.AddComponent<InfoPanel2>().player = player;

        IntroScene intro = Make("IntroScene").AddComponent<IntroScene>();
        intro.player = playerObject.transform;
        intro.door = door.transform;
        intro.playerLight = playerLight;
        intro.dockLight = dockLight;
        IntroPanel introPanel = Make("IntroPanel").AddComponent<IntroPanel>();
        introPanel.staticOverlay = staticOverlay;
        introPanel.player = player;
        introPanel.mainPanel = mainPanel;
        introPanel.infoPanels = new[] { info1, info2 };
        introPanel.inScene = intro;

        GameObject menuObject = Make("Menu");
        GameMenuButtons menu = menuObject.AddComponent<GameMenuButtons>();
        GameObject menuButton = Label("MenuButton", menuObject, "[ MENU ]").gameObject;
        GameObject resetButton = Label("ResetButton", menuObject, "[ RESET ]").gameObject;
        GameObject quitButton = Label("QuitButton", menuObject, "[ QUIT ]").gameObject;
        menu.toHide = new[] { resetButton, quitButton };

        // The keys match Program's command words; each Action is bound to this build's instance,
        // and a reload replaces the whole dictionary.
        buttons = new Dictionary<string, (GameObject, Action)>
        {
            ["start"] = (startButton, introPanel.StartButtonPressed),
            ["menu"] = (menuButton, menu.showHideClicked),
            ["reset"] = (resetButton, menu.resetClicked),
            ["quit"] = (quitButton, menu.quitClicked),
        };
    }

    /// <summary>
    /// Parenting comes first and keeps the new object at the world origin; then the local position
    /// and yaw are set directly, so x, z and yaw are always in the parent's space and the height is
    /// always 0.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float z = 0f, float yaw = 0f)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, 0f, z);
        made.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        return made;
    }

    static SphereCollider Body(GameObject owner, float radius, bool isTrigger = false)
    {
        SphereCollider body = owner.AddComponent<SphereCollider>();
        body.radius = radius;
        body.isTrigger = isTrigger;
        return body;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent?.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A hall with its root point (unless it is the start), its exit point and its detector.
    static GameObject Hall(string name, Transform parent, bool withRoot = true)
    {
        GameObject hall = Make(name, parent);
        HallPart part = hall.AddComponent<HallPart>();
        var points = new List<HallConnectPoint>();
        if (withRoot)
        {
            // The root point stands at the hall's origin turned 180 degrees, facing back out; the
            // exit is 10 m ahead and faces on.
            points.Add(Point(part, 0f, 180f, true));
        }
        points.Add(Point(part, 10f, 0f, false));
        part.connectPoints = points.ToArray();
        Make("Detector", hall.transform, 0f, 5f).AddComponent<NotVisibleDetector>();
        return hall;
    }

    static HallConnectPoint Point(HallPart part, float z, float yaw, bool isRoot)
    {
        GameObject pointObject = Make(isRoot ? "RootPoint" : "ExitPoint", part.transform, 0f, z, yaw);
        // The trigger lies just inside its own hall, so that walking on enters one hall at a time.
        Body(pointObject, 1.5f, true).center = new Vector3(0f, 0f, -1.5f);
        HallConnectPoint point = pointObject.AddComponent<HallConnectPoint>();
        point.isRoot = isRoot;
        point.parrentPart = part;
        return point;
    }

    // A switch 3 m from (0, 0, z) of its parent, at a yaw from the parent's forward.
    static T Switch<T>(string name, Transform parent, float z, float yaw, float cost) where T : SparkDetector, new()
    {
        // The offset (3 sin yaw, 3 cos yaw) follows Quaternion.Euler's yaw, so positive angles
        // turn right toward +x; the switch itself is not rotated.
        double radians = yaw * Math.PI / 180.0;
        GameObject switchObject = Make(name, parent, 3f * (float)Math.Sin(radians), z + 3f * (float)Math.Cos(radians));
        switchObject.AddComponent<MeshRenderer>().material = new Material();
        Body(switchObject, 0.8f);
        T detector = switchObject.AddComponent<T>();
        detector.powerRequired = cost;
        detector.toDisable = new GameObject[0];
        detector.toEnable = new GameObject[0];
        return detector;
    }

    static void Rift(GameObject hall, GameObject newCommon, GameObject newRare)
    {
        GameObject riftObject = Make("Rift", hall.transform, 0f, 9f);
        // Closed until the rift opens, as the prefab is saved.
        Body(riftObject, 1f, true).enabled = false;
        Portal rift = riftObject.AddComponent<Portal>();
        rift.portalThing = Make("RiftGlow", riftObject.transform);
        rift.beforeP = Make("RiftFrame", riftObject.transform);
        rift.afterP = Make("RiftScar", riftObject.transform);
        // The scar starts hidden, while the glow and frame show.
        rift.afterP.SetActive(false);
        rift.newCommonPrefabs = new[] { newCommon };
        rift.newRarePrefabs = new[] { newRare };
    }
}
