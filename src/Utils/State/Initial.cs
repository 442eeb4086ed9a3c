/*
 * Idle state with empty callbacks, placed alone at the bottom of the stack by SetState.
 */
using UnityEngine;


public class Initial : IGameState  
{
	public Initial ()
	{
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {       
    }

    public void OnExit()
    {
    }

    public void Update()
    {
    }
}
