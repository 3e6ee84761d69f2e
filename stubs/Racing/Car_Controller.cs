// Small working replacement of the third-party racing kit's car controller (the kit is not available here).
using UnityEngine;

public class Car_Controller : MonoBehaviour
{
    public bool controllable;
    public float steerInput;
    public float topSpeed = 100;
    public float topspeedCache;
    public float engineTorque = 100;
    public float boost;
    public bool isInSpeedBoost;
    public float currentSpeed;

    public void RecalculateGearRatio() { }
}
