/*
 * On a collision with a player or opponent car collider, reaches that car's Rigidbody through
 * colliderController, switches gravity on and toggles it kinematic and back.
 */
using UnityEngine;

public class stopCars : MonoBehaviour {

    void OnCollisionEnter(Collision other) {
        if(other.collider.tag == "PlayCol") {
            MakeStop(other.collider, true);
        }

        if(other.collider.tag == "OppCol") {
            MakeStop(other.collider, false);
        }
    }

    /// <summary>
    /// p is true for the PlayCol tag and false for OppCol. Both branches run the same three
    /// Rigidbody steps.
    /// </summary>
    void MakeStop(Collider col, bool p) {

        if(p) {
            Car_Controller cc = col.GetComponent<colliderController>().CC;

            cc.gameObject.GetComponent<Rigidbody>().useGravity = true;
            cc.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            cc.gameObject.GetComponent<Rigidbody>().isKinematic = false;

        }
        else {
            Car_Controller cc = col.GetComponent<colliderController>().CC;

            cc.gameObject.GetComponent<Rigidbody>().useGravity = true;
            cc.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            cc.gameObject.GetComponent<Rigidbody>().isKinematic = false;

        }


    }

}
