/*
 * Wraps a value into the half-open range from min to max; for example Wrap(-1, 0, 3) gives -1 % 3
 * = -1, then adding 3 gives 2, and an empty range returns min.
 */
using System;

public class MathExtensions : UnityEngine.Object
{
  public static float Wrap (float value, float min, float max) {
    value -= min;
    max -= min;
    
    if (max == 0f)
      return min;

    value %= max;
    value += min;
    
    while(value < min)
      value += max;

    return value;
  }

  public static int Wrap (int value, int min, int max) {
    value -= min;
    max -= min;

    if (max == 0)
      return min;

    value %= max;
    value += min;
    
    while(value < min)
      value += max;
    
    return value;
  }
}
