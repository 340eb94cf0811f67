using UnityEngine;

public class peredvijv2 : MonoBehaviour {

	public static float osx = 0.5f;
	public static float osy;
	public static bool usl;
	public static bool centre;
}
