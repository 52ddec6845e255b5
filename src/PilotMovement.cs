using UnityEngine;

/* This script is for the player's body, which walks around the scene or pilots the ship.
	
	Major Areas:
	- Telling whether the player is walking or piloting*/

public class PilotMovement : MonoBehaviour
{
	public bool walking; // Question whether or not the player is walking
	public bool piloting; // Question whether or not the player is piloting the ship
}
