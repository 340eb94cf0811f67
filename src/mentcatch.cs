/*
 * Runs scripted two-character catch sequences on a Unity character. Catch, star and win are the
 * only places that arm a mode (pr3, pr4, starr or winn), and each also sets pr so that FixedUpdate
 * pushes "catches" integers to this Animator and to the opponent's. When the watched Animator
 * reaches a state tagged "catch", the characters are snapped into place, pr is cleared, and pr2
 * with awake starts a camera phase. That phase jumps stnd2 and the main camera to one rig point,
 * then either holds them there or eases stnd2 toward another point. When the catch state ends or a
 * timer runs out, the mode clears and the static flags on CCamera, playersclam and salterfalls are
 * restored.
 */
using UnityEngine;

public class mentcatch: MonoBehaviour {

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
	private bool pr;
	private bool pr2;
	private bool pr3=false;
	private bool pr4=false;
	private bool ef=false;
	private bool ef2=false;
	private float camtime;
	private Transform camm;
	private int rnd;
	private bool starr=false;
	private Transform cutplace;
	private bool winn=false;
	public AudioClip naruch;
	public AudioClip rad1;
	public AudioClip rad2;
	private bool awake=false;
	// Use this for initialization
	void Start () 
	{
		camm=GameObject.FindGameObjectWithTag("MainCamera").transform;
		stnd2=GameObject.Find ("stnd2").transform;
		player1=GameObject.Find("player1/Bip01").transform;
		player2=GameObject.Find("player2/Bip01").transform;
		centre=GameObject.Find("centre").transform;
		anim= GetComponent<Animator>();
		// The GameObject name decides the pairing: "player1" gets player2 as opponent and cut1 as
		// cut marker, and any other name gets player1 and cut2.
		if(anim.name=="player1")
		{
			animop= GameObject.Find("player2").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut1").transform;
		}
		else 
		{
			animop= GameObject.Find("player1").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut2").transform;
		}
		// Camera points are found by path under this character's own Bip01. cam3 and cam4 both
		// resolve to camtop1.
		cam1 = GameObject.Find (anim.name+"/Bip01/cameras/camclose6").transform;
		cam2 = GameObject.Find (anim.name+"/Bip01/cameras/camclose1").transform;
		cam3 = GameObject.Find (anim.name+"/Bip01/cameras/camtop1").transform;
		cam4 = GameObject.Find (anim.name+"/Bip01/cameras/camtop1").transform;
		cam5 = GameObject.Find (anim.name+"/Bip01/cameras/camclose22").transform;
		cam6 = GameObject.Find (anim.name+"/Bip01/cameras/cammiddle22").transform;
	}
	void FixedUpdate()
	{
		// Random.Range on ints excludes the maximum, so rnd is 1 or 2 on each step.
		rnd=Random.Range (1,3);
		// camtime grows every fixed step and is zeroed when a catch begins, so the later
		// thresholds count seconds from that moment.
		camtime+=Time.deltaTime;
		if(pr3==true)
		{
			if(pr2==true)
			{
				// awake is true only on the step after the catch starts, so the jump to cam1
				// happens once. After that, stnd2 closes deltaTime*3 of the remaining gap to cam4
				// on each step, which is 6% with 0.02 s steps.
				if(awake==true)
				{
					stnd2.position=cam1.position;
					camm.position=cam1.position;
					camm.LookAt((player1.position+player2.position)/2);
					awake=false;
				}
				stnd2.LookAt((player1.position+player2.position)/2);
				stnd2.position=Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime*3f);
			}
			if(pr==true)
			{
				anim.SetInteger("catches", 6);
				animop.SetInteger("catches", 7);
				// Until the opponent enters a catch-tagged state, the values 6 and 7 are written
				// again on every step.
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					transform.position=centre.transform.position;
					animop.transform.position=transform.position;
					pr=false;
					pr2=true;
					camtime=0f;
					animop.SetBool("vzglyad", false);
					awake=true;
				}
			}
			else
			{
				// Once pr is false, the mode ends when this Animator leaves catch-tagged states.
				// catches is written back to 0 on every step of this phase.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2=false;
					pr3=false;
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle"))
				{
					CCamera.Reset=true;
					animop.SetBool("vzglyad", true);
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
		// Same flow as pr3, but with catches 10 and 11 and a camera that starts at cam3 and eases
		// toward cam2 at rate 2. Here the opponent's vzglyad comes back when the catch ends, not
		// at Base.Idle.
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
				stnd2.position=Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime*2f);
			}
			if(pr==true)
			{
				anim.SetInteger("catches", 10);
				animop.SetInteger("catches", 11);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					transform.position=centre.transform.position;
					animop.transform.position=transform.position;
					pr=false;
					pr2=true;
					camtime=0f;
					animop.SetBool("vzglyad", false);
					awake=true;
				}
			}
			else
			{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2=false;
					pr4=false;
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
					animop.SetBool("vzglyad", true);
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle"))
				{
					CCamera.Reset=true;
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
		// Unlike the other catch modes, win waits for this Animator's catch tag. camtime gates the
		// steps: after 1.5 s vzglyad turns off, after 2 s naruch plays, after 7 s the camera is
		// re-enabled, and after 8 s rad1 and rad2 play. ef and ef2 make each sound play once.
		if(winn==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					animop.SetBool("vzglyad", false);
					CCamera.Enabled=false;
					stnd2.position=cam5.position;
					camm.position=cam5.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake=false;
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				if(camtime>1.5)
				{
					anim.SetBool("vzglyad", false);
				}
				if(camtime>7f)
				{
					CCamera.Reset=true;
					CCamera.Enabled=true;
				}
				if(camtime>8f && ef2==true)
				{
					audio.PlayOneShot(rad1);
					audio.PlayOneShot(rad2);
					ef2=false;
				}
				if(camtime>2f && ef==true)
				{
					audio.PlayOneShot(naruch);
					ef=false;
				}
			}
			if(pr==true)
			{
				anim.SetInteger("catches", 59);
				animop.SetInteger("catches", 60);
				// The opponent's Spine3 bone collider is looked up by full path and disabled on
				// every step while pr is true.
				GameObject.Find(animop.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					transform.position=centre.position;
					animop.transform.position=transform.position;
					animop.transform.forward=transform.forward;
					animop.collider.enabled=false;
					playersclam.clamp=false;
					salterfalls.ruki=false;
					anim.SetInteger("ruka", 0);
					anim.SetInteger("ruka2", 0);
					animop.SetBool("vzglyad", false);
					pr=false;
					pr2=true;
					camtime=0f;
					awake=true;
				}
			}
			else
			{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2=false;
				}
				// Clearing winn at 10 s makes this exit, and its rad1 sound, happen once.
				if(camtime>=10f)
				{
					starr=false;
					CCamera.Reset=true;
					CCamera.Enabled=true;
					anim.SetBool("vzglyad", true);
					winn=false;
					audio.PlayOneShot(rad1);
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
		// In star mode only this character animates. It snaps to cutplace's position and facing,
		// all child renderers are re-enabled, and stnd2 eases toward cam6 at rate 1.
		if(starr==true)
		{
			if(pr2==true)
			{
				if(awake==true)
				{
					stnd2.position=cam1.position;
					camm.position=cam1.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake=false;
					foreach(Renderer aa in anim.GetComponentsInChildren<Renderer>()) aa.renderer.enabled=true;
					salterfalls.ruki=false;
					anim.SetInteger("ruka", 0);
					anim.SetInteger("ruka2", 0);
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				stnd2.position=Vector3.Lerp(stnd2.position, cam6.position, Time.deltaTime*1f);
			}
			if(pr==true)
			{
				anim.SetInteger("catches", 53);
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					transform.position=cutplace.position;
					transform.forward=cutplace.forward;
					pr=false;
					pr2=true;
					camtime=0f;
					animop.SetBool("vzglyad", false);
					awake=true;
				}
			}
			else
			{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2=false;
				}
				// After 6 s the mode ends and bumps the shared counter cutscenes.poryadok.
				if(camtime>=6f)
				{
					starr=false;
					cutscenes.poryadok++;
				}
				anim.SetInteger("catches", 0);
			}
			// player1 removes its mentcatch once poryadok reaches 2, and the other character once
			// it reaches 3. Destroy stops any further FixedUpdate calls on this component.
			if(name=="player1")
			{
				if(cutscenes.poryadok>=2)
				{
					anim.SetInteger("catches", 0);
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy(GetComponent<mentcatch>());
				}
			}
			else 
			if(cutscenes.poryadok>=3)
			{
				anim.SetInteger("catches", 0);
				pr2=false;
				salterfalls.ruki=true;
				starr=false;
				Destroy(GetComponent<mentcatch>());
			}
		}
	}
	void Catch()
	{
		// cutscenes.rnd of 1 selects pr3 (catches 6/7). Any other value selects pr4 (catches
		// 10/11).
		if(cutscenes.rnd==1)
		{
			pr3=true;
		}
		else pr4=true;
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
		// ef and ef2 arm the one-shot sounds of the win camera phase.
		ef=true;
		ef2=true;
	}
}
