// Stand-in for the Unity engine: only the members that the game's scripts and the host call.
// The host does the engine's part: it makes the objects, calls their messages and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<GameObject> kept = new List<GameObject>();

		public static Object[] FindObjectsOfType(Type type)
		{
			return live.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject();
			copy.components = ((GameObject)original).components.Select(c => (Component)c.MemberwiseClone()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.transform.position = position;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			live.Remove((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			kept.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public GameObject()
		{
			AddComponent<Transform>();
			AddComponent<Renderer>();
			live.Add(this);
		}

		public Transform transform {get {return GetComponent<Transform>();}}
		public Renderer renderer {get {return GetComponent<Renderer>();}}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// calls the method on each MonoBehaviour of the object, whatever its access; what it throws is logged
		public void SendMessage(string name, params object[] args)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				try
				{
					method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {get {return gameObject.transform;}}
		public Renderer renderer {get {return gameObject.renderer;}}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public struct Color
	{
		public float r, g, b;

		public Color(float r, float g, float b)
		{
			this.r = r; this.g = g; this.b = b;
		}

		public static Color black {get {return new Color(0, 0, 0);}}
		public static Color white {get {return new Color(1, 1, 1);}}
		public static Color red {get {return new Color(1, 0, 0);}}
		public static Color green {get {return new Color(0, 1, 0);}}
		public static Color blue {get {return new Color(0, 0, 1);}}

		public static bool operator ==(Color a, Color b) {return a.Equals(b);}
		public static bool operator !=(Color a, Color b) {return !a.Equals(b);}
		public override bool Equals(object o) {return base.Equals(o);}
		public override int GetHashCode() {return base.GetHashCode();}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 left {get {return new Vector3(-1, 0, 0);}}
		public static Vector3 right {get {return new Vector3(1, 0, 0);}}
		public static Vector3 forward {get {return new Vector3(0, 0, 1);}}
		public static Vector3 back {get {return new Vector3(0, 0, -1);}}

		public static Vector3 operator +(Vector3 a, Vector3 b) {return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);}
		public static Vector3 operator *(Vector3 a, float d) {return new Vector3(a.x * d, a.y * d, a.z * d);}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public enum KeyCode {A, D, S, W}

	// the host sets what is held and where the mouse is
	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) {return held.Contains(key);}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) {}
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	// a label is written as a line to standard output
	public static class GUI
	{
		public static void Label(Rect position, string text) {Console.WriteLine(text);}
	}

	public static class GUILayout
	{
		public static string pressed;  // the button the host has pressed

		public static void BeginArea(Rect area) {}
		public static void EndArea() {}
		public static void Label(string text) {Console.WriteLine(text);}

		public static bool Button(string text)
		{
			bool clicked = pressed == text;
			if (clicked) pressed = null;
			return clicked;
		}
	}

	// no scene files are here: loading a level destroys every object that DontDestroyOnLoad did not keep
	public static class Application
	{
		public static void LoadLevel(string name) {Object.live.RemoveAll(o => !Object.kept.Contains(o));}
		public static void OpenURL(string url) {Console.WriteLine(url);}
	}

	public static class Debug
	{
		public static void Log(object message) {Console.WriteLine(message);}
		public static void LogError(object message) {Console.Error.WriteLine(message);}
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) {}
	}
}
