/*
 * Disables this object's hinge joint when it collides with anything whose tag contains "asteroid",
 * so the joint no longer holds the part.
 */
using UnityEngine;

public class RemoveJoint : MonoBehaviour {

	HingeJoint2D joint;

	void Start () 
	{
		joint = GetComponent<HingeJoint2D>();
	}

	void Update ()
	{
	
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag.Contains("asteroid"))
		{
			joint.enabled = false;
		}
	}
}
