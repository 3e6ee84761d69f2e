/*
 * Applies a projectile hit to the car whose trigger collider it enters: that car loses control, is
 * knocked upward, has every child renderer switched to the shadow material, and shows an explosion
 * and a hit particle. When the player flag is set the item reacts only to "PlayCol" colliders,
 * otherwise only to "OppCol" ones. Both coroutines run the same four-second sequence and end by
 * destroying the item's parent object.
 */
using UnityEngine;
using System.Collections;

public class Beam : MonoBehaviour
{

    public float forcex;
    public float radius;
    public AudioSource EB;
    public Transform hitParticle;
    public Material[] MatCha = new Material[0];
    public MeshRenderer[] MatCar = new MeshRenderer[0];
    public Material shadow;
    public Transform explosion;
    [HideInInspector]
    public bool player;
    void Start()
    {
        EB.Play();

    }

    /// <summary>
    /// The collider is disabled before the coroutine starts, so a second overlap during the
    /// four-second effect cannot start another one. Against the player, either armor flag absorbs
    /// the hit: only hasArmor spends a use, and the item's parent is destroyed at once with no
    /// effect.
    /// </summary>
    void OnTriggerEnter(Collider Col)
    {
        if (Col.tag == "OppCol" && !player)
        {
            GetComponent<Collider>().enabled = false;
            StartCoroutine(implad(Col));


        }
        if (Col.tag == "PlayCol" && player)
        {
            if (!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor)
            {
                GetComponent<Collider>().enabled = false;
                StartCoroutine(impla(Col));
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
    IEnumerator impla(Collider Col)
    {
        Car_Controller C_C = Col.GetComponent<colliderController>().CC;


        C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = true;
        C_C.GetComponentInChildren<CarControllerPlayer>().WrapperSoundHit();

        C_C.controllable = false;
        C_C.GetComponent<Rigidbody>().isKinematic = true;
        C_C.GetComponent<Rigidbody>().isKinematic = false;
        C_C.GetComponent<Rigidbody>().AddForce(Vector3.up * forcex, ForceMode.Impulse);
        Renderer[] allR = C_C.gameObject.GetComponentsInChildren<Renderer>();
        // The originals are stored index for index with allR, so the same renderers get their own
        // materials back after the delay.
        Material[] originMat = new Material[allR.Length];
        for (int i = 0; i < allR.Length; i++)
        {
            originMat[i] = allR[i].material;
            allR[i].material = shadow;
        }
        explosion.gameObject.SetActive(true);
        Transform go = Instantiate(hitParticle, C_C.transform.position, C_C.transform.rotation) as Transform;
        go.parent = C_C.transform;
        go.localScale = Vector3.one;
        // The particle moves with the car, placed 0.2 units above its origin at unit local scale.
        go.localPosition = new Vector3(0, .2f, 0);

        C_C.gameObject.GetComponent<damageRot>().WrapperPlayRot();

        // Control returns after two seconds, while the shadow material and the effects stay two
        // seconds more, four in total.
        yield return new WaitForSeconds(2f);
        C_C.controllable = true;
        yield return new WaitForSeconds(2f);
        Destroy(explosion.gameObject);
        for (int i = 0; i < allR.Length; i++)
        {
            allR[i].material = originMat[i];

        }
        C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = false;
        Destroy(go.gameObject);
        // Destroying the parent also removes this component and ends the coroutine, so it has to
        // be the last step.
        Destroy(transform.parent.gameObject);

    }




    /// <summary>
    /// Runs the same sequence as impla for an AI car, without setting the isInDamage flag.
    /// </summary>
    IEnumerator implad(Collider Col)
    {
        Car_Controller ccAI = Col.GetComponent<colliderController>().CC;
        ccAI.GetComponentInChildren<CarAIController>().WrapperSoundHit();
        ccAI.controllable = false;
        ccAI.GetComponent<Rigidbody>().isKinematic = true;
        ccAI.GetComponent<Rigidbody>().isKinematic = false;
        ccAI.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * forcex, ForceMode.Impulse);
        Renderer[] allR = ccAI.gameObject.GetComponentsInChildren<Renderer>();
        Material[] originMat = new Material[allR.Length];
        for (int i = 0; i < allR.Length; i++)
        {
            originMat[i] = allR[i].material;
            allR[i].material = shadow;
        }
        explosion.gameObject.SetActive(true);
        Transform go = Instantiate(hitParticle, ccAI.transform.position, ccAI.transform.rotation) as Transform;
        go.parent = ccAI.transform;
        go.localScale = Vector3.one;
        go.localPosition = new Vector3(0, .2f, 0);

        ccAI.gameObject.GetComponent<damageRot>().WrapperPlayRot();

        yield return new WaitForSeconds(2.0f);
        ccAI.controllable = true;
        yield return new WaitForSeconds(2.0f);
        Destroy(explosion.gameObject);
        for (int i = 0; i < allR.Length; i++)
        {
            allR[i].material = originMat[i];
        }
        Destroy(go.gameObject);
        Destroy(transform.parent.gameObject);
    }


}
