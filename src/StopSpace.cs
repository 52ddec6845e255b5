using UnityEngine;

/* This script is for a gameObject which stops the player if he is within the bounds of its collider.
	
	Major Areas:
	- Stopping the player from walking*/

public class StopSpace : MonoBehaviour
{
	public GameObject player; // The player that looks at the gameObject and walks or is controlled by the Xbox control

	bool within; // Question whether or not the player is currently inside the collider

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// The within flag makes the stop happen once on entry, so the player can start walking
		// again while still inside the collider.
		if (GetComponent<Collider>().bounds.Contains(player.transform.position) && within == false) { // If within, player is stopped from "looking at" walking
			player.GetComponent<PilotMovement>().walking = false;
			within = true;
		}
		if (!GetComponent<Collider>().bounds.Contains(player.transform.position) && within == true) { // If outside of collider, "look at walking" hasn't taken place
			within = false;
		}
	}
}
