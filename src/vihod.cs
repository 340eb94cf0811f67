using UnityEngine;

/// <summary>
/// Main menu: which of its GUI pages is open; 0 is none.
/// </summary>
public class vihod : MonoBehaviour {

	public static int globalgui;
}
