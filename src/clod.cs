using UnityEngine;

public class clod : MonoBehaviour {
	
	float time=7;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		time+=Time.fixedDeltaTime;
		
		// The 3 to 12 s threshold is re-rolled each step; starting time at 7 brings an early first
		// push.
		if (time>=Random.Range(3, 13)){
			
			time=0;
			
			rigidbody.AddForce(new Vector3(Random.Range(-13, 13), Random.Range(-13, 13), Random.Range(-13, 13))*10);
			
		}
	
	}
}
