using UnityEngine;

//drives an AI car along its path, straight ahead, until it is stopped
public class PathFollowerBridge : MonoBehaviour {

	public float speed;
	private bool following = true;
	
	void Update()
	{
		if(following)
			transform.position += transform.forward * speed * Time.deltaTime;
	}
	
	public void StopFollow()
	{
		following = false;
	}
}
