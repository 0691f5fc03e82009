// Stand-in for the Unity engine's values, services and built-in components, not Unity:
// only the members that src/, example/ and tests/ call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	// Kept as the Euler angles it stands for.
	public struct Quaternion
	{
		public static readonly Quaternion identity;
		internal Vector3 euler;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// This never returns max itself, whereas Unity's float Range can.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public enum KeyCode { Escape }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// The host sets what is pressed this frame and what is held.
	public static class Input
	{
		public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static readonly HashSet<int> held = new HashSet<int>();
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(button);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static bool hasQuit;

		public static void Quit()
		{
			Host.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
			// This only records the quit, and later frames still run, whereas a Unity player
			// stops.
			hasQuit = true;
			Debug.Log("Application.Quit: the player has quit");
		}

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		/// <summary>
		/// This logs the index and loads nothing, whereas Unity would replace the scene.
		/// </summary>
		public static void LoadLevel(int index) => Debug.Log("Application.LoadLevel: " + index);
	}

	// Kept in memory, loaded from PlayerPrefs.txt beside the program and written back when the player quits.
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(path)
			? File.ReadLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Remove(l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
			: new Dictionary<string, string>();

		public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
		internal static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	// Draws nothing: keeps what was drawn this frame for the host to read.
	public static class GUI
	{
		public static readonly List<(Rect rect, string text)> drawn = new List<(Rect, string)>();

		public static void Box(Rect position, string text, GUIStyle style = null) => drawn.Add((position, text));

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			drawn.Add((position, text));
			// It never reports a click, so code behind a button never runs here, whereas Unity
			// returns true on the frame the button is clicked.
			return false;
		}
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("AudioSource plays its music");
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("AudioSource plays " + clip?.name);
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	// Moves under gravity each frame unless kinematic; a force acts for one physics step on a mass of 1.
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		public void AddForce(Vector3 force) => velocity = velocity + force * 0.02f;

		internal void Step(float seconds)
		{
			if (isKinematic)
				return;
			velocity.y -= 9.81f * seconds;
			transform.position = transform.position + velocity * seconds;
		}
	}

	public class HingeJoint2D : Behaviour { }

	public class BoxCollider2D : Behaviour { }

	public class CircleCollider2D : Behaviour { }

	// Physics contacts are not rebuilt: the host hands this to OnCollisionEnter2D.
	public class Collision2D
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class TextMesh : Component { }

	public struct Ray { }

	public struct RaycastHit { }

	public class SerializeField : Attribute { }
}
