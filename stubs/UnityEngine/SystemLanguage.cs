// Stand-in for the Unity engine: the languages the game tells apart.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
		French,
		Italian,
		German,
		Spanish,
		Portuguese,
		Catalan,
		Basque
	}
}
