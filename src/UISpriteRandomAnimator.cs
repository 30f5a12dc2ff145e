using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws attention to an icon by switching it to a random sprite every so often while enabled,
/// timed in unscaled time. Disabling puts the first sprite back.
/// </summary>
public class UISpriteRandomAnimator : MonoBehaviour
{
	public Image _image;

	public Sprite[] sprites;

	public float minSwitchTime = 0.5f;
	public float maxSwitchTime = 1.5f;

	private float switchTimer;

	void OnEnable()
	{
		switchTimer = Time.unscaledTime + Random.Range(minSwitchTime, maxSwitchTime);
	}

	void Update()
	{
		if (switchTimer < Time.unscaledTime)
		{
			_image.sprite = sprites[Random.Range(0, sprites.Length)];
			switchTimer = Time.unscaledTime + Random.Range(minSwitchTime, maxSwitchTime);
		}
	}

	void OnDisable()
	{
		_image.sprite = sprites[0];
	}
}
