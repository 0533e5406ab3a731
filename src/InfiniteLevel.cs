/*
 * Streams an endless tiled level around the player using a fixed-size circular grid of prefab and
 * instance pairs. The grid is anchored so that row 0 of the center column sits on the player's
 * tile. As the player crosses tile borders, UpdateLevel shifts the grid, wrapped cells are
 * recycled, and updateTile fills visible empty cells from the frequency group of that row's
 * lookahead environment in Gameplay. Only cells inside the visible band ever receive instances.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/**
 * Struct containing both prefab and instance of current tile
 **/
internal struct TileInstance
{ 
	public InfiniteTile prefab;
	public InfiniteTile instance;
	
    public override bool Equals(object o) 
    {
    	return o is TileInstance && this == (TileInstance)o;
    }

    public override int GetHashCode()
    {
    	return this.prefab.GetHashCode() ^ this.instance.GetHashCode();
    }

    public static bool operator ==(TileInstance l, TileInstance r)
    {
    	return l.prefab == r.prefab && l.instance == r.instance;
    }

    public static bool operator !=(TileInstance l, TileInstance r)
    {
    	return !(l == r);
    }
}

/**
 * Class that manages recycling infinite tiles
 **/
public class InfiniteLevel : MonoBehaviour 
{
	public List<Tile> Tiles = new List<Tile>();
	public List<TileFrequencyGroup> TileFrequencyGroups = new List<TileFrequencyGroup>();
	public List<TemplateTileGroup> TemplateTileGroups = new List<TemplateTileGroup>();

	public Action<int> OnWrapRows;
	public Action OnWrapColumns;
	public Vector2i VisibleSize; 			// rows x columns
	public Vector2i VirtualSize; 			// rows x columns
	public Vector2 TileSize;
	public Vector2i VisibleRows;			// start x end
	public Vector2i VisibleColumns;			// start x end
	public Vector2i GridCenter;
	public Vector2i GridPosition;			// relative to grid center
	public bool RotateTiles;		// should tiles be rotated 180 degrees so that the indestructible wall of each tile is facing the playscene?
	public int CurrentRank;			// current rank of gameplay

	private FixedCircularGrid<TileInstance> grid;

	private Quaternion defaultTileRotation;

	List<TileFrequencyGroup> currentFrequencyGroups;

	private void Awake()
	{
		// tile handling is broken when visible region is larger than the virtual region
		if(VisibleSize.x > VirtualSize.x)
		{
			VirtualSize.x = VisibleSize.x;
			Debug.LogError("Visible Size of Infinite level must be smaller or equal to Virtual Size! (Columns)");
		}

		if(VisibleSize.y > VirtualSize.y)
		{
			VirtualSize.y = VisibleSize.y;
			Debug.LogError("Visible Size of Infinite level must be smaller or equal to Virtual Size! (Rows)");
		}

		VisibleRows.x = 0;
		VisibleRows.y = VisibleSize.y;

		// The visible columns form a centered band; e.g. 7 virtual and 3 visible columns give
		// columns 2 to 4, and the center column is (7-1)/2 = 3.
		VisibleColumns.x = (VirtualSize.x - VisibleSize.x) / 2;
		VisibleColumns.y = VisibleColumns.x + VisibleSize.x;


		GridCenter = new Vector2i((VirtualSize.x - 1)/2, 0);

		// create grid
		grid = new FixedCircularGrid<TileInstance>(VirtualSize.y, VirtualSize.x);
		grid.OnWrap = onWrap;

		// With no groups configured, a single group weights every tile equally, so
		// GetTileFrequencyGroup always has a first group to fall back to.
		if(TileFrequencyGroups.Count == 0)
		{
			Debug.LogWarning("Generating default TileFrequencyGroup");
			TileFrequencyGroups.Add(new TileFrequencyGroup());
			TileFrequencyGroups[0].Name = "Generated";
			TileFrequencyGroups[0].TileFrequencies = new List<TileFrequency>();
			for(int i=0; i<Tiles.Count; ++i)
				TileFrequencyGroups[0].TileFrequencies.Add(new TileFrequency() { PrefabIndex = i, Frequency = 1.0f });
		}

		foreach(TileFrequencyGroup group in TileFrequencyGroups)
			group.Initialise();

		defaultTileRotation = Quaternion.identity;
		if(RotateTiles)
			defaultTileRotation = Quaternion.AngleAxis(180, Vector3.up);
	}

