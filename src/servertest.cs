/*
 * Minimal connection test: one button starts a server on port 25000 for two connections, another
 * connects to it locally, and the callbacks set the box text.
 */
using UnityEngine;

public class servertest : MonoBehaviour 
{
	public string text;


	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
 
	void OnServerInitialized() 
	{
		text = "init";
	}
 
	void OnConnectedToServer() 
	{
		text = "conn";
	}
	
	void OnGUI()
	{
 
		if(GUI.Button(new Rect(10,10,150,50), "Create server"))
		{
			Network.InitializeServer(2 , 25000);
		}
 
		if(GUI.Button(new Rect(170,10,150,50), "Connect"))
		{
			Network.Connect("127.0.0.1",25000);
		}
 
		
		GUI.Box(new Rect(430,10,150,50), text);
		
	}
	
}
