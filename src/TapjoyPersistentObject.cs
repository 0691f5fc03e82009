/*
 * Holds only fields, a ray, a raycast hit and an assignable text mesh, and defines no behaviour.
 */
using UnityEngine;

public class TapjoyPersistentObject : MonoBehaviour {
	
	Ray ray;
	RaycastHit rayCastHit;
	
	public TextMesh getTapPointsText;
	
}
