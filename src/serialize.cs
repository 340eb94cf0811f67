/*
 * Test screen for legacy Unity networking. Buttons start a server on port 25000 for two
 * connections or connect to the local machine, and a server start spawns ins for all peers. Two
 * buttons zero time and send a buffered RPC whose handler stops the clock and keeps the elapsed
 * time in ping. Another button adds 3 to a counter that OnSerializeNetworkView sends, and the Ping
 * box shows health, the value last written or read. Reset reloads scene 0.
 */
using UnityEngine;

public class serialize : MonoBehaviour 
{
	
	private Animator anim;
	
	

	 
	public string text;
	private float ping;
	
	private float time;
	private int curstate;

	private Vector3 pos;
	 private int health;
	 
	 private int currentHealth;
	 
	public GameObject ins;
	private bool stop = true;

	
	void Start () 
	{
		anim = GetComponent<Animator>();
		curstate = anim.GetCurrentAnimatorStateInfo(0).nameHash;
		pos = transform.position;
	}

	void Update ()
	{
		// The clock runs from a call's button until a call arrives; ping keeps the time it took.
		if (!stop)
			time += Time.deltaTime;
	}

	[RPC]
	void inter ()
	{
		stop = true;
		ping = time;
		print("inter " + ping);
	}

	[RPC]
	void floot ()
	{
		stop = true;
		ping = time;
		print("floot " + ping);
	}
	 
	void OnServerInitialized() 
	{
		Network.Instantiate(ins, transform.position, transform.rotation, 0);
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
		 	Network.useNat = false;
			Network.InitializeServer(2 , 25000);
		}
 
		if(GUI.Button(new Rect(170,10,150,50), "Connect"))
		{
			
			Network.useNat = false;
			Network.Connect("127.0.0.1",25000);
		}
 
		
		
		
		GUI.Box(new Rect(430,10,150,50), text);
		GUI.Box(new Rect(660,10,150,50), "Ping:" + health);
		
		if(GUI.Button(new Rect(840,10,150,50), "Interger"))
		{
			time = 0;
			
			// AllBuffered also stores the call for peers that connect later.
			networkView.RPC("inter", RPCMode.AllBuffered);
			stop = false;
				
		}
		
		
		
		if(GUI.Button(new Rect(1000,10,150,50), "bool"))
		{
			currentHealth += 3;
		}
		
		
		
		if(GUI.Button(new Rect(1200,10,150,50), "float"))
		{
			
			time = 0;
			networkView.RPC("floot", RPCMode.AllBuffered);
			stop = false;
			
		}
		
		if(GUI.Button(new Rect(1400,10,150,50), "Reset"))
		{
			
			Application.LoadLevel(0);
			
		}
		
		
		
	}
	
	public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		print("dgdfg");
		if (stream.isWriting)
			{
				health = currentHealth;
				stream.Serialize(ref health);
			}
			else
				{
					stream.Serialize(ref health);
					currentHealth = health;
				}
	}
	
}
