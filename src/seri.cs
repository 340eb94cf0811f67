/*
 * Keeps an integer counter in sync over a network view: the button adds 3 locally, and
 * OnSerializeNetworkView sends the counter when writing and copies the received value into it when
 * reading.
 */
using UnityEngine;

public class seri : MonoBehaviour 
{

    private int health;
 
    private int currentHealth;
 

    void Start () 
    {
       
    }
     
    void OnGUI()
    {
         
        
        
        GUI.Box(new Rect(430,300,150,50), ""+currentHealth);
         
        if(GUI.Button(new Rect(1000,300,150,50), "bool"))
        {

            currentHealth += 3;

        }
        
        
        
        

        
        
    }
    
    public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        print("dgdfg");
        if (stream.isWriting)
            {
                health = currentHealth;
                // Serialize with ref both writes and reads, so the same call serves each
                // direction.
                stream.Serialize(ref health);
            }
            else
                {
                    stream.Serialize(ref health);
                    currentHealth = health;
                }
    }

}
