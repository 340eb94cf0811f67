/*
 * Runs scripted grab and finisher scenes between the two fighters, started by Catch, star and win,
 * which each set a scene flag plus pr. A scene first writes a catches value until the fighter
 * named in its test enters a state tagged catch, then snaps positions, zeroes camtime and sets pr2
 * and awake. The following fixed steps move the stnd2 and main camera transforms by camtime, until
 * a time or animator test clears the flag and re-enables colliders. pr, pr2, awake and camtime are
 * shared by all four scenes, and ef by star and win.
 */
using UnityEngine;

public class undercatch : MonoBehaviour {

	Animator anim;
	Animator animop;
	
	Transform cam1;
	Transform cam2;
	Transform cam3;
	Transform cam4;
	Transform cam5;
	Transform cam6;
	Transform cam7;
	
	Transform player1;
	Transform player2;
	
	Transform stnd2;
	Transform centre;
	
	bool pr=false;
	bool pr2=false;
	
	bool pr3=false;
	bool pr4=false;
	
	float camtime=0;
	
	Transform camm;
	
	int rnd;
	
	bool starr=false;
	
	Transform cutplace;
	
	public GameObject graves;
	GameObject grave;
	bool ef=true;
	
	public AudioClip horror;
	
	bool winn=false;
	
	public AudioClip scream;
	public AudioClip choke;
	
	bool ef2=true;
	
	bool awake;

	// Use this for initialization
	void Start () {
	
		camm=GameObject.FindGameObjectWithTag ("MainCamera").transform;
		
		stnd2=GameObject.Find("stnd2").transform;
		
		player1=GameObject.Find("player1/Bip01").transform;
		player2=GameObject.Find("player2/Bip01").transform;
		
		centre=GameObject.Find("centre").transform;
		
		anim=GetComponent<Animator>();
		
		if (anim.name=="player1"){
			
			animop=GameObject.Find("player2").GetComponent<Animator>();
			
			cutplace=GameObject.Find("cut1").transform;
			
		}
		else {
			
			animop=GameObject.Find("player1").GetComponent<Animator>();
			
			cutplace=GameObject.Find("cut2").transform;
			
		}
		
		cam1=GameObject.Find(anim.name+"/Bip01/cameras/camclose6").transform;
		cam2=GameObject.Find(anim.name+"/Bip01/cameras/camtop33").transform;
		cam3=GameObject.Find(anim.name+"/Bip01/cameras/camtop3").transform;
		cam4=GameObject.Find(anim.name+"/Bip01/cameras/camclose3").transform;
		cam5=GameObject.Find(anim.name+"/Bip01/cameras/cammiddle2").transform;
		cam6=GameObject.Find(anim.name+"/Bip01/cameras/camclose22").transform;
	
	}
	
	
	
	// Update is called once per frame
	void FixedUpdate () {
	
		rnd=Random.Range(1, 3);
		
		// In FixedUpdate, Time.deltaTime returns the fixed step, so camtime counts fixed-step
		// seconds; it runs between scenes too and is zeroed at each snap.
		camtime+=Time.deltaTime;
		
		if (pr3){
			
			if (pr2)
			{
				
				if (awake){
					
					stnd2.position=cam1.position;
					camm.position=cam1.position;
					
					camm.LookAt((player1.position+player2.position)/2);
					
					salterfalls.ruki=false;
					
					anim.SetInteger("ruka", 0);
					anim.SetInteger("ruka2", 0);
					
					awake=false;
				}
				
				stnd2.LookAt((player1.position+player2.position)/2);
				
				// Eases toward cam5: with a 0.02 s step, each tick covers 6% of the remaining gap.
				stnd2.position=Vector3.Lerp(stnd2.position, cam5.position, Time.deltaTime*3);
				
				if (camtime>=5){
					
					salterfalls.ruki=true;
					
				}
				
			}
			
			if (pr){
				
				anim.SetInteger("catches", 20);
				animop.SetInteger("catches", 21);
				
				// Waits on the opponent's state, not this fighter's, then puts both at centre.
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
				
					pr=false;
					
					pr2=true;
					
					camtime=0;
					
					animop.SetBool("vzglyad", false);
					
					awake=true;
				}
				
			}
			
			else{
				
				// This else also runs during the camera phase, so the scene closes 8 s after the
				// snap, with catches zeroed every tick after it.
				if (camtime>8){
					
					pr2=false;
					pr3=false;
					
					CCamera.Reset=true;
					
					animop.SetBool("vzglyad", true);
						
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
				}
				
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				
			}
			
		}
		
