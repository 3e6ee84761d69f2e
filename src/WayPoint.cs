using UnityEngine;

public class WayPoint : MonoBehaviour {

    public float direction;
    public float AIdirection;
    // Use this for initialization
    void Start () {

    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
