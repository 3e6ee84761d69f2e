/*
 * Runs a van's engine from keyboard input each frame. start must run first, to bind the
 * AutoController and prepare engine and exhaust. Each update then gathers input, turns it into
 * engine commands, and advances engine state, timer, sounds and smoke.
 */
using UnityEngine;

public class VanController : MonoBehaviour
{
	public AutoController ac;
	public AutoActions actions = new AutoActions();
	public AutoEngine engine = new AutoEngine();
	public AutoExhaust exhaust = new AutoExhaust();
	
	public VanController()
	{
	}
	
	public void start(AutoController acon)
	{
		ac = acon;
		
		engine.initialize(ac);
		engine.initTimings(0);
		engine.initSounds(
			Sounds.BusMotorStart11,
			Sounds.BusMotorStart12,
			Sounds.BusMotorIdling10,
			Sounds.BusMotorRunning10,
			Sounds.BusMotorStop10, 
			Sounds.BusMotorBraking10);
		
		exhaust.init(ac);
	}	
	public void update(AutoSelector asel, AutoActions aa)
	{
		feedActions(asel, aa);
		
		executeActions();
		
		updateFrame();
	}	
	private void feedActions(AutoSelector asel, AutoActions aa)
	{
		actions.clear();
		
		// Only the van the selector points at gets input; the others keep cleared actions.
		if (ac.id == asel.id)
		{
			actions.keyE.down |= aa.keyE.down;
		}
	}	
	private void executeActions()
	{
		// The flag is set before updateFrame, so engine.updateState sees it in the same update.
		if (actions.keyE.down) { engine.stateChange = true; }
	}	
	private void updateFrame()
	{
		engine.updateState();
		engine.updateTimer();
		engine.updateSounds();
		exhaust.updateSmokes();
	}
}
