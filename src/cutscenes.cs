using UnityEngine;

public class cutscenes : MonoBehaviour {

	public static int poryadok;
	public static int rnd;
}
