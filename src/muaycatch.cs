/*
 * Runs the same kind of flag-driven sequences as cyruscatch, with its own "catches" values, camera
 * points and blood effects. Catch, star and win set flags, and FixedUpdate waits in the pr phase
 * until a state tagged "catch" is reached, then runs a pr2 camera phase timed by camtime. A
 * sequence finishes when the Animator leaves the tag, when a timer passes, or when
 * cutscenes.poryadok reaches a count. The star ending destroys this component. The win sequence
 * plays a fixed schedule of blows on the opponent, driven by camtime windows.
 */
using UnityEngine;

public class muaycatch : MonoBehaviour
{

	Animator anim;//компонент аниматор
	Animator animop;
	private Transform cam1;
	private Transform cam2;
	private Transform cam3;
	private Transform cam4;
	private Transform cam5;
	private Transform cam6;
	private Transform cam7;
	private Transform oppos;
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
	float camtime;
	Transform camm;
	int rnd;
	bool starr;
	Transform cutplace;
	bool winn;
	Vector3 gg;
	bool awake;
	void Start ()
	{
		camm = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		stnd2 = GameObject.Find ("stnd2").transform;
		player1 = GameObject.Find ("player1/Bip01").transform;
		player2 = GameObject.Find ("player2/Bip01").transform;
		centre = GameObject.Find ("centre").transform;
		anim = GetComponent<Animator> ();
		if (anim.name == "player1") {
			animop = GameObject.Find ("player2").GetComponent<Animator> ();		
			cutplace = GameObject.Find ("cut1").transform;		
		} else {
			animop = GameObject.Find ("player1").GetComponent<Animator> ();
			cutplace = GameObject.Find ("cut2").transform;		
		}								
		// These camera points are children of this object's own rig, looked up by this Animator's
		// object name.
		cam1 = GameObject.Find (anim.name + "/Bip01/cameras/camclose4").transform;
		cam2 = GameObject.Find (anim.name + "/Bip01/cameras/camclose1").transform;
		cam3 = GameObject.Find (anim.name + "/Bip01/cameras/camtop3").transform;
		cam4 = GameObject.Find (anim.name + "/Bip01/cameras/camtop1").transform;
		cam5 = GameObject.Find (anim.name + "/Bip01/cameras/camclose11").transform;
		cam6 = GameObject.Find (anim.name + "/Bip01/cameras/cammiddle22").transform;
		cam7 = GameObject.Find (anim.name + "/Bip01/cameras/camtop11").transform;
		// Only oppos's x coordinate is used, to place the opponent at the start of the win camera
		// phase.
		oppos = GameObject.Find (anim.name + "/Bip01/cameras/oppos").transform;
	}

