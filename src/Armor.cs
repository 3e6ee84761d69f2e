using UnityEngine;

public class Armor : MonoBehaviour {
	public float count;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (count < 1) {
			Destroy (this.gameObject);
		}
	}
	/// <summary>
	/// Each "Arm" contact costs one count, and below 1 the armor destroys itself.
	/// </summary>
	void OnTriggerEnter(Collider Col){
		if (Col.tag == "Arm") {
			count--;
			Destroy(Col.gameObject);
		}
	}
}
