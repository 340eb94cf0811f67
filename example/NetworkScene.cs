using UnityEngine;

public static class NetworkScene
{
	public static void Build()
	{
	}
}
