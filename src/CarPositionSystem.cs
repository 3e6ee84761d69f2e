using UnityEngine;
using System.Collections;

public class CarPositionSystem : MonoBehaviour {
	public CarAIController[] CAC = new CarAIController[0];
}
