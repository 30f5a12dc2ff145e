/*
 * Converts screen size into canvas units by dividing pixels by the x scale of the object named
 * "Canvas". All three getters find that object on first use and cache its RectTransform in one
 * shared static field. GetScale logs the scale once per run.
 */
using UnityEngine;

public class UICanvasController : MonoBehaviour {
	
	public static RectTransform canvasRect = null;
	public static bool hasPrintedScale = false;

	public static float GetWidth () {
		if (canvasRect == null) {
			canvasRect = GameObject.Find ("Canvas").GetComponent<RectTransform>();
		}
		// With a 1080-pixel-wide screen and a canvas scale of 2, this returns 540 canvas units.
		return Screen.width / canvasRect.localScale.x;
	}
	public static float GetHeight () {
		if (canvasRect == null) {
			canvasRect = GameObject.Find ("Canvas").GetComponent<RectTransform>();
		}
		// Height is also divided by the x scale, so on a uniformly scaled canvas both getters use
		// the same factor.
		return Screen.height / canvasRect.localScale.x;
	}
	public static float GetScale () {
		if (canvasRect == null) {
			canvasRect = GameObject.Find ("Canvas").GetComponent<RectTransform>();
		}
		if (hasPrintedScale == false) {
			hasPrintedScale = true;
			Debug.LogWarning ("*** SCALE: " + canvasRect.localScale.x);
		}
		return canvasRect.localScale.x;
	}
}
