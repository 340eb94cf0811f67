using UnityEngine;

public class sensupravruki : MonoBehaviour {

	public static bool attach;
	public static bool usl = true;
	public static bool left;
	public static bool right;
	public static bool centre;
}
