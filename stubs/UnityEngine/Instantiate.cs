// Stand-in for the Unity engine: the object model's Instantiate, which clones a GameObject with its
// children and components and copies serialized fields the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public partial class Object
	{
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			Transform source = TransformOf(original);
			if (source is null)
			{
				return (T)CloneAsset(original);
			}
			Object clone = CloneHierarchy(original, out GameObject root);
			if (instantiateInWorldSpace)
			{
				root.transform.position = source.position;
				root.transform.rotation = source.rotation;
			}
			root.transform.SetParent(parent, instantiateInWorldSpace);
			EngineHost.RefreshTree(root.transform);
			return (T)clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			Transform source = TransformOf(original);
			if (source is null)
			{
				return (T)CloneAsset(original);
			}
			Object clone = CloneHierarchy(original, out GameObject root);
			root.transform.SetParent(parent, false);
			root.transform.position = position;
			root.transform.rotation = rotation;
			EngineHost.RefreshTree(root.transform);
			return (T)clone;
		}

		static Transform TransformOf(Object original)
		{
			if (original is null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject go)
			{
				return go.transform;
			}
			if (original is Component c)
			{
				return c.m_GameObject.transform;
			}
			return null;
		}

		static Object CloneAsset(Object original)
		{
			Object clone = (Object)CreateInstance(original.GetType());
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			map[original] = clone;
			CopyFields(original, clone, map, 0);
			clone.name = original.name + "(Clone)";
			if (clone is ScriptableObject)
			{
				MagicMethods m = MagicMethods.For(clone.GetType());
				EngineHost.Call(clone, m.Awake);
				EngineHost.Call(clone, m.OnEnable);
			}
			return clone;
		}

		static Object CloneHierarchy(Object original, out GameObject root)
		{
			GameObject sourceRoot = original as GameObject ?? ((Component)original).m_GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			root = CloneTree(sourceRoot.transform, null, map, sources);
			root.name = sourceRoot.name + "(Clone)";
			foreach (Component s in sources)
			{
				CopyFields(s, map[s], map, 0);
			}
			return map[original];
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.m_GameObject.name);
			go.m_ActiveSelf = source.m_GameObject.m_ActiveSelf;
			if (source is RectTransform)
			{
				go.ToRectTransform();
			}
			map[source.m_GameObject] = go;
			map[source] = go.transform;
			sources.Add(source);
			foreach (Component c in source.m_GameObject.m_Components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)CreateInstance(c.GetType());
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			if (!(parent is null))
			{
				EngineHost.roots.Remove(go.transform);
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (Transform child in source.m_Children.ToArray())
			{
				CloneTree(child, go.transform, map, sources);
			}
			return go;
		}

		static object CreateInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] SerializedFields(Type type)
		{
			if (serializedFields.TryGetValue(type, out FieldInfo[] cached))
			{
				return cached;
			}
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					{
						continue;
					}
					if (IsSerializable(f.FieldType))
					{
						fields.Add(f);
					}
				}
			}
			cached = fields.ToArray();
			serializedFields[type] = cached;
			return cached;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(AnimationCurve))
			{
				return true;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				return true;
			}
			bool systemType = t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal);
			return t.IsDefined(typeof(SerializableAttribute), false) && !systemType && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
		}

		static bool IsSerializableElement(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a serializable class type stays null in the clone here; Unity's
			// serializer holds no null for such classes, so Unity's clone gets a new default
			// instance in that field.
			if (value == null)
			{
				return null;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Namespace == "UnityEngine"))
			{
				return value;
			}
			if (value is AnimationCurve curve)
			{
				return new AnimationCurve(curve.keys);
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			if (depth >= 10)
			{
				return null;
			}
			// The copy takes the value's runtime type and all of that type's fields, so a subclass
			// held in a base-typed field stays a subclass; Unity's serializer goes by the declared
			// field type and gives the clone the base type.
			object nested = CreateInstance(t);
			CopyFields(value, nested, map, depth + 1);
			return nested;
		}
	}
}
