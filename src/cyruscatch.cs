/*
 * Runs scripted two-fighter sequences for this object's Animator: two catch variants, a "star"
 * sequence with a portal, and a "win" sequence. Catch, star and win only set flags, and
 * FixedUpdate steps each sequence. While pr is set it keeps requesting the sequence's "catches"
 * values until a state tagged "catch" is reached. It then snaps the fighters into place, zeroes
 * camtime and sets pr2 and awake for the timed camera phase. The shared camtime timer and static
 * flags on cutscenes, CCamera, playersclam and salterfalls decide when effects fire and when each
 * sequence ends.
 */
using UnityEngine;

public class cyruscatch : MonoBehaviour {

		Animator anim;//компонент аниматор
	Animator animop;
	private Transform cam1;
	private Transform cam2;
	private Transform cam3;
	private Transform cam4;
	Transform player1;
	Transform player2;
	Transform stnd2;
	Transform centre;
	bool pr;
	bool pr2;	
	bool pr3;
	bool pr4;
	bool ef;
	bool ef2;
	bool ef3;
	bool prt;
	float camtime;
	Transform camm;
	int rnd;
	public AudioClip tok;
	bool starr;
	Transform cutplace;
	public GameObject portals;
	GameObject portal;
	public AudioClip beam;
	Transform razmer;
	bool winn;
	Transform portalplace2;
	bool awake;
	/// <summary>
	/// Scene objects are resolved once by name or path. If this Animator's object is named
	/// "player1", the opponent is player2 and the cut point is cut1; any other name takes player1
	/// as opponent and cut2. The camera points are children of this object's own rig, so each
	/// fighter frames shots from its own body.
	/// </summary>
	void Start () {
		camm=GameObject.FindGameObjectWithTag("MainCamera").transform;
		stnd2=GameObject.Find("stnd2").transform;
		player1=GameObject.Find("player1/Bip01").transform;
		player2=GameObject.Find("player2/Bip01").transform;
		centre=GameObject.Find("centre").transform;					
		anim=GetComponent<Animator>();
		// razmer is this rig's pelvis; the star sequence squashes it and its ending restores it to
		// scale 1.
		razmer = GameObject.Find(this.name+"/Bip01/Bip01 Pelvis").transform;
		if(anim.name=="player1"){
			animop=GameObject.Find("player2").GetComponent<Animator>();		
			cutplace=GameObject.Find("cut1").transform;		
		}else{
			animop=GameObject.Find("player1").GetComponent<Animator>();
			cutplace=GameObject.Find("cut2").transform;		
		}								
		cam1=GameObject.Find(anim.name+"/Bip01/cameras/camclose6").transform;
		cam2=GameObject.Find(anim.name+"/Bip01/cameras/camclose1").transform;
		cam3=GameObject.Find(anim.name+"/Bip01/cameras/camtop1").transform;
		cam4=GameObject.Find(anim.name+"/Bip01/cameras/cammiddle22").transform;
		portalplace2 = GameObject.Find (anim.name+"/Bip01/cameras/oppos2").transform;
	}

