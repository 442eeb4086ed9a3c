/*
 * Serializable bundle of prefab references for windows, particle effects, a rate-me pop-up and the
 * pre-close dialog; game states and GameManager instantiate the window ones.
 */
using UnityEngine;

[System.Serializable]
public class Prefabs {
	//Windows
	public GameObject windowMainMenu;
	public GameObject windowLevelSelection;
	public GameObject windowVehicleSelection;
	public GameObject windowVictory;
	public GameObject windowFailure;
	public GameObject windowEndGame;
	
	//Particles
	public GameObject fxCrash;
	public GameObject fxGoal;
	public GameObject fxPipeSmoke;
	public GameObject fxTrail;

	public GameObject popUpRateMe;	
	
	public GameObject windowPreClose;
	
}
