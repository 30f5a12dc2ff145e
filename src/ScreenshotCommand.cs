/// <summary>
/// A struct, so copies duplicate the fields, but copies still share one configs array.
/// </summary>
public struct ScreenshotCommand
{
	public ScreenyConfig[] configs;
	public string path;
	public string screenName;
	public bool processLanguages;
	public int superSample;
}
