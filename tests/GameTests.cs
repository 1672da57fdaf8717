/*
 * Drives the game as a player would, by feeding typed command lines such as "Menu Navigate 0 -1"
 * or "wait 1.1" to Program.Run, and then checks scene objects found by name, Engine state and the
 * text the game printed. Run swaps Console.Out for a buffer around the commands, so that printed
 * messages such as "Playing track menu" or "scene GameOver" can be matched. Start calls
 * Program.Start before its lines, Do sends lines to the game already running, and Play is Start
 * plus the menu steps that load "Terreno Prova". Parallel tests are switched off for the assembly
 * because every test shares the redirected console and the static Engine and Program members.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the example's scenes and typed commands.</summary>
public class GameTests
{
    /// <summary>
    /// The finally block puts the old writer back even when a command throws, so a failing test
    /// does not leave later output captured in a dead buffer.
    /// </summary>
    static string Run(bool fresh, string[] lines)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            if (fresh) Program.Start();
            foreach (string line in lines) Program.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static string Start(params string[] lines) => Run(true, lines);
    static string Do(params string[] lines) => Run(false, lines);
    /// <summary>
    /// From the starting highlight on Tutorial, one step down reaches the entry that loads "Terreno
    /// Prova" (see the stepsDown 1 case below); the last 0.1 s wait lets that load finish before
    /// the test's own lines run.
    /// </summary>
    static string Play(params string[] lines) => Start("Menu Navigate 0 -1", "wait 1.1", "Menu Submit", "wait 0.1") + Do(lines);

    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static Vector3 Position(string name) => Find(name).transform.position;
    static GameObject[] Gears() => Engine.Live().Where(o => o.tag == "Pickup").ToArray();
    /// <summary>
    /// With these flags GetField looks only for non-public instance fields of the runtime type
    /// itself, and it returns null if there is none, so a renamed field makes SetValue throw.
    /// </summary>
    static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// The tolerance is 0.05 units of straight-line distance, so the check allows drift on every
    /// axis at once.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.05f, actual + " is not " + expected);

    /// <summary>
    /// Gives the comma-joined names of every Menu child whose gradient preset is "selected", so an
    /// equality check with a single name also proves that exactly one entry is lit.
    /// </summary>
    static string Highlighted() => string.Join(",", Find("Menu").transform.Cast<Transform>()
        .Where(t => t.GetComponent<TextMeshProUGUI>().colorGradientPreset.name == "selected").Select(t => t.gameObject.name));

    [Fact]
    public void MenuNavigationMovesOneEntryPerTimerAndWraps()
    {
        // The second input arrives before the navigation timer has run out and is dropped, so only
        // the first move, which wraps from Tutorial up to Credits, shows.
        Start("Menu Navigate 0 1", "Menu Navigate 0 -1");
        Assert.Equal("Credits", Highlighted());
        Do("wait 1.1", "Menu Navigate 0 -1");
        Assert.Equal("Tutorial", Highlighted());
        // A push of magnitude 0.5 moves nothing and does not start the timer, because the 0.6 push
        // straight after it moves at once; the threshold therefore lies between the two.
        Do("wait 1.1", "Menu Navigate 0 -0.5");
        Assert.Equal("Tutorial", Highlighted());
        Do("Menu Navigate 0 -0.6");
        Assert.Equal("Play", Highlighted());
    }

    [Theory]
    [InlineData(0, "Tutorial")]
    [InlineData(1, "Terreno Prova")]
    [InlineData(3, "Credits")]
    public void MenuSubmitLoadsTheChosenScene(int stepsDown, string scene)
    {
        Start();
        // The menu order downward is Tutorial, the play entry, the quit entry and Credits, and
        // each step waits 1.1 s so that the navigation timer lets the next step through.
        for (int i = 0; i < stepsDown; i++) Do("Menu Navigate 0 -1", "wait 1.1");
        Do("Menu Submit", "wait 0.1");
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void MenuQuitEndsTheProgram()
    {
        // Two upward moves from Tutorial pass Credits and land on the quit entry, and Submit needs
        // no wait before it to set Engine.quit.
        Start("Menu Navigate 0 1", "wait 1.1", "Menu Navigate 0 1", "Menu Submit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TutorialShowsOnePageAtATimeThenTheMenu()
    {
        // Reads the alpha of every Image under Tutorial in order, so the visible page is the
        // single 1 in the result.
        float[] Alphas() => Find("Tutorial").GetComponentsInChildren<Image>().Select(i => i.color.a).ToArray();
        Start("Menu Submit", "wait 0.1");
        Assert.Equal(new float[] { 1, 0, 0 }, Alphas());
        Do("Tutorial Submit");
        Assert.Equal(new float[] { 0, 1, 0 }, Alphas());
        // The third Submit goes past the last page, and the 0.1 s wait lets the Menu scene load.
        Do("Tutorial Submit", "Tutorial Submit", "wait 0.1");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void CreditsReturnToTheMenuAfterTimeToChange()
    {
        // The scene is still Credits after 1.9 s and is Menu by 2.1 s, which places the automatic
        // return between those two times.
        Start("Menu Navigate 0 1", "Menu Submit", "wait 1.9");
        Assert.Equal("Credits", Engine.scene);
        Do("wait 0.2");
        Assert.Equal("Menu", Engine.scene);
    }

    [Theory]
    [InlineData("GameOver", "Terreno Prova")]
    [InlineData("Victory", "Menu")]
    public void RestartLoadsRestartScene(string scene, string restartScene)
    {
        Start();
        // Engine.Load jumps straight to the scene under test, and the wait lets it build before
        // Restart Submit reaches it.
        Engine.Load(scene);
        Do("wait 0.1", "Restart Submit", "wait 0.1");
        Assert.Equal(restartScene, Engine.scene);
    }

    [Fact]
    public void MenuMusicCarriesOnAndOneMusicManagerSurvives()
    {
        // The Music object is taken before the trip Menu, Tutorial, Menu, so the checks below show
        // that this first instance survived and that reloading the menu neither left a second one
        // nor restarted the menu track.
        string output = Start();
        GameObject music = Find("Music");
        output += Do("Menu Submit", "wait 0.1", "Tutorial Submit", "Tutorial Submit", "Tutorial Submit", "wait 0.1");
        Assert.Single(Regex.Matches(output, "Playing track menu"));
        Assert.Single(Engine.Live(), o => o.tag == "Music");
        Assert.Same(music, Find("Music"));
        Assert.Same(music.GetComponent<MusicManager>(), MusicManager.musicManagerInstance);
        // Entering the play scene switches the same AudioSource to the "game" clip instead of
        // creating a new player.
        Assert.Contains("Playing track game", Do("Menu Navigate 0 -1", "wait 1.1", "Menu Submit", "wait 0.1"));
        Assert.Equal("game", music.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void MenuLocksTheCursorAndActivatesTheSecondDisplay()
    {
        Start();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.True(Display.displays[1].active);
    }

    [Fact]
    public void PlayersAndGearsSpawn()
    {
        Play();
        var timer = Get<GameOverTimer>("Game");
        Assert.Same(Find("Player1"), timer.tempP1);
        Assert.Same(Find("Player2"), timer.tempP2);
        Near(new Vector3(0, 1, 0), Position("Player1"));
        Near(new Vector3(4, 1, 0), Position("Player2"));
        Assert.Same(timer.tempP1.GetComponentInChildren<Camera>(), timer.canvasP1.worldCamera);
        Assert.Same(timer.tempP2.GetComponentInChildren<Camera>(), timer.canvasP2.worldCamera);
        // Distinct catches two gears placed on the same spot: two gears on three spawn points must
        // fill two different ones.
        var spots = Gears().Select(g => g.transform.position).Distinct().ToArray();
        Assert.Equal(2, spots.Length);
        Assert.All(spots, p => Assert.Contains(p, new[] { new Vector3(0, 1.8f, 3), new Vector3(2, 1.8f, 3), new Vector3(4, 1.8f, 3) }));
        Assert.Null(Find("SpawnP1"));
        Assert.DoesNotContain(Engine.Live(), o => o.GetComponent<PickableSpawner>() != null);
    }

    [Fact]
    public void SpawnAmountIsCappedAtTheSpawners()
    {
        Start();
        // The original builder is wrapped so that spawnAmount becomes 5 after the scene is built;
        // only 3 gears appear, so the count is capped at the number of spawners.
        Action build = Engine.scenes["Terreno Prova"];
        Engine.scenes["Terreno Prova"] = () =>
        {
            build();
            var manager = Get<PickableSpawnerManager>("Game");
            Field(manager, "spawnAmount").SetValue(manager, 5);
        };
        Do("Menu Navigate 0 -1", "wait 1.1", "Menu Submit", "wait 0.1");
        Assert.Equal(3, Gears().Length);
        Assert.Equal(3, Get<PickableSpawnerManager>("Game").PickablesSpawned());
    }

    [Fact]
    public void PlayerWalksJumpsAndLooks()
    {
        // A diagonal input for 0.5 s gives 1.414 on x and z, 2 units along the diagonal, and y is
        // capped at 1.02 to ignore a small settling height.
        Play("Player1 Move 1 1", "wait 0.5");
        Vector3 p = Position("Player1");
        Near(new Vector3(1.414f, 1, 1.414f), new Vector3(p.x, Math.Min(p.y, 1.02f), p.z));
        var animator = Get<Animator>("Player1");
        Assert.Equal(true, animator.parameters["run"]);
        Do("Player1 Move 0 0", "Player1 Jump", "wait 0.3");
        Assert.Equal(false, animator.parameters["run"]);
        Assert.True(Position("Player1").y > 2);
        // After the jump peaks above 2, another 1.5 s brings the player back to standing height,
        // between 1 and 1.05.
        Do("wait 1.5");
        Assert.InRange(Position("Player1").y, 1f, 1.05f);

        Transform camera = Find("Player1").transform.GetChild(0);
        // 1.8 s of full yaw input turns the body 90° to face +x; the downward look ends with a
        // forward.y of about -0.866, a pitch of 60°, and releasing the input levels the camera
        // again within 1 s.
        Do("Player1 Look 1 0", "wait 1.8", "Player1 Look 0 -1", "wait 2");
        Near(Vector3.right, Find("Player1").transform.forward);
        Assert.InRange(camera.forward.y, -0.87f, -0.86f);
        Do("Player1 Look 0 0", "wait 1");
        Assert.InRange(camera.forward.y, -0.01f, 0.01f);
    }

    [Fact]
    public void SwitchUnlocksTheDoorWhoseMotorThenReverses()
    {
        // Player2 turns to face +x before interacting; this pair of interactions sets the motor to
        // 90 but leaves the light red.
        Play("Player2 Look 1 0", "wait 1.8", "Player2 Look 0 0", "Player2 Interact", "Player1 Interact");
        var door = Get<HingeJoint>("Door");
        Material light = Get<Renderer>("Light").material;
        Assert.Equal(90, door.motor.targetVelocity);
        Assert.Equal(Color.red, light.colors["_BaseColor"]);
        // Player1 turns to face -x, and its interaction there turns the light green; after that,
        // each Player2 interaction flips the motor's sign.
        Do("Player1 Look -1 0", "wait 1.8", "Player1 Look 0 0", "Player1 Interact");
        Assert.Equal(Color.green, light.colors["_BaseColor"]);
        Do("Player2 Interact");
        Assert.Equal(-90, door.motor.targetVelocity);
        Do("Player2 Interact");
        Assert.Equal(90, door.motor.targetVelocity);
    }

    [Fact]
    public void GearsAreCarriedToTheHubUntilVictory()
    {
        Play();
        GameObject[] gears = Gears();
        // One gear is placed at the (0, 1.8, 3) spot in front of Player1 and the other far off, so
        // that Pickup can only reach the first.
        gears[0].transform.position = new Vector3(0, 1.8f, 3);
        gears[1].transform.position = new Vector3(10, 1.8f, 10);
        GameObject player = Find("Player1");
        Do("Player1 Pickup");
        Transform gear = gears[0].transform;
        Assert.Same(player.transform.GetChild(0).GetChild(0), gear.parent);
        // While carried, the gear is kinematic and its collider is off, so it neither moves on its
        // own nor blocks its holder.
        Assert.True(gear.GetComponent<Rigidbody>().isKinematic);
        Assert.False(gear.GetComponent<Collider>().enabled);
        Quaternion held = gear.rotation;
        // A 180° turn (3.6 s at 90° per 1.8 s) followed by a walk leaves the gear's local y
        // rotation unchanged, so it turns with the camera it hangs from.
        Do("Player1 Look 1 0", "wait 3.6", "Player1 Look 0 0", "Player1 Move 0 1", "wait 2", "Player1 Move 0 0");
        Assert.Equal(held.y, gear.localRotation.y);

        Do("Player1 Pickup");
        Assert.Null(gear.parent);
        // Dropping puts the gear at the player's position plus (0, 0.5, -1.5), and the wait that
        // follows counts it at TVHub, so this drop point overlaps the hub.
        Near(player.transform.position + new Vector3(0, 0.5f, -1.5f), gear.position);
        Assert.False(gear.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(RigidbodyConstraints.FreezeAll, gear.GetComponent<Rigidbody>().constraints);
        Assert.True(gear.GetComponent<Collider>().enabled && gear.GetComponent<GearRotation>().enabled);
        Do("wait 0.1");
        var hub = Get<TVHub>("TVHub");
        Assert.Equal(1, hub.gearsDelivered);
        Assert.True(gear == null);
        Assert.Equal("Terreno Prova", Engine.scene);

        // The second gear is moved straight onto the hub; two deliveries load Victory.
        gears[1].transform.position = Position("TVHub");
        Do("wait 0.1");
        Assert.Equal(2, hub.gearsDelivered);
        Assert.Equal("Victory", Engine.scene);
    }

    [Fact]
    public void SafeSpotResetsOncePerCooldownAndZeroEndsTheGameOnce()
    {
        Play("wait 1");
        var timer = Get<GameOverTimer>("Game");
        var spot = Get<Renderer>("SafeSpot1");
        // The countdown starts at 60 and falls by one per second, so 1 s in it is near 59.
        Assert.InRange(timer.countdownP1, 58.9f, 59.1f);
        // Stepping back 0.3 s reaches SafeSpot1, which resets only Player1's countdown to 60 and
        // hides the spot, while Player2's goes on to about 58.7.
        Do("Player1 Move 0 -1", "wait 0.3", "Player1 Move 0 0");
        Assert.InRange(timer.countdownP1, 59.7f, 60f);
        Assert.InRange(timer.countdownP2, 58.6f, 58.8f);
        Assert.False(spot.enabled);
        // Standing on the spot for another 2 s gives no second reset, so the countdown drops to
        // about 57.85.
        Do("wait 2");
        Assert.InRange(timer.countdownP1, 57.7f, 58f);
        // The spot shows again after this 3.5 s, but the countdown falls without a reset to about
        // 54.35 (57.85 - 3.5).
        Do("Player1 Move 0 1", "wait 0.5", "Player1 Move 0 0", "wait 3");
        Assert.True(spot.enabled);
        Assert.InRange(timer.countdownP1, 54.2f, 54.5f);

        timer.countdownP2 = 0.05f;
        // Crossing zero during the 0.5 s wait loads GameOver only once, although several frames
        // run after zero.
        Assert.Single(Regex.Matches(Do("wait 0.5"), "scene GameOver"));
        timer.CountdownResetP1();
        // A reset called after the game has ended leaves the countdown below 60.
        Assert.NotEqual(60, timer.countdownP1);
    }

    [Fact]
    public void HudFadesWithEachCountdownAndPointsToThePartner()
    {
        Play("Player1 Move 0 -1", "wait 0.3", "Player1 Move 0 0", "wait 20");
        var timer = Get<GameOverTimer>("Game");
        // The timer overlay's alpha is (1 - countdown / 60) raised to 2.5, so a countdown of 40
        // gives (1/3)^2.5, about 0.064; Player1's earlier reset keeps the two values apart.
        Assert.InRange(Get<Image>("TimerP1").color.a, MathF.Pow(1 - timer.countdownP1 / 60, 2.5f) - 1e-4f, MathF.Pow(1 - timer.countdownP1 / 60, 2.5f) + 1e-4f);
        Assert.InRange(Get<Image>("TimerP2").color.a, MathF.Pow(1 - timer.countdownP2 / 60, 2.5f) - 1e-4f, MathF.Pow(1 - timer.countdownP2 / 60, 2.5f) + 1e-4f);
        Assert.NotEqual(timer.countdownP1, timer.countdownP2);
        float[] Arrows(string player) => new[] { Get<Image>("Left" + player).color.a, Get<Image>("Right" + player).color.a };
        // Facing +z, Player1 has its partner at x 4 on its right, and Player2 sees Player1 on its
        // left; once Player1 turns to face +x, toward its partner, neither of its arrows shows.
        Assert.Equal(new float[] { 0, 1 }, Arrows("P1"));
        Assert.Equal(new float[] { 1, 0 }, Arrows("P2"));
        Do("Player1 Look 1 0", "wait 1.8", "Player1 Look 0 0", "wait 0.1");
        Assert.Equal(new float[] { 0, 0 }, Arrows("P1"));
    }

    [Fact]
    public void CrateIsPushedAndLooseGearsSpin()
    {
        // Walking along -x for 1 s pushes the crate past x -2.5 while its z stays 0; a loose
        // gear's rotation changes within the next 0.1 s.
        Play("Player1 Move -1 0", "wait 1", "Player1 Move 0 0");
        Vector3 crate = Position("Crate");
        Assert.True(crate.x < -2.5f, "crate at " + crate);
        Assert.Equal(0, crate.z);
        Quaternion before = Gears()[0].transform.rotation;
        Do("wait 0.1");
        Assert.NotEqual(before.y, Gears()[0].transform.rotation.y);
    }
}
