// Stand-in for Unity's UnityEngine.Camera (not the real engine): a perspective projection; Camera.main is a blank camera when the scene has none.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private const string MainCameraTag = "MainCamera";

		#region Properties

		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float depth { get; set; }

		public int cullingMask { get; set; } = -1;

		public int pixelWidth => Screen.width;

		public int pixelHeight => Screen.height;

		/// <summary>
		/// This is read-only and taken from the screen here, while Unity's aspect can be set and
		/// follows the camera's pixel rect.
		/// </summary>
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main
		{
			get
			{
				Camera found = Object.FindAll(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag(MainCameraTag));
				if (found != null)
					return found;
				// With no enabled camera tagged MainCamera, this stub builds a blank one, while
				// Unity returns null.
				Camera camera = (Camera)BlankContent.CreateSceneObject(typeof(Camera));
				camera.gameObject.name = "Main Camera";
				camera.gameObject.tag = MainCameraTag;
				return camera;
			}
		}

		#endregion

		#region Projection

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
				return new Vector3(local.x / (orthographicSize * aspect * 2f) + 0.5f, local.y / (orthographicSize * 2f) + 0.5f, local.z);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			return new Vector3(local.x / (z * tan * aspect) * 0.5f + 0.5f, local.y / (z * tan) * 0.5f + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = (position.x - 0.5f) * 2f;
			float y = (position.y - 0.5f) * 2f;
			Vector3 local;
			if (orthographic)
				local = new Vector3(x * orthographicSize * aspect, y * orthographicSize, position.z);
			else
			{
				float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				local = new Vector3(x * tan * aspect * position.z, y * tan * position.z, position.z);
			}
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : near - transform.position;
			return new Ray(near, direction);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

		#endregion
	}
}
