/*
 * Draws tile prefab indices at random, weighted by each entry's frequency, using a cumulative
 * table that Initialise builds once.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

/**
 * Class that defines a group of tile frequencies, i.e 'snow'.
 **/
[Serializable]
public class TileFrequencyGroup
{
	public string Name;
	public List<TileFrequency> TileFrequencies;

	private float maxFrequency;
	private List<float> tileFrequency = new List<float>();
	private List<int> randomTiles = new List<int>();

	public void Initialise()
	{
		float current = 0.0f;
		// Thresholds are running sums over the total, and zero entries are skipped; e.g.
		// frequencies 1, 0, 3 keep the first and third entries with thresholds 0.25 and 1.0.
		maxFrequency = TileFrequencies.Sum(t => t.Frequency);
		
		TileFrequencies.ForEach(t => {
			if(t.Frequency > 0.0f)
			{
				current += t.Frequency;
				randomTiles.Add(t.PrefabIndex);
				tileFrequency.Add(current / maxFrequency);
			}
		});
	}

	public int RandomTileIndex()
	{
		float val = UnityEngine.Random.value;

		for(int i=0; i<tileFrequency.Count; ++i)
		{
			if(val <= tileFrequency[i])
				return randomTiles[i];
		}

		Debug.LogError("impossible random distribution when picking random tile");
		return randomTiles[randomTiles.Count-1];
	}
}
