using UnityEngine;

/// <summary>
/// A trail in the customisation carousel and on the wheel. A preview without a trail type stands
/// for Random.
/// </summary>
public class TrailPreview : MonoBehaviour
{
	public TrailType trailType = TrailType.Random;

	public Transform root;

	public string trailNameKey;

	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;

	/// <summary>
	/// The trail itself, shown while the preview is selected. The Random preview has none.
	/// </summary>
	public GameObject effect;

	public void Select(bool state)
	{
		if (effect != null)
		{
			effect.SetActive(state);
		}
	}

	public void Bounce()
	{
		Go.killAllTweensWithTarget(root);
		root.localScale = selectedScale * 1.2f;
		Go.to(root, 0.4f, new GoTweenConfig().scale(selectedScale).setEaseType(GoEaseType.ElasticOut));
	}
}
