// Stand-in for the Unity engine: editor menu entry of a script, no effect at run time.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}
}
