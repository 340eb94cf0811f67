using UnityEngine;

public class salterfalls : MonoBehaviour {

	public static bool ruki;
	public bool Dihanie;
	public bool hitState;
	public bool PodnojkaStateOp;
	public bool NeUdar;
	public float bone_dist;
}
