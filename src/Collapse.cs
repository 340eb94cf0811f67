/*
 * Drives one fighter's Animator every frame and runs its grab against the opponent found by name.
 * Update eases movement floats toward targets and queues strikes through MultiAnimInfo.ComboAdd,
 * and only the locally controlled fighter reads input. A grab starts in Update, which switches off
 * both colliders and the shared clamp and repeats catches every 0.03 s. catches pulls the opponent
 * in, then either snaps it (pr5) or breaks (cancel). Update turns a snap into a
 * SendMessage("Catch") hand-over or a break into the 90/91 animation. catched blocks a second grab
 * until the first ends.
 */
using UnityEngine;

public class Collapse : MonoBehaviour {	
	/// <summary>
	/// Seconds since the current grab began; reset when catches starts, it splits the early
	/// break-out window from the snap check.
	/// </summary>
	private float time; 
	private Animator anim;
	private Animator animop;
	private float vpered;
	private float vniz;
	private int combo1;
	private int CurrentStateName;
	private float bloktime;
	private float zadraltime;
	/// <summary>
	/// Grows every frame and is reset when a grab snaps or breaks, so Update can time the 0.5 s
	/// hand-over and the 0.3 s break delay.
	/// </summary>
	private float catchtime;
	public float Vremya_dlya_zadral = 3;// время, через которое герой перед побежданием станет залажать в низкой стойке
	private bool cb11 = true;
	private bool cb12 = true;
	private bool cb13 = true;
	/// <summary>
	/// True while no grab runs. catched2 marks that catches has not yet set this grab's animator
	/// values.
	/// </summary>
	private bool catched = true;
	private bool catched2 = true;
	/// <summary>
	/// Set when a grab snapped and the hand-over to Catch is still pending.
	/// </summary>
	private bool pr5;
	private bool cancel;
	private bool Catch = true;
	
	private AnimatorStateInfo state;
	private Quaternion startrot;
	
	private MultiAnimInfo muan;
	
	private void Start(){
		muan = GetComponent<MultiAnimInfo>();
			anim = GetComponent<Animator>();
			//вычисляем кто оппонент
			if (anim.name=="player1"){ 
				animop = GameObject.Find("player2").GetComponent<Animator>();
			}else{
				animop = GameObject.Find("player1").GetComponent<Animator>();
			}

			state = anim.GetCurrentAnimatorStateInfo(0);
			CurrentStateName = state.nameHash;//записываем идентификатор состояния в CurrentStateName
			// Written back at the top of every Update so root motion cannot turn the fighter.
			startrot = anim.rootRotation;
	}

	void catches(){//фунция захвата атакующей анимации в корпус
		// Each call closes deltaTime*40 of the gap; at 60 fps that is about two thirds per call.
		animop.transform.position=Vector3.Lerp(animop.transform.position, anim.transform.position, Time.deltaTime*40);
		if (catched2)
		{
			// Runs only on the first call of a grab, so the grab values are set once rather than
			// every 0.03 s.
			anim.SetInteger("catches", 2);
			animop.SetInteger("catches", 3);
			catched2=false;
		}
	
		if (time>0.5f){
			if (Vector3.Distance(animop.transform.position, anim.transform.position)<0.1 && Vector3.Distance(animop.transform.position, anim.transform.position)>=0){	
				
				// Within 0.1 units the opponent is placed exactly on this fighter and both catches
				// values go back to 0.
				animop.transform.position = anim.transform.position;

				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
			
				catched=true;
				catched2=true;
	
				//анимация захвата окончена
				catchtime=0;
				pr5=true;
				CancelInvoke("catches");
			}
		}else{
			// During the first 0.5 s, the opponent grabbing or striking breaks the grab instead of
			// letting it snap.
			if (animop.GetBool("catch") || animop.GetInteger("hits")>0){
				catchtime=0;
				cancel=true;
				CancelInvoke("catches");
			}	
		}
	}

