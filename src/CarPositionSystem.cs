using UnityEngine;
using System.Collections;

// The race's AI racers (CAC, filled by RandomCharacterSelect) handed to the RaceManager, which ranks them.
public class CarPositionSystem : MonoBehaviour {
	public CarAIController[] CAC = new CarAIController[0];

	void Start () {
		RaceManager.instance.CC = CAC;
	}
}
