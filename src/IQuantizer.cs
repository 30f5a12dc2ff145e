/*
 * A colour quantizer: train it on Color or Color32 pixels, then read Palette.
 */
using UnityEngine;

public interface IQuantizer
{
	bool UseColor32 { get; }

	void Train(Color[] colors);

	void Train(Color32[] colors);

	Color[] Palette { get; }
}
