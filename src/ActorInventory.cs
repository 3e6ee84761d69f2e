/*
 * Serializable container pairing an actor's item controllers with its mission controllers.
 */
using UnityEngine;

[System.Serializable]
public class ActorInventory
{
	public ItemController[] items;
	public MissionController[] missions;

	public void init() {
		
		
	}

}
