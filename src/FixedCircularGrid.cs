/*
 * Row-major grid stored in the ring, so whole rows rotate by shifting the ring by a multiple of
 * the column count. Column shifts rotate cells inside each row through a one-row buffer, with
 * OnWrap rewriting the cells that wrap. Because the start only moves in whole rows, each row's
 * cells stay contiguous in the backing array, which the Array.Copy calls rely on.
 */
using UnityEngine;
using System;

public class FixedCircularGrid<T> : FixedCircularArray<T>
{
  private int numRows;
  private int numColumns;
  private T[] rowBuffer;

  public FixedCircularGrid(int rows, int columns) : base(rows * columns)
  {
    numRows = rows;
    numColumns = columns;
    rowBuffer = new T[numColumns];
  }

  public int NumRows
  {
    get { return numRows; }
  }

  public int NumColumns
  {
    get { return numColumns; }
  }

  public T this[int row, int column]
  {
    get
    {
      return items[translateIndex(row, column)];
    }
    set
    {
      items[translateIndex(row, column)] = value;
    }
  }
  
  public void ShiftGrid(int byRows, int byColumns, Func<T,T> process = null)
  {
    ShiftArray(byRows * numColumns);

    if (byColumns % numColumns != 0)
    {
      // The remainder keeps its sign, so with five columns 7 and -7 become 2 and -2; a multiple of
      // the count gives zero and leaves every row unchanged.
      byColumns = byColumns % numColumns;
      
      var count = Mathf.Abs(byColumns);

      var nextSlot = numColumns - count;
    
      if (byColumns < 0) 
      {
        // Shift by negative columns
        for (int row = 0; row < numRows; row++) 
        {
          // For -2 with five columns, a row a b c d e becomes c d e a b, with a and b passed
          // through OnWrap if it is set.
          var indexStart = translateIndex(row, 0);          
          var indexEnd = translateIndex(row, count);
          var indexBuffer = translateIndex(row, nextSlot);
        
          // Save values for processing
          if (OnWrap != null)
          {
            var index = 0;
            for (int i = indexStart; i < indexEnd; i++)
            {
              rowBuffer[index++] = OnWrap(items[i]);
            }
          }
          else 
          {
            Array.Copy(items, indexStart, rowBuffer, 0, count);
          }

          // Shift array down
          Array.Copy(items, indexEnd, items, indexStart, nextSlot);
          
          // Reinsert processed values
          Array.Copy(rowBuffer, 0, items, indexBuffer, count);
        }
      } 
      else 
      {
        // Shift by positive columns
        for (int row = 0; row < numRows; row++) 
        {
          // For +2 the last two cells are buffered and the first three move right, so a b c d e
          // becomes d e a b c.
          var indexStart = translateIndex(row, 0);          
          var indexEnd = translateIndex(row, count);
          var indexBuffer = translateIndex(row, nextSlot);

          if (OnWrap != null)
          {
            var index = 0;
            for (int i = indexBuffer; i < indexStart + numColumns; i++)
            {
              rowBuffer[index++] = OnWrap(items[i]);
            }
          }
          else 
          {
            Array.Copy(items, indexBuffer, rowBuffer, 0, count);
          }

          Array.Copy(items, indexStart, items, indexEnd, nextSlot);
          Array.Copy(rowBuffer, 0, items, indexStart, count);
        }       
      }
    }
  }

  private int translateIndex(int row, int column)
  {
    return translateIndex(row * numColumns + column);
  }
}
