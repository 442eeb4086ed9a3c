/*
 * Samples the vehicle's velocity each frame and reacts to collisions. Hitting a car with a
 * CarCrasher crashes it, using the sampled velocity plus part of that car's path speed. Hitting an
 * OBSTACLE at speed 10 or more plays a crash sound and starts a delayed defeat.
 */
using UnityEngine;
using System.Collections;

//Calls methods for collision with obstacles
public class Vehicle : MonoBehaviour {

	private float speed;
	public GameObject cameraTarget;
	public GameObject cameraTargetReverse;
	public Transform cameraTransform1;
	public Transform cameraTransform2;
	public Transform cameraTransform3;
	public Transform cameraTransformReverse;
	public Renderer chasisRenderer;
	
	const float INSTANT_LOSE_SPEED_THREASHOLD = 150f;
	const float MAX_HEALTH = 3f;
	const float DAMAGE_PER_HIT = 1f;
	
	private PlayerVehicle playerVehicle;
	private bool crashTriggered = false;
	
	private float currentHealth = MAX_HEALTH;
	
	private Vector3 lastVel = Vector3.zero;
	
	private bool hasCollided = false;
	
	// Use this for initialization
	void Start () 
	{
		currentHealth = MAX_HEALTH;
		playerVehicle = GetComponent<PlayerVehicle>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!hasCollided)
		{
			// Sampled every frame so collision handling uses the speed from before the contact,
			// not after it.
			lastVel = rigidbody.velocity;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{		
		CarCrasher crasher = other.gameObject.GetComponent<CarCrasher>();
		PathFollowerBridge pfb = other.gameObject.GetComponent<PathFollowerBridge>();
		
		// The collider may sit on a child object, so the parent is searched when the hit object
		// lacks the component.
		if(crasher == null && other.transform.parent != null) {
			crasher = other.transform.parent.gameObject.GetComponent<CarCrasher>();
		}
		
		if(pfb == null && other.transform.parent != null) {
			pfb = other.transform.parent.gameObject.GetComponent<PathFollowerBridge>();
		}
		
		if(crasher != null && !crasher.crashed) {

			var otherVel = Vector3.zero;
			
			if(pfb != null) {
				// The other car's velocity is approximated as its forward direction times its path
				// speed.
				otherVel = other.transform.forward * pfb.speed;
			}
			
			var ang = 0f;
			
			if(pfb != null) {
				// Opposite headings give Dot −1, so ang is 0. Equal headings give ang 1, which
				// adds the other car's full velocity to the crash.
				ang = 1f - Mathf.Clamp01(-Vector3.Dot(transform.forward,other.transform.forward));
			}
			
			crasher.Crash(rigidbody,lastVel + ang * otherVel);
				// Crash

			rigidbody.AddForce(otherVel *-Mathf.Clamp01(-Vector3.Dot(transform.forward,other.transform.forward)),ForceMode.Impulse);
		}
		
		// Uses lastVel, so only impacts at 10 or more units per second before contact count.
		if(lastVel.magnitude >= 10 && other.gameObject.tag == "OBSTACLE")
		{
			SoundManager.Instance.StopLoopedSound();
			SoundManager.Instance.PlaySound("crash", gameObject);
			// crashTriggered stops repeated hits from starting more coroutines, though the sound
			// replays on each hit.
			if(!crashTriggered)
				StartCoroutine(CrashCoroutine());
			crashTriggered = true;
		}		
		
	}
	
	void OnCollisionExit()
	{
		hasCollided = false;
	}
	void OnCollisionStay()
	{
		
	}
	
	/// <summary>
	/// After one second, pushes the defeat state, stops the looped sound and switches to camera
	/// index 0.
	/// </summary>
	IEnumerator CrashCoroutine()
	{
		yield return new WaitForSeconds(1.0f);
		
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.defeat);
		SoundManager.Instance.StopLoopedSound();
		Singleton<GameManager>.Instance.SetCurrentCameraIndex(0);
	}
}
