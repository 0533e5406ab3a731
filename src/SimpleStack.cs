/*
 * Array-backed stack that grows by doubling and returns the type's default value, null for
 * objects, when popped or peeked while empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class SimpleStack<T>
{
  private T[] items;
  private int top;

  public SimpleStack(int size)
  {
    // A requested size of zero becomes four, so the doubling in ensureSize never starts from an
    // empty array.
    if (size == 0)
    {
      size = 4;
    }
    items = new T[size];
    top = 0;
  }

  public int Top
  {
    get { return top; }
  }

  public T Pop()
  {
    if (top > 0)
    {
      top--;
      var result = items[top];
      // Clears the vacated slot so the stack keeps no reference to the popped item.
      items[top] = default(T);
      return result;
    }
    else
    {
      return default(T);
    }
  }

  public T Peek()
  {
    if (top > 0)
    {
      return items[top - 1];
    }
    return default(T);
  }

  public void Push(T item)
  {
    top++;
    ensureSize(top);
    items[top - 1] = item;
  }

  public bool Contains(T o)
  {
    for (int i = 0; i < top; i++)
    {
      if (Equals(items[i], o))
        return true;
    }
    return false;
  }

  private void ensureSize(int newSize)
  {
    if (newSize > items.Length)
    {
      var newItems = new T[items.Length * 2];
      items.CopyTo(newItems, 0);
      items = newItems;
    }
  }
}