	public List<InfiniteTile> GetActiveTiles()
	{
		List<InfiniteTile> activeTiles = new List<InfiniteTile>(VisibleSize.x*VisibleSize.y);
		// Scans the whole virtual grid, so instances shifted outside the visible band but not yet
		// wrapped are included.
		for(int r=0; r<grid.NumRows; ++r)
		{
			for(int c=0; c<grid.NumColumns; ++c)
			{
				TileInstance tile = grid[r,c];
				if(tile.instance)
					activeTiles.Add(tile.instance);
				
			}
		}

		return activeTiles;
	}

	public Transform GetSpawnPoint()
	{
		InfiniteTile grounded = grid[GridCenter.y, GridCenter.x].instance;
		if(grounded == null)
		{
			Debug.LogError("Level isn't loaded, can't get spawnpoint");
			return null;
		}

		SpawnPoint point = grounded.GetComponentInChildren<SpawnPoint>();
		if(point != null)
		{
			return point.transform ;
		}
		else
		{
			Debug.LogError("Tile has no spawnpoint: " + grounded.name );
		}

		return null;
	}

	public void SpawnPlayer(Vector3 position)
	{
		// Chooses the grid origin so that the center cell lands on the player's tile; e.g. a
		// player on tile (0,0) with center (3,0) gives GridPosition (-3,0).
		GridPosition = GetTileCoordinates(position) - GridCenter;
	}
		
	public void LoadLevel(bool deleteFirst)
	{
		if(deleteFirst)
		{
			// Puts world tile (0,0) under the center cell and marks the start template's cells for
			// replacement; the loop below spawns them.
			GridPosition = -GridCenter;
			SpawnTemplate("Start");
		}

		updateFrequencyGroups();
		for(int r=0; r<grid.NumRows; ++r)
		{
			for(int c=0; c<grid.NumColumns; ++c)
				updateTile(r,c);
		}
	}

	public void DeleteLevel()
	{
		for(int r=0; r<grid.NumRows; ++r)
		{
			for(int c=0; c<grid.NumColumns; ++c)
			{
				TileInstance t = grid[r, c];
				if(t.instance)
					t.instance.Recycle();

				grid[r, c] = new TileInstance();
			}
		}
	}

	public Vector2i GetTileCoordinates(Vector3 position)
	{
        Vector2i coordinate;
        
        // Adding half a tile toward the sign and truncating toward zero rounds to the nearest tile
        // centre: with 10-unit tiles, x=14 gives 1.9, which becomes 1, x=-14 gives -1, and x=4 or
        // -4 give 0. World z maps to the row coordinate.
        float offset = TileSize.x / 2 * Mathf.Sign(position.x);
		coordinate.x = (int)((position.x + offset)/ TileSize.x);

		offset = TileSize.y / 2 * Mathf.Sign(position.z);
		coordinate.y = (int)((position.z + offset) / TileSize.y);

		return coordinate;

	}

	public Vector3 GetTilePosition(int row, int column)
	{
		Vector2i coords = GridPosition + new Vector2i(column, row);

        

		return new Vector3(coords.x * TileSize.x, 0, coords.y * TileSize.y);
		
	}
		
	public void UpdateLevel(Vector3 position, bool allowBackwards)
	{
		Vector2i coordinate = GetTileCoordinates(position) - GridCenter;

		// do nothing if grid is still in same position
		if(GridPosition != coordinate)
		{
			// backwards can happen because of NavMesh es
			Vector2i shift = GridPosition - coordinate;
			// After the negation shift.y is positive when the player moved forward in z. With
			// backwards disallowed a step back is clamped to no row shift, and if nothing remains
			// the method returns without touching GridPosition.
			shift = new Vector2i(shift.x, -shift.y);
			if(!allowBackwards)
				shift.y = Mathf.Max(shift.y, 0);

			if(shift == Vector2i.zero)
				return;

			// e.g. GridPosition (-3,5) and a new origin (-3,7) give shift (0,2): the grid moves
			// two rows, GridPosition becomes (-3,7) and CurrentRank rises by 2.
			grid.ShiftGrid(shift.y, shift.x);
			// a step back that is not allowed leaves the grid on its row
			GridPosition = new Vector2i(coordinate.x, GridPosition.y + shift.y);

			if(shift.y > 0)
			{
				CurrentRank += shift.y;
				updateFrequencyGroups();
				if(OnWrapRows != null)
					OnWrapRows(shift.y);
			}
			
			if(shift.x != 0 && OnWrapColumns != null)
				OnWrapColumns();

			// Every cell is revisited so new visible cells get tiles and existing instances get
			// their new relative coordinates.
			for(int r=0; r<grid.NumRows; ++r)
			{
				for(int c=0; c<grid.NumColumns; ++c)
					updateTile(r,c);
			}
		}
	}

