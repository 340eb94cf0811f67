/*
 * Runs the camera and placement side of scripted sequences for one fighter: two throw variants
 * chosen by Catch(), a cutscene started by star(), and a win scene started by win(). Each entry
 * sets a mode flag and pr. FixedUpdate then writes catches values until a "catch"-tagged state is
 * reached, places the fighters, and switches to pr2. In pr2 the stnd2 rig is lerped between camera
 * anchors under this fighter's Bip01, and the main camera is placed once when awake is set. A
 * sequence ends when the animator leaves "catch" or camtime passes a limit, restoring colliders,
 * playersclam.clamp and CCamera.
 */
using UnityEngine;

public class capocatch : MonoBehaviour {
	Animator anim;
	Animator animop;
	Transform cam1;
	Transform cam2;
	Transform cam3;
	Transform cam4;
	Transform cam5;
	Transform cam6;
	Transform player1;
	Transform player2;
	Transform stnd2;
	Transform centre;
	/// <summary>
	/// pr means waiting for the animation to enter a "catch" state, pr2 the camera phase after it;
	/// pr3 and pr4 select the throw variant.
	/// </summary>
	bool pr=false,pr2=false,pr3=false,pr4=false;
	/// <summary>
	/// Allows one blood effect per throw; cleared when it fires.
	/// </summary>
	bool ef=false;
	float camtime=0;
	Transform camm;
	int rnd;
	bool starr=false;
	Transform cutplace;
	Transform cutplace2;
	bool winn=false;
	/// <summary>
	/// Set at the start of each camera phase so the main camera and rig are placed on their anchor
	/// exactly once.
	/// </summary>
	bool awake=true;
	// Use this for initialization
	void Start () {
		camm = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		stnd2 = GameObject.Find ("stnd2").transform;
		player1 = GameObject.Find ("player1/Bip01").transform;
		player2 = GameObject.Find ("player2/Bip01").transform;
		centre = GameObject.Find ("centre").transform;
		anim = GetComponent<Animator>();
		// cut1 and cut2 are swapped for player2, so each fighter uses its own cutscene spot and
		// the opponent goes to the other.
		if (anim.name == "player1"){ 
			animop=GameObject.Find ("player2").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut1").transform;
			cutplace2=GameObject.Find ("cut2").transform;
		} else {	
			animop=GameObject.Find ("player1").GetComponent<Animator>();
			cutplace=GameObject.Find ("cut2").transform;
			cutplace2=GameObject.Find ("cut1").transform;
		}
		cam1=GameObject.Find (anim.name+"/Bip01/cameras/camclose6").transform;
		cam2=GameObject.Find (anim.name+"/Bip01/cameras/camclose5").transform;
		cam3=GameObject.Find (anim.name+"/Bip01/cameras/camtop3").transform;
		cam4=GameObject.Find (anim.name+"/Bip01/cameras/camtop1").transform;
		cam5=GameObject.Find (anim.name+"/Bip01/cameras/cammiddle2").transform;
		cam6=GameObject.Find (anim.name+"/Bip01/cameras/camclose22").transform;
	}
	