		if (pr4){
			
			if (pr2)
			{
				
				if (awake){
					
					stnd2.position=cam3.position;
					camm.position=cam3.position;
					
					camm.LookAt((player1.position+player2.position)/2);
					
					awake=false;
				}
				
				if (camtime<=3){
				stnd2.LookAt((player1.position+player2.position)/2);
				
				stnd2.position=Vector3.Lerp(stnd2.position, cam1.position, Time.deltaTime*2);
				}
				
				// Invisible is sent every tick between 2 and 7 s, Visible on every other
				// camera-phase tick.
				if (camtime>2&&camtime<7){
					
					SendMessage("Invisible");
					
				}
				
				else {
					
					SendMessage("Visible");
					
				}
				
			}
			
			if (pr){
				
				anim.SetInteger("catches", 24);
				animop.SetInteger("catches", 25);
				
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
				
					pr=false;
					
					pr2=true;
					
					camtime=0;
					
					animop.SetBool("vzglyad", false);
					
					awake=true;
				}
				
			}
			
			else{
				
				// Ends when this fighter leaves its catch-tagged state; from 2.3 s the camera
				// reset is requested on each tick until then.
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					
					pr2=false;
					
					pr4=false;
					
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
					
					animop.SetBool("vzglyad", true);
				}
				
