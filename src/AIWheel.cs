/*
 * Turns and steers a visual wheel to follow its WheelCollider while the AI car can move, and
 * leaves a short-lived tire trail after a puddle. hitPuddle starts or extends the trail, and
 * Update counts its life down before letting it detach and self-destruct.
 */
using UnityEngine;

public class AIWheel : MonoBehaviour {

	public WheelCollider myWheelCollider;
	public CarAI CI;
	public Transform Wh;
	private float suspensionRange;
	
	public float tireTrailWidth;
	GameObject trailObj;
	TrailRenderer trail;
	bool hasTrail = false;
	float trailLife;
	public float wheelHangDistance = 1;
	void Start () {
		myWheelCollider = GetComponent<WheelCollider> ();
		// Works out to radius × 3 × wheelHangDistance, so a 0.4 radius with the default 1 starts
		// the trail 1.2 units below the wheel.
		suspensionRange = GetComponent<WheelCollider> ().radius * 6 / 2 * wheelHangDistance;
	}
	
	// Update is called once per frame
	void Update () {
		if (CI.canmove) {
			// rpm / 60 × 360 gives degrees per second, so at 120 rpm a 0.02 s frame turns the mesh
			// 14.4 degrees.
			Wh.Rotate (myWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0.0f, 0.0f);
			if (float.IsNaN (myWheelCollider.steerAngle - Wh.localEulerAngles.z) == false)
				Wh.localEulerAngles = new Vector3 (Wh.localEulerAngles.x, myWheelCollider.steerAngle - Wh.localEulerAngles.z, Wh.localEulerAngles.z);
		}

		if (hasTrail) {
			if (trailLife > 0) {
				trailLife -= Time.deltaTime;
			} else {
				abandonCurrentTrail ();
			}
		}
	}

	public void hitPuddle(Material _trailMat){
		createTrailRenderer (_trailMat);

	}
	private void createTrailRenderer(Material _trailMat){
		if (hasTrail) {
			// Hitting a puddle again on a live trail resets its life to 2 seconds instead of
			// making a second trail.
			trailLife = 2;			
		}
		else {
			trailObj = new GameObject (this.gameObject.name + " trail");
			trailObj.transform.position = Wh.position + new Vector3 (0, suspensionRange * -1, 0);
			trailObj.transform.SetParent (Wh.parent);
			trail = trailObj.AddComponent<TrailRenderer> ();
			trail.material = _trailMat;
			trail.castShadows = false;
			trail.time = 5.00f;
			trail.startWidth = tireTrailWidth;
			trail.endWidth = 0.0f;

			trailLife = 1;	
			hasTrail = true;
		}
	}
	private void abandonCurrentTrail(){
		if (hasTrail) {
			trail.autodestruct = true;
			// Once unparented, the trail stays in the world rather than following the car.
			trailObj.transform.SetParent (null);
			hasTrail = false;
		}
	}
}
