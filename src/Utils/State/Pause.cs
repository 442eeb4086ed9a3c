/*
 * Pause state: the time scale drops to 0 while it is current and returns to 1 on exit.
 */
using UnityEngine;


public class Pause : IGameState 
{
	public Pause ()
	{	
	}
	
    public void Initialize(int index)
    {
    }
	
    public void OnEnter()
    {
        Time.timeScale = 0;
    }

    public void OnExit()
    {
        Time.timeScale = 1;
    }

    public void Update()
    {
    }
}