	public TileFrequencyGroup GetTileFrequencyGroup(string name)
	{
		// Null, empty or unknown names fall back to the first group, which Awake guarantees
		// exists.
		if(string.IsNullOrEmpty(name))
			return TileFrequencyGroups[0];

		for(int i=0; i<TileFrequencyGroups.Count; ++i)
		{
			TileFrequencyGroup group =	TileFrequencyGroups[i];
			if(group.Name == name)
				return group;
		}

		Debug.LogWarning("Unknown Environment: " + name);
		return TileFrequencyGroups[0];
	}

	private void updateFrequencyGroups()
	{
		if(currentFrequencyGroups == null)
		{
			currentFrequencyGroups = new List<TileFrequencyGroup>(VisibleRows.y);
			for(int i=0; i<VisibleRows.y; ++i)
				currentFrequencyGroups.Add(null);
		}

		// Row i takes Gameplay's lookahead slot i, so Reset must have been given at least
		// VisibleSize.y ranks; before any Reset the empty name selects the first group.
		for(int i=0; i<VisibleSize.y; ++i)
		{
			currentFrequencyGroups[i ] = GetTileFrequencyGroup(Gameplay.Environment(i));
		}
	}

	public void SpawnTemplate(string groupName)
	{
		SpawnTemplateAtRow(groupName, 0);
	}

	public void SpawnTemplateAtRow(string groupName, int row)
	{
		foreach(TemplateTileGroup group in TemplateTileGroups)
		{
			if(group.Name == groupName)
			{
				foreach(TemplateTile template in group.TemplateTiles)
				{
					Vector2i coords = new Vector2i(template.X, template.Y + row) + GridCenter;
					TileInstance tile = grid[coords.y, coords.x];

					InfiniteTile prefab = Tiles[template.PrefabIndex].Prefab;
					// Only cells whose prefab differs are cleared; updateTile spawns the instance
					// later, and cells outside the visible band keep just the prefab.
					if(tile.prefab != prefab)
					{
						if(tile.instance)
							tile.instance.Recycle();
				
						tile.prefab = prefab;
						tile.instance = null;
						grid[coords.y, coords.x] = tile;
					}
				}
			}
		}
	}

	void updateTile(int row, int column)
	{
		TileInstance tile = grid[row, column];

		if(tile.prefab == null && isVisible(row, column))
		{
			tile.prefab = Tiles[currentFrequencyGroups[row].RandomTileIndex()].Prefab;
		}

		bool move = false;
		if(tile.instance == null && isVisible(row, column))
		{
			Vector3 position = GetTilePosition(row, column);
			tile.instance = tile.prefab.Spawn(position, defaultTileRotation, transform);
			// move marks a freshly spawned instance, so SetCoordinates spawns its pickups only
			// once; existing instances just get updated coordinates.
			move = true;
		}

		if(tile.instance)
		{
			// Coordinates are relative to the center cell: the column offset in x and the row,
			// i.e. ranks ahead, in y.
			tile.instance.SetCoordinates(new Vector2i(column-GridCenter.x, row-GridCenter.y), move);

		}
		
		grid[row, column] = tile;
	}

	/// <summary>
	/// Called for cells the grid wraps on a shift; the instance is recycled and an empty cell is
	/// returned so updateTile draws a fresh prefab.
	/// </summary>
	private TileInstance onWrap(TileInstance tile)
	{
		if(tile.instance)
		{
			tile.instance.Recycle();
			tile.instance = null;
			tile.prefab = null;
		}
		
		return new TileInstance();
	}

	bool isVisible(int row, int column)
	{
		return(row >= VisibleRows.x && row < VisibleRows.y && column >= VisibleColumns.x && column < VisibleColumns.y);
	}
}
