// Stand-in for the Unity engine, which does not run here: only the members that
// MoPubUniversal and the MoPub plugin stand-in call, plus the device settings a game
// or a test sets (Screen, Application.internetReachability).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<Object> live = new List<Object>();

		public Object()
		{
			live.Add(this);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return live.Find(o => o is T) as T;
		}

		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame and calls OnDestroy, this acts at
		/// once and sends only OnDisable.
		/// </summary>
		public static void Destroy(Object obj)
		{
			live.Remove(obj);
			Component component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
				component.SendMessage("OnDisable");
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		/// <summary>
		/// Reaches only this component, unlike Unity, which reaches every script on the GameObject
		/// and logs an error when none has the method.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null)
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		public string name;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
		}

		public static GameObject Find(string name)
		{
			return live.Find(o => o is GameObject && ((GameObject)o).name == name) as GameObject;
		}

		/// <summary>
		/// Sends only OnEnable; Unity also calls Awake.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			component.SendMessage("OnEnable");
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray())
			{
				component.SendMessage(methodName, value);
			}
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
		public static float dpi;
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Mathf
	{
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(a - b) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}
	}
}
