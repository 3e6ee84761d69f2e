/*
 * Shows the current speed of the Player-tagged car in this object's Text. GetPlayer polls every
 * frame until that car exists, and Update does nothing before then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class showSpped : MonoBehaviour
{

		Car_Controller cc;
	
		// Use this for initialization
		void Start ()
		{
				StartCoroutine (GetPlayer ());
		}
	
		public IEnumerator GetPlayer ()
		{
				while (!GameObject.FindWithTag ("Player")) {
						yield return 0;
				}
		
				cc = GameObject.FindWithTag ("Player").GetComponent <Car_Controller> ();
		
		}

		// Update is called once per frame
		void Update ()
		{
				if (!cc) {
						return;
				}

				GetComponent<Text> ().text = cc.currentSpeed.ToString ();
		}
}
