/*
 * Only holds Transform references, single ones and two arrays that start empty; it has no methods,
 * so whatever reads them must assign them first.
 */
using UnityEngine;
using System.Collections;

public class ConfigCar : MonoBehaviour {
	public Transform wings, spoiler, trainBumper, muffle, electricArmor, armor, engine, rocket;
	public Transform[] nitro = new Transform[0];
	public Transform[] spikeWheels = new Transform[0];
	public Transform vehicleBody;
	public Transform Bulletpos, TNTpos, Bolpos, HammerPos, Oilpos, SpikePos, armBowling, armMisc, ICube;
}
