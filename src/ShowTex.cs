/*
 * Draws this object's material texture as an on-screen square.
 */
using UnityEngine;

public class ShowTex : MonoBehaviour
{
	void OnGUI ()
	{
		GUI.DrawTexture(new Rect(Screen.width/8, Screen.height/4, Screen.width/3, Screen.width/3), renderer.material.mainTexture);
	}
}
