/*
 * Runs a finish-line trigger that counts laps for AI and player cars. The next flag is shared: it
 * is only set by a player crossing, so AI win or lose reactions begin after the player's first
 * pass. The first car on its last lap gets the winner flag. In Race mode the player's last-lap
 * crossing ends the race and ranks everyone. In Clock mode the player's second crossing ends the
 * run.
 */
using UnityEngine;
using System.Collections;

public class endGame : MonoBehaviour {
	public bool winner;
    public int Laps;
    public int drivers;
    public int driversend;
    private int auxdriver;
	public UIControl UC;
	public AudioSource nowin;
	public AudioSource win;
	public vehicleController VC;
	public bool next;

	void OnTriggerEnter(Collider other){
		if(other.tag == "AI"){
            if (next)
            {
                if (winner && other.gameObject.GetComponent<CarAI>().CI.Lap == Laps)
                {
                    winner = false;
                    StartCoroutine(DriverReaction(other, "Win"));
                }
                else if (other.gameObject.GetComponent<CarAI>().CI.Lap == Laps)
                {
                    StartCoroutine(DriverReaction(other, "Lose"));
                }
            }
            // Pushing Lap past Laps stops later crossings by this car from counting again.
            if (other.gameObject.GetComponent<CarAI>().CI.Lap == Laps)
            {
                other.gameObject.GetComponent<CarAI>().CI.Lap++;
                if (driversend < drivers+1)
                {
                    driversend++;
                }
                auxdriver++;
                // Counts only AI finishers; with drivers = 3 the fourth AI finish stops the timer.
                if (auxdriver == drivers + 1)
                {
                    UC.runTime = false;
                    Time.timeScale = 1F;
                }
            }
            else if (other.gameObject.GetComponent<CarAI>().CI.Lap < Laps)
            {
                other.gameObject.GetComponent<CarAI>().CI.Lap++;
                other.gameObject.GetComponent<CarAI>().CI.ind = 0;
            }
            
        }
		if(other.tag == "Player"){
            if (PlayerPrefs.GetString("GameMode") == "Race")
            {
                // The first player crossing only sets next; afterwards a crossing with Lap equal
                // to Laps finishes the race.
                if (next && VC.CP.Lap == Laps)
                {
                    // Disabling the collider also ends all AI lap handling on this trigger.
                    GetComponent<Collider>().enabled = false;
                    VC.CanMove = false;
                    if (winner)
                    {
                        win.Play();
                        winner = false;
                        StartCoroutine(AvatarReaction("Win"));
                    }
                    else
                    {
                        nowin.Play();
                        StartCoroutine(AvatarReaction("Lose"));
                    }
                    MakeEndAll();
                }
                else
                {
                    next = true;
                }
                // Below Laps, e.g. Lap 1 of 3, the player advances to Lap 2, ind resets and the
                // text reads Lap 2/3.
                if (VC.CP.Lap < Laps)
                {
                    VC.CP.Lap++;
                    VC.CP.ind = 0;
                    UC.Lap.text = "Lap " + VC.CP.Lap + "/" + Laps;
                }
                
            }
            if (PlayerPrefs.GetString("GameMode") == "Clock")
            {
                if (next)
                {
                    VC.CanMove = false;
                    UC.runTime = false;
                    UIControl.UIC.WrapperEndClock();
                }
                else{
                    next = true;
                }
            }
        }
    }

    void MakeEndAll() {
        // One pass per AI controller plus a last pass for the player, whose entry uses the fixed
        // picture index 7.
        int tots = CarControllerPlayer.CCP.CC.Length + 1;
        for (int i = 0; i < tots; i++)
        {
            if (i < tots - 1)
            {
                int ind = CarControllerPlayer.CCP.CC[i].picind;
                UC.EndChargame(CarControllerPlayer.CCP.CC[i].poscar-1, ind);
            }
            else {
                print(CarControllerPlayer.CCP.poscar);
                UC.EndChargame(CarControllerPlayer.CCP.poscar-1, 7);
            }
        }
    }

    IEnumerator DriverReaction(Collider car,string react){
        car.gameObject.GetComponent<CarAI>().Driver.SetBool(react,true);
		yield return new WaitForSeconds(0.1f);
		car.gameObject.GetComponent<CarAI>().Driver.SetBool(react,false);
	}

	IEnumerator AvatarReaction(string posreact){
		VC.Avatar.SetBool(posreact,true);
		yield return new WaitForSeconds(0.1f);
		VC.Avatar.SetBool(posreact,false);
        // runTime stops about 1.1 seconds after the animation pulse starts.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(0.01f);
		UC.runTime = false;
	}
	
}
