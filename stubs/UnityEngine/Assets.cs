// Stand-in for the Unity engine: assets and scene components without rendering (TextAsset, Sprite,
// Texture, Texture2D, RuntimeAnimatorController, Animator, Camera).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField]
		string m_Text;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}
	}

	/// Art is not shipped: every sprite is a blank one.
	public sealed class Sprite : Object
	{
	}

	public class Texture : Object
	{
		[SerializeField]
		int m_Width;
		[SerializeField]
		int m_Height;

		/// A blank texture, as art is not shipped.
		public Texture()
		{
		}

		internal Texture(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height) : base(width, height)
		{
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	/// Nothing is animated: the Animator keeps the state it was told to play.
	public class Animator : Behaviour
	{
		[SerializeField]
		RuntimeAnimatorController m_Controller;
		internal int m_StateHash;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name)
				{
					hash = (hash ^ c) * 16777619;
				}
				return hash;
			}
		}

		public void Play(int stateNameHash)
		{
			m_StateHash = stateNameHash;
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration)
		{
			m_StateHash = stateHashName;
		}
	}

	public class Camera : Behaviour
	{
		[SerializeField]
		Color m_BackgroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);

		public Color backgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}
	}
}
