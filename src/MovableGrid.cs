/*
 * Keeps a Rows-by-Columns grid of T in one flat array used as a ring buffer, so vertical scrolling
 * moves a start offset instead of copying cells. The array is allocated on enable. Every lookup
 * goes through index, which adds gridStart and wraps modulo the cell count. Horizontal moves shift
 * cells within each row with Array.Copy, while vertical moves call shiftBuffer to advance
 * gridStart by whole rows. Subclasses supply tiles and visibility handling through the two virtual
 * hooks.
 */
using UnityEngine;

public class MovableGrid<T> : MonoBehaviour 
{
	public int Rows = 25;
	public int Columns = 25;

	
	// Number of rows and columns in the grid that are actually showing (camera space and frustum size)
	public int VisibleRows = 5;
	public int VisibleColumns = 5;
	
	private int gridStart = 0;
	private T[] grid = null;
	private int numCells;
	
	void OnEnable()
	{
		// Rows and Columns must both be above zero, because index and wrap take values modulo
		// numCells.
		numCells = Columns * Rows;
		grid = new T[numCells];
	}
	
	protected virtual T GetRandomTile()
	{
		return default(T);
	}
	
	protected virtual T VisibilityChanged(T t, bool newVisibility)
	{
		return default(T);
	}	
	
	private void move(int x, int y)
	{
		if(x != 0)
		{
			int direction = (int) Mathf.Sign(x);
			int amount = Mathf.Abs(x);
			amount = Mathf.Min(amount, Columns);	// Amount can't be larger than the number of columns
			
			for(int i = 0; i < Rows; i++)
			{
				int baseIndex = i * Columns;
				
				int start, end;
				if(direction > 0)
				{
					start = baseIndex;
					end = baseIndex + amount;
				}
				else
				{
					start = baseIndex + Columns - amount;
					end = baseIndex + Columns; 
				}
				
				for(int j = start; j < end; j++)
				{
				}
				
				// Move all the cells in the grid
				if(direction > 0)
				{
					// Moving right by 3 copies Columns - 3 cells from row offset 3 down to offset
					// 0, which frees the last 3 slots of the row.
					System.Array.Copy(grid, index(baseIndex + amount), grid, index(baseIndex), Columns - amount);
				}
				else
				{
					System.Array.Copy(grid, index(baseIndex), grid, index(baseIndex + amount), Columns - amount);
				}
				
				if(direction > 0)
				{
					start = baseIndex + Columns - amount;
					end = baseIndex + Columns; 
				}
				else
				{
					start = baseIndex;
					end = baseIndex + amount;
				}
				
				for(int j = start; j < end; j++)
				{
				}			
			}			
		}
		
		if(y != 0)
		{
			int direction = (int) Mathf.Sign(y);
			int amount = Mathf.Abs(y);
			amount = Mathf.Min(amount, Rows);	// Amount can't be larger than the number of rows
			// Moving 2 rows on a 25-column grid gives size 50, so gridStart advances by 50 cells.
			int size = amount * Columns;
				
			int start, end;
			if(direction > 0)
			{
				start = 0;
				end = size;
			}
			else
			{
				start = numCells - size;
				end = numCells;					
			}
			
			for(int i = start; i < end; i++)
			{
			}	

			shiftBuffer(direction * size);
			
			if(direction > 0)
			{
				start = Rows - amount; 	// We are adding rows at the end of the array
				end = Rows;
			}
			else
			{
				start = 0;
				end = amount;
			}

			for(int i = start; i < end; i++)
			{
				for(int j = 0; j < Columns; j++)
				{
				}
			}
		}
	}
	
	private void updateGrid(int x, int y, GameObject prefab = null)
	{
	}
	
	private int index(int i)
	{
		return (gridStart + i) % numCells;
	}
	
	private int index(int x, int y)
	{
		return (gridStart + y * Rows + x) % numCells;
	}
	
	private void shiftBuffer(int amount)
	{
		gridStart = wrap(gridStart + amount);
	}
	
	private int wrap(int value)
	{
		// C# % keeps the sign of the dividend, so with 625 cells, -50 stays -50 here and becomes
		// 575 in the loop.
		value %= numCells;
		
		while(value < 0)
		{
			value += numCells;
		}
		
		return value;
	}
}
