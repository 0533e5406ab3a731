/*
 * Shows one object of the list at a time, advancing to the next every FrameTime seconds and
 * wrapping to the first; an empty list disables the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class CycleObjects : MonoBehaviour
{
  public List<GameObject> Objects;
  public float FrameTime = 1f / 9f;
  private int currentObject;
  private float time;

  void Start ()
  {
    if (Objects != null && Objects.Count > 0)
    {
      Objects[0].SetActive(true);
      for (int i = 1; i < Objects.Count; i++)
      {
        Objects[i].SetActive(false);
      }
    }
    else
    {
      enabled = false;
    }
  }

  void Update ()
	{
    time += Time.deltaTime;
    if (time > FrameTime)
    {
      // Leftover time carries over, and a long frame still advances only one object, e.g. 0.25
      // seconds at 1/9 leaves about 0.028.
      while (time > FrameTime)
      {
        time -= FrameTime;
      }
      Objects[currentObject].SetActive(false);
      currentObject++;
      if (currentObject >= Objects.Count)
        currentObject = 0;
      Objects[currentObject].SetActive(true);
    }
	}
}
