/*
 * On its first trigger entry, sets motor torque on the listed AI wheels based on the current level
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class triggerAiDrive : MonoBehaviour
{
    public List<WheelCollider> aiWheel;
    private bool triggered = false;

    void OnTriggerEnter()
    {
        // The flag makes every later entry a no-op.
        if (!triggered)
        {
            triggered = true;
            foreach (WheelCollider wheel in aiWheel)
            {
                // Only levels 10 and 15 set torque; any other index leaves the wheels unchanged.
                switch (Singleton<GameManager>.Instance.currentLevelIndex)
                {
                    case 10: wheel.motorTorque = 80.0f; break;
                    case 15: wheel.motorTorque = 25.0f; break;
                }
            }

        }
    }
}
