/*
 * On start, builds a random stage. A heart or iron ball drops from one of two Inspector positions,
 * and a cactus or a spikes obstacle is placed at fixed coordinates.
 */
using UnityEngine;

public class TheatreSetup : MonoBehaviour {
	
	public Vector3 makeItFallPos1,makeItFallPos2;
	public GameObject heartBall;
	public GameObject ironBall;
	public GameObject spikes;
	public GameObject cactus;

	void Start () 
	{
		makeItFallSetup();
		FallOnSetup();
	}
	
	void makeItFallSetup()
	{
		// Integer Random.Range(0,2) returns 0 or 1, so each choice is 50/50.
		int r = Random.Range(0,2);

		Vector3 pos3 = Vector3.zero;

		if(r == 0)
		{
			pos3 = makeItFallPos1;
		}
		else
		{
			pos3 = makeItFallPos2;
		}

		int r1 = Random.Range(0,2);
		if(r1==0)
		{
			Instantiate(heartBall,pos3,Quaternion.identity);
		}
		else
		{
			Instantiate(ironBall,pos3,Quaternion.identity);
		}
	}

	void FallOnSetup()
	{
		// r is drawn first but used only for spikes: 0 places them flat at (14.1, -10.5), and 1
		// places them at (17.75, -6.9) turned 90 degrees.
		int r = Random.Range(0,2);

		Vector3 pos3 = Vector3.zero;

		int r1 = Random.Range(0,2);

		if(r1==0)
		{
			pos3 = new Vector3(16.7f,-9.3f,0);
			Instantiate(cactus,pos3,Quaternion.identity);
		}	
		else
		{
			Vector3 rot3 = Vector3.zero;

			if(r == 0)
			{
				pos3 = new Vector3(14.1f,-10.5f,0);
			}
			else
			{
				pos3 = new Vector3(17.75f,-6.9f,0);
				rot3.z = 90f;
			}

			GameObject g = Instantiate(spikes,pos3,Quaternion.identity) as GameObject;
			g.transform.eulerAngles = rot3;
		}
	}

	void Update () 
	{
	
	}
}
