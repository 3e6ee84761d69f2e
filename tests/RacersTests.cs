using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The racers: the racing kit's replacement, the cars' own controllers, the camera, the sounds and the track hazards.</summary>
public class RacersTests : SceneTest
{
    // The race path: a closed loop of five nodes; the grid lies between the last node and the first.
    static readonly Vector3[] Loop = { new(0, 0, 20), new(0, 0, 60), new(40, 0, 60), new(40, 0, 0), new(0, 0, 0) };
    Transform[] nodes;

    RaceManager Race()
    {
        var rm = Make<RaceManager>();
        rm.pathContainer = Make("Path").transform;
        nodes = Loop.Select((p, i) => { var n = Make("Node" + i, rm.pathContainer).transform; n.position = p; return n; }).ToArray();
        return rm;
    }

    static GameObject Ground(string tag = "Untagged")
    {
        var g = Make("Ground", null, typeof(BoxCollider));
        g.transform.position = new Vector3(20, -1, 30); g.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
        g.tag = tag; g.layer = LayerMask.NameToLayer("Ground");   // ProjectSettings/TagManager.asset
        return g;
    }

    // A racer as the race's car prefabs hold it: the car (Rigidbody, Car_Controller, Statistics), its collider
    // (PlayCol/OppCol with colliderController) and its body with the driver's controller T and the Driver animator.
    static T Racer<T>(string tag, Vector3 at, string colTag, bool active = true) where T : Component
    {
        var car = new GameObject(tag); car.SetActive(false); car.tag = tag; car.transform.position = at;
        car.AddComponent<Rigidbody>(); car.AddComponent<Car_Controller>(); car.AddComponent<Statistics>();
        Make("Col", car.transform, typeof(BoxCollider), typeof(colliderController)).tag = colTag;
        var body = Make<T>("Body", car.transform);
        Make<Animator>("Driver", body.transform);
        car.SetActive(active);
        return body;
    }

    static CarControllerPlayer Player(Vector3 at, bool active = true)
    {
        var p = Racer<CarControllerPlayer>("Player", at, "PlayCol", active);
        p.Driver = p.GetComponentInChildren<Animator>(true);
        return p;
    }

    static CarAIController Ai(Vector3 at)
    {
        var ai = Racer<CarAIController>("AI", at, "OppCol");
        ai.Car = ai.transform.parent; ai.CCAI = ai.Car.GetComponent<Car_Controller>(); ai.S = ai.Car.GetComponent<Statistics>();
        ai.Driver = ai.GetComponentInChildren<Animator>();
        ai.DriverA = Make<Animator>("DriverA", ai.transform); ai.DriverA.gameObject.SetActive(false);
        ai.indSelected = 3;
        return ai;
    }

    static controlAudio Audio()
    {
        var a = Make<controlAudio>();
        AudioClip[] Clips(string n) => new[] { Clip(1, n + 0), Clip(1, n + 1) };
        a.weapon = Clips("weapon"); a.damage = Clips("damage"); a.avatarWeapon = Clips("use"); a.avatarHit = Clips("hit"); a.avatarJump = Clips("jump");
        return a;
    }

    static AudioSource Playing(string clip) => Object.FindObjectsOfType<AudioSource>().SingleOrDefault(s => s.isPlaying && s.clip.name == clip);
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");
    static Collider Col(Component car) => car.transform.root.GetComponentInChildren<colliderController>().GetComponent<Collider>();

