/*
 * Ends the level with a victory once this object's CarCrasher has stayed crashed for 2.5 seconds.
 * It then stops acceleration, freezes the VEHICLE-tagged body, advances the level and pushes the
 * victory state.
 */
using UnityEngine;

public class CrashGoal : MonoBehaviour {

	private CarCrasher crasher;
	private float goalDelay = 0;
	private bool goal = false;
	// Use this for initialization
	void Start () {
		crasher = GetComponent<CarCrasher>();
	}
	
	// Update is called once per frame
	void Update () {
		// While not crashed, the deadline moves forward every frame, so the 2.5 seconds count from
		// the crash.
		if(!crasher.crashed)
			goalDelay = Time.time + 2.5f;
		
		if( goalDelay < Time.time && !goal ) {
			// goal makes the victory run only once.
			goal = true;
			
			Singleton<GameManager>.Instance.accelerating = false;
			
			GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.constraints = 	RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			
			Singleton<GameManager>.Instance.IncrementLevel();
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
		}
	}
}
