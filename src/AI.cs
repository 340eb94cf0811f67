/*
 * Drives a computer-controlled fighter by writing parameters into its own Animator every frame,
 * using the distance to the object named player1 and random draws. Each frame a roll picks one
 * move, and that move fires only when the distance fits its window and the move timer has passed a
 * freshly drawn threshold. Firing resets the timer, so two such moves are at least 1.3 seconds
 * apart.
 */
using UnityEngine;

public class AI : MonoBehaviour {
	
	Animator anim;
	Animator animop;
	
	float time=0;
	float dtime=0;
	float rand=0;
	float dist=0;

	// Use this for initialization
	void Start () {
	
		anim=GetComponent<Animator>();
		animop=GameObject.Find("player1").GetComponent<Animator>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		time+=Time.deltaTime;
		dtime+=Time.deltaTime;
		
		// Integer overload: the upper bound is exclusive, so rand runs from 1 to 10, one value per
		// move below.
		rand=Random.Range(1, 11);
		
		dist=Vector3.Distance(anim.transform.position, animop.transform.position);
		
		// The threshold is drawn again every frame, so the wait before vstaet is set varies;
		// nothing here ever sets it back to false.
		if (dtime>Random.Range(1f, 3f)){
		
		anim.SetBool("vstaet", true);
		dtime=0;
		}
		
		
		// Float overload, since 0.3f is a float, so the threshold lies between 1.3 and 4 s. At 1
		// unit or more past it, the fighter advances with both attack indices cleared, and time is
		// not reset. The else branch runs only when this test fails, so moves 4 and 8, which need
		// 2.5 units or more, fire only while time is under this frame's draw.
		if (dist>=1&&time>=1+Random.Range(0.3f, 3)){
			
			anim.SetInteger("hits2", 0);
			anim.SetInteger("hits", 0);
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		else {
		
		if (rand==1&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits2", 3);
			anim.SetInteger("hits", 0);
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		if (rand==2&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits2", 5);
			anim.SetInteger("hits", 0);
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		if (rand==3&&time>=1+Random.Range(0.3f, 2)&&dist<=5){
			
			time=0;
			
			anim.SetFloat("vperedfl", 0);
			anim.SetFloat("vniz", 1);
			
			anim.SetInteger("hits2", 0);
			anim.SetInteger("hits", 0);
			
		}
		
		if (rand==4&&time>=1+Random.Range(0.3f, 2)&&dist>=2.5f){
			
			time=0;
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 1);
			
			anim.SetInteger("hits2", 0);
			anim.SetInteger("hits", 0);
		}
		
		
		if (rand==5&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits", 1);
			anim.SetInteger("hits2", 0);
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
		}
		
		
		if (rand==6&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits", 2);
			anim.SetInteger("hits2", 0);
			
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		if (rand==6&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits", 2);
			anim.SetInteger("hits2", 0);
			
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		if (rand==7&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetInteger("hits", 0);
			anim.SetInteger("hits2", 6);
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", 0);
			
		}
		
		if (rand==8&&time>=1+Random.Range(0.3f, 2)&&dist>=2.5f){
			
			time=0;
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", -1);
			
			anim.SetInteger("hits2", 0);
			anim.SetInteger("hits", 0);
			
		}
		
		if (rand==9&&time>=1+Random.Range(0.3f, 2)&&dist<=5){
			
			time=0;
			
			anim.SetFloat("vperedfl", 1);
			anim.SetFloat("vniz", -1);
			
			anim.SetInteger("hits2", 3);
			anim.SetInteger("hits", 0);
			
		}
		
		if (rand==10&&time>=1+Random.Range(0.3f, 2)&&dist<=1.5f){
			
			time=0;
			
			anim.SetFloat("vperedfl", 0);
			anim.SetFloat("vniz", -1);
			
			anim.SetInteger("hits", 0);
			anim.SetInteger("hits2", 4);
			
			
		}
	}
	}
}
