// Small working replacement of the third-party racing kit's car controller (the kit is not available here):
// drives its Rigidbody from its driver's inputs (steerInput, motorInput) while controllable and not kinematic,
// up to topSpeed (km/h) along the car, with more pull in the lower gears (RecalculateGearRatio shares topSpeed
// among them) and the boost added during a speed boost; currentSpeed is the Rigidbody's speed in km/h.
using UnityEngine;

public class Car_Controller : MonoBehaviour
{
    public bool controllable = true;
    public float steerInput;   // -1 (left) .. 1 (right), set by its driver (CarAI, vehicleController)
    public float motorInput;   // -1 (reverse) .. 1 (full throttle), set by its driver
    public float topSpeed = 100;
    public float topspeedCache;
    public float engineTorque = 100;
    public float boost;
    public bool isInSpeedBoost;
    public float currentSpeed;

    const int gears = 5;
    const float turnRate = 60;         // degrees per second at full lock
    float[] gearSpeed = new float[0];  // the top speed of each gear
    Rigidbody body;

    void Start()
    {
        body = GetComponent<Rigidbody>();
        if (topspeedCache == 0) topspeedCache = topSpeed;
        RecalculateGearRatio();
    }

    // The gears share the top speed evenly: gear i tops out at topSpeed * (i + 1) / gears.
    public void RecalculateGearRatio()
    {
        gearSpeed = new float[gears];
        for (int i = 0; i < gears; i++) gearSpeed[i] = topSpeed * (i + 1) / gears;
    }

    int Gear()
    {
        int g = 0;
        while (g < gearSpeed.Length - 1 && currentSpeed > gearSpeed[g]) g++;
        return g;
    }

    void FixedUpdate()
    {
        if (!body) return;
        currentSpeed = body.velocity.magnitude * 3.6f;
        if (!controllable || body.isKinematic) return;

        float dt = Time.deltaTime;
        float v = Vector3.Dot(body.velocity, transform.forward);
        // Force per mass: the lowest gear pulls hardest; a boost adds its force.
        float pull = (engineTorque * (gears - Gear()) / gears + (isInSpeedBoost ? boost : 0)) / body.mass;
        if (motorInput != 0) v += motorInput * pull * dt;
        else v = Mathf.MoveTowards(v, 0, pull * 0.25f * dt);
        v = Mathf.Clamp(v, -topSpeed / 3.6f / 4, topSpeed / 3.6f);

        // Only the way along the car changes (a push to the side stays); turning turns the velocity with the car.
        Vector3 velocity = body.velocity + transform.forward * (v - Vector3.Dot(body.velocity, transform.forward));
        float turn = Mathf.Abs(v) > 0.1f ? steerInput * turnRate * Mathf.Sign(v) * Mathf.Clamp01(Mathf.Abs(v) / 5) * dt : 0;
        transform.Rotate(0, turn, 0);
        body.velocity = Quaternion.Euler(0, turn, 0) * velocity;
        currentSpeed = body.velocity.magnitude * 3.6f;
    }
}
