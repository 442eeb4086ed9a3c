/*
 * Empty Unity component with no fields or behaviour.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour {
}
