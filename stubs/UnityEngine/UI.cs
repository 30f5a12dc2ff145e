// Stand-in for the Unity engine: the UI components (UnityEngine.UI and CanvasGroup) as data holders;
// nothing is drawn.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		float m_Alpha = 1f;
		[SerializeField]
		bool m_Interactable = true;
		[SerializeField]
		bool m_BlocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField]
		Sprite m_Sprite;
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : Graphic
	{
		[SerializeField]
		Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		string m_Text = "";
		[SerializeField]
		int m_FontSize = 14;
		[SerializeField]
		TextAnchor m_Alignment = TextAnchor.UpperLeft;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public TextAnchor alignment
		{
			get { return m_Alignment; }
			set { m_Alignment = value; }
		}

		/// No font is rendered: each character counts half the font size.
		public float preferredWidth
		{
			get { return m_Text.Length * m_FontSize * 0.5f; }
		}
	}

	public class CanvasScaler : MonoBehaviour
	{
		[SerializeField]
		float m_MatchWidthOrHeight;

		public float matchWidthOrHeight
		{
			get { return m_MatchWidthOrHeight; }
			set { m_MatchWidthOrHeight = value; }
		}
	}

	public class Slider : MonoBehaviour
	{
		[SerializeField]
		float m_Value;

		/// <summary>
		/// In this stub the value is always held to 0..1, with no minValue or maxValue, and setting
		/// it raises no onValueChanged event as Unity's does.
		/// </summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField]
		float m_VerticalNormalizedPosition = 1f;

		/// <summary>
		/// Setting this only stores the number; Unity's ScrollRect also moves its content.
		/// </summary>
		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = value; }
		}
	}
}