    [Fact]
    public void CarControllerDrivesItsBodyToTopSpeedTurnsAndPullsHarderInLowerGears()
    {
        var cc = Make("Car", null, typeof(Rigidbody), typeof(Car_Controller)).GetComponent<Car_Controller>();
        var rb = cc.GetComponent<Rigidbody>();
        cc.engineTorque = 10; cc.topSpeed = 36; cc.motorInput = 1;
        Host.Run(3);
        Assert.Equal(36, cc.currentSpeed, 2);                       // 10 m/s, held at its top speed
        Assert.InRange(cc.transform.position.z, 15, 30);
        cc.steerInput = 1; Host.Run(1);
        Assert.InRange(cc.transform.eulerAngles.y, 55, 65);          // full lock: 60 degrees a second, to the right
        Near(cc.transform.forward * 10, rb.velocity);                // the velocity turned with the car

        cc.steerInput = 0; cc.transform.rotation = Quaternion.identity;
        float Gain() { rb.velocity = new Vector3(0, 0, 9); Host.Step(); return rb.velocity.z - 9; }
        cc.topSpeed = 72;
        float topGear = Gain();                                      // 32.4 km/h: the top gear of 36 km/h
        cc.RecalculateGearRatio();
        Assert.Equal(3 * topGear, Gain(), 3);                        // now third of five gears up to 72 km/h

        cc.controllable = false; rb.velocity = Vector3.zero; Host.Run(1);
        Assert.Equal(0, cc.currentSpeed);
    }

    [Fact]
    public void StatisticsPassTheNodesAndRaceManagerRanksByNodesThenByDistance()
    {
        Race();
        Statistics Racer(string n, float z) { var s = Make<Statistics>(n); s.transform.position = new Vector3(0, 0, z); return s; }
        var a = Racer("A", 40); var b = Racer("B", 25); var c = Racer("C", 10);
        Host.Step();
        Assert.Equal((1, nodes[0], 0, nodes[4]), (a.currentNodeNumber, a.lastPassedNode, c.currentNodeNumber, c.lastPassedNode));
        Assert.Equal((1, 2, 3), (a.rank, b.rank, c.rank));           // A and B passed node 0; A is nearer node 1
        c.transform.position = new Vector3(20, 0, 62);                // C cuts ahead past nodes 0 and 1, one a frame
        Host.Step(); Host.Step();
        Assert.Equal((2, nodes[1]), (c.currentNodeNumber, c.lastPassedNode));
        Assert.Equal((2, 3, 1), (a.rank, b.rank, c.rank));
    }

    [Fact]
    public void RespawnRacerPutsTheRacerOnTheNodeFacingTheNextAtRestAfterTheDelay()
    {
        var rm = Race();
        var rb = Make<Rigidbody>("Racer"); rb.velocity = new Vector3(0, 0, 5);
        rm.RespawnRacer(rb.transform, nodes[1], 0.5f);
        Host.Run(0.4f);
        Assert.InRange(rb.position.z, 1.9f, 2.1f);                   // still on its way
        Host.Run(0.2f);
        Near(nodes[1].position, rb.position);
        Near(Vector3.right, rb.transform.forward);                    // toward node 2
        Assert.Equal(Vector3.zero, rb.velocity);
    }

    [Fact]
    public void AiControllerSwapsItsDriverTakesPlaceAndNodeLeansAndRespawnsOverDressingAndRestPos()
    {
        Race(); Player(new Vector3(0, 0, 10)); var ground = Ground();
        PlayerPrefs.SetInt("SelectedChar", 3);
        var ai = Ai(new Vector3(0, 0, 40)); var first = ai.Driver;
        Make<CarPositionSystem>().CAC = new[] { ai };
        ai.CCAI.steerInput = 0.5f;
        Host.Step(); Host.Step();
        Assert.Equal((ai.DriverA, false, true), (ai.Driver, first.gameObject.activeSelf, ai.DriverA.gameObject.activeSelf));
        Assert.Equal((1, 1, true, false), (ai.poscar, ai.ind, ai.Driver.GetBool("Der"), ai.Driver.GetBool("Izq")));
        Assert.Equal(new[] { ai }, ai.CC);                            // the AI racers, through CarPositionSystem and RaceManager

        ground.tag = "Dressing"; Host.Step();
        Near(nodes[0].position, ai.Car.position);                     // at once back on the last passed node

        ground.tag = "Untagged";
        ai.WayPoints = nodes; ai.CarMesh = Make("Mesh"); ai.WheelsMesh = Enumerable.Range(0, 4).Select(i => Make("Wheel")).ToArray();
        ai.RestPos(); Host.Run(0.45f);
        Near(nodes[1].position + Vector3.up * 3, ai.Car.position);   // on WayPoints[ind], lifted
        Assert.Equal((false, 10), (ai.CCAI.controllable, ai.Car.gameObject.layer));
        Host.Run(0.5f);
        Assert.True(ai.CCAI.controllable);
    }

