using UnityEngine;

public class Timer : MonoBehaviour {

	public static float time = 180;
	public static bool start;

	public static void Restart()
	{
		time = 180;
		start = false;
	}
}
