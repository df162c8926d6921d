/*
 * Plays the game's "Main" scene through the Program harness, one frame, held axis, button press or
 * click at a time. The constructor reseeds Random, zeroes the static progress fields, registers
 * MainScene.Build, loads the scene and runs two frames, so every test starts from the same state.
 * Tests then read results through the singletons Player.Instance, HallManager.Instance and
 * InfoPanel1.Instance and through the strings held by Text components. The helpers Begin, Visit,
 * PuzzlePanel and Face set up common positions, and Begin has to run before the player can move.
 * Test parallelization is off because the statics and singletons are shared by all tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene "Main" by frames, input and button clicks, as the start does.
public class GameTests
{
    /// <summary>
    /// Read anew on each use, because a reset or scene load replaces the Player, and an older
    /// reference then compares equal to null.
    /// </summary>
    static Player player => Player.Instance;

    /// <summary>
    /// Statics outlive each test instance, so they are cleared here before the load, and the fixed
    /// seed makes Random-driven choices repeat from run to run.
    /// </summary>
    public GameTests()
    {
        Random.InitState(1);
        Portal.portalStage = 0;
        Player.staticTime = 0f;
        InfoPanel2.timeToScan = 0f;
        Engine.scenes["Main"] = MainScene.Build;
        SceneManager.LoadScene("Main");
        Program.Frames(2);
    }

    /// <summary>
    /// Matches the whole string of any Text in the scene, so "X: 1.2 m" passes only if some Text is
    /// exactly that.
    /// </summary>
    static bool Shows(string text) => Object.FindObjectsOfType<Text>().Any(t => t.text == text);
    /// <summary>
    /// Unsigned angle in degrees between world forward and the transform's forward, from 0 to 180;
    /// a quarter turn either way gives 90.
    /// </summary>
    static float Facing(Transform t) => Vector3.Angle(Vector3.forward, t.rotation * Vector3.forward);

    static void Walk(int frames) => Program.Hold("Vertical", 1f, frames);

    // Clicks start and waits out the intro.
    static void Begin()
    {
        MainScene.buttons["start"].click();
        Program.Frames(360);
    }

    // A new hall 100 m ahead whose points spawn nothing, made the player's, with the player at its middle.
    static GameObject Visit(GameObject prefab)
    {
        // The instance's connect points are disabled so it spawns nothing around itself.
        GameObject hall = Object.Instantiate(prefab);
        Array.ForEach(hall.transform.GetComponentsInChildren<HallConnectPoint>(), p => p.enabled = false);
        hall.transform.position = new Vector3(0f, 0f, 100f);
        // Set by hand, since the hall was not reached by walking.
        player.currentHall = hall.GetComponent<HallPart>();
        // The hall sits at z 100, so the player stands 5 m past its origin.
        player.transform.position = new Vector3(0f, 0f, 105f);
        Program.Frames(2);
        return hall;
    }

    static GameObject Common() => HallManager.Instance.commonHallPrefabs[0];

    /// <summary>
    /// The first rare prefab holds the core hall, whose Portal names the next rare set; the puzzle
    /// hall built from the first of those is visited last and its AltSpark2 returned.
    /// </summary>
    static AltSpark2 PuzzlePanel()
    {
        GameObject coreHall = Visit(HallManager.Instance.rareHallPrefabs[0]);
        return Visit(coreHall.transform.GetComponentInChildren<Portal>().newRarePrefabs[0]).transform.GetComponentInChildren<AltSpark2>();
    }

    // Stands 2 m before the target, facing it.
    static void Face(Component target) => player.transform.position = target.transform.position - player.transform.rotation * Vector3.forward * 2f;

    [Fact]
    public void StartRunsTheIntroThenGivesControlBack()
    {
        IntroScene intro = Object.FindObjectsOfType<IntroScene>()[0];
        // Before start is clicked, forward input leaves the player at its spawn z of 3.
        Walk(50);
        Assert.Equal(3f, player.transform.position.z);
        MainScene.buttons["start"].click();
        Program.Frames(225);
        Assert.True(!MainScene.buttons["start"].button.activeInHierarchy && InfoPanel1.Instance.gameObject.activeSelf);
        // After 225 frames the player has been turned roughly a quarter turn from world forward.
        Assert.InRange(Facing(player.transform), 80f, 100f);
        Program.Frames(100);
        Assert.False(intro.playerLight.activeSelf);
        Program.Frames(35);
        // 225 + 100 + 35 = 360 frames, the same wait Begin uses, by which time the door has swung
        // about 102 degrees.
        Assert.InRange(Facing(intro.door), 101f, 103f);
        Assert.True(intro.playerLight.activeSelf && MainScene.staticOverlay.color.a <= 0f);
        Assert.Equal(Color.green, intro.dockLight.material.GetColor("_EmissionColor"));
        Walk(10);
        Assert.True(player.transform.position.z > 3f);
    }

    [Fact]
    public void TheMenuShowsAndHidesResetClearsTheStaticsAndQuitEnds()
    {
        var reset = MainScene.buttons["reset"];
        // Reset is hidden until the menu button is clicked.
        Assert.False(reset.button.activeInHierarchy);
        MainScene.buttons["menu"].click();
        Assert.True(reset.button.activeInHierarchy);
        Player old = player;
        Portal.portalStage = 1;
        Player.staticTime = 1f;
        reset.click();
        Program.Frames(2);
        // The old Player reads as null because the reload destroyed it, and the statics set just
        // before are back to zero.
        Assert.True(old == null && player != null && Portal.portalStage == 0 && Player.staticTime == 0f);
        bool quit = false;
        Application.quitting += () => quit = true;
        MainScene.buttons["quit"].click();
        Assert.True(quit);
    }

    [Fact]
    public void TheMouseTurnsAndPitchesAndAHeldAxisMovesEverFaster()
    {
        Begin();
        // A 90-degree yaw followed by a 30-degree pitch puts the camera's forward at y = sin 30° =
        // 0.5.
        Program.Hold("Mouse X", 90f, 1);
        Program.Hold("Mouse Y", 30f, 1);
        Assert.InRange((player.cameraT.rotation * Vector3.forward).y, 0.49f, 0.51f);
        Walk(50);
        float speed = player.rb.velocity.magnitude;
        // After the yaw, forward runs along +x, so walking raises x.
        Assert.True(player.transform.position.x > 4f);
        Walk(50);
        Assert.True(player.rb.velocity.magnitude > speed);
    }

    [Fact]
    public void HallsComeAheadAndGoBehindWithTheirPropsUntilTheDeployBayIsLost()
    {
        Begin();
        // Right after the intro, a hall two steps from the player already exists.
        Assert.Contains(Object.FindObjectsOfType<HallPart>(), h => h.hallsAwayFromPlayer == 2);
        // Captured before walking, so halls dropped on the way take their props along.
        PhysicsProp[] props = Object.FindObjectsOfType<PhysicsProp>();
        Walk(120);
        Program.Frames(2);
        Assert.Equal(0, player.currentHall.hallsAwayFromPlayer);
        Assert.Contains(props, p => p == null);
        // A captured prop is destroyed exactly when its hall reference reads null.
        Assert.True(props.All(p => (p == null) == (p.currentHallPart == null)));
        Assert.True(Shows("X: UNABLE TO") && HallManager.Instance.allowRare);
    }

    [Fact]
    public void AHallGoesUnlinkedOrAtZeroUnlessIgnoredAndARecountKeepsTheFirstPath()
    {
        HallPart[] halls = new HallPart[3];
        for (int i = 0; i < 3; i++)
        {
            halls[i] = Object.Instantiate(Common()).GetComponent<HallPart>();
        }
        // A fresh hall with nothing linked counts as disconnected, still so at a count of 1, until
        // ignoreDisconnected is set.
        Assert.True(halls[0].GetIsDisconnected());
        halls[0].hallsAwayFromPlayer = 1;
        Assert.True(halls[0].GetIsDisconnected());
        halls[0].ignoreDisconnected = true;
        Assert.False(halls[0].GetIsDisconnected());
        // A loop 0-1-2-0; the walk from 0 takes its root point first, towards 2.
        for (int i = 0; i < 3; i++)
        {
            // Both directions are linked: point 1 of each hall meets point 0 of the next, and the
            // last wraps round to the first.
            halls[i].connectPoints[1].otherConnectPoint = halls[(i + 1) % 3].connectPoints[0];
            halls[(i + 1) % 3].connectPoints[0].otherConnectPoint = halls[i].connectPoints[1];
        }
        // From hall 0 at 0, its root point leads to hall 2 at 1 and from there to hall 1 at 2;
        // hall 1 is also a direct neighbour of hall 0, yet it keeps the 2 from the first path.
        halls[0].RecursiveGetHallsAway(0, false);
        Assert.Equal(new[] { 0, 2, 1 }, halls.Select(h => h.hallsAwayFromPlayer));
    }

    [Fact]
    public void QuantumHallsFarOffGoAndThoseTwoOrThreeAwayGoOnceUnseen()
    {
        Begin();
        HallPart Put(int away, float z)
        {
            HallPart hall = Object.Instantiate(Common()).GetComponent<HallPart>();
            hall.transform.position = new Vector3(0f, 0f, z);
            hall.hallsAwayFromPlayer = away;
            hall.ignoreDisconnected = true;
            return hall;
        }
        // The halls at z 50 and z -50 differ only in being seen or unseen: the one 4 away goes
        // anyway, the one 3 away goes when unseen, and those 2 and 1 away stay.
        HallPart far = Put(4, 50f), seen = Put(2, 50f), unseen = Put(3, -50f), near = Put(1, -50f);
        Program.Frames(2);
        Assert.True(far == null && unseen == null);
        Assert.False(seen == null || near == null);
    }

    [Fact]
    public void ThePanelShowsTheWayBackRoundedThenTheStory()
    {
        Begin();
        // The readout rounds to one decimal, so 1.23 shows as 1.2, 3.46 as 3.5 and 0 as 0; the
        // charge starts at 25.
        player.transform.position = new Vector3(1.23f, 0f, 3.46f);
        Program.Frames(1);
        Assert.True(Shows("X: 1.2 m") && Shows("Y: 0 m") && Shows("Z: 3.5 m") && Shows("25 Kspks"));
        // Losing the deploy bay switches the coordinates to the UNABLE TO message, and portal
        // stage 1 then replaces it with the story text.
        Object.Destroy(InfoPanel1.Instance.deployBay);
        Program.Frames(3);
        Assert.True(Shows("X: UNABLE TO") && Shows("Y: PINPOINT"));
        Portal.portalStage = 1;
        Program.Frames(2);
        Assert.True(Shows("X: GOOD.") && Shows("Z: THE RIFT."));
    }

    [Fact]
    public void ASparkPaysForASwitchAndTheCoreSwitchOpensTheRift()
    {
        Begin();
        SparkDetector[] switches = Visit(HallManager.Instance.rareHallPrefabs[0]).transform.GetComponentsInChildren<SparkDetector>();
        LineRenderer line = player.GetComponentInChildren<LineRenderer>();
        Face(switches[1]);
        player.sparkCharge = 4f;
        Program.Press("Fire1");
        // A charge of 4 is too little for this switch, so the press spends nothing and enables
        // nothing.
        Assert.True(player.sparkCharge == 4f && !switches[1].toEnable[0].activeSelf);
        player.sparkCharge = 25f;
        Program.Press("Fire1");
        // This switch costs 5, 25 down to 20, enables its toEnable object and disables its
        // toDisable object.
        Assert.True(player.sparkCharge == 20f && switches[1].toEnable[0].activeSelf && !switches[1].toDisable[0].activeSelf);
        float alpha = line.material.color.a;
        Program.Frames(10);
        // The beam fades over the next frames and is disabled before 60 have passed.
        Assert.True(line.enabled && line.material.color.a < alpha);
        Program.Frames(50);
        Assert.False(line.enabled);
        Face(switches[0]);
        Program.Press("Fire1");
        Program.Frames(10);
        // The core switch takes the charge from 20 to 8, a cost of 12, and opens portal stage 1.
        Assert.True(player.sparkCharge == 8f && Portal.portalStage == 1);
        Assert.True(Shows("X: GOOD.") && Shows("Y: NOW F1ND"));
    }

    [Fact]
    public void AScanShowsTheNameAndTheDescriptionResolvingOverASecond()
    {
        Begin();
        GameObject hall = Visit(Common());
        Face(Object.FindObjectsOfType<PhysicsProp>().First(p => p.currentHallPart.gameObject == hall));
        Program.Press("Fire2");
        // The name appears as soon as the scan is made; the description shows only after about 50
        // frames.
        Assert.True(Shows("-[ CRATE ]-") && !Shows("SEALED. NO MARKINGS."));
        Program.Frames(50);
        Assert.True(Shows("SEALED. NO MARKINGS."));
    }

    [Fact]
    public void AnOpenRiftTakesThePlayerOnceDropsTheOtherHallsAndBringsTheNewSets()
    {
        Begin();
        GameObject hall = Visit(HallManager.Instance.rareHallPrefabs[0]);
        Portal rift = hall.transform.GetComponentInChildren<Portal>();
        HallPart other = Object.Instantiate(Common()).GetComponent<HallPart>();
        other.ignoreDisconnected = true;
        var box = new GameObject("Box");
        box.AddComponent<Rigidbody>();
        box.AddComponent<SphereCollider>();
        box.AddComponent<PhysicsProp>().currentHallPart = player.currentHall;
        // The box and the player stand in the rift while it is still closed, and the stage only
        // moves from 0 to 1.
        box.transform.position = player.transform.position = rift.transform.position;
        Program.Frames(2);
        Assert.Equal(1, InfoPanel1.Instance.stage);
        player.transform.position = new Vector3(0f, 0f, 105f);
        Portal.portalStage = 1;
        Program.Frames(2);
        // Portal stage 1 makes the rift active and spinning and moves the panel to stage 2.
        Assert.True(rift.portalThing.activeSelf && rift.spin > 0f && InfoPanel1.Instance.stage == 2);
        Walk(30);
        // Walking into the open rift moves the stage to 3, sets the static time and destroys the
        // rift.
        Assert.True(InfoPanel1.Instance.stage == 3 && Player.staticTime > 1f && rift == null);
        // The hall being visited is kept while other halls are dropped.
        Assert.True(other == null && hall != null);
        // Crossing the rift swaps in the next rare set, so the first rare prefab is now the puzzle
        // hall.
        Assert.Equal("PuzzleHall", HallManager.Instance.rareHallPrefabs[0].name);
        Program.Frames(1);
        Assert.True(Shows("X: FIND THE CORE.") && MainScene.staticOverlay.color.a > 0.9f);
    }

    [Fact]
    public void TheSwitchPairPuzzleSolvesOnlyWhenEachPairDiffers()
    {
        Begin();
        AltSpark2 panel = PuzzlePanel();
        // Yaw is cumulative, so presses here and below land at headings 30, 0, 90, 150, 0 and 30
        // degrees.
        Program.Hold("Mouse X", 30f, 1);
        Program.Press("Fire1");
        // Turning a mini on costs one charge, 25 down to 24, and shows its on-material.
        Assert.True(panel.minis[0].on && player.sparkCharge == 24f);
        Assert.Same(panel.minis[0].onM, panel.minis[0].GetComponent<MeshRenderer>().material);
        Program.Hold("Mouse X", -30f, 1);
        Program.Press("Fire1");
        Assert.False(panel.did);
        foreach (float turn in new[] { 90f, 60f, -150f })
        {
            Program.Hold("Mouse X", turn, 1);
            Program.Press("Fire1");
        }
        // The puzzle solves only after the later presses, and solving it opens portal stage 1.
        Assert.True(panel.did && Portal.portalStage == 1);
        Assert.True(Shows("X: F1ND") && Shows("Y: THE N3XT"));
        Program.Hold("Mouse X", 30f, 1);
        Program.Press("Fire1");
        // After all six presses, the charge stands at 22.
        Assert.Equal(22f, player.sparkCharge);
    }

    [Fact]
    public void OnceSolvedEachNewPuzzleSolvesItself()
    {
        Begin();
        // With the core manager at stage 2, each puzzle hall comes already solved.
        BigCoreManager.stage = 2;
        AltSpark2 panel = PuzzlePanel();
        // 25 + 12 - 3 = 34 charge, and the panel jumps to stage 98.
        Assert.True(panel.did && player.sparkCharge == 25f + 12f - 3f && InfoPanel1.Instance.stage == 98);
    }

    [Fact]
    public void TheEndlessRunEndsOnTheConnectionLostScreen()
    {
        Begin();
        InfoPanel1 panel = InfoPanel1.Instance;
        // Stage 99 is the endless run.
        panel.stage = 99;
        Walk(100);
        // After 100 frames the halls come from the endless set, now the common prefabs.
        Assert.Same(panel.endlessSet, HallManager.Instance.commonHallPrefabs);
        Assert.True(Shows("X: Y0U'R3") && Shows("Y: 12%"));
        Walk(1100);
        // After 1100 more frames the run reaches stage 100 and the hall manager is gone.
        Assert.True(panel.stage == 100 && HallManager.Instance == null && !panel.viewierBlock.activeSelf);
        bool scared = false;
        // Walks up to 300 frames while the stage stays at 100, noting whether a VeryScaryThing
        // existed on any of them.
        for (int i = 0; i < 300 && panel.stage == 100; i++)
        {
            Walk(1);
            scared |= Object.FindObjectsOfType<VeryScaryThing>().Length > 0;
        }
        Program.Frames(1);
        Program.Hold("Mouse X", 90f, 10);
        Assert.True(scared && Shows("CONNECTION LOST") && panel.staticSound.isPlaying);
        // A 90-degree mouse turn over ten frames leaves the player facing forward, so input no
        // longer turns it.
        Assert.True(MainScene.staticOverlay.color.a > 0.9f && Facing(player.transform) < 1f);
    }
}
