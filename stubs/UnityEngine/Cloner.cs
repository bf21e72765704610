// Stand-in for Unity's object cloning and deserialization: Instantiate copies a GameObject tree with its components and serialized field values; scene roots and prefab copies get blank stand-ins (a child object, with the component where one is asked for) for their null serialized references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Assembly engineAssembly = typeof(Object).Assembly;

		/// <summary>How many levels of blank children the serialized-references rule makes.</summary>
		private const int BlankDepth = 3;

		/// <summary>Fields that a prefab or scene file sets to null on purpose: no blank child is made for them.</summary>
		private static readonly ConditionalWeakTable<Component, HashSet<string>> leftEmpty = new ConditionalWeakTable<Component, HashSet<string>>();

		internal static void MarkLeftEmpty(Component component, string field)
		{
			leftEmpty.GetOrCreateValue(component).Add(field);
		}

		internal static Object Instantiate(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation, bool worldSpace)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).gameObject;
			}
			if (source == null)
			{
				Object copy = original.CloneAsset();
				if (copy is ScriptableObject)
				{
					Lifecycle.Send(copy, "Awake");
					Lifecycle.Send(copy, "OnEnable");
				}
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			bool wasBuilding = EngineLoop.buildingAsset;
			EngineLoop.buildingAsset = false;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map, created);
			}
			finally
			{
				EngineLoop.buildingAsset = wasBuilding;
			}
			clone.name = source.name + "(Clone)";
			List<Component> cloned = new List<Component>();
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
					// Only copies of an asset get blank children for their null references here;
					// Unity leaves unassigned references null in every copy.
					HashSet<string> empty;
					if (leftEmpty.TryGetValue(from, out empty))
					{
						leftEmpty.AddOrUpdate((Component)pair.Value, empty);
					}
					cloned.Add((Component)pair.Value);
				}
			}
			if (source.isAsset)
			{
				FillSerializedFields(cloned);
			}
			if (parent != null)
			{
				clone.transform.SetParent(parent, worldSpace);
			}
			if (setPose)
			{
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			}
			foreach (GameObject go in created)
			{
				go.suspended = false;
			}
			if (clone.activeInHierarchy)
			{
				Lifecycle.ActivateTree(clone);
			}
			Object result;
			return map.TryGetValue(original, out result) ? result : clone;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(source.name);
			go.suspended = true;
			created.Add(go);
			go.activeSelfValue = source.activeSelfValue;
			go.tag = source.tag;
			go.layer = source.layer;
			go.hideFlags = source.hideFlags;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component component in source.components)
			{
				if (component is Transform || component.destroyed)
				{
					continue;
				}
				map[component] = go.AttachNewComponent(component.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map, created);
				childClone.transform.SetParent(go.transform, false);
			}
			return go;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Behaviour behaviour = from as Behaviour;
			if (behaviour != null)
			{
				((Behaviour)to).SetEnabledSilently(behaviour.enabled);
			}
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == engineAssembly;
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					if (field.IsLiteral || field.IsInitOnly && !engineType)
					{
						continue;
					}
					if (!engineType && (!IsSerialized(field) || !IsSerializableType(field.FieldType)))
					{
						continue;
					}
					object value = field.GetValue(from);
					field.SetValue(to, CloneValue(value, map, engineType, 0));
				}
			}
		}

		internal static bool IsSerialized(FieldInfo field)
		{
			if (field.IsStatic || field.IsLiteral || field.IsInitOnly)
			{
				return false;
			}
			if (field.IsDefined(typeof(SerializeField), true))
			{
				return true;
			}
			return field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false);
		}

		private static bool IsSerializableClass(Type type)
		{
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			// Arrays and lists whose elements are themselves arrays or lists pass these checks,
			// unlike Unity, which does not serialize nested collections.
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			if (type.Assembly == engineAssembly && type.IsValueType)
			{
				return true;
			}
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition)
			{
				return false;
			}
			return IsSerializableClass(type);
		}

		private static object CloneValue(object value, Dictionary<Object, Object> map, bool engineType, int depth)
		{
			if (value == null)
			{
				return null;
			}
			Object unityObject = value as Object;
			if (!ReferenceEquals(unityObject, null))
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || depth > 8)
			{
				return value;
			}
			if (!engineType && !IsSerializableType(type))
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CloneValue(array.GetValue(i), map, engineType, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CloneValue(item, map, engineType, depth + 1));
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				// A dictionary field is copied one level deep here, unlike Unity, which does not
				// serialize dictionaries.
				return Activator.CreateInstance(type, value);
			}
			if (type.IsValueType || engineType || !IsSerializableClass(type))
			{
				return value;
			}
			object instance = RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					if (!field.IsLiteral && !field.IsStatic)
					{
						field.SetValue(instance, IsSerialized(field) ? CloneValue(field.GetValue(value), map, false, depth + 1) : field.GetValue(value));
					}
				}
			}
			return instance;
		}

		/// <summary>
		/// The serialized-references rule: each serialized Component- or GameObject-typed field still null gets a blank
		/// child object (named after the field) holding that component; the rule applies again to the components it
		/// made, down to BlankDepth levels, never adding a type already on that path (the blank objects made above, with
		/// the components that RequireComponent gave them). Null serialized strings, arrays,
		/// lists and serializable objects get empty values, as deserialization leaves them.
		/// </summary>
		internal static void FillSerializedFields(GameObject go)
		{
			FillSerializedFields(new List<Component>(go.components));
		}

		internal static void FillSerializedFields(List<Component> components)
		{
			foreach (Component component in components)
			{
				if (!component.destroyed && component.GetType().Assembly != engineAssembly)
				{
					Fill(component, new List<Type> { component.GetType() }, 1);
				}
			}
		}

		/// <summary>Fills the component's null references; path holds the types on the blank objects made above it.</summary>
		private static void Fill(Component component, List<Type> path, int depth)
		{
			HashSet<string> empty;
			leftEmpty.TryGetValue(component, out empty);
			for (Type t = component.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					object value = IsSerialized(field) && !field.FieldType.ContainsGenericParameters ? field.GetValue(component) : null;
					if (value != null && IsSerializableClass(field.FieldType) && !typeof(Object).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(string))
					{
						// A serializable object the code made already: its own null values are left empty, as Unity's.
						FillInner(component, value);
					}
					if (!IsSerialized(field) || field.FieldType.ContainsGenericParameters || value != null || empty != null && empty.Contains(field.Name) || path.Exists(on => field.FieldType.IsAssignableFrom(on)))
					{
						continue;
					}
					object filled = BlankValue(component, field);
					if (filled != null)
					{
						field.SetValue(component, filled);
					}
					Component made = filled as Component;
					if (made != null && !(made is Transform) && depth < BlankDepth && made.GetType().Assembly != engineAssembly)
					{
						List<Type> further = new List<Type>(path);
						foreach (Component on in made.gameObject.GetComponents<Component>())
						{
							if (!(on is Transform))
							{
								further.Add(on.GetType());
							}
						}
						// The components that RequireComponent gave the blank object are filled as well.
						foreach (Component on in made.gameObject.GetComponents<Component>())
						{
							if (on.GetType().Assembly != engineAssembly)
							{
								Fill(on, further, depth + 1);
							}
						}
					}
				}
			}
		}

		/// <summary>An asset's null serialized strings, arrays, lists and serializable objects get empty values, as Unity's.</summary>
		internal static void FillEmptyValues(Object asset)
		{
			for (Type t = asset.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Declared))
				{
					if (IsSerialized(field) && !field.FieldType.ContainsGenericParameters && field.GetValue(asset) == null && !typeof(Object).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(asset, BlankValue(null, field));
					}
				}
			}
		}

		/// <summary>A serializable object's own null serialized lists, arrays, strings and objects are left empty too, as Unity's.</summary>
		private static void FillInner(Component owner, object instance)
		{
			Type type = instance.GetType();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo inner in t.GetFields(Declared))
				{
					if (IsSerialized(inner) && inner.GetValue(instance) == null && inner.FieldType != type && !typeof(Object).IsAssignableFrom(inner.FieldType))
					{
						inner.SetValue(instance, BlankValue(owner, inner));
					}
				}
			}
		}

		private static object BlankValue(Component owner, FieldInfo field)
		{
			Type type = field.FieldType;
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				if (type.IsAbstract || type.IsInterface)
				{
					return null;
				}
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(owner.transform, false);
				child.layer = owner.gameObject.layer;
				if (type == typeof(GameObject))
				{
					return child;
				}
				if (type == typeof(Transform))
				{
					return child.transform;
				}
				return child.AddComponent(type);
			}
			if (type == typeof(string))
			{
				return "";
			}
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			if (type.IsClass && !type.IsAbstract && IsSerializableClass(type) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				try
				{
					object instance = Activator.CreateInstance(type);
					FillInner(owner, instance);
					return instance;
				}
				catch (Exception)
				{
					return null;
				}
			}
			return null;
		}
	}
}
