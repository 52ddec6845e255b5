using UnityEngine;

/* This script controls the tutorial scene, which is loaded first. 
	
	Major Areas:
	- Stopping the design of the scene once the tutorial is over*/

public class Tutorial : MonoBehaviour
{

	public GameObject tut1; // The first area to be looked at
	public GameObject tut2; // The second area to be looked at
	public GameObject tut3; // The third area to be looked at
	public GameObject tut4; // The fourth and last area to be looked at

	public GameObject playerPoint; // The GameObject the player looks at that enables the ship to move
	public GameObject resetButton; // The button or reset cube where one of the stages is reset

	public GameObject head; // The head of the player

	bool tutEnabled; // boolean counter representative of if the tutorial is active or not

	int tutStage; // An integer that has a value determining what stage along the tutorial a player currently is at

	GameObject[] stages; // An array of the stages

	public GameObject mText; // movement text informing the player to point at the tutorial ship to start
	public GameObject braketext; // The text that tells the player how to hit the brake function
	public GameObject speedText; // The text that tells the player how to hit the throttle functions
	public GameObject warpText; // The text that tells the player how to activate the warp function
	public GameObject stopText; // The text that tells the player how to turn off the warp functtion


	GameObject[] textControls; // An array of objects that represent the tutorial text used in the scene

	Player player; // The gameObject parent "head" that represents the player and has the player boolean checks attached

	void Start()
	{
		// "tut" is 1 while the tutorial should run. It is set to 0 once the third waypoint is
		// reached, and the reset button sets it back to 1.
		if(!PlayerPrefs.HasKey("tut")){
			PlayerPrefs.SetInt("tut", 1);
		}

		if(PlayerPrefs.GetInt("tut") == 1){
			tutEnabled = true;
		} else {
			tutEnabled = false;
		}

		tutStage = 0;

		GameObject[] tutorials = { tut1, tut2, tut3, tut4 };
		GameObject[] textControls = {mText, braketext, speedText, warpText, stopText};

		player = GameObject.Find ("Ship").GetComponent<Player>();



		if (tutEnabled) {
			for (int i = 0; i < 3; i++) {
				// Only the current stage stays active at start, so only its waypoint can be
				// reached.
				if (i != tutStage) {
					
					tutorials [i].SetActive (false);
				}
			}

			for (int i = 0; i < textControls.Length; i++) {
				textControls [i].SetActive (true);
			}
		} else {
			for (int i = 0; i < 3; i++) {
				if (tutorials [i].transform.FindChild ("Waypoint")) {
					tutorials[i].transform.FindChild("Waypoint").GetComponent<CapsuleCollider>().enabled = false;
				}
					tutorials [i].SetActive (false);
			}

			for (int i = 0; i < textControls.Length; i++) {
				textControls [i].SetActive (false);
			}
		}


	}

	void Update()
	{
		GameObject[] textControls = {mText, braketext, speedText, warpText, stopText};
		if (tutEnabled) {
			// Stage 0 is a separate if, so stages 0 and 1 can both advance in one frame. Stages 1
			// and 2 are exclusive.
			if (tutStage == 0) { // Checks first tutorial
				if (tut1.transform.FindChild ("Waypoint").GetComponent<CapsuleCollider>().bounds.Contains(playerPoint.transform.position)) {
					tutStage++;
					changeRender();
					playerPoint.GetComponent<PilotMovement> ().walking = false; // Stops the player for looking at the ship once his pointer has found his way onto the collider
				}
			}

			if (tutStage == 1) { // Checks second tutorial
				if (tut2.transform.FindChild ("Waypoint").GetComponent<CapsuleCollider>().bounds.Contains(playerPoint.transform.position)) {
					tutStage++;
					changeRender();
				}
			} else if (tutStage == 2) { // Checks third tutorial
				if (tut3.transform.FindChild ("Waypoint").GetComponent<CapsuleCollider>().bounds.Contains(playerPoint.transform.position)) {
					// Saving here means finishing stage 3 turns the tutorial off for later
					// launches.
					PlayerPrefs.SetInt("tut", 0);
					PlayerPrefs.Save();
					tutStage++;
					changeRender();
				}
			}
			foreach(GameObject controls in textControls){
				// Looking at the point mirrored away from the head turns the text's back to the
				// player, so the text reads the right way round.
				controls.transform.LookAt (2 * controls.transform.position - head.transform.position, transform.up);
			}

			// Each help text is hidden once the player has done what it describes.
			if(player.horizontalAxis != 0 || player.verticalAxis != 0){
				mText.SetActive (false);
			}
		}
		if (playerPoint.GetComponent<PilotMovement> ().piloting) {
			if(player.throttleAxis >= 1 || player.throttleAxis <= -1){
				speedText.SetActive (false);
			}
			if(player.warp){
				warpText.SetActive(false);
			}
			if(player.brakeAxis){
				braketext.SetActive (false);
			}
			if(player.ButtonCheck(player.warpOff)){
				stopText.SetActive(false);
			}
				
		}
		if (player.delayButtonCheck (resetButton)) { // resets the tutorial
			PlayerPrefs.SetInt("tut", 1);
			PlayerPrefs.Save();
			tutEnabled = true;
			tutStage = 0;
			changeRender ();
			for (int i = 0; i < textControls.Length; i++) { // shows the help texts again
				textControls [i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Turns off the colliders of the other waypoints so that only the current stage can trigger.
	/// </summary>
	void changeRender() // Changes the render of the scene if one tutorial stage is passed
	{
		GameObject[] tutorials = { tut1, tut2, tut3, tut4 };
		for (int i = 0; i < 3; i++)
		{
			if (i != tutStage) {
				if (tutorials [i].transform.FindChild ("Waypoint")) {
					tutorials[i].transform.FindChild("Waypoint").GetComponent<CapsuleCollider>().enabled = false;
				}
				tutorials [i].SetActive (false);
			}
		}

		tutorials [tutStage].SetActive(true);
		if (tutorials [tutStage].transform.FindChild ("Waypoint")) {
			tutorials [tutStage].transform.FindChild ("Waypoint").GetComponent<CapsuleCollider>().enabled = true;
		}
	}
}
