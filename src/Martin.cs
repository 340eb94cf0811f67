/*
 * Drives one fighter every frame. It turns keyboard keys or the shared peredvijv2, sensupravruki
 * and sensupravnogi values into Animator parameters. It then maps the current animation state to
 * the limb whose child objects are tagged "hit", and to the block direction set on the opponent's
 * Animator. Start resolves bone transforms and the opponent's Animator, and Update needs all of
 * them. A grab runs across Update and the repeatedly invoked catches method. The time field is
 * shared by the grab and the combo counter, so each one resets the other's timing.
 */
using UnityEngine;

public class Martin : MonoBehaviour 
{
/// <summary>
/// Seconds since the last reset. Combo steps and a grab start set it to zero. The combo resets
/// after 1 s, and catches lets a grab finish only after 0.5 s.
/// </summary>
private float time = 0f;
	/// <summary>
	/// Seconds the fighter must spend in "low"-tagged states before the "zadral" bool turns true.
	/// </summary>
	public float Vremya_dlya_zadral = 3f;
private Animator anim;
private Animator animop;
/// <summary>
/// Eased toward a target each frame by Lerp with factor deltaTime*5, then written to "vperedfl". At
/// 60 fps the factor is about 0.083, so moving from 0 toward 1.5 gives about 0.125 after the first
/// frame.
/// </summary>
private float vpered;
private float vniz;
private Transform pravayanoga;
private Transform levayanoga;
private Transform pravayaruka;
private Transform levayaruka;
private Transform golova;
	/// <summary>
	/// Each flag lets one combo step count only once. Without them, a held sensor would count on
	/// every frame.
	/// </summary>
	private bool cb11 = true;
	private bool cb12 = true;
	private bool cb13 = true;
	private int combo1;
	/// <summary>
	/// True while a new grab may start. It is cleared when a grab begins and set again when the
	/// grab finishes or is cancelled.
	/// </summary>
	private bool catched = true;	
	/// <summary>
	/// Lets catches set the "catches" integers only on its first call of a grab.
	/// </summary>
	private bool catched2 = true;
	private bool Catch = true;
private int CurrentStateName;
	private float bloktime = 0f;
	/// <summary>
	/// Accumulates time spent in "low"-tagged states. It is reset by "off" transitions and by the
	/// Base-layer pronosniy states.
	/// </summary>
	private float zadraltime = 0f;
	/// <summary>
	/// Seconds since a grab finished or was cancelled. The value 0.5 triggers the "Catch" message
	/// and 0.3 triggers the cancel reset.
	/// </summary>
	private float catchtime = 0f;
	/// <summary>
	/// pr5 marks a finished grab still waiting to send "Catch". cancel marks a grab broken by the
	/// opponent's catch or hits.
	/// </summary>
	private bool pr5 = false;
	private bool cancel = false;


void Start(){
		// Each path starts with this object's name, so every fighter finds its own skeleton. If a
		// path is missing, Find returns null and reading .transform throws.
		pravayanoga = GameObject.Find(name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh").transform;
		levayanoga = GameObject.Find(name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh").transform;
		levayaruka = GameObject.Find(name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 L Clavicle").transform;
		pravayaruka = GameObject.Find(name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 R Clavicle").transform;
		golova = GameObject.Find(name+"/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head").transform;
		anim = GetComponent<Animator>();
		
	// Any fighter whose object is not named "player1" takes "player1" as its opponent.
	if(anim.name == "player1") {
	animop = GameObject.Find("player2").GetComponent<Animator>();
		}
		else{
			animop = GameObject.Find("player1").GetComponent<Animator>();
				}
	CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
}
//анимации и соответствующие им удары
void pruka(){
	// The first pass tags this limb's "empty" objects as "hit". The second pass turns every other
	// "hit" object under this fighter back to "empty", so only the active limb stays "hit". The
	// second pass also finds the objects just tagged, but it skips them because they sit under the
	// bone.
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(pravayaruka))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(!hit.transform.IsChildOf(pravayaruka) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
void lruka(){
	// The same two-pass swap, using the left clavicle bone.
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(levayaruka))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(!hit.transform.IsChildOf(levayaruka) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
void pnoga(){
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(pravayanoga))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(!hit.transform.IsChildOf(pravayanoga) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
void lnoga(){
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(levayanoga))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(!hit.transform.IsChildOf(levayanoga) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
void dnoga(){
	// Both thighs become "hit", and only objects outside both legs are cleared.
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(levayanoga)|| pr.transform.IsChildOf(pravayanoga))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if( !hit.transform.IsChildOf(levayanoga) && !hit.transform.IsChildOf(pravayanoga) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
void head(){
	foreach(GameObject pr in GameObject.FindGameObjectsWithTag("empty")){
		if(pr.transform.IsChildOf(golova))
			pr.tag = "hit";
	}
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(!hit.transform.IsChildOf(golova) && hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}	
}
void nothing(){
	// Clears every "hit" tag under this fighter, so no limb is active.
	foreach(GameObject hit in GameObject.FindGameObjectsWithTag("hit")){
		if(hit.transform.IsChildOf(transform))
			hit.tag = "empty";
	}
}
//все блоки
void left(){
		// Each block setter turns off the other four opponent bools before setting its own. The
		// opponent then sees exactly one block direction.
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool ("left", true);
}
void right(){
		animop.SetBool("left", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool ("right", true);
}
void top(){
		animop.SetBool("right", false);
		animop.SetBool("left", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool ("top", true);
}
void down(){
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("left", false);
		animop.SetBool("front", false);
		animop.SetBool ("down", true);
}
void front(){
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("left", false);
		animop.SetBool ("front", true);
}
//захваты
void catches(){

		// Runs every 0.03 s. With deltaTime 0.016 the factor is 0.64, so the opponent covers about
		// 64% of the remaining gap per call.
		animop.transform.position = Vector3.Lerp(animop.transform.position, anim.transform.position, Time.deltaTime * 40);
		if(catched2){
		anim.SetInteger("catches", 2 );
		animop.SetInteger("catches", 3 );
		catched2 = false;			
		};

		
		// Until 0.5 s have passed since the grab started, the opponent can break it with "catch"
		// or hits above zero. After that, the grab ends once the gap is under 0.1. It then snaps
		// the positions together, rearms the flags and sets pr5 so that Update sends "Catch"
		// later.
		if(time > 0.5f){
		if (Vector3.Distance(animop.transform.position, anim.transform.position) < 0.1 && Vector3.Distance(animop.transform.position, anim.transform.position) >= 0 ){	
			animop.transform.position = anim.transform.position;
			anim.SetInteger("catches", 0 );
			animop.SetInteger("catches", 0 );
			catched = true;			
			catched2 = true;		
			catchtime = 0f;
			pr5 = true;
			CancelInvoke("catches");
		}
	}else{
		if(animop.GetBool("catch") || animop.GetInteger("hits") > 0 ){
			catchtime = 0f;
			cancel = true;
			CancelInvoke("catches");
			return;
			};
		};
}
//обнаружение захвата и инверсии перезарядки захвата
void Update ()
{
	
	time += Time.deltaTime;
	if(anim.GetCurrentAnimatorStateInfo(0).IsTag("low")){
		zadraltime += Time.deltaTime;
	};
	catchtime += Time.deltaTime;
	// Sends "Catch" once, 0.5 s after a grab finishes, to the components on this object.
	if(catchtime >= 0.5f){
		if(pr5){
		SendMessage("Catch");
			pr5 = false;
		};
	};
	// A cancel is completed after 0.3 s. It snaps the opponent into place and sets catches to 90
	// and 91. While "Catch" is still pending, the opponent's catch or hits above zero turn the
	// grab into a cancel and drop pr5, so no message is sent.
	if(cancel && catchtime >= 0.3f){
		animop.transform.position = anim.transform.position;
		anim.SetInteger("catches", 90 );
		animop.SetInteger("catches", 91 );
		catched = true;			
		catched2 = true;
		cancel = false;
}else{
		if(pr5 ){
			if(animop.GetBool("catch") || animop.GetInteger("hits") > 0 ){
				cancel = true;
				pr5 = false;
			};
		};
	};
	// The opponent's cancel state ends a broken grab: the colliders and clamping come back.
	if(animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel")){
		anim.SetInteger("catches", 0);
		animop.SetInteger("catches", 0);
		anim.collider.enabled = true;
		animop.collider.enabled = true;
		playersclam.clamp = true;
	}

//управление играком 1 при мультиплеере и без
	if(((name == "player1") && !Network.isClient) || ( Network.isClient && (name == "player2"))){
		// No movement or attack input is read while gamemanage.Lock is true.
		if(!gamemanage.Lock){
			// An osx between 0.49 and 0.51 counts as neutral. Several of these branches can match
			// in the same frame, and each later one eases the values again from the result of the
			// earlier one.
			if(((peredvijv2.osx>0.51f) && peredvijv2.usl) || (Input.GetKey(KeyCode.D))){
				vpered = Mathf.Lerp(vpered,1.5f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			if(((peredvijv2.osx<0.49f) && (peredvijv2.usl)) || (Input.GetKey(KeyCode.A))){
				vpered = Mathf.Lerp(vpered,-0.5f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			// Diagonals need osy beyond ±0.2. They ease vniz toward -1 or 1 and vpered toward -0.5
			// or 2.
			if(((peredvijv2.osy<-0.2f) && (peredvijv2.osx<0.49f) && (peredvijv2.usl)) || (Input.GetKey(KeyCode.Q))){
				vniz = Mathf.Lerp(vniz,-1f,Time.deltaTime * 5f);
				anim.SetFloat("vniz",vniz);
				vpered = Mathf.Lerp(vpered,-0.5f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			if(((peredvijv2.osy<-0.2f) && (peredvijv2.osx>0.51f) && (peredvijv2.usl)) || (Input.GetKey(KeyCode.E))){
				vniz = Mathf.Lerp(vniz,-1f,Time.deltaTime * 5f);
				anim.SetFloat("vniz",vniz);
				vpered = Mathf.Lerp(vpered,2f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			if(((peredvijv2.osy>0.2f) && (peredvijv2.osx<0.49f) && (peredvijv2.usl)) || (Input.GetKey(KeyCode.Z))){
				vniz = Mathf.Lerp(vniz,1f,Time.deltaTime * 5f);
				anim.SetFloat("vniz",vniz);
				vpered = Mathf.Lerp(vpered,-0.5f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			if(((peredvijv2.osy>0.2f) && (peredvijv2.osx>0.51f) && (peredvijv2.usl)) || (Input.GetKey(KeyCode.C))){
				vniz = Mathf.Lerp(vniz,1f,Time.deltaTime * 5f);
				anim.SetFloat("vniz",vniz);
				vpered = Mathf.Lerp(vpered,2f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
			if(((peredvijv2.osx == 0.5f) && (peredvijv2.osy == 0))){
				vpered = Mathf.Lerp(vpered,0.5f,Time.deltaTime * 5f);
				anim.SetFloat("vperedfl",vpered);
			}
	// vniz eases back to 0 only when osy is exactly 0 and none of the listed keys is held.
	if(((peredvijv2.osy == 0)) && !Input.GetKey(KeyCode.Z) && !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C)){
				vniz = Mathf.Lerp(vniz,0,Time.deltaTime * 5f);
				anim.SetFloat("vniz",vniz);
			}
			// Attack input is read unless both attach flags are true.
			if(!sensupravnogi.attach || !sensupravruki.attach){
				if((!(sensupravruki.usl) || (Input.anyKey))){
					// New hits are refused during transitions whose user name is "off", and the
					// block just below clears both hit integers during them.
					if(!anim.GetAnimatorTransitionInfo(0).IsUserName("off")){
					// Hits 1 and 2 are the right and left arm strikes. CurrentStateName records
					// the state hash at the moment of the press.
					if(((sensupravruki.right)||(Input.GetKeyDown(KeyCode.Y)))){
						CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
						anim.SetInteger("hits",1);

					}
						if(((sensupravruki.left)||(Input.GetKeyDown(KeyCode.U)))){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits",2);

						}
					}
				}
		if(anim.GetAnimatorTransitionInfo(0).IsUserName("off")){
			anim.SetInteger("hits",0);
			anim.SetInteger("hits2",0);
		}
				if((!(sensupravnogi.usl) || (Input.anyKey))){

					if(!anim.GetAnimatorTransitionInfo(0).IsUserName("off")){
					if(((sensupravnogi.right)||(Input.GetKeyDown(KeyCode.H)))){
								// Kicks 3 and 4 register only when osx lies strictly between 0.4
								// and 0.6. This applies to the keys as well.
								if(peredvijv2.osx <0.6f && peredvijv2.osx >0.4f){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits2",3);

								}
					}
						if(((sensupravnogi.left)||(Input.GetKeyDown(KeyCode.J)))){
							if(peredvijv2.osx <0.6f && peredvijv2.osx >0.4f){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits2",4);

							}
						}
						// && binds tighter than ||, so this reads as (osx<0.5 and left) or (H
						// pressed and A held). A later assignment in the same frame overrides an
						// earlier one.
						if(((peredvijv2.osx <0.5f) && sensupravnogi.left)|| Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A)){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							// Kick 7 replaces kick 5 when the opponent is in one of the three
							// named get-up states or an "Ulet"-tagged state.
							if(animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo")||animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka")||animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3")||animop.GetCurrentAnimatorStateInfo(0).IsTag("Ulet")){
								anim.SetInteger("hits2",7);
							}else{
							anim.SetInteger("hits2",5);
							};

						}
						if(((peredvijv2.osx <0.5f) && sensupravnogi.right)|| Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A)){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits2",6);

						}
						if(((peredvijv2.osx >0.5f) && sensupravnogi.right) || Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.D)){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits2",8);
						}
						if(((peredvijv2.osx >0.5f) && sensupravnogi.left) || Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.D)){
							CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
							anim.SetInteger("hits2",9);
						}	
					}
				}
			}
		}
	}
// This table maps each attack state to its striking limb and the opponent's block direction. Only
// one state is current at a time.
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.kork")){
	dnoga();
	right();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.zahod-s-flayera")){
	lnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.vint-so-sprite")){
	dnoga();
	right();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.flikflyak")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.sprite-pra")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.sprite-lev")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.arabian")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.Cartwheel")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.vihod-na-sprite")){
	dnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.zadnee-na stoyku")){
	lnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.flyak-orig")){
	lnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.roundat-v2")){
	lnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.flyak-orig2")){
	pnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.backflip3")){
	pnoga();
	front();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.kulbit")){
	pnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.lej-hit")){
	pnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.backstab")){
	pnoga();
	right();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.perednee-hit")){
	lnoga();
	top();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.jab-right-v2")){
	pruka();
	front();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.back-around-kick")){
	pnoga();
	right();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.s-razvorota")){
	pnoga();
	right();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.jab-left-v2")){
	lruka();
	front();
}
// Only the Base-layer pronosniy states also reset zadraltime. The Base2 ones clear only the bool.
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.pronosniylevoyrukoy")){
	anim.SetBool("zadral",false);
	zadraltime = 0f;
	lruka();
	front();

}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.pronosniypravoyrukoy")){
	anim.SetBool("zadral",false);
	zadraltime = 0f;
	pruka();
	front();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base2.pronosniylevoyrukoy")){
	anim.SetBool("zadral",false);
	lruka();
	front();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base2.pronosniypravoyrukoy")){
	anim.SetBool("zadral",false);
	pruka();
	front();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.teck-vverhpravoy")){
	pnoga();
	left();
}
if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.teck-vverhlevoy")){
	lnoga();
	down();
}
// Idle and catch states leave no limb tagged "hit".
if(anim.GetCurrentAnimatorStateInfo(0).IsTag("idle")||anim.GetCurrentAnimatorStateInfo(0).IsTag("catch")){
	nothing();
}
		// The combo is a left, right, left sequence, each step within 1 s of the last. For
		// example, left at t=0 makes combo1 1, right makes it 2, and left makes it 3. On the next
		// frame "combo" is set to 1, and a "combo1" transition resets the count.
		if(((sensupravnogi.left) || (combo1 > 0))){
				if(time > 1.0f){

					cb11 = true;
					cb12 = true;
					cb13 = true;
					combo1 = 0;
					anim.SetBool("combo1",false);
				};
				if(cb11 && sensupravnogi.left){
					time = 0f;
					combo1 = combo1 +1;
					cb11 = false;
				};
				if(combo1 > 1){
					if(combo1>2){
						if(!anim.GetAnimatorTransitionInfo(0).IsUserName("combo1")){
							time = 0f;
							anim.SetInteger("combo",1);
						}else{
							cb11 = true;
							cb12 = true;
							cb13 = true;
							combo1 = 0;
							anim.SetInteger("combo",0);

						};
					}else if( sensupravnogi.left && cb13){
						time = 0f;
						combo1 = combo1+1;
						cb13 = false;
					};
				}else if( sensupravnogi.right && cb12){
						time = 0f;
						combo1 = combo1+1;
						cb12 = false;
					};
			};

	// A grab starts from "catches.catch-fire" only against an idle, low or blocking opponent
	// within 1 unit, and only when no grab is running. Both colliders and the playersclam.clamp
	// flag stay off until the opponent enters "catches.cancel".
	if (anim.GetCurrentAnimatorStateInfo(0).IsName("catches.catch-fire")){
			if(animop.GetCurrentAnimatorStateInfo(0).IsTag("idle")||animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok")  ){	
					if(Vector3.Distance(anim.transform.position, animop.transform.position) <= 1f && catched){
					anim.collider.enabled = false;
					animop.collider.enabled = false;
					playersclam.clamp = false;
					catched = false;
					// Zero delay means catches runs at once. Resetting time opens its 0.5 s break
					// window.
					InvokeRepeating("catches",0,0.03f);
					time =0.0f;

					}
			}
	}
	// Only the local fighter sets catch from R or both right sensors.
	if((Input.GetKey(KeyCode.R)|| ( sensupravruki.right && sensupravnogi.right)) && ((name == "player1" && !Network.isClient) || (Network.isClient && name == "player2"))){
			anim.SetBool("catch",true);
	}else{
		anim.SetBool("catch",false);
	}
	// With the default of 3, "zadral" turns on after 3 s of accumulated "low" time, and it turns
	// off as soon as the state leaves "low".
	if(anim.GetCurrentAnimatorStateInfo(0).IsTag("low") && zadraltime >= Vremya_dlya_zadral){
		anim.SetBool("zadral",true);
	}else{
		anim.SetBool("zadral",false);
	};
	if(anim.GetAnimatorTransitionInfo(0).IsUserName("off")){
		zadraltime = 0f;
	}
}
}
