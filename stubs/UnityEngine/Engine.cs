// Stand-in for the Unity engine: the host's side of it, which no script uses. It runs a frame
// (lifecycle, fixed steps, coroutines, destruction), holds the input and the Resources table,
// and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EasyMobile;

namespace UnityEngine
{
	public static class Engine
	{
		public static HashSet<KeyCode> Held = new HashSet<KeyCode>();
		public static Vector3 MousePosition;
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		internal static HashSet<KeyCode> _Was = new HashSet<KeyCode>();
		internal static List<Coroutine> _Coroutines = new List<Coroutine>();
		internal static List<(Object obj, float t)> _Doomed = new List<(Object, float)>();
		static int _FrameCount;
		static float _FixedTime;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static void Reset(bool keepPrefs = false)
		{
			foreach (GameObject g in GameObject._All.ToList())
			{
				g.Kill();
			}
			_Coroutines.Clear();
			_Doomed.Clear();
			Assets.Clear();
			Held.Clear();
			MousePosition = Vector3.zero;
			_Was.Clear();
			if (!keepPrefs)
			{
				PlayerPrefs._Prefs.Clear();
			}
			Time.timeScale = 1;
			Time.time = _FixedTime = 0;
			AudioListener.volume = 1;
			AdManager._Loaded.Clear();
			AdManager.NetworksHaveAds = true;
			foreach (FieldInfo f in typeof(Engine).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				{
					f.SetValue(null, null);
				}
			}
		}

		public static void Frame(float seconds)
		{
			_FrameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours(false))
			{
				b._Started = true;
				Call(b, "Start");
			}
			float frame = Time.deltaTime;
			for (_FixedTime += frame; _FixedTime >= Time.fixedDeltaTime; _FixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Time.deltaTime = frame;
			Each("Update");
			foreach (Coroutine c in _Coroutines.ToList())
			{
				Step(c);
			}
			_Coroutines.RemoveAll(c => c._Done);
			Each("LateUpdate");
			var doomed = _Doomed;
			_Doomed = new List<(Object, float)>();
			foreach ((Object obj, float t) in doomed)
			{
				if (t > 0)
				{
					_Doomed.Add((obj, t - Time.deltaTime));
				}
				else if (obj is GameObject g)
				{
					g.Kill();
				}
				else if (obj is Component c)
				{
					c._Destroyed = true;
					c.gameObject._Components.Remove(c);
				}
			}
			_Was = new HashSet<KeyCode>(Held);
		}

		static List<MonoBehaviour> Behaviours(bool started)
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled && b._Awoken && b._Started == started).ToList();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours(true))
			{
				if (b)
				{
					Call(b, method);
				}
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b._Awoken)
			{
				b._Awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled)
			{
				Call(b, "OnEnable");
			}
		}

		// Calls a method by its name, as Unity does; one that returns IEnumerator runs as a coroutine
		// where Unity would start it so (Start).
		internal static object Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, Flags);
			if (m == null)
			{
				return null;
			}
			try
			{
				object result = m.Invoke(b, args.Length == 0 ? null : args);
				if (method == "Start" && result is IEnumerator routine)
				{
					b.StartCoroutine(routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { _Owner = owner };
			c._Stack.Push(routine);
			_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c._Frame == _FrameCount || c._WaitFor != null && !c._WaitFor._Done || c._Wait > 0 && (c._Wait -= Time.deltaTime) > 0)
			{
				return;
			}
			while (!c._Done)
			{
				if (!c._Owner || !c._Owner.gameObject.activeInHierarchy)
				{
					c._Done = true;
					return;
				}
				IEnumerator e = c._Stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception x)
				{
					Debug.LogException(x);
					c._Done = true;
					return;
				}
				if (c._Done)
				{
					return;
				}
				if (!more)
				{
					c._Stack.Pop();
					c._Done = c._Stack.Count == 0;
					continue;
				}
				if (e.Current is IEnumerator nested)
				{
					c._Stack.Push(nested);
					continue;
				}
				c._Frame = _FrameCount;
				c._Wait = e.Current is WaitForSeconds w ? w._Seconds : 0;
				c._WaitFor = e.Current as Coroutine;
				return;
			}
		}
	}
}
