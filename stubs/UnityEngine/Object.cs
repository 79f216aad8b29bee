// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, transforms and
// behaviours, with Unity's lifecycle messages sent by the frame loop in Engine.cs. Nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool _destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static implicit operator bool(Object o)
		{
			return (object)o != null && !o._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Clones the whole hierarchy of the original: components are copied field by field, with
		/// references into the hierarchy pointed at the copies and events left empty.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			foreach (Object copy in new List<Object>(map.Values))
			{
				if (copy is Component)
				{
					RemapFields(copy, map);
				}
			}
			clone.transform._localPosition = source.transform.position;
			clone.transform._localRotation = source.transform.rotation;
			if (!Engine._loading)
			{
				Engine.Wake(clone);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy._active = source._active;
			copy.layer = source.layer;
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to._localPosition = from._localPosition;
			to._localRotation = from._localRotation;
			to._localScale = from._localScale;
			to.SetParent(parent);
			foreach (Component component in source._components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component c = (Component)component.MemberwiseClone();
				c._gameObject = copy;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb._awoken = mb._started = mb._live = false;
				}
				copy._components.Add(c);
				map[component] = c;
			}
			foreach (Transform child in from._children)
			{
				CloneTree(child.gameObject, to, map);
			}
			return copy;
		}

		static void RemapFields(Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(copy);
					Object o = value as Object;
					Object mapped;
					if (value is Delegate)
					{
						f.SetValue(copy, null);
					}
					else if ((object)o != null && map.TryGetValue(o, out mapped))
					{
						f.SetValue(copy, mapped);
					}
					else if (value is IList && f.FieldType != typeof(string))
					{
						Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
						if (item == null || !typeof(Object).IsAssignableFrom(item))
						{
							continue;
						}
						IList list = f.FieldType.IsArray ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(f.FieldType, value);
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] != null && map.TryGetValue((Object)list[i], out mapped))
							{
								list[i] = mapped;
							}
						}
						f.SetValue(copy, list);
					}
				}
			}
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float delay)
		{
			if (obj)
			{
				Engine._toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			go.transform.root.gameObject._keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine._objects)
			{
				if (go.activeInHierarchy)
				{
					T found = go.GetComponent<T>();
					if (found)
					{
						return found;
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true, _keep;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t._gameObject = this;
			_components.Add(t);
			Engine._objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)_components[0]; }
		}

		public bool activeSelf
		{
			get { return _active; }
		}

		public bool activeInHierarchy
		{
			get { return _active && !_destroyed && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == _active)
			{
				return;
			}
			bool was = activeInHierarchy;
			_active = value;
			Engine.Changed(this, was);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
				{
					AddComponent(required.type);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c._gameObject = this;
			_components.Add(c);
			if (!Engine._loading && activeInHierarchy && c is MonoBehaviour)
			{
				Engine.Wake((MonoBehaviour)c);
			}
			return c;
		}

		Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		/// <summary>
		/// This object first, then its children depth first, on active objects only.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default(T);
			}
			Component found = GetComponent(typeof(T));
			if (found != null)
			{
				return (T)(object)found;
			}
			foreach (Transform child in transform._children)
			{
				T inChild = child.gameObject.GetComponentInChildren<T>();
				if (inChild != null)
				{
					return inChild;
				}
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject.transform; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled)
				{
					return;
				}
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb._awoken && gameObject.activeInHierarchy)
				{
					if (value)
					{
						Engine.Wake(mb);
					}
					else
					{
						Engine.Disable(mb);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _live;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Find(GetType(), methodName).Invoke(this, null));
		}

		public void Invoke(string methodName, float time)
		{
			Engine._invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(this, new KeyValuePair<string, float>(methodName, Time.time + time)));
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as in Unity.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParent(value);
				position = p;
				rotation = r;
				Engine.Changed(gameObject, was);
			}
		}

		internal void SetParent(Transform value)
		{
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = value;
			if (value != null)
			{
				value._children.Add(this);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(_children).GetEnumerator();
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		public byte[] bytes;

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}
}
