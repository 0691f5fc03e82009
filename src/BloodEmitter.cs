/*
 * Spawns a burst of num blood prefabs on the frame after canSend is set, then clears the flag so
 * each request fires once.
 */
using UnityEngine;

public class BloodEmitter : MonoBehaviour {

	public GameObject bloodPref;
	public bool canSend;
	public int num;
	
	void Start () 
	{
		
	}

	void Update ()
	{
		if(canSend)
			sendBlood(num,transform.position,transform.eulerAngles);
	}
	
	public void sendBlood(int num,Vector3 pos,Vector3 rot)
	{
		for(int i=0;i<num;i++)
		{
			GameObject g = Instantiate(bloodPref,pos,transform.rotation) as GameObject;
			g.transform.eulerAngles = rot;
			Vector3 rot0 = g.transform.eulerAngles;
			// Integer Random.Range(-5,5) yields -5 to 4, and the whole angle vector is then
			// negated.
			rot0.z += Random.Range(-5,5);
			g.transform.eulerAngles = -rot0;
		}
		canSend = false;
	}
}
