using UnityEngine;

/// <summary>
/// What reaches this fighter. bone_dist is the distance across the floor from the opponent's
/// live striking limb (its objects tagged "hit") to this fighter, large when none is live;
/// hitState holds while such a limb reaches this fighter. NeUdar holds while this fighter blocks
/// (state tag "blok") and PodnojkaStateOp while the opponent sweeps ("s ponojki" states). Each
/// new hit during the fight costs 10 "hp" unless blocked, and is told to this fighter's scripts
/// with Ill.
/// </summary>
public class salterfalls : MonoBehaviour {

	public static bool ruki;
	public bool Dihanie;
	public bool hitState;
	public bool PodnojkaStateOp;
	public bool NeUdar;
	public float bone_dist;

	// How far a live limb strikes out from where it is.
	const float reach = 1.4f;

	Animator anim;
	Animator animop;

	void Start () {
		anim = GetComponent<Animator>();
		if (anim.name == "player1"){
			animop = GameObject.Find("player2").GetComponent<Animator>();
		}
		else{
			animop = GameObject.Find("player1").GetComponent<Animator>();
		}
	}

	void Update () {
		AnimatorStateInfo stateop = animop.GetCurrentAnimatorStateInfo(0);
		NeUdar = anim.GetCurrentAnimatorStateInfo(0).IsTag("blok");
		PodnojkaStateOp = stateop.IsName("Base.s ponojki") || stateop.IsName("Base.s ponojki2") || stateop.IsName("Base.s ponojki3") || stateop.IsName("Base.s ponojki-l");
		bone_dist = Mathf.Infinity;
		foreach (GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
			if (hit.transform.IsChildOf(animop.transform)){
				Vector3 d = hit.transform.position - transform.position;
				d.y = 0;
				bone_dist = Mathf.Min(bone_dist, d.magnitude);
			}
		}
		bool inReach = bone_dist <= reach;
		if (inReach && !hitState){
			// Hits cost hp only while the fight is on, not in the intros or after the end. In mult
			// only the side that owns this fighter takes them; its Animator's view carries hp over.
			if (!NeUdar && cutscenes.poryadok > 5 && !gamemanage.Lock && (Viborpers.rejim != "mult" || networkView.isMine)){
				anim.SetFloat("hp", Mathf.Max(0, anim.GetFloat("hp") - 10));
			}
			SendMessage("Ill", SendMessageOptions.DontRequireReceiver);
		}
		hitState = inReach;
	}
}
