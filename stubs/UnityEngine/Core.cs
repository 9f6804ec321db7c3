// Stand-in for the Unity engine: objects, the scene's hierarchy, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) => o is null || o._Destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static T Instantiate<T>(T original) where T : Object => Copy(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Copy(original, t => { t.position = position; t.rotation = rotation; });
		}

		static T Copy<T>(T original, Action<Transform> place) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, map);
			copy.name = source.name + "(Clone)";
			place?.Invoke(copy.transform);
			foreach (Object o in map.Values.ToList())
			{
				(o as Component)?.Remap(map);
			}
			copy.Activate();
			return (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0)
		{
			Engine._Doomed.Add((obj, t));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject._All.Where(g => g.activeInHierarchy).SelectMany(g => g._Components.OfType<T>()).ToArray();
		}

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> _All = new List<GameObject>();
		internal List<Component> _Components = new List<Component>();
		internal bool _Active = true;
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			_All.Add(this);
			_Components.Add(new Transform { gameObject = this });
		}

		public Transform transform => (Transform)_Components[0];
		public bool activeSelf => _Active;
		public bool activeInHierarchy => _Active && !_Destroyed && (transform._Parent is null || transform._Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			_Active = value;
			if (!was)
			{
				Activate();
			}
		}

		internal void Activate()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in _Components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Wake(b);
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Activate();
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform))
			{
				AddComponent(typeof(RectTransform));
			}
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			if (c is Transform t)
			{
				t.SetParent(transform._Parent, false);
				transform.SetParent(null);
				_Components[0] = t;
				return t;
			}
			_Components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy)
			{
				Engine.Wake(b);
			}
			return c;
		}

		public T GetComponent<T>() => _Components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Components on inactive children are included here, unlike Unity, whose call without
		/// includeInactive leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			return _Components.OfType<T>().Concat(transform._Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in _Components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Call(b, methodName, value);
			}
		}

		static IEnumerable<GameObject> Live => _All.Where(g => g.activeInHierarchy);
		public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(name) { tag = tag, _Active = _Active };
			map[this] = g;
			g._Components.Clear();
			foreach (Component c in _Components)
			{
				var n = (Component)c.Clone();
				n.gameObject = g;
				if (n is MonoBehaviour b)
				{
					b._Awoken = b._Started = false;
				}
				g._Components.Add(n);
				map[c] = n;
			}
			g.transform._Parent = null;
			g.transform._Children = new List<Transform>();
			g.transform.SetParent(parent, false);
			foreach (Transform child in transform)
			{
				child.gameObject.Copy(g.transform, map);
			}
			return g;
		}

		internal void Kill()
		{
			_Destroyed = true;
			_All.Remove(this);
			foreach (Component c in _Components)
			{
				c._Destroyed = true;
			}
			foreach (Transform child in transform)
			{
				child.gameObject.Kill();
			}
			transform.SetParent(null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		// Points every field and array element that refers into the copied hierarchy at the copy.
		internal void Remap(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component) && !(this is Transform); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v is Object o && map.TryGetValue(o, out Object n))
					{
						f.SetValue(this, n);
					}
					else if (v is Object[] array)
					{
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i++)
						{
							if (array[i] is not null && map.TryGetValue(array[i], out n))
							{
								array[i] = n;
							}
						}
						f.SetValue(this, array);
					}
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _Parent;
		internal List<Transform> _Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => _Parent; set => SetParent(value); }
		public Transform root => _Parent is null ? this : _Parent.root;
		public Vector3 position
		{
			// The parent's rotation and scale are ignored here: a child sits at the parent's
			// position plus its local offset, while Unity rotates and scales that offset.
			get => _Parent is null ? localPosition : _Parent.position + localPosition;
			set => localPosition = _Parent is null ? value : value - _Parent.position;
		}
		public Quaternion rotation
		{
			// Euler angles are added here instead of rotations being combined as in Unity; the two
			// agree only for turns about one axis.
			get => _Parent is null ? localRotation : Quaternion.Euler(_Parent.rotation.eulerAngles + localRotation.eulerAngles);
			set => localRotation = _Parent is null ? value : Quaternion.Euler(value.eulerAngles - _Parent.rotation.eulerAngles);
		}
		public Vector3 up
		{
			get
			{
				// Built from the z angle alone, in the XY plane; Unity turns the up axis by the
				// whole rotation.
				double z = rotation.eulerAngles.z * Math.PI / 180;
				return new Vector3((float)-Math.Sin(z), (float)Math.Cos(z), 0);
			}
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			_Parent?._Children.Remove(this);
			_Parent = parent;
			parent?._Children.Add(this);
			// Only the world position is kept here; Unity also keeps the world rotation and scale.
			if (worldPositionStays)
			{
				position = world;
			}
		}

		public IEnumerator GetEnumerator() => _Children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken, _Started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine._Coroutines.Where(c => c._Owner == this))
			{
				c._Done = true;
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour _Owner;
		internal Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		internal bool _Done;
		internal float _Wait;
		internal int _Frame = -1;
		internal Coroutine _WaitFor;
	}

	public class WaitForSeconds
	{
		internal float _Seconds;
		public WaitForSeconds(float seconds) { _Seconds = seconds; }
	}

	public class WaitForEndOfFrame { }
}
