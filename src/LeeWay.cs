/*
 * Drives one fighter's side of a two-player fight through its Animator. The locally controlled
 * fighter turns stick, touch-pad and keyboard input into blend floats and queued hit codes, and
 * either fighter can start a grab on the opponent. Start finds the opponent's Animator by the
 * other player's object name and caches the root rotation that Update reapplies every frame. A
 * grab runs as a repeating invoke of catches, which pulls the opponent in and ends by setting pr5
 * or cancel; Update then passes a finished grab on by message or plays the break-free pair.
 */
using UnityEngine;

public class LeeWay : MonoBehaviour {
	/// <summary>
	/// Seconds since the current grab started. It is reset when a grab begins, and catches uses it
	/// to split the pull into a 0.5 s break window and a snap phase.
	/// </summary>
	private float time = 0f;
	private Animator anim; // Анимация игрока
	private Animator animop;
	/// <summary>
	/// Blend value sent as vperedfl. 0.5 is neutral, below 0.43 counts as backward and above 0.57
	/// as forward for the leg combos.
	/// </summary>
	private float vpered = 0.5f;
	private float vniz = 0f;
	private int combo1 = 0;
	private int CurrentStateName = 0;

	private bool cb11 = true;
	private bool cb12 = true;
	private bool cb13 = true;

	private float bloktime = 0f;
	private float zadraltime = 0f;
	/// <summary>
	/// Seconds since the grab snapped or was broken. catches zeroes it, and Update compares it with
	/// 0.5 and 0.3.
	/// </summary>
	private float catchtime = 0f;
	/// <summary>
	/// True while no grab is running. Clearing it when a grab starts blocks a second
	/// InvokeRepeating; snap and break-free set it back.
	/// </summary>
	private bool catched = true;
	/// <summary>
	/// Makes catches set the grab codes 2 and 3 only on its first run of each grab.
	/// </summary>
	private bool catched2 = true;
	public float Vremya_dlya_zadral = 3f;
	/// <summary>
	/// Set once the opponent is snapped into place, and cleared when Catch is sent or the grab is
	/// broken.
	/// </summary>
	private bool pr5 = false;
	/// <summary>
	/// Set when the opponent breaks the grab. Update then waits 0.3 s before starting the
	/// break-free animations.
	/// </summary>
	private bool cancel = false;

	private AnimatorStateInfo state;
	private Quaternion startrot;
	
	private MultiAnimInfo muan;
	
	private bool Catch = true;

	void Start () {
		muan = GetComponent<MultiAnimInfo>();
		anim = GetComponent<Animator> ();
		if (anim.name == "player1") {
			animop = GameObject.Find ("player2").GetComponent<Animator> ();
		} else {
			animop = GameObject.Find ("player1").GetComponent<Animator> ();
		}
		state = anim.GetCurrentAnimatorStateInfo (0);

		CurrentStateName = state.nameHash;

		startrot = anim.rootRotation;
	}
	/// <summary>
	/// InvokeRepeating calls this every 0.03 s while a grab runs. Each run moves the opponent
	/// toward this fighter: with Time.deltaTime 0.016 the factor is 0.64, so a 1 unit gap shrinks
	/// to 0.36. Before 0.5 s the opponent breaks out by grabbing or being hit; after that the grab
	/// completes once the gap is under 0.1.
	/// </summary>
	void catches () {
		animop.transform.position = Vector3.Lerp (animop.transform.position, anim.transform.position, Time.deltaTime * 40f);
		if (catched2) {
			anim.SetInteger("catches", 2);
			animop.SetInteger("catches", 3);
			catched2 = false;
		}

		if (time > 0.5f) {
			if (Vector3.Distance (animop.transform.position, anim.transform.position) < 0.1 && Vector3.Distance (animop.transform.position, anim.transform.position) >= 0) {
				// Removes the remaining gap so both fighters stand on one point for the following
				// animations.
				animop.transform.position = anim.transform.position;
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				catched = true;
				catched2 = true;
				catchtime = 0;
				pr5 = true;
				CancelInvoke("catches");
			}
		} else {
			if (animop.GetBool("catch") || animop.GetInteger("hits") > 0) {
				catchtime = 0;
				cancel = true;
				CancelInvoke("catches");
			}
		}
	}

