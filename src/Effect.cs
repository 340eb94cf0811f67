using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a short-lived blood or spark (tok) effect at a point, from the prefabs set on the scene's
/// Effect object. The effect goes after a second.
/// </summary>
public class Effect : MonoBehaviour {

	public GameObject bloodp;
	public GameObject tokp;

	static Effect self;

	void Awake () {
		self = this;
	}

	public static void blood(Vector3 pos)
	{
		blood(pos, null);
	}

	/// <summary>
	/// With a parent the effect follows it.
	/// </summary>
	public static void blood(Vector3 pos, Transform parent)
	{
		self.Put(self.bloodp, pos, parent);
	}

	public static void tok(Vector3 pos)
	{
		self.Put(self.tokp, pos, null);
	}

	void Put (GameObject prefab, Vector3 pos, Transform parent) {
		GameObject ef = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
		if (parent != null){
			ef.transform.parent = parent;
		}
		StartCoroutine(Remove(ef));
	}

	IEnumerator Remove (GameObject ef) {
		yield return new WaitForSeconds(1f);
		Destroy(ef);
	}
}
