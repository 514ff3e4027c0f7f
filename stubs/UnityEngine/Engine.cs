// Stand-in for the Unity engine's services and built-in components (time, input, logging, application, screen,
// resources, PlayerPrefs, physics ray tests, camera, audio, animation, meshes and textures): the calls the game
// makes, worked by Host's frames. Nothing is drawn or heard; what would be is recorded for the host to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal int yieldFrame;
		internal float resumeAt;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int index, loadedFrame;
		internal bool done;

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float time { get { return Host.time; } }
		/// <summary>
		/// This is game time here, so it stands still between Steps, while Unity's value is real
		/// elapsed time, unaffected by pauses or time scale.
		/// </summary>
		public static float realtimeSinceStartup { get { return Host.time; } }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mousePosition; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && Host.mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Host.mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && Host.mouseUp;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Host.keyUp == key;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always false in this stub, while Unity gives true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message)
		{
			Host.log.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Host.log.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Host.log.WriteLine("Error: " + message);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		WP8Player,
	}

	public enum SystemLanguage
	{
		Chinese,
		ChineseSimplified,
		ChineseTraditional,
		English,
		French,
		German,
		Japanese,
		Spanish,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static SystemLanguage systemLanguage { get { return Host.language; } }
		public static NetworkReachability internetReachability { get { return Host.internetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Host.LoadLevelAsync(index);
		}

		public static void OpenURL(string url)
		{
			Host.urlsOpened.Add(url);
		}
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class Resources
	{
		/// <summary>Reads a text asset from the Resources folder beside the program; the path has no extension.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Any matching file becomes a TextAsset here, while Unity loads the asset as its own
			// type, such as a texture or an audio clip.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>Kept in a file in the host's data folder, written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Host.dataFolder, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Host.dataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out string text) && int.TryParse(text, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out string text) ? text : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	[Serializable]
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
		}

		/// <summary>The ray runs along z; it hits enabled colliders whose box holds its x and y, nearest first.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			Collider hit = Host.LiveObjects().Select(go => go.GetComponent<Collider>())
				.Where(c => c != null && c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Holds(ray.origin, distance))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { collider = hit };
			return hit != null;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The default here is 480, while Unity's camera starts at 5; with the host's 960-pixel
		/// screen height, 960 / 2 / 480 makes one unit one pixel.
		/// </summary>
		public float orthographicSize = 480f;
		public float depth { get; set; }
		public int cullingMask = -1;

		public static Camera main { get { return Host.Cameras().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x * PixelsPerUnit + Screen.width / 2f, offset.y * PixelsPerUnit + Screen.height / 2f, offset.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) };
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;

		internal bool Holds(Vector3 point, float distance)
		{
			Vector3 centre = transform.position, box = Vector3.Scale(transform.lossyScale, size);
			return Math.Abs(point.x - centre.x) <= Math.Abs(box.x) / 2f && Math.Abs(point.y - centre.y) <= Math.Abs(box.y) / 2f
				&& centre.z >= point.z && centre.z - point.z <= distance;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	/// <summary>A clip plays for the length the host gives it (none: it ends at once).</summary>
	public class Animation : Behaviour
	{
		public string clip = "";
		public Dictionary<string, float> lengths = new Dictionary<string, float>();
		float endTime;

		public bool isPlaying { get { return Time.time < endTime; } }

		public bool Play()
		{
			return Play(clip);
		}

		public bool Play(string animation)
		{
			lengths.TryGetValue(animation, out float length);
			endTime = Time.time + length;
			// Always true here, even for an unknown name, while Unity returns false when it cannot
			// play the clip.
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] bool mLoop;
		[SerializeField] AudioClip mClip;
		float endTime;

		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public AudioClip clip { get { return mClip; } set { mClip = value; } }

		public bool isPlaying { get { return Time.time < endTime; } }

		public void Play()
		{
			if (clip != null)
			{
				Host.soundsPlayed.Add(clip.name);
				endTime = loop ? float.PositiveInfinity : Time.time + clip.length;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class TextMesh : Component
	{
		[SerializeField] string mText;

		public string text { get { return mText; } set { mText = value; } }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }

		/// <summary>
		/// Does nothing here, while Unity computes vertex normals from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Always gives a new shader here, even for an unknown name, while Unity returns null.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		/// <summary>
		/// The shader argument is dropped here, while Unity keeps it as the material's shader.
		/// </summary>
		public Material(Shader shader)
		{
		}

		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public enum FilterMode
	{
		Point
	}

	public enum TextureWrapMode
	{
		Clamp
	}

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		readonly int width;
		readonly Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class AudioSettings
	{
		public static void SetDSPBufferSize(int bufferLength, int numBuffers)
		{
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text)
		{
			// Always false and draws nothing here, while Unity's button returns true in the frame
			// it is clicked.
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
