using UnityEngine;

/// <summary>
/// Arcade ladder: poryadok counts the arcade fights won. The pause menu's Next resets the fight
/// and sets GooFromMenu; the next fight then starts here.
/// </summary>
public class ArcadeManager : MonoBehaviour {

	public static int poryadok;
	public static bool GooFromMenu;

	void Update () {
		if (GooFromMenu){
			GooFromMenu = false;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
