using UnityEngine;

/// <summary>
/// The arrow menu of the main menu: an arrow that opens or closes a row of extra buttons, with
/// badges for complete missions and full dig bots.
/// </summary>
public class UIArrowMenuController : MonoBehaviour
{
	public static UIArrowMenuController inst = null;

	public CanvasGroup canvas;
	public GameObject arrowOpen;
	public GameObject arrowClose;
	public GameObject buttonsRoot;
	public UINotification missionsNotification;
	public UINotification digbotsNotification;

	public bool isOpen;

	void Awake()
	{
		inst = this;
	}

	public void Show(bool state)
	{
		canvas.SetCanvas(state, 0.5f);
	}

	public void Populate(bool open)
	{
		isOpen = open;
		arrowOpen.SetActive(!open);
		arrowClose.SetActive(open);
		buttonsRoot.SetActive(open);
		missionsNotification.SetNumber(MM.inst.NumMissionsComplete());
		digbotsNotification.SetNumber(DBM.inst.GetCountOfAllBotsFull());
	}
}
