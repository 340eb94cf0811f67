using UnityEngine;

/// <summary>
/// Checks the graphics level and image-effect support once, in Start.
/// </summary>
public class CameraEffectsLens : MonoBehaviour
{
		
	
	

	// Use for initialization
	void Start ()
	{
		
		
		if(Quality_Control.GraphLevel<3 || !SystemInfo.supportsImageEffects)GetComponent<TiltShift>();
	}
	
	
	
	
	
	
	// Update is called every frame, if the MonoBehaviour is enabled
	void Update ()
	{
		
		
		
		
		
	}
	
	
	
			
}
