using UnityEngine;

public class playersclam : MonoBehaviour {

	public static bool clamp = true;
}
