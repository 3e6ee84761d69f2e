/*
 * Holds the wheel transforms that setSelectedCar moves onto the car's spike-wheel mounts.
 */
using UnityEngine;

public class spikeWheels : MonoBehaviour
{
		public Transform[] wheels;
}