	void Update () {
		 	anim.rootRotation = startrot;
		state = anim.GetCurrentAnimatorStateInfo(0);
		bloktime +=Time.deltaTime;
		time+=Time.deltaTime;
		catchtime+=Time.deltaTime;
		
		// Low-stance time only grows here; a transition named off resets it at the end of Update.
		if (state.IsTag("low")){
			zadraltime+=Time.deltaTime;
		}
		// A finished grab is handed to the throw script 0.5 s after the snap. A broken one waits
		// 0.3 s, then plays the break-free pair 90/91; the opponent grabbing or hitting before
		// the hand-over breaks it too.
		if (catchtime>=0.5f && pr5){
			SendMessage("Catch");
			pr5=false;
		}
		if (cancel && catchtime>=0.3f){
			animop.transform.position = anim.transform.position;
			anim.SetInteger("catches", 90);
			animop.SetInteger("catches", 91);
			catched=true;
			catched2=true;
			cancel=false;
		}else if (pr5 && (animop.GetBool("catch") || animop.GetInteger("hits")>0)){
			cancel=true;
			pr5=false;
		}
		// The opponent's cancel state restores the colliders and clamp switched off for the grab.
		if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel")){
			anim.SetInteger("catches", 0);
			animop.SetInteger("catches", 0);
			anim.collider.enabled=true;
			animop.collider.enabled=true;
			playersclam.clamp=true;
		}

