/*
 * Delivers named notifications to the components that observe them. PostNotification calls, on
 * each observer of that name, the method of the same name (private, protected or inherited), with
 * the Notification as its argument when it takes one. Delivery is synchronous and ignores
 * `enabled`, but, as with SendMessage, an observer on an inactive object gets nothing. A component
 * observes a name once however often it registers. Observers destroyed by
 * scene loads are skipped and forgotten. A post reaches the observers registered when it started,
 * so handlers may add or remove observers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class NotificationCenter
{
	/// <summary>
	/// What a handler receives: who posted, the name, and the data (null when posted without).
	/// </summary>
	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;
	}

	private static NotificationCenter s_DefaultCenter = new NotificationCenter();

	private Dictionary<string, List<Component>> m_Observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get { return s_DefaultCenter; }
	}

	public void AddObserver(Component observer, string name)
	{
		List<Component> observers;
		if (!m_Observers.TryGetValue(name, out observers))
		{
			observers = new List<Component>();
			m_Observers.Add(name, observers);
		}

		if (!observers.Contains(observer))
			observers.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> observers;
		if (m_Observers.TryGetValue(name, out observers))
			observers.Remove(observer);
	}

	public void PostNotification(Component sender, string name)
	{
		PostNotification(sender, name, null);
	}

	public void PostNotification(Component sender, string name, Hashtable data)
	{
		List<Component> observers;
		if (!m_Observers.TryGetValue(name, out observers))
			return;

		observers.RemoveAll(observer => observer == null);

		Notification notif = new Notification();
		notif.sender = sender;
		notif.name = name;
		notif.data = data;

		foreach (Component observer in observers.ToArray())
		{
			// destroyed by an earlier handler of this post, or on an inactive object (which gets no message)
			if (observer == null || !observer.gameObject.activeInHierarchy)
				continue;

			MethodInfo handler = FindHandler(observer.GetType(), name);
			if (handler != null)
			{
				object[] args = handler.GetParameters().Length == 0 ? null : new object[] { notif };
				handler.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	/// <summary>
	/// The method called name taking nothing or one Notification, in the type or its bases.
	/// </summary>
	private static MethodInfo FindHandler(System.Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (method.Name != name)
					continue;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType == typeof(Notification)))
					return method;
			}
		}
		return null;
	}
}
