// Stand-in for the Unity engine: only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> live = new List<GameObject>();

		/// <summary>
		/// The type is ignored in this stub, so every live GameObject is returned, while Unity
		/// returns only objects of the requested type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {return live.ToArray();}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject();
			copy.components = ((GameObject)original).components.Select(c => (MonoBehaviour)c.MemberwiseClone()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.GetComponent<Transform>().position = position;
			return copy;
		}

		/// <summary>
		/// Removal happens at once in this stub, while Unity destroys the object after the current
		/// frame's update.
		/// </summary>
		public static void Destroy(Object obj) {live.Remove((GameObject)obj);}
		public static void DontDestroyOnLoad(Object obj) {((GameObject)obj).kept = true;}
	}

	public class GameObject : Object
	{
		internal List<MonoBehaviour> components = new List<MonoBehaviour>();
		internal bool kept;

		public GameObject()
		{
			AddComponent<Transform>();
			AddComponent<Renderer>();
			live.Add(this);
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : MonoBehaviour {return components.OfType<T>().FirstOrDefault();}

		/// <summary>
		/// A missing method is skipped silently in this stub, while Unity's default SendMessage
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string name, params object[] args)
		{
			foreach (MonoBehaviour behaviour in components)
			{
				MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				try {method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);}
				catch (TargetInvocationException e) {Debug.LogError(e.InnerException);}
			}
		}
	}

	// Transform and Renderer are MonoBehaviours too here
	public class MonoBehaviour : Object
	{
		public GameObject gameObject;
		public bool enabled = true;

		public Transform transform {get {return GetComponent<Transform>();}}
		public Renderer renderer {get {return GetComponent<Renderer>();}}

		public T GetComponent<T>() where T : MonoBehaviour {return gameObject.GetComponent<T>();}
	}

	public class Transform : MonoBehaviour {public Vector3 position;}
	public class Renderer : MonoBehaviour {public Material material = new Material();}
	public class Material {public Color color = Color.white;}

	/// <summary>
	/// Color is an enum of names in this stub, not Unity's struct of float channels.
	/// </summary>
	public enum Color {white, black, red, green, blue}

	public struct Vector3
	{
		public float x, y, z;

		public static Vector3 left = new Vector3(-1, 0, 0), right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1), back = new Vector3(0, 0, -1);

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);}
		public static Vector3 operator *(Vector3 a, float d) {return new Vector3(a.x * d, a.y * d, a.z * d);}
	}

	public struct Quaternion {public static Quaternion identity;}

	public enum KeyCode {A, D, S, W}

	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) {return held.Contains(key);}
	}

	public static class Time {public static float deltaTime;}

	public struct Rect {public Rect(float x, float y, float width, float height) {}}

	public static class Screen {public static int width, height;}

	public static class GUI {public static void Label(Rect position, string text) {Console.WriteLine(text);}}

	public static class GUILayout
	{
		public static string pressed;  // by the host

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
		public static void LoadLevel(string name) {Object.live.RemoveAll(o => !o.kept);}
		public static void OpenURL(string url) {Console.WriteLine(url);}
	}

	public static class Debug
	{
		public static void Log(object message) {Console.WriteLine(message);}
		public static void LogError(object message) {Console.Error.WriteLine(message);}
	}

	public class RequireComponent : Attribute {public RequireComponent(Type type) {}}
}
