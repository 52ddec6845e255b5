using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

/* This file is a plain stand-in for the Unity engine, which can't be had here. It is no engine: it holds only the members that
	the scripts and the example call, and does the real work for those. Unity is left-handed: forward +z, up +y, right +x, and
	angles are in degrees. There is no renderer and no speaker: a ray is drawn nowhere and a sound is a printed line.
	
	Major Areas:
	- Objects, components and the transform hierarchy
	- Vectors, rotations and colours, handed on to System.Numerics
	- Colliders and raycasts
	- Saved prefs, quality levels, input and time*/

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool(Object o)
		{
			// Only null is false here; in Unity a destroyed object tests false too.
			return o != null;
		}

		// Takes a game object out of the world, as unloading its scene does
		public static void Destroy(Object o)
		{
			// Takes effect at once and does nothing to a component; Unity destroys either at the
			// end of the frame.
			GameObject.all.Remove(o as GameObject);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>(); // Every object in the loaded scenes
		readonly List<Component> components = new List<Component>();

		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		// Active in the hierarchy only while every parent is active too
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the local values
		public Transform parent
		{
			get { return parentTransform; }
			// Unity's setter keeps the world position instead.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A direct child by name, active or not
		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(c => c.gameObject.name == name);
		}

		public Vector3 lossyScale => parent == null ? localScale : (N.Vector3)parent.lossyScale * localScale;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * ((N.Vector3)parent.lossyScale * localPosition); }
			set { localPosition = parent == null ? value : (N.Vector3)(parent.rotation.Inverse() * (value - parent.position)) / parent.lossyScale; }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}

		// Turns about the object's own axes
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
		public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
		public static Vector3 operator *(float d, Vector3 a) => (N.Vector3)a * d;
		public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

		public override string ToString()
		{
			return $"({x:0.##}, {y:0.##}, {z:0.##})";
		}
	}

	public struct Quaternion
	{
		N.Quaternion value;

		Quaternion(N.Quaternion value)
		{
			this.value = value;
		}

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		// Turns about z, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			float toRadians = MathF.PI / 180;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians));
		}

		// Turns forward (+z) onto forward and up as near to upwards as it can
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			N.Vector3 f = N.Vector3.Normalize(forward);
			N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(upwards, f));
			N.Vector3 u = N.Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}

		internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(value));

		// a * b turns by b first, then by a
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
		public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q.value);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green => new Color(0, 1, 0);

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => MathF.Abs(f);
		public static float Round(float f) => MathF.Round(f);
		public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = N.Vector3.Normalize(direction);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public bool Contains(Vector3 point)
		{
			N.Vector3 offset = N.Vector3.Abs(point - center) - (N.Vector3)size / 2;
			return offset.X <= 0 && offset.Y <= 0 && offset.Z <= 0;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		// The box of the object's world position and scale
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class CapsuleCollider : Collider
	{
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo);
		}

		// The nearest enabled collider on an active object that the ray enters in front of its origin
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			foreach (GameObject o in GameObject.all)
			{
				Collider collider = o.GetComponent<Collider>();
				if (collider && collider.enabled && o.activeInHierarchy)
				{
					float distance = Enter(ray, collider.bounds);
					if (distance > 0 && (!hitInfo.collider || distance < hitInfo.distance))
					{
						hitInfo = new RaycastHit { collider = collider, distance = distance };
					}
				}
			}
			return hitInfo.collider;
		}

		// Where the ray enters the box, measured along the ray; below zero when it misses
		static float Enter(Ray ray, Bounds box)
		{
			N.Vector3 half = (N.Vector3)box.size / 2;
			N.Vector3 a = ((N.Vector3)box.center - half - (N.Vector3)ray.origin) / ray.direction;
			N.Vector3 b = ((N.Vector3)box.center + half - (N.Vector3)ray.origin) / ray.direction;
			N.Vector3 near = N.Vector3.Min(a, b), far = N.Vector3.Max(a, b);
			float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z));
			return enter <= MathF.Min(far.X, MathF.Min(far.Y, far.Z)) ? enter : -1;
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public float farClipPlane = 1000;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object
	{
	}

	// Prints a line naming the clip in place of the speaker
	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			Console.WriteLine("sound: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// volumeScale is ignored here; Unity scales the clip's volume by it.
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Color GetColor(string name)
		{
			return colors[name];
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, a key=value line each, so that one run's saves are there in the next
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> saved;

		static Dictionary<string, int> prefs => saved ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => prefs.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();

		/// <summary>
		/// Only Save writes the file here; Unity also saves prefs when the application quits.
		/// </summary>
		public static void Save()
		{
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class QualitySettings
	{
		static int level;

		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static int GetQualityLevel() => level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		// Both stop at the ends
		public static void IncreaseLevel(bool applyExpensiveChanges)
		{
			level = Math.Min(level + 1, names.Length - 1);
		}

		public static void DecreaseLevel(bool applyExpensiveChanges)
		{
			level = Math.Max(level - 1, 0);
		}
	}

	public static class Input
	{
		public static readonly HashSet<string> held = new HashSet<string>(); // The buttons held down, set by the example in place of a controller

		/// <summary>
		/// Any name gives false unless held here; Unity throws for a button its input manager
		/// doesn't define.
		/// </summary>
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
	}

	public static class Time
	{
		public static float deltaTime; // Set by the frame loop
	}
}
