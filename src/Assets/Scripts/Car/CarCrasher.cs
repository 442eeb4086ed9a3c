/*
 * Puts a car into a crashed state once. It stops path following and plays a crash sound chosen by
 * impact speed. It then hands the body over to physics, with impulses scaled by the ratio of its
 * mass to the crashing body's mass.
 */
using UnityEngine;

public class CarCrasher : MonoBehaviour {
	public bool crashed;
	
	public void Crash(Rigidbody crasher,Vector3 vel) {
		// The crashed flag makes later calls do nothing, so sounds and impulses fire only once.
		if(!crashed) {
			
			var pfb = GetComponent<PathFollowerBridge>();
			
			if(pfb != null) {
				pfb.StopFollow();
			}
			
			crashed = true;
			
			if(rigidbody != null) {
				
				// At speed 20 or more both medium and big sounds play; from 12 up to 20 only
				// medium plays; below 12, small.
				if(vel.magnitude >= 20) {
					SoundManager.Instance.PlaySound("Crash_medium",gameObject);
					SoundManager.Instance.PlaySound("Crash_big",gameObject);
				}
				else if(vel.magnitude >= 12) {
					SoundManager.Instance.PlaySound("Crash_medium",gameObject);
				}
				else {
					SoundManager.Instance.PlaySound("Crash_small",gameObject);
				}
				
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				
				rigidbody.AddForce(vel, ForceMode.Impulse);
				// The upward kick is a third of the impact speed times own mass over crasher mass;
				// for example, speed 18 with equal masses gives 6.
				rigidbody.AddForce((Vector3.up * vel.magnitude / 3f) * rigidbody.mass / crasher.mass,ForceMode.Impulse);
				
				rigidbody.AddTorque((Quaternion.AngleAxis(90f,transform.up) * Quaternion.AngleAxis(90,transform.right) * (vel * rigidbody.mass / crasher.mass)),ForceMode.Impulse);
								
				// Detaching from the parent lets the body tumble on its own rather than move with
				// the hierarchy.
				transform.parent = null;
			}
		}
	}
}