	void Update () {

		// Keeps the root rotation at the value cached in Start, whatever the animations apply.
		anim.rootRotation = startrot;

		state = anim.GetCurrentAnimatorStateInfo (0);
		bloktime += Time.deltaTime;
		time += Time.deltaTime;
		catchtime += Time.deltaTime;
		if (state.IsTag("low")) {
			zadraltime += Time.deltaTime;
		}
		// A finished grab is handed to the throw script 0.5 s after the snap. A broken one waits
		// 0.3 s, then plays the break-free pair 90/91; the opponent grabbing or hitting before
		// the hand-over breaks it too.
		if (catchtime >= 0.5f && pr5) {
			SendMessage("Catch");
			pr5 = false;
		}
		if (cancel && catchtime >= 0.3f) {
			animop.transform.position = anim.transform.position;
			anim.SetInteger("catches", 90);
			animop.SetInteger("catches", 91);
			catched = true;
			catched2 = true;
			cancel = false;
		} else if (pr5 && (animop.GetBool("catch") || animop.GetInteger("hits") > 0)) {
			cancel = true;
			pr5 = false;
		}
		// The opponent's cancel state restores the colliders and clamp switched off for the grab.
		if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel")) {
			anim.SetInteger("catches", 0);
			animop.SetInteger("catches", 0);
			anim.collider.enabled = true;
			animop.collider.enabled = true;
			playersclam.clamp = true;
		}
		// Any held key sets vstaet; nothing in this class clears it.
		if (Input.anyKey){
			anim.SetBool("vstaet",true);
		}


