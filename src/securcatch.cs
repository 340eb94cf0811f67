/*
 * Plays scripted two-fighter sequences in which this fighter acts on an opponent, and drives the
 * main camera through them. Catch, star and win only pick a sequence by setting a mode flag plus
 * pr; FixedUpdate does all the work. Each sequence first pushes Animator "catches" values until a
 * state tagged "catch" is reached. It then snaps the characters into place, restarts camtime and
 * sets awake so the camera is placed once. Later steps move stnd2 among camera points under this
 * fighter's Bip01 until the animation leaves the catch state or a camtime limit passes.
 */
using UnityEngine;

public class securcatch : MonoBehaviour {
	private Animator anim;
	private Animator animop;
	private Transform cam1;
	private Transform cam2;
	private Transform cam3;
	private Transform cam4;
	private Transform cam5;
	private Transform cam6;
	private Transform player1;
	private Transform player2;
	private Transform stnd2;
	private Transform centre;
	/// <summary>
	/// pr marks the waiting phase before the catch state starts and pr2 the camera phase after it;
	/// pr3, pr4, starr and winn select which sequence runs.
	/// </summary>
	private bool pr;
	private bool pr2;
	private bool pr3;
	private bool pr4;
	/// <summary>
	/// Arms the one-shot blood effect; each hit clears it.
	/// </summary>
	private bool ef;
	/// <summary>
	/// Seconds since the current sequence reached its catch state; the 3, 3.15, 6, 5 and 13 limits
	/// below count from that reset.
	/// </summary>
	private float camtime;
	private Transform camm;
	private int rnd;
	private bool starr;
	private Transform cutplace;
	private bool winn;
	/// <summary>
	/// One-shot flag so the camera is snapped to its start point only on the first step after the
	/// catch begins.
	/// </summary>
	private bool awake;
	// Use this for initialization
	void Start () {
	// Find returns null for a missing name or tag, so any absent object makes Start throw here.
	camm=GameObject.FindGameObjectWithTag ("MainCamera").transform;
	stnd2=GameObject.Find ("stnd2").transform;
	player1=GameObject.Find ("player1/Bip01").transform;
	player2=GameObject.Find ("player2/Bip01").transform;
	centre=GameObject.Find ("centre").transform;
	anim=GetComponent<Animator>();
		// The fighter named "player1" takes player2 as opponent and cut1 as its mark; any other
		// name takes player1 and cut2.
		if(anim.name=="player1")
		{
			animop=GameObject.Find("player2").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut1").transform;
		}
		else
		{
			animop=GameObject.Find("player1").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut2").transform;
		}
	// Paths use this fighter's own name, so every camera point belongs to this fighter's rig.
	cam1=GameObject.Find (anim.name+"/Bip01/cameras/camclose6").transform;
	cam2=GameObject.Find (anim.name+"/Bip01/cameras/camclose1").transform;
	cam3=GameObject.Find (anim.name+"/Bip01/cameras/camtop3").transform;
	cam4=GameObject.Find (anim.name+"/Bip01/cameras/camtop4").transform;
	cam5=GameObject.Find (anim.name+"/Bip01/cameras/cammiddle4").transform;
	cam6=GameObject.Find (anim.name+"/Bip01/cameras/camtop233").transform;
	}
	void FixedUpdate () {
	rnd=Random.Range (1,3);
	// Inside FixedUpdate, Time.deltaTime gives the fixed step, so camtime advances one step per
	// call.
	camtime+=Time.deltaTime;
		if(pr3==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					stnd2.position=cam3.position;
					camm.position=cam3.position;
					camm.LookAt((player1.position+player2.position)/2);
					awake=false;
				}
				stnd2.LookAt((player1.position+player2.position)/2);
				// With a 0.02 s step, stnd2 covers 6% of the remaining distance to cam4 each call,
				// easing in without quite arriving.
				stnd2.position=Vector3.Lerp (stnd2.position,cam4.position,Time.deltaTime*3);
			}
			if(pr==true)
			{
				anim.SetInteger ("catches",8);
				animop.SetInteger ("catches",9);
				// The phase changes when the opponent enters the catch state; the opponent is then
				// placed on the attacker's new centre position.
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool ("vzglyad",false);
					awake=true;
				}
			}
			else
			{
				// Once this fighter leaves the catch state, the sequence ends and colliders and
				// playersclam.clamp are turned back on.
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")==false)
				{
					pr2=false;
					pr3=false;
						anim.collider.enabled=true;
						animop.collider.enabled=true;
						playersclam.clamp=true;
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("catches.RUUn"))
				{
					CCamera.Reset=true;
					animop.SetBool ("vzglyad",true);
				}
				anim.SetInteger ("catches",0);
				animop.SetInteger ("catches",0);
			}
			// The effect fires at most once per Catch, when this fighter's right hand comes within
			// 0.3 units of the opponent's head during its catch state.
			if(Vector3.Distance (anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Head).position)<0.3f&&ef==true)
			{
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					Effect.blood(animop.GetBoneTransform(HumanBodyBones.Head).position);
					ef=false;
					camm.SendMessage ("message",0.3f);
				}
			}
		}
		// Same flow as above, with values 32/33, a slower ease toward cam2 and a 0.2-unit hit
		// distance.
		if(pr4==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					stnd2.position=cam3.position;
					camm.position=cam3.position;
					camm.LookAt((player1.position+player2.position)/2);
					awake=false;
				}
				stnd2.LookAt((player1.position+player2.position)/2);
				stnd2.position=Vector3.Lerp (stnd2.position,cam2.position,Time.deltaTime*2);
			}
			if(pr==true)
			{
				anim.SetInteger ("catches",32);
				animop.SetInteger ("catches",33);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool ("vzglyad",false);
					awake=true;
				}
			}
			else
			{
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")==false)
				{
					pr2=false;
					pr4=false;
						anim.collider.enabled=true;
						animop.collider.enabled=true;
						playersclam.clamp=true;
						animop.SetBool ("vzglyad",true);
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("catches.walkback"))
				{
					CCamera.Reset=true;
				}
				anim.SetInteger ("catches",0);
				animop.SetInteger ("catches",0);
			}
			if(Vector3.Distance (anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Head).position)<0.2f&&ef==true)
			{
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					Effect.blood(animop.GetBoneTransform(HumanBodyBones.Head).position);
					ef=false;
					camm.SendMessage ("message",0.3f);
				}
			}
		}
		// Only this fighter's animator is driven; the fighter is placed and turned to match
		// cutplace.
		if(starr==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					stnd2.position=cam5.position;
						camm.position=cam5.position;
						camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake=false;
						foreach (Renderer sender in anim.GetComponentsInChildren<Renderer>())
						{
							sender.renderer.enabled=true;
						}
				}
				if(camtime<3)
				{
					// Translate defaults to local space, so for 3 s the camera rises slowly along
					// its own up axis while facing the opponent.
					stnd2.transform.Translate (Vector3.up*Time.deltaTime*0.2f);
					stnd2.LookAt(animop.transform.position);
					CCamera.Enabled=false;
				}
				if(camtime>3 && camtime<3.15)
				{
					// Re-snapped to cam6 on every step in this window, so the 1.5-unit lift is not
					// added twice.
					stnd2.position=cam6.position;
					camm.position=cam6.position;
					stnd2.LookAt (anim.GetBoneTransform(HumanBodyBones.Hips).position);
					stnd2.position=new Vector3(stnd2.position.x,stnd2.position.y+1.5f,stnd2.position.z);
					camm.position=new Vector3(camm.position.x,camm.position.y+1.5f,camm.position.z);
				}
				if(camtime>3 && camtime<6)
				{
					// From 3 to 6 s the camera sinks about one unit per second toward the hips.
					stnd2.transform.Translate (Vector3.down*Time.deltaTime);
					stnd2.LookAt (anim.GetBoneTransform(HumanBodyBones.Hips).position);
				}
			}
			if(pr==true)
			{
				anim.SetInteger ("catches",52);
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position=cutplace.position;
					anim.transform.forward=cutplace.forward;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool ("vzglyad",false);
					awake=true;
				}
			}
			else
			{
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")==false)
				{
					pr2=false;
				}
				// After 6 s the sequence ends and the shared cutscenes.poryadok counter moves on.
				if(camtime>=6)
				{
					starr=false;
					cutscenes.poryadok++;
				}
				anim.SetInteger ("catches",0);
			}
			// player1 removes this component once the counter reaches 2, the other fighter at 3.
			if(name=="player1")
			{
				if(cutscenes.poryadok>=2)
				{
					anim.SetInteger ("catches",0);
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy(GetComponent<securcatch>());
				}
			}
			else
			{
				if(cutscenes.poryadok>=3)
				{
					anim.SetInteger ("catches",0);
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy(GetComponent<securcatch>());
				}
			}
		}
		if(winn==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					animop.SetBool ("vzglyad",false);
					CCamera.Enabled=false;
					stnd2.position=cam2.position;
					camm.position=cam2.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
						salterfalls.ruki=false;
						anim.SetInteger ("ruka",0);
						anim.SetInteger ("ruka2",0);
					animop.GetComponent<salterfalls>().Dihanie=false;
					awake=false;
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					if(camtime>5)
					{
						anim.SetBool ("vzglyad",false);
					}
			}
			if(pr==true)
			{
				// While waiting, both opponent colliders stay disabled and clamping is off every
				// step until this fighter enters its catch state.
				anim.SetInteger ("catches",65);
				animop.SetInteger ("catches",66);
				GameObject.Find (animop.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
						animop.collider.enabled=false;
						playersclam.clamp=false;
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position=centre.position;
					animop.transform.position=centre.position;
					pr=false;
					pr2=true;
					camtime=0;
					awake=true;
				}
			}
			else
			{
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")==false)
				{
					pr2=false;
				}
				// The win shot ends 13 s after the catch began.
				if(camtime>=13)
				{
					starr=false;
					anim.SetBool ("vzglyad",true);
					winn=false;
				}
				anim.SetInteger ("catches",0);
				animop.SetInteger ("catches",0);
			}
		}
	}
	void Catch()
	{
		// cutscenes.rnd equal to 1 picks the pr3 sequence and arms the blood effect; any other
		// value picks pr4.
		if(cutscenes.rnd==1)
		{
			pr3=true;
			ef=true;
		}
		else
		{
			pr4=true;
		}
		pr=true;
	}
	void star()
	{
		starr=true;
		pr=true;
	}
	void win()
	{
		winn=true;
		pr=true;
	}
}
