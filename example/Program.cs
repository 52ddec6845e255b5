using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/* This script is the start of the program. It does Unity's part and no more: it builds the scene that Unity would load, runs the
	frame loop, and takes typed commands in place of the player's gaze.
	
	Major Areas:
	- Building the scene and joining the scripts
	- The frame loop
	- The typed commands and the state printed after each*/

public class Scene
{
	public const float frameTime = 0.02f; // 50 frames a second

	// The gaze buttons, in a ring around the head; the last eleven wait for a steady look
	static readonly string[] buttons = { "throttleUp", "throttleDown", "brake", "pitchUp", "pitchDown", "yawLeft", "yawRight", "warpOn", "warpOff", "chairSquare", "controllerPoint",
		"FOVp", "FOVm", "StereoFar", "StereoNear", "HeightP", "HeightM", "QualityP", "QualityM", "BrightnessP", "BrightnessM", "resetButton" };
	static readonly string[] texts = { "StereoText", "FOVText", "HeightText", "QualityText", "BrightnessText", "mText", "braketext", "speedText", "warpText", "stopText" };
	static readonly string[] inputs = { "ThrottleUp", "ThrottleDown", "WarpOn", "WarpOff" };

	static Scene loaded; // The scene loaded last, unloaded when another is built

	readonly List<GameObject> objects = new List<GameObject>();
	readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public readonly Player player;
	public readonly Tutorial tutorial;
	public readonly Pointer pointer;
	public readonly PilotMovement pilot;
	public readonly GameObject head;

	// Builds the scene and runs its first frame
	public Scene()
	{
		if (loaded != null)
		{
			// Loading a scene unloads the one before
			foreach (GameObject o in loaded.objects)
			{
				UnityEngine.Object.Destroy(o);
			}
		}
		loaded = this;
		RenderSettings.skybox = new Material();

		GameObject ship = Make("Ship", null, new Vector3(0, 0, 0));
		player = Add<Player>(ship);
		Add<OriginMovement>(ship);
		head = Make("Head", ship.transform, new Vector3(0, 0, 0));
		player.mainCamera = Add<Camera>(head);
		player.playerHead = head;
		for (int i = 0; i < 3; i++)
		{
			GameObject eye = Make(((Cardboard.Eye)i) + "Eye", head.transform, new Vector3(new[] { -0.03f, 0.03f, 0 }[i], 0, 0));
			Add<Camera>(eye);
			Add<CardboardEye>(eye).eye = (Cardboard.Eye)i;
		}

		GameObject body = Make("playerPoint", null, new Vector3(0, -10, 0));
		pilot = Add<PilotMovement>(body);
		pilot.walking = true;
		pilot.piloting = true;

		tutorial = Add<Tutorial>(Make("Tutorial", null, new Vector3(0, 0, 0)));
		tutorial.head = head;
		tutorial.playerPoint = body;
		for (int i = 1; i <= 4; i++)
		{
			GameObject stage = Make("tut" + i, null, new Vector3(i > 1 && i < 4 ? 10 : 0, -10, i < 3 ? 10 : 20));
			Add<CapsuleCollider>(Make("Waypoint", stage.transform, new Vector3(0, 0, 0))).transform.localScale = new Vector3(2, 2, 2);
			Join(stage);
			stage.SetActive(i < 4); // The scripts show the last area at the end
		}

		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = Make(buttons[i], null, Quaternion.Euler(0, i * 360f / buttons.Length, 0) * Vector3.forward * 10);
			Add<Collider>(button);
			if (i > 10)
			{
				Add<Button>(button);
			}
			Join(button);
		}
		Add<ControllerMovement>(Find("controllerPoint"));

		for (int i = 0; i < texts.Length; i++)
		{
			GameObject text = Make(texts[i], null, new Vector3(i - 4.5f, i < 5 ? 3 : -3, 8));
			Add<TextMesh>(text);
			Join(text);
		}

		player.click = new AudioClip { name = "click" };
		Add<AudioSource>(player.clickSoundObject = Make("clickSound", null, new Vector3(0, 0, 0))).clip = player.click;
		Add<AudioSource>(player.warpEngageSound = Make("warpEngageSound", null, new Vector3(0, 0, 0))).clip = new AudioClip { name = "warpEngage" };

