/*
 * Stages the scripted grab, finishing and victory sequences for one fighter by setting Animator
 * codes on both fighters and moving a camera rig. Catch, star and win each arm one sequence flag
 * plus pr, and FixedUpdate then steps every armed sequence. While pr is set, it keeps requesting
 * the entry codes until the target state tagged catch is reached, then snaps positions and turns
 * on pr2 and awake. awake places the main camera once, and pr2 keeps steering stnd2 until the
 * animation leaves its catch state or a timer runs out.
 */
using UnityEngine;

public class teckcatch : MonoBehaviour {
	private Animator anim;
	private Animator animop;
	/// <summary>
	/// Camera anchors under this fighter's Bip01/cameras. stnd2 is eased between them, and camm is
	/// placed on one of them at the start of a sequence.
	/// </summary>
	private Transform cam1;
	private Transform  cam2;
	private Transform  cam3;
	private Transform  cam4;
	private Transform  cam5;
	private Transform  cam6;
	private Transform cam7;
	private Transform player1;
	private Transform  player2;
	private Transform  stnd2;
	private Transform  centre;
	/// <summary>
	/// pr means the sequence is waiting for its entry animation, and pr2 means it is in the camera
	/// phase after the snap.
	/// </summary>
	private bool pr = false;
	private bool pr2 = false;
	private bool pr3 = false;
	private bool pr4 = false;
	/// <summary>
	/// One-shot latches for blood hits; in the victory sequence ef also latches its single camera
	/// cut at 2 s.
	/// </summary>
	private bool ef = false;
	private bool ef2 = false;
	/// <summary>
	/// Seconds since the last snap. It is accumulated in FixedUpdate, where Unity reports
	/// Time.deltaTime as the fixed step.
	/// </summary>
	private float camtime=0f;
	private Transform camm;
	private int rnd;
	private bool starr;
	/// <summary>
	/// Spot the finishing sequence moves this fighter to: cut1 for player1, cut2 otherwise.
	/// </summary>
	private Transform cutplace;
	private bool winn;
	/// <summary>
	/// Look target for the victory sequence. It stays on this fighter's hips until 4.5 s, then
	/// eases toward the opponent's hips.
	/// </summary>
	private Vector3 gg;
	/// <summary>
	/// Limits the camera placement to the first step after a snap.
	/// </summary>
	private bool awake;
	// Use this for initialization
	void Start () {
		// Every lookup here is by name and runs once, so each named object has to exist when this
		// component starts.
		camm = GameObject.FindGameObjectWithTag("MainCamera").transform;
		stnd2 = GameObject.Find("stnd2").transform;
		player1 = GameObject.Find("player1/Bip01").transform;
		player2 = GameObject.Find("player2/Bip01").transform;
		centre = GameObject.Find("centre").transform;
		anim = GetComponent<Animator>();
		if (anim.name=="player1"){
			animop = GameObject.Find("player2").GetComponent<Animator>();
			cutplace = GameObject.Find("cut1").transform;
		}
		else{
			animop = GameObject.Find("player1").GetComponent<Animator>();
			cutplace = GameObject.Find("cut2").transform;
		}
		cam1 = GameObject.Find(anim.name +"/Bip01/cameras/camclose6").transform;
		cam2 = GameObject.Find(anim.name +"/Bip01/cameras/camclose1").transform;
		cam3 = GameObject.Find(anim.name +"/Bip01/cameras/camtop1").transform;
		cam4 = GameObject.Find(anim.name +"/Bip01/cameras/camclose2").transform;
		cam5 = GameObject.Find(anim.name +"/Bip01/cameras/camtop2").transform;
		cam6 = GameObject.Find(anim.name +"/Bip01/cameras/camtop23").transform;
		cam7 = GameObject.Find(anim.name +"/Bip01/cameras/camtop22").transform;


}
	void FixedUpdate () {
		rnd = Random.Range(1,3);
		camtime+=Time.deltaTime;
		// Grab variant A uses codes 14 and 15. The camera starts at cam1 and eases to cam4 while
		// watching the opponent's head.
		if (pr3){

			if (pr2){
				if (awake){
					stnd2.position = cam1.position;
					camm.position = cam1.position;
					camm.LookAt ((player1.position + player2.position) / 2);
					awake = false;
				}
				stnd2.LookAt(animop.GetBoneTransform(HumanBodyBones.Head).position);
				stnd2.position = Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime * 3);
			}
			// The codes are re-sent each step until the opponent enters a catch-tagged state. Then
			// both fighters are put on centre and the camera phase starts.
			if (pr){
				anim.SetInteger("catches", 14);
				animop.SetInteger("catches", 15);
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			}else{
				// The variant ends when this fighter leaves its catch-tagged state, restoring the
				// colliders and clamp that LeeWay switched off for the grab.
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
					pr3 = false;
					anim.collider.enabled = true;
					animop.collider.enabled = true;
					playersclam.clamp = true;
				}
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("catches.iidle")){
					CCamera.Reset = true;
					animop.SetBool ("vzglyad", true);
				}
				// After entry, both codes are held at 0 every step, so they request the throw only
				// during the entry phase.
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
			// A blood hit needs the right hand within 0.3 of the opponent's head between 0.2 and
			// 4.5 s. ef re-arms only after the hand moves beyond 0.3, so one contact gives one
			// hit. The foot check below fires at most once per Catch call, which armed ef2.
			if (camtime>=0.2f&&camtime<=4.5&&Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)<=0.3f&&ef){
				Effect.blood(anim.GetBoneTransform(HumanBodyBones.LeftHand).position);
				camm.SendMessage("message",0.3f);
				ef = false;
			}else if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position, animop.GetBoneTransform(HumanBodyBones.Head).position)>0.3f){
				ef = true;
			}
			if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightFoot).position, animop.GetBoneTransform(HumanBodyBones.Hips).position)<=0.4f&&ef2){
				Effect.blood(anim.GetBoneTransform(HumanBodyBones.RightFoot).position);
				camm.SendMessage("message",0.3f);
				ef2 = false;
			}
		}

		// Grab variant B uses codes 22 and 23. The camera starts at cam3 and eases to cam2 while
		// watching the midpoint of both fighters; its single blood hit is the right hand reaching
		// the hips.
		if (pr4){
			if (pr2){
				if (awake){
					stnd2.position = cam3.position;
					camm.position = cam3.position;
					camm.LookAt ((player1.position + player2.position) / 2);
					awake = false;
				}
				stnd2.LookAt((player1.position + player2.position) /2);
				stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime * 2);
			}
			if (pr){
				anim.SetInteger("catches", 22);
				animop.SetInteger("catches", 23);
				if (animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			}else{
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
					pr4 = false;
					anim.collider.enabled = true;
					animop.collider.enabled = true;
					playersclam.clamp = true;
					animop.SetBool ("vzglyad", true);
				}
				// Unlike variant A, the view flag comes back on exit, and the camera reset waits
				// for Base.Idle.
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Idle"))
				{
					CCamera.Reset = true;
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
			if (Vector3.Distance(anim.GetBoneTransform(HumanBodyBones.RightHand).position, animop.GetBoneTransform(HumanBodyBones.Hips).position)<=0.3f&&ef2){
				Effect.blood(anim.GetBoneTransform(HumanBodyBones.RightHand).position);
				camm.SendMessage("message",0.3f);
				ef2 = false;
			}
		}

		// Finishing sequence driven by this fighter's animator alone. It uses code 49, moves to
		// the cut spot, and switches on all of its child renderers.
		if (starr){
			if (pr2){
				if (awake){
					stnd2.position = cam7.position;
					camm.position = cam7.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake = false;
					foreach(Renderer component in anim.GetComponentsInChildren<Renderer>()) 
					{
						component.renderer.enabled = true;
					}
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Chest).position);
				// At factor Time.deltaTime*0.3 the rig drifts slowly: with a 0.02 s step it covers
				// 0.6% of the remaining gap each step.
				stnd2.position = Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime*0.3f);
				animop.SetBool ("vzglyad", true);
			}
			if (pr){
				anim.SetInteger("catches", 49);
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position = cutplace.position;
					anim.transform.forward = cutplace.forward;
					
					pr = false;
					pr2 = true;
					camtime = 0;
					
					animop.SetBool ("vzglyad", false);
					awake = true;
				}
			}else{
				// After 6.5 s the sequence stops and advances the shared cutscenes.poryadok
				// counter.
				if (camtime>=6.5f){
					starr = false;
					cutscenes.poryadok++;
				}
				anim.SetInteger("catches", 0);
			}
			// On every step while this sequence runs, player1 ends it once the counter reaches 2
			// and player2 at 3. Ending sets salterfalls.ruki and removes this component.
			if (name == "player1"){
				if (cutscenes.poryadok>=2){
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					Destroy(GetComponent<teckcatch>());
				}
			}else{
				if (cutscenes.poryadok>=3){
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					Destroy(GetComponent<teckcatch>());
				}
			}
		}
		
		// Victory sequence: codes 63 and 100, with both fighters placed on centre.
		if (winn){
			if (pr2){
				if (awake){
					animop.SetBool("vzglyad", false);
					CCamera.Enabled = false;
					stnd2.position = cam1.position;
					camm.position = cam1.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					animop.collider.enabled = false;
					playersclam.clamp = false;
					salterfalls.ruki = false;
					anim.SetInteger("ruka", 0);
					anim.SetInteger("ruka2", 0);
					animop.SetBool("vzglyad", false);
					// The final constraint is FreezeRotation, which leaves position free and keeps
					// rotation locked.
					anim.rigidbody.constraints = RigidbodyConstraints.None;
					anim.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					animop.GetComponent<salterfalls>().Dihanie = false;
					awake = false;
				}
				// Camera timeline after the snap: the camera tracks this fighter's hips until 2 s,
				// cuts once to cam2 just after 2 s using ef, and tracks again until 4.5 s while gg
				// records the hips. After that, gg eases toward the opponent's hips at factor
				// Time.deltaTime and stnd2 follows it.
				if (camtime<2f){
					stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				}
				if (camtime>2f&&ef){
					stnd2.position = cam2.position;
					camm.position = cam2.position;
					ef = false;
				}
				if (camtime>2f&&camtime<4.5){
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					gg = anim.GetBoneTransform(HumanBodyBones.Hips).position;
				}
				if (camtime>4.5){
					gg = Vector3.Lerp(gg, animop.GetBoneTransform(HumanBodyBones.Hips).position, Time.deltaTime);
				stnd2.LookAt(gg);
				}
				
			}
			if (pr){
				anim.SetInteger("catches", 63);
				animop.SetInteger("catches", 100);
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					anim.transform.position = centre.transform.position;
					animop.transform.position = centre.transform.position;
					pr = false;
					pr2 = true;
					camtime = 0;
					awake = true;
				}
			}else{
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
				{
					pr2 = false;
				}
				// The sequence ends at 7 s. pr2 may already be cleared by then if the catch-tagged
				// state ended earlier.
				if (camtime>=7f){
					winn = false;
				}
				anim.SetInteger("catches", 0);
			}
		}
	}
	/// <summary>
	/// Picks a grab variant from cutscenes.rnd: 1 picks A, and any other value picks B. ef2 is
	/// armed for the single body hit, and pr starts the entry phase.
	/// </summary>
	void Catch(){
		if (cutscenes.rnd==1){
			pr3 = true;
			ef2 = true;
		}else{
			pr4 = true;
			ef2 = true;
		}
		pr = true;
	}
	void star(){
		starr = true;
		pr = true;
	}
	/// <summary>
	/// Arms the victory sequence; here ef serves as the latch for its one camera cut.
	/// </summary>
	void win(){
		winn = true;
		pr = true;
		ef = true;
	}
}
