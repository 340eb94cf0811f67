/*
 * Debug view that draws the shared main texture of player1/salt_7 in a fixed 512×512 rectangle at
 * pixel (200, 200) on every GUI pass.
 */
using UnityEngine;
public class Renderr : MonoBehaviour
{
	private GameObject Target;
	private GameObject Target2;
	protected void Start()
	{
		this.Target = GameObject.Find("player1/salt_7");
		this.Target2 = GameObject.Find("player1/Obuv");
	}
	protected void Update()
	{
	}
	protected void OnGUI()
	{
		GUI.DrawTexture(new Rect(200f, 200f, 512f, 512f), this.Target.renderer.sharedMaterial.mainTexture);
	}
}
