using UnityEngine;

public static class TouchPads
{
	public static void Add()
	{
	}
}