    [Fact]
    public void AiRespawnsAfterThreeSecondsWithoutGroundButNotInASpiral()
    {
        Race(); Player(new Vector3(0, 0, 10)); var ground = Ground();
        var ai = Ai(new Vector3(0, 0, 40));
        Host.Step();
        ground.SetActive(false);
        Host.Run(2.9f);
        Assert.Equal(40, ai.Car.position.z, 3);
        Host.Run(0.2f);
        Near(nodes[0].position, ai.Car.position);
        ai.isInSpiral = true; ai.Car.position = new Vector3(0, 0, 40);
        Host.Run(4);
        Assert.Equal(40, ai.Car.position.z, 3);
    }

    [Fact]
    public void CarAiSteersThroughThePointsOfItsLaneAtItsTopSpeed()
    {
        Race(); Player(new Vector3(0, 0, -50)); Ground();
        var ai = Ai(Vector3.zero);
        var brain = ai.Car.gameObject.AddComponent<CarAI>();
        brain.CI = ai; brain.topSpeed = brain.speedB = 50; brain.canmove = true;   // as RandomCharacterSelect sets an easy race
        brain.pathGroup = Make("Lane").transform;
        var points = new[] { new Vector3(10, 0, 30), new Vector3(10, 0, 90) }.Select(p => { var t = Make("P", brain.pathGroup).transform; t.position = p; return t; }).ToArray();
        Host.Step(); Host.Step();
        Assert.Equal((50f, 1f, ai.Driver), (ai.CCAI.topSpeed, ai.CCAI.motorInput, brain.Driver));
        Assert.InRange(ai.CCAI.steerInput, 0.3f, 1);                 // point 0 lies to the right
        float[] nearest = { 1e9f, 1e9f };
        for (int i = 0; i < 600; i++)
        {
            Host.Step();
            for (int k = 0; k < 2; k++) nearest[k] = Math.Min(nearest[k], (ai.Car.position - points[k].position).magnitude);
            if (nearest[1] < 5) break;
        }
        Assert.True(nearest[0] < 5 && nearest[1] < 5);
        Assert.InRange(ai.CCAI.currentSpeed, 45, 50.1f);
        brain.canmove = false; Host.Step();
        Assert.Equal((0f, 0f), (ai.CCAI.motorInput, ai.CCAI.steerInput));
    }

    [Fact]
    public void PlayerControllerIsCcpTakesPlaceAndNodeLeansAndSoundsAsTheAiDoes()
    {
        Race(); Audio(); Ground(); Ai(new Vector3(0, 0, 40));
        var player = Player(new Vector3(0, 0, 25));
        player.C_C.steerInput = -0.5f;
        Host.Step(); Host.Step();
        Assert.Equal((player, player.GetComponentInParent<Car_Controller>()), (CarControllerPlayer.CCP, player.C_C));
        Assert.Equal((2, 1, true, false), (player.poscar, player.ind, player.Driver.GetBool("Izq"), player.Driver.GetBool("Der")));
        player.WrapperSoundHit();
        Assert.Same(player.transform, Playing("hit0").transform.parent);   // the player is avatar 0
        player.C_C.transform.position = new Vector3(0, 0, 50);
        player.WrapperWaitReset();
        Near(nodes[0].position, player.C_C.transform.position);
    }

