/*
 * An empty behaviour; the host's status command lists objects carrying one as windows.
 */
using UnityEngine;

public class Window : MonoBehaviour 
{
}
