/*
 * Runs one fighter each frame. It turns keyboard keys and the shared input classes into Animator
 * parameters for movement and attacks. It then reads the current animator state and tags this
 * fighter's own child objects "hit" or "empty" for one bone group, and sets a direction bool on
 * the opponent's Animator. A grab starts in the catches.catch-fire state: it disables colliders
 * and repeatedly calls catches(), which pulls the opponent in. Update then finishes the grab with
 * a delayed "Catch" message or cancels it, sharing the time, catchtime, pr5, cancel and catched
 * fields.
 */
using UnityEngine;

public class Jeff : MonoBehaviour 
{
	bool cb11 = true;
	bool cb12 = true;
	bool cb13 = true;
	/// <summary>
	/// Seconds since the last grab started; reset when catches() is scheduled, and catches()
	/// compares it against 0.5.
	/// </summary>
	private float time;
	private Animator anim;
	private Animator animop;
	/// <summary>
	/// Smoothed value written to "vperedfl"; each Lerp with Time.deltaTime*5 moves it part way,
	/// e.g. at 60 fps about 8%, so 0 toward 1.5 gives about 0.125 in the first frame.
	/// </summary>
	private float vpered;
	/// <summary>
	/// Smoothed value written to "vniz", pulled toward -1, 0 or 1 the same way as vpered.
	/// </summary>
	private float vniz;
	private Transform pravayanoga;
	private Transform levayanoga;
	private Transform pravayaruka;
	private Transform levayaruka;
	private Transform golova;
	private int combo1;
	/// <summary>
	/// Holds the base-layer state hash recorded in Start and again whenever an attack parameter is
	/// set.
	/// </summary>
	private int CurrentStateName;
	private float bloktime;
	/// <summary>
	/// Accumulates only while the state is tagged "low" and resets only during a transition named
	/// "off", so it can carry over after leaving "low".
	/// </summary>
	private float zadraltime;
	/// <summary>
	/// Grows every frame and is reset to 0 when a grab ends or is interrupted; Update measures the
	/// 0.5 s message delay and the 0.3 s cancel delay from that reset.
	/// </summary>
	private float catchtime;
	/// <summary>
	/// Seconds of accumulated "low" time before "zadral" is set true.
	/// </summary>
	public float Vremya_dlya_zadral = 3;
	/// <summary>
	/// True while a new grab may start; cleared when catches() is scheduled so a second
	/// InvokeRepeating is not stacked.
	/// </summary>
	private bool catched = true;
	/// <summary>
	/// Lets the first catches() tick set the "catches" parameters to 2 and 3 just once per grab.
	/// </summary>
	private bool catched2 = true;

	/// <summary>
	/// Set when the pull completes; Update then sends "Catch" after catchtime reaches 0.5, unless
	/// the opponent interrupts first.
	/// </summary>
	private bool pr5;
	private bool Catch = true;
	/// <summary>
	/// Asks Update to run the cancel branch once catchtime reaches 0.3.
	/// </summary>
	private bool cancel;

	private AnimatorStateInfo state;
	/// <summary>
	/// Root rotation at Start, reapplied every Update so animations cannot turn the fighter.
	/// </summary>
	private Quaternion startrot;

	private MultiAnimInfo mu;


