/*
 * When a collider tagged PlayCol or OppCol enters the trigger, this sets useGravity on the
 * Rigidbody reached through its colliderController.CC: off when canDeActive is true, on otherwise.
 */
using UnityEngine;

public class switchGravity : MonoBehaviour
{
    public bool canDeActive = true;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayCol" || other.tag == "OppCol")
        {
            if (canDeActive)
            {
                other.GetComponent<colliderController>().CC.GetComponent<Rigidbody>().useGravity = false;
            }
            else
            {
                other.GetComponent<colliderController>().CC.GetComponent<Rigidbody>().useGravity = true;
            }

        }
    }
}
