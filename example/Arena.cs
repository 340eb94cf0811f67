using UnityEngine;

public static class Arena
{
	public static void Build()
	{
	}
}
