using UnityEngine;

///////////////////////////////////////////////
/// 
/// CFX_AutoStopLoopedEffect.cs
/// 
/// Stops a looped particle effect after "EffectDuration" seconds
/// Optionally disabled "Demo_Translate" components, if any
/// 
///////////////////////////////////////////////

[RequireComponent (typeof (ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	float _effectDurationI;
	

	
	void OnEnable()
	{
		// Restarts the countdown each time the object is enabled again.
		_effectDurationI = effectDuration;
	}
	
	void Update()
	{
		// A zero or negative duration never stops the effect; the stop runs once, on the frame the
		// countdown crosses zero.
		if(_effectDurationI > 0)
		{
			_effectDurationI -= Time.deltaTime;
			//stop effect
			if (_effectDurationI <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate translator = gameObject.GetComponent<CFX_Demo_Translate>();
				if( translator != null){
					translator.enabled = false;
				}
			}
		}
	}
}
