using UnityEngine;

public class gamemanage : MonoBehaviour {

	public static bool Lock;
	public static int win;
}
