using UnityEngine;

/* This script is for a gameObject that is a dot that, when looked at, tells the player the distance to the object they are currently
	focusing on. It is used prominently within the tutorial scene.
	
	Major Areas:
	- Managing the distance a player is from an object*/

public class Pointer : MonoBehaviour
{
	public GameObject head; // The player's head which looks at the "dot," is located within the player's Warpship
	public GameObject ship; // The ship that the player is flying

	Vector3 originalScale; // The originalScale for the "dot" or Pointer

	// Use this for initialization
	void Start()
	{
		originalScale = transform.localScale;
	}

	// Update is called once per frame
	void Update()
	{
		RaycastHit hitInfo;
		float distanceToHit;

		// The ray follows the head's facing so the dot sits where the player is looking.
		if (Physics.Raycast(new Ray(head.transform.position, head.transform.rotation * Vector3.forward), out hitInfo)) {
			distanceToHit = hitInfo.distance;
		} else {
			// With no hit, the dot is placed at 95% of the far clip plane so the camera still
			// draws it.
			distanceToHit = head.transform.GetChild(2).GetComponent<Camera>().farClipPlane * 0.95f;
		}

		if (distanceToHit < 1000000) { // 1 million is an arbitrary cap on the distance, but raycast had issues with max float for distance
			transform.position = head.transform.position + head.transform.rotation * Vector3.forward * distanceToHit;
		}
		else {
			transform.position = head.transform.position + head.transform.rotation * Vector3.forward * 1000000;
			distanceToHit = 1000000;
		}
		// LookAt turns the dot's forward toward the head, and the 180 degree turn makes its
		// visible face point at the viewer.
		transform.LookAt(head.transform.position);
		transform.Rotate(0,180,0);
		// Scaling by distance keeps the dot the same apparent size at any range: at distance 10 it
		// is ten times its original scale.
		transform.localScale = originalScale * distanceToHit;
	}
}
