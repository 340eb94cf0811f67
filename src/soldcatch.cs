/*
 * Runs timed two-character scripted sequences for the character this component sits on, steering
 * both Animators, a camera rig and sounds. Catch, star and win each arm a mode flag together with
 * pr. FixedUpdate then moves each armed mode through three phases. In the first, it holds an
 * Animator integer until a state tagged "catch" starts, then snaps positions and resets camtime.
 * In the second, it moves stnd2 and the main camera on a timeline. In the last, it clears the
 * integer and restores colliders and shared static flags held on playersclam, CCamera, cutscenes
 * and salterfalls.
 */
using UnityEngine;

public class soldcatch : MonoBehaviour {
	
	private Animator anim;
	/// <summary>
	/// Start takes this Animator from the other player object, so the object names must be exactly
	/// player1 and player2.
	/// </summary>
	private Animator animop;
	private Transform cam1;
	private Transform cam2;
	private Transform cam3;
	private Transform cam4;
	private Transform cam6;
	private Transform player1;
	private Transform player2;
	
	private Transform stnd2;
	private Transform centre;
	private Transform oppos;
	
	/// <summary>
	/// pr means waiting for the catch-tagged state to start; pr2 means the timed camera phase; pr3
	/// and pr4 pick which Catch variant runs.
	/// </summary>
	private bool pr;
	private bool pr2;
	private bool pr3;
	private bool pr4;
	/// <summary>
	/// One-shot guards for the star timeline, so each event fires once per star call: ef for brick
	/// removal, ef2 for the cry, ef3 for spawning the brick.
	/// </summary>
	private bool ef;
	private bool ef2;
	private bool ef3;
	/// <summary>
	/// Seconds since the catch-tagged state started. It is reset to 0 on entering pr2, and every
	/// timeline threshold below is measured from then.
	/// </summary>
	private float camtime;
	private Transform camm;
    private int rnd;
	private bool starr;
	private Transform cutplace;
	public AudioClip brick;
	public AudioClip cry;
	public AudioClip laught;
	public AudioClip laught2;
	public AudioClip laught3;
	public GameObject brickp;
	private GameObject kirpich;

	private bool winn;

	/// <summary>
	/// Set with pr2 and cleared after one tick, so cameras jump to their start pose once before the
	/// Lerp steps begin.
	/// </summary>
	private bool awake;

	// Use this for initialization
	void Start () {
		camm = GameObject.FindGameObjectWithTag("MainCamera").transform;

		stnd2 = GameObject.Find("stnd2").transform;

		player1 = GameObject.Find("player1/Bip01").transform;
		player2 = GameObject.Find("player2/Bip01").transform;
		
		centre = GameObject.Find("centre").transform;

		anim = GetComponent<Animator>();

		// The lookup path includes anim.name, so these camera anchors must sit under this
		// character's own Bip01/cameras.
		oppos = GameObject.Find(anim.name+"/Bip01/cameras/oppos").transform;
		
		if(anim.name == "player1"){
			animop = GameObject.Find("player2").GetComponent<Animator>();
			cutplace = GameObject.Find("cut1").transform;
		}else{
			animop = GameObject.Find("player1").GetComponent<Animator>();
			cutplace = GameObject.Find("cut2").transform;
		}

		cam1 = GameObject.Find(anim.name+"/Bip01/cameras/camclose5").transform;
		cam2 = GameObject.Find(anim.name+"/Bip01/cameras/camclose3").transform;
		cam3 = GameObject.Find(anim.name+"/Bip01/cameras/camtop1").transform;
		cam4 = GameObject.Find(anim.name+"/Bip01/cameras/cammiddle22").transform;
		cam6 = GameObject.Find(anim.name+"/Bip01/cameras/camclose3").transform;

	}

