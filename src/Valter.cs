/*
 * Drives one fighter's Animator each frame from keyboard keys and the static touch-control
 * classes, and coordinates a grab with the opponent's Animator, which Start finds by the other
 * player object's name. Update smooths stick input into the vperedfl and vniz parameters, queues
 * punches and kicks through MultiAnimInfo.ComboAdd, and sets the catch, blok and zadral flags.
 * Only the local player object reads that input: player1 when not a network client, player2 on a
 * client. A grab begins in Update, then catches runs every 0.03 s to pull the opponent in. Both
 * methods share time, catchtime, pr5, cancel, catched and catched2 to end either with a Catch
 * message or with the cancel poses.
 */
using UnityEngine;

public class Valter : MonoBehaviour 
{
	private Animator anim; 
	private Animator animop; 
	private bool cb11=true;
	private bool cb12=true;
	private bool cb13=true;
	private float time;
	private float vpered;
	private float vniz;
	private int combo1;
	private int CurrentStateName;
	private float bloktime;
	/// <summary>
	/// Seconds spent in a state tagged "low" before the zadral flag is set.
	/// </summary>
	public float Vremya_dlya_zadral=3;
	/// <summary>
	/// Grows only while in a "low" state and is reset in the idle, idle2, blok and catch tags.
	/// </summary>
	private float zadraltime;
	private float catchtime;
	/// <summary>
	/// Set when the pull-in finishes; Update then sends Catch once after 0.5 s unless the opponent
	/// attacks first.
	/// </summary>
	private bool pr5;
	private bool Catch=true;
	private bool cancel;
	/// <summary>
	/// True while no grab is in progress; it gates the start of a new pull-in.
	/// </summary>
	private bool catched=true;
	/// <summary>
	/// True until the first catches call sets the grab animator integers, so they are set once per
	/// grab.
	/// </summary>
	private bool catched2=true;
	private AnimatorStateInfo state;
	/// <summary>
	/// Root rotation captured at start and forced back every frame.
	/// </summary>
	private Quaternion startrot;
	private MultiAnimInfo muan;
	 void Start () 
	{
		muan=GetComponent<MultiAnimInfo>();
		anim = GetComponent<Animator>();
		if (anim.name=="player1"){
		animop= GameObject.Find ("player2").GetComponent<Animator>();
		}
		else{
		animop= GameObject.Find ("player1").GetComponent<Animator>();
		}
		state = anim.GetCurrentAnimatorStateInfo(0);
		CurrentStateName = state.nameHash;
		startrot = anim.rootRotation;
	
	}

	void catches(){
		// Moves the opponent a fraction of the gap on each call; with a 1/60 s frame, t is about
		// 0.67, so roughly two thirds of the remaining distance is closed.
		animop.transform.position=Vector3.Lerp(animop.transform.position,anim.transform.position,Time.deltaTime*40);
		if (catched2==true){
		anim.SetInteger("catches" , 2);
		animop.SetInteger("catches" , 3);
		catched2=false;}
		// For the first 0.5 s the grab can be interrupted; after that it keeps repeating until the
		// opponent is within 0.1 units, then snaps and ends.
		if (time>0.5){
			if (Vector3.Distance(animop.transform.position,anim.transform.position)<0.1f && Vector3.Distance(animop.transform.position,anim.transform.position)>=0){
			animop.transform.position=anim.transform.position;
			anim.SetInteger("catches" , 0);
			animop.SetInteger("catches" , 0);
			catched=true;
			catched2=true;
			catchtime=0;
			pr5=true;
			CancelInvoke("catches");
			}
		}
		else if (animop.GetBool("catch") || animop.GetInteger("hits")>0){
			catchtime=0;
			cancel=true;
			CancelInvoke("catches");
		}
	}
	
