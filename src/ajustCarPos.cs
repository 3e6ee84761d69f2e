/*
 * Places a spawned car model on a scanned card. On start it shows the fade overlay, hides
 * parentCarObj after one second and fades the overlay out. SetCar either attaches parentCarObj to
 * a card and spawns the car at allCars[ind], or detaches and hides it. allIns tracks spawned
 * instances so each SetCar call first destroys the previous ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ajustCarPos : MonoBehaviour {
    public static ajustCarPos ACP;
    public Transform parentCarObj;
    public Transform car;
    public Transform carPos;
    public Image fade;

    public Transform[] allCars;
    public Transform carPosChildren;
    public Transform frame;
    public Transform[] wheels;
    public List<GameObject> allIns;

    void Awake() {
        ACP = this;
    }

	void Start () {
        fade.gameObject.SetActive(true);
        StartCoroutine(WaitDes());
    }

    IEnumerator WaitDes() {
        yield return new WaitForSeconds(1.0f);
        parentCarObj.gameObject.SetActive(false);
        StartCoroutine(SmoothFade(1.0f, 0.0f, 0.5f, fade));
        yield return new WaitForSeconds(0.5f);
        fade.gameObject.SetActive(false);
    }

    /// <summary>
    /// p true reparents parentCarObj under card with pos's local pose and spawns a car; p false
    /// only clears instances and detaches.
    /// </summary>
    public void SetCar(Transform card, Transform pos, bool p, int ind)
    {
        if (p)
        {
            int len = allIns.Count;
            for (int i = 0; i < len; i++)
            {
                Destroy(allIns[i].gameObject);
            }
            allIns.Clear();
            parentCarObj.parent = card;
            parentCarObj.localPosition = pos.localPosition;
            parentCarObj.localRotation = pos.localRotation;
            parentCarObj.gameObject.SetActive(true);
            SetCarFrame(ind);
        }
        else {
            int len = allIns.Count;
            for (int i = 0; i < len; i++)
            {
                Destroy(allIns[i].gameObject);
            }
            allIns.Clear();
            // Unity's bool test on a Transform is false for null or a destroyed object, so this
            // branch is skipped once parentCarObj is gone.
            if (parentCarObj)
            {
                parentCarObj.parent = null;
                parentCarObj.gameObject.SetActive(false);
            }
        }
    }

    public void SetCarFrame(int ind)
    {
        // Spawned at this object's pose, then reparented and given carPos's local pose, so its
        // final placement follows carPos inside parentCarObj.
        Transform NCar = Instantiate(allCars[ind], transform.position, transform.rotation) as Transform;
        NCar.parent = parentCarObj;
        NCar.localPosition = carPos.localPosition;
        NCar.localRotation = carPos.localRotation;
        NCar.GetComponentInChildren<CarControllerPlayer>().enabled = false;
        allIns.Add(NCar.gameObject);
        NCar.GetComponent<Car_Controller>().controllable = true;
    }

	public IEnumerator SmoothFade( float startpos, float endpos, float seconds, Image img) {
	    float t = 0;
	    while( t <= 1.0 ) {
	        t += Time.deltaTime / seconds;
	        Color temp = img.color;
	        temp.a = Mathf.Lerp( startpos, endpos, Mathf.SmoothStep(0f, 1f, t) );
	        img.color = temp;
	        yield return 0;
	    }
	}
	
}
