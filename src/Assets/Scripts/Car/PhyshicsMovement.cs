/*
 * Moves the car with physics each fixed step: while GameManager reports accelerating it adds a
 * forward force, and above speed 1 it yaws the car around world up by GameManager's accumulated
 * wheel rotation. PressBrake stops the car instantly by zeroing its velocity.
 */
using UnityEngine;

//simple physical movemente for the car
public class PhyshicsMovement : MonoBehaviour {

	const float MAX_STEER_ANG = 200f;
	const float STEER_ADJUSTMENT_FACTOR = 0.05f;
	const float DEFAULT_BRAKE_TORQUE = 10f;
	
	private Rigidbody myRigidBody;
	public float speed = 50000f;
	public float steeringSpeed = 0.00001f;
	
	void Start () 
	{
		myRigidBody = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () 
	{
		if(Singleton<GameManager>.Instance.accelerating)
		{
			myRigidBody.AddForce(speed*transform.forward);
			
		}
		else
		{
			
		}
		
		if(rigidbody.velocity.magnitude > 1)
		{
			float sign = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);
			float amount = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			// Example: a rotation of -300 clamps to 200 with sign -1, so steer =
			// 200*0.00001*speed, which is 0.02 at speed 10; the turn grows with speed.
			float steer = -1*sign*Mathf.Clamp(amount,0,MAX_STEER_ANG)*steeringSpeed*rigidbody.velocity.magnitude;
			transform.RotateAround(Vector3.up,steer);
		}
	}
	
	public void PressBrake()
	{
		myRigidBody.velocity = Vector3.zero;
	}
}
