// Stand-in for the Unity engine: base of every engine object; destroyed objects compare equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;

		public virtual string name { get; set; }

		public override string ToString() => name + " (" + GetType().Name + ")";

		static bool Dead(Object o) => o is null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == (object)b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object exists) => !Dead(exists);

		static List<Component> Found(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Host.s_Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (type.IsInstanceOfType(c))
							found.Add(c);
			return found;
		}

		/// <summary>First component of that type on an active object, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			List<Component> found = Found(type);
			return found.Count > 0 ? found[0] : null;
		}

		/// <summary>Components of that type on active objects, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = Found(type);
			Array array = Array.CreateInstance(type, found.Count);
			((ICollection)found).CopyTo(array, 0);
			return (Object[])array;
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj) => Host.s_Destroy.Add(obj);

		public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).m_Kept = true;

		/// <summary>Copies the object tree of a GameObject or Component; the copy is a root of the scene.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			Copy(source, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(c, Remap(f.GetValue(pair.Key), map));
			foreach (Component c in made)
				Host.Created(c);
			return map[original];
		}

		static void Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject(source.name);
			go.m_Active = source.m_Active;
			Transform t = go.transform;
			map[source] = go;
			map[source.transform] = t;
			t.localPosition = parent is null ? source.transform.position : source.transform.localPosition;
			t.localScale = source.transform.localScale;
			t.m_Parent = parent;
			parent?.m_Children.Add(t);
			foreach (Component c in source.m_Components)
				if (!(c is Transform))
				{
					Component copy = go.Add(c.GetType());
					map[c] = copy;
					made.Add(copy);
				}
			foreach (Transform child in source.transform.m_Children)
				Copy(child.gameObject, t, map, made);
		}

		// References into the copied tree point at the copies; lists and arrays are new, with their elements remapped.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a && a.Rank == 1)
			{
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			if (value is IList l && value.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in l)
					r.Add(Remap(e, map));
				return r;
			}
			return value;
		}
	}
}
