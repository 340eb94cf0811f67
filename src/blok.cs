using UnityEngine;

public class blok : MonoBehaviour {

	public void blochara()
	{
	}
}
