/*
 * Drives one fighter's Animator each frame from stick axes, touch flags or keys, and runs that
 * fighter's grab. Only the local fighter reads movement and attack input, which becomes the
 * vperedfl and vniz floats and the hits/hits2 codes sent through muan. A grab starts from the
 * catches.catch-fire state: Update schedules catches every 0.03 s to pull the opponent in and snap
 * both together. Update then waits 0.5 s and sends Catch, or plays the break-free pair if the
 * opponent grabs or hits first. Block and zadral flags come from timers kept per animator state
 * tag.
 */
using UnityEngine;

public class Ralph : MonoBehaviour {
    
    public GameObject Dubinka1;
	public GameObject Dubinka2;

	/// <summary>
	/// Seconds since the current grab began; zeroed when catches is scheduled, and catches only
	/// checks the snap distance once this passes 0.5.
	/// </summary>
	float time;
	Animator anim;
	Animator animop;
	float vpered;
	float vniz;
	int combo1;
	int CurrentStateName;	
	/// <summary>
	/// bloktime and zadraltime are zeroed each frame the state is tagged idle, idle2, blok or
	/// catch; zadraltime only grows while the state is tagged low.
	/// </summary>
	float bloktime;
	float zadraltime;
	/// <summary>
	/// Zeroed by catches at a snap or a break, so the 0.5 s hand-over and 0.3 s break delays in
	/// Update count from that moment.
	/// </summary>
	float catchtime;
	bool cb11 = true;
	bool cb12 = true;
	bool cb13 = true;
	/// <summary>
	/// catched true means no grab is running and guards the InvokeRepeating call; catched2 makes
	/// catches send the 2/3 codes only on its first call.
	/// </summary>
	bool catched = true;
	bool catched2 = true;
	/// <summary>
	/// Seconds in a low-tagged state before zadral is set; with the default 3, zadral turns on
	/// after 3 s held low.
	/// </summary>
	public float Vremya_dlya_zadral = 3; 
	bool pr5;
	bool cancel;
	AnimatorStateInfo state;
	/// <summary>
	/// Captured once in Start and written back at the top of every Update, so the root rotation
	/// never drifts.
	/// </summary>
	Quaternion startrot;
	private bool Catch = true;
	MultiAnimInfo muan;

