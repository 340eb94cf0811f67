/*
 * Static random-pick helpers. Value returns a uniformly random element of an array. LateValue
 * keeps returning the same index while calls come less than 0.2 seconds apart; after a pause it
 * picks again, rerolling up to three times to avoid the previous index.
 */
using System;
using UnityEngine;
public class RNDEngine : MonoBehaviour
{
	private static float time = 1f;
	private static int val;
	private static int LastId;
	public static void FixedUpdate()
	{
	}
	public static int Value(params int[] RND)
	{
		// Random.Range with int bounds excludes the maximum, so every index can be chosen; an
		// empty array makes the indexing throw.
		return RND[UnityEngine.Random.Range(0, RND.Length)];
	}
	public static string Value(string[] RND)
	{
		return RND[UnityEngine.Random.Range(0, RND.Length)];
	}
	public static float Value(float[] RND)
	{
		return RND[UnityEngine.Random.Range(0, RND.Length)];
	}
	public static Vector3 Value(Vector3[] RND)
	{
		return RND[UnityEngine.Random.Range(0, RND.Length)];
	}
	public static Vector3 LateValue(Vector3[] RND)
	{
		// A new pick is made only after a gap of more than 0.2 real seconds since the previous
		// call; the stamp below is updated on every call, so steady calls keep the old index.
		if (RNDEngine.time < Time.realtimeSinceStartup - 0.2f)
		{
			RNDEngine.val = UnityEngine.Random.Range(0, RND.Length);
			if (RNDEngine.LastId == RNDEngine.val)
			{
				RNDEngine.val = UnityEngine.Random.Range(0, RND.Length);
				if (RNDEngine.LastId == RNDEngine.val)
				{
					RNDEngine.val = UnityEngine.Random.Range(0, RND.Length);
					if (RNDEngine.LastId == RNDEngine.val)
					{
						RNDEngine.val = UnityEngine.Random.Range(0, RND.Length);
					}
				}
			}
		}
		RNDEngine.time = Time.realtimeSinceStartup;
		RNDEngine.LastId = RNDEngine.val;
		return RND[RNDEngine.val];
	}
}
