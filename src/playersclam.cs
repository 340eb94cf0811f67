using UnityEngine;

/// <summary>
/// While clamp is true, keeps both fighters between clamp1 and clamp2. Grabs and throws turn it
/// off while the bodies overlap.
/// </summary>
public class playersclam : MonoBehaviour {

	public static bool clamp = true;

	Transform clamp1;
	Transform clamp2;
	Transform player1;
	Transform player2;

	void Start () {
		clamp1 = GameObject.Find("clamp1").transform;
		clamp2 = GameObject.Find("clamp2").transform;
		player1 = GameObject.Find("player1").transform;
		player2 = GameObject.Find("player2").transform;
	}

	void LateUpdate () {
		if (clamp){
			Keep(player1);
			Keep(player2);
		}
	}

	// Moves the fighter back along the line from clamp1 to clamp2 when it stands past either end.
	void Keep (Transform player) {
		Vector3 line = clamp2.position - clamp1.position;
		float k = Vector3.Dot(player.position - clamp1.position, line) / Vector3.Dot(line, line);
		if (k < 0){
			player.position -= line * k;
		}
		else if (k > 1){
			player.position -= line * (k - 1);
		}
	}
}
