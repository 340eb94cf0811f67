using UnityEngine;

/// <summary>
/// The on-screen kick pad, on a GUITexture. A finger coming down on its left or right half sets
/// left or right for that one frame, so a held finger strikes once; its middle fifth is the
/// centre, held for the block, and strikes nothing.
/// </summary>
public class sensupravnogi : MonoBehaviour {

	/// <summary>True while a finger is on the pad; with both pads held the strikes are not read.</summary>
	public static bool attach;
	/// <summary>True while no finger is on the pad, so only keys are read.</summary>
	public static bool usl = true;
	public static bool left;
	public static bool right;
	public static bool centre;

	void Update(){
		sensupravruki.Read(guiTexture, out attach, out left, out right, out centre);
		usl = !attach;
	}
}
