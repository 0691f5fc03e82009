/*
 * Removes its own object and asks the Manager-tagged object to run ReintiateGuy, without requiring
 * a receiver.
 */
using UnityEngine;

public class DestroyWhenDone : MonoBehaviour {

	void DestroyThis()
	{
		Destroy(gameObject);
		GameObject.FindWithTag("Manager").SendMessage("ReintiateGuy",SendMessageOptions.DontRequireReceiver);
	}
}
