/*
 * Pushes vehicles inside this trigger along its forward direction, scaled by how closely each
 * vehicle faces that same way.
 */
using UnityEngine;

public class Forcer : MonoBehaviour
{

    private float timer;

    public float force = 80;

    void OnTriggerStay(Collider col)
    {
        if (col.tag == Constants.TAG_VEHICLE)
        {
            // Facing opposite or sideways clamps to zero, giving no push.
            float dotForward = Mathf.Clamp01(Vector3.Dot(this.transform.forward, col.transform.forward));

            col.rigidbody.AddForce(this.transform.forward * force * Time.deltaTime * dotForward, ForceMode.VelocityChange);
        }

    }
}
