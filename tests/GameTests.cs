using System;
using UnityEngine;
using Xunit;

/* This script tests the game through the example's scene and frame loop: throttle first.
	The stand-ins keep static state, so the tests run one at a time, each from a fresh scene and cleared prefs.
	
	Major Areas:
	- Flying: throttle, brake, yaw and pitch, warp, the chair
	- Graphics settings: FOV, stereo, height, quality, brightness
	- The gaze buttons, the dot and the stop space
	- The tutorial*/

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	Scene scene;

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		scene = new Scene();
	}

	Player player => scene.player;

	[Fact]
	public void ThrottleRisesByGazeAndInputAndDriftsBack()
	{
		scene.Command("look throttleUp 0.1");
		Assert.Equal(0.25f, player.throttleAxis, 3);
		scene.Command("look none 1");
		Assert.InRange(player.throttleAxis, -0.05f, 0.05f);
		scene.Command("hold ThrottleUp 1");
		Assert.Equal(1f, player.throttleAxis);
	}
}
