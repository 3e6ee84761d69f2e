/*
 * Plays a one-off intro fly-through with a separate camera, then hands the view back to the player
 * camera. PlayIntro sequences SmoothMove and SmoothRot coroutines by waiting out their durations.
 * First comes an 8-second move, with a 3-second turn starting at 5 seconds so both finish
 * together. Then a 2-second blend brings the camera onto the player camera's pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class introCamera : MonoBehaviour {

    public Transform camPlayer;
    public Transform camIntro;
    public Transform startPos;
    public Transform endPos;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(PlayIntro());

    }

    IEnumerator PlayIntro()
    {
        yield return 0;
        // The player camera and its AudioListener stay off while the intro camera is used, and are
        // restored at the end.
        camPlayer.GetComponent<Camera>().enabled = false;
        camPlayer.GetComponent<AudioListener>().enabled = false;
        camIntro.position = startPos.position;
        camIntro.rotation = startPos.rotation;

        StartCoroutine(SmoothMove(startPos.position, endPos.position, 8, camIntro));

        yield return new WaitForSeconds(5.0f);

        StartCoroutine(SmoothRot(startPos.rotation, endPos.rotation, 3, camIntro));

        yield return new WaitForSeconds(3f);

        // Both blends start from the intro camera's current pose and last 2 seconds, matching the
        // wait below.
        StartCoroutine(SmoothMove(camIntro.position, camPlayer.position, 2, camIntro));
        StartCoroutine(SmoothRot(camIntro.rotation, camPlayer.rotation, 2, camIntro));

        yield return new WaitForSeconds(2f);

        camPlayer.GetComponent<Camera>().enabled = true;
        camPlayer.GetComponent<AudioListener>().enabled = true;
        camIntro.gameObject.SetActive(false);
    }

    public IEnumerator SmoothMove(Vector3 startpos, Vector3 endpos, float seconds,Transform trans)
    {
        float t = 0.0f;
        while(t <= 1)
        {
            // Progress is time-based: with seconds at 8, t reaches 1 after about 8 seconds at any
            // frame rate.
            t += Time.deltaTime / seconds;
            trans.position = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }
    public IEnumerator SmoothRot(Quaternion startpos, Quaternion endpos, float seconds, Transform trans)
    {
        float t = 0.0f;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            trans.rotation = Quaternion.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }
}
