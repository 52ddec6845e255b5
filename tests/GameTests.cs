/*
 * Drives the game through Scene.Command, so each step runs whole frames of 0.02 seconds, and "look
 * X s" counts as Round(s / 0.02) frames: 1.1 seconds gives 55. xUnit builds a new GameTests for
 * each test, and its constructor captures console output, empties the prefs and builds a scene.
 * The asserts then read player fields, text meshes and the printed sound lines after each command.
 * Some tests build a second Scene to stand for a relaunch, and it reads what the first one kept in
 * PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/* This script tests the game through the example's scene and frame loop: one test a job, then the rules the jobs rest on.
	The stand-ins keep static state, so the tests run one at a time, each from a fresh scene and cleared prefs.
	
	Major Areas:
	- Flying: throttle, brake, yaw and pitch, warp, the chair
	- Graphics settings: FOV, stereo, height, quality, brightness
	- The gaze buttons, the dot and the stop space
	- The tutorial*/

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Reassigned by the tests that relaunch; building a new Scene destroys the old one's objects.
	/// </summary>
	Scene scene;
	readonly StringWriter printed = new StringWriter(); // What the stand-ins print, the sounds among it

	public GameTests()
	{
		// Set before the scene is built, so sounds from its first frame are counted too.
		Console.SetOut(printed);
		// Loads and then empties the in-memory prefs, so saves from an earlier test or from
		// PlayerPrefs.txt don't carry in.
		PlayerPrefs.DeleteAll();
		scene = new Scene();
	}

	Player player => scene.player;

	string Text(string name) => scene.Find(name).GetComponent<TextMesh>().text;

	string Shown() => scene.State().Split("shown: ")[1];

	/// <summary>
	/// Splitting on the marker gives one more part than there are matches.
	/// </summary>
	int Sounds(string clip) => printed.ToString().Split("sound: " + clip).Length - 1;

	/// <summary>
	/// Children 0 to 2 of the head are the Left, Right and Center eyes, in the order Scene made
	/// them.
	/// </summary>
	float EyeX(int child) => player.mainCamera.transform.GetChild(child).localPosition.x;

	float[] EyeFOVs() => Enumerable.Range(0, 3).Select(i => player.mainCamera.transform.GetChild(i).GetComponent<Camera>().fieldOfView).ToArray();

	/// <summary>
	/// Checks two decimal places per axis, because float rotations and divisions leave small
	/// errors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	[Fact]
	public void ThrottleRisesByGazeAndInputAndDriftsBack()
	{
		// This is five frames, so the assert implies 0.05 a frame; looking at nothing for a second
		// lets the throttle drift back near zero.
		scene.Command("look throttleUp 0.1");
		Assert.Equal(0.25f, player.throttleAxis, 3);
		scene.Command("look none 1");
		Assert.InRange(player.throttleAxis, -0.05f, 0.05f);
		scene.Command("hold ThrottleUp 1");
		Assert.Equal(1f, player.throttleAxis);
	}

	[Fact]
	public void BrakeAndChairSquareHoldWhileGazed()
	{
		scene.Command("look brake 0.02");
		Assert.Equal((true, false), (player.brakeAxis, player.chairSquareBool));
		scene.Command("look chairSquare 0.02");
		Assert.Equal((false, true), (player.brakeAxis, player.chairSquareBool));
		scene.Command("look none 0.02");
		Assert.Equal((false, false), (player.brakeAxis, player.chairSquareBool));
	}

	[Fact]
	public void YawAndPitchFollowTheGazeAndResetAfter()
	{
		// Each axis moves 0.05 a frame while gazed, and the other axis drops to zero when the gaze
		// moves to it.
		scene.Command("look yawRight 0.1");
		Assert.Equal(0.25f, player.horizontalAxis, 3);
		scene.Command("look pitchDown 0.1");
		Assert.Equal((0f, -0.25f), (player.horizontalAxis, MathF.Round(player.verticalAxis, 3)));
		scene.Command("look yawLeft 0.1");
		Assert.Equal((-0.25f, 0f), (MathF.Round(player.horizontalAxis, 3), player.verticalAxis));
		scene.Command("look pitchUp 0.1");
		Assert.Equal(0.25f, player.verticalAxis, 3);
	}

	[Fact]
	public void WarpEngagesAfterASteadySecondAndStopsWithTheSound()
	{
		// Fifty frames don't yet pass the one-second delay, but five more do; warpOff plays the
		// engage sound a second time.
		scene.Command("look warpOn 1");
		Assert.False(player.warp);
		scene.Command("look warpOn 0.1");
		Assert.True(player.warp);
		Assert.Equal(1, Sounds("warpEngage"));
		scene.Command("look warpOff 0.1");
		Assert.False(player.warp);
		Assert.Equal(2, Sounds("warpEngage"));
	}

	[Fact]
	public void WarpCountRestartsOnLookingAwayAndWarpOffIsSilentWhenStopped()
	{
		scene.Command("look warpOff 0.1");
		scene.Command("look warpOn 0.8");
		// One frame on nothing restarts the count, so 0.8 plus 0.8 seconds never adds up to the
		// second.
		scene.Command("look none 0.02");
		scene.Command("look warpOn 0.8");
		Assert.False(player.warp);
		Assert.Equal(0, Sounds("warpEngage"));
	}

	[Fact]
	public void FOVChangesEveryEyeTheTextAndTheDefault()
	{
		OriginMovement origin = scene.Find("Ship").GetComponent<OriginMovement>();
		Assert.Equal(60f, origin.defaultFOV);
		// 55 frames fire the button once, moving every eye camera and the kept default by 5
		// degrees.
		scene.Command("look FOVp 1.1");
		Assert.Equal(new[] { 55f, 55f, 55f }, EyeFOVs());
		Assert.Equal(("55", 55f), (Text("FOVText"), origin.defaultFOV));
		scene.Command("look FOVm 1.1");
		Assert.Equal(new[] { 60f, 60f, 60f }, EyeFOVs());
		Assert.Equal(("60", 60f), (Text("FOVText"), origin.defaultFOV));
	}

	[Fact]
	public void StereoMovesTheEyesApartAndTogether()
	{
		// The text is the eye offset in thousandths: ±0.0305 shows 30.5, and one fire moves each
		// eye 0.0005 further out.
		Assert.Equal("30.5", Text("StereoText"));
		scene.Command("look StereoFar 1.1");
		Assert.Equal((-0.031f, 0.031f, "31"), (MathF.Round(EyeX(0), 4), MathF.Round(EyeX(1), 4), Text("StereoText")));
		scene.Command("look StereoNear 1.1");
		Assert.Equal((-0.0305f, 0.0305f, "30.5"), (MathF.Round(EyeX(0), 4), MathF.Round(EyeX(1), 4), Text("StereoText")));
	}

	[Fact]
	public void HeightScalesTheShip()
	{
		Transform ship = scene.Find("Ship").transform;
		scene.Command("look HeightP 1.1");
		// The text is the ship's y scale times 100.
		Assert.Equal((1.005f, "100.5"), (ship.localScale.y, Text("HeightText")));
		scene.Command("look HeightM 1.1");
		Assert.Equal((1f, "100"), (ship.localScale.y, Text("HeightText")));
	}

	[Fact]
	public void QualityIsSavedAndRestoredByTheNextLaunch()
	{
		scene.Command("look QualityP 1.1");
		Assert.Equal((1, "Fast", 1), (QualitySettings.GetQualityLevel(), Text("QualityText"), PlayerPrefs.GetInt("QualityLevel")));
		// QualitySettings keeps its level in a static field, so it is reset here to stand for a
		// fresh launch.
		QualitySettings.SetQualityLevel(0, false); // A new launch starts at the first level
		scene = new Scene();
		Assert.Equal((1, "Fast"), (QualitySettings.GetQualityLevel(), Text("QualityText")));
		scene.Command("look QualityM 1.1");
		Assert.Equal((0, "Fastest", 0), (QualitySettings.GetQualityLevel(), Text("QualityText"), PlayerPrefs.GetInt("QualityLevel")));
	}

	[Fact]
	public void BrightnessTintsTheSkybox()
	{
		scene.Command("look BrightnessP 1.1");
		// The tint is 0.3 plus half the text value: 0.6 gives 0.6, and 0.5 gives 0.55.
		Assert.Equal(("0.6", 0.6f), (Text("BrightnessText"), MathF.Round(RenderSettings.skybox.GetColor("_Tint").r, 3)));
		scene.Command("look BrightnessM 1.1");
		Assert.Equal(("0.5", 0.55f), (Text("BrightnessText"), MathF.Round(RenderSettings.skybox.GetColor("_Tint").r, 3)));
	}

	[Fact]
	public void AxesStayWithinOne()
	{
		// Sixty frames at 0.05 a frame would pass 1, but each axis stops at ±1.
		scene.Command("look throttleDown 1.2");
		Assert.Equal(-1f, player.throttleAxis);
		scene.Command("look yawLeft 1.2");
		Assert.Equal(-1f, player.horizontalAxis);
		scene.Command("look pitchUp 1.2");
		Assert.Equal(1f, player.verticalAxis);
	}

	[Fact]
	public void BrightnessAndQualityStopAtTheirEnds()
	{
		// 350 frames give enough fires to pass the end, but the value stops at 1 (tint 0.8) and at
		// 0 (tint 0.3).
		scene.Command("look BrightnessP 7");
		Assert.Equal(("1", 0.8f), (Text("BrightnessText"), RenderSettings.skybox.GetColor("_Tint").r));
		scene.Command("look BrightnessM 13");
		Assert.Equal(("0", 0.3f), (Text("BrightnessText"), RenderSettings.skybox.GetColor("_Tint").r));
		scene.Command("look QualityM 1.1");
		Assert.Equal("Fastest", Text("QualityText"));
		scene.Command("look QualityP 7");
		Assert.Equal("Fantastic", Text("QualityText"));
	}

	[Fact]
	public void ButtonsFireOncePerDelayRestartOnAnotherObjectAndWaitOnNothing()
	{
		// 105 frames fire twice, taking 60 to 50. A frame on FOVm between the two 0.8-second
		// spells restarts the count, so nothing fires; looking at nothing keeps the count, so 0.3
		// seconds more completes it.
		scene.Command("look FOVp 2.1");
		Assert.Equal("50", Text("FOVText"));
		scene.Command("look FOVp 0.8");
		scene.Command("look FOVm 0.02");
		scene.Command("look FOVp 0.8");
		Assert.Equal("50", Text("FOVText"));
		scene.Command("look none 1");
		scene.Command("look FOVp 0.3");
		Assert.Equal("45", Text("FOVText"));
	}

	[Fact]
	public void ContinuousButtonIsTrueEveryFrameAfterItsDelayUntilLookingAway()
	{
		scene.tutorial.gameObject.SetActive(false); // So only this test checks the reset button
		GameObject button = scene.Find("resetButton");
		bool LookAndCheck()
		{
			scene.Command("look resetButton 0.02");
			return player.delayContButtonCheck(button);
		}
		bool[] seen = Enumerable.Range(0, 60).Select(i => LookAndCheck()).ToArray();
		// Each look is one frame; the check first comes true on the 52nd and stays true while the
		// gaze holds.
		Assert.Equal(51, Array.IndexOf(seen, true));
		Assert.All(seen.Skip(51), Assert.True);
		scene.Command("look none 0.02");
		Assert.False(player.delayContButtonCheck(button));
		scene.Command("look resetButton 0.02");
		// Looking away restarts the count, so a single frame back is false.
		Assert.False(player.delayContButtonCheck(button));
	}

	[Fact]
	public void GazeIsBlockedByAnObjectInFrontAndANullButtonIsNeverHit()
	{
		// The brake box now spans z 4.5 to 5.5, on the way to throttleUp at z 10, so the ray hits
		// the brake first.
		scene.Command("move brake 0 0 5");
		scene.Command("look throttleUp 0.1");
		Assert.Equal((true, 0f), (player.brakeAxis, player.throttleAxis));
		Assert.False(player.ButtonCheck(null));
	}

	[Fact]
	public void YawAndPitchAreKeptWhileTheControllerIsInControl()
	{
		// With the controller in control, looking away keeps yaw and pitch at 0.25 instead of
		// resetting them.
		scene.Find("controllerPoint").GetComponent<ControllerMovement>().control = true;
		scene.Command("look yawRight 0.1");
		scene.Command("look pitchUp 0.1");
		scene.Command("look none 0.1");
		Assert.Equal((0.25f, 0.25f), (MathF.Round(player.horizontalAxis, 3), MathF.Round(player.verticalAxis, 3)));
	}

	[Fact]
	public void DotSitsAtTheHitFacingTheHeadOrNearTheFarPlane()
	{
		Transform dot = scene.pointer.transform;
		// With nothing hit, the dot sits 950 units along the starting gaze (0, 1, 1)/√2, and its
		// scale equals that distance.
		Near(new Vector3(0, 950 / MathF.Sqrt(2), 950 / MathF.Sqrt(2)), dot.position);
		Assert.Equal(950f, dot.localScale.x, 2);
		scene.Command("look throttleUp 0.02");
		// throttleUp stands at (0, 0, 10) with a unit box, so the ray enters at 9.5, which also
		// sets the scale.
		Near(new Vector3(0, 0, 9.5f), dot.position);
		Near(new Vector3(9.5f, 9.5f, 9.5f), dot.localScale);
		Near(scene.head.transform.forward, dot.forward);
	}

	[Fact]
	public void StopSpaceStopsWalkingOnEachEntry()
	{
		// The stop box is 4 wide around (0, -10, -20); moving within it keeps walking on, while
		// leaving and coming back stops it again.
		scene.Command("move playerPoint 0 -10 -20");
		Assert.False(scene.pilot.walking);
		scene.pilot.walking = true;
		scene.Command("move playerPoint 1 -10 -20");
		Assert.True(scene.pilot.walking);
		scene.Command("move playerPoint 0 -10 0");
		scene.Command("move playerPoint 0 -10 -20");
		Assert.False(scene.pilot.walking);
	}

	[Fact]
	public void TutorialStagesThroughTheWaypointsAndStaysDoneAtTheNextLaunch()
	{
		// Each waypoint box is 2 wide around its stage: tut1 at (0, -10, 10), tut2 at (10, -10,
		// 10), tut3 at (10, -10, 20), then tut4 at (0, -10, 20).
		scene.Command("move playerPoint 0 -10 10");
		Assert.Equal(("tut2 mText braketext speedText warpText stopText", false), (Shown(), scene.pilot.walking));
		scene.Command("move playerPoint 10 -10 10");
		Assert.StartsWith("tut3 ", Shown());
		scene.Command("move playerPoint 10 -10 20");
		Assert.StartsWith("tut4 ", Shown());
		// A relaunch after the last stage shows no stage and no help text.
		scene = new Scene();
		Assert.Equal("", Shown());
	}

	[Fact]
	public void HelpTextsHideAsEachControlIsUsed()
	{
		// Each control hides its own help text: yaw hides mText, throttle speedText, warpOn
		// warpText, brake braketext and warpOff stopText.
		scene.Command("look yawRight 0.02");
		Assert.Equal("tut1 braketext speedText warpText stopText", Shown());
		scene.Command("hold ThrottleUp 0.5");
		Assert.Equal("tut1 braketext warpText stopText", Shown());
		scene.Command("look warpOn 1.1");
		Assert.Equal("tut1 braketext stopText", Shown());
		scene.Command("look brake 0.02");
		Assert.Equal("tut1 stopText", Shown());
		scene.Command("look warpOff 0.02");
		Assert.Equal("tut1", Shown());
	}

	[Fact]
	public void ResetButtonTurnsTheTutorialOnAgainAtTheFirstStage()
	{
		// A saved tut of 0 starts with nothing shown; the reset button shows every stage-one text
		// and saves tut as 1.
		PlayerPrefs.SetInt("tut", 0);
		scene = new Scene();
		Assert.Equal("", Shown());
		scene.Command("look resetButton 1.1");
		Assert.Equal(("tut1 mText braketext speedText warpText stopText", 1), (Shown(), PlayerPrefs.GetInt("tut")));
		scene.Command("move playerPoint 0 -10 10");
		Assert.StartsWith("tut2 ", Shown());
	}
}
