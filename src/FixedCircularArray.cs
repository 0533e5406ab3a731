/*
 * Fixed-size ring whose logical index zero sits at startIndex, so ShiftArray rotates the contents
 * without moving elements and can rewrite wrapped items through OnWrap.
 */
using UnityEngine;
using System;

public class FixedCircularArray<T>
{
  protected T[] items;
  protected int numItems;
  protected int startIndex;
  public Func<T,T> OnWrap;

  public FixedCircularArray(int capacity)
  {
    numItems = capacity;
    items = new T[capacity];
  }

  public T this[int index]
  {
    get
    {
      return items[translateIndex(index)];
    }
    set
    {
      items[translateIndex(index)] = value;
    }
  }

  public void ShiftArray(int amount)
  {
    if (OnWrap != null)
    {
      // With capacity 5, a shift of 2 passes logical slots 0 and 1 to OnWrap before they become
      // slots 3 and 4; a shift of -2 passes slots 3 and 4, which become slots 0 and 1.
      var min = Mathf.Min(0, amount);
      var max = Mathf.Max(0, amount);
      if (amount < 0)
      {
        min += numItems;
        max += numItems;
      }
      for (var i = min; i < max; i++)
      {
        this[i] = OnWrap(this[i]);
      }
    }
    startIndex += amount;
    if (amount > 0)
    {
      // startIndex stays from 0 to numItems; translateIndex's loop folds the value numItems back
      // to 0.
      while (startIndex > numItems)
        startIndex -= numItems;
    }
    else
    {
      while (startIndex < 0)
        startIndex += numItems;
    }
  }

  protected int translateIndex(int index)
  {
    index = startIndex + index;
    while (index >= numItems)
      index -= numItems;
    return index;
  }
}
