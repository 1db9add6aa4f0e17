// Stand-in for UnityEngine (Unity is not here): rendering, audio and camera components, which hold their values; box colliders that rays find.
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

		// where the ray enters the box's bounds (its corners through its transform), from the ray's origin on
		internal bool Hit(Ray ray, out float distance)
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = lo * -1f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2) - 0.5f) * size.z));
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
			float near = 0f, far = float.MaxValue;
			distance = 0f;
			if (!Slab(ray.origin.x, ray.direction.x, lo.x, hi.x, ref near, ref far) || !Slab(ray.origin.y, ray.direction.y, lo.y, hi.y, ref near, ref far)
				|| !Slab(ray.origin.z, ray.direction.z, lo.z, hi.z, ref near, ref far)) return false;
			// A ray that starts inside a box hits it here at distance 0, while Unity's raycasts do
			// not detect colliders that contain the ray's origin.
			distance = near;
			return true;
		}
		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
		{
			if (direction == 0f) return origin >= lo && origin <= hi;
			float a = (lo - origin) / direction, b = (hi - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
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
		// the nearest active, enabled box collider that the ray meets within maxDistance (the first found of equally near ones)
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance, d;
			foreach (GameObject go in Host.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					// The layer is never checked, so objects on the Ignore Raycast layer are hit
					// as well, unlike Unity's default layer mask.
					if (box == null || !box.enabled || box.destroyed || !box.Hit(ray, out d) || d > best || d == best && hitInfo.collider != null) continue;
					best = d;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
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
		// orthographic: from the screen point on the camera's plane, straight ahead
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(position);
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0f, 0f, 1f));
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Once started with a clip, isPlaying stays true until Stop, whereas in Unity a clip that
		/// does not loop stops playing when it reaches its end.
		/// </summary>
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
