using UnityEngine;
using System.Collections;

public class CarAI : MonoBehaviour {
	public bool canmove;
	public Transform pathGroup;
	public CarAIController CI;
	public float topSpeed;
	public float speedB;
	public Animator Driver;
}
