/*
 * Cross-fades the Animator to Idle over 0.2 when a one-shot state passes 98% outside a transition.
 * currentStateNameHash stops it from repeating for the same state until Idle is entered.
 */
using UnityEngine;
public class REND : MonoBehaviour
{
	private Animator anim;
	private AnimatorStateInfo state;
	private int currentStateNameHash;
	protected void Start()
	{
		this.anim = base.GetComponent<Animator>();
	}
	protected void Update()
	{
		this.state = this.anim.GetCurrentAnimatorStateInfo(0);
		if (this.state.normalizedTime > 0.98f && !this.state.loop && !this.anim.IsInTransition(0) && this.state.nameHash != this.currentStateNameHash)
		{
			this.anim.CrossFade("Idle", 0.2f, 0, 0f);
			this.currentStateNameHash = this.state.nameHash;
		}
		else if (this.state.IsName("Idle"))
		{
			this.currentStateNameHash = this.state.nameHash;
		}
	}
}
