/*
 * A MonoBehaviour that only stores the TileTheme of its tile.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public TileTheme theme;
}
