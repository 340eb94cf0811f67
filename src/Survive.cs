using UnityEngine;

/// <summary>
/// Survival mode: the fights won in a row.
/// </summary>
public class Survive : MonoBehaviour {

	public static int SurvCount;
}
