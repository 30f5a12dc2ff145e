// Stand-in for the Unity engine: the UI components (UnityEngine.UI and CanvasGroup/Canvas) as data
// holders; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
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

	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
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
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3,
		}

		[SerializeField]
		Sprite m_Sprite;
		[SerializeField]
		Type m_Type = Type.Simple;
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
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

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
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

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField]
		float m_MatchWidthOrHeight;

		public float matchWidthOrHeight
		{
			get { return m_MatchWidthOrHeight; }
			set { m_MatchWidthOrHeight = value; }
		}
	}

	public class Selectable : UIBehaviour
	{
	}

	public class Button : Selectable
	{
	}

	public class Slider : Selectable
	{
		[SerializeField]
		float m_MinValue;
		[SerializeField]
		float m_MaxValue = 1f;
		[SerializeField]
		float m_Value;

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; this.value = m_Value; }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; this.value = m_Value; }
		}

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		float m_VerticalNormalizedPosition = 1f;

		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = value; }
		}
	}
}
