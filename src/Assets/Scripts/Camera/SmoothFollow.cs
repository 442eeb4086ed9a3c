using UnityEngine;

//keeps the main camera behind its target, turned round it by the player
public class SmoothFollow : MonoBehaviour {

	public static SmoothFollow Instance {get; private set;}
	
	public Transform target;
	//y is the height above the target, z the distance behind it
	public Vector3 offset = new Vector3(0, 3, 8);
	public float userRotationY;
	public bool lockedView;
	public float damping = 5f;
	
	void Awake()
	{
		SmoothFollow.Instance = this;
	}
	
	void Update()
	{
		if(lockedView)
			userRotationY = 0;
		
		if(!target)
			return;
		
		Vector3 heading = target.forward;
		heading.y = 0;
		Quaternion rot = Quaternion.LookRotation(heading, Vector3.up) * Quaternion.AngleAxis(userRotationY, Vector3.up);
		
		Vector3 wanted = target.position + rot * new Vector3(0, offset.y, -offset.z);
		transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * damping);
		transform.LookAt(target);
	}
}
