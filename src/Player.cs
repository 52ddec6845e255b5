using UnityEngine;

/* This is the script for the gameObject that represents the head of the player. It is attached to the object and any features relating
	to other buttons or sliders are also attached to the object. Similarly, since the cameras are essentially the "head" of the object
	they are also attached to this script as well.
	
	Major Areas:
	- Adjusting Graphics Settings for the player*/

public class Player : MonoBehaviour
{
	public Camera mainCamera; // The mainCamera which represents the main vision of the player in his/her space's helmet
	public GameObject playerHead; // The head of the player that has the script attached

	// These are different buttons the player will be pointing at to turn functions on and off

	public GameObject controllerPoint;
	public GameObject throttleUp;
	public GameObject throttleDown;
	public GameObject brake;
	public GameObject pitchUp;
	public GameObject pitchDown;
	public GameObject yawLeft;
	public GameObject yawRight;
	public GameObject warpOn;
	public GameObject warpOff;
	public GameObject chairSquare;
	public GameObject StereoFar;
	public GameObject StereoNear;
	public GameObject FOVp;
	public GameObject FOVm;
	public GameObject HeightP;
	public GameObject HeightM;
	public GameObject BrightnessP;
	public GameObject BrightnessM;
	public GameObject QualityP;
	public GameObject QualityM;
	public GameObject StereoText;
	public GameObject FOVText;
	public GameObject HeightText;
	public GameObject QualityText;
	public GameObject BrightnessText;

	public float eyeDistance; // The IPD or distance between each eye

	public bool warp; // Question whether or not the ship is currently warping
	public bool brakeAxis; // Question whether or not the ship is currently braking

	public bool chairSquareBool;

	public float horizontalAxis; // The current HorizontalAxis which effects yaw
	public float verticalAxis; // The current VerticalAxis which effects pitch
	public float throttleAxis; // The current ThrottleAxis which effects the speed of the ship

	float currentTime; // The current time left for the button effector initialized at the length neededTime
	bool timing; // Question whether or not we are awaiting the initial time to pass on a button
	bool timeFOVp;
	bool timeFOVm;
	bool timeStereoNear;
	bool timeStereoFar;

	public AudioClip click;

	public GameObject clickSoundObject;
	private AudioSource source;

	private AudioSource warpEngageAudio;
	public GameObject warpEngageSound;

	float stereoPeriod = 0.0005f;
	float heightPeriod = 0.005f;
	float controlDamp = 0.05f;
	private float brightnessSetting = 0.5f;
	private Color maxBrightness = new Color(0.8f, 0.8f, 0.8f);
	private Color minBrightness = new Color(0.3f, 0.3f, 0.3f);

	float neededTime = 1; // The time needed for the player to maintain eye contact with the warp/impulse button-THIS IS IMPORTANT

	// Use this for initialization
	void Start()
	{
		warpEngageAudio = warpEngageSound.GetComponent<AudioSource>();

		source = clickSoundObject.GetComponent<AudioSource>();

		// Widens the eye separation by one step at load: left eye moves -0.0005 and right eye
		// +0.0005 on x, so the gap grows by 0.001.
		AddStereoDistance(stereoPeriod);

		// Restores the saved quality level. GetInt gives 0 when the key was never saved, so a
		// first run uses level 0. Passing false skips the expensive changes that applying a level
		// can bring.
		if (QualitySettings.GetQualityLevel() != PlayerPrefs.GetInt("QualityLevel"))
		{
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("QualityLevel"), false);
		}

