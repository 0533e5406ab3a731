// Engine stand-in: renderers, materials, shaders, meshes and particles keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static HashSet<string> keywords = new HashSet<string>();

		/// <summary>
		/// Always gives a new shader named as asked; Unity gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
	}

	public class ShaderVariantCollection : Object
	{
		public bool isWarmedUp;
		public void WarmUp() { isWarmedUp = true; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = -1;
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			renderQueue = source.renderQueue;
			props = new Dictionary<string, object>(source.props);
		}

		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		/// <summary>
		/// Always true; nothing is set up for drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material[] mats = new Material[0];
		bool instanced;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = (Material[])value.Clone(); instanced = false; }
		}

		public Material material
		{
			get
			{
				if (!instanced && mats.Length > 0 && mats[0] != null)
				{
					mats[0] = new Material(mats[0]);
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public Color startColor, endColor;

		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			// Unlike Unity, which copies an assigned shared mesh on first read, this hands back
			// the shared mesh itself, so changes reach every user of it.
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public struct RenderBuffer
	{
	}

	public static class Graphics
	{
		public static RenderBuffer activeColorBuffer { get { return new RenderBuffer(); } }
		public static RenderBuffer activeDepthBuffer { get { return new RenderBuffer(); } }
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
	}

	public class ParticleSystem : Component
	{
		bool playing = true, emitting = true;
		public int particleCount;

		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
		}

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		public void Play(bool withChildren = true)
		{
			playing = true;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			playing = false;
			// Unity's default Stop only ends emission and lets live particles finish; this clears
			// them at once.
			particleCount = 0;
			if (withChildren)
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					p.playing = false;
		}
	}

	public class ParticleEmitter : Component
	{
		public int particleCount;

		public void ClearParticles() { particleCount = 0; }
	}
}
