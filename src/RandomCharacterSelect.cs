/*
 * Sets up a race from the GameMode and Difficulty stored in PlayerPrefs: the lap count, time
 * limit, HUD and how many AI cars start. activateplayers spawns that many distinct random car
 * prefabs at the start positions, shares their controllers with the position system, UI and
 * end-game logic, and then gives each AI a list of its rivals. Start passes the full AI list to
 * the player controller; this works because Awake has already filled the list before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomCharacterSelect : MonoBehaviour {

	public CarPositionSystem CPS;
	public UIControl UI;
	public GameObject Auxgo;
	public vehicleController VC;
	public endGame EG;
	public UIControl CU;
	public Transform[] Cars = new Transform[0];
	public Transform[] SPositiosn = new Transform[0];
	public Transform[] Waypoints = new Transform[0];
	public GameObject iconUI;
	public Button changeW;
	public Button useW;

	public CarAIController[] CarIs = new CarAIController[0];
	public CarAIController[] CarsE = new CarAIController[0];
	public int[] Laps = new int[0];
	public int[] mmins = new int[0];
	public int[] msecs = new int[0];
	public GameObject[] ObjEsce = new GameObject[0];

	void Awake(){
		// Race mode takes entry 0, 1 or 2 of Laps, mmins and msecs for easy, medium and hard, and
		// starts 3, 5 or 7 AI cars.
		if (PlayerPrefs.GetString ("GameMode") == "Race") {
			if (PlayerPrefs.GetString ("Difficulty") == "easy") {
				UI.Laps = Laps [0];
				EG.Laps = Laps [0];
				UI.mtimem = mmins [0];
				UI.stimem = msecs[0];
				UI.Lap.text = "Lap " + 1 + "/"+UI.Laps;
				activateplayers (3);
				EG.drivers = 3;
			} else if (PlayerPrefs.GetString ("Difficulty") == "medium") {
				UI.Laps = Laps [1];
				EG.Laps = Laps [1];
				UI.mtimem = mmins [1];
				UI.stimem = msecs[1];
				UI.Lap.text = "Lap " + 1 + "/"+UI.Laps;
				activateplayers (5);
				EG.drivers = 5;
			} else if (PlayerPrefs.GetString ("Difficulty") == "hard") {
				UI.Laps = Laps [2];
				EG.Laps = Laps [2];
				UI.mtimem = mmins [2];
				UI.stimem = msecs[2];
				UI.Lap.text = "Lap " + 1 + "/"+UI.Laps;
				activateplayers (7);
				EG.drivers = 7;
			}
		} else if (PlayerPrefs.GetString ("GameMode") =="Practice"){
			// Practice starts no AI cars and sets a very high lap count; the lap, position, time
			// and points HUD and the weapon buttons are hidden.
			EG.Laps = 10000000;
			CU.Lap.enabled = false;
			CU.pos.enabled = false;
			CU.timeTxt.enabled = false;
			CU.pointTex.enabled = false;
			iconUI.SetActive(false);
			changeW.interactable = false;
			changeW.image.color = Color.gray;
			changeW.GetComponentInChildren<Text>().color = Color.gray;
			useW.interactable = false;
			useW.transform.parent.gameObject.SetActive(false);
			for(int i = 0; i < ObjEsce.Length; i ++)
				ObjEsce[i].SetActive(false);
		}
		// Clock mode is a single lap against one AI car, with the timer left visible.
		if (PlayerPrefs.GetString ("GameMode") == "Clock") {
			EG.Laps = 1;
			CU.Lap.enabled = false;
			CU.pos.enabled = false;
			CU.pointTex.enabled = false;
			iconUI.SetActive(false);
			changeW.interactable = false;
			changeW.image.color = Color.gray;
			changeW.GetComponentInChildren<Text>().color = Color.gray;
			useW.interactable = false;
			useW.transform.parent.gameObject.SetActive(false);
			for(int i = 0; i < ObjEsce.Length; i ++)
				ObjEsce[i].SetActive(false);
			activateplayers (1);
			EG.drivers = 1;
		}
	}

	/// <summary>
	/// Cars must hold at least cant prefabs, and SPositiosn and Waypoints at least cant entries,
	/// because each slot needs a distinct prefab and slot i uses start position i and path i.
	/// </summary>
	void activateplayers(int cant) {
		CPS.CAC = new CarAIController[cant];
		UI.Car1 = new CarAI[cant];
		CarIs = new CarAIController[cant];
		CarsE = new CarAIController[cant];
		int[] t = new int[cant];
		int rand;
		for (int i = 0; i < cant; i++) {
			bool same = false;
			rand = Random.Range (0, Cars.Length);
			// A repeated prefab index sets x past the loop end to stop scanning, and the i-- below
			// retries the same slot with a new draw.
			for(int x = 0; x < i; x ++){
				if(t[x] == rand)
				{
					x = Cars.Length;
					same = true;
				}
			}
			if(!same){
				t[i] = rand;
				Transform ship = Instantiate (Cars [rand], SPositiosn [i].position, SPositiosn [i].rotation) as Transform;
				ship.gameObject.SetActive (true);
				ship.position = SPositiosn [i].position;
				ship.GetComponent<CarAI> ().pathGroup = Waypoints [i];
				UI.Car1[i] = ship.GetComponent<CarAI> ();
				CPS.CAC [i] = ship.GetComponent<CarAI> ().CI;
				CarIs [i] = ship.GetComponent<CarAI> ().CI;
				CarsE [i] = ship.GetComponent<CarAI> ().CI;
				// The starting order follows the slot, so slot 0 gets poscar 1.
				ship.GetComponent<CarAI> ().CI.poscar = i + 1;
				ship.GetComponent<CarAI> ().CI.AuxGo = Auxgo;
				// Top speed is 50, 60 or 70 by difficulty in Race mode, and 100 in the other
				// modes.
				if (PlayerPrefs.GetString ("GameMode") == "Race") {
					if (PlayerPrefs.GetString ("Difficulty") == "easy") {
						ship.GetComponent<CarAI> ().topSpeed = 50;
						ship.GetComponent<CarAI> ().speedB = 50;
					} else if (PlayerPrefs.GetString ("Difficulty") == "medium") {
						ship.GetComponent<CarAI> ().topSpeed = 60.000004f;
						ship.GetComponent<CarAI> ().speedB = 60.000004f;
					} else if (PlayerPrefs.GetString ("Difficulty") == "hard") {
						ship.GetComponent<CarAI> ().topSpeed = 70;
						ship.GetComponent<CarAI> ().speedB = 70;
					}
				} else {
					ship.GetComponent<CarAI> ().topSpeed = 100;
					ship.GetComponent<CarAI> ().speedB = 100;
				}
			}else
				i--;
		}
		// Each AI gets every other AI as its rivals: with cant 3, car 1 gets CarIs[0] and
		// CarIs[2].
		for (int i = 0; i < CarsE.Length; i++) {
			int slot = 0;
			CarsE[i].CC = new CarAIController[cant-1];
			for(int j = 0; j < CarIs.Length; j++ ){
				if(i!=j){
					CarsE[i].CC[slot] = CarIs[j];
					slot++;
				}
			}
		}
	}
	

	
	void Start () {
		print ("asing");
		CarControllerPlayer.CCP.CC = CarsE;
	}
	

}
