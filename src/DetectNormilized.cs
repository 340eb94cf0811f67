/*
 * Each physics step, once the current layer-0 state passes 96% of its normalized time, prints the
 * StateName of every MultiAnimInfo entry with a matching hash.
 */
using UnityEngine;

public class DetectNormilized : MonoBehaviour {

	Animator anim;
	MultiAnimInfo mu;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		mu = GetComponent<MultiAnimInfo>();
	}
	
	void FixedUpdate () {
		if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime>0.96f)
		{
			for(int i=0; i<mu.animInfo.Count; i++)
			{
				if(mu.animInfo[i].StateNameHash == anim.GetCurrentAnimatorStateInfo(0).nameHash)
					print(mu.animInfo[i].StateName);

			}
		}
	}
}
