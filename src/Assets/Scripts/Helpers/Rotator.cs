using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 rotate;
    public bool relativeRotation = true;

    void Update()
    {
		Space a  = Space.World;
		if(relativeRotation){
		 a  = Space.Self;
		}
        transform.Rotate(rotate * Time.deltaTime * 10, a);

    }
}
