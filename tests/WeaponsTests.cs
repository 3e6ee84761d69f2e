/*
 * Builds a small race scene for each test: ten path nodes 20 m apart along z, a long ground box,
 * the race manager, and the audio and camera objects stored in their static fields. Cars are
 * assembled by Car as a Car_Controller root, a tagged collider child carrying the racer's
 * Statistics, and a body. AI and Player then wire the AI and the player's controller, upgrades and
 * weapons. Weapon choice flows from PlayerPrefs keys through the weapUpgController that Wuc
 * builds. Hits are driven by sending trigger and collision messages straight to weapon heads, and
 * Host advances time before speeds, control, scales and materials are read back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Weapons and upgrades: the player's car with its upgrades and weapons, the AI's weapons, the hits.</summary>
public class WeaponsTests : SceneTest
{
    /// <summary>
    /// Parent of the path nodes; Car reads node transforms from it by index.
    /// </summary>
    readonly Transform path;
    /// <summary>
    /// Kept so AI can append each new opponent to its CC array.
    /// </summary>
    readonly RaceManager race;

    // The race: path nodes every 20 m along z, the ground, the race manager, the sounds, the camera.
    public WeaponsTests()
    {
        path = Make("path").transform;
        // Nodes sit at z = 0, 20, …, 180.
        for (int i = 0; i < 10; i++) Make("node" + i, path).transform.position = new Vector3(0, 0, 20 * i);
        var ground = Make<BoxCollider>("ground");
        // The ground is 100 × 1 × 1000, centred at y = −1, so its top is at y = −0.5, just under
        // cars placed at y = 0.
        ground.size = new Vector3(100, 1, 1000); ground.transform.position = Vector3.down;
        RaceManager.instance = race = Make<RaceManager>();
        controlAudio.CA = Make<controlAudio>();
        CarCam.CC = Make<CarCam>();
        // The camera needs an Animator in BR, because the rocket test checks BR.enabled.
        CarCam.CC.BR = CarCam.CC.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// From any part of a car, climbs to its Car_Controller and returns the collider on the
    /// colliderController child. That collider is what weapon heads are sent hits for.
    /// </summary>
    static Collider Col(Component car) => car.GetComponentInParent<Car_Controller>().GetComponentInChildren<colliderController>().GetComponent<Collider>();
    static Rigidbody Rb(Component c) => c.GetComponent<Rigidbody>();
    static GameObject Find(string name) => GameObject.Find(name);
    static Material Mat() => new Material((Shader)null);
    /// <summary>
    /// Finds the "head" child that Weapon creates.
    /// </summary>
    static T Head<T>(GameObject weapon) => weapon.transform.Find("head").GetComponent<T>();
    /// <summary>
    /// As in the UI tests, a key press only counts once a frame has run.
    /// </summary>
    static void Press(KeyCode key) { Host.PressKey(key); Host.Step(); }
    static Type[] Of(params Type[] types) => types;

    // A weapon prefab: its body and its head (the child that meets the cars).
    static GameObject Weapon(string name, Type[] body, params Type[] head)
    {
        var go = Make(name, null, body);
        Make("head", go.transform, head);
        return go;
    }

    // The weapon prefabs at CarAIController's Arms indices (0 bullet ... 6 thunder).
    static GameObject[] Arms()
    {
        // Dynamite and spikes are bare objects. The other weapons get the components their code
        // uses, each at the index the AI's Arms array expects.
        var a = new[] {
            Weapon("bullet", Of(typeof(BulletRoad), typeof(EffectSettings)), typeof(BulletIm), typeof(SphereCollider), typeof(MeshRenderer)),
            Make("dynamite"), Make("spikes"), Make("puddle", null, typeof(puddle)),
            Weapon("ball", Of(typeof(BulletRoadB)), typeof(Ball), typeof(SphereCollider), typeof(MeshRenderer), typeof(Rigidbody)),
            Weapon("hammer", Of(typeof(Hammer), typeof(Animator)), typeof(Smash), typeof(BoxCollider), typeof(MeshRenderer)),
            Make("thunder", null, typeof(ThunderIm), typeof(EffectSettings), typeof(BoxCollider), typeof(AudioSource)) };
        a[3].GetComponent<puddle>().trail = Mat();
        a[5].GetComponent<Hammer>().HamA = a[5].GetComponent<Animator>();
        var t = a[6].GetComponent<ThunderIm>();
        t.burn = Mat(); t.TD = t.GetComponent<AudioSource>();
        // Host.Prefab is used so that the copies the game spawns come out as "name(Clone)", which
        // is how the tests find them.
        return a.Select(Host.Prefab).ToArray();
    }

    // A car on the path: the Car_Controller root, its collider (tagged, with the racer's Statistics) and its body.
    Car_Controller Car(string tag, float z, int rank, Type body)
    {
        var car = Make(tag, null, typeof(Car_Controller), typeof(Rigidbody), typeof(damageRot), typeof(MeshRenderer)).GetComponent<Car_Controller>();
        car.transform.position = new Vector3(0, 0, z);
        var col = Make("col", car.transform, typeof(BoxCollider), typeof(colliderController), typeof(Statistics));
        col.tag = tag;
        var s = col.GetComponent<Statistics>();
        // The car's z sets its node: z = 40 gives lastPassedNode node2 and currentNodeNumber 3,
        // and z = 30 truncates to node1 and 2. With ten nodes, z must stay below 200.
        s.rank = rank; s.currentNodeNumber = (int)(z / 20) + 1; s.lastPassedNode = path.GetChild((int)(z / 20));
        col.GetComponent<colliderController>().CC = car;
        col.GetComponent<colliderController>().S = s;
        // The body is named after its type; Player relies on that to find "CarControllerPlayer".
        Make(body.Name, car.transform, body);
        return car;
    }

    CarAIController AI(float z, int rank)
    {
        var car = Car("OppCol", z, rank, typeof(CarAIController));
        var ai = car.GetComponentInChildren<CarAIController>();
        ai.Car = car.transform; ai.CCAI = car; ai.S = car.GetComponentInChildren<Statistics>(); ai.poscar = rank;
        ai.indSelected = -1; ai.Driver = ai.DriverA = car.gameObject.AddComponent<Animator>();
        // Append builds a new array each time, so a player made later keeps only the opponents
        // that already exist when it is made.
        race.CC = race.CC.Append(ai).ToArray();
        return ai;
    }

    // The player's car, fully equipped: ConfigCar's anchors, setSelectedCar's upgrades, the weapons, the ray and the ice.
    CarControllerPlayer Player(float z, int rank)
    {
        var car = Car("PlayCol", z, rank, typeof(CarControllerPlayer));
        var cfg = car.gameObject.AddComponent<ConfigCar>();
        int k = 0;
        // Every public Transform field on ConfigCar gets its own child anchor at local x = 1, 2, 3
        // and so on. This keeps the anchors apart, so a check that an upgrade sits at its anchor
        // can tell which one it is.
        foreach (var f in typeof(ConfigCar).GetFields().Where(f => f.FieldType == typeof(Transform)))
            f.SetValue(cfg, Make(f.Name, car.transform).transform.Also(t => t.localPosition = Vector3.right * ++k));
        cfg.vehicleBody = car.transform.Find("CarControllerPlayer");
        cfg.Bulletpos.gameObject.AddComponent<canonPref>().prefabCanon = Host.Prefab(Make("canon")).transform;
        // The ice cube sits on the ICube anchor and doubles as the laser mount; laser and iceGun
        // are the held models the controller swaps in.
        var ice = cfg.ICube.gameObject.AddComponent<IceCube>();
        ice.laserPos = cfg.ICube;
        ice.prefabLaser = Host.Prefab(Make("laser")).transform;
        ice.prefabIce = Host.Prefab(Make("iceGun")).transform;
        ice.RayR = Weapon("ray", Of(typeof(BulletRoad)), typeof(Beam), typeof(BoxCollider), typeof(AudioSource));
        var beam = Head<Beam>(ice.RayR);
        beam.EB = beam.GetComponent<AudioSource>(); beam.shadow = Mat(); beam.forcex = 5;
        beam.explosion = Make("explosion", beam.transform).transform; beam.hitParticle = Host.Prefab(Make("spark")).transform;
        ice.wave = Weapon("wave", Of(typeof(BulletRoad)), typeof(Brezze), typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource));
        var brezze = Head<Brezze>(ice.wave);
        brezze.Iexpl = Host.Prefab(Make("iceblock")); brezze.Fr = brezze.GetComponent<AudioSource>();
        // The ray and the wave are made into prefabs only after their heads are filled in.
        Host.Prefab(ice.RayR); Host.Prefab(ice.wave);
        var ssc = car.gameObject.AddComponent<setSelectedCar>();
        // Eleven upgrade prefabs, each with a ParticleSystem and an Animator, paired by index with
        // eleven empty ObjClear lists that collect the spawned copies.
        ssc.Upgrades = Enumerable.Range(0, 11).Select(i => Host.Prefab(Make("up" + i, null, typeof(ParticleSystem), typeof(Animator))).transform).ToArray();
        ssc.actualUpObj = Enumerable.Range(0, 11).Select(i => new ObjClear()).ToList();
        var p = cfg.vehicleBody.GetComponent<CarControllerPlayer>();
        // p.CC takes race.CC as it is now, so each test makes its AI cars before the player.
        p.C_C = car; p.poscar = rank; p.CC = race.CC; p.Arms = Arms();
        p.slingShot = Make("sling", null, typeof(slingshot), typeof(Animator), typeof(BoxCollider));
        p.slingShot.GetComponent<slingshot>().parentObj = Host.Prefab(p.slingShot).transform;
        return CarControllerPlayer.CCP = p;
    }

    static weapUpgController Wuc()
    {
        var w = Make<weapUpgController>();
        // Icons are named u0–u10 and w0–w9, so tests can tell which upgrade or weapon is shown
        // from the sprite name alone.
        Sprite Icon(string n) => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero).Also(s => s.name = n);
        AudioSource Sound() => Make<AudioSource>().Also(a => a.clip = Clip(1));
        w.iconUpgrades = Enumerable.Range(0, 11).Select(i => Icon("u" + i)).ToArray();
        w.iconWeapons = Enumerable.Range(0, 10).Select(i => Icon("w" + i)).ToArray();
        // Every upgrade starts with 2 uses and every weapon with 3.
        w.upgradesUses = Enumerable.Repeat(2, 11).ToArray();
        w.weaponsUses = Enumerable.Repeat(3, 10).ToArray();
        w.randomSprite = Icon("random");
        w.iconImg = Make<Image>(); w.usesTxt = Make<Text>();
        w.BT = Sound(); w.UC = Sound(); w.AC = Sound(); w.NM = Sound();
        return w;
    }

    /// <summary>
    /// Reads several PlayerPrefs strings in order, so one assert can check them together.
    /// </summary>
    static string[] Prefs(params string[] keys) => keys.Select(k => PlayerPrefs.GetString(k)).ToArray();

    [Fact]
    public void LoadListAndUseTheChosen()
    {
        PlayerPrefs.SetString("SelectedUpgrade1", "Yes");   // 2: the spoiler, at load
        PlayerPrefs.SetString("SelectedUpgrade3", "Yes");   // 4: the muffle, on use
        PlayerPrefs.SetString("SelectedWeapon8", "Yes");    // the bullet, held as the canon
        PlayerPrefs.SetString("SelectedUpgrade0", "Yes");   // 1: the wings, at the first jump
        // The top speed is saved before the load, so the spoiler's ×1.1 can be checked.
        var leader = AI(100, 1); var p = Player(0, 2); var w = Wuc(); float top = p.C_C.topSpeed;
        // 0.6 s lets the selected items load; every test that uses the prefs waits this long.
        Host.Run(0.6f);
        p.OnAir(); p.OnAir(); Host.Step();
        Assert.Equal((false, true, 1), (setSelectedCar.SSC.flyo, p.usingWings, setSelectedCar.SSC.actualUpObj[1].obj.Count));
        // Loading marks the spoiler Blocked and clears each "Selected" key it took to "No".
        Assert.Equal(new[] { "Blocked", "No", "No", "No" }, Prefs("StatusUpgrade1", "SelectedUpgrade1", "SelectedUpgrade3", "SelectedWeapon8"));
        Assert.NotEqual("", PlayerPrefs.GetString("UpgradeTime1"));
        // The muffle, upgrade 4, is queued next with its 2 uses.
        Assert.Equal((top * 1.1f, "u4", "2"), (p.C_C.topSpeed, w.iconImg.sprite.name, w.usesTxt.text));
        Press(KeyCode.U);
        // Using the muffle spends a use (2 → 1), blocks it and starts a speed boost.
        Assert.Equal(("1", "Blocked", true), (w.usesTxt.text, PlayerPrefs.GetString("StatusUpgrade3"), p.C_C.isInSpeedBoost));
        Host.Run(3.1f);
        Press(KeyCode.C);
        // After the boost, C cycles to weapon 8, shown with 3 uses and held as the canon model.
        Assert.Equal(("w8", "3", "canon(Clone)"), (w.iconImg.sprite.name, w.usesTxt.text, w.actualPref.name));
        Press(KeyCode.U);
        Assert.Equal(("2", "Blocked"), (w.usesTxt.text, PlayerPrefs.GetString("StatusWeapon8")));
        // The player runs second, so the fired bullet targets the leader.
        Assert.Same(leader, Find("bullet(Clone)").GetComponent<BulletRoad>().Target);
        w.ResetWeapUp();
        // The reset returns every used item to "Yes" and its status to "Scanned".
        Assert.Equal(new[] { "Yes", "Scanned", "Yes", "Yes", "Scanned" }, Prefs("SelectedUpgrade1", "StatusUpgrade1", "SelectedUpgrade3", "SelectedWeapon8", "StatusWeapon8"));
    }

    [Fact]
    public void NoUseWhileDamagedBoostingOrStoppedUsesCountDownToNM()
    {
        PlayerPrefs.SetString("SelectedWeapon7", "Yes");   // the dynamite
        var p = Player(0, 1); var w = Wuc(); w.weaponsUses[7] = 1;
        Host.Run(0.6f);
        // Damage, a speed boost and a car that isn't controllable each block the use, so the count
        // stays at 1.
        p.isInDamage = true; w.WrapperUse();
        p.isInDamage = false; p.C_C.isInSpeedBoost = true; w.WrapperUse();
        p.C_C.isInSpeedBoost = false; p.C_C.controllable = false; w.WrapperUse();
        Assert.Equal("1", w.usesTxt.text);
        p.C_C.controllable = true; w.WrapperUse(); Host.Step();
        Assert.Equal(("0", "Blocked", false), (w.usesTxt.text, PlayerPrefs.GetString("StatusWeapon7"), w.NM.isPlaying));
        // With 0 uses left, a further use only plays NM.
        w.WrapperUse(); Host.Step();
        Assert.True(w.NM.isPlaying);
        // Exactly one dynamite is spawned, at p.PD's position.
        Assert.Equal(p.PD.position, Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "dynamite(Clone)").position);
    }

    [Fact]
    public void HeldRayAndIceShowAndTheThirdPackageAddsAWeapon()
    {
        PlayerPrefs.SetString("SelectedWeapon0", "Yes");
        PlayerPrefs.SetString("SelectedWeapon6", "Yes");
        var p = Player(0, 1); var w = Wuc();
        Host.Run(0.6f);
        var laser = w.actualPref;
        // The laser model is held under the same parent as ICube.
        Assert.Equal(("laser(Clone)", p.ICube.parent), (laser.name, laser.transform.parent));
        Press(KeyCode.C);
        // Pressing C destroys the held laser and puts up the ice gun.
        Assert.Equal((true, "iceGun(Clone)"), (laser == null, w.actualPref.name));
        w.TakedPack(); w.TakedPack(); Press(KeyCode.C);
        Assert.Equal("w0", w.iconImg.sprite.name);
        // After the third package and two more C presses, the slot shows the random icon with 3
        // uses.
        w.TakedPack(); Press(KeyCode.C); Press(KeyCode.C);
        Assert.Equal(("random", "3"), (w.iconImg.sprite.name, w.usesTxt.text));
    }

    [Fact]
    public void UpgradesSitAtTheirAnchorsBoostAndFly()
    {
        var p = Player(0, 1); Host.Step();
        var cfg = p.C_C.GetComponent<ConfigCar>(); var ssc = setSelectedCar.SSC; var car = p.C_C; float top = car.topSpeed;
        Assert.Equal((cfg.Bulletpos, cfg.ICube), (p.PB, p.ICube));   // SetBodyCar
        // Upgrades 7 and 9 together raise the top speed to 1.2 times its value.
        ssc.SetUpgrade(7, p); ssc.SetUpgrade(9, p);
        var rocket = ssc.actualUpObj[9].obj[0];
        // The rocket copy hangs off the car root at the rocket anchor's local position, which is
        // also under the car root.
        Assert.Equal((car.transform, cfg.rocket.localPosition, top * 1.2f), (rocket.parent, rocket.localPosition, car.topSpeed));
        top = car.topSpeed; car.boost = 1; float torque = car.engineTorque;
        ssc.WrapperUseWeapon(9);
        // The rocket doubles top speed, multiplies engine torque by 10, sets boost to 10, turns on
        // BR and the emission, and all of this is undone within 5.1 s.
        Assert.Equal((top * 2, torque * 10, 10f, true, true, true), (car.topSpeed, car.engineTorque, car.boost, car.isInSpeedBoost, CarCam.CC.BR.enabled, rocket.GetComponent<ParticleSystem>().enableEmission));
        Host.Run(5.1f);
        Assert.Equal((top, torque, 1f, false, false), (car.topSpeed, car.engineTorque, car.boost, car.isInSpeedBoost, CarCam.CC.BR.enabled));
        ssc.SetUpgrade(1, p);
        var wings = ssc.actualUpObj[1].obj[0];
        Host.Run(0.5f);
        // The wings switch gravity off by 0.5 s, gravity is back on by 1.1 s, and the wings object
        // is gone by 4.1 s.
        Assert.Equal((false, true), (Rb(car).useGravity, p.usingWings));
        Host.Run(0.6f);
        Assert.True(Rb(car).useGravity);
        Host.Run(3f);
        Assert.True(wings == null);
    }

    [Fact]
    public void ElectricArmorBlocksFreeForTenSecondsArmorSpendsAUsePerHit()
    {
        var p = Player(0, 1); Host.Step();
        // Seven hits of different kinds arrive in one frame. The Ball takes a collision; each of
        // the others takes a trigger from its own object under a fresh holder.
        void HitAll()   // the ball, the bullet, the hammer, the slingshot, the ice, the beam, the thunder
        {
            Make<Ball>().SendMessage("OnCollisionEnter", new Collision(Col(p)));
            foreach (var t in Of(typeof(BulletIm), typeof(Smash), typeof(slingshot), typeof(Brezze), typeof(Beam), typeof(ThunderIm)))
            {
                var hit = Make("hit", Make("holder").transform, t, typeof(BoxCollider)).GetComponent(t);
                // Types that have a public "player" field get it set to true; types without it are
                // skipped.
                t.GetField("player")?.SetValue(hit, true);
                // Each AudioSource field gets a source of its own.
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(AudioSource))) f.SetValue(hit, hit.gameObject.AddComponent<AudioSource>());
                hit.SendMessage("OnTriggerEnter", Col(p));
            }
            Host.Step();
        }
        setSelectedCar.SSC.WrapperUseWeapon(5);
        var shield = p.EArmorO;
        HitAll();
        // Under the electric armor all seven hits leave the car controllable and undamaged, and
        // the shield rides on the car root until it is gone 10 s later.
        Assert.Equal((true, p.C_C.transform, true, false), (p.hasEArmor, shield.transform.parent, p.C_C.controllable, p.isInDamage));
        Host.Run(10f);
        Assert.Equal((false, true), (p.hasEArmor, shield == null));
        p.ArmorUses = 8; setSelectedCar.SSC.SetUpgrade(6, p);
        var armor = p.ArmorO;
        HitAll();
        // Regular armor spends one use per hit, so 8 − 7 = 1. The ball that follows takes the last
        // use and the armor object goes with it.
        Assert.Equal((1, true, true, false), (p.ArmorUses, p.hasArmor, p.C_C.controllable, p.isInDamage));
        Make<Ball>().SendMessage("OnCollisionEnter", new Collision(Col(p))); Host.Run(0.1f);
        Assert.Equal((0, false, true), (p.ArmorUses, p.hasArmor, armor == null));
    }

    [Fact]
    public void AIFiresWhenNotLeadingAndTheBulletRunsTheRoadToThePlayer()
    {
        var ai = AI(40, 1); var p = Player(20, 2);
        // Every arm slot fires from the AI's own transform.
        ai.Arms = Arms(); ai.Armpos = Enumerable.Repeat(ai.transform, 8).ToArray(); ai.BulletAux = ai.Arms[0].transform.Find("head").gameObject;
        int seed = 0;
        // The search finds a seed whose first Range(0, 10) draw is 0. Reseeding with it restarts
        // the sequence, so the AI's next draw picks the same index.
        do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 10) != 0);   // 0: the bullet
        UnityEngine.Random.InitState(seed);
        var pack = Make("pack", null, typeof(Package), typeof(BoxCollider), typeof(MeshRenderer), typeof(AudioSource)).GetComponent<Package>();
        pack.soundObj = pack.GetComponent<AudioSource>();
        // The AI is leading (rank 1) when it takes the package, so no bullet follows in 5 s.
        Host.Step(); pack.SendMessage("OnTriggerEnter", Col(ai)); Host.Run(5);   // the opponent takes a package
        Assert.Null(Find("bullet(Clone)"));
        p.C_C.transform.position = new Vector3(0, 0, 120);
        // Player and AI swap ranks, so the AI is now chasing, and it fires within 1.1 s.
        Col(p).GetComponent<colliderController>().S.rank = p.poscar = 1; ai.S.rank = 2;
        Host.Run(1.1f);
        var bullet = Find("bullet(Clone)");
        // The bullet chases the player through Target2 and never collides with the AI that fired
        // it.
        Assert.Equal((p, new Vector3(0, 3, 60), true), (bullet.GetComponent<BulletRoad>().Target2, Find("BulletGoAux(CarAIController)").transform.position, Physics.GetIgnoreCollision(Col(ai), Head<Collider>(bullet))));
        Host.Run(2.5f);
        Assert.True(Vector3.Distance(bullet.transform.position, p.C_C.transform.position) < 1);
        Head<BulletIm>(bullet).SendMessage("OnTriggerEnter", Col(p)); Host.Run(0.5f);
        Assert.Equal((false, true), (p.C_C.controllable, p.isInDamage));
        // A yaw between 150° and 210° means the hit turned the car around.
        Assert.InRange(p.C_C.transform.eulerAngles.y, 150f, 210f);
        Host.Run(1.6f);
        // By 2.1 s after the hit, control is back and the bullet is gone.
        Assert.Equal((true, false, true), (p.C_C.controllable, p.isInDamage, bullet == null));
        ai.S.rank = 1; Host.Step(); ai.shootbullet();                                  // leading now: the shot runs ahead
        Assert.Null(Find("bullet(Clone)").GetComponent<BulletRoad>().Target2);
    }

    [Fact]
    public void BowlingBallRollsTheRoadAndFlattensWhatItHits()
    {
        var ai = AI(20, 1); var p = Player(0, 2); Host.Step();
        var cars = new[] { ai.CCAI, p.C_C };
        foreach (var c in cars) c.transform.localScale = Vector3.one * 3;
        // The player sits at z = 0, so the ball's aid point is node 1 at z = 20.
        p.sendbole(); Host.Run(0.5f);
        var ball = Find("ball(Clone)"); var head = ball.transform.Find("head");
        Assert.Equal(path.GetChild(1).position, Find("BallGoAux(CarControllerPlayer)").transform.position);
        Assert.True(ball.transform.position.z > 5);
        head.SendMessage("OnTriggerEnter", Col(ai));
        // While a car is held, a second contact with the same car changes nothing already set.
        head.SendMessage("OnCollisionEnter", new Collision(Col(ai)));                  // a second contact while it is held
        head.SendMessage("OnCollisionEnter", new Collision(Col(p)));
        // Each car's y scale drops from 3 to 1, it loses control, and its body turns kinematic
        // until about 3.1 s later.
        Assert.All(cars, c => Assert.Equal((1f, false, true), (c.transform.localScale.y, c.controllable, Rb(c).isKinematic)));
        Assert.True(p.isInDamage);
        Host.Run(3.1f);
        Assert.All(cars, c => Assert.Equal((3f, true, false), (c.transform.localScale.y, c.controllable, Rb(c).isKinematic)));
        Assert.False(p.isInDamage);
        Host.Run(3.5f);
        Assert.False(head.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void RayAndWaveRunAtTheCarAheadBeamLaunchesShadesSpinsWaveFreezes()
    {
        // The far AI leads at z = 80 and the nearer AI at z = 40 is one place ahead of the player
        // in third.
        var far = AI(80, 1); var ahead = AI(40, 2); var p = Player(0, 3); Host.Step();
        p.RayG(); p.Frozen(); Host.Step();
        var ray = Find("ray(Clone)"); var wave = Find("wave(Clone)"); var beam = Head<Beam>(ray); var brezze = Head<Brezze>(wave);
        // Both the ray and the wave target the car one rank ahead, not the leader.
        Assert.Equal((ahead, ahead, false, false), (ray.GetComponent<BulletRoad>().Target, wave.GetComponent<BulletRoad>().Target, beam.player, brezze.player));
        Assert.True(Physics.GetIgnoreCollision(Col(p), beam.GetComponent<Collider>()));
        beam.SendMessage("OnTriggerEnter", Col(ahead)); brezze.SendMessage("OnTriggerEnter", Col(far)); Host.Run(0.5f);
        Car_Controller hit = ahead.CCAI, frozen = far.CCAI;
        // The beam takes control from the car, swaps in the shadow material, throws the car upward
        // and turns it around.
        Assert.Equal((false, beam.shadow, true), (hit.controllable, hit.GetComponent<Renderer>().sharedMaterial, Rb(hit).velocity.y > 0));
        Assert.InRange(hit.transform.eulerAngles.y, 150f, 210f);
        Assert.Equal((true, false, false), (Rb(frozen).isKinematic, frozen.controllable, brezze.GetComponent<Renderer>().enabled));
        Assert.NotNull(Find("iceblock(Clone)"));
        Host.Run(1.6f);
        Assert.True(hit.controllable);
        Host.Run(1f);
        // The frozen car thaws between 2.1 s and 3.1 s; the beamed one is back in control by 2.1
        // s.
        Assert.Equal((false, true), (Rb(frozen).isKinematic, frozen.controllable));
        Host.Run(1f);
        Assert.Equal((false, true), (beam.shadow == hit.GetComponent<Renderer>().sharedMaterial, ray == null));
        p.ICube.GetComponent<IceCube>().RayRg(false); Host.Step();                    // an opponent's ray, at the player
        // Called with false, the ray targets no car through Target and chases the player through
        // Target2.
        Assert.True(Find("ray(Clone)").GetComponent<BulletRoad>() is { Target: null } r && r.Target2 == p);
    }

    [Fact]
    public void ThunderStrikesTheCarJustAheadAndBurnsIt()
    {
        AI(80, 1); var ahead = AI(40, 2); var p = Player(0, 3);
        // The HUD is built inactive, so its references are set before its components wake up on
        // activation.
        var hud = new GameObject("hud"); hud.SetActive(false);
        var ui = hud.AddComponent<UIControl>();
        ui.name = ui.pos = Make<Text>(); ui.electrify = Make<Image>(); ui.VC = Make<vehicleController>(); ui.VC.CP = p;
        hud.SetActive(true); Host.Step();
        p.shootThunder(); Host.Step();
        var bolt = Find("thunder(Clone)"); var car = ahead.CCAI;
        // The bolt appears 5 m above the car just ahead and points straight down.
        Assert.Equal((ahead.Car.position + Vector3.up * 5, true), (bolt.transform.position, Vector3.Angle(Vector3.down, bolt.transform.forward) < 0.1f));
        bolt.SendMessage("OnTriggerEnter", Col(ahead)); Host.Run(1);
        // The hit takes control away, swaps in the burn material and turns on the HUD's electrify
        // image.
        Assert.Equal((false, bolt.GetComponent<ThunderIm>().burn, true), (car.controllable, car.GetComponent<Renderer>().sharedMaterial, ui.electrify.gameObject.activeSelf));
        Host.Run(3.1f);
        Assert.Equal((true, true), (car.controllable, bolt == null));
        // race.CC[0] is the first AI made, the leader at z = 80.
        var leader = race.CC[0]; leader.Arms = Arms(); Host.Step();
        leader.shootThunder(); Host.Step();                                           // nobody just ahead of the leader
        Assert.Null(Find("thunder(Clone)"));
    }

    [Fact]
    public void HammerTurnsToTheClosestCarAndSmashesIt()
    {
        // The near car is third in line by distance but only 5 m to the side; the rank-1 car is
        // farther away.
        var near = AI(10, 2); near.Car.position = new Vector3(5, 0, 10); AI(60, 1);
        var p = Player(0, 3); Host.Step();
        p.actHamm(); Host.Step();
        var hammer = p.transform.Find("hammer(Clone)");
        // The hammer turns to the nearest car by distance, not to the car ahead by rank.
        Assert.True(Vector3.Angle(near.Car.position - hammer.position, hammer.forward) < 0.1f);
        Host.Run(0.55f);
        Assert.True(hammer.GetComponent<Animator>().GetBool("Hammer"));
        Host.Run(0.6f);
        // By 1.15 s the hammer has shrunk to 0.013 on x.
        Assert.Equal(0.013f, hammer.localScale.x, 4);
        Head<Smash>(hammer.gameObject).SendMessage("OnTriggerEnter", Col(near));
        // The smash squashes the car's y scale to 0.3 and takes its control until about 3.1 s
        // later.
        Assert.Equal((0.3f, false), (near.Car.localScale.y, near.CCAI.controllable));
        Host.Run(3.1f);
        Assert.Equal((1f, true), (near.Car.localScale.y, near.CCAI.controllable));
    }

    [Fact]
    public void SlingshotHoldsTheCarThroughItsAnimationThenFlingsIt()
    {
        var ai = AI(0, 2); var p = Player(30, 1); Host.Step();
        p.SetSlingShot(); Host.Step();
        var sling = Find("sling(Clone)"); var car = ai.CCAI;
        // The player at z = 30 has passed node 1, so the sling is set at z = 20 facing back down
        // the road.
        Assert.Equal((path.GetChild(1).position, true), (sling.transform.position, Vector3.Angle(Vector3.back, sling.transform.forward) < 0.1f));
        sling.SendMessage("OnTriggerEnter", Col(ai));
        // The caught car is parented to the sling, made kinematic, and the sling's "act" animation
        // starts.
        Assert.Equal((sling.transform, true, true), (car.transform.parent, Rb(car).isKinematic, sling.GetComponent<Animator>().GetBool("act")));
        Host.Run(1.25f);
        // By 1.25 s the car is released and flung backward along z.
        Assert.Equal((true, false, true), (car.transform.parent == null, car.controllable, Rb(car).velocity.z < -1000));
        Host.Run(2.1f);
        Assert.Equal((true, true), (car.controllable, sling == null));
    }

    [Fact]
    public void PuddleTrailsTheWheelsThatCrossIt()
    {
        var ai = AI(20, 1); var p = Player(0, 2); Host.Step();
        var wheel = Make("wheel", ai.Car, typeof(WheelCollider), typeof(AIWheel)).GetComponent<AIWheel>();
        wheel.CI = ai.Car.gameObject.AddComponent<CarAI>(); wheel.Wh = wheel.transform;
        p.setPuddle(); Host.Step();
        var oil = Find("puddle(Clone)").GetComponent<puddle>();
        oil.SendMessage("OnTriggerEnter", Col(ai));
        var trail = ai.Car.GetComponentInChildren<TrailRenderer>();
        // The puddle appears at p.OP's position, and a crossing wheel gets a trail drawn with the
        // puddle's material.
        Assert.Equal((p.OP.position, oil.trail), (oil.transform.position, trail.sharedMaterial));
        Host.Run(1.1f);
        // 1.1 s later the trail is detached and set to destroy itself.
        Assert.Equal((true, true), (trail.autodestruct, trail.transform.parent == null));
    }

    [Fact]
    public void ArmorLosesACountPerArmContactAndGoesBelowOne()
    {
        // count is a float, so the assert compares 1f.
        var armor = Make<Armor>(); armor.count = 2;
        BoxCollider Shot() => Make<BoxCollider>("shot").Also(c => c.tag = "Arm");
        var shot = Shot();
        // Only colliders tagged "Arm" wear the armor down; the untagged one leaves the count at 2.
        armor.SendMessage("OnTriggerEnter", Make<BoxCollider>("other"));
        armor.SendMessage("OnTriggerEnter", shot); Host.Step();
        // Each Arm contact destroys the shot, takes one from the count, and the armor goes once
        // the count falls below 1.
        Assert.Equal((1f, true, true), (armor.count, shot == null, armor != null));
        armor.SendMessage("OnTriggerEnter", Shot()); Host.Run(0.1f);
        Assert.True(armor == null);
    }

    [Fact]
    public void ElectricArmorSpinsItsPartsRocketBeamAimsAtItsEnd()
    {
        var ea = Make<electricArmor>();
        ea.electricPart = Make("part", ea.transform).transform; ea.electricPart2 = Make("part2", ea.transform).transform;
        ea.electricPart.localPosition = Vector3.forward;
        var rocket = Make<RocketEffect>();
        rocket.Startpos = Make("start"); rocket.Endpos = Make("end"); rocket.Endpos.transform.position = Vector3.right * 10;
        rocket.beam = Host.Prefab(Make("beam", null, typeof(EffectSettings)));
        Host.Step();
        rocket.createbeam(); Host.Run(0.25f);
        // 72° is 270°/s over 16 frames of 1/60 s.
        Assert.InRange(Vector3.Angle(Vector3.forward, ea.electricPart.localPosition), 71.5f, 72.5f);   // 270°/s for 16 frames
        // The beam points from the start object toward the end object, which lies along +x, and is
        // gone within 3 s.
        Assert.True(Vector3.Angle(Vector3.right, Find("beam(Clone)").transform.forward) < 0.1f);
        Host.Run(3f);
        Assert.Null(Find("beam(Clone)"));
    }
}

/// <summary>
/// Runs a setter on an object and returns that same object, so setup can happen inside an
/// expression, such as the anchors and icons built inline above.
/// </summary>
static class WeaponsTestsExtensions
{
    // Sets something on a new object and hands the object on.
    public static T Also<T>(this T obj, Action<T> set) { set(obj); return obj; }
}
