/*
 * Steers the shared CCamera in a fight for the fighter this machine controls. It frames the head
 * of a fighter whose hp is 0, jumps between preset points while muan.Konech is set and the
 * opponent's NeUdar is false, and otherwise hands control back after idle or three quiet seconds.
 * Start clones the character's Bip01/cameras rig onto the root, picks the opponent by name and
 * removes the component when nastoykigui.InterCam is off.
 */
using UnityEngine;

public class Cam_EffectForTag : MonoBehaviour {

	Animator anim;
	Animator animop;

	Transform cam1;
	Transform cam2;
	Transform cam3;
	Transform cam4;
	Transform cam5;
	Transform cam6;
	Transform cam7;
	Transform cam8;
	Transform cam9;
	Transform cam10;
	Transform cam11;
	Transform cam12;
	Transform cam13;
	
	GameObject campack;
	
	int ser=0;
	
	float time;
	
	NetworkView view;
	
	MultiAnimInfo muan;
	
	salterfalls sfop;
	
	Transform my, op;
	
	// Use this for initialization
	void Start () {
		
		muan=GetComponent<MultiAnimInfo>();
		
		view=networkView;
		
		anim=GetComponent<Animator>();
		
		// The clone, renamed cameras and parented to the root, is what the anim.name/cameras/...
		// paths below resolve to, while the first four paths still reach the original under Bip01.
		campack=Instantiate(GameObject.Find(anim.name+"/Bip01/cameras"), GameObject.Find(anim.name+"/Bip01/cameras").transform.position, GameObject.Find(anim.name+"/Bip01/cameras").transform.rotation) as GameObject;
		
			campack.name="cameras";
			
			campack.transform.parent=anim.transform;
		
		if (anim.name=="player1"){
			
			animop=GameObject.Find("player2").GetComponent<Animator>();
			
		}
		
			else {
			
			animop=GameObject.Find("player1").GetComponent<Animator>();
			
		}
			
		
		
		cam1=GameObject.Find(anim.name+"/Bip01/cameras/camdown2").transform;
		cam2=GameObject.Find(anim.name+"/Bip01/cameras/camclose1").transform;
		cam3=GameObject.Find(anim.name+"/Bip01/cameras/camtop1").transform;
		cam4=GameObject.Find(anim.name+"/Bip01/cameras/camtop22").transform;
		cam5=GameObject.Find(anim.name+"/cameras/cammiddle1").transform;
		cam6=GameObject.Find(anim.name+"/cameras/camclose6").transform;
		cam7=GameObject.Find(anim.name+"/cameras/camtop1").transform;
		cam8=GameObject.Find(anim.name+"/cameras/camtop22").transform;
		cam9=GameObject.Find(anim.name+"/cameras/camclose1").transform;
		cam10=GameObject.Find(anim.name+"/cameras/camclose11").transform;
		cam11=GameObject.Find(anim.name+"/cameras/camclose22").transform;
		cam12=GameObject.Find(anim.name+"/cameras/camdown1").transform;
		cam13=GameObject.Find(anim.name+"/cameras/camclose4").transform;
		
		time=Time.time;
		
		sfop=animop.GetComponent<salterfalls>();
		
		my=anim.transform;
		op=animop.transform;
		
		if (!nastoykigui.InterCam){
			
			Destroy(GetComponent<Cam_EffectForTag>());
			
		}
		
	
	}
	
	void Update () {
		
		// Only the locally steered fighter acts: player1 outside mult mode, or the network view's
		// owner in mult mode.
		if((name.Equals("player1") && Viborpers.rejim!="mult") || (view.isMine && Viborpers.rejim=="mult"))
		{
		
			if(cutscenes.poryadok>5)
			{
				
				if (animop.GetFloat("hp")==0){
					
					
					CCamera.stnd2.LookAt(animop.GetBoneTransform(HumanBodyBones.Head).position);
					
				}
				else if (anim.GetFloat("hp")==0){
					
					
					
					CCamera.stnd2.LookAt(anim.GetBoneTransform(HumanBodyBones.Head).position);
					
				}
				else if (muan.Konech!=null&&!sfop.NeUdar){
					
					// Repositions only when ser is a power of two (1, 2, 4, 8, ...), so jumps grow
					// rarer the longer the branch runs; ser counts frames here and is cleared on
					// idle.
					if (Mathf.IsPowerOfTwo(ser)){
						
						CCamera.stnd2.position=RNDEngine.LateValue(new Vector3[] { cam5.position, (cam12.position+cam5.position)/2, cam9.position});
						
					}
					
					ser++;
					
				}
				
				else {
					
					
					
					if (Time.time>time+3)
					{
						
					CCamera.Reset=true;
					
					}
				}
				
				
				if (anim.GetCurrentAnimatorStateInfo(0).IsTag("idle")){
					
					ser=0;
					
					CCamera.Reset=true;
					
					
				}
				
				// Any key after 3 s switches the camera state and restarts the timer, which also
				// holds off the 3 s reset above.
				if ((Time.time>time+3&&Input.anyKey)){
					
					
					CCamera.ChangeState();
					
					time=Time.time;
					
					
				}
				
				
			}
			
		}
		
	}
}