	// Use this for initialization
	void Start () {
		muan = GetComponent<MultiAnimInfo>();
		anim = GetComponent<Animator>();
		// The opponent is found by GameObject name, so a fighter not named player1 always takes
		// player1 as its opponent.
		if(anim.name=="player1")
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
		// Exactly one of the two Dubinka objects stays active, chosen by the rejim value.
		if(Viborpers.rejim!="surv")
		{
			Dubinka2.SetActive(false);
		}
		else
		{
			Dubinka1.SetActive(false);
		}
	}
	/// <summary>
	/// Runs by InvokeRepeating every 0.03 s; each call pulls the opponent a Lerp step toward this
	/// fighter, and at 0.0167 s per frame the factor 40*deltaTime is about 0.67 of the gap.
	/// </summary>
	void catches()
	{
		animop.transform.position = Vector3.Lerp(animop.transform.position, anim.transform.position, Time.deltaTime*40);
		if(catched2)
		{
			anim.SetInteger("catches", 2);
			animop.SetInteger("catches", 3);
			catched2 = false;
		}
		// After 0.5 s the grab completes once the gap is under 0.1: positions snap, codes clear,
		// pr5 starts the hand-over and repeating stops. Before 0.5 s, an opponent grab or hit sets
		// cancel instead.
		if(time>0.5f)
		{
			if(Vector3.Distance(animop.transform.position, anim.transform.position)<0.1&&Vector3.Distance(animop.transform.position, anim.transform.position)>=0)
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
		else if(animop.GetBool("catch") || animop.GetInteger("hits")>0)
		{
			catchtime = 0;
			cancel = true;
			CancelInvoke("catches");
		}
	}
	// Update is called once per frame
	void Update () {
		anim.rootRotation = startrot;
		state = anim.GetCurrentAnimatorStateInfo(0);
		time += Time.deltaTime;
		bloktime += Time.deltaTime;
		if(state.IsTag("low"))
		{
			zadraltime += Time.deltaTime;
		}	
		catchtime +=Time.deltaTime;
		// A finished grab is handed to the throw script 0.5 s after the snap. A broken one waits
		// 0.3 s, then plays the break-free pair 90/91; the opponent grabbing or hitting before
		// the hand-over breaks it too.
		if(catchtime>=0.5f && pr5)
		{
			SendMessage("Catch");
			pr5 = false;
		}
		if(cancel && catchtime>=0.3f)
		{
			animop.transform.position = anim.transform.position;
			anim.SetInteger("catches", 90);
			animop.SetInteger("catches", 91);
			catched = true;
			catched2 = true;
			cancel = false;
		}
		else if(pr5 && (animop.GetBool("catch") || animop.GetInteger("hits")>0))
		{
			cancel = true;
			pr5 = false;
		}
		// The opponent's cancel state restores the colliders and clamp switched off for the grab.
		if(animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel"))
		{
			anim.SetInteger("catches", 0);
			animop.SetInteger("catches", 0);
			anim.collider.enabled = true;
			animop.collider.enabled = true;
			playersclam.clamp = true;
		}
		// State tag 13 eases playback speed toward 1.1, any other toward 1; at 3*deltaTime the
		// change takes several frames.
		if(!state.IsTag("13"))
		{
			anim.speed = Mathf.Lerp(anim.speed, 1, Time.deltaTime*3);
			}
		else
		{
			anim.speed = Mathf.Lerp(anim.speed, 1.1f, Time.deltaTime*3);
		}
		// Requiring Dubinka1 to be active makes the swap happen once, past 45% of env2.
		if(state.IsName("env2") && (state.normalizedTime)>0.45f&&Dubinka1.activeSelf)
		{
			Dubinka1.SetActive(false);
			Dubinka2.SetActive(true);
		}



		// Local-control test: player1 on a host or offline instance, player2 on a client.
		if((name=="player1"&&!Network.isClient)||(Network.isClient&&name=="player2"))
		{
		if(!gamemanage.Lock)
		{
	// Each push eases vpered toward its target at 15*deltaTime; at 60 fps that is 0.25 of the gap,
	// so from 0.5 toward 1.5 it reaches 0.75 after one frame.
	if(peredvijv2.osx>0.51f && peredvijv2.usl || Input.GetKey(KeyCode.D))
		{
			vpered = Mathf.Lerp(vpered, 1.5f, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}
		if(peredvijv2.osx<0.49f && peredvijv2.usl || Input.GetKey(KeyCode.A))
		{
			vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}

		if(peredvijv2.osy<-0.2f && peredvijv2.osx<0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Q))
		{
			vniz = Mathf.Lerp(vniz, -1, Time.deltaTime*15);
			anim.SetFloat("vniz", vniz);
			vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}
		if(peredvijv2.osy<-0.2f && peredvijv2.osx>0.51f && peredvijv2.usl || Input.GetKey(KeyCode.E))
		{
			vniz = Mathf.Lerp(vniz, -1, Time.deltaTime*15);
			anim.SetFloat("vniz", vniz);
			vpered = Mathf.Lerp(vpered, 2, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}
		if(peredvijv2.osy>0.2f && peredvijv2.osx<0.49f && peredvijv2.usl || Input.GetKey(KeyCode.Z))
		{
			vniz = Mathf.Lerp(vniz, 1, Time.deltaTime*15);
			anim.SetFloat("vniz", vniz);
			vpered = Mathf.Lerp(vpered, -0.5f, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}
		if(peredvijv2.osy>0.2f && peredvijv2.osx>0.51f && peredvijv2.usl || Input.GetKey(KeyCode.C))
		{
			vniz = Mathf.Lerp(vniz, 1, Time.deltaTime*15);
			anim.SetFloat("vniz", vniz);
			vpered = Mathf.Lerp(vpered, 2, Time.deltaTime*15);
			anim.SetFloat("vperedfl", vpered);
		}
			// Exact equality means only a centred stick eases vpered back to 0.5, the neutral
			// value used below.
			if(peredvijv2.osx==0.5f&&peredvijv2.osy==0)
			{
				vpered = Mathf.Lerp(vpered, 0.5f, Time.deltaTime*15);
				anim.SetFloat("vperedfl", vpered);
			}
			// vniz eases to 0 only while osy is exactly 0 and none of the listed keys is held.
			if(peredvijv2.osy==0 && !Input.GetKey(KeyCode.Z) && !Input.GetKey(KeyCode.X) && !Input.GetKey(KeyCode.Q) && !Input.GetKey(KeyCode.E) && !Input.GetKey(KeyCode.C))
			{	
				vniz = Mathf.Lerp(vniz, 0, Time.deltaTime*5);
				anim.SetFloat("vniz", vniz);
			}

		// vperedfl below 0.43 sets R, above 0.57 sets L; the band between, around the neutral 0.5,
		// leaves both false.
		if (!sensupravnogi.attach || !sensupravruki.attach)
		{
			bool L = false;
			bool R = false;
			if(anim.GetFloat("vperedfl")<0.43f)
			{
				R = true;	
			}
			else if(anim.GetFloat("vperedfl")>0.57f)
			{
				L = true;
			}

			
			// Plain hits 1 and 2 need the neutral band; 3 to 6 combine a direction with the right
			// or left input, or Y/U with A or D held.
			if(!sensupravruki.usl || Input.anyKey)
			{
			if(sensupravruki.right || Input.GetKeyDown(KeyCode.Y))
			{
				if(!L && !R)
				{
					muan.ComboAdd("hits", 1);
				}
				
			}
			if(sensupravruki.left || Input.GetKeyDown(KeyCode.U))
			{
				if(!L && !R)
				{
					muan.ComboAdd("hits", 2);
				}
			}
			if((R && sensupravruki.right)||(Input.GetKeyDown(KeyCode.Y)&&Input.GetKey(KeyCode.A)))
			{
				muan.ComboAdd("hits", 3);
			}
			if((R && sensupravruki.left)||(Input.GetKeyDown(KeyCode.U)&&Input.GetKey(KeyCode.A)))
			{
				muan.ComboAdd("hits", 4);
			}
			if((L && sensupravruki.right)||(Input.GetKeyDown(KeyCode.Y)&&Input.GetKey(KeyCode.D)))
			{
				muan.ComboAdd("hits", 5);
			}
			if((L &&sensupravruki.left)||(Input.GetKeyDown(KeyCode.U)&&Input.GetKey(KeyCode.D)))
			{
				muan.ComboAdd("hits", 6);
			}
		
			}

			// A transition named off or of clears both hit codes so a finished attack does not
			// fire again.
			AnimatorTransitionInfo aniinfo = anim.GetAnimatorTransitionInfo(0);
			if(aniinfo.IsUserName("off") || aniinfo.IsUserName("of"))
            {
			anim.SetInteger("hits", 0);
			anim.SetInteger("hits2", 0);
			}
			// Kick codes 3 and 4 need osx between 0.4 and 0.6; 5, 6, 8 and 9 combine direction and
			// side as the hand codes do.
			if(!sensupravnogi.usl || Input.anyKey)
			{
			if(sensupravnogi.right || Input.GetKeyDown(KeyCode.H))
			{
				if(peredvijv2.osx>0.4f &&peredvijv2.osx<0.6f )
				{
					muan.ComboAdd("hits2", 3);
				}
			}
			if(sensupravnogi.left || Input.GetKeyDown(KeyCode.J))
			{
				if(peredvijv2.osx>0.4f &&peredvijv2.osx<0.6f )
				{
					muan.ComboAdd("hits2", 4);
				}
			}
			// Against an opponent in one of these states, or while this fighter is tagged Ulet,
			// hits2 is set to 7 directly instead of passing through ComboAdd.
			if((R && sensupravnogi.left)||(Input.GetKeyDown(KeyCode.H)&&Input.GetKey(KeyCode.A)))
			{
				if(animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo")||
				   animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka")||
				   animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3")||state.IsTag("Ulet"))
				{
					anim.SetInteger("hits2", 7);
				}
				else
				{
					muan.ComboAdd("hits2", 5);

				}
			}
			if((R &&sensupravnogi.right)||(Input.GetKeyDown(KeyCode.J)&&Input.GetKey(KeyCode.A)))
			{
				muan.ComboAdd("hits2", 6);
			}
			if((L && sensupravnogi.right)||(Input.GetKeyDown(KeyCode.J)&&Input.GetKey(KeyCode.D)))
			{
				muan.ComboAdd("hits2", 8);
			}
			if((L && sensupravnogi.left)||(Input.GetKeyDown(KeyCode.H)&&Input.GetKey(KeyCode.D)))
			{
				muan.ComboAdd("hits2", 9);
			}
		
    		}
    		}


		}
        }

        // The grab starts only against an opponent tagged idle, low or blok within 1 unit, and
        // only when no grab is running; colliders and the clamp stay off until a cancel state or
        // brcatch turns them back on.
        if (state.IsName("catches.catch-fire"))
        {
            if (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") || animop.GetCurrentAnimatorStateInfo(0).IsTag("low") || animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))
                if (Vector3.Distance(anim.transform.position, animop.transform.position) <= 1 && catched)
                {
                    anim.collider.enabled = false;
                    animop.collider.enabled = false;
                    playersclam.clamp = false;
                    catched = false;
                    InvokeRepeating("catches", 0, 0.03f);
                    time = 0;
				
                }
        }
        if(((Input.GetKey(KeyCode.R)||(sensupravruki.right && sensupravnogi.right))))
        {
			// Only the local fighter can set catch from this input; the other fighter's catch
			// stays false here.
			if((name=="player1"&&!Network.isClient)||(Network.isClient&&name=="player2"))
			{
            anim.SetBool("catch", true);
			}
			else
			{
            anim.SetBool("catch", false);
			}
        }
        else
        {
            anim.SetBool("catch", false);
		}
		// Being in a neutral, blocking or grabbing state clears both timers, so a low-tagged state
		// has to last uninterrupted to reach them.
		if(state.IsTag("idle2")||state.IsTag("blok")||state.IsTag("catch")||state.IsTag("idle")) 
		{
			bloktime = 0;
			zadraltime = 0;
		}
		if(((Input.GetKey(KeyCode.B)) || (peredvijv2.centre && ((sensupravruki.centre)||(sensupravnogi.centre)))))
		{
			if((name=="player1"&&!Network.isClient)||(Network.isClient&&name=="player2"))
			{
			// Block starts from idle or blok, and from a low state only after bloktime reaches 3
			// s.
			if(state.IsTag("idle")||state.IsTag("blok"))
			{
				bloktime = 0;
				anim.SetBool("blok", true);  
			}
			else
				anim.SetBool("blok", false);
			if(state.IsTag("low")&&bloktime>=3)
			{
				anim.SetBool("blok", true);
			}
			}
			else
			{
				anim.SetBool("blok", false);
			}
		}
		else
		{
			anim.SetBool("blok", false); 
		}
        // zadral is re-evaluated every frame, so it turns off as soon as the state leaves low or
        // zadraltime is cleared.
        if (((state.IsTag("low") && zadraltime >= Vremya_dlya_zadral)))
        {
            anim.SetBool("zadral", true);
        }
        else
        {
            anim.SetBool("zadral", false);
        }
    }
}