				if (camtime>=2.3f){
					
					CCamera.Reset=true;
					
				}
				
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				
			}
			
		}
		
		
		// Solo finisher: only this fighter animates, and the opponent only has vzglyad cleared.
		if (starr){
			
			if (pr2)
			{
				
				if (ef){
				
				// The Spine3 collider goes off and a graves copy is placed at cutplace, 0.1
				// higher; its rotation is then replaced by facing along minus cutplace.right.
				GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
					
				grave=(GameObject)Instantiate(graves, cutplace.position, Quaternion.Euler(cutplace.forward));
					grave.transform.position=new Vector3(grave.transform.position.x, grave.transform.position.y+0.1f, grave.transform.position.z);
					grave.transform.forward=-cutplace.right;
					
					ef=false;
				}
				
				// First camera step: both cameras jump to cam2 facing the hips, horror plays once
				// and every child renderer is enabled.
				if (awake){
					
					stnd2.position=cam2.position;
					camm.position=cam2.position;
					
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					
					audio.PlayOneShot(horror);
					
					awake=false;
					
					foreach (Renderer render in anim.GetComponentsInChildren<Renderer>())
						render.renderer.enabled=true;
				}
				
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				
				// Slow drift toward cam3 for 3 s, then a faster one toward cam6.
				if (camtime<=3){
				stnd2.position=Vector3.Lerp(stnd2.position, cam3.position, Time.deltaTime*0.2f);
				}
				
				if (camtime>3){
				
				stnd2.position=Vector3.Lerp(stnd2.position, cam6.position, Time.deltaTime*1);
				
				}
				
			}
			
			if (pr){
				
				anim.SetInteger("catches", 47);
				
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				
					anim.transform.position=cutplace.position;
					
					anim.transform.forward=cutplace.forward;
					
					pr=false;
					
					pr2=true;
					
					camtime=0;
					
					animop.SetBool("vzglyad", false);
					
					awake=true;
				}
				
			}
			
			else{
				
				// After 13 s the scene advances cutscenes.poryadok, which Cam_EffectForTag waits
				// on and the checks below compare against.
				if (camtime>=13){
					
					pr2=false;
					
					starr=false;
					
					cutscenes.poryadok++;
					
					Destroy(grave);
					
					ef=true;
					
					GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=true;
					
				}
				
				anim.SetInteger("catches", 0);
				
			}
			
			// Cutoff by cutscene order: player1 stops once poryadok reaches 2, the other fighter
			// at 3. If the order is already there, star ends on its first tick, with catches set
			// to 47 above and back to 0 here.
			if (name=="player1"){
				
				if (cutscenes.poryadok>=2){
					
					anim.SetInteger("catches", 0);
					
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy(grave);
					
					ef=true;
					
					GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=true;
				}	
				
			}
			
			else {
				
				if (cutscenes.poryadok>=3){
					
					anim.SetInteger("catches", 0);
					
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy(grave);
					
					ef=true;
					
					GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=true;
				}	
				
				
			}
			
		}
		
		
		//win
		
		
		if (winn){
			
			if (pr2)
			{
				
				// Both Spine3 colliders go off, the grave appears at cutplace as in star, and
				// horror plays.
				if (ef2){
				
				GameObject.Find(animop.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
				GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
					
				grave=(GameObject)Instantiate(graves, cutplace.position, Quaternion.Euler(cutplace.forward));
					grave.transform.position=new Vector3(grave.transform.position.x, grave.transform.position.y+0.1f, grave.transform.position.z);
					grave.transform.forward=-cutplace.right;
					
					ef2=false;
					
					audio.PlayOneShot(horror);
				}
				
				if (awake){
					
					animop.SetBool("vzglyad", false);
					
					CCamera.Enabled=false;
					
					stnd2.position=cam2.position;
					camm.position=cam2.position;
					
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					
					awake=false;
					
				}
				
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				
				// win arms ef, so the scream plays once, 0.5 s in.
				if (camtime>0.5f&&ef){
					
					animop.audio.clip=scream;
					animop.audio.Play();
					
					ef=false;
					
				}
				
				// Fires on the single tick that crosses 2.4 s: going from 2.39 to 2.41 on a 0.02
				// step passes, and the next tick starts above 2.4 and fails.
				if (camtime>2.4&&camtime-Time.deltaTime<=2.4){
					
					animop.audio.clip=choke;
					animop.audio.Play();
					
				}
					
			}
			
			if (pr){
				
				anim.SetInteger("catches", 55);
				animop.SetInteger("catches", 56);
				
				// Root colliders and playersclam.clamp are switched off on every tick of the grab
				// request.
				anim.collider.enabled=false;
				animop.collider.enabled=false;
				
				playersclam.clamp=false;
				
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				
				anim.transform.position=cutplace.position;
					
				animop.transform.position=anim.transform.position;
				
				pr=false;
					
				pr2=true;
					
				camtime=0;
				
				awake=true;
				}
				
			}
			
			else{
				
				// pr2 drops once this fighter leaves catch, ending the camera phase, while the 7 s
				// close below still waits.
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					
					pr2=false;
					
				}
				
				// After 7 s, camera control is handed back, the grave goes, the spine colliders
				// come back and the win flags reset; setting ef2 true lets the next win spawn its
				// grave again.
				if (camtime>=7){
				
				animop.SetBool("vzglyad", true);
					
				starr=false;
					
				CCamera.Reset=true;
				
				CCamera.Enabled=true;
				
					anim.SetBool("vzglyad", true);
				
				ef2=true;
					
				winn=false;
				
				Destroy(grave);
				
				GameObject.Find(animop.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=true;
				GameObject.Find(anim.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=true;
				
				}
				
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				
			}
			
		}
		
		
	}
	
	void Catch (){
		
		if (cutscenes.rnd==1){
			
			pr3=true;
			
		}
		else {
			
		pr4=true;
			
		}
		
		pr=true;
		
	}
	
	void star (){
		
		starr=true;
		
		pr=true;
		
	}
	
	
	void win(){
		
		winn=true;
		
		pr=true;
		
		ef=true;
		
	}
}
