using UnityEngine;

public static class Menus
{
	public static void Build()
	{
		Banners.Add();
	}
}
