// Stand-in for Unity's Instantiate and Destroy: clones a hierarchy with its components'
// serialized fields, pointing references inside the clone at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Prefabs
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Host.Build(() =>
			{
				clone = Clone(source, map);
				clone.name = source.name + "(Clone)";
				clone.transform.position = position ?? source.transform.position;
				clone.transform.rotation = rotation ?? source.transform.rotation;
				foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
					CopyFields(pair.Key, pair.Value, map);
			});
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
				map[c] = go.AddRaw(c.GetType());
			foreach (var child in source.transform.children)
			{
				var t = Clone(child.gameObject, map).transform;
				t.SetParent(go.transform, false);
			}
			return go;
		}

		// The fields Unity serializes: public or [SerializeField], of a type it can store.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Storable(f.FieldType))
						yield return f;
		}

		// Unity never leaves a serialized string, array, list or plain class null.
		internal static void InitSerialized(object o, int depth = 0)
		{
			foreach (var f in SerializedFields(o.GetType()))
			{
				var t = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsAbstract || depth > 6) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
				if (!(v is string) && !(v is IList)) InitSerialized(v, depth + 1);
				f.SetValue(o, v);
			}
		}

		static bool Storable(Type t)
		{
			if (t.IsArray) return Storable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
					return copy;
				case IList list:
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list) newList.Add(CopyValue(item, map));
					return newList;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			var result = type.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, result, map);
			return result;
		}

		// Destroys at once: OnDisable and OnDestroy for what was woken, then the object is gone.
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				var tree = go.transform.Tree().ToList();
				foreach (var c in tree.SelectMany(t => t.gameObject.components).ToArray()) Retire(c);
				foreach (var t in tree)
				{
					t.gameObject.destroyed = true;
					Host.objects.Remove(t.gameObject);
				}
				go.transform.SetParent(null, false);
			}
			else if (obj is Component c)
			{
				Retire(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Retire(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken && c.IsEnabled && c.gameObject.activeInHierarchy) Messages.Send(c, "OnDisable");
			if (c.awoken) Messages.Send(c, "OnDestroy");
			Host.StopCoroutines(c);
			c.destroyed = true;
			Host.components.Remove(c);
		}
	}
}
