using UnityEngine;
using UnityEngine.UI;

public class UIPlatformIcon : MonoBehaviour
{
	public Image icon;

	public Sprite[] platformSprites;

	private void OnEnable()
	{
		// Always uses the second sprite, so the array needs at least two.
		icon.sprite = platformSprites[1];
	}
}