	void Update () 
	{

		if (Input.GetKeyUp(KeyCode.Delete)){
			anim.Play("Base.capo-vityajka2");
		}

		// Resets root rotation each frame so root motion never turns the character.
		anim.rootRotation=startrot;

		state = anim.GetCurrentAnimatorStateInfo(0);


		time+=Time.deltaTime;
		bloktime+=Time.deltaTime;
		if (state.IsTag("low")){zadraltime+=Time.deltaTime;}


		catchtime+=Time.deltaTime;
		// Speed eases back toward 1, or 1.1 in states tagged "13", at a rate of 3 per second.
		if (!state.IsTag("13"))anim.speed=Mathf.Lerp(anim.speed,1,Time.deltaTime*3);
		else anim.speed=Mathf.Lerp(anim.speed,1.1f,Time.deltaTime*3);
		if (catchtime>=0.5f && pr5==true){
			SendMessage("Catch");
			
			pr5=false;
		}
		// On a cancel, the opponent is snapped onto this fighter and both get the cancel codes 90
		// and 91, which also re-arms catched and catched2.
		if (cancel==true && catchtime>=0.3f){
			animop.transform.position=anim.transform.position;
			anim.SetInteger("catches" , 90);
			animop.SetInteger("catches" , 91);
			catched=true;
			catched2=true;
			cancel=false;
		}
		else if (pr5==true){
			if (animop.GetBool("catch") || animop.GetInteger("hits")>0){
				cancel=true;
				pr5=false;
			}
		}
		// Once the opponent reaches the cancel state, grab integers clear and the colliders and
		// player clamp are restored.
		if (animop.GetCurrentAnimatorStateInfo(0).IsName("catches.cancel")){
			anim.SetInteger("catches" , 0);
			animop.SetInteger("catches" , 0);
			anim.collider.enabled=true;
			animop.collider.enabled=true;
			playersclam.clamp=true;
		}
		if (Input.GetKey(KeyCode.V))
		{
			anim.collider.enabled=false;
			animop.collider.enabled=false;
			playersclam.clamp=false;
			SendMessage("Catch");
		}
		if (Input.GetKey(KeyCode.N))
		{
			SendMessage("win");
		}
		// Unlike the input block below, these keys act on every object running this script.
		if (Input.anyKey){
			anim.SetBool("vstaet",true);
		}

		// Evaluates as (player1 and not a client) or (client and player2).
		if (name=="player1" && !Network.isClient || Network.isClient && name=="player2"){

			if (gamemanage.Lock==false){

		// The stick's x axis rests at 0.5, with a dead zone from 0.49 to 0.51. At 60 fps, t is
		// 0.25, so vpered rises from 0.5 to 0.75 in one frame.
		if (peredvijv2.osx>0.51f && peredvijv2.usl==true || Input.GetKey(KeyCode.D)){
			vpered=Mathf.Lerp (vpered,1.5f,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		if (peredvijv2.osx<0.49f && peredvijv2.usl==true || Input.GetKey(KeyCode.A)){
			vpered=Mathf.Lerp (vpered,-0.5f,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		if (peredvijv2.osy<-0.2f && peredvijv2.osx<0.49f && peredvijv2.usl==true || Input.GetKey(KeyCode.Q)){
			vniz=Mathf.Lerp (vniz,-1,Time.deltaTime*15);
			anim.SetFloat("vniz",vniz);
			vpered=Mathf.Lerp (vpered,-0.5f,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		if (peredvijv2.osy<-0.2f && peredvijv2.osx>0.51f && peredvijv2.usl==true || Input.GetKey(KeyCode.E)){
			vniz=Mathf.Lerp (vniz,-1,Time.deltaTime*15);
			anim.SetFloat("vniz",vniz);
			vpered=Mathf.Lerp (vpered,2,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		if (peredvijv2.osy>0.2f && peredvijv2.osx<0.49f && peredvijv2.usl==true  || Input.GetKey(KeyCode.Z)){
			vniz=Mathf.Lerp (vniz,1,Time.deltaTime*15);
			anim.SetFloat("vniz",vniz);
			vpered=Mathf.Lerp (vpered,-0.5f,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		if (peredvijv2.osy>0.2f && peredvijv2.osx>0.51f && peredvijv2.usl==true || Input.GetKey(KeyCode.C)){
			vniz=Mathf.Lerp (vniz,1,Time.deltaTime*15);
			anim.SetFloat("vniz",vniz);
			vpered=Mathf.Lerp (vpered,2,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		// The neutral value 0.5 lies between the 0.43 and 0.57 thresholds that select backward or
		// forward attacks.
		if (peredvijv2.osx==0.5f && peredvijv2.osy==0){
			vpered=Mathf.Lerp (vpered,0.5f,Time.deltaTime*15);
			anim.SetFloat("vperedfl",vpered);
		}
		// vniz decays to 0 more slowly (rate 5) only when the stick is centred vertically and no
		// diagonal or crouch key is held.
		if (peredvijv2.osy==0 && Input.GetKey(KeyCode.Z)==false && Input.GetKey(KeyCode.X)==false && Input.GetKey(KeyCode.Q)==false && Input.GetKey(KeyCode.E)==false && Input.GetKey(KeyCode.C)==false){
			vniz=Mathf.Lerp (vniz,0,Time.deltaTime*5);
			anim.SetFloat("vniz",vniz);
		}
		if (sensupravnogi.attach==false || sensupravruki.attach==false){
		bool pereddizz=false;
		bool pereddizz2=false;
		// vperedfl below 0.43 counts as leaning back and above 0.57 as leaning forward; this picks
		// hit codes 1/2 for neutral, 3/4 for back and 5/6 for forward.
		if (anim.GetFloat("vperedfl")<0.43f ){
			pereddizz=true;
		}
		else if (anim.GetFloat("vperedfl")>0.57f ){
			pereddizz2=true;
		}
		
		if (sensupravruki.usl==false || Input.anyKey){
		if (sensupravruki.right==true || 	Input.GetKeyDown(KeyCode.Y)){
			if (pereddizz==false && pereddizz2==false){
				muan.ComboAdd("hits",1);
				
			}
		}
		if (sensupravruki.left==true || Input.GetKeyDown(KeyCode.U)){
			if (pereddizz==false && pereddizz2==false){
			muan.ComboAdd("hits",2);
			}
		}
		if (pereddizz==true && sensupravruki.right==true ||  	Input.GetKeyDown(KeyCode.Y) && Input.GetKey(KeyCode.A)){
			muan.ComboAdd("hits",3);
		}
		if (pereddizz==true && sensupravruki.left==true ||   	Input.GetKeyDown(KeyCode.U) && Input.GetKey(KeyCode.A)){
			muan.ComboAdd("hits",4);
		}
		if (pereddizz2==true && sensupravruki.right==true ||  	Input.GetKeyDown(KeyCode.Y) && Input.GetKey(KeyCode.D)){
			muan.ComboAdd("hits",5);
		}
		if (pereddizz2==true && sensupravruki.left==true ||   	Input.GetKeyDown(KeyCode.U) && Input.GetKey(KeyCode.D)){
			muan.ComboAdd("hits",6);
		}}
		AnimatorTransitionInfo trans=anim.GetAnimatorTransitionInfo(0);
		// Transitions named "off" or "of" clear both hit integers so a finished combo does not
		// replay.
		if (trans.IsUserName("off") || trans.IsUserName("of")){anim.SetInteger("hits" , 0);
		anim.SetInteger("hits2" , 0);
		}
		if (sensupravnogi.usl==false || Input.anyKey){
		if (sensupravnogi.right==true || 	Input.GetKeyDown(KeyCode.H)){
			if (peredvijv2.osx>0.4f && peredvijv2.osx<0.6f){
			muan.ComboAdd("hits2",3);
			}
		}
		if (sensupravnogi.left==true || 	Input.GetKeyDown(KeyCode.J)){
			if (peredvijv2.osx>0.4f && peredvijv2.osx<0.6f){
			muan.ComboAdd("hits2",4);
			}
		}
		if (pereddizz==true && sensupravnogi.left==true ||  		Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.A)){
			// When the opponent is getting up, or this fighter is in an "Ulet" state, hits2 is
			// forced to 7 instead of being added to the combo.
			if (animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal s jivota v pravo") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-s-levogo-boka") || animop.GetCurrentAnimatorStateInfo(0).IsName("Base.vstal-so-spini-v3") || state.IsTag("Ulet"))
			{anim.SetInteger("hits2" , 7);}
			else {
			muan.ComboAdd("hits2",5);
			}
			
		}
		if (pereddizz==true && sensupravnogi.right==true ||  		Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.A)){
			muan.ComboAdd("hits2",6);
		}
		if ( pereddizz2==true && sensupravnogi.right==true ||  	Input.GetKeyDown(KeyCode.J) && Input.GetKey(KeyCode.D)){
			muan.ComboAdd("hits2",8);
		}
		if ( pereddizz2==true && sensupravnogi.left==true ||  	Input.GetKeyDown(KeyCode.H) && Input.GetKey(KeyCode.D)){
			muan.ComboAdd("hits2",9);
		}
		
	}
				
	}
		}
}

		// A grab starts only from catch-fire, against an idle, low or blocking opponent within 1
		// unit, and only while no other grab is running.
		if (state.IsName("catches.catch-fire")){
			if (animop.GetCurrentAnimatorStateInfo(0).IsTag("idle") ||
			animop.GetCurrentAnimatorStateInfo(0).IsTag("low")||	
			(animop.GetCurrentAnimatorStateInfo(0).IsTag("blok"))){
				
		if (Vector3.Distance(anim.transform.position,animop.transform.position)<=1 && catched==true){
				anim.collider.enabled=false;
				animop.collider.enabled=false;
				playersclam.clamp=false;
				catched=false;
				
				// Starts the pull-in and resets time, which catches uses for its 0.5 s window.
				InvokeRepeating("catches",0,0.03f);
				time=0;
			}
		
		}
		
		}

		if ((Input.GetKey(KeyCode.R) || sensupravruki.right==true && sensupravnogi.right==true) && (base.name=="player1" && !Network.isClient || Network.isClient && base.name=="player2")){
			anim.SetBool("catch"  , true);
		}
		else {anim.SetBool("catch"  , false);
		}
		// These tags reset both timers, so bloktime and zadraltime measure time spent outside
		// them.
		if (state.IsTag("idle2")
			|| state.IsTag("blok")
		    || state.IsTag("catch")
		    || state.IsTag("idle")){bloktime=0;zadraltime=0;}
		
		
		if ((Input.GetKey(KeyCode.B) || peredvijv2.centre==true && (sensupravruki.centre==true || sensupravnogi.centre==true)) && (base.name=="player1" && !Network.isClient || Network.isClient && base.name=="player2")) 
		{
			if (state.IsTag("idle") || state.IsTag("blok"))
			{
				bloktime=0;anim.SetBool("blok" , true);
				
			}
			else anim.SetBool("blok"  , false);
			
			// While in a "low" state, blocking is allowed again only after 3 s have passed since
			// the last reset.
			if (state.IsTag("low")  && bloktime>=3){
				anim.SetBool("blok" , true);
			}
		}
		else {
			anim.SetBool("blok"  , false);
		}
		// For example, with the default of 3, zadral turns on after 3 s spent in "low" states and
		// turns off as soon as the state leaves that tag.
		if (state.IsTag("low") && zadraltime>=Vremya_dlya_zadral){anim.SetBool("zadral"  , true);}
		else {anim.SetBool("zadral" , false);
		}
		
		
	}

	
}
