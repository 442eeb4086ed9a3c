/*
 * Spins its object every frame, at ten times the rotate vector in degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public Vector3 rotate;
    public bool relativeRotation = true;

    void Update()
    {
		Space space  = Space.World;
		if(relativeRotation){
		 space  = Space.Self;
		}
        // For example, rotate (0,9,0) turns 90 degrees per second about Y.
        transform.Rotate(rotate * Time.deltaTime * 10, space);

    }
}
