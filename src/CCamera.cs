using UnityEngine;

/// <summary>
/// The fight camera on the MainCamera. The camera stands where the stand stnd2 stands and looks
/// where it looks. While Enabled the stand moves with the fight, and Reset brings it back onto
/// the shot; ChangeState moves on to the next of three shots, and message(power) shakes the
/// camera by up to that much, dying away in power seconds.
/// </summary>
public class CCamera : MonoBehaviour {

	public static Transform stnd2;
	public static bool Reset;
	public static bool Enabled = true;

	static int state;

	Transform player1;
	Transform player2;
	// The shots, as offsets from the middle of the fight; the first is where the scene sets stnd2.
	Vector3[] shots = new Vector3[3];
	Vector3 middle;
	float shake;

	void Awake () {
		stnd2 = GameObject.Find("stnd2").transform;
	}

	void Start () {
		player1 = GameObject.Find("player1").transform;
		player2 = GameObject.Find("player2").transform;
		middle = Middle();
		shots[0] = stnd2.position - middle;
		shots[1] = shots[0] * 0.6f + Vector3.up;
		shots[2] = shots[0] * 1.4f;
	}

	public static void ChangeState()
	{
		state = (state + 1) % 3;
		Reset = true;
	}

	Vector3 Middle () {
		return (player1.position + player2.position) / 2 + Vector3.up;
	}

	void LateUpdate () {
		Vector3 now = Middle();
		if (Enabled){
			stnd2.position += now - middle;
			// Reset eases the stand back onto the shot, looking at the fight, and ends there.
			if (Reset){
				Vector3 shot = now + shots[state];
				stnd2.position = Vector3.Lerp(stnd2.position, shot, Time.deltaTime * 5);
				stnd2.rotation = Quaternion.Slerp(stnd2.rotation, Quaternion.LookRotation(now - stnd2.position), Time.deltaTime * 5);
				Reset = Vector3.Distance(stnd2.position, shot) > 0.01f;
			}
		}
		middle = now;
		transform.position = stnd2.position;
		if (shake > 0){
			transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * shake;
		}
		transform.rotation = stnd2.rotation;
		shake = Mathf.MoveTowards(shake, 0, Time.deltaTime);
	}

	void message(float power)
	{
		shake = power;
	}
}
