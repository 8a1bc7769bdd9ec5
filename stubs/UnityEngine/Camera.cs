// Stand-in for Unity's Camera: a perspective view from the transform (looking along its +z), fieldOfView (vertical),
// near/far planes and the viewport rect; screen points in pixels from the bottom left, z = distance along the view axis.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public Rect rect = new Rect(0, 0, 1, 1);

		public float fov { get { return fieldOfView; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		// the first enabled camera tagged MainCamera
		public static Camera main { get { return Engine.Live<Camera>().Find(c => c.enabled && c.gameObject.tag == "MainCamera"); } }

		float tanHalfFov { get { return Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad); } }

		Vector3 toView(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.position); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = toView(position);
			float h = v.z * tanHalfFov;
			Rect r = pixelRect;
			return new Vector3(r.x + (v.x / (h * aspect) + 1) / 2 * r.width, r.y + (v.y / h + 1) / 2 * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = position.z * tanHalfFov;
			Rect r = pixelRect;
			Vector3 v = new Vector3(((position.x - r.x) / r.width * 2 - 1) * h * aspect, ((position.y - r.y) / r.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * v;
		}

		// from the near plane, away from the camera
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, o - transform.position);
		}

		// false when the box lies wholly outside one plane of the view frustum
		internal bool sees(Bounds b)
		{
			Vector3[] v = new Vector3[8];
			for (int i = 0; i < 8; i++) {
				v[i] = toView(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z));
			}
			float t = tanHalfFov, ta = t * aspect;
			return !(Array.TrueForAll(v, p => p.z < nearClipPlane) || Array.TrueForAll(v, p => p.z > farClipPlane)
				|| Array.TrueForAll(v, p => p.x > p.z * ta) || Array.TrueForAll(v, p => p.x < -p.z * ta)
				|| Array.TrueForAll(v, p => p.y > p.z * t) || Array.TrueForAll(v, p => p.y < -p.z * t));
		}
	}
}
