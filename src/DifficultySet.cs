/*
 * Serializable spawn settings starting at a depth: enemy types, percentages and a per-chunk count.
 */
using System.Collections.Generic;

[System.Serializable]
public struct DifficultySet
{
	public float depthStartPoint;
	public List<BadGuyType> badGuyTypes;
	public List<float> badGuyPercentages;
	public int spawnPerChunk;
}
