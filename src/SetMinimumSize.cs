/*
 * Keeps a LayoutElement's minimum width and height equal to a tracked RectTransform's size, in
 * edit mode too; with no Tracked target it adopts the nearest parent Canvas and copies sizes on a
 * later Update.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class SetMinimumSize : MonoBehaviour
{
  public RectTransform Tracked;
  
  private Rect trackedRect;
  private LayoutElement _layoutElement;
  /// <summary>
  /// Finds or adds the LayoutElement on first use, so the component works on objects that lack one.
  /// </summary>
  protected LayoutElement layoutElement
  {
    get
    {
      if (_layoutElement == null)
      {
        _layoutElement = GetComponent<LayoutElement>();
        if (_layoutElement == null)
        {
          _layoutElement = gameObject.AddComponent<LayoutElement>();
        }
      }
      return _layoutElement;
    }
  }

  void Awake()
  {
    Update();
  }

  void Update ()
  {
    if (Tracked)
    {
      // The cached rect limits writes to frames where the tracked size changed.
      if (Tracked.rect != trackedRect)
      {
        trackedRect = Tracked.rect;
        if (layoutElement.minWidth != trackedRect.width)
        {
          layoutElement.minWidth = trackedRect.width;
        }
        if (layoutElement.minHeight != trackedRect.height)
        {
          layoutElement.minHeight = trackedRect.height;
        }
      }
    }
    else
    {
      var parent = GetComponentInParent<Canvas>();
      if (parent)
      {
        Tracked = parent.GetComponent<RectTransform>();
      }
    }
  }
}
