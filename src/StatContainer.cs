using System.Collections.Generic;

/// <summary>
/// Counts per key; keys are enum values cast to int. A key never added counts 0.
/// </summary>
public class StatContainer
{
	public Dictionary<int, int> counts = new Dictionary<int, int>();

	public void Add(int key, int count)
	{
		counts[key] = GetCount(key) + count;
	}

	/// <summary>
	/// Adds this container's counts into other.
	/// </summary>
	public void AddTo(StatContainer other)
	{
		foreach (KeyValuePair<int, int> kvp in counts)
		{
			other.Add(kvp.Key, kvp.Value);
		}
	}

	public int GetCount(int key)
	{
		int count;
		counts.TryGetValue(key, out count);
		return count;
	}
}
