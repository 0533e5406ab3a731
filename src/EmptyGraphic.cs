/*
 * UI Graphic that clears its mesh, drawing nothing while remaining a canvas Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyGraphic : Graphic
{
  protected override void OnPopulateMesh(VertexHelper vh)
  {
    vh.Clear();
  }
}
