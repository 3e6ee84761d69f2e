/*
 * Runs one AI racer's weapons, respawn checks and driver animation. Each frame while
 * CCAI.controllable is set, Update copies the rank, track node and racer lists from
 * RaceManager.instance, CarControllerPlayer.CCP and S. It then checks distance to the player's
 * car, casts a ray down to tell ground, rocks and air apart, respawns the car after three seconds
 * airborne and sets the steering bools on the driver animator. activearmO picks a random weapon
 * and the active coroutine waits, fires it through one of the spawn methods, then frees isInActive
 * for the next pick. WaitR marks a reset in progress, and isInActive marks a weapon being held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CarAIController : MonoBehaviour
{
    public Transform Car;
    public Car_Controller C_C;
    public GameObject CarMesh;
    /// <summary>
    /// Only RetPosCar reads this, indexed by ind, so it must hold at least as many points as the
    /// node numbers S reports.
    /// </summary>
    public Transform[] WayPoints = new Transform[0];
    public GameObject[] WheelsMesh = new GameObject[0];
    public float direction;
    public int poscar;
    public int Lap;
    public GameObject BulletAux;
    public GameObject HammerAux;
    public GameObject AuxGo;
    private GameObject ballGo;
    public GameObject Explo;
    /// <summary>
    /// Weapon prefabs by slot: 0 bullet, 1 dynamite, 2 spikes, 3 puddle, 4 ball, 5 hammer, 6
    /// thunder, 7 ice. Armpos holds spawn points for slots 0 to 5.
    /// </summary>
    public GameObject[] Arms = new GameObject[0];
    public Transform[] Armpos = new Transform[0];
    /// <summary>
    /// Only used as the radius of the editor gizmo drawn while this object is selected.
    /// </summary>
    public float waypointd;
    [HideInInspector] public bool WaitR;//esperar a pista
    /// <summary>
    /// Overwritten from RaceManager.instance every controllable frame, so values set in the
    /// inspector do not last.
    /// </summary>
    public CarAIController[] CC = new CarAIController[0];
    public Car_Controller CCAI;//contiene input y demás funciones
    public Transform flyPB;//guardar el punto donde estava en la pista
    public float timew;//tiempo que esta el helicoptero
    public LayerMask mask;
    public float range;
    public bool OnRoad;
    public int ind;//indice de punto de la pista
    public int indw;//saber si el helicoptero esta encima de la pista
    public int ignoreindx;//ignorar puntos en la curva
    public int picind;//recoger el arma del helicoptero
    /// <summary>
    /// True while this car is within 6 units of the player's car; weapon 5 waits on it.
    /// </summary>
    bool onSide;
    public Statistics S;
    public int indexPodium;
    public int indAudio;
    /// <summary>
    /// Set for the whole run of the active coroutine so activearmO cannot start a second weapon on
    /// top of it.
    /// </summary>
    bool isInActive;
    public Animator Driver;
    /// <summary>
    /// StartTime marks the last frame the car was grounded; t is the seconds spent in the air since
    /// then.
    /// </summary>
    float StartTime;
    float t;
    public GameObject slingShot;
    public int indSelected;
    [HideInInspector] public bool isInSpiral;
    public Animator DriverA;

    void Start()
    {
        // When the player picked the character at index indSelected, the alternate animator
        // DriverA replaces Driver, so every later animation call goes to it.
        if (PlayerPrefs.GetInt("SelectedChar") == indSelected)
        {
            Driver.gameObject.SetActive(false);
            Driver = DriverA;
            DriverA.gameObject.SetActive(true);
        }


        // Empty helper objects named after this car; they are handed to the bullet and ball path
        // scripts as their AuxGO.
        AuxGo = new GameObject("BulletGoAux(" + gameObject.name + ")");
        ballGo = new GameObject("BallGoAux(" + gameObject.name + ")");

        OnRoad = true;
        ind = 0;
        WaitR = false;
        direction = 0;
    }
    void Update()
    {
        // Nothing below runs while the car is not controllable, so the air timer and animator
        // bools freeze during that time.
        if (CCAI.controllable)
        {
            CC = RaceManager.instance.CC;
            // C_C always ends up as the human player's car controller; weapons use it as the
            // player reference.
            C_C = CarControllerPlayer.CCP.C_C;
            // poscar 1 means this car is leading; the weapon code uses it for targeting.
            poscar = S.rank;
            ind = S.currentNodeNumber;

            //Diferencia de distancia
            if (Vector3.Distance(CCAI.transform.position, C_C.transform.position) <= 6)
            {
                onSide = true;
            }
            else
            {
                onSide = false;
            }

            RaycastHit hit;
            // The ray reaches only 5 units down, so a car higher than that above any collider
            // counts as airborne.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, 5))
            {
                //Ya no esta en el aire
                //si esta encima de las rocas y no esta esperando a resetear
                if (hit.collider.tag == "Dressing" && WaitR == false)
                {
                    //se activa el reset
                    StartTime = Time.time;
                    t = 0;

                    WrapperWaitReset();
                }
                else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
                {
                    //colisión con algún collider denominado como ground
                    StartTime = Time.time;
                    t = 0;
                }

            }
            else
            {
                // While in the spiral the timer is reset every frame, so t stays 0 and the car is
                // never respawned there.
                if (isInSpiral)
                {
                    StartTime = Time.time;
                    t = 0;

                }

                //el carro esta en el aire
          
                t = Time.time - StartTime;
                if (t >=3)
                {
                    RaceManager.instance.RespawnRacer(CCAI.transform, S.lastPassedNode, 0.0f);
                    StartTime = Time.time;
                    t = 0;
                }
            }

            // A dead zone of ±0.1 steer input leaves both lean bools false; the bool for one side
            // is always cleared when the other is set.
            float h = CCAI.steerInput;
            if (h >= 0.1f)
            {
                Driver.SetBool("Der", true);
                Driver.SetBool("Izq", false);
            }
            else if (h <= -0.1f)
            {
                Driver.SetBool("Izq", true);
                Driver.SetBool("Der", false);
            }
            else
            {
                Driver.SetBool("Izq", false);
                Driver.SetBool("Der", false);
            }

        }





    }
    public void WrapperWaitReset()
    {
        StartCoroutine(WaitReset());
    }
    /// <summary>
    /// Respawns through RaceManager at once, then keeps WaitR true for 3 seconds so Update ignores
    /// the rocks meanwhile.
    /// </summary>
    IEnumerator WaitReset()
    {
        WaitR = true;
        RaceManager.instance.RespawnRacer(CCAI.transform, S.lastPassedNode, 0.0f);
   
        yield return new WaitForSeconds(3f);
        WaitR = false;
    }
    public void RestPos()
    {
        StartCoroutine(RetPosCar());
    }
    /// <summary>
    /// Teleports the car back to waypoint ind after 0.4 seconds. It then drops physics control for
    /// 0.5 seconds and keeps the car on layer 10 for a further 3 seconds before restoring layer 9
    /// and clearing WaitR.
    /// </summary>
    IEnumerator RetPosCar()
    {
        print("Reset");
        WaitR = true;
        yield return new WaitForSeconds(0.3f);


        yield return new WaitForSeconds(0.1f);
        // Kinematic plus not controllable stops the car from moving or being driven while it is
        // placed.
        Car.GetComponent<Rigidbody>().isKinematic = true;
        CCAI.controllable = false;
        Car.gameObject.layer = 10;
        CarMesh.layer = 10;
        // WheelsMesh must hold at least four wheels; each one is switched along with the body and
        // mesh.
        WheelsMesh[0].layer = 10;
        WheelsMesh[1].layer = 10;
        WheelsMesh[2].layer = 10;
        WheelsMesh[3].layer = 10;

        // Placed 3 units above the waypoint and turned to the yaw in direction, so it drops onto
        // the track once physics resumes.
        Car.position = new Vector3(WayPoints[ind].position.x, WayPoints[ind].position.y + 3, WayPoints[ind].position.z);
        Car.localEulerAngles = new Vector3(0, direction, 0);
        yield return new WaitForSeconds(.5f);
        Car.GetComponent<Rigidbody>().isKinematic = false;
        CCAI.controllable = true;
        yield return new WaitForSeconds(3f);
        Car.gameObject.layer = 9;
        CarMesh.layer = 9;
        WheelsMesh[0].layer = 9;
        WheelsMesh[1].layer = 9;
        WheelsMesh[2].layer = 9;
        WheelsMesh[3].layer = 9;
        WaitR = false;
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Same move as RetPosCar but to the stored point flyPB, and only when OnRoad is false;
    /// otherwise it just holds WaitR for 0.5 seconds.
    /// </summary>
    IEnumerator RetPosCarF()
    {
        WaitR = true;
        if (OnRoad == false)
        {

            yield return new WaitForSeconds(0.1f);
            Car.GetComponent<Rigidbody>().isKinematic = true;
            CCAI.controllable = false;
            Car.gameObject.layer = 10;
            CarMesh.layer = 10;
            WheelsMesh[0].layer = 10;
            WheelsMesh[1].layer = 10;
            WheelsMesh[2].layer = 10;
            WheelsMesh[3].layer = 10;

            Car.position = new Vector3(flyPB.position.x, flyPB.position.y + 3, flyPB.position.z);
            Car.localEulerAngles = new Vector3(0, direction, 0);
            yield return new WaitForSeconds(.5f);
            Car.GetComponent<Rigidbody>().isKinematic = false;
            CCAI.controllable = true;
            yield return new WaitForSeconds(3f);
            Car.gameObject.layer = 9;
            CarMesh.layer = 9;
            WheelsMesh[0].layer = 9;
            WheelsMesh[1].layer = 9;
            WheelsMesh[2].layer = 9;
            WheelsMesh[3].layer = 9;

        }
        yield return new WaitForSeconds(0.5f);
        WaitR = false;
    }

    void OnDrawGizmosSelected()
    {

        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, waypointd);


    }

    public void SetSlingShot()
    {
        // Created at the car, then moved onto the last passed track node and turned to face
        // backwards along the car.
        var slingshot = (GameObject)Instantiate(slingShot, transform.position, transform.rotation);

        slingshot.transform.position = S.lastPassedNode.position;
        slingshot.transform.forward = -CCAI.transform.forward;


    }

    public void shootbullet()
    {
        // The fields below are written on the prefab Arms[0] itself before each Instantiate, so
        // each new bullet starts from these values. The targets are cleared first so none is left
        // from an earlier shot.
        BulletAux.GetComponent<BulletIm>().C_C = C_C;
        Arms[0].GetComponent<BulletRoad>().AuxGO = AuxGo;
        Arms[0].GetComponent<BulletRoad>().offset = 3;
        Arms[0].GetComponent<BulletRoad>().S = S;
        Arms[0].GetComponent<BulletRoad>().Target = null;
        Arms[0].GetComponent<BulletRoad>().Target2 = null;

        // Three cases. If this car leads, the effect targets its own car and no path target is
        // set. If the player leads and is not damaged, the bullet follows the player from node
        // ind. Otherwise it goes to each AI racer ranked 1.
        if (poscar == 1)
        {
            Arms[0].GetComponent<EffectSettings>().Target = Car.gameObject;
            Arms[0].GetComponent<BulletRoad>().Target = null;
            var go = (GameObject)Instantiate(Arms[0], Armpos[0].position, Armpos[0].rotation);
            go.GetComponentInChildren<BulletIm>().C_C = C_C;
            go.SetActive(true);
            var Col_c = CCAI.gameObject.GetComponentInChildren<colliderController>();
            Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponentInChildren<BulletIm>().GetComponent<Collider>());
        }
        else if (C_C.GetComponentInChildren<CarControllerPlayer>().poscar == 1 && !C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage)
        {

            Arms[0].GetComponent<BulletRoad>().Target2 = C_C.GetComponentInChildren<CarControllerPlayer>();
            Arms[0].GetComponent<BulletRoad>().startb = ind;
            var go = (GameObject)Instantiate(Arms[0], Armpos[0].position, Armpos[0].rotation);
            go.SetActive(true);
            var Col_c = CCAI.gameObject.GetComponentInChildren<colliderController>();
            Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponentInChildren<BulletIm>().GetComponent<Collider>());
        }
        else
        {
            // No bullet fires if no racer in CC has rank 1, and one bullet fires per racer that
            // does.
            for (int i = 0; i < CC.Length; i++)
            {
                if (CC[i].poscar == 1)
                {
                    Arms[0].GetComponent<BulletRoad>().Target = CC[i];
                    Arms[0].GetComponent<BulletRoad>().startb = ind;
                    var go = (GameObject)Instantiate(Arms[0], Armpos[0].position, Armpos[0].rotation);
                    go.SetActive(true);
                    var Col_c = CCAI.gameObject.GetComponentInChildren<colliderController>();
                    Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponentInChildren<BulletIm>().GetComponent<Collider>());
                }
            }

        }
    }



    public void shootThunder()
    {
        Arms[6].GetComponent<ThunderIm>().C_C = C_C;
        var Col_c = CCAI.gameObject.GetComponentInChildren<colliderController>();
        // Targets the racer exactly one place ahead: with this car 3rd, a racer ranked 2nd gives 2
        // - 3 = -1. The checks run CC[0], then the player, then CC[1] to CC[5], and the first
        // match wins. Nothing fires if none matches.
        if (CC[0].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[0].Car.gameObject;
            // The strike appears 5 units above the target car with its rotation.
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[0].Car.position.x, CC[0].Car.position.y + 5, CC[0].Car.position.z), CC[0].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (C_C.GetComponentInChildren<CarControllerPlayer>().poscar - poscar == -1 && !C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage)
        {
            Arms[6].GetComponent<EffectSettings>().Target = C_C.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(C_C.transform.position.x, C_C.transform.position.y + 5, C_C.transform.position.z), C_C.transform.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (CC.Length > 1 && CC[1].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[1].Car.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[1].Car.position.x, CC[1].Car.position.y + 5, CC[1].Car.position.z), CC[1].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (CC.Length > 2 && CC[2].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[2].Car.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[2].Car.position.x, CC[2].Car.position.y + 5, CC[2].Car.position.z), CC[2].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (CC.Length > 3 && CC[3].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[3].Car.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[3].Car.position.x, CC[3].Car.position.y + 5, CC[3].Car.position.z), CC[3].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (CC.Length > 4 && CC[4].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[4].Car.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[4].Car.position.x, CC[4].Car.position.y + 5, CC[4].Car.position.z), CC[4].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
        else if (CC.Length > 5 && CC[5].poscar - poscar == -1)
        {
            Arms[6].GetComponent<EffectSettings>().Target = CC[5].Car.gameObject;
            var go = (GameObject)Instantiate(Arms[6], new Vector3(CC[5].Car.position.x, CC[5].Car.position.y + 5, CC[5].Car.position.z), CC[5].Car.rotation);
                go.SetActive(true);
                Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponent<Collider>());
        }
    }

    public void setdynamite()
    {

        var go = (GameObject)Instantiate(Arms[1], Armpos[1].position, Armpos[1].rotation);
        go.SetActive(true);
    }
    public void setspikes()
    {
        var go = (GameObject)Instantiate(Arms[2], Armpos[2].position, Armpos[2].rotation);
        go.SetActive(true);
    }
    public void setPuddle()
    {
        var go = (GameObject)Instantiate(Arms[3], Armpos[3].position, Armpos[3].rotation);

        go.GetComponent<puddle>().C_C = C_C;

        go.SetActive(true);
    }
    public void sendbole()
    {
        // The ball starts 4.5 units above its spawn point and follows the track path from the
        // current node.
        var pos = Armpos[4].position;
        pos.y += 4.5f;

        var go = (GameObject)Instantiate(Arms[4], pos, Armpos[4].rotation);
        go.GetComponentInChildren<Ball>().C_C = C_C;
        var road = go.GetComponent<BulletRoadB>();
        road.AuxGO = ballGo;
        road.startb = S.currentNodeNumber;
        road.S = S;
        go.SetActive(true);
        // Lasts 7 seconds before being hidden, and is destroyed 3 seconds after that.
        StartCoroutine(WaitDestroyB(go));
    }
    IEnumerator WaitDestroyB(GameObject bb)
    {
        yield return new WaitForSeconds(7);
        // Renderer, physics, collider and sound are switched off at once, so the ball stops acting
        // while the delayed Destroy runs out.
        bb.GetComponentInChildren<Renderer>().enabled = false;
        bb.GetComponentInChildren<Rigidbody>().isKinematic = true;
        bb.GetComponentInChildren<Collider>().enabled = false;
        AudioSource[] allAS = bb.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < allAS.Length; i++)
        {
            allAS[i].Stop();
            allAS[i].enabled = false;
        }
        Destroy(bb, 3);
    }
    public void actHamm()
    {
        HammerAux.GetComponentInChildren<Smash>().C_C = C_C;
        var go = (GameObject)Instantiate(Arms[5], Armpos[5].position, Armpos[5].rotation);
        // Parented to this car so the hammer moves with it while it grows, smashes and shrinks.
        go.transform.parent = transform;
        go.SetActive(true);
        var Col_c = CCAI.gameObject.GetComponentInChildren<colliderController>();
        // The hammer's Smash collider ignores this car's own collider, so it can only hit others.
        Physics.IgnoreCollision(Col_c.GetComponent<Collider>(), go.GetComponentInChildren<Smash>().GetComponent<Collider>());
        StartCoroutine(SIZE(go));
        go.GetComponent<Hammer>().Smash();
        StartCoroutine(WaitDestroy(go));
    }
    /// <summary>
    /// After 20 seconds the hammer's animation, collider and renderer are turned off, and the
    /// object is destroyed 3 seconds later.
    /// </summary>
    IEnumerator WaitDestroy(GameObject hm)
    {
        yield return new WaitForSeconds(20);
        hm.GetComponent<Animator>().enabled = false;
        hm.GetComponentInChildren<Collider>().enabled = false;
        hm.GetComponentInChildren<Renderer>().enabled = false;
        Destroy(hm, 3);
    }
    IEnumerator SIZE(GameObject HM)
    {
        // Grows from 0.001 to 0.013 scale over 1 second, holds for 0.5 seconds, then shrinks back
        // over 1 second.
        StartCoroutine(SizeO(new Vector3(0.001f, 0.001f, 0.001f), new Vector3(0.013f, 0.013f, 0.013f), 1.0f, HM.transform));
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(SizeO(new Vector3(0.013f, 0.013f, 0.013f), new Vector3(0.001f, 0.001f, 0.001f), 1.0f, HM.transform));
        yield return new WaitForSeconds(1.2f);
    }
    IEnumerator SizeO(Vector3 sizeS, Vector3 sizeE, float time, Transform Obj)
    {

        // t runs from 0 to just past 1 in steps of deltaTime / time. SmoothStep clamps it, so the
        // last frame lands exactly on sizeE. With time = 1 at 60 frames per second this takes
        // about 60 frames.
        float t = 0f;
        while (t <= 1)
        {
            t += Time.deltaTime / time;
            Obj.localScale = Vector3.Lerp(sizeS, sizeE, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }



    public void RayG()
    {
        // The ice weapon is not instantiated; the scene object in Arms[7] is given the player and
        // statistics references, then called directly with false.
        Arms[7].GetComponent<IceCube>().C_C = C_C;
        Arms[7].GetComponent<IceCube>().S = S;
        Arms[7].GetComponent<IceCube>().RayRg(false);
    }
    public void Frozen()
    {
        Arms[7].GetComponent<IceCube>().C_C = C_C;
        Arms[7].GetComponent<IceCube>().S = S;
        Arms[7].GetComponent<IceCube>().Frozen(false);
    }
    public void activearmO()
    {
        if (!isInActive)
        {
            // The integer Random.Range excludes its upper bound, so i is 0 to 9, one value for
            // each branch in active.
            int i = UnityEngine.Random.Range(0, 10);
            StartCoroutine(active(i));
        }
    }
    public void WrapperSoundHit()
    {
        // The first argument picks the avatar sound: 1 for hit, 2 for jump, and 0 for weapon use
        // in active.
        controlAudio.CA.WrapperPlaySoundAvatar(1, indAudio, transform);

    }
    public void WrapperSoundJump()
    {
        controlAudio.CA.WrapperPlaySoundAvatar(2, indAudio, transform);
    }
    public void WrapperDriverJump()
    {
        StartCoroutine(DriverJump());
    }
    /// <summary>
    /// Holds the Jump bool for only 0.1 seconds, so the animator sees a short pulse.
    /// </summary>
    IEnumerator DriverJump()
    {
        Driver.SetBool("Jump", true);
        yield return new WaitForSeconds(0.1f);
        Driver.SetBool("Jump", false);
    }
    IEnumerator active(int i)
    {
        isInActive = true;
        // Every weapon is held for at least 4 seconds before use, so a new pick cannot start until
        // then.
        yield return new WaitForSeconds(4);
        if (i == 0)
        {
            // Forward-aimed weapons (0, 4, 6, 7, 8) wait while this car leads, checking each
            // frame, then wait 1 more second before firing.
            while (poscar == 1)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(1f);
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            shootbullet();
        }
        if (i == 1)
        {
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            setdynamite();
        }
        if (i == 2)
        {
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            setspikes();
        }
        if (i == 3)
        {
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            setPuddle();
        }
        if (i == 4)
        {
            while (poscar == 1)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(1f);
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            sendbole();
        }
        if (i == 5)
        {
            // The hammer waits each frame until Update reports the player's car within 6 units;
            // until then isInActive stays true and no other weapon is picked.
            while (!onSide)
            {
                yield return 0;
            }
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            actHamm();
        }
        if (i == 6)
        {
            while (poscar == 1)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(1f);
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            shootThunder();
        }
        if (i == 7)
        {
            while (poscar == 1)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(1f);
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            RayG();
        }
        if (i == 8)
        {
            while (poscar == 1)
            {
                yield return 0;
            }
            yield return new WaitForSeconds(1f);
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            Frozen();
        }
        if (i == 9)
        {
            controlAudio.CA.WrapperPlaySoundAvatar(0, indAudio, transform);
            SetSlingShot();
        }



        // Cleared only after the chosen branch has fired, so the next activearmO call can start a
        // new weapon.
        isInActive = false;
    }
}