	void FixedUpdate () {
		rnd = Random.Range(1, 3);

		camtime += Time.deltaTime;
		if(pr3){
			if(pr2){	
				
				if(awake){
					stnd2.position = cam1.position;
					camm.position = cam1.position;
					camm.LookAt((player1.position+player2.position)/2f);
					awake = false;
				}
				
				stnd2.LookAt((player1.position+player2.position)/2f);
				// Each tick closes a share of the remaining gap to cam4 equal to Time.deltaTime*3;
				// with a 0.02 s step that is 6%.
				stnd2.position = Vector3.Lerp(stnd2.position, cam4.position, Time.deltaTime * 3f);
			}
			
			if(pr){
				anim.SetInteger("catches", 26);
				animop.SetInteger("catches", 27);
				
				// The switch to pr2 waits on the opponent's Animator, not this one.
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					
					// Both characters are placed on centre so the paired animation lines up.
					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;
					
					pr = false;
					pr2 = true;
					camtime = 0f;
					animop.SetBool("vzglyad", false);
					awake = true;
				}
			}else{
				// Once this Animator leaves every catch-tagged state, the mode ends and colliders
				// plus the playersclam clamp come back.
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2 = false;
					pr3 = false;
					anim.collider.enabled = true;
					animop.collider.enabled = true;

					playersclam.clamp = true;
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("catches.vstal2")){
					CCamera.Reset = true;
					animop.SetBool("vzglyad", true);
				}
				// The integer is cleared on every tick after pr, so 26 and 27 are only sent while
				// waiting for the catch state.
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
		
		if(pr4){
			if(pr2){	
				
				if(awake){
					stnd2.position = cam3.position;
					camm.position = cam3.position;
					camm.LookAt((player1.position+player2.position)/2f);
					awake = false;
				}
				
				stnd2.LookAt((player1.position+player2.position)/2f);
				stnd2.position = Vector3.Lerp(stnd2.position, cam2.position, Time.deltaTime * 2f);
			}
			
			if(pr){
				anim.SetInteger("catches", 34);
				animop.SetInteger("catches", 35);
				
				if(animop.GetCurrentAnimatorStateInfo(0).IsTag("catch")){

					anim.transform.position = centre.transform.position;
					animop.transform.position = anim.transform.position;

					pr = false;
					pr2 = true;
					camtime = 0f;
					animop.SetBool("vzglyad", false);
					awake = true;
				}
			}else{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2 = false;
					pr4 = false;
					CCamera.Reset = true;
					anim.collider.enabled = true;
					animop.collider.enabled = true;
					playersclam.clamp = true;
					animop.SetBool("vzglyad", true);
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
		
		if(starr){
			if(pr2){
				
				// At 0.1 s into pr2 a brickp copy is spawned and parented to the right-hand bone
				// at a fixed local offset; ef3 limits this to one copy per star call.
				if(ef3 && camtime > 0.1){
					kirpich = Instantiate(brickp, 
					                      anim.GetBoneTransform(HumanBodyBones.RightHand).position,  
					                      new Quaternion(90f, 90f, 0, 0)) as GameObject;
					kirpich.transform.parent = anim.GetBoneTransform(HumanBodyBones.RightHand);
					kirpich.transform.localPosition = new Vector3(-0.08f, 0.09f, 0.015f);
					kirpich.transform.forward = -anim.GetBoneTransform(HumanBodyBones.RightHand).transform.right;
					ef3 = false;
				}
				
				if(awake){
					stnd2.position = cam4.position;
					camm.position = cam4.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					awake = false;
					foreach(Renderer ren in anim.GetComponentsInChildren<Renderer>()){
						ren.renderer.enabled = true;
					}
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Spine).position);
				stnd2.position = Vector3.Lerp(stnd2.position, cam6.position, Time.deltaTime * 3f);
				
				// vzglyad is false only while camtime is between 0.7 and 2 seconds, and true at
				// all other times.
				if(camtime > 0.7f && camtime < 2f){
					anim.SetBool("vzglyad", false);
				}else{
					anim.SetBool("vzglyad", true);
				}

				// At 2.65 s the spawned object is destroyed, the brick clip plays and this
				// collider is turned off.
				if(camtime > 2.65f && ef){
					kirpich.transform.DetachChildren();

					Destroy(kirpich);
					audio.PlayOneShot(brick);
					ef = false;
					collider.enabled = false;
				}
				
				if(camtime > 3.3f && ef2){

					audio.clip = cry;
					audio.Play();
					ef2 = false;
				}
			}
			
			if(pr){
				
				anim.SetInteger("catches", 51);
				
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					
					anim.transform.position = cutplace.position;
					anim.transform.forward = cutplace.forward;

					pr = false;
					pr2 = true;
					camtime = 0f;
					animop.SetBool("vzglyad", false);
					awake = true;
				}
			}else{
				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2 = false;
				}else{
                    anim.SetBool("start", false);
                }

                // Seven seconds after pr2 began, star mode ends and cutscenes.poryadok goes up by
                // one.
                if (camtime >= 7f){
				
					starr = false;
					cutscenes.poryadok += 1;
				}
				anim.SetInteger("catches", 0);
			}

			// player1 tears down once poryadok reaches 2 and the other player at 3. Teardown
			// restores the collider, sets salterfalls.ruki and destroys this component.
			if(name == "player1"){
				if(cutscenes.poryadok >= 2){

					Destroy(kirpich);
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					collider.enabled = true;
					Destroy(GetComponent<soldcatch>());
				}
			}else{
				if(cutscenes.poryadok >= 3){

					Destroy(kirpich);
					anim.SetInteger("catches", 0);
					pr2 = false;
					salterfalls.ruki = true;
					starr = false;
					collider.enabled = true;
					Destroy(GetComponent<soldcatch>());
				}
			}
		}

