/*
 * Holds the player's per-race loadout of upgrades and weapons, built from PlayerPrefs selections
 * after a short start delay, and drives the HUD slot that cycles through it. The parallel lists
 * selectedWU, typeSel, usesSel and selectedInd share one slot index, with upgrade slots first and
 * weapon slots after. Because of that order, selectedUpgrades is read with the slot index directly
 * and selectedWeapons with the index minus the upgrade count. The change and use wrappers cycle
 * the slot and spend uses by calling into CarControllerPlayer.CCP and setSelectedCar.SSC, and they
 * mark items Blocked with a timestamp. ResetWeapUp writes the consumed selections back as Yes and
 * Scanned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class weapUpgController : MonoBehaviour {

    /// <summary>
    /// Static instance assigned in Awake.
    /// </summary>
    public static weapUpgController WUC;

    /// <summary>
    /// Indexed by upgrade number starting at 1; Start never reads element 0. upgradesUses uses the
    /// same numbering.
    /// </summary>
    public Sprite[] iconUpgrades;
    public Sprite[] iconWeapons;
    public int[] upgradesUses;
    public bool[] automaticUpgrade;
    /// <summary>
    /// Indexed by weapon number from 0, like iconWeapons.
    /// </summary>
    public int[] weaponsUses;

    /// <summary>
    /// Upgrade numbers (only 4, 5, 8 or 9) for the first HUD slots, in slot order.
    /// </summary>
    List<int> selectedUpgrades = new List<int>();
    /// <summary>
    /// Weapon numbers for the slots after the upgrades; random pack weapons are appended here too.
    /// </summary>
    List<int> selectedWeapons = new List<int>();
    /// <summary>
    /// Upgrade numbers consumed at start, which ResetWeapUp restores.
    /// </summary>
    List<int> selectedUpgradesN = new List<int>();

    /// <summary>
    /// Per-slot lists kept the same length: icon, kind (Upgrade or Weapon), remaining uses, and a
    /// preview code for ShowWeapon.
    /// </summary>
    List<Sprite> selectedWU = new List<Sprite>();
    List<string> typeSel = new List<string>();
    List<int> usesSel = new List<int>();
    List<int> selectedInd = new List<int>();

    public Image iconImg;
    public Image usesImg;
    public Text usesTxt;
    /// <summary>
    /// Current HUD slot. It starts at 0 and only Change moves it.
    /// </summary>
    int index;

    public AudioSource BT;
    public AudioSource UC;
    public AudioSource AC;
    public AudioSource NM;
    [HideInInspector]
    public GameObject actualPref;

    /// <summary>
    /// Packs picked up through TakedPack; it is never reset.
    /// </summary>
    int taked;
    public Sprite randomSprite;

    void Awake() {
        WUC = this;
    }

    IEnumerator Start() {
        // Waits half a second before reading selections and calling into setSelectedCar.SSC and
        // CarControllerPlayer.CCP.
        yield return new WaitForSeconds(0.5f);

        string gameMode = PlayerPrefs.GetString("GameMode");
        // The stored mode is overwritten, so the Race branch below always runs.
        gameMode = "Race";
        if (gameMode == "Race") {
            // Upgrade numbers start at 1 while the PlayerPrefs keys use i - 1, so SelectedUpgrade0
            // belongs to iconUpgrades[1].
            for(int i = 1; i < iconUpgrades.Length; i++) {

                string selected = PlayerPrefs.GetString("SelectedUpgrade" + (i - 1));

                // Only upgrades 4, 5, 8 and 9 get a HUD slot to be spent by hand; the others are
                // applied once right here.
                if(i == 4 || i == 5 || i == 8 || i == 9) {
                    if (selected == "Yes") {
                        selectedWU.Add(iconUpgrades[i]);
                        typeSel.Add("Upgrade");
                        usesSel.Add(upgradesUses[i]);
                        selectedUpgrades.Add(i);
                    }
                }



                // An upgrade applied at start is consumed now: marked Blocked, deselected and
                // timestamped. Upgrade 1 sets a flag on setSelectedCar instead of calling
                // SetUpgrade.
                if(i == 1 && selected == "Yes") {
                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.flyo = true;
                    selectedUpgradesN.Add(i);

                }


                if (i == 2 && selected == "Yes") {
                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.SetUpgrade(2, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);

                }

                // Upgrade 3 is applied and blocked but not added to selectedUpgradesN, so
                // ResetWeapUp does not restore it.
                if (i == 3 && selected == "Yes") {

                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.SetUpgrade(3, CarControllerPlayer.CCP);

                }

                // Slot-based upgrades are only deselected here; Use blocks and timestamps them
                // when a use is spent. The 0 keeps selectedInd aligned with the slot added above.
                if (i == 4 && selected == "Yes") {
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");

                    selectedInd.Add(0);
                    setSelectedCar.SSC.SetUpgrade(4, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);
                }

                // Upgrade 5 gets a slot but no SetUpgrade call at start.
                if (i == 5 && selected == "Yes") {
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");

                    selectedInd.Add(0);

                    selectedUpgradesN.Add(i);
                }

                if (i == 6 && selected == "Yes") {

                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.SetUpgrade(6, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);

                }


                if (i == 7 && selected == "Yes") {
                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.SetUpgrade(7, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);
                }

                if (i == 8 && selected == "Yes") {
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");

                    selectedInd.Add(0);
                    setSelectedCar.SSC.SetUpgrade(8, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);
                }

                if (i == 9 && selected == "Yes") {
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");

                    selectedInd.Add(0);
                    setSelectedCar.SSC.SetUpgrade(9, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);
                }

                // The loop stops at iconUpgrades.Length - 1, so upgrade 10 is read only when that
                // array has at least 11 entries.
                if (i == 10 && selected == "Yes") {
                    PlayerPrefs.SetString("StatusUpgrade" + (i - 1), "Blocked");
                    PlayerPrefs.SetString("SelectedUpgrade" + (i - 1), "No");
                    PlayerPrefs.SetString("UpgradeTime" + (i - 1), DateTime.Now.ToString());

                    setSelectedCar.SSC.SetUpgrade(10, CarControllerPlayer.CCP);
                    selectedUpgradesN.Add(i);
                }





            }


            // Weapons are appended after every upgrade slot, which Use relies on when it subtracts
            // selectedUpgrades.Count.
            for (int i = 0; i < iconWeapons.Length; i++) {

                string selected = PlayerPrefs.GetString("SelectedWeapon" + i);

                

                if (selected == "Yes") {

                    PlayerPrefs.SetString("SelectedWeapon" + i, "No");
                    selectedWU.Add(iconWeapons[i]);
                    typeSel.Add("Weapon");
                    usesSel.Add(weaponsUses[i]);
                    selectedWeapons.Add(i);

                    // Weapons 0, 6 and 8 show a preview when their slot is selected; every other
                    // weapon gets code 0.
                    if(i == 0) {
                        
                        selectedInd.Add(1);
                    }
                    else if(i == 6) {
                        selectedInd.Add(2);
                    }
                    else if(i == 8) {
                        selectedInd.Add(3);
                    }
                    else {
                        selectedInd.Add(0);
                    }
                    

                }
            }

            // The first slot is shown at once; with nothing loaded, the icon is hidden.
            if(selectedWU.Count > 0) {
                iconImg.sprite = selectedWU[0];
                usesTxt.text = usesSel[0].ToString();
                ShowWeapon(selectedInd[0]);
            }

            else {
                iconImg.gameObject.SetActive(false);
            }

        }
        
    }

    void Update() {
        // Keyboard shortcuts: C cycles the slot and U spends it.
        if (Input.GetKeyDown(KeyCode.C)) {
            WrapperChange();
        }

        if (Input.GetKeyDown(KeyCode.U)) {
            WrapperUse();
        }
    }

    /// <summary>
    /// Every call from the third onward adds a random weapon, because taked keeps counting: the
    /// 3rd, 4th and later packs each add one.
    /// </summary>
    public void TakedPack() {
        taked++;
        if(taked >= 3) {
            AddRandomWeapon();
        }
    }

    void AddRandomWeapon() {

        int index;
        // The integer overload excludes its upper bound, giving weapon numbers 0 to 9.
        index = UnityEngine.Random.Range(0, 10);
        // Random weapons show randomSprite and start with 3 uses. They are appended after all
        // existing slots, so the upgrade-first order holds.
        selectedWU.Add(randomSprite);
        typeSel.Add("Weapon");
        usesSel.Add(3);
        selectedWeapons.Add(index);
        if(index == 0) {
            selectedInd.Add(1);
        }
        else if(index == 6) {
            selectedInd.Add(2);
        }
        else if(index == 8) {
            selectedInd.Add(3);
        }
        else {
            selectedInd.Add(0);
        }


    }

    /// <summary>
    /// Sets Yes and Scanned for every upgrade in selectedUpgradesN and every weapon in
    /// selectedWeapons, including randomly added ones.
    /// </summary>
    public void ResetWeapUp() {
        for (int i = 0; i < selectedUpgradesN.Count; i++) {
            print("SetU");
            PlayerPrefs.SetString("SelectedUpgrade" + (selectedUpgradesN[i] - 1), "Yes");
            PlayerPrefs.SetString("StatusUpgrade" + (selectedUpgradesN[i] - 1), "Scanned");
        }
        for (int i = 0; i < selectedWeapons.Count; i++) {
            print("SetW");
            PlayerPrefs.SetString("SelectedWeapon" + selectedWeapons[i], "Yes");
            PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[i], "Scanned");
        }

    }

    public void WrapperChange() {
        BT.Play();
        StartCoroutine(Change());
    }

    IEnumerator Change() {

        // Any current preview object is destroyed even when the list is empty.
        if (actualPref) {
            Destroy(actualPref);
        }

        if (selectedWU.Count == 0) {
            yield break;
        }

        // Wraps around: with 3 slots, index 2 goes back to 0.
        if (index == selectedWU.Count-1) {
            index = 0;
        }
        else {
            index++;
        }

        iconImg.sprite = selectedWU[index];
        usesTxt.text = usesSel[index].ToString();

        ShowWeapon(selectedInd[index]);

        yield return null;
    }

    /// <summary>
    /// Codes come from selectedInd: 1 shows the ray and 2 the ice preview on ICube, 3 the cannon on
    /// PB, and 0 shows nothing.
    /// </summary>
    void ShowWeapon(int i) {
        if(i == 1) {
            CarControllerPlayer.CCP.ICube.GetComponent<IceCube>().ShowRay();
        }

        if(i == 2) {
            CarControllerPlayer.CCP.ICube.GetComponent<IceCube>().ShowIce();
        }

        if(i == 3) {
            CarControllerPlayer.CCP.PB.GetComponent<canonPref>().InsCanon();
        }

    }

    public void WrapperUse() {


        // Use runs only with at least one slot, and only while the player car is not in damage,
        // not in a speed boost and controllable.
        if(selectedWU.Count > 0 && !CarControllerPlayer.CCP.isInDamage && !CarControllerPlayer.CCP.C_C.isInSpeedBoost && CarControllerPlayer.CCP.C_C.controllable) {
            StartCoroutine(Use());
        }
        
    }

    IEnumerator Use() {

        // Upgrade slots come first, so index addresses selectedUpgrades directly.
        if (typeSel[index] == "Upgrade") {

            UC.Play();

            // With uses left, one is spent, the upgrade is blocked and timestamped, and
            // setSelectedCar.SSC applies it by number; at zero uses only the NM sound plays.
            if (usesSel[index] > 0) {
                usesSel[index]--;
                print(selectedUpgrades[index]);
                PlayerPrefs.SetString("StatusUpgrade" + (selectedUpgrades[index]-1),"Blocked");
                PlayerPrefs.SetString("UpgradeTime" + (selectedUpgrades[index] - 1), DateTime.Now.ToString());

                setSelectedCar.SSC.WrapperUseWeapon(selectedUpgrades[index]);


            }
            else {

                NM.Play();
            }
        }
        else {
            // The activation sound plays even when no use is left.
            AC.Play();

            // Converts the slot to a weapon position: with 2 upgrade slots, slot 3 reads
            // selectedWeapons[1].
            int indexDif  = index - selectedUpgrades.Count;

            // Each weapon number 0 to 9 maps to one player action, and every branch blocks and
            // timestamps the weapon, plays the same avatar sound and spends a use. A weapon with
            // no uses left falls through to NM.
            if (selectedWeapons[indexDif] == 0 && usesSel[index] > 0) {
                
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.RayG();
            }

            else if (selectedWeapons[indexDif] == 1 && usesSel[index] > 0) {

                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.setPuddle();
            }


            else if (selectedWeapons[indexDif] == 2 && usesSel[index] > 0) {
                
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                // Thunder 
                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.shootThunder();
            }

            else if (selectedWeapons[indexDif] == 3 && usesSel[index] > 0) {
                 
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.setspikes();
            }

            else if (selectedWeapons[indexDif] == 4 && usesSel[index] > 0) {
                 
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.SetSlingShot();
            }
            else if (selectedWeapons[indexDif] == 5 && usesSel[index] > 0) {
                 
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.actHamm();
            }

            else if (selectedWeapons[indexDif] == 6 && usesSel[index] > 0) {
                
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.Frozen();
            }

            else if (selectedWeapons[indexDif] == 7 && usesSel[index] > 0) {
                 
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.setdynamite();
            }

            else if (selectedWeapons[indexDif] == 8 && usesSel[index] > 0) {
                
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.shootbullet();
            }

            else if (selectedWeapons[indexDif] == 9 && usesSel[index] > 0) {
                
                PlayerPrefs.SetString("StatusWeapon" + selectedWeapons[indexDif], "Blocked");
                PlayerPrefs.SetString("WeaponTime" + selectedWeapons[indexDif], DateTime.Now.ToString());

                controlAudio.CA.WrapperPlaySoundAvatar(0, 0, CarControllerPlayer.CCP.transform);

                usesSel[index]--;
                CarControllerPlayer.CCP.sendbole();
            }

            else {
                NM.Play();
            }


        }
        // Refreshes the counter for the current slot, whichever branch ran.
        usesTxt.text = usesSel[index].ToString();
        yield return null;
    }


}
