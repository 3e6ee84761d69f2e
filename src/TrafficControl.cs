/*
 * Drives a three-lamp stop light through a repeating four-step cycle. init binds each StopLight to
 * its child lamp object and finds the shared Light. Each setPhaseNext call then brightens one or
 * two lamps, moves the light source between them and stores how long the phase lasts.
 */
using UnityEngine;

[System.Serializable]
public class StopLights
{
	public int phase;
	public float duration;
	public Vector2 phaseDuration;
	public Light lightSrc;
	public StopLight red = new StopLight();
	public StopLight yell = new StopLight();
	public StopLight green = new StopLight();

	public StopLights()
	{
	}

	public void init(Transform tfm)
	{
		// Starting at -1 makes the first setPhaseNext land on phase 0, which is red.
		phase = -1;

		red.setup(1, tfm.FindChild("Lights/Rot").gameObject);
		yell.setup(2, tfm.FindChild("Lights/Gelb").gameObject);
		green.setup(3, tfm.FindChild("Lights/Gruen").gameObject);

		lightSrc = tfm.FindChild("Lights/Quelle").GetComponent<Light>();
	}

	public void setPhaseNext()
	{
		// The cycle is red, red with yellow, green, then yellow; phaseDuration.x times the two
		// yellow phases and phaseDuration.y times red and green.
		phase = (phase + 1) % 4;

		switch (phase)
		{
			case 0:
				setPhase(red, red, phaseDuration.y);
				break;
			case 1:
				setPhase(red, yell, phaseDuration.x);
				break;
			case 2:
				setPhase(green, green, phaseDuration.y);
				break;
			case 3:
				setPhase(yell, yell, phaseDuration.x);
				break;
		}
	}

	public void setPhase(StopLight l1, StopLight l2, float dura)
	{
		red.mat.color = l1.id == 1 | l2.id == 1 ? red.c1 : red.c0;
		yell.mat.color = l1.id == 2 | l2.id == 2 ? yell.c1 : yell.c0;
		green.mat.color = l1.id == 3 | l2.id == 3 ? green.c1 : green.c0;

		// When the same lamp is passed twice, the midpoint is that lamp's own position.
		lightSrc.transform.position = (l1.gob.transform.position + l2.gob.transform.position) * 0.5F;
		lightSrc.color = Color.Lerp(l1.c1, l2.c1, 0.5F);

		duration = dura;
	}
}

[System.Serializable]
public class StopLight
{
	public int id;
	public GameObject gob;
	public Material mat;
	public Color c0, c1;

	public StopLight()
	{
	}

	public void setup(int id, GameObject gob)
	{
		this.id = id;
		this.gob = gob;
		mat = gob.GetComponent<MeshRenderer>().material;
		
		c0 = mat.color;
		// The lit color scales the base RGB by 1.8 and keeps alpha, so a red channel of 0.5
		// becomes 0.9.
		c1 = new Color(c0.r * 1.8F, c0.g * 1.8F, c0.b * 1.8F, c0.a);
	}
}
