using UnityEngine;

public class RocketEffect : MonoBehaviour {
	public GameObject Startpos;
	public GameObject Endpos;
	public GameObject beam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void createbeam(){
		GameObject Bm = Instantiate(beam,Startpos.transform.position,Startpos.transform.rotation) as GameObject;
		Bm.GetComponent<EffectSettings>().Target = Endpos;
		Bm.SetActive (true);
		Destroy(Bm,3);
	}
}
