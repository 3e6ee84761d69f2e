/*
 * Freezes the car whose trigger it enters: the car's rigidbody is made kinematic, control is
 * removed, and an ice effect is spawned at the car's pose. After three seconds both changes are
 * undone, and the effect and the item's parent are destroyed. When player is set, only "PlayCol"
 * colliders react, otherwise only "OppCol" ones. A player with either armor flag is never frozen,
 * and only hasArmor spends a use.
 */
using UnityEngine;
using System.Collections;

public class Brezze : MonoBehaviour
{

    public GameObject IceCubeO;
    public GameObject Iexpl;
    public bool player;
    public AudioSource Fr;
	void Start ()
    {
        Fr.Play();
    }

    void OnTriggerEnter (Collider Coll)
    {
        if (Coll.tag == "OppCol" && !player)
        {
            // Hidden rather than destroyed, since destroying this object would stop the coroutine
            // before the car is released; the item and its ice go once it is.
            GetComponent<Collider>().enabled = false;//Desactivo Collider
            GetComponent<Renderer>().enabled = false;//Desactivo Renderer
            StartCoroutine(FrozenAI(Coll.gameObject));


        }

        if (Coll.tag == "PlayCol" && player )
        {
            
                
                if (!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor)
                {
                    GetComponent<Collider>().enabled = false;//Desactivo Collider
                    GetComponent<Renderer>().enabled = false;//Desactivo Renderer
                    StartCoroutine(FrozenPl(Coll.gameObject));



                }
                else
                {
                    if (CarControllerPlayer.CCP.hasArmor)
                    {
                        CarControllerPlayer.CCP.ArmorUses--;
                    }
                    Destroy(transform.parent.gameObject);
                }
            

            
        }
    }
    /// <summary>
    /// Finds the AI car through the touched collider's colliderController and freezes it for three
    /// seconds.
    /// </summary>
    IEnumerator FrozenAI(GameObject AI)
    {
        Car_Controller ccAI = AI.GetComponent<colliderController>().CC;
        ccAI.GetComponentInChildren<CarAIController>().WrapperSoundHit();
        ccAI.GetComponent<Rigidbody>().isKinematic = true;
        ccAI.controllable = false;
        // The ice effect is not parented to the car. It still lines up with the car, because a
        // kinematic body is not moved by physics while frozen.
        GameObject IE = Instantiate(Iexpl, ccAI.transform.position, ccAI.transform.rotation) as GameObject;
        IE.SetActive(true);
        yield return new WaitForSeconds(3f);
        ccAI.GetComponent<Rigidbody>().isKinematic = false;
        ccAI.controllable = true;
        Destroy(IE);
        Destroy(transform.parent.gameObject);
    }

    IEnumerator FrozenPl(GameObject AI)
    {
        print("Enter");
        Car_Controller C_C = AI.GetComponent<colliderController>().CC;
        // isInDamage is set only in the player variant, and it is cleared when the three seconds
        // end.
        C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = true;
        C_C.GetComponentInChildren<CarControllerPlayer>().WrapperSoundHit();
        C_C.GetComponent<Rigidbody>().isKinematic = true;
        C_C.controllable = false;
        GameObject IE = Instantiate(Iexpl, C_C.transform.position, C_C.transform.rotation) as GameObject;
        IE.SetActive(true);
        yield return new WaitForSeconds(3f);
        C_C.GetComponent<Rigidbody>().isKinematic = false;
        C_C.controllable = true;
        C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = false;
        Destroy(IE);
        // Destroying the parent takes this component with it, so this has to be the last step.
        Destroy(transform.parent.gameObject);
    }
}
