using UnityEngine;

/// <summary>
/// Tutorial: the fade alpha its texts follow while the level is left.
/// </summary>
public class TutorialManager : MonoBehaviour {

	public static float Alpha;
}
