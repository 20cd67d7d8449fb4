// Stand-in for the Unity engine: renderers, particles, audio and cameras. Nothing is drawn or heard.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.s_all)
				{
					Camera camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null) return camera;
				}
				return null;
			}
		}

		/// <summary>Screen pixels of a world point, for an orthographic camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			Vector3 c = transform.position;
			float vx = (p.x - c.x) / (2f * orthographicSize * w / h) + 0.5f;
			float vy = (p.y - c.y) / (2f * orthographicSize) + 0.5f;
			return new Vector3(Screen.width * rect.x + vx * w, Screen.height * rect.y + vy * h, p.z - c.z);
		}
	}
}
