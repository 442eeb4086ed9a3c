using UnityEngine;


public class WindowMainMenu : Window 
{
	public GameObject mainMenuObject;


	void Start () 
	{		
		return;
	}
	
	void Update () 
	{

	}
}
