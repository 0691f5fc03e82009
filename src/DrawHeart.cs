/*
 * Spawns a heart prefab at this position every timeBetween seconds, resetting the timer after each
 * spawn.
 */
using UnityEngine;

public class DrawHeart : MonoBehaviour {

	public GameObject heart;
	public float timeBetween;
	float chrono;

	void Start () 
	{
	
	}

	void Update ()
	{
		if(chrono<timeBetween)
			chrono += Time.deltaTime;
		else
		{
			Instantiate(heart,transform.position,Quaternion.identity);
			chrono = 0;
		}
	}
}
