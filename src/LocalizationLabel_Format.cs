using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a Text with a localized string. The last key and arguments are kept so the label can be
/// filled again when the language changes; raw text is kept as it is.
/// </summary>
public class LocalizationLabel_Format : MonoBehaviour
{
	public Text targetLabel;

	private string key;
	private string[] args;
	private string rawText;

	public void PopulateText(string key, params string[] args)
	{
		this.key = key;
		this.args = args;
		rawText = null;
		Repopulate();
	}

	public void PopulateRawText(string text)
	{
		key = null;
		args = null;
		rawText = text;
		Repopulate();
	}

	/// <summary>
	/// Writes the label again in the current language. A label never populated is left alone.
	/// </summary>
	public void Repopulate()
	{
		if (targetLabel == null)
		{
			targetLabel = GetComponent<Text>();
		}

		if (key != null)
		{
			string text = Language.Get(key);
			targetLabel.text = (args != null && args.Length > 0) ? string.Format(text, args) : text;
		}
		else if (rawText != null)
		{
			targetLabel.text = rawText;
		}
	}
}
