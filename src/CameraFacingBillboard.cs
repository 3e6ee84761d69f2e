using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    private Transform myTransform;
    public Vector3 Axis = Vector3.back;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        Transform Cam = Camera.main.transform;
        myTransform.LookAt(myTransform.position + (Cam.rotation * Axis), Cam.rotation * Vector3.up);
    }
}
