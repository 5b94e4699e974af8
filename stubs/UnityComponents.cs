// Stand-in for Unity's built-in components and assets: cameras, physics, immediate-mode GUI, sound, lights, animations, textures and Resources.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A plain orthographic camera: one screen pixel is one world unit and z passes through.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int cullingMask = -1;

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, float.NegativeInfinity), new Vector3(0, 0, 1)); }

		public static Camera[] allCameras
		{
			get { return Engine.components.OfType<Camera>().Where(c => c.enabled && c.gameObject.Live && c.gameObject.activeInHierarchy).ToArray(); }
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 extents = new Vector3(0.5f, 0.5f, 0.5f);
	}

	public static class Physics
	{
		/// <summary>Hits the nearest box, scaled by its object, whose x and y span holds the ray's.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			BoxCollider best = null;
			foreach (BoxCollider box in Engine.components.OfType<BoxCollider>()) {
				GameObject go = box.gameObject;
				if (!box.enabled || box.destroyed || !go.Live || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				Vector3 c = go.transform.position + box.center;
				Vector3 s = go.transform.localScale;
				if (Mathf.Abs(ray.origin.x - c.x) <= box.extents.x * s.x && Mathf.Abs(ray.origin.y - c.y) <= box.extents.y * s.y
					&& (best == null || c.z < best.transform.position.z)) {
					best = box;
				}
			}
			if (best != null) {
				hit.transform = best.transform;
			}
			return best != null;
		}
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>Plays nothing: there is no renderer.</summary>
	public class Animation : Behaviour
	{
		public bool Play(string clip) { return true; }
	}

	public class AudioClip : Object { }

	/// <summary>No sound is made; the source only remembers whether it plays.</summary>
	public class AudioSource : Behaviour
	{
		public float maxDistance = 500;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volume) { }
	}

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	/// <summary>A blank placeholder image.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUISkin : Object { }

	/// <summary>Immediate-mode GUI: nothing is drawn, but each frame's calls are kept for the host; rectangles have their origin top left.</summary>
	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static List<string> calls = new List<string>();

		static bool Inside(Rect r)
		{
			return r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		/// <summary>True in the frame the mouse button goes up inside the rectangle.</summary>
		public static bool Button(Rect position, string text, string style)
		{
			calls.Add("button " + style + " " + position + " " + text);
			return Input.GetButtonUp("Fire1") && Inside(position);
		}

		/// <summary>True every frame the mouse button is held inside the rectangle.</summary>
		public static bool RepeatButton(Rect position, string text, string style)
		{
			calls.Add("button " + style + " " + position + " " + text);
			return Input.GetButton("Fire1") && Inside(position);
		}

		public static void Label(Rect position, string text, string style) { calls.Add("label " + style + " " + position + " " + text); }
		/// <summary>Kept only for images the host has named.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null && image.name != null) {
				calls.Add("image " + image.name + " " + position);
			}
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { DrawTexture(position, image); }
	}

	/// <summary>Every asset is a blank placeholder prefab named after its path.</summary>
	public static class Resources
	{
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			GameObject prefab;
			if (!loaded.TryGetValue(path, out prefab)) {
				loaded[path] = prefab = Engine.Prefab(new GameObject(path));
			}
			return prefab;
		}
	}
}
