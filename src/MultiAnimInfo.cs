/*
 * Drives one fighter's attacks frame by frame from its Animator's base layer. It looks up the
 * current state's AnimInfo row and, during that row's hit window, does two things: it sets the
 * opponent Animator's side bools, and it invokes the limb method named by konech, which tags that
 * limb's child objects "hit". Outside the window, and in idle or catch states, nothing() sets
 * those objects back to "empty". The same loop also cross-fades finished one-shot states to Idle.
 * It feeds combo steps queued by ComboAdd into Animator integers one per state, and it drops the
 * queue when Idle comes next. Start must run first to resolve the bones and the opponent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MultiAnimInfo : MonoBehaviour
{
	public List<AnimInfo> animInfo = new List<AnimInfo>();
	private Animator anim;
	private Animator animop;
	private AnimatorStateInfo state;
	private AnimatorStateInfo nextstate;
	/// <summary>
	/// The index in this list is the AnimInfo.side value: side 2 sets the opponent's "down" to true
	/// and the other four to false.
	/// </summary>
	private List<string> sides = new List<string>
	{
		"left",
		"right",
		"down",
		"top",
		"front"
	};
	public List<ComboEd> cmb = new List<ComboEd>();
	private Transform pravayanoga;
	private Transform levayanoga;
	private Transform pravayaruka;
	private Transform levayaruka;
	private Transform golova;
	/// <summary>
	/// Hash of the state last looked up in animInfo; a different current hash starts a new lookup.
	/// </summary>
	private int lookedUpStateHash;
	/// <summary>
	/// Hash of the state in which the last combo step was taken, so that only one step is taken per
	/// state; reset to 0 when Idle is next.
	/// </summary>
	private int comboStepStateHash;
	public AnimInfo currentStateAnimInfo;
	public AnimInfo nextStateAnimInfo;
	/// <summary>
	/// Fallback when no row matches a state. Start names it "NullState", which keeps the
	/// past-the-end clause of the hit test from firing for it.
	/// </summary>
	public AnimInfo nullAnimInfo = new AnimInfo();
	/// <summary>
	/// Armed while no transition is running, so one extra lookup happens when a transition starts
	/// and nextStateAnimInfo can be filled in.
	/// </summary>
	private bool TransGo;
	private int currentStateNameHash;
	/// <summary>
	/// Transform of the last object a limb method tagged "hit"; set to null when hits are cleared
	/// and when a combo step is written in Idle.
	/// </summary>
	public Transform Konech;
	protected void Start()
	{
		// Bone paths start from this object's name, so the rig must sit under it with these exact
		// names; a missing bone makes .transform throw here.
		this.pravayanoga = GameObject.Find(base.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh").transform;
		this.levayanoga = GameObject.Find(base.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh").transform;
		this.levayaruka = GameObject.Find(base.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 L Clavicle").transform;
		this.pravayaruka = GameObject.Find(base.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 R Clavicle").transform;
		this.golova = GameObject.Find(base.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head").transform;
		this.anim = base.GetComponent<Animator>();
		// The opponent is chosen by name: "player1" fights "player2", and any other name fights
		// "player1".
		if (this.anim.name == "player1")
		{
			this.animop = GameObject.Find("player2").GetComponent<Animator>();
		}
		else
		{
			this.animop = GameObject.Find("player1").GetComponent<Animator>();
		}
		// Prints the states whose konech is empty, because Update invokes that name as a method
		// during the hit window.
		for (int i = 0; i < this.animInfo.Count; i++)
		{
			if (this.animInfo[i].konech == string.Empty)
			{
				print(this.animInfo[i].StateName);
			}
		}
		this.nullAnimInfo.StateName = "NullState";
	}
	protected void Update()
	{
		this.state = this.anim.GetCurrentAnimatorStateInfo(0);
		this.nextstate = this.anim.GetNextAnimatorStateInfo(0);
		this.state = this.anim.GetCurrentAnimatorStateInfo(0);
		bool inTransition = this.anim.IsInTransition(0);
		// A one-shot state past 98% and outside a transition is cross-faded to Idle over 0.2. The
		// stored hash makes this fire once per state, and entering Idle refreshes it. DIE and
		// states tagged Ulet are left on their last frame.
		if (this.state.normalizedTime > 0.98f && !this.state.loop && !inTransition && this.state.nameHash != this.currentStateNameHash && !this.state.IsName("DIE") && !this.state.IsTag("Ulet"))
		{
			this.anim.CrossFade("Idle", 0.2f, 0, 0f);
			this.currentStateNameHash = this.state.nameHash;
		}
		else if (this.state.IsName("Idle"))
		{
			this.currentStateNameHash = this.state.nameHash;
		}
		bool handled = false;
		bool lookedUp = false;
		// A lookup runs when the state changes, or once when a transition begins. A matching
		// current state fills currentStateAnimInfo, and a matching next state fills
		// nextStateAnimInfo.
		if (this.lookedUpStateHash != this.state.nameHash || (inTransition && this.TransGo))
		{
			for (int i = 0; i < this.animInfo.Count; i++)
			{
				if (this.state.nameHash.Equals(this.animInfo[i].StateNameHash))
				{
					this.currentStateAnimInfo = this.animInfo[i];
					handled = true;
				}
				else if (this.nextstate.nameHash.Equals(this.animInfo[i].StateNameHash))
				{
					this.nextStateAnimInfo = this.animInfo[i];
				}
			}
			this.lookedUpStateHash = this.state.nameHash;
			this.TransGo = false;
			lookedUp = true;
		}
		bool noWindow = false;
		// These two states have no hit window of their own; the flag keeps them out of the window
		// test and out of the clearing branch below.
		if (this.state.IsName("pronosniylevoyrukoy") || this.state.IsName("pronosniypravoyrukoy"))
		{
			noWindow = true;
		}
		// When neither state has a table row, they tag the right or left arm once on entry and set
		// the opponent's "front", without invoking any window.
		if (!handled && lookedUp)
		{
			if (this.state.IsName("pronosniypravoyrukoy"))
			{
				this.pruka();
				this.animop.SetBool("front", true);
				handled = true;
			}
			else if (this.state.IsName("pronosniylevoyrukoy"))
			{
				this.lruka();
				this.animop.SetBool("front", true);
				handled = true;
			}
		}
		// A new state with no row and no special case uses nullAnimInfo, so the window test reads
		// its default zero bounds.
		if (!handled && lookedUp)
		{
			this.currentStateAnimInfo = this.nullAnimInfo;
		}
		// Outside a transition the next-state info is reset and TransGo is armed again for the
		// next transition.
		if (!inTransition)
		{
			this.nextStateAnimInfo = this.nullAnimInfo;
			this.TransGo = true;
		}
		float normalizedTime = this.state.normalizedTime;
		// A hit is active while normalizedTime lies inside [starthit, endhit]. With 0.3 and 0.5,
		// frames at 0.4 hit and frames at 0.6 do not. It is also active for any real row once
		// normalizedTime passes 1, which covers states held on their last frame.
		if ((normalizedTime >= this.currentStateAnimInfo.starthit && normalizedTime <= this.currentStateAnimInfo.endhit) || (normalizedTime > 1f && this.currentStateAnimInfo.StateName != "NullState"))
		{
			if (!noWindow)
			{
				for (int j = 0; j < this.sides.Count; j++)
				{
					if (j.Equals(this.currentStateAnimInfo.side))
					{
						this.animop.SetBool(this.sides[j], true);
					}
					else
					{
						this.animop.SetBool(this.sides[j], false);
					}
				}
				// konech must be the name of a method on this component, such as pruka or head; it
				// is invoked on every frame inside the window.
				base.Invoke(this.currentStateAnimInfo.konech, 0f);
			}
		}
		else if (!noWindow)
		{
			this.nothing();
		}
		// Idle and catch tags clear this fighter's hit objects whatever the window test above
		// decided.
		if (this.state.IsTag("idle") || this.state.IsTag("catch"))
		{
			this.nothing();
		}
		if (this.cmb.Count > 0)
		{
			bool canChain = false;
			// The current state can chain into a combo when one of its transitions has a Property
			// containing "hits".
			for (int k = 0; k < this.currentStateAnimInfo.transist.Count; k++)
			{
				if (this.currentStateAnimInfo.transist[k].Property.Contains("hits"))
				{
					canChain = true;
				}
			}
			if (canChain || this.state.IsName("Base.Idle") || this.state.IsTag("idle2"))
			{
				// Takes at most one step per state. With the queue [(a,1),(b,2)] in Idle, it sets
				// a=1 and removes that step; the block below then writes b=2 at once and keeps it
				// queued.
				if (this.comboStepStateHash != this.state.nameHash)
				{
					this.anim.SetInteger(this.cmb[0].Property, this.cmb[0].Value);
					this.comboStepStateHash = this.state.nameHash;
					this.cmb.RemoveAt(0);
				}
			}
			// In Idle the new head of the queue is written ahead of time but not removed; it is
			// removed when the next state change takes it.
			if (this.cmb.Count > 0 && (this.state.IsName("Base.Idle") || this.state.IsTag("idle2")))
			{
				this.anim.SetInteger(this.cmb[0].Property, this.cmb[0].Value);
				this.Konech = null;
			}
		}
		// When the transition leads to Idle the combo is over. The queue is dropped, and the reset
		// hash lets the next combo's first step be taken even if the state repeats.
		if (this.nextstate.IsName("Base.Idle"))
		{
			this.cmb = new List<ComboEd>();
			this.comboStepStateHash = 0;
		}
	}
	/// <summary>
	/// Appends one step to the end of the queue; Update applies the steps in the order they were
	/// added.
	/// </summary>
	public void ComboAdd(string proper, int val)
	{
		ComboEd comboEd = new ComboEd();
		comboEd.Property = proper;
		comboEd.Value = val;
		this.cmb.Add(comboEd);
	}
	/// <summary>
	/// Every "empty" object under the right clavicle becomes "hit", and the last one found becomes
	/// Konech. Then every "hit" object under this fighter but outside that limb goes back to
	/// "empty", leaving only this limb live. The tag search covers the whole scene, so the
	/// IsChildOf(base.transform) check leaves the opponent's objects alone.
	/// </summary>
	private void pruka()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.pravayaruka))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.pravayaruka) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Same tagging as pruka, for the left clavicle.
	/// </summary>
	private void lruka()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.levayaruka))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.levayaruka) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Same tagging as pruka, for the right thigh.
	/// </summary>
	private void pnoga()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.pravayanoga))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.pravayanoga) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Same tagging as pruka, for the left thigh.
	/// </summary>
	private void lnoga()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.levayanoga))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.levayanoga) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Tags both thighs together; Konech ends up as whichever leg object was tagged last.
	/// </summary>
	private void dnoga()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.levayanoga) || obj.transform.IsChildOf(this.pravayanoga))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.levayanoga) && !obj.transform.IsChildOf(this.pravayanoga) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Same tagging as pruka, for the head bone.
	/// </summary>
	private void head()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
		{
			if (obj.transform.IsChildOf(this.golova))
			{
				obj.tag = "hit";
				this.Konech = obj.transform;
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (!obj.transform.IsChildOf(this.golova) && obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
			}
		}
	}
	/// <summary>
	/// Sets every "hit" object under this fighter back to "empty"; Konech becomes null only if at
	/// least one such object was found.
	/// </summary>
	private void nothing()
	{
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
		{
			if (obj.transform.IsChildOf(base.transform))
			{
				obj.tag = "empty";
				this.Konech = null;
			}
		}
	}
}
