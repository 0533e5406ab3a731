/*
 * Serializable pair of float bounds. Its value properties draw a fresh random number within the
 * bounds each time they are read.
 */
using System;
using UnityEngine;

[Serializable]
public struct Range
{
    public float Min;
    public float Max;

    public Range(float min, float max)
    {
        this.Min = min;
        this.Max = max;
    }

    public static Range Identity = new Range(0, 1);
    public static Range Zero = new Range(0, 0);
    public static Range One = new Range(1, 1);

    public int IntValue
    {
        get
        {
            // The casts truncate, and the int overload excludes Max, so Min 1.7 and Max 4.9 give
            // 1, 2 or 3.
            return UnityEngine.Random.Range((int)Min, (int)Max);
        }
    }

    public float FloatValue
    {
        get
        {
            // The float overload includes both bounds.
            return UnityEngine.Random.Range(Min, Max);
        }
    }

    public override string ToString()
    {
        return string.Format("[Min={0}, Max={1}]", Min, Max);
    }
}
