using UnityEngine;

/* This script is for a gaze button that fires once the player has looked at it steadily for its delay. Player counts the time
	down while the player looks at it.
	
	Major Areas:
	- Holding the delay and the time left for the button*/

public class Button : MonoBehaviour
{
	public float delay = 1; // The time in seconds the player must look at the button, set per button in the scene

	public float currentTime; // The time left before the button fires

	// Use this for initialization
	void Start()
	{
		currentTime = getTime(); // The button starts armed, so it can't fire on the first frame
	}

	public float getTime()
	{
		return delay;
	}
}
