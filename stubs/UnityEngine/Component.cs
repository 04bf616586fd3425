// Stand-in for the Unity engine: a part of a GameObject. `new Component()` (no GameObject) serves as a bare sender.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();

		/// <summary>The name of its GameObject.</summary>
		public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }

		public T GetComponent<T>() where T : Component => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponentInChildren<T>() where T : Component => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => m_GameObject.GetComponentsInChildren<T>();

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Calls the method on every component of its GameObject (on itself only when it has none).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> Host.Send(m_GameObject is null ? new List<Component> { this } : m_GameObject.m_Components, methodName, value, options);
	}
}
