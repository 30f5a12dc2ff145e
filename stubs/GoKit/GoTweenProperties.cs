// Stand-in for the GoKit tween library: the properties a tween moves (scale, positions, angles,
// anchored position, and any named float or Color member read and written by reflection).
using System;
using System.Reflection;
using UnityEngine;

public abstract class AbstractTweenProperty
{
	protected bool isRelative;

	protected AbstractTweenProperty(bool isRelative)
	{
		this.isRelative = isRelative;
	}

	// Reads the start value from the target when the tween starts; false if the target lacks the property.
	internal abstract bool Prepare(object target);

	// eased is the ease curve's value: 0 at the start value, 1 at the end value.
	internal abstract void Apply(object target, float eased);

	internal AbstractTweenProperty Copy()
	{
		return (AbstractTweenProperty)MemberwiseClone();
	}

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float eased)
	{
		return eased == 1f ? to : from + (to - from) * eased;
	}

	protected static Vector2 Lerp(Vector2 from, Vector2 to, float eased)
	{
		return eased == 1f ? to : from + (to - from) * eased;
	}

	protected static float Lerp(float from, float to, float eased)
	{
		return eased == 1f ? to : from + (to - from) * eased;
	}
}

public abstract class Vector3TweenProperty : AbstractTweenProperty
{
	readonly Vector3 endValue;
	Vector3 from, to;

	protected Vector3TweenProperty(Vector3 endValue, bool isRelative) : base(isRelative)
	{
		this.endValue = endValue;
	}

	protected abstract Vector3 Read(Transform transform);

	protected abstract void Write(Transform transform, Vector3 value);

	internal override bool Prepare(object target)
	{
		Transform transform = target as Transform;
		if (transform == null)
		{
			return false;
		}
		from = Read(transform);
		to = isRelative ? from + endValue : endValue;
		return true;
	}

	internal override void Apply(object target, float eased)
	{
		Write((Transform)target, Lerp(from, to, eased));
	}
}

public class ScaleTweenProperty : Vector3TweenProperty
{
	public ScaleTweenProperty(Vector3 endValue, bool isRelative = false) : base(endValue, isRelative)
	{
	}

	protected override Vector3 Read(Transform transform)
	{
		return transform.localScale;
	}

	protected override void Write(Transform transform, Vector3 value)
	{
		transform.localScale = value;
	}
}

public class PositionTweenProperty : Vector3TweenProperty
{
	readonly bool useLocalPosition;

	public PositionTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalPosition = false) : base(endValue, isRelative)
	{
		this.useLocalPosition = useLocalPosition;
	}

	protected override Vector3 Read(Transform transform)
	{
		return useLocalPosition ? transform.localPosition : transform.position;
	}

	protected override void Write(Transform transform, Vector3 value)
	{
		if (useLocalPosition)
		{
			transform.localPosition = value;
		}
		else
		{
			transform.position = value;
		}
	}
}

public class EulerAnglesTweenProperty : Vector3TweenProperty
{
	public EulerAnglesTweenProperty(Vector3 endValue, bool isRelative = false) : base(endValue, isRelative)
	{
	}

	protected override Vector3 Read(Transform transform)
	{
		return transform.localEulerAngles;
	}

	protected override void Write(Transform transform, Vector3 value)
	{
		transform.localEulerAngles = value;
	}
}

public class AnchoredPositionTweenProperty : AbstractTweenProperty
{
	readonly Vector2 endValue;
	Vector2 from, to;

	public AnchoredPositionTweenProperty(Vector2 endValue, bool isRelative = false) : base(isRelative)
	{
		this.endValue = endValue;
	}

	internal override bool Prepare(object target)
	{
		RectTransform rect = target as RectTransform;
		if (rect == null)
		{
			return false;
		}
		from = rect.anchoredPosition;
		to = isRelative ? from + endValue : endValue;
		return true;
	}

	internal override void Apply(object target, float eased)
	{
		((RectTransform)target).anchoredPosition = Lerp(from, to, eased);
	}
}

internal class NamedMember
{
	readonly PropertyInfo property;
	readonly FieldInfo field;

	NamedMember(PropertyInfo property, FieldInfo field)
	{
		this.property = property;
		this.field = field;
	}

	public static NamedMember Find(object target, string name, Type valueType)
	{
		if (target == null)
		{
			return null;
		}
		Type type = target.GetType();
		PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.PropertyType == valueType && property.CanRead && property.CanWrite)
		{
			return new NamedMember(property, null);
		}
		FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (field != null && field.FieldType == valueType)
		{
			return new NamedMember(null, field);
		}
		return null;
	}

	public object Get(object target)
	{
		return property != null ? property.GetValue(target) : field.GetValue(target);
	}

	public void Set(object target, object value)
	{
		if (property != null)
		{
			property.SetValue(target, value);
		}
		else
		{
			field.SetValue(target, value);
		}
	}
}

public class FloatTweenProperty : AbstractTweenProperty
{
	readonly string propertyName;
	readonly float endValue;
	NamedMember member;
	float from, to;

	public FloatTweenProperty(string propertyName, float endValue, bool isRelative = false) : base(isRelative)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
	}

	internal override bool Prepare(object target)
	{
		member = NamedMember.Find(target, propertyName, typeof(float));
		if (member == null)
		{
			return false;
		}
		from = (float)member.Get(target);
		to = isRelative ? from + endValue : endValue;
		return true;
	}

	internal override void Apply(object target, float eased)
	{
		member.Set(target, Lerp(from, to, eased));
	}
}

public class ColorTweenProperty : AbstractTweenProperty
{
	readonly string propertyName;
	readonly Color endValue;
	NamedMember member;
	Color from, to;

	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative = false) : base(isRelative)
	{
		this.propertyName = propertyName;
		this.endValue = endValue;
	}

	internal override bool Prepare(object target)
	{
		member = NamedMember.Find(target, propertyName, typeof(Color));
		if (member == null)
		{
			return false;
		}
		from = (Color)member.Get(target);
		to = isRelative ? new Color(from.r + endValue.r, from.g + endValue.g, from.b + endValue.b, from.a + endValue.a) : endValue;
		return true;
	}

	internal override void Apply(object target, float eased)
	{
		Color value = new Color(Lerp(from.r, to.r, eased), Lerp(from.g, to.g, eased), Lerp(from.b, to.b, eased), Lerp(from.a, to.a, eased));
		member.Set(target, value);
	}
}
