// Engine stand-in: cameras with a simple perspective projection on the screen size; nothing is rendered.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, depth;
		public RenderTexture targetTexture;

		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray(); } }

		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				// Falls back to any active camera when none is tagged MainCamera, where Unity
				// gives null.
				return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }
		float tan { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			return new Vector3(0.5f + p.x / (z * tan * aspect) * 0.5f, 0.5f + p.y / (z * tan) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * tan * aspect * position.z, (position.y - 0.5f) * 2f * tan * position.z, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			position.z = nearClipPlane;
			Vector3 origin = ScreenToWorldPoint(position);
			return new Ray(origin, origin - transform.position);
		}

		/// <summary>
		/// These ignore their arguments: no target buffers are set and no command buffer is
		/// attached.
		/// </summary>
		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
		public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum CameraEvent { BeforeDepthTexture, AfterDepthTexture, BeforeForwardOpaque, AfterForwardOpaque, BeforeSkybox = 10, AfterSkybox }

	public class CommandBuffer
	{
		public string name;

		public void Clear() { }
		public void SetGlobalTexture(string name, RenderTargetIdentifier value) { }
	}

	public struct RenderTargetIdentifier
	{
		public static implicit operator RenderTargetIdentifier(Texture tex) { return new RenderTargetIdentifier(); }
	}
}
