/*
 * At start, reparents the three stndpos objects found by path under "cam 1/camchild" to each
 * transform named camchild in homa's hierarchy, printing once per transform visited.
 */
using UnityEngine;

public class EqualTest : MonoBehaviour {

	public GameObject homa;
	public GameObject empty;
	private GameObject homa2;

	// Use this for initialization
	void Start () {
	
		homa2 = GameObject.Find("cam 1");
		Transform[] tar = homa.GetComponentsInChildren<Transform>();

		foreach(Transform tr in tar)
		{
		 if(tr.name == "camchild")
		 {
		  GameObject.Find("cam 1/camchild/stndpos1").transform.parent = tr;
		  GameObject.Find("cam 1/camchild/stndpos2").transform.parent = tr;
		  GameObject.Find("cam 1/camchild/stndpos3").transform.parent = tr;
		 
		 }
		print("done");
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
