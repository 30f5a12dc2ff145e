using UnityEngine;

/// <summary>
/// A tutorial message over the menu. A tap closes it and then runs its callback.
/// </summary>
public class Panel_Tutorial : UIContainer
{
	public static Panel_Tutorial inst = null;

	public GameObject _root;
	public CanvasGroup _canvas;
	public LocalizationLabel_Format messageText;
	public LocalizationLabel_Format tapText;
	public RectTransform messageRect;
	public RectTransform tapRect;
	public float lineHeight = 40f;
	public GameObject backgroundDim;

	[Header("Pointers")]
	public GameObject arrowCards;
	public GameObject arrowGift;
	public GameObject arrowWheel;
	public CanvasGroup digbotCanvas;

	private Callback dismissedCallback;
	private int shownFrame = -1;

	void Awake()
	{
		inst = this;
		_canvas.SetCanvas(false);
		ShowArrow_Cards(false);
		ShowArrow_Gift(false);
		ShowArrow_Wheel(false);
		SetDigbot(0);
	}

	/// <summary>
	/// The message box is textLines lines tall and sits at messageY; the tap prompt sits at tapY.
	/// clearBackground leaves the menu undimmed, for messages that point at a menu button.
	/// </summary>
	public void Populate(string key, Callback callback, float textLines, float messageY, bool clearBackground, float tapY)
	{
		dismissedCallback = callback;
		messageText.PopulateText(key);
		tapText.PopulateText("TAP_CONTINUE");
		messageRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textLines * lineHeight);
		messageRect.anchoredPosition = new Vector2(messageRect.anchoredPosition.x, messageY);
		tapRect.anchoredPosition = new Vector2(tapRect.anchoredPosition.x, tapY);
		backgroundDim.SetActive(!clearBackground);
		// The tap that led here must not also close the message.
		shownFrame = Time.frameCount;
		FocusOnThis();
	}

	void Update()
	{
		if (selected && shownFrame != Time.frameCount && Input.GetMouseButtonUp(0))
		{
			Callback callback = dismissedCallback;
			dismissedCallback = null;
			ForceGoBack();
			if (callback != null)
			{
				callback();
			}
		}
	}

	protected override void OnGainedFocus(ContainerFocusReason reason)
	{
		base.OnGainedFocus(reason);
		_root.SetActive(true);
		_canvas.SetCanvas(true, 0.3f);
	}

	protected override void OnLostFocus(ContainerFocusReason reason)
	{
		base.OnLostFocus(reason);
		_canvas.SetCanvas(false);
		_root.SetActive(false);
		if (reason == ContainerFocusReason.FocusMovedDownStack)
		{
			ShowArrow_Cards(false);
			ShowArrow_Gift(false);
			ShowArrow_Wheel(false);
		}
	}

	public void ShowArrow_Cards(bool state)
	{
		arrowCards.SetActive(state);
	}

	public void ShowArrow_Gift(bool state)
	{
		arrowGift.SetActive(state);
	}

	public void ShowArrow_Wheel(bool state)
	{
		arrowWheel.SetActive(state);
	}

	public void SetDigbot(float alpha)
	{
		digbotCanvas.alpha = alpha;
	}
}
