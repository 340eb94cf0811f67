using UnityEngine;

/// <summary>
/// Settings: the control scheme chosen, and the interactive fight camera, on by default.
/// </summary>
public class nastoykigui : MonoBehaviour {

	public static int upravlenie;
	public static bool InterCam = true;
}
