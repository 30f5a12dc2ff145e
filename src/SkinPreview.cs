using UnityEngine;

/// <summary>
/// A character model in the customisation carousel and on the wheel. A preview without a skin
/// type stands for Random.
/// </summary>
public class SkinPreview : MonoBehaviour
{
	public enum PreviewState
	{
		Unselected,
		Highlighted,
		Selected,
	}

	/// <summary>
	/// Degrees per second the highlighted model turns.
	/// </summary>
	const float TURN_SPEED = 90f;

	public PlayerSkin skinType = PlayerSkin.Random;

	public Animator _animator;
	public Transform _root;
	/// <summary>
	/// Moved toward the camera while highlighted, and turned by UpdatePreview.
	/// </summary>
	public Transform _offset;
	public GameObject _drill;

	public Vector3 unselectedScale = Vector3.one;
	public Vector3 selectedScale = Vector3.one;

	PreviewState state = PreviewState.Unselected;

	public void SetState(PreviewState newState)
	{
		state = newState;
	}

	/// <summary>
	/// Called every frame by whoever shows the preview: the highlighted model turns on the spot,
	/// the others turn back to face the camera.
	/// </summary>
	public void UpdatePreview()
	{
		if (state == PreviewState.Highlighted)
		{
			_offset.Rotate(Vector3.up, TURN_SPEED * Time.deltaTime, Space.Self);
		}
		else
		{
			_offset.localRotation = Quaternion.Slerp(_offset.localRotation, Quaternion.identity, Time.deltaTime * 5);
		}
	}

	public void Bounce()
	{
		Go.killAllTweensWithTarget(_root);
		_root.localScale = selectedScale * 1.2f;
		Go.to(_root, 0.4f, new GoTweenConfig().scale(selectedScale).setEaseType(GoEaseType.ElasticOut));
	}

	public void ToggleDrill(bool show)
	{
		_drill.SetActive(show);
	}
}
