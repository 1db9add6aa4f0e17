// Stand-in for UnityEngine (Unity is not here): rendering, audio, physics and camera components; they hold their values and do nothing more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// nothing is hit: there is no physics here
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.AllObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Host.AllObjects())
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) list.Add(c);
				}
				return list.ToArray();
			}
		}
		// orthographic mapping of the screen onto the camera's view
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = Screen.height / 2f, k = half == 0f ? 0f : orthographicSize / half;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - half) * k, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f)); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	// emits nothing: no particle is ever alive
	public class ParticleSystem : Component
	{
		public float startDelay;
		public void Play() { }
		public bool IsAlive() { return false; }
	}

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
	}

	public class AnimationCurve
	{
		float t0, v0, t1, v1;
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}
		// flat tangents at both keys: a smoothstep between them
		public float Evaluate(float time)
		{
			if (t1 <= t0) return time < t1 ? v0 : v1;
			float t = Mathf.Clamp01((time - t0) / (t1 - t0));
			return v0 + (v1 - v0) * t * t * (3f - 2f * t);
		}
	}
}
