/*
 * Plays the scripted grab, finisher and win sequences that follow a grab or a message. Catch, star
 * and win each raise a sequence flag together with pr. While pr is set, FixedUpdate keeps sending
 * the sequence's catches codes each step until the watched Animator enters a catch-tagged state.
 * It then snaps the fighters into place, sets pr2 and awake and restarts camtime. With pr2 set,
 * the camera jumps to an anchor once, then stnd2 follows the fighters. Leaving the catch state
 * ends the sequence, and blood effects fire once per bone contact.
 */
using UnityEngine;

public class brcatch : MonoBehaviour {
	Animator anim;
	Animator animop;
	/// <summary>
	/// stnd2 is the moving camera target, centre the grab spot, and player1/player2 the Bip01 bones
	/// whose midpoint the camera faces.
	/// </summary>
	Transform cam1, cam2, cam3, cam4, cam5, player1, player2, stnd2, centre;
	bool pr, pr2, pr3, pr4, ef, ef2;
	float camtime;
	Transform camm;
	int rnd;
	bool starr;
	Transform cutplace;
	Transform cutplace2;
	bool winn;

	bool awake;
	// Use this for initialization
	void Start () {
		camm = GameObject.FindGameObjectWithTag("MainCamera").transform;

		stnd2 = GameObject.Find("stnd2").transform;
		player1 = GameObject.Find("player1/Bip01").transform;
		player2 = GameObject.Find("player2/Bip01").transform;
		centre = GameObject.Find("centre").transform;
		anim = GetComponent<Animator>();
		// Each fighter takes its own cut place and the other's; player1 gets cut1/cut2 and player2
		// the reverse.
		if(anim.name=="player1")
		{
			animop = GameObject.Find("player2").GetComponent<Animator>();
			cutplace = GameObject.Find("cut1").transform;
			cutplace2=GameObject.Find("cut2").transform;
		}
		else
		{
			animop = GameObject.Find("player1").GetComponent<Animator>();
			cutplace = GameObject.Find("cut2").transform;
			cutplace2=GameObject.Find("cut1").transform;
		}
		// Camera anchors are looked up under this fighter's own Bip01/cameras, so each fighter's
		// sequences frame from its own side.
		cam1 = GameObject.Find(anim.name+"/Bip01/cameras/camclose6").transform;
		cam2 = GameObject.Find(anim.name+"/Bip01/cameras/camclose1").transform;
		cam3 = GameObject.Find(anim.name+"/Bip01/cameras/camtop1").transform;
		cam4 = GameObject.Find(anim.name+"/Bip01/cameras/camclose22").transform;
		cam5 = GameObject.Find(anim.name+"/Bip01/cameras/camdown33").transform;
	}
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so camtime advances by that
	/// amount on each call.
	/// </summary>
	void FixedUpdate()
	{
		rnd = Random.Range(1,3);
		camtime += Time.deltaTime;
		if(pr3)
		{
				if(pr2)
				{
					// awake is true for one step after the snap: the camera jumps to the anchor
					// and aims at the midpoint, then stnd2 keeps easing toward the next anchor.
					if(awake)
					{
						stnd2.position = cam1.position;
						camm.position = cam1.position;
						camm.LookAt((player1.position+player2.position)/2);
						awake = false;
					}
					stnd2.LookAt((player1.position+player2.position)/2);
					stnd2.position = Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime*3);
				}

			// The 4/5 codes are resent every step until the opponent reaches a catch-tagged state;
			// then both fighters snap to centre.
			if(pr)
			{
				anim.SetInteger("catches", 4);
				animop.SetInteger("catches", 5);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool("vzglyad", false);
					awake = true;

				}

			}
			else
			{
				// Once this fighter leaves the catch state, the colliders and clamp turned off by
				// Ralph are restored and the sequence ends.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
					pr3 = false;
					anim.collider.enabled =true;
					animop.collider.enabled =true;
					playersclam.clamp = true;
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("catches.roll"))
				{

					CCamera.Reset = true;
					
					animop.SetBool("vzglyad", true);
				}
				
				
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}

			// ef re-arms only after the foot moves more than 0.2 from the head, so one contact
			// yields one blood effect and one camera message.
			if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftFoot).position, animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.2f && ef)
			{
				Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);
				camm.SendMessage("message", 0.3f);
				ef = false;
			}
			else if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftFoot).position, animop.GetBoneTransform(HumanBodyBones.Head).position)>0.2f)
			{
				ef = true;
			}
			if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position, animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.2f && ef2)
			{
				Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);
				camm.SendMessage("message", 0.3f);
				ef2 = false;
			}
			else if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position, animop.GetBoneTransform(HumanBodyBones.Head).position)>0.2f)
			{
				ef2 = true;
			}

		}
		if(pr4)
		{
				if(pr2)
				{
					if(awake)
					{
						stnd2.position = cam3.position;
						camm.position = cam3.position;
						camm.LookAt((player1.position+player2.position)/2);
						awake = false;
					}
					stnd2.LookAt((player1.position+player2.position)/2);
					stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime*2);
				}
			if(pr)
			{
				anim.SetInteger("catches", 16);
				animop.SetInteger("catches", 17);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool("vzglyad", false);
					awake = true;
					
				}
				
			}
			else
			{



				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
					pr4 = false;
					anim.collider.enabled =true;
					animop.collider.enabled =true;
					playersclam.clamp = true;
					animop.SetBool("vzglyad", true);
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("catches.roll"))
				{
					
					CCamera.Reset = true;

				}

				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
				
				
			// In this sequence the hand checks wait until 0.5 s after the snap.
			if(camtime>0.5f)
			{
				if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.3f && ef)
					{
						Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);
						camm.SendMessage("message", 0.3f);
						ef = false;
					}
					else if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)>0.3f)
					{
						ef = true;
					}
					if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.3f && ef2)
					{
						Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);
						camm.SendMessage("message", 0.3f);
						ef2 = false;
					}
					else if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)>0.3f)
					{
						ef2 = true;
					}
			}
		

		}
		if(starr)
		{
				if(pr2)
				{
				if(awake)
				{
				stnd2.position = cam5.position;
						camm.position = cam5.position;
						camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
						awake = false;
					// All child renderers of this fighter are turned on when the finisher camera
					// starts.
					foreach(Renderer hui in anim.GetComponentsInChildren<Renderer>())
					{
					hui.renderer.enabled = true;
					}
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					if(camtime<=2)
					{
					stnd2.position = Vector3.Lerp(stnd2.position, cam3.position, Time.deltaTime*1);
					}
				}
			if(pr)
			{
				anim.SetInteger("catches", 45);
				CCamera.Enabled = true;
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position = cutplace.position;
					anim.transform.forward = cutplace.forward;
					animop.transform.position = cutplace2.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool("vzglyad", false);
					awake = true;
					
				}
				
			}
			else
			{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
				}

				// Six seconds after the snap the finisher counts one step in poryadok and hands
				// the camera back; player1 jumps into DIE at 60% of its length.
				if(camtime>=6)
				{
					cutscenes.poryadok++;
				starr = false;
					CCamera.Enabled = false;
					if(name=="player1")
					{
					anim.Play("pack.DIE", 0,0.6f);
					}
				}
				

				anim.SetInteger("catches", 0);
			}
			if(name=="player1")
			{
				// player1 ends at poryadok 2 and the other fighter at 3; the component then
				// destroys itself, so none of these sequences runs on it again.
				if(cutscenes.poryadok>=2)
				{
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					CCamera.Enabled = false;
					
					anim.SetBool("blok", true);
					Destroy (GetComponent<brcatch>()); 
				}
			}
			else
			{
				if(cutscenes.poryadok>=3)
				{
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					CCamera.Enabled = false;
					Destroy (GetComponent<brcatch>());
				}
			}

		}
		if(winn)
		{
			if(pr2)
			{
				if(awake)
				{
				animop.SetBool("vzglyad", false);
					stnd2.position = cam2.position;
					camm.position = cam2.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					salterfalls.ruki = false;
					anim.SetInteger("ruka", 0);
					anim.SetInteger("ruka2", 0);
					awake = false;
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				if(camtime>1.5f&&camtime<5)
				{
					stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime*1);
					// The second assignment replaces the first, so the rigidbody ends up with
					// rotation frozen and position free.
					anim.rigidbody.constraints = RigidbodyConstraints.None;
					anim.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				}
				if(camtime>5)
				{
				stnd2.position = Vector3.Lerp(stnd2.position, cam3.position, Time.deltaTime*2);
				}
			}
			if(pr)
			{
				anim.SetInteger("catches", 61);
				animop.SetInteger("catches", 100);
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					anim.transform.position = centre.position;
					animop.transform.position = centre.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					awake = true;
					
				}
				
			}
			else
			{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
				}

				// Thirteen seconds after the snap, timeScale drops to 0.001, which nearly stops
				// game time, and the win sequence ends.
				if(camtime>=13)
				{
					animop.SetBool("vzglyad", true);
					starr = false;
					CCamera.Reset = true;
					CCamera.Enabled = true;
					anim.SetBool("vzglyad", true);
					winn = false;
					Time.timeScale = 0.001f;
				}




				anim.SetInteger("catches", 0);
			}
			
		}
		
		
	}
	/// <summary>
	/// Chooses between the two grab sequences with cutscenes.rnd: 1 selects the 4/5 sequence, any
	/// other value the 16/17 one.
	/// </summary>
	void Catch()
	{
		if(cutscenes.rnd==1)
		{
			pr3 = true;
		}
		else
		{
			pr4 = true;
		}
		pr = true;
	}
	void star()
	{
		starr = true;
		pr = true;
	}
	/// <summary>
	/// Arming ef and ef2 here lets the first contact in this sequence register at once.
	/// </summary>
	void win()
	{
		winn = true;
		pr = true;
		ef=true;
		ef2=true;
	}
}
