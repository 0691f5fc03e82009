/*
 * Turns this object's z rotation toward the "target"-tagged object on start, and again each frame
 * the left mouse button is held.
 */
using UnityEngine;

public class RotateArrow : MonoBehaviour {

	Transform target;
	public float speed;

	void Awake () 
	{
		
	}

	void Start () 
	{
		target = GameObject.FindWithTag("target").transform;
		// Atan2 of the offset gives the angle from the +x axis in degrees; a target 1 right and 1
		// up gives 45.
		float rot_z = Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg;
		transform.eulerAngles = new Vector3(0f, 0f, rot_z);
	}

	void Update ()
	{
		if(Input.GetMouseButton(0))
		{
			float rot_z = Mathf.Atan2(target.position.y - transform.position.y, target.position.x - transform.position.x) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0f, 0f, rot_z);
		}
	}
}
