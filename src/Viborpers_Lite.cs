using UnityEngine;

/// <summary>
/// Fighter choice of the Lite build: the game mode, as in Viborpers.
/// </summary>
public class Viborpers_Lite : MonoBehaviour {

	public static string rejim = "";
}
