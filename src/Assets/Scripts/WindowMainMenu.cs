/*
 * Main menu window exposing a menu object reference; its callbacks do nothing.
 */
using UnityEngine;


public class WindowMainMenu : Window 
{
	public GameObject mainMenuObject;


	void Start () 
	{		
	}
	
	void Update () 
	{

	}
}
