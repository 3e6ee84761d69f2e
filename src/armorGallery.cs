using UnityEngine;
using System.Collections;

public class armorGallery : MonoBehaviour {
	public bool isActive;
}
