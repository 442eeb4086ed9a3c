/*
 * When an object tagged VEHICLE enters this trigger, it stops acceleration, freezes the vehicle's
 * body, advances the level and pushes the victory state.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.tag == "VEHICLE")
		{
			Singleton<GameManager>.Instance.accelerating = false;
			
			// Freezing every position and rotation axis holds the vehicle still where it entered.
			other.gameObject.rigidbody.constraints = 	RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			
			Singleton<GameManager>.Instance.IncrementLevel();
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
		}

	}
}