		// Input is read only for the fighter this instance controls: player1 on the host or
		// offline, player2 on a network client.
		if ((name == "player1" && !Network.isClient) || (Network.isClient && this.name == "player2")) {	
			if (!gamemanage.Lock) {
			float levo = peredvijv2.osx;
			float verx = peredvijv2.osy;
			
			// && binds tighter than ||, so the key alone is enough, while the stick half also
			// needs peredvijv2.usl. The stick's x axis is centred on 0.5 with a dead band from
			// 0.49 to 0.51. With factor deltaTime*15 at 60 fps, each frame covers a quarter of the
			// gap: 0.5 toward 1.5 gives 0.75.
			if (levo > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.D)){
				vpered = Mathf.Lerp(vpered, 1.5f, Time.deltaTime * 15);
				anim.SetFloat("vperedfl", vpered);
			}
			if (levo < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.A)){
				vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);
				anim.SetFloat("vperedfl", vpered);
			}
			
			// Diagonals set both vniz and vpered. With the stick they need y beyond ±0.2 as well
			// as x outside the dead band.
			if (verx < -0.2f && levo < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Q)){
				vniz = Mathf.Lerp(vniz, -1, Time.deltaTime * 15);
				anim.SetFloat("vniz", vniz);
				vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);
				anim.SetFloat("vperedfl", vpered);
			}
			if (verx < -0.2f && levo > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.E)){
				vniz = Mathf.Lerp(vniz, -1, Time.deltaTime * 15);
				anim.SetFloat("vniz", vniz);
				vpered = Mathf.Lerp(vpered, 2f, Time.deltaTime * 15);			
				anim.SetFloat("vperedfl", vpered);
			}
			
			if (verx > 0.2f && levo < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Z)){
				vniz = Mathf.Lerp(vniz, 1, Time.deltaTime * 15);
				anim.SetFloat("vniz", vniz);
				vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 15);			
				anim.SetFloat("vperedfl", vpered);
			}
			if (verx > 0.2f && levo > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.C)){
				vniz = Mathf.Lerp(vniz, 1, Time.deltaTime * 15);
				anim.SetFloat("vniz", vniz);
				vpered = Mathf.Lerp(vpered, 2f, Time.deltaTime * 15);			
				anim.SetFloat("vperedfl", vpered);
			}
			
			// Eases vpered back to 0.5 only when the stick reads exactly (0.5, 0); releasing a key
			// does not trigger it by itself.
			if (levo == 0.5f && verx == 0f){
				vpered = Mathf.Lerp(vpered, 0.5f, Time.deltaTime * 15);
				anim.SetFloat("vperedfl", vpered);
			}
			// vniz returns to 0 at a third of that rate when the stick's y is zero and none of Z,
			// X, Q, E or C is held.
			if (verx == 0f && !Input.GetKey(KeyCode.Z) && !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C)){
				vniz = Mathf.Lerp(vniz, 0, Time.deltaTime * 5);
				anim.SetFloat("vniz", vniz);
			}
			#region Флешок
			// Hit input is read when either of the two attach flags is false.
			if (!sensupravnogi.attach ||
			    !sensupravruki.attach) {
				bool pr = false;
				bool pr2 = false;
				// pr2 and pr mark a backward or forward lean from the current vperedfl; the
				// directional kicks below use them.
				if (anim.GetFloat ("vperedfl") < 0.43f) {
					pr2 = true;
				} else if (anim.GetFloat ("vperedfl") > 0.57f) {
					pr = true;
				}
				if (!sensupravruki.usl||Input.anyKey) {
					if (sensupravruki.right || Input.GetKeyDown (KeyCode.Y)) {
						muan.ComboAdd ("hits", 1);
					}
					if (sensupravruki.left || Input.GetKeyDown (KeyCode.U)) {
						muan.ComboAdd ("hits", 2);
					}
				}
				AnimatorTransitionInfo animtr = anim.GetAnimatorTransitionInfo (0);
				// A transition named off or of clears both queued hit codes, so an old combo does
				// not carry into the next move.
				if (animtr.IsUserName ("off") || animtr.IsUserName ("of")) {
					anim.SetInteger ("hits", 0);
					anim.SetInteger ("hits2", 0);
				}
				
				
				if (!sensupravnogi.usl||Input.anyKey) {
					if (sensupravnogi.right || Input.GetKeyDown (KeyCode.H)) {
						// Plain kicks 3 and 4 need the stick x between 0.4 and 0.6. Keys do not
						// change osx, so H or J add them only while the stick sits in that band.
						if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f) {
							muan.ComboAdd ("hits2", 3);
						}
					}
					if (sensupravnogi.left||Input.GetKeyDown (KeyCode.J)) {
						
						if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f) {
							muan.ComboAdd ("hits2", 4);
						}
					}

					// Backward kick: code 7 is set directly, without ComboAdd, when the opponent
					// is in one of three getting-up states or this fighter is in an Ulet state;
					// otherwise 5 is queued. These tests are separate from the plain kick above,
					// so one press can queue both.
					if ((pr2&&sensupravnogi.left)||(Input.GetKeyDown (KeyCode.H) && Input.GetKey (KeyCode.A))) {
						if (animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal s jivota v pravo")
						    || animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal-s-levogo-boka")
						    || animop.GetCurrentAnimatorStateInfo (0).IsName ("Base.vstal-so-spini-v3")
						    || state.IsTag ("Ulet")) {
							anim.SetInteger ("hits2", 7);
						} else {
							muan.ComboAdd ("hits2", 5);
						}
					}
					if ((pr2&&sensupravnogi.right) || (Input.GetKeyDown (KeyCode.J)&& Input.GetKey (KeyCode.A))) {
						muan.ComboAdd ("hits2", 6);
					}
					// A forward lean gives 8 for the right pad or J with D, and 9 for the left pad
					// or H with D.
					if ((pr&&sensupravnogi.right)  || (Input.GetKeyDown (KeyCode.J) && Input.GetKey (KeyCode.D))) {
						muan.ComboAdd ("hits2", 8);
					}
					if ((pr&&sensupravnogi.left) || (Input.GetKeyDown (KeyCode.H) && Input.GetKey (KeyCode.D))) {
						muan.ComboAdd ("hits2", 9);
					}
				}
			}
				#endregion
			}
		}
		// A grab starts only from catch-fire, with the opponent idle, low or blocking within 1
		// unit, and no grab already running (catched true).
		if (state.IsName("catches.catch-fire") && (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
		    && Vector3.Distance(anim.transform.position, animop.transform.position) <= 1f && catched) {
			// Colliders and the clamp are switched off so the opponent can be pulled onto this
			// fighter. The catches.cancel branch above and the throw sequences in teckcatch turn
			// them back on.
			anim.collider.enabled = false;
			animop.collider.enabled = false;
			playersclam.clamp = false;
			catched = false;
			// The first run happens immediately, and time restarts so the 0.5 s window counts from
			// here.
			InvokeRepeating("catches", 0, 0.03f);
			time = 0f;
		}
		// Only the local fighter sets catch, from R or both right pads.
		anim.SetBool("catch", (Input.GetKey(KeyCode.R) || sensupravruki.right && sensupravnogi.right) && ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2")));
		// zadral turns on once the time spent in "low" states since the last "off" transition adds
		// up to Vremya_dlya_zadral seconds (3 by default).
		if (state.IsTag ("low") &&zadraltime>=Vremya_dlya_zadral){
			anim.SetBool("zadral",true);
		}else{
			anim.SetBool("zadral",false);
		}
		// This reset comes after the check above, so the frame with the off transition still uses
		// the old total.
		if (anim.GetAnimatorTransitionInfo(0).IsUserName("off")) {
			zadraltime = 0f;
		}
	}
}
