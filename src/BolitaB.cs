/*
 * Each frame, copies the Izq, Der, Jump, Win and Lose bools from anim to anim2, so the second
 * animator mirrors the first one's state.
 */
using UnityEngine;

public class BolitaB : MonoBehaviour {


    public Animator anim;
    public Animator anim2;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        anim2.SetBool("Izq", anim.GetBool("Izq"));
        anim2.SetBool("Der",anim.GetBool("Der"));
        anim2.SetBool("Jump", anim.GetBool("Jump"));
        anim2.SetBool("Win", anim.GetBool("Win"));
        anim2.SetBool("Lose", anim.GetBool("Lose"));
	
	}
}