	void FixedUpdate (){

		rnd=Random.Range (1,3);
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so camtime counts physics time.
		camtime += Time.deltaTime;
		if(pr3){
		if (pr2) {
				if (awake){
					stnd2.position=cam1.position;
					camm.position=cam1.position;
					camm.LookAt((player1.position+player2.position)/2);
					awake=false;
				}
				stnd2.LookAt((player1.position+player2.position)/2);
				// With a 0.02 s fixed step the factor is 0.06, so the rig covers 6 % of the gap to
				// cam4 each step.
				stnd2.position = Vector3.Lerp (stnd2.position, cam4.position, Time.deltaTime*3);
			}
		if (pr){
			anim.SetInteger ("catches", 12);
			animop.SetInteger ("catches", 13);
			if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
				pr=false;
				pr2=true;
				camtime=0;
				animop.SetBool("vzglyad",false);
				awake=true;
				}
			} else {
				// Once the throw animation leaves "catch", colliders and the clamp come back;
				// reaching "catches.roll" resets CCamera.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
				pr2=false;
				pr3=false;
				anim.collider.enabled=true;
				animop.collider.enabled=true;
				playersclam.clamp=true;
				}
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("catches.roll")){
				CCamera.Reset=true;
					animop.SetBool("vzglyad",true);
				}
			anim.SetInteger ("catches", 0);
			animop.SetInteger ("catches", 0);
			}
		// Blood spawns once when this fighter's right foot comes within 0.5 units of the
		// opponent's hips.
		if ((Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position,animop.GetBoneTransform(HumanBodyBones.Hips).position)<=0.5f)&&ef){
				Effect.blood (anim.GetBoneTransform(HumanBodyBones.RightFoot).position,null);
				ef=false;
			}
		}
		if(pr4){
			if (pr2) {
				if (awake){
					stnd2.position=cam3.position;
					camm.position=cam3.position;
					camm.LookAt((player1.position+player2.position)/2);
					awake=false;
				}
				// For the first 2 s the rig tracks the midpoint between fighters toward cam2, then
				// turns to this fighter's head and returns toward cam3.
				if (camtime<=2){
				stnd2.LookAt((player1.position+player2.position)/2);
				stnd2.position = Vector3.Lerp (stnd2.position, cam2.position, Time.deltaTime*2);
				}else{
					stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Head).position);
					stnd2.position = Vector3.Lerp (stnd2.position, cam3.position, Time.deltaTime*2);
				}
			}
			if (pr){
				anim.SetInteger ("catches", 38);
				animop.SetInteger ("catches", 39);
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position=centre.transform.position;
					animop.transform.position=anim.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool("vzglyad",false);
					awake=true;
				}
			} else {
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2=false;
					pr4=false;
					anim.collider.enabled=true;
					animop.collider.enabled=true;
					playersclam.clamp=true;
					animop.SetBool("vzglyad",true);
				}
				if (camtime>=2.3f){
					CCamera.Reset=true;
				}
				anim.SetInteger ("catches", 0);
				animop.SetInteger ("catches", 0);
			}
			// Blood spawns once when this fighter's right foot comes within 0.3 units of the
			// opponent's head.
			if ((Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position,animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.3f)&&ef){
				Effect.blood (animop.GetBoneTransform(HumanBodyBones.Head).position,null);
				ef=false;
			}
		}

		if(starr){
			if (pr2) {
				if (awake){
					stnd2.position=cam3.position;
					camm.position=cam3.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					animop.transform.position=cutplace2.position;
					awake=false;
					// Every renderer under this fighter is switched on for the cutscene.
					foreach(Renderer child in anim.GetComponentsInChildren<Renderer>())
					{
						child.renderer.enabled = true;
					}
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Chest).position);
				// Camera pacing by camtime: slow toward cam4 up to 3 s, slower toward cam5 from 3
				// to 4 s, then fast toward cam5.
				if (camtime <= 3){
					stnd2.position = Vector3.Lerp (stnd2.position, cam4.position, Time.deltaTime*1);
				}
				if ((camtime > 3)&&(camtime<4)){
					stnd2.position = Vector3.Lerp (stnd2.position, cam5.position, Time.deltaTime*0.8f);
				}
				if (camtime > 4){
					stnd2.position = Vector3.Lerp (stnd2.position, cam5.position, Time.deltaTime*5);
				}
			}
			if (pr){
				anim.SetInteger ("catches", 46);
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position=cutplace.position;
					anim.transform.forward=cutplace.forward;
					pr=false;
					pr2=true;
					camtime=0;
					animop.SetBool("vzglyad",false);
					awake=true;
				}
			} else {
				// After 7 s the cutscene ends and advances cutscenes.poryadok.
				if (camtime >=7){
					pr2=false;
					starr=false;
					cutscenes.poryadok++;
				}
				anim.SetInteger ("catches", 0);
			}
			// player1 removes this component once poryadok reaches 2, the other fighter at 3, and
			// both set salterfalls.ruki.
			if (name=="player1"){
				if (cutscenes.poryadok>=2){
					anim.SetInteger ("catches", 0);
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy (GetComponent<capocatch>());
				}
			}else{
				if (cutscenes.poryadok>=3){
					anim.SetInteger ("catches", 0);
					pr2=false;
					salterfalls.ruki=true;
					starr=false;
					Destroy (GetComponent<capocatch>());
				}
			}
		}

		if(winn){
			if (pr2) {
				if (awake){
					animop.SetBool("vzglyad",false);
					// The follow camera is turned off for the win shot and restored with a reset
					// after 10 s.
					CCamera.Enabled=false;
					stnd2.position=cam6.position;
					camm.position=cam6.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake=false;
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				if (camtime>1.5){
					anim.SetBool("vzglyad",false);
				}

			}
			if (pr){
				anim.SetInteger ("catches", 62);
				animop.SetInteger ("catches", 100);
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position=centre.transform.position;
					animop.transform.position=centre.transform.position;
					pr=false;
					pr2=true;
					camtime=0;
					awake=true;
				}
			} else {
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2=false;
				}
				if (camtime >= 10){
					animop.SetBool("vzglyad",true);
					starr=false;
					CCamera.Reset=true;
					CCamera.Enabled=true;
					anim.SetBool("vzglyad",true);
					winn=false;
				}
				anim.SetInteger ("catches", 0);
				animop.SetInteger ("catches", 0);
			}
		}


	}

	/// <summary>
	/// Received through SendMessage from Edmond; cutscenes.rnd equal to 1 picks the first throw,
	/// any other value the second.
	/// </summary>
	void Catch(){
		if (cutscenes.rnd==1){
			ef=true;
			pr3=true;
		}else{
			ef=true;
			pr4=true;
		}
		pr=true;
	}
	void star(){
		starr=true;
		pr=true;
	}
	void win(){
		winn=true;
		pr=true;
	}
}
