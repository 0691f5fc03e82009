/*
 * Reacts when a body part is hit by an object whose tag contains "asteroid" or "weapon". It
 * requests blood, detaches the head's hinge, plays hit sounds, tints the sprite red and adds 50 to
 * 99 points. Asteroids stick to the part.
 */
using UnityEngine;

public class HurtBehavior : MonoBehaviour {

	SpriteRenderer sr;

	public Sprite nor,hurt;
	public bool isHead;
	BloodEmitter blood;
	public Vector2 range;
	HurtScreams scream;
	GameManager manager;

	void Awake () 
	{
		sr = GetComponent<SpriteRenderer>();
		blood = GetComponent<BloodEmitter>();
		// Awake needs a parent with HurtScreams and a Manager-tagged object carrying GameManager,
		// or these lookups leave nulls that collisions later dereference.
		scream = transform.parent.GetComponent<HurtScreams>();
		manager = GameObject.FindWithTag("Manager").GetComponent<GameManager>();
	}

	void Start()
	{
	
	}

	void Update ()
	{
	
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag.Contains("asteroid") || coll.gameObject.tag.Contains("weapon"))
		{
			blood.canSend = true;
			scream.head.GetComponent<HingeJoint2D>().enabled = false;
			scream.audio.PlayOneShot(scream.smash, 1f);
			int r = Random.Range(0,scream.screams.Count);
			scream.audio.PlayOneShot(scream.screams[r], 1f);
			sr.color = new Color(1f,0.5f,0.5f,1f);

			if(coll.gameObject.tag.Contains("asteroid"))
			{
				// The asteroid turns kinematic, is parented here and loses its colliders, so it
				// rides along with the part and triggers no further hits.
				coll.gameObject.rigidbody2D.isKinematic = true;
				coll.transform.parent = transform;
				coll.gameObject.GetComponent<BoxCollider2D>().enabled = false;
				if(coll.gameObject.GetComponent<CircleCollider2D>() != null)
				{
					coll.gameObject.GetComponent<CircleCollider2D>().enabled = false;
				}
			}
			if(coll.gameObject.tag.Contains("grouder"))
			{
				coll.gameObject.tag = "Untagged";
			}

			foreach(Transform t in coll.transform)
			{
				Destroy(t.gameObject);
			}

			scream.audio.PlayOneShot(scream.yeah, 1f);
			blood.canSend = true;
			
			manager.score += Random.Range(50,100);

		}
	}
}
