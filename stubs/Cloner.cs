// Stand-in for the Unity engine's Instantiate: a deep copy of a hierarchy and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies a hierarchy in passes: create every object and component, copy their fields with
	/// references into the hierarchy redirected to the copies, then place, register and wake the
	/// copies. Unity copies only serialized fields and leaves the rest at their initial values;
	/// here every field, private ones included, is copied. Values other than arrays, List,
	/// ArrayList and the program's own [Serializable] types are shared with the original.
	/// </summary>
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Copies the hierarchy under what it is given, points references inside it at the copies,
		/// puts the copy in the level and returns the copy of the original.
		/// </summary>
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if(original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject root = original is Component ? ((Component)original).gameObject : original as GameObject;
			if(root == null)
			{
				Object asset = original.CopyAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> copies = new List<GameObject>();
			CopyObjects(root, map, copies);
			foreach(GameObject go in copies)
			{
				foreach(Component c in go.components)
				{
					CopyFields(map[c], c, map);
				}
			}
			GameObject rootCopy = (GameObject)map[root];
			rootCopy.name = root.name + "(Clone)";
			Transform t = rootCopy.transform;
			t.parentTransform = null;
			t.localPosition = root.transform.position;
			t.localRotation = root.transform.rotation;
			if(position.HasValue)
			{
				t.localPosition = position.Value;
				t.localRotation = rotation.Value;
			}
			foreach(GameObject go in copies)
			{
				foreach(Component c in go.components)
				{
					((Component)map[c]).Copied(c);
				}
			}
			foreach(GameObject go in copies)
			{
				GameObject copy = (GameObject)map[go];
				copy.inLevel = true;
				Engine.Register(copy);
			}
			foreach(GameObject go in copies)
			{
				Engine.Wake((GameObject)map[go]);
			}
			return (Object)map[original];
		}

		static void CopyObjects(GameObject go, Dictionary<object, object> map, List<GameObject> copies)
		{
			GameObject copy = new GameObject(go.name, false);
			copy.tag = go.tag;
			copy.layer = go.layer;
			copy.active = go.activeSelf;
			map[go] = copy;
			map[go.transform] = copy.transform;
			copies.Add(go);
			foreach(Component c in go.components)
			{
				if(c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in go.transform)
			{
				CopyObjects(child.gameObject, map, copies);
			}
		}

		static void CopyFields(object target, object source, Dictionary<object, object> map)
		{
			for(Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach(FieldInfo f in type.GetFields(Fields))
				{
					if(f.Name.Contains("<gameObject>") || f.Name == "awoken" || f.Name == "started")
					{
						continue;
					}
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if(value == null || value is string || value.GetType().IsValueType || value is Delegate)
			{
				return value;
			}
			object mapped;
			if(map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			if(value is Object)
			{
				return value;
			}
			if(value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
				for(int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach(object item in (IList)value)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if(value is ArrayList)
			{
				ArrayList copy = new ArrayList();
				foreach(object item in (ArrayList)value)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if(type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(copy, value, map);
				return copy;
			}
			return value;
		}
	}
}
