/*
 * Logs each key event's key code and keeps showing the last one in a box.
 */
using UnityEngine;

public class KeyDetect : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

	string ke;

	void OnGUI() {
 	 Event e = Event.current;
 	 if (e.isKey && e.keyCode != KeyCode.None) {
 	  Debug.Log ("Detected key code: " + e.keyCode);
  	  ke = e.keyCode+"";
 	 }
	 GUILayout.Box ("" +ke);
	}
}
