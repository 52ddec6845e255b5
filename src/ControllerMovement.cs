using UnityEngine;

/* This script is for the controllerPoint button, which the player looks at to hand the ship to the controller.
	
	Major Areas:
	- Telling whether the controller is in control*/

public class ControllerMovement : MonoBehaviour
{
	public bool control; // Question whether or not the controller is steering, so Player keeps its yaw and pitch
}
