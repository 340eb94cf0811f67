using UnityEngine;

public static class Banners
{
	public static void Add()
	{
	}
}
