/*
 * Turns drag gestures into horizontal camera rotation on SmoothFollow, clamping each step to
 * turnSpeedLimit. A double click locks the view again, and releasing the press clears the stored
 * pointer position.
 */
using UnityEngine;

//reactions to user input to rotate the camera
public class cameraMovement : MonoBehaviour {

	public float turnSpeedLimit;
	
	private float mouseX;
	private float mouseY;
	
	void OnPress(bool isPressed) {
		if(!isPressed) {
			mouseX = 0f;
			mouseY = 0f;
		} 
	}
	
	void OnDoubleClick() {
		SmoothFollow.Instance.lockedView = true;
	}
	
	void OnDrag() 
	{
		SmoothFollow.Instance.lockedView = false;
		
		// A zeroed position, set on release, makes the first drag event only record the pointer.
		// For example, with a limit of 5 and a 12 px move, the rotation grows by 5.
		if(mouseX != 0 && mouseY != 0)
		{
			float difference = Input.mousePosition.x - mouseX;
			
			if(difference >= turnSpeedLimit) 
			{
				difference = turnSpeedLimit;
			}
			else if(difference <= -turnSpeedLimit) 
			{
				difference = -turnSpeedLimit;
			}
			
			SmoothFollow.Instance.userRotationY += difference;		
		}
		
		mouseX = Input.mousePosition.x;
		mouseY = Input.mousePosition.y;
		
	}
	
}
