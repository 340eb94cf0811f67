/*
 * Drives one fighter's Animator each frame from keyboard keys and the static flags of peredvijv2,
 * sensupravruki and sensupravnogi, and pushes strike directions onto the opposing fighter's
 * Animator. Start finds this fighter's limb bones by path under its own name and picks the
 * opponent as whichever of player1 or player2 it is not. Update advances shared timers, runs the
 * catch and cancel sequence, and reads movement and strike input only for the locally controlled
 * fighter. It then maps the current animation state to a hit zone and a direction. catches() runs
 * through InvokeRepeating every 0.03 s and shares time, catchtime and the catched, catched2, pr5
 * and cancel flags with Update.
 */
using UnityEngine;

public class salterupr : MonoBehaviour {
	
	
	
	/// <summary>
	/// Seconds since the last reset; the catch start and the combo steps both zero it, and
	/// catches() waits 0.5 s on it.
	/// </summary>
	private float time;

	
	
	
	

		/// <summary>
		/// This fighter's Animator and the opponent's; animop is written by the direction methods
		/// and the catch code, and read for the opponent's state.
		/// </summary>
		private Animator anim;
		private Animator animop;
		/// <summary>
		/// Smoothed values eased toward targets each frame and fed to the vperedfl and vniz
		/// Animator floats.
		/// </summary>
		private float  vpered;
		private float  vniz;
		/// <summary>
		/// Bone transforms found in Start; the hit-zone methods use them as roots of the subtree to
		/// tag as hit.
		/// </summary>
		private Transform pravayanoga;
		private Transform levayanoga;
		private Transform pravayaruka;
		private Transform levayaruka;
		private Transform golova;
	

	        
	
	
	void Start () {
				
		// Each path begins with this object's name, so the bones must sit under an object of that
		// name; if Find returns null, reading .transform throws.
		pravayanoga = GameObject.Find(this.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh").transform;
		levayanoga = GameObject.Find(this.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh").transform;		
		
		levayaruka = GameObject.Find(this.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 L Clavicle").transform;
		pravayaruka = GameObject.Find(this.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 R Clavicle").transform;
		golova = GameObject.Find(this.name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head").transform;
		
		anim = GetComponent<Animator>();	
		// The opponent is chosen by name: player1 takes player2's Animator, and any other name
		// takes player1's.
		if (anim.name == "player1")
			{animop = GameObject.Find("player2").GetComponent<Animator>();}
		else
			{animop = GameObject.Find("player1").GetComponent<Animator>();}
		
		
		
		// Seeds the recorded state hash so the hits reset check has a value before the first
		// strike.
		CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;

		}
	
	
	
	

	/// <summary>
	/// Marks the R Clavicle subtree as the active hit zone: every empty-tagged object inside it
	/// becomes hit, then any hit-tagged object elsewhere on this fighter goes back to empty, so on
	/// this fighter only this limb stays hit. The search is scene-wide, but IsChildOf, which also
	/// counts the transform itself, limits the changes.
	/// </summary>
	void pruka()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
				{
				if (obj.transform.IsChildOf(pravayaruka)) {obj.tag = "hit";}
				}
			
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				// The IsChildOf(this.transform) test leaves the other fighter's hit objects
				// untouched.
				if (!obj.transform.IsChildOf(pravayaruka) && obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	/// <summary>
	/// Same two-pass retagging as pruka, rooted at the L Clavicle; pnoga, lnoga and head use the R
	/// Thigh, L Thigh and Head.
	/// </summary>
	void lruka()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
				{
				if (obj.transform.IsChildOf(levayaruka)) {obj.tag = "hit";}
				}
			
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				if (!obj.transform.IsChildOf(levayaruka) && obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	void pnoga()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
				{
				if (obj.transform.IsChildOf(pravayanoga)) {obj.tag = "hit";}
				}
			
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				if (!obj.transform.IsChildOf(pravayanoga) && obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	void lnoga()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
				{
				if (obj.transform.IsChildOf(levayanoga)) {obj.tag = "hit";}
				}
			
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				if (!obj.transform.IsChildOf(levayanoga) && obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	void head()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("empty"))
				{
				if (obj.transform.IsChildOf(golova)) {obj.tag = "hit";}
				}
			
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				if (!obj.transform.IsChildOf(golova) && obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	/// <summary>
	/// Clears this fighter's hit zone by returning all its hit-tagged objects to empty.
	/// </summary>
	void nothing()
		{
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("hit"))
				{
				if (obj.transform.IsChildOf(this.transform)) {obj.tag = "empty";}
				}
		}
	
	
	/// <summary>
	/// Sets the opponent's left flag after clearing right, top, down and front, so after any of
	/// these five methods exactly one of the five direction bools is true.
	/// </summary>
	void left()
		{
			
			animop.SetBool("right",false);
			animop.SetBool("top",false);
			animop.SetBool("down",false);
			animop.SetBool("front",false);
			
			animop.SetBool("left",true);
			
		}
	void right()
		{
			animop.SetBool("left",false);
			animop.SetBool("top",false);
			animop.SetBool("down",false);
			animop.SetBool("front",false);
			animop.SetBool("right",true);
			
		}
	void top()
		{
			animop.SetBool("right",false);
			animop.SetBool("left",false);
			animop.SetBool("down",false);
			animop.SetBool("front",false);
			animop.SetBool("top",true);
			
			
		}
		void down()
		{
			animop.SetBool("right",false);
			animop.SetBool("top",false);
			animop.SetBool("left",false);
			animop.SetBool("front",false);
			animop.SetBool("down",true);
			
		}
		void front()
		{
			animop.SetBool("right",false);
			animop.SetBool("top",false);
			animop.SetBool("down",false);
			animop.SetBool("left",false);
			animop.SetBool("front",true);
			
		}

		
	/// <summary>
	/// One-shot gates for the three combo steps and the count of steps taken; all are reset
	/// together when the combo times out or completes.
	/// </summary>
	private bool cb11= true;
	private bool cb12= true;
	private bool cb13= true;
	private int combo1;

	
	
		
	/// <summary>
	/// Name hash of the state active when the last strike was requested; the hits reset compares
	/// against it.
	/// </summary>
	private int CurrentStateName;
	
	


		


//////////catches
		
	private bool catched = true;
	/// <summary>
	/// catched arms the start of a catch, catched2 marks the first tick of catches(), catchtime
	/// times the follow-up and cancel delays, pr5 means a Catch message is pending and cancel means
	/// an interrupted catch waits to be finished.
	/// </summary>
	private bool catched2 = true;
	private float catchtime;
	private float bloktime;
	private float zadraltime;
	/// <summary>
	/// Seconds in a low-tagged state before zadral is set; editable in the Inspector.
	/// </summary>
	public float Vremya_dlya_zadral = 3f;
	private bool pr5;
	private bool cancel;
	private bool Catch = true;
		/// <summary>
		/// Runs every 0.03 s once a catch starts, pulling the opponent onto this fighter and
		/// stopping itself by CancelInvoke either on success or on interruption.
		/// </summary>
		void catches()
		{
			// The Lerp factor is frame time times 40, so it depends on frame rate: at 60 fps about
			// 0.67 of the remaining gap is closed per call.
			animop.transform.position = Vector3.Lerp(animop.transform.position, anim.transform.position,Time.deltaTime * 40);
			
			// On the first tick only, this fighter gets catches 2 and the opponent catches 3.
			if (catched2) 
				{
				anim.SetInteger("catches", 2);
				animop.SetInteger("catches", 3);

				catched2 = false;
				
				}
			
			
			// time was zeroed when the catch started, so this branch waits 0.5 s before the snap
			// can finish it.
			if (time > 0.5f)
				{
					// Within 0.1 units the opponent is snapped in place, both catches values reset
					// and the flags rearmed; pr5 with catchtime at zero makes Update send Catch
					// 0.5 s later.
					if (Vector3.Distance(animop.transform.position, anim.transform.position) < 0.1 && Vector3.Distance(animop.transform.position, anim.transform.position) >= 0)
						{				
						animop.transform.position = anim.transform.position;
						anim.SetInteger("catches", 0);
						animop.SetInteger("catches", 0);	
						catched = true;
						catched2 = true;
						catchtime = 0;
						pr5 = true;
				    	CancelInvoke("catches");
						}
				}
				else
					{
						// Before 0.5 s, the opponent holding catch or starting a hit aborts the
						// catch; Update plays the cancel 0.3 s later.
						if (animop.GetBool("catch") || animop.GetInteger("hits")>0)
						{
						catchtime = 0f;
						cancel = true;
						
				    	CancelInvoke("catches");
						}
					}
		}
		
		

	void Update () 
	{
				
		
		time +=  Time.deltaTime;
		

		
		
		bloktime +=  Time.deltaTime;
		
		// zadraltime grows only while in a low-tagged state and is zeroed in idle, idle2, blok and
		// catch states further down.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag("low"))
			
			{

			zadraltime +=  Time.deltaTime;
			
			}
		
		
		catchtime +=  Time.deltaTime;

		// Sends Catch once, 0.5 s after a successful catch; clearing pr5 stops it repeating.
		if (catchtime >= 0.5f && pr5)
			{
				SendMessage("Catch");
				pr5 = false;
			}
		
		// An interrupted catch finishes 0.3 s after catchtime was zeroed by snapping the opponent
		// here and setting catches 90 and 91. When the cancel comes from the pending-message
		// branch below, catchtime is not zeroed, so this can run on the next frame.
		if (cancel && catchtime >= 0.3f)
			{
				animop.transform.position = anim.transform.position;
				anim.SetInteger("catches", 90);
				animop.SetInteger("catches", 91);			
				catched = true;
				catched2 = true;
				
				cancel = false;
			}
			else
				{
				
				// While the Catch message is still pending, the opponent holding catch or hitting
				// turns it into a cancel instead.
				if (pr5)
					{
						if (animop.GetBool("catch") || animop.GetInteger("hits")>0)
							{
								cancel = true;
								pr5 = false;
							}
					
					
					}
				
				}
		
		
		// Once the opponent reaches catches.cancel, both sides return to catches 0, colliders come
		// back and the static playersclam.clamp is set true again.
		if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel"))
			{
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				
				
				anim.collider.enabled = true;
				animop.collider.enabled = true;

				playersclam.clamp = true;
			}
		
		
		
		// V forces a catch: colliders off and the clamp released before sending Catch; this check
		// is outside the local-fighter test.
		if (Input.GetKey(KeyCode.V)) 
			{
				anim.collider.enabled = false;
				animop.collider.enabled = false;

				playersclam.clamp = false;


				SendMessage("Catch");
			}
		
		
		if (Input.GetKey(KeyCode.N)) 
			{
				SendMessage("win");
				
			}
		
		
		
		
		
			// vstaet is set on any key and never cleared here.
			if(Input.anyKey)
				{
					anim.SetBool("vstaet",true);
				}
		
		
		
		
// 										UPRAVLENIE
// ДЕЙСТВИЯ КИНЕКТА
		if(name == "player1" && !Network.isClient || Network.isClient && name == "player2")
		{
			
				
			
			
			
			
			
			
				
			
			
			// osx near 0.5 is neutral, with a dead band from 0.49 to 0.51; usl gates the sensor,
			// while the key works alone because && binds before ||. Easing uses frame time times
			// 5: at 60 fps, vpered from 0 toward 1.5 reaches 0.125 after the first frame.
			if( peredvijv2.osx > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.D))
				{				
					vpered =  Mathf.Lerp(vpered,1.5f,Time.deltaTime *5);
					anim.SetFloat("vperedfl", vpered);
				}
			if( peredvijv2.osx < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.A))
				{				
					vpered =  Mathf.Lerp(vpered,-0.5f,Time.deltaTime *5);
					anim.SetFloat("vperedfl", vpered);
				}
			

			
			// Q and E, or osy below -0.2 on either side of the dead band, ease vniz toward -1
			// while moving vpered toward -0.5 or 2.
			if( peredvijv2.osy < -0.2f && peredvijv2.osx < 0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Q))
			{				
				vniz =  Mathf.Lerp(vniz,-1f,Time.deltaTime *5);
				anim.SetFloat("vniz", vniz);
				vpered =  Mathf.Lerp(vpered,-0.5f,Time.deltaTime *5);
				anim.SetFloat("vperedfl", vpered);
			}				
			
			
			if( peredvijv2.osy < -0.2f && peredvijv2.osx > 0.51f && peredvijv2.usl || Input.GetKey(KeyCode.E))
			{				
				vniz =  Mathf.Lerp(vniz,-1f,Time.deltaTime *5);
				anim.SetFloat("vniz", vniz);
				vpered =  Mathf.Lerp(vpered,2f,Time.deltaTime *5);
				anim.SetFloat("vperedfl", vpered);
			}
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			
			// Z and C, or osy above 0.2, ease vniz toward +1 with the same vpered targets as Q and
			// E.
			if( peredvijv2.osy > 0.2f && peredvijv2.osx < 0.49f && peredvijv2.usl|| Input.GetKey(KeyCode.Z))
			{				
				vniz =  Mathf.Lerp(vniz,1f,Time.deltaTime *5);
				anim.SetFloat("vniz", vniz);
				vpered =  Mathf.Lerp(vpered,-0.5f,Time.deltaTime *5);
				anim.SetFloat("vperedfl", vpered);
			}	
			
			
			if( peredvijv2.osy > 0.2f && peredvijv2.osx > 0.51f  && peredvijv2.usl|| Input.GetKey(KeyCode.C))
			{				
				vniz =  Mathf.Lerp(vniz,1f,Time.deltaTime *5);
				anim.SetFloat("vniz", vniz);vpered =  Mathf.Lerp(vpered,2f,Time.deltaTime *5);
				anim.SetFloat("vperedfl", vpered);
				
			}
			
			// Neutral only on exact sensor rest values; keys are not checked, so with the sensor
			// at rest and D held both this and the D branch run, and this one is applied last.
			if( peredvijv2.osx == 0.5f && peredvijv2.osy == 0f)
				{				
					vpered =  Mathf.Lerp(vpered,0.5f,Time.deltaTime *5);
					anim.SetFloat("vperedfl", vpered);

				}
			
			// vniz eases back only when osy is exactly zero and Z, X, Q, E and C are released.
			if( peredvijv2.osy == 0.0f && !Input.GetKey(KeyCode.Z) && !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C))
				{				
					vniz =  Mathf.Lerp(vniz,0f,Time.deltaTime *5);
					anim.SetFloat("vniz", vniz);
				}
			
			
			
			
			
			
				// Strike input is read when either attach flag is false.
				if(!sensupravnogi.attach || !sensupravruki.attach)
			{
				
				
				
				// Hand strikes start only from hits 0 and outside an off transition: Y or the
				// right flag gives hits 1, U or the left flag gives hits 2, and if both fire in
				// one frame the later value 2 wins. Each stores the current state hash for the
				// reset below.
				if(!sensupravruki.usl || Input.anyKey)
					{		
						if(anim.GetInteger("hits") == 0)
							{
								if(!anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
									{
										if(sensupravruki.right || Input.GetKeyDown(KeyCode.Y))
											{			
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												anim.SetInteger("hits",1);				
											}
										
									
											if(sensupravruki.left || Input.GetKeyDown(KeyCode.U))
											{			
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												anim.SetInteger("hits",2);				
											}
									}
							}
					}
				
				// Clears hits and hits2 in an off transition whose source differs from the state
				// recorded at the request, or in any of transition, so an off transition leaving
				// the state where the request was made does not clear it.
				if((anim.GetAnimatorTransitionInfo(0).IsUserName("off") && CurrentStateName != anim.GetCurrentAnimatorStateInfo(0).nameHash) || anim.GetAnimatorTransitionInfo(0).IsUserName("of"))
					{	
						anim.SetInteger("hits",0);
						anim.SetInteger("hits2",0);
					}
				
				
				

				// Leg strikes are gated on hits, not hits2, being 0.
				if(!sensupravnogi.usl || Input.anyKey)
					{
						if(anim.GetInteger("hits") == 0)
							{
								if(!anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
									{
										if(sensupravnogi.right || Input.GetKeyDown(KeyCode.H))
											{
												// H and J alone give hits2 3 or 4 only while osx is
												// between 0.4 and 0.6.
												if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f)
													{
														CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
														anim.SetInteger("hits2",3);				
													}		
											}
	
		
										if(sensupravnogi.left || Input.GetKeyDown(KeyCode.J))
											{
												if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f)
													{
														CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
														anim.SetInteger("hits2",4);				
													}
											}
										
										// The directional checks run after that and overwrite it:
										// with osx at 0.5, H held with A first sets 3, then 5
										// here, or 7 if the opponent is in one of the three named
										// states or an Ulet-tagged state.
										if(peredvijv2.osx < 0.5f && sensupravnogi.left ||  Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A))
											{
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												if(animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3") || animop.GetCurrentAnimatorStateInfo(0).IsTag("Ulet"))
													{
													anim.SetInteger("hits2",7);					
													}
												else
													{
													anim.SetInteger("hits2",5);	
													}
													
												
											}
										// J with A gives 6, J with D gives 8 and H with D gives 9;
										// on the sensor path osx below or above 0.5 picks the
										// side.
										if(peredvijv2.osx < 0.5f && sensupravnogi.right ||  Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A))
											{
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												anim.SetInteger("hits2",6)	;										
											}	
										
										
										if(peredvijv2.osx > 0.5f && sensupravnogi.right || Input.GetKeyDown(KeyCode.J) &&  Input.GetKey(KeyCode.D))
											{
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												anim.SetInteger("hits2",8);									
											}
										
										if(peredvijv2.osx > 0.5f && sensupravnogi.left || Input.GetKeyDown(KeyCode.H) &&  Input.GetKey(KeyCode.D))
											{
												CurrentStateName = anim.GetCurrentAnimatorStateInfo(0).nameHash;
												anim.SetInteger("hits2",9);									
											}

									}
							}
						
					}
			}
		}
		

		
// ЗОНЫ УДАРА
	
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.lej-hit"))
			{
				// Each named strike state selects one limb as the hit zone and one direction on
				// the opponent: here the R Thigh and top.
				pnoga();
				top();
				
				
				
			}
		
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.backstab"))
			{
				lruka();
				left();
			}
			
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.perednee-hit"))
			{
				lnoga();
				top();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.jab-right-v2"))
			{
				// In Base.jab-right-v2 the R Clavicle subtree is tagged hit and left becomes the
				// opponent's only set direction bool.
				pruka();
				left();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.back-around-kick"))
			{
				pnoga();
				right();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.s-razvorota"))
			{
				pnoga();
				right();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.jab-left-v2"))
			{
				lruka();
				right();
			}
		
		//kombo
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.pronosniylevoyrukoy")  || anim.GetCurrentAnimatorStateInfo(0).IsName("Base2.pronosniylevoyrukoy") )
			{
				// The pronosniy states in Base or Base2 also clear zadral and its timer before
				// tagging; zadral is written again at the end of Update.
				anim.SetBool("zadral",false);
				zadraltime = 0f;
				lruka();
				front();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.pronosniypravoyrukoy") || anim.GetCurrentAnimatorStateInfo(0).IsName("Base2.pronosniypravoyrukoy") )
			{
				anim.SetBool("zadral",false);
				zadraltime = 0f;
				pruka();
				front();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.teck-vverhpravoy"))
			{
				pnoga();
				down();
			}
		
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Base.teck-vverhlevoy"))
			{
				lnoga();
				down();
			}
		

		// Idle and catch states clear this fighter's hit zone; states not listed keep whatever
		// tags were last set.
		if(anim.GetCurrentAnimatorStateInfo(0).IsTag("idle") || anim.GetCurrentAnimatorStateInfo(0).IsTag("catch"))
			{
				nothing();
			}

		
		
		
		
		
		//combo
		
		
	

		if (sensupravnogi.left || combo1 >0)
		{
			// More than 1 s since the last step drops the whole combo.
			if (time > 1 )
				{
				cb11 = true;
				cb12 = true;
				cb13 = true;
				combo1 = 0;
				anim.SetBool("combo1", false);		
				}
			
		
			// Steps: left sets combo1 to 1, then right to 2, then left to 3; each step zeroes
			// time, so the next must come within 1 s.
			if (cb11 && sensupravnogi.left)
					{
					time = 0;
					combo1 += 1;
					cb11 = false;
					}
						
			if(combo1 >1)
			{
				
				
				// At 3, combo is held at 1 and time kept at 0 each frame, which blocks the
				// timeout, until the combo1 transition runs and resets everything.
				if (combo1 >2)
				{
					if(!anim.GetAnimatorTransitionInfo(0).IsUserName("combo1"))
						{
							time = 0;
							anim.SetInteger("combo", 1);
						}
					else
						{
							cb11 = true;
							cb12 = true;
							cb13 = true;
							combo1 = 0;
							anim.SetInteger("combo", 0);
						}
				}
				else
					if (sensupravnogi.left && cb13)
						{
							time = 0;
							combo1 += 1;
							cb13 = false;
						}
				
			}
			else
				{
					if(sensupravnogi.right && cb12)
					{
						time = 0;
						combo1 += 1;
						cb12 = false;
					}
				}
		
			}
		
		
		
		
		
		
		
		// A catch starts from catches.catch-fire only if the opponent is in an idle, low or blok
		// state within 1 unit; clearing catched keeps it from restarting until the catch ends.
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("catches.catch-fire"))
		{
			if (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
				{
					if (Vector3.Distance(anim.transform.position, animop.transform.position) <= 1 && catched)
						{
						
							anim.collider.enabled = false;
							animop.collider.enabled = false;

							playersclam.clamp = false;

							catched = false;
							
				    		// catches runs at once and then every 0.03 s; zeroing time starts its
				    		// 0.5 s wait.
				    		InvokeRepeating("catches", 0f, 0.03f);
							time = 0;
						}
				}
			
		}
		
		// && binds first: R alone, or both right sensors, for the local fighter only.
		if((Input.GetKey(KeyCode.R) || sensupravruki.right && sensupravnogi.right) && (name == "player1" && !Network.isClient || Network.isClient && name == "player2"))
			{				
				anim.SetBool("catch",true);
			}
		else
			{
				// The catch bool is cleared every frame the condition fails, including on the
				// fighter that is not locally controlled.
				anim.SetBool("catch",false);
			}
		
		
		// Resting, blocking and catch states zero both timers, so bloktime and zadraltime count
		// time spent in other states.
		if(anim.GetCurrentAnimatorStateInfo(0).IsTag("idle2") || anim.GetCurrentAnimatorStateInfo(0).IsTag("blok") || anim.GetCurrentAnimatorStateInfo(0).IsTag("catch") || anim.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
			{
				bloktime = 0;
				zadraltime = 0;
			}
		
		
		
		if((Input.GetKey(KeyCode.B) || peredvijv2.centre && (sensupravruki.centre || sensupravnogi.centre)) && (name == "player1" && !Network.isClient || Network.isClient && name == "player2"))
			{				
				
				// From idle or blok, B sets blok and restarts bloktime; from other states it
				// clears blok, except that a low state after 3 s of bloktime sets it again.
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("idle") || anim.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
					{
						bloktime	= 0;	
					anim.SetBool("blok",true);
					}
				else
					{anim.SetBool("blok",false);}
				
				if(anim.GetCurrentAnimatorStateInfo(0).IsTag("low") && bloktime >=3f)
					{anim.SetBool("blok",true);}
			}
		else
			{				
				anim.SetBool("blok",false);				
			}
		
		
		// With the default of 3, zadral turns on after 3 s in low states without passing an idle,
		// idle2, blok or catch state; this is the last zadral write of the frame.
		if(anim.GetCurrentAnimatorStateInfo(0).IsTag("low") && zadraltime >= Vremya_dlya_zadral)
			{anim.SetBool("zadral",true);}
		else
			{anim.SetBool("zadral",false);}
		
		
		
		
	}
	
	
	
	
	
	
}
