using UnityEngine;

/// <summary>
/// A theme in the customisation carousel. A preview that no theme was applied to stands for
/// Random.
/// </summary>
public class ThemePreview : MonoBehaviour
{
	public ThemeTypes themeType = ThemeTypes.Random;

	public Transform root;

	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;

	public void ApplyTheme(TileTheme theme)
	{
		themeType = theme.themeType;
	}

	public void Bounce()
	{
		Go.killAllTweensWithTarget(root);
		root.localScale = selectedScale * 1.2f;
		Go.to(root, 0.4f, new GoTweenConfig().scale(selectedScale).setEaseType(GoEaseType.ElasticOut));
	}
}
