/*
 * Animates a character image on unscaled time. switchTimer holds the current look for 1 to 3
 * seconds, and waitTimer times single blinks and the frames of a double blink. On each due tick a
 * roll from 0 to 99 picks what happens next.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDigbyRandomAnimator : MonoBehaviour
{
	public Image _image;

	public Sprite[] lookSprites;

	public Sprite blinkSprite;

	public float switchTimer;

	public float waitTimer;

	private bool blinking;

	private bool dblBlinking;

	private int blinkCount;

	private Sprite cachedSprite;

	private void OnEnable()
	{
		_image.sprite = lookSprites[0];
		switchTimer = Time.unscaledTime + Random.Range(1f, 3f);
	}

	private void Update()
	{
		if (switchTimer < Time.unscaledTime && waitTimer < Time.unscaledTime)
		{
			int roll = Random.Range(0, 100);
			// Rolls of 81 to 99 start a double blink: blink for 0.05 s, the cached look for 0.05
			// s, then blink for 0.1 s.
			if (!dblBlinking && roll > 80)
			{
				dblBlinking = true;
				blinkCount = 0;
				// Keeps the pre-blink look when a blink sprite is already showing.
				if (_image.sprite != blinkSprite)
				{
					cachedSprite = _image.sprite;
				}
				_image.sprite = blinkSprite;
				waitTimer = Time.unscaledTime + 0.05f;
			}
			else if (dblBlinking)
			{
				if (blinkCount == 0)
				{
					_image.sprite = cachedSprite;
					waitTimer = Time.unscaledTime + 0.05f;
					blinkCount = 1;
				}
				else if (blinkCount == 1)
				{
					_image.sprite = blinkSprite;
					waitTimer = Time.unscaledTime + 0.1f;
					blinkCount = 0;
					dblBlinking = false;
				}
			}
			else if (!blinking && roll > 50)
			{
				blinking = true;
				_image.sprite = blinkSprite;
				waitTimer = Time.unscaledTime + 0.1f;
			}
			else
			{
				blinking = false;
				_image.sprite = lookSprites[Random.Range(0, lookSprites.Length)];
				switchTimer = Time.unscaledTime + Random.Range(1f, 3f);
			}
		}
	}
}
