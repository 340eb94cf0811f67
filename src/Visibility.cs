/*
 * The fighter's receiver of Visible and Invisible, which the throw scripts send while their scene
 * hides the thrower: switches every renderer of the fighter on or off.
 */
using UnityEngine;
public class Visibility : MonoBehaviour
{
	void Visible()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = true;
	}
	void Invisible()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = false;
	}
}
