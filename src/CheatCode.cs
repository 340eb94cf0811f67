/*
 * Counts new three-finger touches and loses one count per second, clamped to 0–15. Past 5 it plays
 * sound, stores 10 in arcado and arcad, and removes itself, as it also does at start when arcado
 * exceeds 7.
 */
using UnityEngine;

public class CheatCode : MonoBehaviour {
	
	int cc=0;
	
	public AudioClip sound;
	
	float ff;
	
	bool cancel=false;
	
	// Use this for initialization
	void Start () {
		
		if (PlayerPrefs.GetInt("arcado")>7){
		
		Destroy(GetComponent<CheatCode>());
		
		}
	
	}
	
	void Update () {
		
		ff+=Time.deltaTime;
		
		
		if (Input.touchCount==3&&Input.touches[2].phase==TouchPhase.Began){
		
		cc++;
			
		}
		
		if (ff>1){
			
			ff=0;
			
			cc--;
			
			cc=Mathf.Clamp(cc, 0, 15);
			
		}
		
		if (cc>5){
			
			audio.PlayOneShot(sound);
			
			PlayerPrefs.SetInt ("arcado", 10);
			
			PlayerPrefs.SetInt ("arcad", 10);
			
			Destroy(GetComponent<CheatCode>());
			
		}
		
		
	}
	
}
