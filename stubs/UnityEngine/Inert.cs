// Stand-in for the UnityEngine engine: inert parts (rendering, art, audio, screen, device, bundles, JNI), the camera's projection, raycasts against colliders' boxes, the input the start gives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- camera ----
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object, as tagged cameras were.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.s_All)
					if (!go.m_Destroyed && go.activeInHierarchy)
						foreach (Component c in go.m_Components)
							if (c is Camera cam && !c.m_Destroyed && cam.m_Enabled) return cam;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public float orthographicSize { get; set; } = 1f;
		public Rect pixelRect { get; set; } = new Rect(0, 0, Screen.width, Screen.height);
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		// Every camera projects as an orthographic one (as NGUI's 2D cameras do): orthographicSize world units
		// from the middle of pixelRect to its top, along the camera's right and up; the depth along its forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			float scale = pixelRect.height * 0.5f / orthographicSize;
			return new Vector3(pixelRect.x + pixelRect.width * 0.5f + Vector3.Dot(p, transform.right) * scale,
				pixelRect.y + pixelRect.height * 0.5f + Vector3.Dot(p, transform.up) * scale, Vector3.Dot(p, transform.forward));
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = orthographicSize / (pixelRect.height * 0.5f);
			Vector3 o = transform.position + transform.right * ((position.x - pixelRect.x - pixelRect.width * 0.5f) * scale)
				+ transform.up * ((position.y - pixelRect.y - pixelRect.height * 0.5f) * scale);
			return new Ray(o + transform.forward * nearClipPlane, transform.forward);
		}
	}

	// ---- rendering and art (blank placeholders) ----
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
		}
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { }
		public void SetTexture(string propertyName, Texture texture) { }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }
		// Reads the size of a PNG image; the pixels are art.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Font : Object { }

	public class Renderer : Component
	{
		Material m_Material;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; }
			set { m_Material = value; }
		}
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}
	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}

	// ---- physics (raycasts against the colliders' boxes; layer masks are not kept, their casts hit nothing) ----
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal virtual Bounds LocalBounds { get { return new Bounds(); } }
		/// <summary>The world box around the collider's own box as its transform places it.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Vector3 min = Vector3.zero, max = Vector3.zero;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					min = i == 0 ? p : new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = i == 0 ? p : new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Cast(ray, out hitInfo, distance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }

		// The nearest enabled collider on an active object whose world box the ray enters within distance.
		static bool Cast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				Bounds b = c.bounds;
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				float enter = 0f, exit = distance;
				for (int a = 0; a < 3; a++)
				{
					if (d[a] == 0f) { if (o[a] < lo[a] || o[a] > hi[a]) exit = -1f; continue; }
					float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
					enter = Mathf.Max(enter, Mathf.Min(t1, t2));
					exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				}
				if (!c.enabled || enter > exit) continue;
				distance = enter;
				hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter };
			}
			return hitInfo.collider != null;
		}
	}

	// ---- audio (play flags only) ----
	public class AudioClip : Object
	{
		public int samples { get { return 0; } }
	}
	public class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// ---- input, screen, device ----
	public static class Input
	{
		/// <summary>Where the start's last tap or drag pressed (screen pixels from the bottom left).</summary>
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		/// <summary>Holds the key down through the next frame (the start's `key NAME`); the frame's end lets it go.</summary>
		public static void HoldKey(KeyCode key) { s_Held.Add(key); }
		static bool s_MouseHeld;
		/// <summary>Holds the touch (mouse button 0) down through the next frame (the start's `tap`); the frame's end lifts it.</summary>
		public static void HoldMouseButton() { s_MouseHeld = true; }
		internal static void ReleaseKeys() { s_Held.Clear(); s_MouseHeld = false; }
		public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "00000000-0000-0000-0000-000000000001";
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}

	// ---- asset bundles (blank placeholders) ----
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest(); }
	}
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; } = new AssetBundle();
	}

	// ---- Android JNI (calls do nothing) ----
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		// An object field answers a blank object whose calls do nothing too.
		public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
