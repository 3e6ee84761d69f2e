/*
 * Drives the racing scripts through scene tests: each test builds a small scene with the helpers
 * below, advances time with Host.Step or Host.Run, then asserts on positions, speeds, ranks,
 * animator flags and playing audio sources. Race builds the RaceManager, its five-node path and a
 * ground box, and stores nodes and ground in fields that later steps read, so it has to run before
 * a test touches either. Racer, Player and Ai build cars in the prefab's shape, with the driver's
 * controller on a body under a root that holds Car_Controller and Statistics; Col and Car climb
 * back to that root. Audio gives each controlAudio list two clips named by index, so Playing can
 * find a source by its clip's name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The racers: the racing kit's replacement, the cars' own controllers, camera, sounds and track hazards.</summary>
public class RacersTests : SceneTest
{
    // The race path: a closed loop of five nodes; the grid lies between the last node and the first.
    static readonly Vector3[] Loop = { Z(20), Z(60), new(40, 0, 60), new(40, 0, 0), Z(0) };
    /// <summary>
    /// Filled by Race in Loop order, so nodes[i] sits at Loop[i].
    /// </summary>
    Transform[] nodes;
    /// <summary>
    /// Set by Race; tests deactivate it to leave cars with no ground, or retag it as Dressing.
    /// </summary>
    GameObject ground;

    static Vector3 Z(float z) => new Vector3(0, 0, z);

    RaceManager Race()
    {
        var rm = Make<RaceManager>();
        rm.pathContainer = Make("Path").transform;
        // Each node is named Node plus its index and parented to pathContainer in Loop order, the
        // order the ranking assertions count nodes in.
        nodes = Loop.Select((p, i) => { var n = Make("Node" + i, rm.pathContainer).transform; n.position = p; return n; }).ToArray();
        ground = Make("Ground", null, typeof(BoxCollider));
        // Centred under the loop and 200 wide, the box covers every node; with centre y -1 and
        // height 1 its top face is at y -0.5.
        ground.transform.position = new Vector3(20, -1, 30); ground.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        ground.layer = LayerMask.NameToLayer("Ground");
        return rm;
    }

    // A racer as the car prefabs hold it: the car (Rigidbody, Car_Controller, Statistics), its collider (PlayCol/OppCol,
    // colliderController) and its body with the driver's controller T and the Driver animator.
    static T Racer<T>(string tag, Vector3 at, string colTag, bool active = true) where T : Component
    {
        // The car stays inactive while its parts are added, so no component wakes before the rest
        // exist; the final SetActive wakes them together or leaves the car asleep when active is
        // false.
        var car = new GameObject(tag); car.SetActive(false); car.tag = tag; car.transform.position = at;
        car.AddComponent<Rigidbody>(); car.AddComponent<Car_Controller>(); car.AddComponent<Statistics>();
        // The collider child carries colTag, PlayCol or OppCol, and is what Col hands to the
        // hazards.
        Make("Col", car.transform, typeof(BoxCollider), typeof(colliderController)).tag = colTag;
        var body = Make<T>("Body", car.transform);
        Make<Animator>("Driver", body.transform);
        car.SetActive(active);
        return body;
    }

    static CarControllerPlayer Player(float z, bool active = true)
    {
        var p = Racer<CarControllerPlayer>("Player", Z(z), "PlayCol", active);
        // Searches inactive children too, so it also works on cars built with active false.
        p.Driver = p.GetComponentInChildren<Animator>(true);
        return p;
    }

    static CarAIController Ai(float z)
    {
        var ai = Racer<CarAIController>("AI", Z(z), "OppCol");
        // The AI's links to its car are set by hand: Car is the body's parent, the root, and CCAI
        // and S are taken from it.
        ai.Car = ai.transform.parent; ai.CCAI = ai.Car.GetComponent<Car_Controller>(); ai.S = ai.Car.GetComponent<Statistics>();
        ai.Driver = ai.GetComponentInChildren<Animator>();
        // A second, hidden animator; with SelectedChar and indSelected both 3 the swap test
        // expects it to replace Driver.
        ai.DriverA = Make<Animator>("DriverA", ai.transform); ai.DriverA.gameObject.SetActive(false);
        ai.indSelected = 3;
        return ai;
    }

    static controlAudio Audio()
    {
        var a = Make<controlAudio>();
        // Names are the prefix plus 0 or 1, e.g. damage0 and damage1, so a clip index maps to a
        // name Playing can look up.
        AudioClip[] Clips(string n) => new[] { Clip(1, n + 0), Clip(1, n + 1) };
        a.weapon = Clips("weapon"); a.damage = Clips("damage"); a.avatarWeapon = Clips("use"); a.avatarHit = Clips("hit"); a.avatarJump = Clips("jump");
        return a;
    }

    /// <summary>
    /// Single throws unless exactly one playing source has that clip, so each call also checks that
    /// no other copy plays.
    /// </summary>
    static Transform Playing(string clip) => Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == clip).transform;
    /// <summary>
    /// Compares by distance, within 0.01 units unless by is given, and puts both vectors in the
    /// failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float by = 0.01f) => Assert.True((expected - actual).magnitude < by, $"{expected} != {actual}");
    /// <summary>
    /// From any part of a racer, climbs to the root and returns the collider on its
    /// colliderController child, the argument hazards get in their trigger messages.
    /// </summary>
    static Collider Col(Component car) => car.transform.root.GetComponentInChildren<colliderController>().GetComponent<Collider>();
    static Transform Car(Component c) => c.transform.root;

    [Fact]
    public void RacingKitCarDrivesToTopSpeedTurnsPullsHarderInLowGearsAndRespawns()
    {
        // A bare Car_Controller with no race: torque 10 and full throttle must reach topSpeed 36
        // within 3 s.
        var cc = Make("Car", null, typeof(Rigidbody), typeof(Car_Controller)).GetComponent<Car_Controller>();
        var rb = cc.GetComponent<Rigidbody>();
        cc.engineTorque = 10; cc.topSpeed = 36; cc.motorInput = 1;
        Host.Run(3);
        Assert.Equal(36, cc.currentSpeed, 2); // 10 m/s: held at its top speed
        // Covering 15 to 30 m in 3 s means it never passed 10 m/s and reached it along the way.
        Assert.InRange(rb.position.z, 15, 30);
        cc.steerInput = 1; Host.Run(1);
        Assert.InRange(cc.transform.eulerAngles.y, 55, 65); // full lock, 60 degrees a second to the right
        Near(cc.transform.forward * 10, rb.velocity); // the velocity turned with the car

        cc.steerInput = 0; cc.transform.rotation = Quaternion.identity;
        // Gain sets 9 m/s forward, runs one physics step and returns the speed added, so two calls
        // compare the pull at 32.4 km/h under two gear setups.
        float Gain() { rb.velocity = Z(9); Host.Step(); return rb.velocity.z - 9; }
        cc.topSpeed = 72;
        float topGear = Gain(); // 32.4 km/h: the top gear of 36 km/h
        cc.RecalculateGearRatio();
        // With topSpeed 72 and gears recalculated, 32.4 km/h falls in the third gear, expected to
        // pull three times as hard as the top gear at 36.
        Assert.Equal(3 * topGear, Gain(), 3); // third of five gears up to 72 km/h

        cc.controllable = false; rb.velocity = Z(5); // uncontrollable: it rolls on
        // Respawn on node 1 after 0.5 s; at 0.4 s the car still rolls at 5 m/s, which is 18 km/h.
        Race().RespawnRacer(cc.transform, nodes[1], 0.5f);
        Host.Run(0.4f);
        Assert.Equal(18, cc.currentSpeed, 3);
        Host.Run(0.2f); // on the node, facing node 2, at rest
        // Node 1 is at (0,0,60) and node 2 at (40,0,60), so facing node 2 means a forward of +x.
        Near(nodes[1].position, rb.position); Near(Vector3.right, cc.transform.forward); Assert.Equal(0, cc.currentSpeed);
    }

    [Fact]
    public void StatisticsPassNodesAndRaceManagerRanksByNodesThenDistance()
    {
        Race();
        // Bare Statistics at z 40, 25 and 10 on the first leg, from node 4 at z 0 through node 0
        // at 20 to node 1 at 60.
        Statistics S(float z) { var s = Make<Statistics>(); s.transform.position = Z(z); return s; }
        var a = S(40); var b = S(25); var c = S(10);
        Host.Step();
        // C at z 10 has not reached node 0, so its last passed node is node 4, at the grid.
        Assert.Equal((1, nodes[0], 0, nodes[4]), (a.currentNodeNumber, a.lastPassedNode, c.currentNodeNumber, c.lastPassedNode));
        Assert.Equal((1, 2, 3), (a.rank, b.rank, c.rank)); // A and B passed node 0; A is nearer node 1
        c.transform.position = new Vector3(20, 0, 62); // C cuts past nodes 0 and 1, one a frame
        Host.Step(); Host.Step();
        // With two nodes passed C leads; A and B, one node each, keep their order by distance to
        // node 1.
        Assert.Equal((2, nodes[1], 2, 3, 1), (c.currentNodeNumber, c.lastPassedNode, a.rank, b.rank, c.rank));
    }

    [Fact]
    public void AiControllerSwapsDriverTakesPlaceLeansRespawnsOnDressingAndRestPos()
    {
        Race(); Player(10);
        // SelectedChar equal to indSelected 3 is the case in which the driver swap below is
        // expected.
        PlayerPrefs.SetInt("SelectedChar", 3);
        var ai = Ai(40); var first = ai.Driver;
        Make<CarPositionSystem>().CAC = new[] { ai };
        // Steering right by 0.5 is expected to set the animator's Der flag and clear Izq.
        ai.CCAI.steerInput = 0.5f;
        Host.Step(); Host.Step();
        Assert.Equal((ai.DriverA, false, true), (ai.Driver, first.gameObject.activeSelf, ai.DriverA.gameObject.activeSelf));
        // poscar 1: the AI at z 40 is ahead of the player at z 10.
        Assert.Equal((1, 1, true, false), (ai.poscar, ai.ind, ai.Driver.GetBool("Der"), ai.Driver.GetBool("Izq")));
        Assert.Equal(new[] { ai }, ai.CC); // the AI racers, through CarPositionSystem and RaceManager
        // Retagging the ground Dressing must respawn the AI within one step, on node 0, its last
        // passed node.
        ground.tag = "Dressing"; Host.Step();
        Near(nodes[0].position, ai.Car.position); // at once back on the last passed node

        ground.tag = "Untagged";
        // RestPos is given WayPoints, a car mesh and four wheel meshes; with ind 1 it targets
        // nodes[1].
        ai.WayPoints = nodes; ai.CarMesh = Make("Mesh"); ai.WheelsMesh = Enumerable.Range(0, 4).Select(i => Make("Wheel")).ToArray();
        ai.RestPos(); Host.Run(0.45f);
        Near(nodes[1].position + Vector3.up * 3, ai.Car.position); // on WayPoints[ind], lifted
        // During the rest the car is uncontrollable and on layer 10, and controllable again within
        // another 0.5 s.
        Assert.Equal((false, 10), (ai.CCAI.controllable, ai.Car.gameObject.layer));
        Host.Run(0.5f);
        Assert.True(ai.CCAI.controllable);
    }

    [Fact]
    public void AiRespawnsAfter3sWithoutGroundButNotInASpiral()
    {
        Race(); Player(10); var ai = Ai(40);
        Host.Step();
        ground.SetActive(false);
        // After 2.9 s with no ground z is still 40; just past 3 s the AI is back on node 0.
        Host.Run(2.9f);
        Assert.Equal(40, ai.Car.position.z, 3);
        Host.Run(0.2f);
        Near(nodes[0].position, ai.Car.position);
        // With isInSpiral set, 4 s off the ground must leave it where it is.
        ai.isInSpiral = true; ai.Car.position = Z(40);
        Host.Run(4);
        Assert.Equal(40, ai.Car.position.z, 3);
    }

    [Fact]
    public void CarAiSteersThroughItsLaneAtItsTopSpeed()
    {
        // The player starts far behind at z -50, the AI at z 0 on the grid.
        Race(); Player(-50); var ai = Ai(0);
        var brain = ai.Car.gameObject.AddComponent<CarAI>();
        brain.CI = ai; brain.topSpeed = brain.speedB = 50; brain.canmove = true; // as RandomCharacterSelect sets an easy race
        brain.pathGroup = Make("Lane").transform;
        // Both lane points lie at x 10, to the right of the AI facing +z, so steering must be
        // positive.
        var points = new[] { new Vector3(10, 0, 30), new Vector3(10, 0, 90) }.Select(p => { var t = Make("P", brain.pathGroup).transform; t.position = p; return t; }).ToArray();
        Host.Step(); Host.Step();
        // After two steps CarAI has copied its topSpeed to the car, holds full throttle and uses
        // the same Driver animator.
        Assert.Equal((50f, 1f, ai.Driver), (ai.CCAI.topSpeed, ai.CCAI.motorInput, brain.Driver));
        Assert.InRange(ai.CCAI.steerInput, 0.3f, 1); // point 0 lies to the right
        // Drive until within 5 m of point 0, for at most 300 steps.
        for (int i = 0; i < 300 && (ai.Car.position - points[0].position).magnitude >= 5; i++) Host.Step();
        RaceManager.instance.RespawnRacer(ai.Car, nodes[4], 0); Host.Step(); // put back behind point 0, it steers to it again
        Assert.InRange(ai.CCAI.steerInput, 0.5f, 1);
        // Closest approach to each point over up to 600 steps, stopping once point 1 is within 5
        // m; both must come within 5 m.
        float[] nearest = { 1e9f, 1e9f };
        for (int i = 0; i < 600 && nearest[1] >= 5; i++)
        {
            Host.Step();
            for (int k = 0; k < 2; k++) nearest[k] = Math.Min(nearest[k], (ai.Car.position - points[k].position).magnitude);
        }
        Assert.True(nearest[0] < 5 && nearest[1] < 5);
        Assert.InRange(ai.CCAI.currentSpeed, 45, 50.1f);
        // Clearing canmove must zero throttle and steering within one step.
        brain.canmove = false; Host.Step();
        Assert.Equal((0f, 0f), (ai.CCAI.motorInput, ai.CCAI.steerInput));
    }

    [Fact]
    public void VehicleControllerRacesTheGaragesCarDrivenWhileCanMove()
    {
        var cam = Make<CarCam>("Camera");
        PlayerPrefs.SetInt("SelectedCar", 1); // as garageController.SaveSelected wrote it
        // Three player cars built inactive at z 0, 5 and 10; only index 1 must be switched on.
        var cars = Enumerable.Range(0, 3).Select(i => Player(5 * i, false)).ToArray();
        // The holder starts inactive so Cars is set before vehicleController wakes.
        var holder = new GameObject("Vehicle"); holder.SetActive(false);
        var vc = holder.AddComponent<vehicleController>();
        vc.Cars = cars.Select(c => Car(c).gameObject).ToArray();
        holder.SetActive(true);
        Host.Step();
        Assert.Equal(new[] { false, true, false }, vc.Cars.Select(c => c.activeSelf));
        // The selected car's controller becomes vc.CP and CarControllerPlayer.CCP, and its root
        // becomes the camera's carObj.
        Assert.Equal((cars[1], cars[1], Car(cars[1])), (vc.CP, CarControllerPlayer.CCP, cam.carObj));
        // Thirty frames of up arrow each: speed stays 0 until CanMove is set, then passes 10.
        void Drive() { for (int i = 0; i < 30; i++) { Host.PressKey(KeyCode.UpArrow); Host.Step(); } }
        Drive();
        Assert.Equal(0, cars[1].C_C.currentSpeed);
        vc.CanMove = true; Drive();
        Assert.True(cars[1].C_C.currentSpeed > 10);
    }

    [Fact]
    public void CarCamFollowsItsCarFromBehindAndAbove()
    {
        // Starts far off at (0,10,-50); 2 s let it catch up.
        var cam = Make<CarCam>("Camera"); cam.transform.position = new Vector3(0, 10, -50);
        var car = cam.carObj = Make("Car").transform;
        Host.Run(2);
        Near(new Vector3(0, 2.5f, -6), cam.transform.position); // behind and above
        // Facing +x, behind the car is x 30 - 6 = 24 at the same height, and the camera must look
        // at the car.
        car.position = new Vector3(30, 0, 0); car.rotation = Quaternion.Euler(0, 90, 0);
        Host.Run(2);
        Near(new Vector3(24, 2.5f, 0), cam.transform.position);
        Near((car.position - cam.transform.position).normalized, cam.transform.forward);
    }

    [Fact]
    public void ControlAudioPlaysTheClipAtThePlace()
    {
        var audio = Audio();
        var car = Make("Car").transform; car.position = new Vector3(3, 0, 4);
        var spot = Make("Spot").transform; spot.position = new Vector3(-2, 0, 0);
        // The bool decides parenting: damage1 follows car from its position, weapon0 stays
        // unparented at spot's position.
        audio.WrapperPlaySound(1, car, "damage", true);
        audio.WrapperPlaySound(0, spot, "weapon", false);
        // Per the assertion, arguments 0 and 1 give the avatarWeapon clip use1, parented to car.
        audio.WrapperPlaySoundAvatar(0, 1, car);
        Assert.Equal((car, car.position, null, spot.position, car), (Playing("damage1").parent, Playing("damage1").position,
            Playing("weapon0").parent, Playing("weapon0").position, Playing("use1").parent));
        Host.Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType<AudioSource>()); // each source goes with its clip
    }

    [Fact]
    public void PlayerTakesPlaceLeansAndAsTheAiSoundsAndJumpsAndNotLandedIn3sIsRespawned()
    {
        Race(); Audio();
        // indAudio 1 gives the AI the avatar clips ending in 1; the player's end in 0.
        var ai = Ai(40); ai.indAudio = 1;
        // At z 30 behind the AI at 40 the player is second; steering left sets Izq.
        var player = Player(30); player.C_C.steerInput = -0.5f;
        Host.Step(); Host.Step();
        Assert.Equal((player, Car(player), 2, 1, true, false), (CarControllerPlayer.CCP, player.C_C.transform, player.poscar, player.ind, player.Driver.GetBool("Izq"), player.Driver.GetBool("Der")));
        player.WrapperSoundHit();
        Assert.Same(player.transform, Playing("hit0").parent); // the player is avatar 0
        var ramp = Make<JumpCollider>("Ramp");
        // Trigger messages with each racer's collider, as a trigger contact sends; each driver
        // gets Jump and plays its own jump clip on its body.
        ramp.SendMessage("OnTriggerEnter", Col(ai));
        ramp.SendMessage("OnTriggerEnter", Col(player));
        Assert.Equal((true, true), (ai.Driver.GetBool("Jump"), player.Driver.GetBool("Jump")));
        Assert.Equal((ai.transform, player.transform), (Playing("jump1").parent, Playing("jump0").parent));
        Host.Run(0.15f);
        // Within 0.15 s the player's Jump flag is cleared.
        Assert.False(player.Driver.GetBool("Jump"));
        // At y 5 over no ground: z stays 45 for 2.7 s, then just past 3 s the car is back on node
        // 0.
        ground.SetActive(false); Car(player).position = new Vector3(0, 5, 45);
        Host.Run(2.7f);
        Assert.Equal(45, Car(player).position.z, 3); // still flying
        Host.Run(0.2f);
        Near(nodes[0].position, Car(player).position);
    }

    [Fact]
    public void HazardsSwitchGravityStopMarkTheSpiralAndRespawn()
    {
        Race(); var ai = Ai(40); var player = Player(30);
        Host.Step();
        var body = Car(player).GetComponent<Rigidbody>();
        // switchGravity turns gravity off; stopCars on a collision turns it back on and clears
        // isKinematic.
        Make<switchGravity>().SendMessage("OnTriggerEnter", Col(player));
        Assert.False(body.useGravity);
        body.isKinematic = true;
        Make<stopCars>().SendMessage("OnCollisionEnter", new Collision(Col(player)));
        Assert.Equal((true, false), (body.useGravity, body.isKinematic));

        // With enterSpiral set, entering marks both the controller and the Statistics of each
        // racer.
        var spiral = Make<manageCamSpiral>(); spiral.enterSpiral = true;
        spiral.SendMessage("OnTriggerEnter", Col(ai)); spiral.SendMessage("OnTriggerEnter", Col(player));
        Assert.True(ai.isInSpiral && ai.S.isInSpiral && player.isInSpiral && Car(player).GetComponent<Statistics>().isInSpiral);

        ai.Car.position = Car(player).position = Z(55); // past node 0
        Make<resetPlayer>().SendMessage("OnTriggerEnter", Col(ai));
        // resetPlayer and spikesTrap each send the racer to node 0, its last passed node.
        Make<spikesTrap>().SendMessage("OnTriggerEnter", Col(player));
        Near(nodes[0].position, ai.Car.position); Near(nodes[0].position, Car(player).position);
    }

    [Fact]
    public void TrainKnocksTheOpponentUncontrollableFor2s()
    {
        Race(); var player = Player(30); var ai = Ai(40);
        // A child of the player's car 2 m ahead, so the bumper moves with the player.
        var bumper = Make<train>("TrainBumper", Car(player)); bumper.transform.localPosition = Z(2);
        // Even at mass 1000 the AI must leave at over 5 m/s, moving upward.
        var rb = ai.Car.GetComponent<Rigidbody>(); rb.mass = 1000;
        Host.Step();
        bumper.SendMessage("OnTriggerEnter", Col(ai));
        // The hit makes the AI uncontrollable and ignores collisions between the two colliders;
        // just over 2 s later both are undone.
        Assert.Equal((false, true), (ai.CCAI.controllable, Physics.GetIgnoreCollision(Col(ai), Col(player))));
        Assert.True(rb.velocity.magnitude > 5 && rb.velocity.y > 0);
        Host.Run(2.05f);
        Assert.Equal((true, false), (ai.CCAI.controllable, Physics.GetIgnoreCollision(Col(ai), Col(player))));
    }

    [Fact]
    public void ShowSppedShowsThePlayersSpeed()
    {
        var text = Make<Text>("Speed"); text.gameObject.AddComponent<showSpped>();
        Host.Step();
        // The car tagged Player appears only after a step; controllable false leaves it rolling at
        // 10 m/s.
        var car = Make("Kart", null, typeof(Rigidbody), typeof(Car_Controller)); car.tag = "Player";
        car.GetComponent<Car_Controller>().controllable = false;
        car.GetComponent<Rigidbody>().velocity = Z(10);
        Host.Run(0.1f);
        // 10 m/s times 3.6 is 36 km/h, shown as a whole number.
        Assert.Equal("36", text.text);
    }

    [Fact]
    public void IntroCameraFliesThenHandsOverToThePlayersCamera()
    {
        // The player camera starts enabled; the intro must turn off its Camera and AudioListener
        // while it flies.
        var player = Make("PlayerCam", null, typeof(Camera), typeof(AudioListener)).transform; player.position = new Vector3(0, 3, -6);
        var intro = Make<introCamera>();
        intro.camPlayer = player; intro.camIntro = Make("IntroCam").transform;
        intro.startPos = Make("Start").transform; intro.startPos.position = new Vector3(100, 50, 0);
        intro.endPos = Make("End").transform; intro.endPos.position = new Vector3(0, 20, 100);
        bool PlayerOn() => player.GetComponent<Camera>().enabled && player.GetComponent<AudioListener>().enabled;
        Host.Step(); Host.Step();
        Assert.False(PlayerOn());
        Near(intro.startPos.position, intro.camIntro.position);
        Host.Run(4);
        Near(Vector3.Lerp(intro.startPos.position, intro.endPos.position, 0.5f), intro.camIntro.position, 2); // halfway at 4 of 8 s
        // About 10.1 s in all: past the 8 s flight, the intro camera rests on the player camera,
        // is deactivated and hands Camera and AudioListener back.
        Host.Run(6.1f);
        Assert.Equal((true, false), (PlayerOn(), intro.camIntro.gameObject.activeSelf));
        Near(player.position, intro.camIntro.position);
    }
}
