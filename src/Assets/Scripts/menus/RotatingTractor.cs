/*
 * Spins a menu tractor around the world up axis and textures its chassis from the GameManager's
 * current vehicle color.
 */
using UnityEngine;

public class RotatingTractor : MonoBehaviour {
	
	public Renderer chasisRenderer;
	public Texture materialSet_1;
	public Texture materialSet_2;
	public Texture materialSet_3;

	private float ROT_SPEED = 1f;
	
	// Use this for initialization
	void Start ()
	{
		UpdateChasisColor();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Multiplying by deltaTime keeps the spin rate independent of frame rate.
		transform.RotateAround(Vector3.up,Time.deltaTime*ROT_SPEED);	
	}
	
	/// <summary>
	/// Color index 0, 1 or 2 sets the matching texture on material slots 0 and 2. Index 3 or any
	/// other value leaves the textures unchanged.
	/// </summary>
	public void UpdateChasisColor()
	{
		int currentColor = Singleton<GameManager>.Instance.GetVehicleCurrentColor();
		
		// Reading materials gives this renderer its own material instances, so the texture change
		// affects only this tractor.
		Material matMain = chasisRenderer.materials[0];
		Material matBottom = chasisRenderer.materials[2];
		
		if(currentColor == 0)
		{
			matMain.mainTexture = materialSet_1;
			matBottom.mainTexture = materialSet_1;
		}
		else if(currentColor == 1)
		{
			matMain.mainTexture = materialSet_2;
			matBottom.mainTexture = materialSet_2;
		}
		else if(currentColor == 2)
		{
			matMain.mainTexture = materialSet_3;
			matBottom.mainTexture = materialSet_3;
		}
		else if(currentColor == 3)
		{
		}
		
	}
	
}
