using UnityEngine;
using System.Collections;

/// <summary>
/// A vehicle's exhaust: its smoke (the first ParticleSystem under the vehicle) follows the engine:
/// Asleep when off, Wakeup while starting, Active while running, Fading (no new smoke) while
/// stopping.
/// </summary>
[System.Serializable]
public class AutoExhaust
{
	public SmokeState state;

	private AutoController ac;
	private ParticleSystem smoke;

	public void init(AutoController acon)
	{
		ac = acon;
		smoke = ac.GetComponentInChildren<ParticleSystem>();
		state = SmokeState.Asleep;
		if (smoke != null) {
			smoke.Stop();
		}
	}

	public void updateSmokes()
	{
		SmokeState next = SmokeState.Asleep;
		switch (ac.engine.state) {
			case AutoEngineState.Starting: next = SmokeState.Wakeup; break;
			case AutoEngineState.Running: next = SmokeState.Active; break;
			case AutoEngineState.Stopping: next = SmokeState.Fading; break;
		}
		if (next == state || smoke == null) {
			state = next;
			return;
		}
		state = next;
		if (state == SmokeState.Asleep) {
			smoke.Stop();
		} else {
			smoke.enableEmission = state != SmokeState.Fading;
			if (!smoke.isPlaying) {
				smoke.Play();
			}
		}
	}
}
