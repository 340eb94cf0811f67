/*
 * Shows a first-run dialog over the main menu: pick a control scheme, then choose whether to open
 * the tutorial. It survives scene loads, hides the menu items while open and restores them on
 * cancel; the startAlready pref, written by either answer, removes it at later starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseControl : MonoBehaviour {

	bool enable=false;
	
	GameObject[] menuitems;
	
	int count=0;
	
	int poryadok =0;
	List <string> namesItems = new List<string>();
	
	public GUISkin skin;
	public GUIStyle box, text, choose;
	
	public Texture2D[] TtT;
	
	int SelectUprav;
	
	
	// Use this for initialization
	void Start () {
		
		// Font sizes follow screen width; at 1920 pixels, integer division gives 53 and 40.
		box.fontSize=Screen.width/36;
		text.fontSize=Screen.width/48;
		
		DontDestroyOnLoad(this);
		
		if (PlayerPrefs.HasKey("startAlready")){
			
			Destroy(this);
			
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		
		count++;
		
		// Before the menu has loaded there are no menu items yet, and the component waits.
		if (!enable && menuitems != null){
			
			// Cancel cleared enable, so the items hidden earlier are matched by name and shown
			// again, vihod.globalgui is set to 0 and the component goes.
			for (int i =0; i<menuitems.Length; i++){
				
				for (int u=0; u <namesItems.Count; u++){
					
					
					
					if (menuitems[i].name==namesItems[u]){
						
						menuitems[i].SetActive(true);
						
					}
					
				}
				
				
				
			}
			
				vihod.globalgui=0;
			
			
			Destroy(this);
			
			
		}
		
		// count is zeroed on level load, so this runs once, on the second Update after it, hiding
		// the items and keeping their names for the restore above.
		if (enable &&count==2){
			
			for (int i =0; i<menuitems.Length; i++){
				
				if (menuitems[i].activeSelf){
					menuitems[i].SetActive(false);
				
				
				
					namesItems.Add(menuitems[i].name);
				
				
				}
				
			}
			
		}
	}
	
	void OnLevelWasLoaded(){
		
		if (Application.loadedLevelName=="Mainmenu2" || Application.loadedLevelName=="Mainmenu2_Lite"){
			
			
			
			
			if (Application.loadedLevelName!="START")
			{
				
				enable=true;
				
				menuitems = GameObject.FindGameObjectsWithTag("menuitem");
				
				count=0;
				
			}
			
			
			
		}
		
	}
	
	void OnGUI () {
		
		if (enable){
			
			GUI.skin=skin;
			
			
			
						
			if (poryadok==0){
				
				GUI.Window (21, new Rect(Screen.width/6,Screen.width/15, Screen.width/1.5F, Screen.height/1.2f), Tutorial, language.chooseUprav, box);
								
				
			}
			
						
			if (poryadok==1){
				
				GUI.Window (21, new Rect(Screen.width/6,Screen.width/15, Screen.width/1.5F, Screen.height/1.2f), Tutorial2, string.Empty, box);
				
				
			}
			
			
		}
	}
	
	void Tutorial(int windowID) 
	{
		
		SelectUprav=GUI.SelectionGrid(new Rect(Screen.width/6, Screen.height/5, Screen.width/3, Screen.width/3/2), SelectUprav, TtT, 2, choose);
		
		if(GUI.Button(new Rect(Screen.width/2.1F, Screen.height/1.35F, Screen.width/7F, Screen.height/15F), language.next))
			{
			
			// The choice is kept both in nastoykigui for this run and in the uprav pref.
			nastoykigui.upravlenie=SelectUprav;
				PlayerPrefs.SetInt ("uprav", SelectUprav);
				poryadok++;
				


		}
		
		GUI.Label(new Rect(Screen.width/5.5f,Screen.height/1.85f, Screen.width/3, Screen.height/5), language.UpravnastrVstup, text);
		

	}
	
	void Tutorial2(int windowID) 
	{
		
		if(GUI.Button(new Rect(Screen.width/13, Screen.height/1.35F, Screen.width/7F, Screen.height/15F), language.cancel))
			{
			
			
			enable=false;
				
				PlayerPrefs.SetInt("startAlready", 1);

		}
		
		if(GUI.Button(new Rect(Screen.width/2.1F, Screen.height/1.35F, Screen.width/7F, Screen.height/15F), language.yes))
			{
			
				// Yes leaves enable set, so the menu stays hidden while Load is polled every 0.05
				// s.
				InvokeRepeating("Load", 0, 0.05f);
				
				PlayerPrefs.SetInt("startAlready", 1);

		}
		
		GUI.Label(new Rect(Screen.width/5.5F,Screen.height/3F, Screen.width/3F, Screen.height/5F), language.DoWantToTutorial, text);

	}
	
	void Load(){
		
		
		DisplayEF.Zatemnenie(1, true, false);
		
		// The Zatemnenie call above repeats each tick; the Tutorial scene loads once
		// DisplayEF.Zatemnenie() returns 0.5 or more.
		if (DisplayEF.Zatemnenie()>=0.5f){
			
			
			Destroy(this);
			
			Application.LoadLevel("Tutorial");
			
		}
		
	}
}
