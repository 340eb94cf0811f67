using UnityEngine;

public class CCamera : MonoBehaviour {

	public static Transform stnd2;
	public static bool Reset;
	public static bool Enabled = true;

	public static void ChangeState()
	{
	}

	void message(float power)
	{
	}
}
