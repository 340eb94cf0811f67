using UnityEngine;

/// <summary>
/// Fighter choice of the full build: the game mode ("arcad", "surv", "mult" or another for a
/// single fight) and the computer's difficulty from 1 to 3.
/// </summary>
public class Viborpers : MonoBehaviour {

	public static string rejim = "";
	public static int Difficult = 2;
}