	void FixedUpdate ()
	{
		rnd = Random.Range (1, 3);
		// Inside FixedUpdate this adds the fixed step, so camtime is seconds since its last reset.
		camtime = camtime + Time.deltaTime;	
		if (pr3) {			
			if (pr2) {		
				if (awake) {
					stnd2.position = cam1.position;
					camm.position = cam1.position;
					camm.LookAt ((player1.position + player2.position) / 2);
					awake = false;
				}
				// For the first 1.5 s the view frames both fighters and eases toward cam4. After
				// that it looks at the opponent's head and drifts toward cam5 at rate 1.
				if(camtime<=1.5f){
				stnd2.LookAt ((player1.position + player2.position) / 2);				
				stnd2.position = Vector3.Lerp (stnd2.position, cam4.position, Time.deltaTime * 3f);
				}else{
					stnd2.LookAt(animop.GetBoneTransform(HumanBodyBones.Head).position);
					stnd2.position =  Vector3.Lerp (stnd2.position, cam5.position, Time.deltaTime * 1f);
				}
			}
			if (pr) {				
				anim.SetInteger ("catches", 18);
				animop.SetInteger ("catches", 19);
				if (animop.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {												
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			} else {	
				// Unlike the start of the phase, ending it here does not reset camtime.
				if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {																	
					pr2 = false;
					pr3 = false;
					anim.collider.enabled = true;
					animop.collider.enabled = true;
					playersclam.clamp = true;
				}
				// The camera reset waits for the state named "catches.roll2", not for idle.
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("catches.roll2")) {
					CCamera.Reset = true;
					animop.SetBool ("vzglyad", true);
				}
				anim.SetInteger ("catches", 0);
				animop.SetInteger ("catches", 0);
			}
			// ef and ef2 fire at most once per Catch; nothing here re-arms them by distance.
			// Head-to-head triggers at 0.2 m and right hand to chest at 0.35 m, with blood on the
			// opponent.
			if (Vector3.Distance (anim.GetBoneTransform (HumanBodyBones.Head).position, animop.GetBoneTransform (HumanBodyBones.Head).position) <= 0.2f && ef) {						
				
					Effect.blood (animop.GetBoneTransform (HumanBodyBones.Head).position);		
					camm.SendMessage ("message", 0.3F);
				ef = false;						
			}
			if (Vector3.Distance (anim.GetBoneTransform (HumanBodyBones.RightHand).position, animop.GetBoneTransform (HumanBodyBones.Chest).position) <= 0.35f && ef2) {						
				
				Effect.blood (animop.GetBoneTransform (HumanBodyBones.Chest).position);		
				camm.SendMessage ("message", 0.3F);
				
				ef2 = false;						
			}
		}
		// The second variant opens on cam3 and eases to cam2 at rate 2.
		if (pr4) {			
			if (pr2) {		
				if (awake) {
					stnd2.position = cam3.position;
					camm.position = cam3.position;
					camm.LookAt ((player1.position + player2.position) / 2);
					awake = false;
				}
				stnd2.LookAt ((player1.position + player2.position) / 2);
				stnd2.position = Vector3.Lerp (stnd2.position, cam2.position, Time.deltaTime * 2f);
			}
			if (pr) {				
				anim.SetInteger ("catches", 36);
				animop.SetInteger ("catches", 37);
				if (animop.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {												
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			} else {	
				if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {																	
					pr2 = false;
					pr4 = false;
					anim.collider.enabled = true;
					animop.collider.enabled = true;
					playersclam.clamp = true;
					animop.SetBool ("vzglyad", true);
				}
				// Here the camera reset waits for "catches.walkback2".
				if (anim.GetCurrentAnimatorStateInfo (0).IsName ("catches.walkback2")) {
					CCamera.Reset = true;			
				}
				anim.SetInteger ("catches", 0);
				animop.SetInteger ("catches", 0);
			}
			// The blood for the left-hand hit appears at this fighter's hand, not on the opponent.
			if (Vector3.Distance (anim.GetBoneTransform (HumanBodyBones.LeftHand).position, animop.GetBoneTransform (HumanBodyBones.Head).position) <= 0.35f && ef) {						
				
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.LeftHand).position);		
				camm.SendMessage ("message", 0.3F);
				ef = false;						
			}
			if (Vector3.Distance (anim.GetBoneTransform (HumanBodyBones.RightFoot).position, animop.GetBoneTransform (HumanBodyBones.Chest).position) <= 0.35f && ef2) {						
				
				Effect.blood (animop.GetBoneTransform (HumanBodyBones.Chest).position);		
				camm.SendMessage ("message", 0.3F);
				ef2 = false;						
			}
		}
		// In the first second the camera eases toward cam6 at rate 3. Between 1 and 3 s it holds
		// still, and from 3 s it eases faster, at rate 5.
		if (starr) {			
			if (pr2) {				
				if (awake) {
					stnd2.position = cam1.position;
					camm.position = cam1.position;
					camm.LookAt (anim.GetBoneTransform (HumanBodyBones.Hips).position);
					awake = false;
					foreach (Renderer search in anim.GetComponentsInChildren<Renderer>()) {
						search.renderer.enabled = true;	
					}
				}
				stnd2.LookAt (anim.GetBoneTransform (HumanBodyBones.Hips).position);
				if (camtime <= 1f) {
					stnd2.position = Vector3.Lerp (stnd2.position, cam6.position, Time.deltaTime * 3f);
				}
				if (camtime >= 3f) {
					stnd2.position = Vector3.Lerp (stnd2.position, cam6.position, Time.deltaTime * 5f);
				}
				// salterfalls.ruki and the "ruka" integers follow whether this fighter is in a
				// "catch"-tagged state, updated on every step.
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {
					salterfalls.ruki = false;
					anim.SetInteger ("ruka", 0);
					anim.SetInteger ("ruka2", 0);
				} else {
					salterfalls.ruki = true;
				}
			}
			if (pr) {	
				
				anim.SetInteger ("catches", 50);	
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {														
					anim.transform.position = cutplace.position;
					anim.transform.forward = cutplace.forward;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			} else {
				
				// The camera phase stops at 6.5 s. At 8 s starr clears, so cutscenes.poryadok is
				// raised only once.
				if (camtime >= 6.5f) {
					pr2 = false;
					salterfalls.ruki = true;
				}
				if (camtime >= 8f) {
					starr = false;
					cutscenes.poryadok++;
				}
				anim.SetInteger ("catches", 0);
			}
			// The ending threshold is 2 for player1 and 3 otherwise. Reaching it disables CCamera
			// and destroys this component, so this object stops running any of these sequences.
			if (this.name == "player1") {
				if (cutscenes.poryadok >= 2) {
					anim.SetInteger ("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					CCamera.Enabled = false;
					Destroy (GetComponent<muaycatch> ());
				}
			} else {
				if (cutscenes.poryadok >= 3) {
					anim.SetInteger ("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					CCamera.Enabled = false;
				
					Destroy (GetComponent<muaycatch> ());
				}
			}
		}
		//победа 
		if (winn) {			
			// The one-time setup disables the camera controller, clamping and colliders, sets the
			// "ruka" integers, and moves the opponent's x to oppos.
			if (pr2) {
				if (awake) {
					animop.SetBool ("vzglyad", false);
					anim.SetBool ("vzglyad", false);
					CCamera.Enabled = false;					
					stnd2.position = cam7.position;
					camm.position = cam7.position;
					camm.LookAt (anim.GetBoneTransform (HumanBodyBones.Hips).position);
					animop.collider.enabled=false;
					playersclam.clamp=false;
					salterfalls.ruki=false;
					collider.enabled=false;
					salterfalls.ruki = false;
					anim.SetInteger("ruka", 1);
					anim.SetInteger ("ruka2", 1);
					animop.transform.position=new Vector3(oppos.position.x,animop.transform.position.y,animop.transform.position.z);
					awake = false;
				}
				if(camtime>2.85){
					anim.SetBool("vzglyad",true);
				}
				// Before 11 s, gg records this fighter's hips. After 11 s, gg eases toward the
				// opponent's hips at rate deltaTime, about 2% per 0.02 s step, so the view pans
				// slowly. At exactly 11 s neither branch runs.
				if (camtime <11f) {
					stnd2.LookAt (anim.GetBoneTransform (HumanBodyBones.Hips).position);	
					gg=anim.GetBoneTransform (HumanBodyBones.Hips).position;
				}
				if(camtime>11f){
					animop.GetComponent<salterfalls>().Dihanie =false;
					gg=Vector3.Lerp(gg,animop.GetBoneTransform(HumanBodyBones.Hips).position,Time.deltaTime);	
					stnd2.LookAt(gg);
				}
			}
			// On every step of the wait, the opponent's Spine3 collider is disabled by path. Only
			// this fighter is moved to the centre point once its own "catch" state starts.
			if (pr) {				

				anim.SetInteger ("catches", 67);
				animop.SetInteger ("catches", 101);
			
				GameObject.Find (animop.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled=false;
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("catch")) {														
					anim.transform.position = centre.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					awake = true;	
				}
			} else {
				// At 17 s the win sequence ends and the camera controller is reset and re-enabled.
				if(camtime>=17f){
					starr=false;
					CCamera.Reset =true;
					CCamera.Enabled=true;
					winn=false;
				}
				anim.SetInteger ("catches", 0);
				// While ef is clear, the opponent keeps the blow's 102.
				if (ef) animop.SetInteger ("catches", 0);
			}
			// Six windows each land one blow while ef is set: blood at this fighter's lower leg, a
			// camera message, and "catches" 102 on the opponent, then ef clears. The short window
			// after each one zeroes the value and re-arms ef. For example, a blow at 4.52 s is not
			// repeated through 5.0 s, the step at 5.02 s re-arms, and the next blow needs 5.3–5.8
			// s.
			if (camtime > 4.5  && camtime<5f&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.RightLowerLeg).position);		
				camm.SendMessage ("message", 0.3F);
				ef=false;
				animop.SetInteger("catches",102);
			}else if(camtime>5f&& camtime<5.1){
				animop.SetInteger("catches",0);
				ef=true;
			}
			if (camtime > 5.3  && camtime<5.8&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.LeftLowerLeg).position);		
				camm.SendMessage ("message", 0.3F);
				ef=false;
				animop.SetInteger("catches",102);
			}else if(camtime>5.8&& camtime<5.9){
				animop.SetInteger("catches",0);
				ef=true;
			}
			if (camtime > 6f  && camtime<6.3&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.RightLowerLeg).position);		
				camm.SendMessage ("message", 0.3F);
				ef=false;
				animop.SetInteger("catches",102);
			}else if(camtime>6.4&& camtime<6.5){
				animop.SetInteger("catches",0);
				ef=true;
			}
			if (camtime > 6.65  && camtime<7f&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.RightLowerLeg).position);	
				
				camm.SendMessage ("message", 0.3F);

				ef=false;
				animop.SetInteger("catches",102);
			}else if(camtime>7f&& camtime<7.1){
				animop.SetInteger("catches",0);
				ef=true;
			}
			if (camtime > 7.7  && camtime<8f&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.LeftLowerLeg).position);	
				
				camm.SendMessage ("message", 0.3F);
								
				ef=false;
					animop.SetInteger("catches",102);
			}else if(camtime>8f&& camtime<8.1){
					animop.SetInteger("catches",0);
				ef=true;
				}
			if (camtime > 8.3  && camtime<8.7&& ef) {			
				Effect.blood (anim.GetBoneTransform (HumanBodyBones.RightLowerLeg).position);		
				camm.SendMessage ("message", 0.3F);	
				
				ef=false;
				animop.SetInteger("catches",102);
			}else if(camtime>8.7&& camtime<8.8){
				animop.SetInteger("catches",0);
				ef=true;
			}
		
		}
	}
	/// <summary>
	/// Both variants arm ef and ef2; cutscenes.rnd equal to 1 chooses pr3, any other value pr4.
	/// </summary>
	void Catch ()
	{
						
				if (cutscenes.rnd == 1) {
						pr3 = true;
				ef = true;
				ef2 = true;
				
				} else {
						pr4 = true;
				ef = true;
				ef2 = true;
				
				}
				pr = true;
	}
	void star ()
	{
				starr = true;
				pr = true;
	}
	/// <summary>
	/// Arming ef lets the first scheduled blow fire.
	/// </summary>
	void win ()
		{
				winn = true;
				pr = true;
		ef=true;
		ef2=true;
		}
}
