/*
 * Runs a Unity garage screen that shows owned cars and lets the player preview and equip scanned
 * upgrades and weapons on them. Start reads PlayerPrefs status keys and builds parallel "selected"
 * lists, spawns the first owned car with the avatar riding it, and starts endless UI animation
 * coroutines. Buttons then switch the mode held in opt, nextA and nextB, and WrapperMove steps a
 * wrapping index: it either swaps the car on a moving platform or attaches a preview part to the
 * car in view. Spawned parts are tracked per entry in actualUpObj and actualWObj, so unequipped
 * previews can be destroyed while equipped ones stay. SaveSelected writes the choice back to
 * PlayerPrefs before WrapperLoad is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class garageController : MonoBehaviour {

	/// <summary>
	/// Current mode, one of "Car", "Upgrade" or "Weapon". WrapperSelectOpt only swaps it with nextA
	/// or nextB, so the three fields always hold those three strings in some order.
	/// </summary>
	public string opt = "Car";

	/// <summary>
	/// Mode that option button A switches to. It starts as "Upgrade", which is why Start fills
	/// badgeA with the upgrade count.
	/// </summary>
	private string nextA = "Upgrade";

	/// <summary>
	/// Mode that option button B switches to. It starts as "Weapon", matching the weapon count
	/// Start puts on badgeB.
	/// </summary>
	private string nextB = "Weapon";

    //General
    [Header("General")]

    public Text chooseTxt;

    public Text optionA;

    public Text optionB;

    public Button equipBtn;

    public AudioSource SBot;

    public AudioSource Sslide;

    public AudioSource Arm;

    public AudioSource Upg;

    public AudioSource UpgM;

    public AudioSource noChange;

    public AudioSource equipUp;

    public AudioSource equipWeap;

    public Text equipTxt;

    public Text selectedName;

    public Image iconW;

    /// <summary>
    /// Start overwrites this inspector value with AC's female avatar when the saved genre is not
    /// "Male".
    /// </summary>
    public Transform femaleObj;

    /// <summary>
    /// Start overwrites this inspector value with AC's male avatar when the saved genre is "Male".
    /// </summary>
    public Transform maleObj;

    /// <summary>
    /// Avatar template cloned onto every car spawned for display. It is assigned only after Start's
    /// one-frame wait.
    /// </summary>
    Transform objIns;

    public Text noCar;

    public Image fade;

    public GameObject badgeA;

    public Text badgeTxtA;

    public GameObject badgeB;

    public Text badgeTxtB;

    public GameObject blockGroup;

    public Text blockTxt;

    public CanvasGroup pupScan;

    /// <summary>
    /// True only when at least one car is owned. While it is false, WrapperSelectOpt plays
    /// noChange, WrapperMove returns at once, the ready button stays hidden and ChangeMessgae is
    /// never started.
    /// </summary>
    bool CanChange;

    public GameObject readyBtn;

    //Car Controll
    [Header("Car Control")]

	public Transform viewPos;

	public Transform leftPos;

	public Transform rightPos;

	/// <summary>
	/// Set for the whole of a MoveCar swap. It stops Update from spinning the car and makes
	/// WrapperMove ignore further presses until the swap ends.
	/// </summary>
	bool isMovingCar;

	/// <summary>
	/// Car prefabs indexed by save slot. Slot s pairs with the key "StatusCar"+s, with carsName[s]
	/// and with blockTimeC[s], so these three lists must line up.
	/// </summary>
	public List<Transform> cars;

    public List<string> carsName;

	[HideInInspector]
	public List<Transform> selectedCars;

	[HideInInspector]
	public List<string> selectedCarsName;

	[HideInInspector]
	public List<int> selectedIndCar;

	/// <summary>
	/// Car instance currently on display. Upgrade and weapon previews are attached under it, and
	/// MoveCar replaces it.
	/// </summary>
	Transform inViewCar;

    [HideInInspector]
    public List<string> carState;

    [HideInInspector]
    public List<string> carDate;

    /// <summary>
    /// Block length per car slot, in minutes, because CheckBlocked subtracts whole elapsed minutes
    /// from it.
    /// </summary>
    public List<int> blockTimeC;

    [HideInInspector]
    public List<int> selectedBlockTimeC;

    /// <summary>
    /// During a car swap this is lerped down from plataformUp to plataformDown and back up, 0.5 s
    /// each way.
    /// </summary>
    public Transform plataform;

    public Transform plataformUp;

    public Transform plataformDown;

	/// <summary>
	/// Position within the selected car lists, not a slot in cars. It starts at 0, the car Start
	/// spawns.
	/// </summary>
	int indexC;

    //Upgrade Control
    [Header("Upgrade Control")]

    public List<Transform> upgrades;

    public List<string> upgradesName;

    [HideInInspector]
    public List<int> selectedUpgrade;

    [HideInInspector]
    public List<string> selectedUpgradesName;

    [HideInInspector]
    public List<bool> equipedUpgrade;

    /// <summary>
    /// Indexed by the position in selectedUpgrade. Each entry's obj list holds every transform
    /// spawned for that upgrade, so this inspector list needs at least as many entries as there can
    /// be scanned upgrades.
    /// </summary>
    public List<ObjClear> actualUpObj;

    Transform inViewUpgrade;

    [HideInInspector]
    public List<string> upgradeState;

    [HideInInspector]
    public List<string> upgradeDate;

    /// <summary>
    /// Upgrade block lengths in minutes, indexed by upgrade slot like upgrades.
    /// </summary>
    public List<int> blockTimeU;

    [HideInInspector]
    public List<int> selectedBlockTimeU;

    /// <summary>
    /// Position in selectedUpgrade for the upgrade on display. WrapperSelectOpt sets it just before
    /// SetUpgrade steps it.
    /// </summary>
    int indexU;

    //Weapon Control
    [Header("Weapon Control")]

    public List<Transform> weapons;

    public List<string> weaponsName;

    public List<Transform> weaponPos;

    /// <summary>
    /// Indexed by weapon slot, in step with iconWeapon. When false, SetWeapons shows neither the
    /// icon nor a 3D preview for that weapon.
    /// </summary>
    public List<bool> useIconWeapon;
	
    public List<Sprite> iconWeapon;

    [HideInInspector]
    public List<int> selectedWeapon;

    [HideInInspector]
    public List<string> selectedWeaponsName;

    [HideInInspector]
    public List<bool> equipedWeapon;

    /// <summary>
    /// Per-entry lists of weapon preview transforms, indexed like selectedWeapon and cleared the
    /// same way as actualUpObj.
    /// </summary>
    public List<ObjClear> actualWObj;

    Transform inViewWeapon;

    [HideInInspector]
    public List<string> weaponState;

    [HideInInspector]
    public List<string> weaponDate;

    /// <summary>
    /// Weapon block lengths in minutes, indexed by weapon slot.
    /// </summary>
    public List<int> blockTimeW;

    [HideInInspector]
    public List<int> selectedBlockTimeW;

    /// <summary>
    /// Starts at 0 and is never reset on entering Weapon mode, so SetWeapons("right") steps on from
    /// wherever the list was last left.
    /// </summary>
    int indexW;

    public Text textPanel;

    public string noCarTxt;

    public AudioSource soundPlataform;

    public string textNoCar;

    /// <summary>
    /// Arrow images pulsed by EffectColorImg while the current list has more than one entry.
    /// </summary>
    public Image changeBtnR;

    public Image changeBtnL;
	
	/// <summary>
	/// Resting colour of the pulsed buttons. EffectColorImg and EffectColorBtn fade between this
	/// and colorImg.
	/// </summary>
	public Color normalImg;

	public Color colorImg;

    public Text textPanelIns;

    public Text textPanelIns2;

    /// <summary>
    /// Text put into textPanelIns2 in Upgrade mode. ChangeMessgae alternates it with the item name.
    /// </summary>
    public string insUp;

    public string insWeap;

    /// <summary>
    /// Source of the male and female avatar objects Start reads after one frame.
    /// </summary>
    public AvatarControl AC;

	/// <summary>
	/// Because it returns IEnumerator, Unity runs Start as a coroutine, which is what allows the
	/// one-frame yield partway through.
	/// </summary>
	IEnumerator Start () 
	{
        // On the first visit, car slot 0 is marked "PowerOn", so a new save always owns at least
        // that car.
        if (PlayerPrefs.GetString("FirtTimeGarage") != "Ready")
        {
            PlayerPrefs.SetString("FirtTimeGarage", "Ready");
            PlayerPrefs.SetString("StatusCar" + 0, "PowerOn");
        }
        // A slot counts as owned only when its status is "PowerOn" or "PowerOff"; a missing key or
        // any other value is skipped. For example, slot 0 "PowerOn", slot 1 unset and slot 2
        // "PowerOff" give selectedIndCar = [0, 2].
        for (int s = 0; s < cars.Count; s++)
        {
            string stat = PlayerPrefs.GetString("StatusCar" + s);
            if (stat == "PowerOn" || stat == "PowerOff")
            {
                carState.Add(stat);
                selectedIndCar.Add(s);
                selectedCars.Add(cars[s]);
                selectedCarsName.Add(carsName[s]);
                selectedBlockTimeC.Add(blockTimeC[s]);
                carDate.Add(PlayerPrefs.GetString(carsName[s]));
            }
        }
        if (selectedCars.Count > 0)
        {
            textPanel.text = string.Empty;
            CanChange = true;
            // The display copy has its driving scripts disabled and its Rigidbody removed, so it
            // stays a static piece that Update can spin. The Rigidbody is made kinematic first
            // because Destroy only takes effect at the end of the frame.
            inViewCar = Instantiate(selectedCars[0], viewPos.position, viewPos.rotation) as Transform;
            inViewCar.localScale = viewPos.localScale;
            inViewCar.GetComponentInChildren<CarControllerPlayer>().enabled = false;
            inViewCar.GetComponent<Rigidbody>().isKinematic = true;
            Destroy(inViewCar.GetComponent<Rigidbody>());
            inViewCar.GetComponent<Car_Controller>().enabled = false;
        }
        else
        {
            // With no car, the noCar text blinks forever. CanChange stays false, so the mode and
            // move buttons do nothing.
            noCar.gameObject.SetActive(true);
            textPanel.text = noCarTxt;
            StartCoroutine(EffectTxt(noCar));
            //Nothing Car
        }

        // Upgrade keys are offset by one from the list index: upgrades[3] reads "StatusUpgrade2".
        // SaveSelected subtracts the same 1 when writing. Only "Scanned" counts.
        for (int i = 1; i < upgrades.Count; i++)
        {
            string stat = PlayerPrefs.GetString("StatusUpgrade" + (i - 1));
            if (stat == "Scanned")
            {
                upgradeState.Add(stat);
                selectedUpgrade.Add(i);
                equipedUpgrade.Add(false);
                selectedUpgradesName.Add(upgradesName[i]);
                selectedBlockTimeU.Add(blockTimeU[i]);
                upgradeDate.Add(PlayerPrefs.GetString(upgradesName[i]));
            }
        }
        if (selectedUpgrade.Count > 0)
        {
            badgeA.SetActive(true);
            badgeTxtA.text = selectedUpgrade.Count.ToString();
        }
        // Weapon slots start at 0 and use the same number in their key.
        for (int i = 0; i < weapons.Count; i++)
        {
            string stat = PlayerPrefs.GetString("StatusWeapon" + i);
            if (stat == "Scanned")
            {
                weaponState.Add(stat);
                selectedWeapon.Add(i);
                equipedWeapon.Add(false);
                selectedWeaponsName.Add(weaponsName[i]);
                selectedBlockTimeW.Add(blockTimeW[i]);
                weaponDate.Add(PlayerPrefs.GetString(weaponsName[i]));
            }
        }
        if (selectedWeapon.Count > 0)
        {
            badgeB.SetActive(true);
            badgeTxtB.text = selectedWeapon.Count.ToString();
        }
        // Waits one frame before reading the avatars from AC. objIns stays null until then, and
        // nothing above this point uses it.
        yield return 0;
        // Any value other than "Male", including no saved value, selects the female avatar. The
        // template is deactivated so that the original stays hidden and only the activated clones
        // show.
        if (PlayerPrefs.GetString("Genre") == "Male")
        {
            maleObj = AC.Mavatar.transform;
            maleObj.gameObject.SetActive(false);
            objIns = maleObj;
        }
        else
        {
            femaleObj = AC.Favatar.transform;
            femaleObj.gameObject.SetActive(false);
            objIns = femaleObj;
        }
		if (selectedCars.Count > 0) 
		{
			// The avatar clone is parented to the car so that it spins and moves with it. Clones
			// whose name contains "tronadita" get a fixed 0.66 scale, and those containing
			// "bolita" a fixed local offset. Both MoveCar branches repeat the same tweaks, so all
			// three places must be changed together.
			Transform o = Instantiate (objIns, inViewCar.position, inViewCar.rotation) as Transform;
			o.localScale = inViewCar.localScale;
		    o.parent = inViewCar;
            if (o.name.Contains("tronadita"))
            {
                o.localScale = new Vector3(0.66f, 0.66f, 0.66f);
            }
            if (o.name.Contains("bolita"))
            {
                o.localPosition = new Vector3(-0.120f, 0f, -0.021f);
            }
            o.gameObject.SetActive(true);
			SetName ("Car", 0);
		}

        // The ready button appears only when a car exists, because SaveSelected indexes
        // selectedIndCar with indexC.
        if (CanChange)
        {
            readyBtn.SetActive(true);
        }
        else
        {
            readyBtn.SetActive(false);
        }
        // Both pulse loops run for the whole life of the object, whatever the mode.
        StartCoroutine(EffectColorImg());
        StartCoroutine(EffectColorBtn());
        //Important
        if (CanChange)
        {
            // Started only when cars exist. It runs forever and reads the equip flags at indexU
            // and indexW.
            StartCoroutine(ChangeMessgae());
        }
    }

	/// <summary>
	/// Spins the displayed car 90 degrees per second about Y. At 60 fps that is 1.5 degrees a
	/// frame. It pauses during a swap so that MoveCar's placement is not disturbed.
	/// </summary>
	void Update () 
	{
		if (inViewCar && !isMovingCar) 
		{
			inViewCar.Rotate (new Vector3 (0, Time.deltaTime * 90, 0));
		}
	}

	/// <summary>
	/// iOpt 0 means button A and anything else means button B. The pressed button's mode becomes
	/// opt and the old opt becomes that button's label. Example: opt "Car" and nextA "Upgrade";
	/// pressing A gives opt "Upgrade" and nextA "Car", and button A shows the car count. Switching
	/// into an empty upgrade or weapon list is refused.
	/// </summary>
	public void WrapperSelectOpt (int iOpt)
	{
        if (!CanChange)
        {
            noChange.Play();
            return;
        }
        if (iOpt == 0)
        {
            if (nextA == "Upgrade" && selectedUpgrade.Count <= 0)
            {
                //No Upgrade
                print("No U");
                noChange.Play();
                return;
            }
            if (nextA == "Weapon" && selectedWeapon.Count <= 0)
            {
                print("No W");
                //No Weapon
                noChange.Play();
                return;
            }

            SBot.Play();
            string temp = opt;
            opt = nextA;
            nextA = temp;
            if (nextA == "Car")
            {
                optionA.text = "Vehículos";
                if (selectedCars.Count > 0)
                {
                    badgeA.SetActive(true);
                    badgeTxtA.text = selectedCars.Count.ToString();
                }
                else
                {
                    badgeA.SetActive(false);
                }
            }
            else if (nextA == "Upgrade")
            {
                optionA.text = "Mejoras";
                if (selectedUpgrade.Count > 0)
                {
                    badgeA.SetActive(true);
                    badgeTxtA.text = selectedUpgrade.Count.ToString();
                }
                else
                {
                    badgeA.SetActive(false);
                }
            }
            else if (nextA == "Weapon")
            {
                optionA.text = "Armas";
                badgeA.SetActive(true);
                if (selectedWeapon.Count > 0)
                {
                    badgeA.SetActive(true);
                    badgeTxtA.text = selectedWeapon.Count.ToString();
                }
                else
                {
                    badgeA.SetActive(false);
                }
            }
        }
        else
        {
            //optionB
            if (nextB == "Upgrade" && selectedUpgrade.Count <= 0)
            {
                return;
            }
            if (nextB == "Weapon" && selectedWeapon.Count <= 0)
            {
                return;
            }
            string temp = opt;
            opt = nextB;
            nextB = temp;
            if (nextB == "Car")
            {
                optionB.text = "Vehículos";
                if (selectedCars.Count > 0)
                {
                    badgeB.SetActive(true);
                    badgeTxtB.text = selectedCars.Count.ToString();
                }
                else
                {
                    badgeB.SetActive(false);
                }
            }
            else if (nextB == "Upgrade")
            {
                optionB.text = "Mejoras";
                if (selectedUpgrade.Count > 0)
                {
                    badgeB.SetActive(true);
                    badgeTxtB.text = selectedUpgrade.Count.ToString();
                }
                else
                {
                    badgeB.SetActive(false);
                }

            }
            else if (nextB == "Weapon")
            {
                optionB.text = "Armas";
                if (selectedWeapon.Count > 0)
                {
                    badgeB.SetActive(true);
                    badgeTxtB.text = selectedWeapon.Count.ToString();
                }
                else
                {
                    badgeB.SetActive(false);
                }
            }
        }

        // In Car mode the equip button is hidden and every unequipped preview is destroyed.
        // Equipped parts stay on the car.
        if (opt == "Car")
        {
            equipBtn.gameObject.SetActive(false);
            ClearAllUpdates();
            ClearAllWeapons();
            textPanel.text = string.Empty;
            selectedName.gameObject.SetActive(false);
            textPanelIns2.text = string.Empty;
            SetName("Car" , indexC);
        }
        else if (opt == "Upgrade")
        {
            equipBtn.gameObject.SetActive(true);
            ClearAllWeapons();
            textPanel.text = string.Empty;
            // Set to the last position so that SetUpgrade("right") wraps it to 0. For example, 3
            // upgrades give indexU 2, and the step makes it 0.
            indexU = selectedUpgrade.Count - 1;
            selectedName.gameObject.SetActive(false);
            SetUpgrade("right");
            //Set Institutions
            textPanelIns2.text = insUp;
            SetName("Upgrade", indexU);
        }
        else if (opt == "Weapon")
        {
            equipBtn.gameObject.SetActive(true);
            ClearAllUpdates();
            textPanel.text = string.Empty;
            selectedName.gameObject.SetActive(true);
            // Steps from the current indexW, so the first visit with 3 weapons shows position 1,
            // since it moves from 0 to 1.
            SetWeapons("right");
            //Set Institutions
            textPanelIns2.text = insWeap;
            SetName("Weapon", indexW);
        }

        
    }

    /// <summary>
    /// Writes the label for the entry ind of the given kind and hides textPanel. ind must be valid
    /// for that kind's lists. An equipped upgrade also forces textPanelIns visible and
    /// textPanelIns2 hidden.
    /// </summary>
    public void SetName (string typeI ,int ind)
    {
        textPanel.gameObject.SetActive(false);
        if (typeI == "Car")
        {
            textPanelIns.text = "Vehículo: " + selectedCarsName[ind];
        }
        else if (typeI == "Upgrade")
        {
            if (!equipedUpgrade[ind])
            {
                textPanelIns.text = "Mejora: " + selectedUpgradesName[ind];
            }
            else
            {
                textPanelIns.gameObject.SetActive(true);
                textPanelIns2.gameObject.SetActive(false);
                textPanelIns.text = selectedUpgradesName[ind] + " equipada";
            }
        }
        else if (typeI == "Weapon")
        {
            if (!equipedWeapon[ind])
            {
                textPanelIns.text = "Arma: " + selectedWeaponsName[ind];
            }
            else
            {
                textPanelIns.text = selectedWeaponsName[ind] + " equipada";
            }
        }
    }

    /// <summary>
    /// Endless loop that switches the two instruction labels. For an unequipped upgrade or weapon
    /// it shows the name for 3 s, then the instruction text for 2 s. For a car or an equipped item
    /// it shows the name and rechecks every frame. A mode or index change made during the waits is
    /// picked up only when they end.
    /// </summary>
    IEnumerator ChangeMessgae ()
    {
        while (true)
        {
            if (opt == "Car")
            {
                textPanelIns.gameObject.SetActive(true);
                textPanelIns2.gameObject.SetActive(false);
                yield return 0;
            }
            else if (opt == "Upgrade")
            {
                if (equipedUpgrade[indexU])
                {
                    textPanelIns.gameObject.SetActive(true);
                    textPanelIns2.gameObject.SetActive(false);
                    yield return 0;
                }
                else
                {
                    textPanelIns.gameObject.SetActive(true);
                    textPanelIns2.gameObject.SetActive(false);
                    yield return new WaitForSeconds(3);
                    textPanelIns.gameObject.SetActive(false);
                    textPanelIns2.gameObject.SetActive(true);
                    yield return new WaitForSeconds(2);
                }
            }
            else if (opt == "Weapon") {
                if (equipedWeapon[indexW])
                {
                    textPanelIns.gameObject.SetActive(true);
                    textPanelIns2.gameObject.SetActive(false);
                    yield return 0;
                }
                else
                {
                    textPanelIns.gameObject.SetActive(true);
                    textPanelIns2.gameObject.SetActive(false);
                    yield return new WaitForSeconds(3);
                    textPanelIns.gameObject.SetActive(false);
                    textPanelIns2.gameObject.SetActive(true);
                    yield return new WaitForSeconds(2);
                }
            }
        }
    }

	//Wrapper Move

	public void WrapperMove (string side)
	{
        if (!CanChange)
        {
            return;
        }
		if (!isMovingCar)
		{
			if (opt == "Car")
			{
                if (selectedCars.Count > 1)
                {
                    StartCoroutine(MoveCar(side));
                }
			} 
			else if (opt == "Upgrade")
			{
                if (selectedUpgrade.Count > 1)
                {
                    SetUpgrade(side);
                }
			}
			else if (opt == "Weapon")
			{
                if (selectedWeapon.Count > 1)
                {
                    SetWeapons(side);
                }
			}
		}
	}

	//Move Car

	IEnumerator MoveCar(string side)
	{
		//Index Calculate Car
		int last = indexC;
		// Wraps at both ends. With 3 cars, index 2 going right becomes 0, and index 0 going left
		// becomes 2.
		if (indexC == selectedCars.Count - 1 && side == "right") 
		{
			indexC = 0;
		} 
		else if (indexC == 0 && side == "left")
		{
			indexC = selectedCars.Count - 1;
		} 
		else if (side == "right") 
		{
			indexC += 1;
		} 
		else if (side == "left") 
		{
			indexC -= 1;
		}

		// Set before anything is spawned, so input and rotation stay blocked for the full second
		// of the swap.
		isMovingCar = true;


		if (side == "left") 
		{
			// The incoming car is spawned at the left point with the same physics and driver
			// stripping that Start uses.
			Transform go = Instantiate(selectedCars[indexC], leftPos.position, leftPos.rotation) as Transform;
			go.transform.localScale = leftPos.localScale;
			go.GetComponentInChildren<CarControllerPlayer>().enabled = false;
			go.GetComponent<Rigidbody>().isKinematic = true;
			Destroy(go.GetComponent<Rigidbody>());
			go.GetComponent<Car_Controller>().enabled = false;
			// inViewCar points at the new car at once, and the old one is held in tempIn until the
			// platform has lowered.
			Transform tempIn = inViewCar;
			inViewCar = go;
			Transform o = Instantiate (objIns, inViewCar.position, inViewCar.rotation) as Transform;
			o.localScale = inViewCar.localScale;
			o.parent = inViewCar;
            if (o.name.Contains("tronadita"))
            {
                o.localScale = new Vector3(0.66f, 0.66f, 0.66f);
            }
            if (o.name.Contains("bolita"))
            {
                o.localPosition = new Vector3(-0.120f, 0f, -0.021f);
            }
            o.gameObject.SetActive(true);
            // The outgoing car is parented under viewPos's parent while the platform lowers over
            // 0.5 s, then destroyed along with its attached parts.
            tempIn.parent = viewPos.parent;
            //Move Plataform
            soundPlataform.Play();
			StartCoroutine(SmoothMove(plataformUp.position,plataformDown.position,0.5f,plataform));
			yield return new WaitForSeconds(0.5f);
            Destroy(tempIn.gameObject);
			// Equipped parts are rebuilt on the new car after the old one is destroyed. Tracked
			// entries that still point at the destroyed parts compare as null in Unity, which is
			// why the clear loops test each transform before calling Destroy.
			SetActualUpgrades();
			SetActualWeapons();
			go.parent = viewPos.parent;
            StartCoroutine(SmoothMove(plataformDown.position, plataformUp.position, 0.5f, plataform));
            //Move Car
            yield return new WaitForSeconds(0.5f);
			// After the platform has risen for 0.5 s, the new car is released to the scene root.
			go.parent = null;

		} else if (side == "right") 
		{
			Transform go = Instantiate (selectedCars [indexC], rightPos.position, rightPos.rotation) as Transform;
			go.transform.localScale = rightPos.localScale;
			go.GetComponentInChildren<CarControllerPlayer> ().enabled = false;
			go.GetComponent<Rigidbody>().isKinematic = true;
			Destroy (go.GetComponent<Rigidbody> ());
			go.GetComponent<Car_Controller> ().enabled = false;
			//Instantiate Character
			Transform tempIn = inViewCar;
			inViewCar = go;
			Transform o = Instantiate (objIns, inViewCar.position, inViewCar.rotation) as Transform;
			o.localScale = inViewCar.localScale;
			o.parent = inViewCar;
            if (o.name.Contains("tronadita"))
            {
                o.localScale = new Vector3(0.66f, 0.66f, 0.66f);
            }
            if (o.name.Contains("bolita"))
            {
                o.localPosition = new Vector3(-0.120f, 0f, -0.021f);
            }
            o.gameObject.SetActive(true);
            tempIn.parent = viewPos.parent;
            //Move Plataform
            soundPlataform.Play();
            StartCoroutine (SmoothMove (plataformUp.position, plataformDown.position, 0.5f, plataform));
			yield return new WaitForSeconds(0.5f);
            Destroy(tempIn.gameObject);
            SetActualUpgrades();
			SetActualWeapons();
            go.parent = viewPos.parent;
            StartCoroutine(SmoothMove(plataformDown.position, plataformUp.position, 0.5f, plataform));
            //Move Car
            yield return new WaitForSeconds(0.5f);
			go.parent = null;
		}
		// Labels are updated only after both platform moves have finished.
		selectedName.text = selectedCarsName [indexC];
		SetName ("Car", indexC);
		isMovingCar = false;

        // leftTime is in minutes and is split into hours and minutes. 135 gives "02:15" with
        // "horas", and 45 gives "00:45" with "minutos". When the time has run out, the state
        // becomes "Scanned" in memory only; nothing is saved here.
        if (carState[indexC] == "Blocked")
        {
            int leftTime = CheckBlocked("Car", indexC);
            if (leftTime > 0)
            {
                blockGroup.SetActive(true);
                int h = leftTime / 60;
                int min = leftTime % 60;
                string timeTxt = "minutos";
                if (h > 0)
                {
                    timeTxt = "horas";
                }
                blockTxt.text = "Este Vehículo esta bloqueado por " + h.ToString("00") + ":" + min.ToString("00")+ " "+ timeTxt + " antes de que puedas escanear la tarjeta";
            }
            else
            {
                carState[indexC] = "Scanned";
            }
        }

    }

    /// <summary>
    /// Only flips the equip flag and the button text; nothing is spawned. The preview already on
    /// the car counts as the equipped part, since the clear routines skip equipped entries. In Car
    /// mode nothing happens.
    /// </summary>
    public void WrapperSetEquip()
    {
        if (opt == "Upgrade")
        {
            if (equipedUpgrade[indexU])
            {
                //False
                equipedUpgrade[indexU] = false;
                equipTxt.text = "Equipar";
                //Institution Text
                SetName("Upgrade", indexU);
            }
            else
            {
                equipUp.Play();
                equipedUpgrade[indexU] = true;
                equipTxt.text = "Desequipar";
                //Institution Text
                SetName("Upgrade", indexU);
            }
        }
        else if (opt == "Weapon")
        {
            if (equipedWeapon[indexW])
            {
                //False
                equipedWeapon[indexW] = false;
                equipTxt.text = "Equipar";
                //Institution Text
                SetName("Weapon", indexW);
            }
            else
            {
                //true
                equipWeap.Play();
                equipedWeapon[indexW] = true;
                equipTxt.text = "Desequipar";
                //Instituion Text
                SetName("Weapon", indexW);
            }
        }
    }

    //Update Manager

    void ClearUpdates (int ind)
    {
        foreach (Transform o in actualUpObj[ind].obj)
        {
            if(o)
            Destroy(o.gameObject);
        }
        actualUpObj[ind].obj.Clear();
    }

    /// <summary>
    /// Destroys the previews of unequipped upgrades only, so equipped parts survive changes of mode
    /// and selection.
    /// </summary>
    void ClearAllUpdates ()
    {
        for (int i = 0; i < equipedUpgrade.Count; i++)
        {
            if (!equipedUpgrade[i])
            {
                foreach (Transform o in actualUpObj[i].obj)
                {
                    if(o)
                    Destroy(o.gameObject);
                }
                actualUpObj[i].obj.Clear();
            }
        }
    }

	//Set Upgrade

	public void SetUpgrade (string side)
	{
		//Index Calculater
		int lastI = indexU;
		int up = 0;
		if (indexU == selectedUpgrade.Count - 1 && side == "right")
		{
			indexU = 0;
		} else if (indexU == 0 && side == "left") 
		{
			indexU = selectedUpgrade.Count - 1;
		} else if (side == "right")
		{
			indexU += 1;
		} else if (side == "left") 
		{
			indexU -= 1;
		}

		up = selectedUpgrade [indexU];

		// Unequipped previews are cleared first, then the current entry's own objects, even if it
		// is equipped. Returning to an equipped upgrade therefore replaces its part instead of
		// adding a second copy.
		ClearAllUpdates ();
		ClearUpdates (indexU);

        Transform go = null;
        ConfigCar car = inViewCar.GetComponent<ConfigCar>();
        if (up > 0) 
		{
			go = Instantiate (upgrades [up], inViewCar.position, inViewCar.rotation) as Transform;
		}
		
		if (up == 0)
		{

		}
		else if (up == 1)
		{
			//Wings
			go.parent = car.wings.parent;
			go.transform.localPosition = car.wings.localPosition;
			go.transform.localRotation = car.wings.localRotation;
			go.transform.localScale = car.wings.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 2) 
		{
			//Spoiler
			go.parent = car.spoiler.parent;
			go.transform.localPosition = car.spoiler.localPosition;
			go.transform.localRotation = car.spoiler.localRotation;
			go.transform.localScale = car.spoiler.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 3) 
		{
			//TrainBumper
			go.parent = car.trainBumper.parent;
			go.transform.localPosition = car.trainBumper.localPosition;
			go.transform.localRotation = car.trainBumper.localRotation;
			go.transform.localScale = car.trainBumper.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 4) 
		{
			//Muffle
			ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < p.Length; i++) 
			{
				Destroy (p[i].gameObject);
			}
			go.parent = car.muffle.parent;
			go.transform.localPosition = car.muffle.localPosition;
			go.transform.localRotation = car.muffle.localRotation;
			go.transform.localScale = car.muffle.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 5) 
		{
			//Electric Armor
			go.parent = car.electricArmor.parent;
			go.transform.localPosition = car.electricArmor.localPosition;
			go.transform.localRotation = car.electricArmor.localRotation;
			go.transform.localScale = car.electricArmor.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 6) 
		{
			//Armor
			go.parent = car.armor.parent;
			go.transform.localPosition = car.armor.localPosition;
			go.transform.localRotation = car.armor.localRotation;
			go.transform.localScale = car.armor.localScale;
			actualUpObj [indexU].obj.Add (go);
		} else if (up == 7) 
		{
			//Engine
			go.parent = car.engine.parent;
			go.transform.localPosition = car.engine.localPosition;
			go.transform.localRotation = car.engine.localRotation;
			go.transform.localScale = car.engine.localScale;
			actualUpObj [indexU].obj.Add (go);
		}
		else if (up == 8) 
		{
			//nitro
			actualUpObj [indexU].obj.Add (go);
			ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < p.Length; i++)
			{
				Destroy (p[i].gameObject);
			}
			for (int i = 0; i < car.nitro.Length; i++) 
			{
                go.GetComponent<nitro>().parts[i].parent = car.nitro[i].parent;
                go.GetComponent<nitro>().parts[i].localPosition = car.nitro[i].localPosition;
				go.GetComponent<nitro> ().parts [i].localRotation = car.nitro [i].localRotation;
				go.GetComponent<nitro> ().parts [i].localScale = car.nitro [i].localScale;
				actualUpObj [indexU].obj.Add (go.GetComponent<nitro> ().parts [i]);
			}
		}
		else if (up == 9) 
		{
			//Rocket
			ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem> ();
			for (int i = 0; i < p.Length; i++)
			{
				Destroy (p[i].gameObject);
			}
			go.parent = car.rocket.parent;
			go.transform.localPosition = car.rocket.localPosition;
			go.transform.localRotation = car.rocket.localRotation;
			go.transform.localScale = car.rocket.localScale;
			actualUpObj [indexU].obj.Add (go);
		}
		else if (up == 10) 
		{
			//spikeWheels
			actualUpObj [indexU].obj.Add (go);
			for (int i = 0; i < car.spikeWheels.Length; i++) 
			{
				go.GetComponent<spikeWheels> ().wheels[i].parent = car.spikeWheels[i].parent;
				go.GetComponent<spikeWheels>().wheels[i].localPosition = car.spikeWheels[i].localPosition;
				go.GetComponent<spikeWheels> ().wheels [i].localRotation = car.spikeWheels [i].localRotation;
				go.GetComponent<spikeWheels> ().wheels [i].localScale = car.spikeWheels [i].localScale;
				actualUpObj [indexU].obj.Add (go.GetComponent<spikeWheels>().wheels[i]);
			}
		}

		// The button text follows the equip flag: "Equipar" when it is false, "Desequipar" when it
		// is true.
		selectedName.text = selectedUpgradesName [indexU];
        //Equip Logic
        if (equipedUpgrade[indexU] == false)
        {
            equipTxt.text = "Equipar";
        }
        else
        {
            equipTxt.text = "Desequipar";
        }
        //Institutions
        SetName("Upgrade", indexU);
        // Same block handling as in MoveCar, here for upgrades.
        if (upgradeState[indexU] == "Blocked")
        {
            int leftTime = CheckBlocked("Upgrade", indexU);
            if (leftTime > 0)
            {
                blockGroup.SetActive(true);
                int h = leftTime / 60;
                int min = leftTime % 60;
                string timeTxt = "minutos";
                if (h > 0)
                {
                    timeTxt = "horas";
                }
                blockTxt.text = "Esta Mejora esta bloqueada por " + h.ToString("00") + ":" + min.ToString("00") + " " + timeTxt + " antes de que puedas escanear la tarjeta";
            }
            else
            {
                upgradeState[indexU] = "Scanned";
            }
        }
    }

    //Set All Upgrades

    void SetActualUpgrades ()
    {
        ConfigCar inCar = inViewCar.GetComponent<ConfigCar>();
        for (int i = 0; i < equipedUpgrade.Count; i++)
        {
            if (!equipedUpgrade[i])
            {
                continue;
            }
            //Actual Car.. 1 is the up reference
            int index = selectedUpgrade[i];
            if (index == 1)
            {
                //Wings
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.wings.parent;
                go.transform.localPosition = inCar.wings.localPosition;
                go.transform.localRotation = inCar.wings.localRotation;
                go.transform.localScale = inCar.wings.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 2)
            {
                //Spoiler
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.spoiler.parent;
                go.transform.localPosition = inCar.spoiler.localPosition;
                go.transform.localRotation = inCar.spoiler.localRotation;
                go.transform.localScale = inCar.spoiler.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 3)
            {
                //TrainBumper
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.trainBumper.parent;
                go.transform.localPosition = inCar.trainBumper.localPosition;
                go.transform.localRotation = inCar.trainBumper.localRotation;
                go.transform.localScale = inCar.trainBumper.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 4)
            {
                //Muffle
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem>();
                for (int k = 0; k < p.Length; k++)
                {
                    Destroy(p[k].gameObject);
                }
                go.parent = inCar.muffle.parent;
                go.transform.localPosition = inCar.muffle.localPosition;
                go.transform.localRotation = inCar.muffle.localRotation;
                go.transform.localScale = inCar.muffle.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 5)
            {
                //Electric Armor
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.electricArmor.parent;
                go.transform.localPosition = inCar.electricArmor.localPosition;
                go.transform.localRotation = inCar.electricArmor.localRotation;
                go.transform.localScale = inCar.electricArmor.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 6)
            {
                //Armor
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.armor.parent;
                go.transform.localPosition = inCar.armor.localPosition;
                go.transform.localRotation = inCar.armor.localRotation;
                go.transform.localScale = inCar.armor.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 7)
            {
                //Engine
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                go.parent = inCar.engine.parent;
                go.transform.localPosition = inCar.engine.localPosition;
                go.transform.localRotation = inCar.engine.localRotation;
                go.transform.localScale = inCar.engine.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 8)
            {
                //nitro
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                actualUpObj[i].obj.Add(go);
                ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem>();
                for (int k = 0; k < p.Length; k++)
                {
                    Destroy(p[k].gameObject);
                }
                for (int k = 0; k < inCar.nitro.Length; k++)
                {
                    go.GetComponent<nitro>().parts[k].parent = inCar.nitro[k].parent;
                    go.GetComponent<nitro>().parts[k].localPosition = inCar.nitro[k].localPosition;
                    go.GetComponent<nitro>().parts[k].localRotation = inCar.nitro[k].localRotation;
                    go.GetComponent<nitro>().parts[k].localScale = inCar.nitro[k].localScale;
                    actualUpObj[i].obj.Add(go.GetComponent<nitro>().parts[k]);
                }
            }
            else if (index == 9)
            {
                //Rocket
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem>();
                for (int k = 0; k < p.Length; k++)
                {
                    Destroy(p[k].gameObject);
                }
                go.parent = inCar.rocket.parent;
                go.transform.localPosition = inCar.rocket.localPosition;
                go.transform.localRotation = inCar.rocket.localRotation;
                go.transform.localScale = inCar.rocket.localScale;
                actualUpObj[i].obj.Add(go);
            }
            else if (index == 10)
            {
                //spikeWheels
                Transform go = Instantiate(upgrades[index], inViewCar.position, inViewCar.rotation) as Transform;
                actualUpObj[i].obj.Add(go);
                for (int k = 0; k < inCar.spikeWheels.Length; k++)
                {
                    go.GetComponent<spikeWheels>().wheels[k].parent = inCar.spikeWheels[k].parent;
                    go.GetComponent<spikeWheels>().wheels[k].localPosition = inCar.spikeWheels[k].localPosition;
                    go.GetComponent<spikeWheels>().wheels[k].localRotation = inCar.spikeWheels[k].localRotation;
                    go.GetComponent<spikeWheels>().wheels[k].localScale = inCar.spikeWheels[k].localScale;
                    actualUpObj[i].obj.Add(go.GetComponent<spikeWheels>().wheels[k]);
                }
            }
        }
    }

	//Weapon Manager

	void ClearAllWeapons ()
	{
        iconW.gameObject.SetActive(false);
        for (int i = 0; i < equipedWeapon.Count; i++)
        {
            print("equiped");
            if (!equipedWeapon[i])
            {
                foreach (Transform o in actualWObj[i].obj)
                {
                    if (o)
                        Destroy(o.gameObject);
                }
                actualWObj[i].obj.Clear();
            }
        }
    }

    //Set Weapons

    public void SetWeapons(string side)
    {
        //Index Calculate
        int lastI = indexW;
        int w = 0;
        if (indexW == selectedWeapon.Count - 1 && side == "right")
        {
            indexW = 0;
        }
        else if (indexW == 0 && side == "left")
        {
            indexW = selectedWeapon.Count - 1;
        }
        else if (side == "right")
        {
            indexW = indexW + 1;
        }
        else if (side == "left")
        {
            indexW = indexW - 1;
        }

        w = selectedWeapon[indexW];
        ClearAllWeapons();
        iconW.gameObject.SetActive(false);
        Transform go = null;
        if (w >= 0)
        {
            // Both the icon and the 3D preview depend on useIconWeapon for the weapon's slot, not
            // on its list position.
            if (useIconWeapon[w])
            {
                //Show IconWeapon
                iconW.sprite = iconWeapon[w];
                iconW.gameObject.SetActive(true);
                //Instanatiate Weapons show
                Transform showW = null;
                if (w == 0)
                {
                    showW = inViewCar.GetComponentInChildren<IceCube>().ShowRayT();
                    actualWObj[indexW].obj.Add(showW);
                }
                else if (w == 6)
                {
                    showW = inViewCar.GetComponentInChildren<IceCube>().ShowIceT();
                    actualWObj[indexW].obj.Add(showW);
                }
                else if (w == 8)
                {
                    showW = inViewCar.GetComponentInChildren<canonPref>().InsCanonT();
                    actualWObj[indexW].obj.Add(showW);
                }
            }
        }
        selectedName.text = selectedWeaponsName[indexW];
        //Equip Logic
        if (equipedWeapon[indexW] == false)
        {
            equipTxt.text = "Equipar";
        }
        else
        {
            equipTxt.text = "Desequipar";
        }
        //Institutions
        SetName("Weapon", indexW);
        // Same block handling as for cars, here for weapons.
        if (weaponState[indexW] == "Blocked")
        {
            int leftTime = CheckBlocked("Weapon", indexW);
            if (leftTime > 0)
            {
                blockGroup.SetActive(true);
                int h = leftTime / 60;
                int min = leftTime % 60;
                string timeTxt = "minutos";
                if (h > 0)
                {
                    timeTxt = "horas";
                }
                blockTxt.text = "Esta Arma esta bloqueada por " + h.ToString("00") + ":" + min.ToString("00") + " " + timeTxt + " antes de que puedas escanear la tarjeta";
            }
            else
            {
                weaponState[indexW] = "Scanned";
            }
        }
    }

    /// <summary>
    /// Re-creates previews for equipped weapons on the new car after a swap. Unlike SetWeapons, it
    /// does not check useIconWeapon and shows no icon.
    /// </summary>
    void SetActualWeapons ()
    {
        Transform showW = null;
        for (int i = 0; i < equipedWeapon.Count; i++)
        {
            int w = selectedWeapon[i];
            //Instanatiate Weapons show
            if (!equipedWeapon[i])
            {
                continue;
            }
            if (w == 0)
            {
                showW = inViewCar.GetComponentInChildren<IceCube>().ShowRayT();
                actualWObj[i].obj.Add(showW);
            }
            else if (w == 6)
            {
                showW = inViewCar.GetComponentInChildren<IceCube>().ShowIceT();
                actualWObj[i].obj.Add(showW);
            }
            else if (w == 8)
            {
                showW = inViewCar.GetComponentInChildren<canonPref>().InsCanonT();
                actualWObj[i].obj.Add(showW);
            }
        }
    }

    //Check Blocked Car/Upgrade/Weapon

    int CheckBlocked (string type , int ind)
    {
        System.TimeSpan d = new System.TimeSpan();
        int rest = 0;
		if (type == "Car")
        {
            d = System.DateTime.Now - System.Convert.ToDateTime(carDate[ind]);
            rest =selectedBlockTimeC[ind] - (int)d.TotalMinutes;
        }
        else if (type == "Upgrade")
        {
            d = System.DateTime.Now - System.Convert.ToDateTime(upgradeDate[ind]);
            rest = selectedBlockTimeU[ind] - (int)d.TotalMinutes;
        }
        else if (type == "Weapon")
        {
            d = System.DateTime.Now - System.Convert.ToDateTime(weaponDate[ind]);
            rest = selectedBlockTimeW[ind] - (int)d.TotalMinutes;
        }
        return rest;
    }

    //Scan Controll

    public void WrapperScan ()
    {
        StartCoroutine(Scan());
    }

    IEnumerator Scan ()
    {
        loading.L.WrapperLoad("PrisavexNitroAR");
        yield return 0;
    }

    //Wrapper Back

    public void WrapperSaveSet ()
    {
        StartCoroutine(SaveSet());
    }

    IEnumerator SaveSet ()
    {
        SaveSelected();
        loading.L.WrapperLoad("selectMode");
        yield return 0;
    }

    /// <summary>
    /// Needs at least one owned car, because indexC indexes selectedIndCar. Each scanned upgrade
    /// and weapon gets an explicit "Yes" or "No", so a part unequipped here overwrites an earlier
    /// "Yes". Upgrade keys undo Start's offset: slot 3 is written as "SelectedUpgrade2".
    /// </summary>
    public void SaveSelected ()
    {
        //Car
        PlayerPrefs.SetInt("SelectedCar" , selectedIndCar[indexC]);
        //Upgrades
        for (int i = 0; i < selectedUpgrade.Count; i++)
        {
            if (equipedUpgrade[i])
            {
                PlayerPrefs.SetString("SelectedUpgrade" + (selectedUpgrade[i] - 1), "Yes");
            }
            else
            {
                PlayerPrefs.SetString("SelectedUpgrade" + (selectedUpgrade[i] - 1), "No");
            }
        }
        //Weapons
        for (int i = 0; i < selectedWeapon.Count; i++)
        {
            if (equipedWeapon[i])
            {
                PlayerPrefs.SetString("SelectedWeapon" + selectedWeapon[i], "Yes");
            }
            else
            {
                PlayerPrefs.SetString("SelectedWeapon" + selectedWeapon[i], "No");
            }
        }
    }

    //Back

    public void WrapperBack()
    {
        StartCoroutine(Back());
    }

    IEnumerator Back ()
    {
        loading.L.WrapperLoad("AvatarCS");
        yield return 0;
    }

    //showScanPup

    public void WrapperShowScanP (bool s)
    {
        StartCoroutine(ShowScanP(s));
    }

    //Effect Txt

    IEnumerator EffectTxt(Text txt)
    {
        while (true)
        {
            StartCoroutine(SmoothFadeTxt(0.1f, 1, 0.5f, txt));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(SmoothFadeTxt(1, 0.1f, 0.5f, txt));
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Pulses both arrows once a second while the current mode's list has more than one entry.
    /// Otherwise it resets them to normalImg every frame.
    /// </summary>
    IEnumerator EffectColorImg()
    {
        while (true)
        {
            if ((opt == "Car" && selectedCars.Count > 1) || (opt == "Upgrade" && selectedUpgrade.Count > 1) || (opt == "Weapon" && selectedWeapon.Count > 1))
            {
                StartCoroutine(SmoothFadeColorImg(normalImg, colorImg, 0.5f, changeBtnL));
                StartCoroutine(SmoothFadeColorImg(normalImg, colorImg, 0.5f, changeBtnR));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(SmoothFadeColorImg(colorImg, normalImg, 0.5f, changeBtnL));
                StartCoroutine(SmoothFadeColorImg(colorImg, normalImg, 0.5f, changeBtnR));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                changeBtnL.color = normalImg;
                changeBtnR.color = normalImg;
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Pulses the equip button while it is active, and holds it at normalImg while it is hidden.
    /// </summary>
    IEnumerator EffectColorBtn()
    {
        while (true)
        {
            if (equipBtn.gameObject.activeSelf)
            {
                StartCoroutine(SmoothFadeColorImg(normalImg, colorImg, 0.5f, equipBtn.image));
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(SmoothFadeColorImg(colorImg, normalImg, 0.5f, equipBtn.image));
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                equipBtn.image.color = normalImg;
                yield return 0;
            }
        }
    }

    //Show Scan Pup

    public IEnumerator ShowScanP(bool s)
    {
        if (s == true)
        {
            pupScan.gameObject.SetActive(true);
            StartCoroutine(SmoothFadeCG(0, 1, 0.5f, pupScan));
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            StartCoroutine(SmoothFadeCG(1, 0, 0.5f, pupScan));
            yield return new WaitForSeconds(0.5f);
            pupScan.gameObject.SetActive(false);
        }
    }

    //Transitions

    IEnumerator SmoothMove(Vector3 startpos, Vector3 endpos, float seconds, Transform trans)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            trans.position = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }

    /// <summary>
    /// Changes only the alpha and keeps the text's RGB. It uses the same timing rule as SmoothMove.
    /// </summary>
    IEnumerator SmoothFadeTxt(float startpos, float endpos, float seconds ,Text txt)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            Color temp;
            temp = txt.color;
            temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            txt.color = temp;
            yield return 0;
        }
    }

    IEnumerator SmoothFade(float startpos, float endpos, float seconds, Image img)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            Color temp;
            temp = img.color;
            temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            img.color = temp;
            yield return 0;
        }
    }

    /// <summary>
    /// Lerps the CanvasGroup alpha, which fades every child of the group together.
    /// </summary>
    IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }

    /// <summary>
    /// Lerps the whole colour, alpha included, between the two values.
    /// </summary>
    IEnumerator SmoothFadeColorImg(Color startpos, Color endpos, float seconds, Image img)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            img.color = Color.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }

    IEnumerator SmoothScale(Vector3 startpos, Vector3 endpos, float seconds, RectTransform rt)
    {
        float t = 0f;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            rt.localScale = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }

    //Sound Manager

    public void playbot ()
    {
        SBot.Play();
    }

    /// <summary>
    /// Mirrors WrapperMove's "more than one entry" test, playing the slide sound or noChange. It
    /// does not check CanChange or isMovingCar, and in Car mode with no owned cars it plays
    /// noChange.
    /// </summary>
    public void playbsl()
    {
        if (opt == "Car")
        {
            if (selectedCars.Count > 1)
            {
                Sslide.Play();
            }
            else
            {
                noChange.Play();
            }
        }
        else if (opt == "Upgrade")
        {
            if (selectedUpgrade.Count > 1)
            {
                Sslide.Play();
            }
            else
            {
                noChange.Play();
            }
        }
        else if (opt == "Weapon")
        {
            if (selectedWeapon.Count > 1)
            {
                Sslide.Play();
            }
            else
            {
                noChange.Play();
            }
        }
    }
}
