/*
 * A trap that catches a car entering its trigger, holds it under parentObj while an animation
 * plays, then launches it forward and destroys itself after a fixed delay.
 */
using UnityEngine;
using System.Collections;

public class slingshot : MonoBehaviour {

    Animator anim;
    public Transform parentObj;

    void Start() {
        anim = GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other) {
        // The player is caught only when it has neither armor. hasArmor absorbs the hit at the
        // cost of one ArmorUses, while hasEArmor absorbs it at no cost.
        if(other.tag == "PlayCol") {
            if(!(CarControllerPlayer.CCP.hasArmor || CarControllerPlayer.CCP.hasEArmor)) {
                StartCoroutine(Sling(other));
            }
            else if(CarControllerPlayer.CCP.hasArmor) {
                CarControllerPlayer.CCP.ArmorUses--;
            }
        }

        if(other.tag == "OppCol") {
            StartCoroutine(Sling(other));
        }
    }

    IEnumerator Sling(Collider col) {

        // Disabling the collider first stops other cars from triggering a second catch while this
        // one runs.
        GetComponent<Collider>().enabled = false;
        Car_Controller cc = col.GetComponent<colliderController>().CC;
        cc.controllable = false;
        cc.GetComponent<Rigidbody>().isKinematic = true;
        cc.transform.parent = parentObj;

        anim.SetBool("act", true);

        yield return new WaitForSeconds(0.1f);
        anim.SetBool("act", false);

        yield return new WaitForSeconds(0.567f);

        yield return new WaitForSeconds(0.5f);

        cc.transform.parent = null;
        cc.GetComponent<Rigidbody>().isKinematic = false;
        // The launch comes 1.167 seconds after the catch (0.1 + 0.567 + 0.5 seconds). It is an
        // impulse of 10000 along the trap's forward axis, applied once the car is non-kinematic
        // again.
        cc.GetComponent<Rigidbody>().AddForce(transform.forward*10000, ForceMode.Impulse);


        yield return new WaitForSeconds(2);
        // Control returns 2 seconds after the launch, and then the trap is removed, so each trap
        // fires once.
        cc.controllable = true;
        Destroy(gameObject);
        
    }

}
