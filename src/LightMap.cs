using UnityEngine;

public class LightMap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Prints every frame and needs at least one lightmap in the scene.
		print(LightmapSettings.lightmaps[0].lightmapFar.name);
	}
}
