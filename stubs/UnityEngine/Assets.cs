// Stand-in for the Unity engine: assets and scene components without rendering (TextAsset, Sprite,
// Texture, Texture2D, RuntimeAnimatorController, Animator, Camera, Light).
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField]
		string m_Text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}

		public override string ToString()
		{
			return m_Text;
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

		public int width
		{
			get { return m_Width; }
		}

		public int height
		{
			get { return m_Height; }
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

	/// Nothing is animated: the Animator keeps the state it was told to play and its parameters.
	public class Animator : Behaviour
	{
		[SerializeField]
		RuntimeAnimatorController m_Controller;
		internal int m_StateHash;
		internal readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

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

		public void Play(string stateName)
		{
			Play(StringToHash(stateName));
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration)
		{
			m_StateHash = stateHashName;
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			m_Parameters[name] = value;
		}

		public void SetTrigger(string name)
		{
			m_Parameters[name] = true;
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

	public class Light : Behaviour
	{
	}
}
