// Stand-in for the Unity engine: an object of the scene, holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Kept;

		public GameObject() : this("New Game Object") {}

		/// <summary>An active root object of the current scene.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Host.s_Objects.Add(this);
		}

		public Transform transform { get; }
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();

		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			m_Active = value;
			if (!wasActive && activeInHierarchy)
				Host.WakeTree(this);
		}

		/// <summary>An active object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.s_Objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			Component c = Add(typeof(T));
			Host.Created(c);
			return (T)c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_Components)
				if (c is T t)
					return t;
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		/// <summary>First in this object and its descendants, active ones only.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>In this object and its descendants, active ones only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
				Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			foreach (Component c in m_Components)
				if (c is T t)
					found.Add(t);
			foreach (Transform child in transform.m_Children)
				if (child.gameObject.m_Active)
					child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Calls the method of that name (with the value, or with no parameter) on every component; an inactive object gets nothing.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (activeInHierarchy)
				Host.Send(m_Components, methodName, value, options);
		}
	}
}
