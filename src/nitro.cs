/*
 * Holds the part transforms that setSelectedCar moves onto the car's nitro mounts.
 */
using UnityEngine;

public class nitro : MonoBehaviour
{
		public Transform[] parts;
}
