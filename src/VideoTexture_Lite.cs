using UnityEngine;

/// <summary>
/// Intro video: whether the expansion file with the game's media is present, true unless the
/// device reports it missing.
/// </summary>
public class VideoTexture_Lite : MonoBehaviour {

	public static bool OBBAllow = true;
}
