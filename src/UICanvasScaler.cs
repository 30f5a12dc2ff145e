/*
 * Picks the CanvasScaler's width/height match at startup from the screen's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvasScaler : MonoBehaviour {
	
	public CanvasScaler _scaler;

	void Awake () {
		// A 1080x1920 portrait screen gives 0.5625, so it takes the 0.6 branch. Anything wider
		// than 0.7 gets 0.45.
		if ((float)Screen.width / Screen.height > 0.7f) {
			_scaler.matchWidthOrHeight = 0.45f;
		} else {
			_scaler.matchWidthOrHeight = 0.6f;
		}
	}
}
