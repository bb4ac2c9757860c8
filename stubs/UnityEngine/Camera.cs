// Stand-in for Unity's Camera (perspective or orthographic, with a viewport rect), Physics casts against sphere colliders, Rigidbody and Renderer.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		float PixelX { get { return rect.x * Screen.width; } }
		float PixelY { get { return rect.y * Screen.height; } }
		float PixelWidth { get { return rect.width * Screen.width; } }
		float PixelHeight { get { return rect.height * Screen.height; } }
		float Aspect { get { return PixelWidth / PixelHeight; } }
		float HalfHeight { get { return (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x - PixelX) / PixelWidth * 2f - 1f;
			float ny = (position.y - PixelY) / PixelHeight * 2f - 1f;
			if (orthographic)
			{
				var offset = new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, 0f);
				return new Ray(transform.position + transform.rotation * offset, transform.forward);
			}
			var dir = new Vector3(nx * HalfHeight * Aspect, ny * HalfHeight, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float w = orthographic ? orthographicSize : local.z * HalfHeight;
			return new Vector3((local.x / (w * Aspect) + 1f) / 2f, (local.y / w + 1f) / 2f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(PixelX + v.x * PixelWidth, PixelY + v.y * PixelHeight, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float w = orthographic ? orthographicSize : position.z * HalfHeight;
			var local = new Vector3((position.x * 2f - 1f) * w * Aspect, (position.y * 2f - 1f) * w, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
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
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	/// <summary>
	/// Only sphere colliders are tested, unlike Unity's casts, which hit every collider type.
	/// </summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);
		}

		/// <summary>The nearest active sphere collider on the mask that the ray, widened by radius, meets.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (var sphere in Engine.Live<SphereCollider>().Where(s => s.enabled && (layerMask & 1 << s.gameObject.layer) != 0))
			{
				var center = sphere.transform.position + sphere.transform.rotation * sphere.center;
				var oc = ray.origin - center;
				float r = sphere.radius + radius;
				float b = Vector3.Dot(oc, ray.direction);
				float disc = b * b - (oc.sqrMagnitude - r * r);
				if (disc < 0f)
				{
					continue;
				}
				// When the origin lies inside a sphere the near root is negative and the far root
				// gives a hit where the ray leaves it; Unity's Raycast does not detect a collider
				// that contains its origin.
				float t = -b - (float)System.Math.Sqrt(disc);
				if (t < 0f)
				{
					t = -b + (float)System.Math.Sqrt(disc);
				}
				if (t < 0f || t > maxDistance || found && t >= hitInfo.distance)
				{
					continue;
				}
				found = true;
				var point = ray.origin + ray.direction * t;
				hitInfo = new RaycastHit { collider = sphere, distance = t, point = center + (point - center).normalized * sphere.radius };
			}
			return found;
		}
	}

	/// <summary>Moves its object by its velocity in each fixed step.</summary>
	public class Rigidbody : Component
	{
		/// <summary>
		/// No gravity, drag or collision is applied here, unlike Unity's Rigidbody.
		/// </summary>
		public Vector3 velocity;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}
}
