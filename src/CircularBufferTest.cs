/*
 * Fills a FixedCircularGrid with each cell's own index and logs it, then shifts it one step per
 * arrow key press and logs it again, so wrapping can be checked by eye.
 */
using UnityEngine;

public class CircularBufferTest : MonoBehaviour 
{
	private FixedCircularGrid<int> grid;
	public bool PreserveWrapped = true;

	private int rows = 10;
	private int columns = 4;

	private int onWrap(int i)
	{
		// Always -1, so any value the grid takes from OnWrap shows as -1 in the log.
		return -1;
	}

	// Use this for initialization
	void Start () 
	{
		grid = new FixedCircularGrid<int>(rows, columns);
		grid.OnWrap = onWrap;
		
		for(int r = rows -1; r >=0 ; r--)
		{
			for(int c = 0; c < columns; c++)
			{
				// Row-major index: row 2, column 3 holds 2 * 4 + 3 = 11.
				grid[r, c] = (r * columns) + c;
			}
		}

		printGrid();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			grid.ShiftGrid(0, -1, null);
			printGrid();
		}

		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			grid.ShiftGrid(0, 1, null);
			printGrid();
		}

		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			grid.ShiftGrid(1, 0, null);
			printGrid();
		}

		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			grid.ShiftGrid(-1, 0, null);
			printGrid();
		}
		
	}

	private void printGrid()
	{
		string value = string.Empty;

		// The highest row is printed first, so row rows-1 is the top line of the log.
		for(int r = rows -1; r >=0 ; r--)
		{
			for(int c = 0; c < columns; c++)
			{
				value += grid[r, c];
				value += '\t';
			}
			value += '\n';
		}

		Debug.Log(value);
	}
}
