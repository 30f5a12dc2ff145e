// Stand-in for the TinyJSON library: encode and decode, handed on to Newtonsoft.Json with TinyJSON's
// member rules (public fields unless [Exclude], private fields and properties only with [Include],
// engine object references never) and its [AfterDecode] calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TinyJSON
{
	public static class JSON
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new TinyContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Formatting = Formatting.None
		};

		public static string Dump(object data)
		{
			return JsonConvert.SerializeObject(data, settings);
		}

		public static T Load<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
	}

	internal class TinyContractResolver : DefaultContractResolver
	{
		const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			for (Type type = objectType; type != null && !IsEngineObjectBase(type); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(DeclaredInstance))
				{
					if (method.IsDefined(typeof(AfterDecode), false) && method.GetParameters().Length == 0)
					{
						MethodInfo afterDecode = method;
						contract.OnDeserializedCallbacks.Add((o, context) => afterDecode.Invoke(o, null));
					}
				}
			}
			return contract;
		}

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			List<JsonProperty> properties = new List<JsonProperty>();
			HashSet<string> names = new HashSet<string>();
			for (Type t = type; t != null && !IsEngineObjectBase(t); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(DeclaredInstance))
				{
					bool wanted = field.IsPublic ? !field.IsDefined(typeof(Exclude), true) : field.IsDefined(typeof(Include), true);
					if (wanted && !IsEngineObject(field.FieldType) && names.Add(field.Name))
					{
						JsonProperty property = CreateProperty(field, memberSerialization);
						property.Readable = true;
						property.Writable = true;
						properties.Add(property);
					}
				}
				foreach (PropertyInfo info in t.GetProperties(DeclaredInstance))
				{
					if (info.IsDefined(typeof(Include), true) && !info.IsDefined(typeof(Exclude), true) && info.GetIndexParameters().Length == 0 && !IsEngineObject(info.PropertyType) && names.Add(info.Name))
					{
						JsonProperty property = CreateProperty(info, memberSerialization);
						property.Readable = info.GetGetMethod(true) != null;
						property.Writable = info.GetSetMethod(true) != null;
						properties.Add(property);
					}
				}
			}
			return properties;
		}

		// A reference to an engine object (a component, asset, GameObject): not data.
		static bool IsEngineObject(Type type)
		{
			return typeof(UnityEngine.Object).IsAssignableFrom(type);
		}

		// The engine's own object classes, whose members are the engine's bookkeeping.
		static bool IsEngineObjectBase(Type type)
		{
			return IsEngineObject(type) && type.Assembly == typeof(UnityEngine.Object).Assembly;
		}
	}
}
