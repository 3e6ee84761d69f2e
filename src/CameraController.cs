using UnityEngine;
using System.Collections;

/// <summary>
/// The city camera: each LateUpdate it sits at offset from the selected vehicle (turned with it)
/// and looks at it.
/// </summary>
public class CameraController : MonoBehaviour
{
	public Vector3 offset = new Vector3(0.0f, 4.0f, -8.0f);

	public void updateFrame()
	{
		if (CarsMaster.ccon == null) {
			return;
		}
		Transform target = CarsMaster.getCurrentAuto().transform;
		transform.position = target.position + target.rotation * offset;
		transform.LookAt(target);
	}
}