    [Fact]
    public void VehicleControllerRacesTheGaragesCarAndDrivesItOnlyWhileCanMove()
    {
        var cam = Make<CarCam>("Camera");
        PlayerPrefs.SetInt("SelectedCar", 1);                         // as garageController.SaveSelected wrote it
        var cars = Enumerable.Range(0, 3).Select(i => Player(new Vector3(5 * i, 0, 0), false)).ToArray();
        var holder = new GameObject("Vehicle"); holder.SetActive(false);
        var vc = holder.AddComponent<vehicleController>();
        vc.Cars = cars.Select(c => c.transform.parent.gameObject).ToArray();
        holder.SetActive(true);
        Host.Step();
        Assert.Equal(new[] { false, true, false }, vc.Cars.Select(c => c.activeSelf));
        Assert.Equal((cars[1], cars[1], cars[1].C_C.transform), (vc.CP, CarControllerPlayer.CCP, cam.carObj));
        void Drive() { for (int i = 0; i < 30; i++) { Host.PressKey(KeyCode.UpArrow); Host.Step(); } }
        Drive();
        Assert.Equal(0, cars[1].C_C.currentSpeed);
        vc.CanMove = true; Drive();
        Assert.True(cars[1].C_C.currentSpeed > 10);
    }

    [Fact]
    public void CarCamFollowsItsCarAndItsBoostEffectRunsDuringABoost()
    {
        var cam = Make<CarCam>("Camera"); cam.transform.position = new Vector3(0, 10, -50);
        cam.BR = cam.gameObject.AddComponent<Camera>(); cam.BR.enabled = false;
        var car = Make("Car", null, typeof(Car_Controller)).GetComponent<Car_Controller>();
        cam.carObj = car.transform;
        Host.Run(2);
        Near(new Vector3(0, 2.5f, -6), cam.transform.position);      // behind and above
        Near(-cam.transform.position.normalized, cam.transform.forward);
        car.gameObject.AddComponent<ConfigCar>().vehicleBody = Make<CarControllerPlayer>("Body", car.transform).transform;
        var ssc = car.gameObject.AddComponent<setSelectedCar>(); ssc.C_C = car;
        ssc.StartCoroutine(ssc.nitropulse(Make("Nitro").transform));
        Assert.Equal((true, true, 200f), (cam.BR.enabled, car.isInSpeedBoost, car.topSpeed));
        Host.Run(4.1f);
        Assert.Equal((false, false, 100f), (cam.BR.enabled, car.isInSpeedBoost, car.topSpeed));
    }

