// Stand-in for the Screeny screenshot tool: its per-shot config type, which ScreenshotCommand lists.
public class ScreenyConfig
{
}
