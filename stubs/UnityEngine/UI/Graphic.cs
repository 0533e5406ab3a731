// Engine stand-in: uGUI graphics (Graphic, Text, Image, RawImage) and their mesh helpers.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public Canvas canvas
		{
			get { return GetComponentInParent<Canvas>(); }
		}

		public CanvasRenderer canvasRenderer
		{
			get { return GetComponent<CanvasRenderer>(); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetVerticesDirty() { }

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}

		/// <summary>
		/// The colour is applied at once and duration and ignoreTimeScale are ignored, unlike
		/// Unity, which tweens over the duration. CrossFadeAlpha below behaves the same way.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			if (!useAlpha)
				targetColor.a = canvasRenderer.GetAlpha();
			canvasRenderer.SetColor(targetColor);
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	public class VertexHelper : IDisposable
	{
		private List<UIVertex> verts = new List<UIVertex>();
		private List<int> indices = new List<int>();

		public VertexHelper() { }
		/// <summary>
		/// The mesh is not read and FillMesh writes nothing back, unlike Unity, so ModifyMesh(Mesh)
		/// leaves the mesh unchanged.
		/// </summary>
		public VertexHelper(Mesh m) { }

		public void Clear()
		{
			verts.Clear();
			indices.Clear();
		}

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in indices)
				stream.Add(verts[i]);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> stream)
		{
			foreach (UIVertex v in stream)
			{
				indices.Add(verts.Count);
				verts.Add(v);
			}
		}

		public void FillMesh(Mesh mesh) { }
		public void Dispose() { }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}

		public virtual void ModifyMesh(Mesh mesh)
		{
			using (VertexHelper vh = new VertexHelper(mesh))
			{
				ModifyMesh(vh);
				vh.FillMesh(mesh);
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