    [Fact]
    public void ControlAudioPlaysTheKindsClipAtThePlaceFollowingItWhenAsked()
    {
        var audio = Audio();
        var car = Make("Car").transform; car.position = new Vector3(3, 0, 4);
        var spot = Make("Spot").transform; spot.position = new Vector3(-2, 0, 0);
        audio.WrapperPlaySound(1, car, "damage", true);
        audio.WrapperPlaySound(0, spot, "weapon", false);
        audio.WrapperPlaySoundAvatar(0, 1, car);
        Assert.Equal((car, car.position), (Playing("damage1").transform.parent, Playing("damage1").transform.position));
        Assert.Equal((null, spot.position), (Playing("weapon0").transform.parent, Playing("weapon0").transform.position));
        Assert.Same(car, Playing("use1").transform.parent);
        Host.Run(1.1f);
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());      // each source goes with its clip
    }

    [Fact]
    public void JumpPlaysTheJumpSoundAndDriverJumpAndAPlayerNotLandedIn3sIsRespawned()
    {
        Race(); Audio(); var ground = Ground();
        var ai = Ai(new Vector3(0, 0, 40)); ai.indAudio = 1;
        var player = Player(new Vector3(0, 0, 30));
        Host.Step();
        var ramp = Make<JumpCollider>("Ramp");
        ramp.SendMessage("OnTriggerEnter", Col(ai));
        ramp.SendMessage("OnTriggerEnter", Col(player));
        Assert.Equal((true, true), (ai.Driver.GetBool("Jump"), player.Driver.GetBool("Jump")));
        Assert.Equal((ai.transform, player.transform), (Playing("jump1").transform.parent, Playing("jump0").transform.parent));
        Host.Run(0.15f);
        Assert.False(player.Driver.GetBool("Jump"));
        ground.SetActive(false); player.C_C.transform.position = new Vector3(0, 5, 45);
        Host.Run(2.7f);
        Assert.Equal(45, player.C_C.transform.position.z, 3);        // still flying
        Host.Run(0.2f);
        Near(nodes[0].position, player.C_C.transform.position);
    }

    [Fact]
    public void TrackHazardsSwitchGravityStopTheCarMarkTheSpiralAndRespawn()
    {
        Race(); Ground();
        var ai = Ai(new Vector3(0, 0, 40)); var player = Player(new Vector3(0, 0, 30));
        Host.Step();
        var body = player.C_C.GetComponent<Rigidbody>();
        Make<switchGravity>().SendMessage("OnTriggerEnter", Col(player));
        Assert.False(body.useGravity);
        body.isKinematic = true;
        Make<stopCars>().SendMessage("OnCollisionEnter", new Collision(Col(player)));
        Assert.Equal((true, false), (body.useGravity, body.isKinematic));

        var spiral = Make<manageCamSpiral>(); spiral.enterSpiral = true;
        spiral.SendMessage("OnTriggerEnter", Col(ai)); spiral.SendMessage("OnTriggerEnter", Col(player));
        Assert.True(ai.isInSpiral && ai.S.isInSpiral && player.isInSpiral && player.C_C.GetComponent<Statistics>().isInSpiral);

        ai.Car.position = player.C_C.transform.position = new Vector3(0, 0, 55);
        Make<spikesTrap>().SendMessage("OnTriggerEnter", Col(ai));
        Make<resetPlayer>().SendMessage("OnTriggerEnter", Col(player));
        Near(nodes[0].position, ai.Car.position); Near(nodes[0].position, player.C_C.transform.position);
        player.C_C.transform.position = new Vector3(0, 0, 55);
        Make<spikesTrap>().SendMessage("OnTriggerEnter", Col(player));
        Near(nodes[0].position, player.C_C.transform.position);
    }

    [Fact]
    public void TrainKnocksTheOpponentAndLeavesItUncontrollableFor2s()
    {
        Race(); Ground();
        var player = Player(new Vector3(0, 0, 30)); var ai = Ai(new Vector3(0, 0, 40));
        var bumper = Make<train>("TrainBumper", player.C_C.transform); bumper.transform.localPosition = new Vector3(0, 0, 2);
        ai.Car.GetComponent<Rigidbody>().mass = 1000;
        Host.Step();
        bumper.SendMessage("OnTriggerEnter", Col(ai));
        var rb = ai.Car.GetComponent<Rigidbody>();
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
        var car = Make("Kart", null, typeof(Rigidbody), typeof(Car_Controller)); car.tag = "Player";
        car.GetComponent<Car_Controller>().controllable = false;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Host.Run(0.1f);
        Assert.Equal("36", text.text);
    }

    [Fact]
    public void IntroCameraFliesFromStartToEndThenHandsOverToThePlayersCamera()
    {
        var camPlayer = Make("PlayerCam", null, typeof(Camera), typeof(AudioListener)).transform; camPlayer.position = new Vector3(0, 3, -6);
        var intro = Make<introCamera>("Intro");
        intro.camPlayer = camPlayer; intro.camIntro = Make("IntroCam").transform;
        intro.startPos = Make("Start").transform; intro.startPos.position = new Vector3(100, 50, 0);
        intro.endPos = Make("End").transform; intro.endPos.position = new Vector3(0, 20, 100); intro.endPos.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step(); Host.Step();
        Assert.False(camPlayer.GetComponent<Camera>().enabled || camPlayer.GetComponent<AudioListener>().enabled);
        Near(intro.startPos.position, intro.camIntro.position);
        Host.Run(4);
        float toStart = (intro.camIntro.position - intro.startPos.position).magnitude, toEnd = (intro.camIntro.position - intro.endPos.position).magnitude;
        Assert.InRange(toStart / (toStart + toEnd), 0.45f, 0.55f);   // halfway at 4 of its 8 s
        Host.Run(6.1f);
        Assert.Equal((true, true, false), (camPlayer.GetComponent<Camera>().enabled, camPlayer.GetComponent<AudioListener>().enabled, intro.camIntro.gameObject.activeSelf));
        Near(camPlayer.position, intro.camIntro.position);
    }
}
