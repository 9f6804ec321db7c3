using UnityEngine;

public class SetFogColor : MonoBehaviour {
	
	public Color FogColor;
	
	// Use this for initialization
	void Start () 
	{
		// Sets the scene-wide fog colour once, on Start.
		RenderSettings.fogColor = FogColor;
	}
}
