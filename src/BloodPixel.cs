/*
 * Each blood particle gets a random red tint and one upward push on start, and removes itself
 * after falling below y = -15.
 */
using UnityEngine;

public class BloodPixel : MonoBehaviour {

	SpriteRenderer sr;
	Color col;

	void Start ()
	{
		sr = GetComponent<SpriteRenderer>();
		col = sr.color;
		col.r = Random.Range(0.3f,0.8f);
		sr.color = col;
		rigidbody2D.AddForce(transform.up*Random.Range(500,1500));
	}

	void Update ()
	{
		if(transform.position.y<-15)
			Destroy(gameObject);
	}
}