		// Nothing here sets vstaet back to false.
		if (Input.anyKey){
			anim.SetBool("vstaet",true);
		}
		//передвижение вперед-назад и вверх-вниз
		if ((name=="player1" && !Network.isClient) || (Network.isClient && name=="player2")){
			if (!gamemanage.Lock){
				float x = peredvijv2.osx;
				float y = peredvijv2.osy;
				// Stick x counts as neutral between 0.49 and 0.51. Each frame closes deltaTime*15
				// of the gap; from 0 toward 1.5 at dt 0.02 that gives 0.45.
				if ((x>0.51f && peredvijv2.usl) || Input.GetKey(KeyCode.D)){
					vpered=Mathf.Lerp(vpered, 1.5f, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if ((x<0.49f && peredvijv2.usl) || Input.GetKey(KeyCode.A)){
					vpered=Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if ((y<-0.2f && x<0.49f && peredvijv2.usl) || Input.GetKey(KeyCode.Q)){
					vniz=Mathf.Lerp(vniz, -1, Time.deltaTime*15);
					anim.SetFloat("vniz", vniz);
					
					vpered=Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if ((y<-0.2f && x>0.51f && peredvijv2.usl) || Input.GetKey(KeyCode.E)){
					vniz=Mathf.Lerp(vniz, -1, Time.deltaTime*15);
					anim.SetFloat("vniz", vniz);
					
					vpered=Mathf.Lerp(vpered, 2, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if ((y>0.2f && x<0.49f && peredvijv2.usl) || Input.GetKey(KeyCode.Z)){
					vniz=Mathf.Lerp(vniz, 1, Time.deltaTime*15);
					anim.SetFloat("vniz", vniz);
					
					vpered=Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if ((y>0.2f && x>0.51f && peredvijv2.usl) || Input.GetKey(KeyCode.C)){
					vniz=Mathf.Lerp(vniz, 1, Time.deltaTime*15);
					anim.SetFloat("vniz", vniz);
					
					vpered=Mathf.Lerp(vpered, 2, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}

				// Only an exactly centred stick eases back to 0.5, the middle of the 0.43–0.57
				// band where neither vlevo nor vpravo is set.
				if (x==0.5f && y==0){
					vpered=Mathf.Lerp(vpered, 0.5f, Time.deltaTime*15);
					anim.SetFloat("vperedfl", vpered);
				}
				if (y==0 && Input.GetKey(KeyCode.Z)==false && Input.GetKey(KeyCode.X)==false && Input.GetKey(KeyCode.Q)==false && Input.GetKey(KeyCode.E)==false && Input.GetKey(KeyCode.C)==false){
					// Drops back more slowly (factor 5) than it moves out (factor 15).
					vniz=Mathf.Lerp(vniz, 0, Time.deltaTime*5);
					anim.SetFloat("vniz", vniz);
				}
				
				//упор рук и ног
				if (!sensupravnogi.attach || !sensupravruki.attach){
					bool vlevo=false;
					bool vpravo=false;
					// The blended value is read back from the Animator, so the direction flags lag
					// behind the stick.
					if (anim.GetFloat("vperedfl")<0.43f){
						vpravo=true;
					}else if (anim.GetFloat("vperedfl")>0.57f){
						vlevo=true;
					}
					
					//runki
					if (!sensupravruki.usl || Input.anyKey){//если датчики нормальные, но без управления вообще, понажимать клавы
						if (sensupravruki.right || Input.GetKeyDown(KeyCode.Y)){
							muan.ComboAdd("hits",1);
						}
						if (sensupravruki.left || Input.GetKeyDown(KeyCode.U)){
							muan.ComboAdd("hits",2);
						}
					}
					AnimatorTransitionInfo transition = anim.GetAnimatorTransitionInfo(0);
					// Transitions named off or of clear both strike integers so a finished strike
					// is not replayed.
					if (transition.IsUserName("off") || transition.IsUserName("of")){
						anim.SetInteger("hits",0);
						anim.SetInteger("hits2",0);
					}
					//noga
					if (!sensupravnogi.usl || Input.anyKey){//если датчики нормальные, но без управления вообще, понажимать клавы
						if (sensupravnogi.right || Input.GetKeyDown(KeyCode.H)){
							// Plain kicks 3 and 4 need the stick within 0.4–0.6 on x.
							if (peredvijv2.osx>0.4f && peredvijv2.osx<0.6f){
								muan.ComboAdd("hits2",3);
							}
						}
						if (sensupravnogi.left || Input.GetKeyDown(KeyCode.J)){
							if (peredvijv2.osx>0.4f && peredvijv2.osx<0.6f){
								muan.ComboAdd("hits2",4);
							}
						}
						if (vpravo && sensupravnogi.left || (Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A))){
							// Against an opponent getting up, or while this fighter is in an Ulet
							// state, kick 7 is set directly and skips the combo queue.
							if (animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo") ||
							    animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka") || 
							    animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3") ||
							    state.IsTag("Ulet")){
								anim.SetInteger("hits2",7);//удар через шаг вползь
							}else {
								muan.ComboAdd("hits2",5);
							}
						}
						if (vpravo && sensupravnogi.right || (Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A))){
							muan.ComboAdd("hits2",6);
						}
						
						if (vlevo && sensupravnogi.right || (Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.D))){
							muan.ComboAdd("hits2",8);
						}
						if (vlevo && sensupravnogi.left || (Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.D))){
							muan.ComboAdd("hits2",9);
						}
					}
				}
			}
		}

		// A grab starts only from catch-fire, with the opponent idle, low or blocking within 1
		// unit, and no grab already running (catched true).
		if (state.IsName("catches.catch-fire") && (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
		    && Vector3.Distance(anim.transform.position, animop.transform.position)<=1 && catched){
			// Colliders and clamp are switched off so the opponent can be pulled into this
			// fighter; they come back when the opponent reaches catches.cancel. The first catches
			// call runs at once.
			anim.collider.enabled=false;
			animop.collider.enabled=false;
			playersclam.clamp=false;
			catched=false;
			InvokeRepeating("catches", 0, 0.03f);
			time=0;
		}
		// Only the local fighter sets catch, from R or both right pads.
		anim.SetBool("catch", (Input.GetKey(KeyCode.R) || sensupravruki.right && sensupravnogi.right) && ((name=="player1" && !Network.isClient) || (Network.isClient && name=="player2")));
		// With the default of 3, zadral turns on after three seconds held low.
		if (state.IsTag("low") && zadraltime>=Vremya_dlya_zadral){
			anim.SetBool("zadral", true);
		}else{
			anim.SetBool("zadral", false);
		}
		if (anim.GetAnimatorTransitionInfo(0).IsUserName("off")){
			zadraltime=0;
		}
	}
	void LateUpdate(){
		// Random.Range with ints excludes 3, so silno is cleared on about one frame in three.
		if (Random.Range(0,3)==0){
			anim.SetBool("silno",false);
		}
	}
}
