// Stand-in for the TinyJSON library: the attributes that choose what is saved and what runs after loading.
using System;

namespace TinyJSON
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class Exclude : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class Include : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class AfterDecode : Attribute
	{
	}
}
