using UnityEngine;

/* This file is a plain stand-in for the Cardboard SDK, which can't be had here. It holds only the eye types that the scripts read:
	there is no headset and no lens view behind it.
	
	Major Areas:
	- Naming which eye a camera draws*/

public class Cardboard
{
	public enum Eye
	{
		Left,
		Right,
		Center
	}
}

// Put on each eye camera, naming its eye
public class CardboardEye : MonoBehaviour
{
	public Cardboard.Eye eye;
}
