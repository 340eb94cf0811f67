using UnityEngine;

/// <summary>
/// The 180-second fight clock. It runs once the fight has begun (start) until the fight ends.
/// </summary>
public class Timer : MonoBehaviour {

	public static float time = 180;
	public static bool start;

	void Update () {
		if (start && !gamemanage.Lock){
			time = Mathf.Max(0, time - Time.deltaTime);
		}
	}

	public static void Restart()
	{
		time = 180;
		start = false;
	}
}
