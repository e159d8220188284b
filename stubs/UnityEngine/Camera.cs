// Stand-in for Unity's camera, screen, physics queries and renderer: a perspective projection that
// can be replaced, projection of points to the screen and back, and rays against sphere colliders.
// Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Plain settable fields with fixed values in this stub; in Unity width, height and dpi are
		/// read-only and report the real display.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 160;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Camera : Behaviour
	{
		private static Camera _main;
		private Matrix4x4? customProjection;

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		/// <summary>
		/// Nothing in this stub reads it: the projection is always perspective, while Unity's
		/// camera can be orthographic.
		/// </summary>
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				if (_main == null || !_main.isActiveAndEnabled || _main.tag != "MainCamera")
				{
					_main = Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
						.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => (object)c != null && c.enabled);
				}
				return _main;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect { get { return pixelRect.width / pixelRect.height; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection.HasValue)
				{
					return customProjection.Value;
				}
				float f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				Matrix4x4 m = new Matrix4x4();
				m[0, 0] = f / aspect;
				m[1, 1] = f;
				m[2, 2] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				m[2, 3] = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane);
				m[3, 2] = -1f;
				return m;
			}
			set { customProjection = value; }
		}

		/// <summary>World to view space: the camera looks down its +z, view space down -z.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
			Vector4 clip = projectionMatrix.Multiply(new Vector4(view.x, view.y, view.z, 1));
			Rect p = pixelRect;
			return new Vector3(p.x + (clip.x / clip.w + 1) / 2 * p.width, p.y + (clip.y / clip.w + 1) / 2 * p.height, -view.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			float x = (position.x - p.x) / p.width * 2 - 1;
			float y = (position.y - p.y) / p.height * 2 - 1;
			Matrix4x4 inverse = (projectionMatrix * worldToCameraMatrix).inverse;
			Vector3 near = inverse.MultiplyPoint(new Vector3(x, y, -1));
			Vector3 far = inverse.MultiplyPoint(new Vector3(x, y, 1));
			return new Ray(near, far - near);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Any collider other than a sphere is never hit in this stub, whereas Unity tests each
			// collider's own shape.
			return false;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = this };
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 oc = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0)
			{
				return false;
			}
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0)
			{
				t = -b + Mathf.Sqrt(disc);
			}
			if (t < 0 || t > maxDistance)
			{
				return false;
			}
			hit.distance = t;
			hit.point = ray.origin + ray.direction * t;
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>Every enabled collider on the mask's layers that the ray meets.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Ray ray = new Ray(origin, direction);
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (Collider c in go.GetComponents<Collider>())
				{
					RaycastHit hit;
					if (c.enabled && c.Raycast(ray, maxDistance, out hit))
					{
						hits.Add(hit);
					}
				}
			}
			return hits.ToArray();
		}
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}
}
