using UnityEngine;

/* This script is for the ship's origin, beside Player, and keeps the field of view that the player has chosen.
	
	Major Areas:
	- Keeping the field of view of the eye cameras*/

public class OriginMovement : MonoBehaviour
{
	public float defaultFOV; // The field of view of the eye cameras, set by Player
}