		// Stores the starting field of view of the first eye camera so OriginMovement has a
		// baseline before any FOV button is used.
		GetComponent<OriginMovement>().defaultFOV = mainCamera.transform.GetChild(0).gameObject.GetComponent<Camera>().fieldOfView;
	}
	
	// Update is called once per frame
	void Update()
	{

		Debug.DrawRay(playerHead.transform.position, playerHead.transform.forward * 10, Color.green);


		// Each frame of input moves the throttle by controlDamp (0.05). From 0 it takes 20 frames
		// to reach the clamp at 1. With no input it drifts back to 0 at the same rate and stops there.
		if (ButtonCheck(throttleUp) || Input.GetButton("ThrottleUp"))
		{
			throttleAxis += controlDamp;
		}
		else if (ButtonCheck(throttleDown) || Input.GetButton("ThrottleDown"))
		{
			throttleAxis -= controlDamp;
		}
		else if (throttleAxis > 0)
		{
			throttleAxis = Mathf.Clamp(throttleAxis - controlDamp, 0, 1);
		}
		else if (throttleAxis < 0)
		{
			throttleAxis = Mathf.Clamp(throttleAxis + controlDamp, -1, 0);
		}

		if (ButtonCheck(brake))
		{
			brakeAxis = true;
		}
		else
		{
			brakeAxis = false;
		}

		// When no yaw button is gazed at, yaw is zeroed only if the controller is not in control,
		// so controller input is kept between frames.
		if (ButtonCheck(yawRight))
		{
			horizontalAxis += controlDamp;
		}
		else if (ButtonCheck(yawLeft))
		{
			horizontalAxis -= controlDamp;
		}
		else if (!controllerPoint.GetComponent<ControllerMovement>().control)
		{
			horizontalAxis = 0f;
		}

		if (ButtonCheck(pitchUp))
		{
			verticalAxis += controlDamp;
		}
		else if (ButtonCheck(pitchDown))
		{
			verticalAxis -= controlDamp;
		}
		else if (!controllerPoint.GetComponent<ControllerMovement>().control)
		{
			verticalAxis = 0f;
		}

		// Warp needs an unbroken gaze. The first frame arms the timer, and later frames count down
		// neededTime (1 s), so warp engages just over a second later. Looking away at any point
		// restarts the count.
		if (ButtonCheck(warpOn) || Input.GetButton("WarpOn"))
		{
			if (!timing)
			{
				currentTime = neededTime;
				timing = true;
			}
			else if (timing)
			{
				currentTime -= Time.deltaTime;
				if (currentTime < 0)
				{
					timing = false;
					warp = true;
					warpEngageAudio.Play();
				}
			}
		}
		else
		{
			timing = false;
		}

		if (ButtonCheck(warpOff) || Input.GetButton("WarpOff"))
		{
			// The engage sound plays only on a real change from warping to stopped, not on every
			// frame the button is held.
			if (warp == true)
			{
				warpEngageAudio.Play();
			}
			warp = false;
		}

		if (ButtonCheck(chairSquare))
		{
			chairSquareBool = true;
		}
		else
		{
			chairSquareBool = false;
		}

		// FOVp narrows every eye camera by 5 degrees (zooms in) and FOVm widens it. The new value
		// is copied to defaultFOV so OriginMovement keeps the chosen setting.
		if (delayButtonCheck(FOVp))
		{
			for (int i = 0; i < mainCamera.transform.childCount; i++)
			{
				mainCamera.transform.GetChild(i).gameObject.GetComponent<Camera>().fieldOfView -= 5f;
			}
			GetComponent<OriginMovement>().defaultFOV = mainCamera.transform.GetChild(2).gameObject.GetComponent<Camera>().fieldOfView;
		}
		if (delayButtonCheck(FOVm))
		{
			for (int i = 0; i < mainCamera.transform.childCount; i++)
			{
				mainCamera.transform.GetChild(i).gameObject.GetComponent<Camera>().fieldOfView += 5f;
			}
			GetComponent<OriginMovement>().defaultFOV = mainCamera.transform.GetChild(2).gameObject.GetComponent<Camera>().fieldOfView;
		}

		// eyeDistance is the right eye's offset from the head centre, not the full gap. An offset
		// of 0.032 is shown below as 32.0.
		for (int i = 0; i < mainCamera.transform.childCount; i++)
		{
			if (mainCamera.transform.GetChild(i).GetComponent<CardboardEye>().eye == Cardboard.Eye.Right)
			{
				eyeDistance = Mathf.Abs(mainCamera.transform.GetChild(i).gameObject.transform.localPosition.x);
			}
		}

		// Each press changes the separation by twice stereoPeriod, since both eyes move.
		if (delayButtonCheck(StereoFar))
		{
			AddStereoDistance(stereoPeriod);
		}

		if (delayButtonCheck(StereoNear))
		{
			AddStereoDistance(-stereoPeriod);
		}

		if (delayButtonCheck(HeightP))
		{
			transform.localScale += new Vector3(0, heightPeriod, 0);
		}

		if (delayButtonCheck(HeightM))
		{
			transform.localScale -= new Vector3(0, heightPeriod, 0);
		}

		if (delayButtonCheck(QualityP))
		{
			QualitySettings.IncreaseLevel(false);
			PlayerPrefs.SetInt("QualityLevel", QualitySettings.GetQualityLevel());
			PlayerPrefs.Save();
		}

		if (delayButtonCheck(QualityM))
		{
			QualitySettings.DecreaseLevel(false);
			PlayerPrefs.SetInt("QualityLevel", QualitySettings.GetQualityLevel());
			PlayerPrefs.Save();
		}

		if (delayButtonCheck(BrightnessP))
		{
			brightnessSetting += 0.1f;
		}
		if (delayButtonCheck(BrightnessM))
		{
			brightnessSetting -= 0.1f;
		}
		// Clamped before the lerp so the tint stays between min and max. The default 0.5 gives
		// grey 0.55.
		brightnessSetting = Mathf.Clamp(brightnessSetting, 0, 1);
		RenderSettings.skybox.SetColor("_Tint", Color.Lerp(minBrightness, maxBrightness, brightnessSetting));

		// Height is shown as the y scale times 100, so a scale of 1.005 reads 100.5.
		HeightText.GetComponent<TextMesh>().text = "" + transform.localScale.y * 100;
		FOVText.GetComponent<TextMesh>().text = "" + mainCamera.transform.GetChild(1).GetComponent<Camera>().fieldOfView;
		StereoText.GetComponent<TextMesh>().text = "" + Mathf.Round(eyeDistance * 1000 * 10) / 10;
		QualityText.GetComponent<TextMesh>().text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		BrightnessText.GetComponent<TextMesh>().text = "" + Mathf.Round(brightnessSetting * 10) / 10;

		// Clamping happens after all increments, so other scripts always read axes within -1 to 1.
		horizontalAxis = Mathf.Clamp(horizontalAxis, -1, 1);
		verticalAxis = Mathf.Clamp(verticalAxis, -1, 1);
		throttleAxis = Mathf.Clamp(throttleAxis, -1, 1);
	}

	/// <summary>
	/// True only when the first collider hit by the gaze ray is this button; anything in front of
	/// it blocks the gaze. The ray has no length limit, and fwd only gives its direction. A null
	/// button returns false.
	/// </summary>
	public bool ButtonCheck(GameObject button)
	{
		Vector3 fwd = playerHead.transform.forward * 10;


		RaycastHit hit;

		if (button)
		{
			if (Physics.Raycast(playerHead.transform.position, fwd, out hit))
			{
				if (hit.collider.gameObject == button)
				{
					return true;
				}
				return false;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Fires once per Button.getTime() of steady gaze and then rearms, so holding the gaze repeats
	/// the action at that interval. The countdown runs only while the button is hit. Hitting
	/// another object restarts it, and hitting nothing leaves it as it is. The firing test comes
	/// before the gaze test, so the action happens on the frame after the countdown passes zero.
	/// </summary>
	public bool delayButtonCheck(GameObject button)
	{
		Vector3 fwd = playerHead.transform.forward * 10;
		RaycastHit hit;
		Button currentButton = button.GetComponent<Button>();
		if (currentButton.currentTime <= 0)
		{
			currentButton.currentTime = currentButton.getTime();
			source.PlayOneShot(click, 1);
			return true;
		}
		if (button.GetComponent<Button>())
		{
			if (Physics.Raycast(playerHead.transform.position, fwd, out hit))
			{
				if (hit.collider.gameObject == button)
				{
					if (currentButton.currentTime >= 0)
					{
						currentButton.currentTime -= Time.deltaTime;
					}
					return false;
				}
				else
				{
					currentButton.currentTime = currentButton.getTime();
					return false;
				}
			}
			return false;
		}
		currentButton.currentTime = currentButton.getTime();
		return false;
	}

	/// <summary>
	/// Unlike delayButtonCheck, once the timer is below zero this keeps returning true every frame
	/// while the gaze stays on the button. Looking away restarts the countdown.
	/// </summary>
	public bool delayContButtonCheck(GameObject button)
	{
		Vector3 fwd = playerHead.transform.forward * 10;
		RaycastHit hit;
		Button currentButton = button.GetComponent<Button>();
		if (button.GetComponent<Button>())
		{
			if (Physics.Raycast(playerHead.transform.position, fwd, out hit))
			{
				if (hit.collider.gameObject == button)
				{
					if (currentButton.currentTime > 0)
					{
						currentButton.currentTime -= Time.deltaTime;
						return false;
					}
					else if (currentButton.currentTime < 0)
					{
						source.PlayOneShot(click, 1);
						return true;
					}
					return false;
				}
				else
				{
					currentButton.currentTime = currentButton.getTime();
					return false;
				}
			}
			else
			{
				currentButton.currentTime = currentButton.getTime();
				return false;
			}
		}
		currentButton.currentTime = currentButton.getTime();
		return false;
	}

	/// <summary>
	/// Moves both eyes apart by period, or together when it is negative, keeping them symmetric
	/// around the head.
	/// </summary>
	public void AddStereoDistance(float period)
	{
		for (int i = 0; i < mainCamera.transform.childCount; i++)
		{
			if (mainCamera.transform.GetChild(i).GetComponent<CardboardEye>().eye == Cardboard.Eye.Left)
			{
				mainCamera.transform.GetChild(i).gameObject.transform.localPosition += new Vector3(-period, 0, 0);
			}
			if (mainCamera.transform.GetChild(i).GetComponent<CardboardEye>().eye == Cardboard.Eye.Right)
			{
				mainCamera.transform.GetChild(i).gameObject.transform.localPosition += new Vector3(period, 0, 0);
			}
		}
	}
}
