/*
 * Drives one fighter's Animator from the keyboard and from the static touch-control fields of
 * peredvijv2, sensupravruki and sensupravnogi, but only for the fighter that is local: player1
 * when not a network client, player2 when a client. Update eases the vperedfl and vniz floats and
 * queues hits and hits2 through MultiAnimInfo.ComboAdd. It also sets the catch, blok and zadral
 * bools from timers on the current state tag. A grab starts when this fighter is in
 * "catches.catch-fire" near a standing opponent: catches() then runs every 0.03 s and pulls the
 * opponent in. If the pull ends cleanly, Update sends "Catch" to this GameObject; if the opponent
 * catches or hits first, Update plays the 90/91 cancel pair.
 */
using UnityEngine;

public class Edmond : MonoBehaviour {
	/// <summary>
	/// Seconds since the current grab pull began; reset to 0 when InvokeRepeating starts catches().
	/// </summary>
	float time;
	Animator anim;
	Animator animop;
	float vpered, vniz;
	/// <summary>
	/// Seconds a fighter must stay in "low"-tagged states before zadral is set.
	/// </summary>
	public float Vremya_dlya_zadral=3;
	int combo1;
	int CurrentStateName = 0;
	/// <summary>
	/// Counts up every frame and is zeroed whenever the state is tagged idle, idle2, blok or catch,
	/// so it measures time since leaving those states.
	/// </summary>
	float bloktime=0;
	/// <summary>
	/// Grows only while the state is tagged "low", and is zeroed by the same tags as bloktime.
	/// </summary>
	float zadraltime=0;
	/// <summary>
	/// Runs every frame and is zeroed when catches() stops, so the 0.5 s Catch delay and the 0.3 s
	/// cancel delay count from the end of the pull.
	/// </summary>
	float catchtime=0;
	/// <summary>
	/// Set when the pull lands; cleared once "Catch" is sent or the grab is interrupted.
	/// </summary>
	bool pr5=false;
	bool cancel=false;
	bool cb11 = true;
	bool cb12 = true;
	bool cb13 = true;
	/// <summary>
	/// catched stops a second InvokeRepeating while a pull is running; catched2 makes catches()
	/// write the 2/3 catches pair only on its first call.
	/// </summary>
	bool catched=true;
	bool catched2=true;
	AnimatorStateInfo state;
	bool Catch=true;
	/// <summary>
	/// Root rotation captured at start and reapplied every frame, which keeps the fighter's facing
	/// fixed.
	/// </summary>
	Quaternion startrot;
	MultiAnimInfo muan;
	// Use this for initialization
	void Start () {
		muan = GetComponent<MultiAnimInfo>();
		anim = GetComponent<Animator> ();
		// The opponent is found by object name, so both fighters must be named exactly player1 and
		// player2.
		if(anim.name=="player1"){ 
			animop=GameObject.Find ("player2").GetComponent<Animator>();
		}else {	
			animop=GameObject.Find ("player1").GetComponent<Animator>();
		}
		state = anim.GetCurrentAnimatorStateInfo (0);
		CurrentStateName = state.nameHash;
		startrot = anim.rootRotation;
	}
	
	void catches(){
		// Pulls the opponent toward this fighter; at 60 fps the factor is about 0.67, so each call
		// closes roughly two thirds of the remaining gap.
		animop.transform.position = Vector3.Lerp (animop.transform.position, anim.transform.position, Time.deltaTime*40);
		if (catched2){
			anim.SetInteger ("catches", 2);
			animop.SetInteger ("catches", 3);
			catched2=false;
		}
		// Only after half a second may the pull finish, and then only once the opponent is within
		// 0.1 units; it is snapped exactly onto this fighter.
		if (time>0.5f){
			if (Vector3.Distance(animop.transform.position,anim.transform.position)<0.1 && Vector3.Distance(animop.transform.position,anim.transform.position)>=0){
				animop.transform.position = anim.transform.position;
				anim.SetInteger ("catches", 0);
				animop.SetInteger ("catches", 0);
				catched=true;
				catched2=true;
				catchtime=0;
				pr5=true;
				CancelInvoke ("catches");
			}

		} else {
			// During the first half second, an opponent that is catching or has a hit queued
			// aborts the pull and arms the cancel path in Update.
			if (animop.GetBool("catch")||animop.GetInteger("hits")>0){
				catchtime=0;
				cancel=true;
				CancelInvoke ("catches");
			}
		}
	}

