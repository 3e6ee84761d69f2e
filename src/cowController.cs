/*
 * Walks an animated cow back and forth between two points forever and plays its sound on a loop.
 * Start places the cow at pointA, facing pointB's rotation, then runs two independent endless
 * coroutines. One alternates walking legs with 0.3-second turns done by SmoothRot; the other
 * replays the AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cowController : MonoBehaviour
{
    public Animator cow;
    public Transform pointA, pointB;

    private AudioSource sound;

	// Use this for initialization
	void Start ()
    {
        sound = GetComponent<AudioSource>();


        cow.transform.localPosition = pointA.localPosition;
        cow.transform.localRotation = pointB.localRotation;
        StartCoroutine(MoveCow());
        StartCoroutine(PlaySound());
	}

    IEnumerator PlaySound()
    {
        while (true)
        {
            // The 3-second wait comes after the previous clip has finished, so clips are separated
            // by a 3-second gap.
            yield return new WaitForSeconds(3);
            sound.Play();
            while (sound.isPlaying)
                yield return 0;
        }
    }

    IEnumerator MoveCow()
    {
        while (true)
        {
            cow.SetFloat("Speed", 1);
            while (Vector3.Distance(cow.transform.localPosition, pointB.localPosition) > 0.75f)
            {
                yield return 0;
                // Only x is copied from the target; y and z are kept, so the loop ends once the
                // remaining y/z offset is within 0.75.
                cow.transform.localPosition = new Vector3(pointB.localPosition.x, cow.transform.localPosition.y, cow.transform.localPosition.z);
            }

            cow.SetFloat("Speed",0);

            StartCoroutine(SmoothRot(cow.transform.localRotation, pointA.localRotation, .3f, cow.transform));

            // Waits the same 0.3 seconds as the turn, so walking resumes only after the turn
            // finishes.
            yield return new WaitForSeconds(0.3f);
            cow.SetFloat("Speed", 1);

            while (Vector3.Distance(cow.transform.localPosition, pointA.localPosition) > .75f)
            {
                yield return 0;
                cow.transform.localPosition = new Vector3(pointA.localPosition.x, cow.transform.localPosition.y, cow.transform.localPosition.z);
            }
            cow.SetFloat("Speed", 0);

            StartCoroutine(SmoothRot(cow.transform.localRotation, pointB.localRotation, .3f, cow.transform));
            yield return new WaitForSeconds(0.3f);
        }
        
    }

    public IEnumerator SmoothRot(Quaternion startpos, Quaternion endpos, float seconds, Transform trans)
    {
        float t = 0.0f;
        while (t <= 1)
        {
            // At 60 fps with 0.3 seconds, t grows by about 0.056 per frame, so the turn takes
            // about 18 frames; SmoothStep clamps t past 1, so the last frame lands exactly on
            // endpos.
            t += Time.deltaTime / seconds;
            trans.localRotation = Quaternion.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }
}