		if(winn){
			if(pr2){
				if(awake){
					anim.SetBool("vzglyad", false);
					animop.SetBool("vzglyad", false);
					CCamera.Enabled = false;
					stnd2.position = cam2.position;
					camm.position = cam2.position;
					camm.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
					audio.clip = laught;
					audio.Play();

					awake = false;
				}
				stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Hips).position);
				// After 1.5 s the rig drifts toward cam1 at Time.deltaTime per tick, aimed at the
				// midpoint of both hips.
				if(camtime > 1.5){
					stnd2.position = Vector3.Lerp(stnd2.position, cam1.position, Time.deltaTime * 1f);
					stnd2.LookAt((anim.GetBoneTransform(HumanBodyBones.Hips).position+animop.GetBoneTransform(HumanBodyBones.Hips).position)/2f);
				}
				// laught2 starts only between 6 and 7 seconds and only when nothing else is
				// playing on this AudioSource.
				if(camtime > 6f && !audio.isPlaying && camtime < 7f){
					audio.clip = laught2;
					audio.Play();
				}
			}
			
			if(pr){
				
				anim.SetInteger("catches", 57);
				animop.SetInteger("catches", 58);

				// The opponent's Spine3 collider is searched for and disabled on every tick while
				// waiting for the catch state.
				GameObject.Find(animop.name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3").collider.enabled = false;
				
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					
					anim.transform.position = centre.position;
					// The opponent takes oppos's x and z but keeps its own height.
					animop.transform.position = new Vector3(oppos.position.x, animop.transform.position.y, oppos.position.z);
					pr = false;
					pr2 = true;
					camtime = 0f;
					awake = true;
				}
			}else{

				if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
					pr2 = false;
				}
				// Ten seconds after pr2 began, CCamera is re-enabled and reset, both vzglyad flags
				// come back and laught3 plays.
				if(camtime >= 10f){
					animop.SetBool("vzglyad", true);
					starr = false;
					CCamera.Reset = true;
					CCamera.Enabled = true;
					anim.SetBool("vzglyad", true);
					winn = false;
					audio.clip = laught3;
					audio.Play();
				}
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			}
		}
	}
	
	void Catch(){

		// The variant comes from cutscenes.rnd: a value of 1 runs the pr3 sequence and any other
		// value runs pr4.
		if(cutscenes.rnd == 1){
			pr3 = true;
		}else{
			pr4 = true;
		}
		pr = true;
	}

	void star(){
		
		// All three ef guards are re-armed so that a repeated star call replays every timed event.
		starr = true;
		pr = true;
		ef = true;
		ef2 = true;
		ef3 = true;
	}

	void win(){

		winn = true;
		pr = true;
	}

}