	void Update () {

		if (Input.GetKeyUp(KeyCode.Delete)){
			anim.Play ("Base.capo-vityajka2");
		}
		
		anim.rootRotation = startrot;
		state = anim.GetCurrentAnimatorStateInfo (0);
		time += Time.deltaTime;
		bloktime += Time.deltaTime;
		if ((state.IsTag("low"))){
			zadraltime +=Time.deltaTime;
		}
		catchtime +=Time.deltaTime;
		// Animation speed eases toward 1.1 in states tagged "13" and toward 1 elsewhere, rather
		// than jumping.
		if (!state.IsTag("13")){
			anim.speed=Mathf.Lerp(anim.speed,1f,Time.deltaTime*3);
		} else {
			anim.speed=Mathf.Lerp(anim.speed,1.1f,Time.deltaTime*3);
		}
		if ((catchtime>=0.5f)&&(pr5)){
			SendMessage("Catch");
			pr5=false;
		}
		// A cancel waits 0.3 s of catchtime before snapping the opponent back and writing the
		// 90/91 catches pair; otherwise a pending Catch can still become a cancel if the opponent
		// starts catching or hitting.
		if (cancel&&(catchtime>=0.3f)){
			animop.transform.position=anim.transform.position;
			anim.SetInteger ("catches", 90);
			animop.SetInteger ("catches", 91);
			catched=true;
			catched2=true;
			cancel=false;
		}else{
			if (pr5){
				if (animop.GetBool("catch")||animop.GetInteger("hits")>0){
					cancel=true;
					pr5=false;
				}
			}
		}
		// When the opponent reaches "catches.cancel", both catches values are cleared, colliders
		// come back and playersclam.clamp is restored.
		if(animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel")){
			anim.SetInteger ("catches", 0);
			animop.SetInteger ("catches", 0);
			anim.collider.enabled=true;
			animop.collider.enabled=true;
			playersclam.clamp=true;
		}
		// Keys V and N send Catch and win directly, with V also dropping both colliders and the
		// clamp.
		if(Input.GetKey (KeyCode.V)){
			anim.collider.enabled=false;
			animop.collider.enabled=false;
			playersclam.clamp=false;
			SendMessage("Catch");
		}
		if(Input.GetKey (KeyCode.N)){
			SendMessage("win");
		}
		if (Input.anyKey){
			anim.SetBool("vstaet",true);
		}
		// Movement and attack input below applies only to the locally controlled fighter, and only
		// while gamemanage.Lock is false.
		if ((name == "player1"&& !Network.isClient)||(Network.isClient && name == "player2")) {
			if (!gamemanage.Lock){
			// Stick osx is centred at 0.5 with a dead zone from 0.49 to 0.51. With factor
			// deltaTime*15 at 60 fps (0.25), vpered moves from 0.5 to 0.75 toward 1.5 in one
			// frame.
			if ((peredvijv2.osx > 0.51f&&peredvijv2.usl)||(Input.GetKey(KeyCode.D))){
				vpered=Mathf.Lerp(vpered,1.5f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);		
			}
			if ((peredvijv2.osx <0.49f&&peredvijv2.usl)||(Input.GetKey(KeyCode.A))){
				vpered=Mathf.Lerp(vpered,-0.5f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			if ((peredvijv2.osy <-0.2f&&peredvijv2.osx <0.49f&&peredvijv2.usl)||(Input.GetKey(KeyCode.Q))){
				vniz=Mathf.Lerp(vniz,-1f,Time.deltaTime*15);
				anim.SetFloat("vniz",vniz);
				vpered=Mathf.Lerp(vpered,-0.5f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			if ((peredvijv2.osy <-0.2f&&peredvijv2.osx >0.51f&&peredvijv2.usl)||(Input.GetKey(KeyCode.E))){
				vniz=Mathf.Lerp(vniz,-1f,Time.deltaTime*15);
				anim.SetFloat("vniz",vniz);
				vpered=Mathf.Lerp(vpered,2f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			if ((peredvijv2.osy >0.2f&&peredvijv2.osx <0.49f&&peredvijv2.usl)||(Input.GetKey(KeyCode.Z))){
				vniz=Mathf.Lerp(vniz,1f,Time.deltaTime*15);
				anim.SetFloat("vniz",vniz);
				vpered=Mathf.Lerp(vpered,-0.5f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			if ((peredvijv2.osy >0.2f&&peredvijv2.osx >0.51f&&peredvijv2.usl)||(Input.GetKey(KeyCode.C))){
				vniz=Mathf.Lerp(vniz,1f,Time.deltaTime*15);
				anim.SetFloat("vniz",vniz);
				vpered=Mathf.Lerp(vpered,2f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			// Only an exactly centred stick eases vpered back to its neutral 0.5.
			if (peredvijv2.osx == 0.5f && peredvijv2.osy ==0){
				vpered=Mathf.Lerp(vpered,0.5f,Time.deltaTime*15);
				anim.SetFloat("vperedfl",vpered);
			}
			// Holding Z, X, Q, E or C keeps vniz from easing back to 0.
			if (peredvijv2.osy == 0 && !Input.GetKey(KeyCode.Z)&& !Input.GetKey(KeyCode.X)&& !Input.GetKey(KeyCode.Q)&& !Input.GetKey(KeyCode.E)&& !Input.GetKey(KeyCode.C)){
				vniz=Mathf.Lerp(vniz,0f,Time.deltaTime*5);
				anim.SetFloat("vniz",vniz);
			}

				if(!sensupravnogi.attach||!sensupravruki.attach) {

				bool vlevo=false;
				bool vpravo=false;
				// vlevo and vpravo come from the animator's eased value, so a direction counts only
				// once vpered leaves 0.43 to 0.57.
				if (anim.GetFloat ("vperedfl")<0.43f){
					vpravo=true;
				}else if (anim.GetFloat ("vperedfl")>0.57f){
					vlevo=true;
				}

			// Hand input is read when sensupravruki.usl is off or any key is held; Y and U queue
			// hits 1 and 2.
			if((!sensupravruki.usl)||(Input.anyKey)){
			if (sensupravruki.right||(Input.GetKeyDown(KeyCode.Y))){
					muan.ComboAdd("hits",1);
				}
			if (sensupravruki.left||(Input.GetKeyDown(KeyCode.U))){
					muan.ComboAdd("hits",2);
				}
			}


			// Transitions whose user name is "off" or "of" clear both hit queues.
			AnimatorTransitionInfo info = anim.GetAnimatorTransitionInfo(0);
			if(info.IsUserName("off")||info.IsUserName("of"))
			{	
				anim.SetInteger("hits",0);
				anim.SetInteger("hits2",0);
			}
			if((!sensupravnogi.usl)||(Input.anyKey)){



				// Plain H and J kicks also need osx between 0.4 and 0.6, even when triggered from
				// the keyboard. These checks are not exclusive: H with A held can run both this
				// branch and the 5/7 branch in one frame.
				if (sensupravnogi.right||(Input.GetKeyDown(KeyCode.H))){

					if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f){
						muan.ComboAdd("hits2",3);
					}
				}
				if (sensupravnogi.left||(Input.GetKeyDown(KeyCode.J))){
					if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f){
						muan.ComboAdd("hits2",4);
					}
				}
				// hits2 is set straight to 7, skipping ComboAdd, when the opponent is in one of
				// the three listed get-up states or this fighter's state is tagged "Ulet".
				if ((vpravo && sensupravnogi.left)||(Input.GetKeyDown(KeyCode.H)&&Input.GetKey(KeyCode.A))){
					if (animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal s jivota v pravo")
					    ||animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal-s-levogo-boka")
					    ||animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal-so-spini-v3")
					    ||state.IsTag ("Ulet")
					    ){
						anim.SetInteger ("hits2", 7);
					}else{
						muan.ComboAdd("hits2",5);
					}
				}
				if ((vpravo && sensupravnogi.right)||(Input.GetKeyDown(KeyCode.J)&&Input.GetKey(KeyCode.A))){
					muan.ComboAdd("hits2",6);
				}
				if ((vlevo && sensupravnogi.right)||(Input.GetKeyDown(KeyCode.J)&&Input.GetKey(KeyCode.D))){
					muan.ComboAdd("hits2",8);
				}
				if ((vlevo && sensupravnogi.left)||(Input.GetKeyDown(KeyCode.H)&&Input.GetKey(KeyCode.D))){
					muan.ComboAdd("hits2",9);
				}
			}
				}
			}
		}
		// A grab starts only if the opponent's state is tagged idle, low or blok and it is within
		// 1 unit.
		if (state.IsName("catches.catch-fire")){
				if ((animop.GetCurrentAnimatorStateInfo(0).IsTag("idle")
				     ||animop.GetCurrentAnimatorStateInfo(0).IsTag("low")
				     ||animop.GetCurrentAnimatorStateInfo(0).IsTag("blok")
				     )){
					if (Vector3.Distance(anim.transform.position, animop.transform.position)<=1){
					if (catched){
						anim.collider.enabled=false;
						animop.collider.enabled=false;
						playersclam.clamp=false;
						catched=false;
						InvokeRepeating ("catches", 0f, 0.03f);
						time=0;
					}
				}



			}

		}



		// Key R, or both right sensors together, raise catch for the local fighter.
		if (Input.GetKey (KeyCode.R)|| (sensupravruki.right && sensupravnogi.right)) {
			
			// Only the local fighter can raise catch here, and only it can raise blok below.
			if ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2")) {
					anim.SetBool("catch",true);
			}else{
				anim.SetBool("catch",false);
			}
		}else{
			anim.SetBool("catch",false);
		}
		if (state.IsTag("idle2")||state.IsTag("blok")||state.IsTag("catch")||state.IsTag("idle")){
			bloktime=0;
			zadraltime=0;
		}
		
		if (Input.GetKey (KeyCode.B)||(peredvijv2.centre && (sensupravruki.centre||sensupravnogi.centre))) {
			
			if ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2")) {
				// Blok can be raised from idle or blok states, and from a low state once bloktime
				// reaches 3. Since bloktime resets in idle, idle2, blok and catch states, that
				// means 3 s since leaving them.
				if((state.IsTag("idle"))||(state.IsTag("blok"))){
					bloktime=0;
					anim.SetBool("blok",true);
				}else{
					anim.SetBool("blok",false);
				}
				if((state.IsTag("low"))&&(bloktime>=3)){
					anim.SetBool("blok",true);
				}

			}else{
				anim.SetBool("blok",false);
			}
		}else{
			anim.SetBool("blok",false);
		}
		// With the default 3, zadral turns on after 3 s spent in "low" states and turns off as
		// soon as the state leaves that tag.
		if ((state.IsTag("low"))&&(zadraltime >=Vremya_dlya_zadral)){
			anim.SetBool("zadral",true);
		}else{
			anim.SetBool("zadral",false);
		}
	}
}
