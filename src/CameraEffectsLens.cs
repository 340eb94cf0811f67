using UnityEngine;

/// <summary>
/// Switches the tilt-shift effect off once, in Start, below graphics level 3 or without image effects.
/// </summary>
public class CameraEffectsLens : MonoBehaviour
{
		
	
	

	// Use for initialization
	void Start ()
	{
		
		
		if(Quality_Control.GraphLevel<3 || !SystemInfo.supportsImageEffects)GetComponent<TiltShift>().enabled = false;
	}
	
	
	
	
	
	
	// Update is called every frame, if the MonoBehaviour is enabled
	void Update ()
	{
		
		
		
		
		
	}
	
	
	
			
}
