using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The last run's share capture: a screenshot, or snapshots played back as a GIF, all of the
/// recording size.
/// </summary>
public class GifRecorder
{
	public Texture screenshot;
	public int width = 270;
	public int height = 480;
	public List<Texture> snapshots = new List<Texture>();
}