		pointer = Add<Pointer>(Make("dot", null, new Vector3(0, 0, 0)));
		pointer.head = head;
		pointer.ship = ship;

		GameObject stopSpace = Make("stopSpace", null, new Vector3(0, -10, -20));
		stopSpace.transform.localScale = new Vector3(4, 4, 4);
		Add<Collider>(stopSpace);
		Add<StopSpace>(stopSpace).player = body;

		Look(null);
		Frame();
	}

	GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = position;
		objects.Add(o);
		return o;
	}

	T Add<T>(GameObject o) where T : Component, new()
	{
		T component = o.AddComponent<T>();
		if (component is MonoBehaviour behaviour)
		{
			behaviours.Add(behaviour);
		}
		return component;
	}

	// Hands the object to the field of its name on Player or Tutorial, as the scene's inspector does
	void Join(GameObject o)
	{
		foreach (MonoBehaviour script in new MonoBehaviour[] { player, tutorial })
		{
			script.GetType().GetField(o.name)?.SetValue(script, o);
		}
	}

	// Any object by name, active or not
	public GameObject Find(string name)
	{
		return objects.FirstOrDefault(o => o.name == name);
	}

	// Turns the head toward the object, or where nothing stands when it is null
	void Look(GameObject target)
	{
		head.transform.LookAt(target ? target.transform.position : head.transform.position + new Vector3(0, 1, 1));
	}

	// Start on every behaviour not yet started, then Update on every behaviour of an active object
	public void Frame()
	{
		Time.deltaTime = frameTime;
		foreach (MonoBehaviour behaviour in behaviours)
		{
			if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour))
			{
				Call(behaviour, "Start");
			}
		}
		foreach (MonoBehaviour behaviour in behaviours)
		{
			if (behaviour.gameObject.activeInHierarchy)
			{
				Call(behaviour, "Update");
			}
		}
	}

	static void Call(MonoBehaviour behaviour, string method)
	{
		behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
	}

	void Run(float seconds, Action beforeEachFrame)
	{
		for (int i = 0; i < MathF.Round(seconds / frameTime); i++)
		{
			beforeEachFrame();
			Frame();
		}
	}

	// Runs one typed command and gives back what it prints
	public string Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject target = words.Length > 1 ? Find(words[1]) : null;
		float[] numbers = words.Skip(2).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
		if (numbers.Any(float.IsNaN))
		{
			return "not a number: " + line;
		}
		if (words.Length == 3 && words[0] == "look" && (target || words[1] == "none"))
		{
			Run(numbers[0], () => Look(target));
		}
		else if (words.Length == 3 && words[0] == "hold" && inputs.Contains(words[1]))
		{
			Input.held.Add(words[1]);
			Run(numbers[0], () => { });
			Input.held.Remove(words[1]);
		}
		else if (words.Length == 5 && words[0] == "move" && target)
		{
			// The world answers in the next frame
			target.transform.position = new Vector3(numbers[0], numbers[1], numbers[2]);
			Frame();
		}
		else
		{
			return "unknown command or name: " + line;
		}
		return State();
	}

	public string State()
	{
		Transform dot = pointer.transform;
		return $"throttle {player.throttleAxis:0.##} yaw {player.horizontalAxis:0.##} pitch {player.verticalAxis:0.##} brake {player.brakeAxis} warp {player.warp} chair {player.chairSquareBool}\n"
			+ string.Join(" ", texts.Take(5).Select(t => t + " " + Find(t).GetComponent<TextMesh>().text)) + $" skybox tint {RenderSettings.skybox.GetColor("_Tint").r:0.##}\n"
			+ $"dot at {dot.position} scale {dot.localScale.x:0.##}\n"
			+ $"walking {pilot.walking} piloting {pilot.piloting}\n"
			+ "shown: " + string.Join(" ", new[] { "tut1", "tut2", "tut3", "tut4" }.Concat(texts.Skip(5)).Where(n => Find(n).activeSelf));
	}
}

public static class Program
{
	public static void Main()
	{
		Scene scene = new Scene();
		Console.WriteLine(scene.State());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine(scene.Command(line));
		}
	}
}
