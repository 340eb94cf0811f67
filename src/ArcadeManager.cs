using UnityEngine;

/// <summary>
/// Arcade ladder: the stage reached, and whether the next fight is to start from the menu.
/// </summary>
public class ArcadeManager : MonoBehaviour {

	public static int poryadok;
	public static bool GooFromMenu;
}