	void FixedUpdate () {		
		// With int bounds Random.Range excludes the maximum, so rnd is 1 or 2.
		rnd=Random.Range(1,3);
		// Inside FixedUpdate Time.deltaTime is the fixed step, so camtime counts seconds since its
		// last reset to 0. All thresholds below are measured from that reset.
		camtime+=Time.deltaTime;	
	if(pr3){				
		if(pr2){	
					// awake is raised on the same step pr2 starts, so the hard cut to cam1 happens
					// once. Later steps ease stnd2 toward cam2; at a 0.02 s step, rate 3 covers 6%
					// of the remaining distance per step.
					if(awake){
						stnd2.position=cam1.position;
						camm.position=cam1.position;
						camm.LookAt((player1.position+player2.position)/2);						
						awake=false;	
					}
				stnd2.LookAt((player1.position+player2.position)/2);
				stnd2.position =  Vector3.Lerp(stnd2.position,cam2.position, Time.deltaTime*3f);							
			}
			// Nothing else advances until the opponent's layer-0 state carries the "catch" tag.
			// Both fighters are then put on the centre point and the timed phase begins.
			if(pr){				
				anim.SetInteger("catches",28);
				animop.SetInteger("catches",29);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){												
					 anim.transform.position=centre.transform.position;
					 animop.transform.position=anim.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool("vzglyad",false);	
					awake=true;
				}			
			}else{	
				// The sequence ends as soon as this fighter leaves any "catch"-tagged state:
				// colliders come back and playersclam.clamp is set. "catches" is zeroed on every
				// step of this branch so the Animators are not asked to re-enter.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){																	
				pr2=false;
				pr3=false;
					camtime=0;
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;												
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle")){
					CCamera.Reset=true;
					animop.SetBool("vzglyad",true);
				}
				anim.SetInteger("catches",0);		
				animop.SetInteger("catches",0);		
			}
			// Hit checks wait 0.2 s after camtime was last reset.
			if(camtime>=0.2){
				// ef works as a latch with hysteresis. Within 0.3 m it fires one Effect.tok, a
				// camera "message" of 0.3 and an Upscale broadcast, then stays off until the
				// distance exceeds 0.5 m. Between 0.3 and 0.5 m nothing happens, and Downscale is
				// broadcast on every step beyond 0.5 m.
				if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftHand).position,animop.GetBoneTransform(HumanBodyBones.Hips).position)<=0.3f&&ef){						
					Effect.tok(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);		
					camm.SendMessage("message",0.3F);	
				ef=false;						
					base.BroadcastMessage ("Upscale");	
				}else if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.LeftHand).position,animop.GetBoneTransform(HumanBodyBones.Hips).position)>0.5f){
				ef=true;
					base.BroadcastMessage ("Downscale");
				}
				if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Hips).position)<=0.3f&&ef2){						
					Effect.tok(anim.GetBoneTransform(HumanBodyBones.RightHand).position);		
					camm.SendMessage("message",0.3F);
					ef2=false;		
					base.BroadcastMessage ("Upscale");
				}else if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Hips).position)>0.5f){
					ef2=true;
					base.BroadcastMessage ("Downscale");
				}
				// The head check uses a tighter 0.2 m trigger but the same 0.5 m re-arm distance.
				if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.2f&&ef3){						
					Effect.tok(anim.GetBoneTransform(HumanBodyBones.RightHand).position);		
					camm.SendMessage("message",0.3F);
					ef3=false;								
					base.BroadcastMessage ("Upscale");
				}else if(Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position,animop.GetBoneTransform(HumanBodyBones.Head).position)>0.5f){
					ef3=true;
					base.BroadcastMessage ("Downscale");			
				}
			}
	}
	// The second variant opens from cam3 and eases toward cam2 at rate 2.
	if(pr4){			
		if(pr2){		
				if(awake){
						stnd2.position=cam3.position;
						camm.position=cam3.position;
						camm.LookAt((player1.position+player2.position)/2);
						awake=false;								
				}

			stnd2.LookAt((player1.position+player2.position)/2);
			stnd2.position =  Vector3.Lerp(stnd2.position,cam2.position, Time.deltaTime*2f);	
				// Between 2 and 4 s the Upscale, the 0.1 camera message and PlayOneShot(tok)
				// repeat on every fixed step of the window.
				if(camtime>=2f&&camtime<4f){
					base.BroadcastMessage ("Upscale");	
					camm.SendMessage("message",0.1F);
					audio.PlayOneShot(tok);	
				}
				// From 4 s, Downscale and audio.Stop repeat on every step until the sequence ends.
				if(camtime>=4f){
					base.BroadcastMessage ("Downscale");
					audio.Stop();
				}	
			}
			if(pr){				
				anim.SetInteger("catches",40);
				animop.SetInteger("catches",41);
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){												
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool("vzglyad",false);	
					awake=true;
				}			
			}else{	
				// In this variant vzglyad is restored as soon as the catch ends, not on reaching
				// Base.Idle.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){																	
				pr2=false;
				pr4=false;
					camtime=0;
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
					animop.SetBool("vzglyad",true);
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle")){
					CCamera.Reset=true;
				}
				anim.SetInteger("catches",0);
				animop.SetInteger("catches",0);
			}		
		}
		// Only this fighter animates here; once its "catch" state starts it is placed at cutplace
		// and faces cutplace.forward.
		if(starr){			
			if(pr2){	
					// prt makes the portal spawn once, 1 unit above cutplace and facing
					// -cutplace.right; the forward assignment replaces the rotation passed to
					// Instantiate. The portal starts almost flat on x and z, and razmer is
					// squashed.
					if(prt){
							portal = (GameObject)Instantiate(portals,cutplace.position,Quaternion.Euler(-cutplace.right));
						portal.transform.position = new Vector3(portal.transform.position.x,portal.transform.position.y+1,portal.transform.position.z);
						portal.transform.forward = -cutplace.right;
						prt=false;
						portal.transform.localScale=new Vector3(0.0001f,1,0.0001f);
						razmer.transform.localScale=new Vector3(1,0.000001f,0.0001f);
					}
					if(awake){
						stnd2.position=cam3.position;
						camm.position=cam3.position;
						camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
						awake=false;
						// This fighter's renderers are switched on at the cut.
						foreach (Renderer search in anim.GetComponentsInChildren<Renderer>()) {
							search.renderer.enabled=true;	
						}
					}
				// The 0.02 s window equals one step at the default 0.02 s fixed timestep, so beam
				// plays about once.
				if(camtime>1f&&camtime<1.02){
					audio.PlayOneShot(beam);
				}
				// From 1 to 3 s, "Visible" is sent on every step and the portal scale eases toward
				// 1.
				if(camtime>1f&&camtime<3f){					
					this.SendMessage("Visible");		
					portal.transform.localScale=Vector3.Lerp(portal.transform.localScale,new Vector3(1,1,1), Time.deltaTime*2);
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);

				if(camtime<=7f){			
					stnd2.position =  Vector3.Lerp(stnd2.position,cam4.position, Time.deltaTime*0.5f);				
				}
			}
			if(pr){						
				anim.SetInteger("catches",48);		
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){														
					anim.transform.position=cutplace.position;				
					anim.transform.forward=cutplace.forward;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool("vzglyad",false);
					awake=true;
				}
			}else{		
				// At 8 s the star phase ends, cutscenes.poryadok goes up by one, and the portal is
				// destroyed.
				if(camtime>=8f){
					pr2=false;			
					starr=false;
					camtime=0;	
					cutscenes.poryadok++;							
					Destroy(portal);
					ef=true;
				}
				anim.SetInteger("catches",0);
			}			
			// This check runs on every step while starr is set, pr phase included. Once
			// cutscenes.poryadok reaches 2 for player1, or 3 for the other fighter, the sequence
			// stops, razmer is restored and the portal is destroyed.
			if(this.name=="player1"){
				if(cutscenes.poryadok>=2){		
					anim.SetInteger("catches",0);
					pr2=false;			
					salterfalls.ruki=true;
					starr=false;
					camtime=0;	
					razmer.transform.localScale=new Vector3(1,1,1);
					Destroy(portal);
				}
			}else{
				if(cutscenes.poryadok>=3){		
					anim.SetInteger("catches",0);
					pr2=false;			
					salterfalls.ruki=true;
					starr=false;
					camtime=0;
					razmer.transform.localScale=new Vector3(1,1,1);
					Destroy(portal);
				}
			}
		}
		if(winn){			
			if(pr2){	
				if(prt){
					// The portal takes portalplace2's x and z and cutplace's height plus 1.
					portal = (GameObject)Instantiate(portals,cutplace.position,Quaternion.Euler(-cutplace.forward));
					portal.transform.position = new Vector3(portalplace2.position.x,portal.transform.position.y+1,portalplace2.position.z);
					portal.transform.forward = -cutplace.right;
					prt=false;
					portal.transform.localScale=new Vector3(0.0001f,1,0.0001f);
				}
					if(awake){
						animop.SetBool("vzglyad",false);
						CCamera.Enabled=false;
						stnd2.position=cam2.position;
						camm.position=cam2.position;
						camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
						awake=false;
					}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);	
				if(camtime>1.5){
					anim.SetBool("vzglyad",false);
					portal.transform.localScale=Vector3.Lerp(portal.transform.localScale,new Vector3(1,1,1), Time.deltaTime*2);
				}
				// This fires on exactly one step, the first one past 1.5 s. With steps at 1.48,
				// 1.50 and 1.52, only 1.52 satisfies camtime > 1.5 while 1.52 − 0.02 ≤ 1.5.
				if(camtime>1.5&&camtime-Time.deltaTime<=1.5){
					audio.PlayOneShot(beam);
				}
				if(camtime>3.5){						
					this.SendMessage("Invisible");	
				}
				// At 4 s the camera phase stops and this object is moved to the world origin.
				if(camtime>4){
					pr2=false;

					this.transform.position=new Vector3(0,0,0);
					}
			}
			// Both fighters go to the centre point, but the wait is on this fighter's "catch" tag,
			// not the opponent's.
			if(pr){	

				anim.SetInteger("catches",64);
				animop.SetInteger("catches",100);
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){														
					anim.transform.position=centre.transform.position;
					animop.transform.position=centre.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					awake=true;
				}
			}else{
				// At 9 s winn is cleared and Time.timeScale drops to 0.001, which nearly freezes
				// game time.
				if(camtime>=9f){
					animop.SetBool("vzglyad",true);
					starr=false;
					anim.SetBool("vzglyad",true);
					winn=false;
					camtime=0;
					Time.timeScale=0.001f;								
				}
				anim.SetInteger("catches",0);		
				animop.SetInteger("catches",0);		
			}		
		}
	}
	/// <summary>
	/// cutscenes.rnd picks the variant. Only the first variant arms the three hit latches, and
	/// neither branch clears flags left by another sequence.
	/// </summary>
	void Catch(){		
		if(cutscenes.rnd==1){
			pr3=true;
			ef=true;
			ef2=true;
			ef3=true;
		}else{
			pr4=true;
		}
		pr=true;
	}
	/// <summary>
	/// prt lets the star sequence spawn its portal once.
	/// </summary>
	void star(){
		starr=true;
		pr=true;
		prt=true;
	}
	void win(){
		winn=true;
		pr=true;
		prt=true;
	}
}
