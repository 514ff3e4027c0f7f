// The host side of the Unity stand-in (not a Unity class): what the engine's player loop would do. The start and
// the tests use it to register scene builders, step frames, give touch and key input, set the screen, platform,
// language and PlayerPrefs folder, and read what the engine was asked to show, play or open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loadingScene;
		internal static int frame;
		internal static float time, deltaTime;
		internal static Vector3 mousePosition;
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static KeyCode? keyUp;
		internal static System.Random random = new System.Random(1);

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage language = SystemLanguage.English;
		public static int screenWidth = 640, screenHeight = 960;
		public static bool internetReachable = true;
		public static string dataFolder = ".";
		public static TextWriter log = Console.Error;

		/// <summary>What the engine was asked to do since the host last cleared these lists.</summary>
		public static readonly List<string> urlsOpened = new List<string>(), soundsPlayed = new List<string>(), billingCalls = new List<string>(), exceptions = new List<string>();

		/// <summary>Destroys every object and starts a new run with these settings.</summary>
		public static void Reset(string folder, SystemLanguage systemLanguage, RuntimePlatform runtimePlatform)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
			{
				DestroyNow(go);
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			loads.Clear();
			frame = 0;
			time = deltaTime = 0f;
			mouseHeld = mouseDown = mouseUp = false;
			keyUp = null;
			random = new System.Random(1);
			dataFolder = folder;
			language = systemLanguage;
			platform = runtimePlatform;
			internetReachable = true;
			urlsOpened.Clear();
			soundsPlayed.Clear();
			billingCalls.Clear();
			exceptions.Clear();
			PlayerPrefs.Load();
			Android.EgamePayManager.Reset();
			Android.Wi360PayWrapper.answerPaid = false;
			Store.AppStore.Reset();
		}

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && o.InScene && !o.keptOnLoad).ToArray())
			{
				DestroyNow(go);
			}
			int first = objects.Count;
			loadingScene = true;
			try
			{
				scenes[index]();
			}
			finally
			{
				loadingScene = false;
			}
			GameObject[] built = objects.Skip(first).ToArray();
			foreach (GameObject go in built)
			{
				go.building = false;
			}
			foreach (GameObject go in built.Where(o => o.transform.parent == null))
			{
				Refresh(go);
			}
		}

		internal static AsyncOperation LoadLevelAsync(int index)
		{
			var load = new AsyncOperation { index = index };
			loads.Add(load);
			return load;
		}

		/// <summary>An object made only to be instantiated: it gets no messages and is not found.</summary>
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name) { isPrefab = true };
			go.liveCached = false;
			return go;
		}

		/// <summary>Sets the touch (mouse) for the next frame.</summary>
		public static void Touch(Vector3 screenPosition, bool held)
		{
			mousePosition = screenPosition;
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
		}

		public static void KeyUp(KeyCode key)
		{
			keyUp = key;
		}

		public static IEnumerable<GameObject> LiveObjects()
		{
			return objects.Where(go => go.Live).ToArray();
		}

		public static IEnumerable<Camera> Cameras()
		{
			return LiveObjects().Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.enabled);
		}

		public static bool Send(MonoBehaviour target, string methodName, params object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName, args.Length);
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e.ToString());
			log.WriteLine("Exception: " + e);
		}

		/// <summary>Sends the activation messages to a changed object and its children.</summary>
		internal static void Refresh(GameObject go)
		{
			bool live = go.Live;
			if (live != go.liveCached)
			{
				go.liveCached = live;
				if (!live)
				{
					StopCoroutines(go);
				}
				foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
				{
					Sync(b);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		internal static void Sync(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (b.go.liveCached && !b.destroyed && mb != null && !mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			bool on = b.go.liveCached && !b.destroyed && b.enabledFlag;
			if (on != b.onCached)
			{
				b.onCached = on;
				if (mb != null)
				{
					Send(mb, on ? "OnEnable" : "OnDisable");
				}
			}
		}

		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner.go == go))
			{
				c.done = true;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject each in tree)
				{
					foreach (Component c in each.components.ToArray())
					{
						EndComponent(c);
					}
				}
				go.transform.SetParent(null);
				foreach (GameObject each in tree)
				{
					foreach (Component c in each.components)
					{
						c.destroyed = true;
					}
					each.destroyed = true;
					objects.Remove(each);
				}
			}
			else if (obj is Component component && !(obj is Transform))
			{
				EndComponent(component);
				component.destroyed = true;
				component.go.components.Remove(component);
			}
			else if (!(obj is Component))
			{
				obj.destroyed = true;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				CollectTree(child.gameObject, tree);
			}
		}

		static void EndComponent(Component c)
		{
			if (c is Behaviour b && !c.destroyed)
			{
				var mb = b as MonoBehaviour;
				if (b.onCached)
				{
					b.onCached = false;
					if (mb != null)
					{
						Send(mb, "OnDisable");
					}
				}
				if (mb != null)
				{
					foreach (Coroutine co in coroutines.Where(co => ReferenceEquals(co.owner, mb)))
					{
						co.done = true;
					}
					if (mb.awoken)
					{
						mb.awoken = false;
						Send(mb, "OnDestroy");
					}
				}
			}
		}

		/// <summary>Instantiate: copies the hierarchy with the fields Unity serializes, pointing references into the copy.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
			{
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						{
							// Only arrays get their own copy here, so a List, a serializable class
							// or any other reference in a copied field stays shared between the
							// original and the clone, while Unity's Instantiate gives the clone
							// its own copies of serialized lists and serializable class values.
							f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
						}
					}
				}
			}
			root.building = false;
			Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { selfActive = source.selfActive, tag = source.tag, layer = source.layer };
			go.building = parent == null;
			go.liveCached = false;
			if (parent != null)
			{
				go.transform.SetParent(parent.transform);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour b)
				{
					((Behaviour)copy).enabledFlag = b.enabledFlag;
				}
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneTree(child.gameObject, go, map);
			}
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object copy) ? copy : o;
			}
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}

		internal static void Advance(Coroutine c)
		{
			bool more = false;
			try
			{
				more = !c.done && c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			if (!more || c.done)
			{
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.yieldFrame = frame;
			c.resumeAt = time + (c.wait is WaitForSeconds w ? w.seconds : 0f);
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForEndOfFrame _:
					return false;
				case Coroutine other:
					return other.done;
				case AsyncOperation load:
					return load.isDone;
				// Null, WaitForFixedUpdate and any other value resume on the first later Step once
				// any WaitForSeconds time is reached; with no physics step, WaitForFixedUpdate
				// acts like null, while Unity resumes it after the next FixedUpdate.
				default:
					return frame > c.yieldFrame && time >= c.resumeAt;
			}
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step(float seconds)
		{
			frame++;
			deltaTime = seconds;
			time += seconds;
			// Unity's asynchronous load spans frames and reports growing progress, but here a load
			// asked for during one Step is built whole at the start of the next; isDone turns true
			// only after that Step's coroutines have run, so a coroutine yielding the load resumes
			// one Step later still.
			foreach (AsyncOperation load in loads.Where(l => l.loadedFrame == 0).ToArray())
			{
				load.loadedFrame = frame;
				LoadScene(load.index);
			}
			MonoBehaviour[] behaviours;
			do
			{
				behaviours = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(mb => mb.onCached && !mb.started).ToArray();
				foreach (MonoBehaviour mb in behaviours.Where(mb => mb.onCached && !mb.started))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			while (behaviours.Length > 0);
			// Step sends Start and Update only, with no FixedUpdate or LateUpdate, which Unity's
			// loop calls each frame.
			foreach (MonoBehaviour mb in objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray())
			{
				if (mb.started && mb.onCached)
				{
					Send(mb, "Update");
				}
			}
			foreach (var invoke in invokes.Where(i => i.Value.Value <= time).ToArray())
			{
				invokes.Remove(invoke);
				if (invoke.Key)
				{
					Send(invoke.Key, invoke.Value.Key);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Ready(c))
				{
					Advance(c);
				}
			}
			foreach (AsyncOperation load in loads.Where(l => l.loadedFrame > 0).ToArray())
			{
				load.done = true;
				loads.Remove(load);
			}
			// These coroutines resume after every other coroutine and load completion of the Step;
			// a coroutine that yields WaitForEndOfFrame again here waits for the next Step, as the
			// list was taken beforehand.
			foreach (Coroutine c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToArray())
			{
				Advance(c);
			}
			foreach (var entry in destroyQueue.Where(e => e.Value <= time).ToArray())
			{
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			coroutines.RemoveAll(c => c.done);
			mouseDown = mouseUp = false;
			keyUp = null;
		}
	}
}
