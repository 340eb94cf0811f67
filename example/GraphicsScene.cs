using UnityEngine;

public static class GraphicsScene
{
	public static void Build()
	{
	}
}
