/*
 * Stores one string per language in an array indexed by the Language enum. It returns the entry
 * for TextManager.s_ActiveLanguage at read time, so a language change also applies to texts
 * already loaded. A null entry returns a fixed placeholder.
 */
using UnityEngine;

public class TranslatedText
{
	public TranslatedText(string english, string french, string italian, string german, string spanish, string portuguese)
	{
		m_Texts[(int)TextManager.Language.English] = english;
		m_Texts[(int)TextManager.Language.French] = french;
		m_Texts[(int)TextManager.Language.Italian] = italian;
		m_Texts[(int)TextManager.Language.German] = german;
		m_Texts[(int)TextManager.Language.Spanish] = spanish;
		m_Texts[(int)TextManager.Language.Portuguese] = portuguese;
	}

	public string GetText()
	{
		if (m_Texts[(int)TextManager.s_ActiveLanguage] != null)
			return m_Texts[(int)TextManager.s_ActiveLanguage];
		return "Language not supported";
	}

	private string[] m_Texts = new string[(int)TextManager.Language.Count];
}
