using UnityEngine;

/// <summary>
/// Ends the fight when a fighter's Animator float "hp" reaches 0 or the clock runs out: input is
/// locked, win is 1 when this player's fighter won (player1, or player2 on the joining side of a
/// mult fight, as Network.isClient decides in the controllers) and 2 when it lost, the winner plays
/// its victory and the stage goes to 10000, where the pause menu opens with rematch or next once
/// the victory is over.
/// </summary>
public class gamemanage : MonoBehaviour {

	public static bool Lock;
	public static int win;

	Animator anim1;
	Animator anim2;
	Animator winner;
	float endtime;
	bool scene;
	bool menu;

	void Start () {
		anim1 = GameObject.Find("player1").GetComponent<Animator>();
		anim2 = GameObject.Find("player2").GetComponent<Animator>();
	}

	void Update () {
		if (cutscenes.poryadok >= 10000 && Lock){
			// The victory puts the winner in a "catch"-tagged state; the menu opens when it
			// leaves it, or after a second when the winner has no victory scene.
			if (winner.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				scene = true;
			}
			else if (!menu && (scene || Time.time > endtime + 1f)){
				menu = true;
				INGAME_MENU.menu_active = true;
				INGAME_MENU_Lite.menu_active = true;
			}
			return;
		}
		if (cutscenes.poryadok <= 5 || cutscenes.poryadok >= 10000){
			return;
		}
		float hp1 = anim1.GetFloat("hp");
		float hp2 = anim2.GetFloat("hp");
		if (hp1 > 0 && hp2 > 0 && Timer.time > 0){
			return;
		}
		// At the end of the clock the one with more hp wins; player1 must beat player2's hp.
		winner = hp1 > hp2 ? anim1 : anim2;
		win = winner == (Network.isClient ? anim2 : anim1) ? 1 : 2;
		Lock = true;
		endtime = Time.time;
		if (win == 1 && Viborpers.rejim == "surv"){
			Survive.SurvCount++;
			if (Survive.SurvCount > PlayerPrefs.GetInt("SurvCount")){
				PlayerPrefs.SetInt("SurvCount", Survive.SurvCount);
			}
		}
		PlayerPrefs.SetInt("FN", PlayerPrefs.GetInt("FN") + 1);
		winner.SendMessage("win", SendMessageOptions.DontRequireReceiver);
		cutscenes.poryadok = 10000;
	}
}
