// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain replacement of the engine calls the game makes, not the engine.
// Messages are sent by reflection, as Unity does; Host steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName;

		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !(exists is null) && !exists.destroyed;
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// This stub marks the root of whatever object is passed in, unlike Unity, which
			// applies this only to root objects and warns when given a child.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
			{
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original, null);
		}

		/// <summary>
		/// This stub ignores the rotation and passes only the position to Host.Clone, unlike Unity,
		/// which gives the clone that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Clone(original, position);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Host.LiveObjects().SelectMany(go => go.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true, liveCached, keptOnLoad, isPrefab, building;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			building = Host.loadingScene;
			Host.objects.Add(this);
			var t = new Transform();
			t.go = this;
			components.Add(t);
			liveCached = Live;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal bool InScene
		{
			get
			{
				GameObject root = transform.root.gameObject;
				return !destroyed && !root.isPrefab && !root.building;
			}
		}

		internal bool Live { get { return InScene && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			selfActive = value;
			Host.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
			{
				if (GetComponent(required.type) == null)
				{
					AddComponent(required.type);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b)
			{
				Host.Sync(b);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.components.OfType<T>().Where(c => !c.destroyed));
			foreach (Transform child in go.transform.children.ToArray())
			{
				Collect(child.gameObject, found);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, 0);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, 1);
		}

		void SendMessage(string methodName, object value, int argCount)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				{
					received |= Host.Send(mb, methodName, argCount == 0 ? new object[0] : new[] { value });
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>
		/// This stub matches whole names only, unlike Unity, which also reads a name containing a
		/// slash as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Host.LiveObjects().FirstOrDefault(go => go.name == name);
		}

		/// <summary>
		/// Here any tag, defined or not, gives the first live match or null, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.LiveObjects().FirstOrDefault(go => go.tag == tag);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public Transform transform { get { return go.transform; } }
		public GameObject gameObject { get { return go; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return go.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, onCached;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				enabledFlag = value;
				Host.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Host.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
			Host.coroutines.Add(c);
			Host.Advance(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.methodName == methodName))
			{
				c.done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.coroutines.Where(c => ReferenceEquals(c.owner, this)))
			{
				c.done = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(this, new KeyValuePair<string, float>(methodName, Time.time + time)));
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => ReferenceEquals(i.Key, this) && i.Value.Key == methodName);
		}
	}

	public class Transform : Component
	{
		[SerializeField] Vector3 mPosition;
		[SerializeField] Vector3 mScale = Vector3.one;
		[SerializeField] Quaternion mRotation = Quaternion.identity;
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return mPosition; } set { mPosition = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		public Quaternion localRotation { get { return mRotation; } set { mRotation = value; } }
		public Vector3 lossyScale { get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); } }
		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Only the parents' positions and scales enter the world position in this stub, unlike
		/// Unity, where a parent's rotation also turns the child's offset.
		/// </summary>
		public Vector3 position
		{
			get { return mParent == null ? mPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mPosition); }
			set { mPosition = mParent == null ? value : Vector3.Unscale(value - mParent.position, mParent.lossyScale); }
		}

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 worldPosition = position, worldScale = lossyScale;
				SetParent(value);
				position = worldPosition;
				mScale = mParent == null ? worldScale : Vector3.Unscale(worldScale, mParent.lossyScale);
				Host.Refresh(gameObject);
			}
		}

		internal void SetParent(Transform value)
		{
			if (mParent != null)
			{
				mParent.children.Remove(this);
			}
			mParent = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}
}
