/*
 * Turns this object toward the nearest other car and plays a hammer animation. Smash starts
 * HammerSmash, which gathers every Car_Controller in the scene and asks GetClosestObject for the
 * nearest one that is not this object's own parent car. While CanLook is set, Update keeps aiming
 * at that car, for about 10.6 seconds in total.
 */
using System.Collections;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public Animator HamA;
    public float range;
    public LayerMask mask;

    private bool CanLook;
    private Transform toLook;
    public CarAIController[] CC = new CarAIController[0];
    private Transform[] toHit = new Transform[0];

    void Update()
    {
        if (CanLook)
        {
            transform.LookAt(toLook);
        }
    }

    public void Smash()
    {
        StartCoroutine(HammerSmash());
    }

    IEnumerator HammerSmash()
    {   
        var allCC = FindObjectsOfType(typeof(Car_Controller)) as Car_Controller[];
        toHit = new Transform[allCC.Length];
        for(int i = 0; i < toHit.Length; i++)
        {
            toHit[i] = allCC[i].transform;
        }
        // This is null when no other car exists, so CanLook keeps its previous value.
        toLook = GetClosestObject();
        if (toLook)
        {
            CanLook = true;
        }
        yield return new WaitForSeconds(0.5f);
        // The bool stays true for only 0.1 s, so the Animator sees a short pulse.
        HamA.SetBool("Hammer", true);
        yield return new WaitForSeconds(.1f);
        HamA.SetBool("Hammer", false);
        yield return new WaitForSeconds(10f);
        CanLook = false;

    }

    Transform GetClosestObject()
    {    
        Transform closest = null;
        foreach(var tform in toHit)
        {
            var ownCar = GetComponentInParent<Car_Controller>().transform;
            if(ownCar== tform) { continue;}
            if (!closest)
            {
                closest = tform;
            }
            // Because the test is <=, a tie goes to the later entry. With cars at 5 and 3 units,
            // the car at 3 is kept.
            if (Vector3.Distance(transform.position, tform.position) <= Vector3.Distance(transform.position, closest.position))
            {
                closest = tform;
            }
        }
        if (closest)
        {
            return closest;
        }
        else return null;
    }
}
