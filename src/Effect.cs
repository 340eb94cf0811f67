using UnityEngine;

public class Effect : MonoBehaviour {

	public static void blood(Vector3 pos)
	{
	}

	public static void blood(Vector3 pos, Transform parent)
	{
	}

	public static void tok(Vector3 pos)
	{
	}
}