	void Start()
	{
		mu = GetComponent<MultiAnimInfo>();
		// Bone paths start with this object's name, so each fighter finds its own bones;
		// GameObject.Find returns null for a missing path, and .transform then throws.
		pravayanoga = GameObject.Find(name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh").transform;
		levayanoga = GameObject.Find(name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh").transform;
		levayaruka = GameObject.Find(name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 L Clavicle").transform;
		pravayaruka = GameObject.Find(name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 R Clavicle").transform;
		golova = GameObject.Find(name + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head").transform;
		anim = GetComponent<Animator>();
		// Any fighter not named "player1" takes "player1" as its opponent.
		if (anim.name == "player1")
		{
			animop = GameObject.Find("player2").GetComponent<Animator>();
			
		}
		else
		{
			animop = GameObject.Find("player1").GetComponent<Animator>();
		}
		state = anim.GetCurrentAnimatorStateInfo(0);
		CurrentStateName = state.nameHash;
		startrot = anim.rootRotation;


	}





	/// <summary>
	/// First pass tags every "empty" object under pravayaruka as "hit"; second pass resets every
	/// "hit" object under this fighter but outside pravayaruka, leaving only that subtree active.
	/// Both passes scan all active tagged objects in the scene.
	/// </summary>
	void pruka()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(pravayaruka))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(pravayaruka) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}


	/// <summary>
	/// Same two-pass tagging as pruka, using levayaruka.
	/// </summary>
	void lruka()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(levayaruka))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(levayaruka) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}


	/// <summary>
	/// Same two-pass tagging as pruka, using pravayanoga.
	/// </summary>
	void pnoga()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(pravayanoga))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(pravayanoga) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}
	
	
	/// <summary>
	/// Same two-pass tagging as pruka, using levayanoga.
	/// </summary>
	void lnoga()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(levayanoga))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(levayanoga) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}
	
	
	/// <summary>
	/// Marks both thigh subtrees as "hit"; an object is reset only if it lies under neither of
	/// them.
	/// </summary>
	void dnoga()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if ((go.transform.IsChildOf(levayanoga) || go.transform.IsChildOf(pravayanoga)))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(levayanoga) && !go.transform.IsChildOf(pravayanoga) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}
	
	/// <summary>
	/// Same two-pass tagging as pruka, using golova.
	/// </summary>
	void head()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("empty"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(golova))
			{
				go.tag = "hit";
			}
		}
		
		c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (!go.transform.IsChildOf(golova) && go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}
	
	
	/// <summary>
	/// Resets every "hit" object under this fighter; the opponent's objects are left unchanged.
	/// </summary>
	void nothing()
	{
		GameObject[] c = GameObject.FindGameObjectsWithTag("hit"); 
		foreach (GameObject go in c)
		{
			if (go.transform.IsChildOf(transform))
			{
				
				go.tag = "empty";
			}
		}
	}


	/// <summary>
	/// Clears the other four direction bools on the opponent before setting one, so the opponent
	/// never sees two directions at once; right, top, down and front follow the same rule.
	/// </summary>
	void left()
	{
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool("left", true);
	}
	
	void right()
	{
		animop.SetBool("left", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool("right", true);
	}
	
	void top()
	{
		animop.SetBool("right", false);
		animop.SetBool("left", false);
		animop.SetBool("down", false);
		animop.SetBool("front", false);
		animop.SetBool("top", true);
	}
	
	void down()
	{
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("left", false);
		animop.SetBool("front", false);
		animop.SetBool("down", true);
	}
	
	
	void front()
	{
		animop.SetBool("right", false);
		animop.SetBool("top", false);
		animop.SetBool("down", false);
		animop.SetBool("left", false);
		animop.SetBool("front", true);
	}

	/// <summary>
	/// Called every 0.03 s. Lerp with Time.deltaTime*40 moves the opponent about two thirds of the
	/// gap per tick at 60 fps, and lands on this fighter when t reaches 1.
	/// </summary>
	void catches()
	{

		animop.transform.position = Vector3.Lerp( animop.transform.position, anim.transform.position, Time.deltaTime*40);

		if (catched2)
		{
			anim.SetInteger("catches", 2);
			animop.SetInteger("catches", 3);
			catched2 = false;
		}
		// Before 0.5 s an opponent catch or hit aborts the pull; after 0.5 s the pull completes
		// once the gap is under 0.1.
		if (time>0.5)
		{
			if (Vector3.Distance(animop.transform.position, anim.transform.position)<0.1 && Vector3.Distance(animop.transform.position, anim.transform.position)>=0)
			{
				// Snaps the opponent exactly into place, resets both "catches" parameters, re-arms
				// the grab flags and starts the pr5 wait.
				animop.transform.position = anim.transform.position;
				anim.SetInteger("catches", 0);
				animop.SetInteger("catches", 0);
				catched = true;
				catched2=true;
				catchtime=0;
				pr5=true;
				CancelInvoke("catches");
			}
		}
		else
		if (animop.GetBool("catch") || animop.GetInteger("hits")>0)
		{
			// Resetting catchtime makes Update's 0.3 s cancel wait count from this moment.
			catchtime = 0;
			cancel = true;
			
			CancelInvoke("catches");
		}
	}


	void Update () 
	{	
		 // Runs before anything reads the animator this frame.
		 anim.rootRotation = startrot;

		state = anim.GetCurrentAnimatorStateInfo(0);
		time += Time.deltaTime;
		if (state.IsTag("low"))
		{
			zadraltime += Time.deltaTime;
		}

		catchtime+=Time.deltaTime;

		// Sends "Catch" once, 0.5 s after the pull completes; clearing pr5 keeps it from
		// repeating.
		if (catchtime>=0.5f && pr5)
		{
			
			SendMessage("Catch");
			pr5 = false;
			
		}

		// Cancel branch: snaps the opponent, sets the "catches" parameters to 90 and 91 and
		// re-arms the grab flags.
		if (cancel && catchtime>=0.3f)
		{
			animop.transform.position = anim.transform.position;
			anim.SetInteger("catches", 90);
			animop.SetInteger("catches", 91);
			catched = true;
			catched2 = true;
			cancel = false;
		}
		else
		if (pr5)
		if (animop.GetBool("catch") || animop.GetInteger("hits")>0)
			{
				cancel = true;
				pr5 = false;
			}

		// When the opponent reaches catches.cancel, both "catches" parameters are reset and
		// colliders and playersclam.clamp are restored.
		if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel"))
		{
			anim.SetInteger("catches", 0);
			animop.SetInteger("catches", 0);
			anim.collider.enabled = true;
			animop.collider.enabled = true;
			playersclam.clamp = true;
		}


		if (Input.GetKey(KeyCode.V))
		{
			// While V is held this repeats every frame, sending "Catch" each time.
			anim.collider.enabled = false;
			animop.collider.enabled = false;
			playersclam.clamp = false;
			SendMessage("Catch");
		}

		if (Input.GetKey(KeyCode.N))
		{
			SendMessage("win");
		}

		if (Input.anyKey)
		{
			anim.SetBool("vstaet", true);
		}

		// Only the locally driven fighter reads input: player1 when not a network client, player2
		// when a client.
		if (name == "player1" && !Network.isClient ||  name == "player2" && Network.isClient)
		{

			if (!gamemanage.Lock)
			{
				// osx near 0.5 is neutral. Because && binds tighter than ||, the D key alone
				// passes even when usl is false.
				if (peredvijv2.osx > 0.51 && peredvijv2.usl || Input.GetKey(KeyCode.D))
				{
					vpered = Mathf.Lerp(vpered, 1.5f, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}


				if (peredvijv2.osx < 0.49 && peredvijv2.usl || Input.GetKey(KeyCode.A))
				{
					vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}


				// These checks are not exclusive, so a stick in this corner also passes the
				// earlier osx < 0.49 check and vpered steps twice toward -0.5 in one frame.
				if (peredvijv2.osy < -0.2 && peredvijv2.osx < 0.49 && peredvijv2.usl || Input.GetKey(KeyCode.Q))
				{
					vniz = Mathf.Lerp(vniz, -1, Time.deltaTime * 5);
					anim.SetFloat("vniz", vniz);
					vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}



				if (peredvijv2.osy < -0.2 && peredvijv2.osx > 0.51 && peredvijv2.usl || Input.GetKey(KeyCode.E))
				{
					vniz = Mathf.Lerp(vniz, -1, Time.deltaTime * 5);
					anim.SetFloat("vniz", vniz);
					vpered = Mathf.Lerp(vpered, 2, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}


				if (peredvijv2.osy > 0.2 && peredvijv2.osx < 0.49 && peredvijv2.usl || Input.GetKey(KeyCode.Z))
				{
					vniz = Mathf.Lerp(vniz, 1, Time.deltaTime * 5);
					anim.SetFloat("vniz", vniz);
					vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}



				if (peredvijv2.osy > 0.2 && peredvijv2.osx > 0.51 && peredvijv2.usl || Input.GetKey(KeyCode.C))
				{
					vniz = Mathf.Lerp(vniz, 1, Time.deltaTime * 5);
					anim.SetFloat("vniz", vniz);
					vpered = Mathf.Lerp(vpered, 2, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}
	

	
				// Exact float equality, so only a stick at exactly (0.5, 0) eases vpered back to
				// 0.5.
				if (peredvijv2.osx == 0.5f && peredvijv2.osy == 0)
				{
					vpered = Mathf.Lerp(vpered, 0.5f, Time.deltaTime * 5);
					anim.SetFloat("vperedfl", vpered);
				}
	


				// vniz returns to 0 only when osy is exactly 0 and none of Z, X, Q, E or C is
				// held.
				if (peredvijv2.osy == 0 && !Input.GetKey(KeyCode.Z)&& !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C))
				{
					vniz = Mathf.Lerp(vniz, 0, Time.deltaTime * 5);
					anim.SetFloat("vniz", vniz);
				}
	


				// Attacks are read unless both sensupravnogi.attach and sensupravruki.attach are
				// true.
				if (!sensupravnogi.attach || !sensupravruki.attach)
				{
					if (!sensupravruki.usl || Input.anyKey)
					{
						if (sensupravruki.right || Input.GetKeyDown(KeyCode.Y))
						{
							CurrentStateName =  state.nameHash;
							anim.SetInteger("hits", 1);
						}

						if (sensupravruki.left || Input.GetKeyDown(KeyCode.U))
						{
							CurrentStateName =  state.nameHash;
							anim.SetInteger("hits", 2);
						}
					}
					// Once an "off" transition is past 80%, hits and hits2 are cleared so the
					// attack does not fire again.
					AnimatorTransitionInfo transition = anim.GetAnimatorTransitionInfo(0);
			
					if (transition.IsUserName("off"))
					{
						if (transition.normalizedTime > 0.8f)
						{
							anim.SetInteger("hits", 0);
							anim.SetInteger("hits2", 0);
						}
					}
			
					// Checks run in order and the last SetInteger wins. For example, H with A held
					// and osx at 0.45 first sets hits2 to 3, then 5.
					if (!sensupravnogi.usl || Input.anyKey)
					{
						if (sensupravnogi.right || Input.GetKeyDown(KeyCode.H))
						{
							if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f)
							{
								CurrentStateName =  state.nameHash;
								anim.SetInteger("hits2", 3);
							}
						}
			
						if (sensupravnogi.left || Input.GetKeyDown(KeyCode.J))
						{
							if (peredvijv2.osx > 0.4f && peredvijv2.osx < 0.6f)
							{
								CurrentStateName =  state.nameHash;
								anim.SetInteger("hits2", 4);
							}
						}
			
						if (peredvijv2.osx < 0.5f && sensupravnogi.left || Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A))
						{
							CurrentStateName =  state.nameHash;
							// Uses 7 instead of 5 when the opponent is in one of the named
							// getting-up states or this state is tagged "Ulet".
							if (animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka")||animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3") || state.IsTag("Ulet"))
							{
								anim.SetInteger("hits2", 7);
							}
							else
							{
								anim.SetInteger("hits2", 5);
							}
						}

						if (peredvijv2.osx < 0.5f && sensupravnogi.right || Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A))
						{
							CurrentStateName =  state.nameHash;
							anim.SetInteger("hits2", 6);
						}

						if (peredvijv2.osx > 0.5f && sensupravnogi.right || Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.D))
						{
							CurrentStateName =  state.nameHash;
							anim.SetInteger("hits2", 8);
						}


						if (peredvijv2.osx > 0.5f && sensupravnogi.left || Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.D))
						{
							CurrentStateName =  state.nameHash;
							anim.SetInteger("hits2", 9);
						}
					}
				}
			}
		}

		// The first matching state name wins; each branch picks which bone group is tagged "hit"
		// and which direction the opponent receives.
		if (state.IsName("Base.1.5"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.flajok"))
		{
			pnoga();
			top();
		}
		else
		if (state.IsName("Base.twist6"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.twist5"))
		{
			lnoga();
			right();
		}
		else
		if (state.IsName("Base.flare2"))
		{
			dnoga();
			right();
		}
		else
		if (state.IsName("Base.flare"))
		{
			dnoga();
			right();
		}
		else
		if (state.IsName("Base.twist5"))
		{
			dnoga();
			top();
		}
		else
		if (state.IsName("Base.twist4"))
		{
			dnoga();
			top();
		}
		else
		if (state.IsName("Base.twist3"))
		{
			dnoga();
			top();
		}
		else
		if (state.IsName("Base.twist2"))
		{
			dnoga();
			top();
		}
		else
		if (state.IsName("Base.twist"))
		{
			dnoga();
			top();
		}
		else
		if (state.IsName("Base.gelic2"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.gelic"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.cuts-br-zahod"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.s ponojki-l"))
		{
			pnoga();
			left();
		}
		else
		if (state.IsName("Base.backspin2"))
		{
			dnoga();
			front();
		}
		else
		if (state.IsName("Base.backspin"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.cirle3"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.cirle2"))
		{
			dnoga();
			left();
		}	
		else
		if (state.IsName("Base.cirle"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.flare-l4"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.flare-l3"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.flare-l2"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.flare-l"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.1.5"))
		{
			dnoga();
			left();
		}
		else
		if (state.IsName("Base.lej-hit"))
		{
			pnoga();
			top();
		}
		else
		if (state.IsName("Base.backstab"))
		{
			pnoga();
			right();
		}
		else
		if (state.IsName("Base.perednee-hit"))
		{
			lnoga();
			top();
		}
		else
		if (state.IsName("Base.jab-right-v2"))
		{
			pruka();
			front();
		}
		else
		if (state.IsName("Base.back-around-kick"))
		{
			pnoga();
			right();
		}
		else
		if (state.IsName("Base.s-razvorota"))
		{
			pnoga();
			right();
		}
		else
		if (state.IsName("Base.jab-left-v2"))
		{
			lruka();
			front();
		}
		else
		if (state.IsName("Base.pronosniylevoyrukoy"))
		{
			anim.SetBool("zadral", false);
			lruka();
			front();
		}
		else
		if (state.IsName("Base.pronosniypravoyrukoy"))
		{
			anim.SetBool("zadral", false);
			pruka();
			front();
		}
		else
		if (state.IsName("Base2.pronosniylevoyrukoy"))
		{
			anim.SetBool("zadral", false);
			lruka();
			front();
		}
		else
		if (state.IsName("Base2.pronosniypravoyrukoy"))
		{
			anim.SetBool("zadral", false);
			pruka();
			front();
		}
		else
		if (state.IsName("Base.teck-vverhpravoy"))
		{
			pnoga();
			down();
		}
		else
		if (state.IsName("Base.teck-vverhlevoy"))
		{
			lnoga();
			down();
		}
		else
		if (state.IsTag("idle") || state.IsTag("catch"))
		{
			nothing();
		}
		

		if (state.IsName("catches.catch-fire"))
		{
			// A grab starts only if the opponent is tagged idle, low or blok, is within 1 unit,
			// and no grab is already running.
			if (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
			{
				if (Vector3.Distance(anim.transform.position, animop.transform.position) <=1f && catched)
				{
					anim.collider.enabled = false;
					animop.collider.enabled = false;
					playersclam.clamp = false;
					catched = false;
					// The first tick runs immediately; resetting time starts the 0.5 s window used
					// by catches().
					InvokeRepeating("catches", 0, 0.03f);
					time = 0;
				}
			}
		}


		// "catch" is rewritten every frame, so it stays true only while R or both right sensors
		// are held by the local fighter.
		if ((Input.GetKey(KeyCode.R) || sensupravruki.right && sensupravnogi.right) && (name == "player1" && !Network.isClient || name == "player2" && Network.isClient))
		{
			anim.SetBool("catch", true);
		}
		else
		{
			anim.SetBool("catch", false);
		}

		// For example, with the default 3, "zadral" turns on once 3 s of "low" time has
		// accumulated, and it is forced false otherwise.
		if (state.IsTag("low") && zadraltime>=Vremya_dlya_zadral)
		{
			anim.SetBool("zadral", true);
		}
		else
		{
			anim.SetBool("zadral", false);
		}

		if (anim.GetAnimatorTransitionInfo(0).IsUserName("off"))
		{
			zadraltime = 0;
		}
		

	}
}
