using UnityEngine;

/// <summary>
/// The fight's stage counter. Stage 0 plays player1's intro and stage 1 player2's; each intro
/// ends with poryadok++. After both the stage jumps past 5 and the fight begins. In "mult" mode
/// the stage waits below 0 until the other player is connected. rnd picks the throw variant, 1
/// or 2, that each throw script's Catch reads.
/// </summary>
public class cutscenes : MonoBehaviour {

	public static int poryadok;
	public static int rnd;

	GameObject player1;
	GameObject player2;
	int stage = -1;
	float stagetime;
	bool scene;

	void Awake () {
		// Each opening of the arena starts at the intros, whatever the last fight left.
		poryadok = 0;
	}

	void Start () {
		player1 = GameObject.Find("player1");
		player2 = GameObject.Find("player2");
	}

	void Update () {
		rnd = Random.Range(1, 3);
		if (Viborpers.rejim == "mult"){
			if (Network.connections.Length == 0 && stage < 0){
				poryadok = -1;
				return;
			}
			if (poryadok < 0){
				poryadok = 0;
			}
		}
		if (poryadok != stage){
			stage = poryadok;
			stagetime = Time.time;
			scene = false;
			if (stage == 0){
				player1.SendMessage("star", SendMessageOptions.DontRequireReceiver);
			}
			if (stage == 1){
				player2.SendMessage("star", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (poryadok == 0 || poryadok == 1){
			// An intro puts its fighter in a "catch"-tagged state; a fighter that shows none
			// within a second has no intro, and its stage is passed on here.
			GameObject fighter = poryadok == 0 ? player1 : player2;
			if (fighter.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				scene = true;
			}
			else if (!scene && Time.time > stagetime + 1f){
				poryadok++;
			}
		}
		if (poryadok == 2){
			// Both intros are over: the fight camera, the clock and the fight begin.
			poryadok = 6;
			CCamera.Enabled = true;
			CCamera.Reset = true;
			Timer.start = true;
		}
	}
}
