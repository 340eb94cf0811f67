using UnityEngine;

/// <summary>
/// Holds the Animator bool "blok" on for each frame in which blochara is called, and lets it go
/// in the first frame without a call.
/// </summary>
public class blok : MonoBehaviour {

	Animator anim;
	bool called;
	bool held;

	void Start () {
		anim = GetComponent<Animator>();
	}

	public void blochara()
	{
		anim.SetBool("blok", true);
		called = true;
		held = true;
	}

	void LateUpdate () {
		if (held && !called){
			anim.SetBool("blok", false);
			held = false;
		}
		called = false;
	}
}
