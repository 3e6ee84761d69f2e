using UnityEngine;
using System.Collections;

/// <summary>
/// A vehicle's engine: a stateChange turns it from Off to Starting, and from Running to Stopping;
/// Starting becomes Running after startTime, Stopping becomes Off after stopTime. Its sounds
/// (played on the vehicle's AudioSource) follow the state and the vehicle's speed.
/// </summary>
[System.Serializable]
public class AutoEngine
{
	public AutoEngineState state;
	public bool stateChange;
	public float timer;
	public float startTime;
	public float stopTime;
	public float speed;
	public Sounds[] sounds;

	private AutoController ac;
	private AudioSource source;
	private Vector3 lastPosition;
	private int current = -1;

	// Start and stop seconds by timing type; 0 is the bus (the van).
	private static readonly float[,] timings = { { 2.0f, 1.0f } };

	public void initialize(AutoController acon)
	{
		ac = acon;
		ac.engine = this;
		source = ac.GetComponent<AudioSource>();
		if (source == null) {
			source = ac.gameObject.AddComponent<AudioSource>();
		}
		lastPosition = ac.transform.position;
	}

	public void initTimings(int type)
	{
		startTime = timings[type, 0];
		stopTime = timings[type, 1];
	}

	/// <summary>
	/// Kept in this order: sounds[0] to sounds[5].
	/// </summary>
	public void initSounds(Sounds start1, Sounds start2, Sounds idling, Sounds running, Sounds stop, Sounds braking)
	{
		sounds = new Sounds[] { start1, start2, idling, running, stop, braking };
	}

	/// <summary>
	/// A stateChange while Starting or Stopping is dropped.
	/// </summary>
	public void updateState()
	{
		if (stateChange) {
			stateChange = false;
			if (state == AutoEngineState.Off) {
				state = AutoEngineState.Starting;
				timer = startTime;
			} else if (state == AutoEngineState.Running) {
				state = AutoEngineState.Stopping;
				timer = stopTime;
			}
		} else if (timer <= 0.0f) {
			if (state == AutoEngineState.Starting) {
				state = AutoEngineState.Running;
			} else if (state == AutoEngineState.Stopping) {
				state = AutoEngineState.Off;
			}
		}
	}

	public void updateTimer()
	{
		if (timer > 0.0f) {
			timer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Starting: start sound 1, then 2. Running: idling while standing, running while moving,
	/// braking once when the speed drops. Stopping: the stop sound. Off: a loop is cut, a last
	/// sound plays out.
	/// </summary>
	public void updateSounds()
	{
		float lastSpeed = speed;
		if (Time.deltaTime > 0.0f) {
			speed = (ac.transform.position - lastPosition).magnitude / Time.deltaTime;
		}
		lastPosition = ac.transform.position;

		switch (state) {
			case AutoEngineState.Off:
				if (source.loop) {
					source.Stop();
					current = -1;
				}
				break;
			case AutoEngineState.Starting:
				if (current != 0 && current != 1) {
					play(0, false);
				} else if (current == 0 && !source.isPlaying) {
					play(1, false);
				}
				break;
			case AutoEngineState.Running:
				if (speed < lastSpeed - 0.01f) {
					if (current != 5) {
						play(5, false);
					}
				} else if (current != 5 || !source.isPlaying) {
					int loop = speed > 0.1f ? 3 : 2;
					if (current != loop) {
						play(loop, true);
					}
				}
				break;
			case AutoEngineState.Stopping:
				if (current != 4) {
					play(4, false);
				}
				break;
		}
	}

	private void play(int index, bool loop)
	{
		current = index;
		source.clip = AudioController.getClip(sounds[index]);
		source.loop = loop;
		source.Play();
	}
}
