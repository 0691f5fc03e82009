/*
 * Holds the clips and AudioSource that hurt parts play through, and plays one clip on start. Once
 * isDestroy is set, it counts life down to zero, spawns an explosion at pos and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class HurtScreams : MonoBehaviour {

	public List<AudioClip> screams = new List<AudioClip>();

	public AudioClip smash;
	public AudioClip wrong;
	public AudioClip blok;
	public AudioClip tada,boo,yeah;
	public AudioSource audio;

	void Awake()
	{
		audio= GetComponent<AudioSource>();
	}

	public Vector2 theY,theX;
	public GameManager manager;


	void Start () 
	{
		audio.PlayOneShot(blok, 1f);
	}

	public GameObject head;
	public GameObject explosion;
	public GameObject xObj,corObj;

	public float life;
	public bool isDestroy;
	public Transform pos;

	void Update ()
	{
		if(isDestroy)
		{
			life -= Time.deltaTime;
			if(life<=0)
			{
				Instantiate(explosion,pos.position,Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}

	
}
