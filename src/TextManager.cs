/*
 * At Awake, loads all localized text from four XML assets into dictionaries: level dialogs, global
 * dialogs, item obtention descriptions and menu texts. Each entry carries all six languages. The
 * active language is chosen once from the system language and stored in a static field that
 * TranslatedText reads on every GetText, so one value switches all text. Level dialog lookups
 * depend on the current world and level from the GameManager, which is looked up again after each
 * level load.
 */
using UnityEngine;
using System.Collections.Generic;

// a class to manage all the text in the game
[AddComponentMenu("Scripts/Text/TextManager")]
public class TextManager : MonoBehaviour {

	/// <summary>
	/// The values double as indexes into TranslatedText's array, and Count sets that array's size,
	/// so any new language must come before Count.
	/// </summary>
	public enum Language
	{
		English = 0,
		French = 1,
		Italian = 2,
		German = 3,
		Spanish = 4,
		Portuguese = 5,
		Count = 6
	}

	public TextAsset m_DialogFile;
	public TextAsset m_GlobalDialogFile;
	public TextAsset m_ObjectsObtentionFile;
	public TextAsset m_MenusTextsFile;
	public GameManager m_GameManager;

	// Languages

	public static Language s_ActiveLanguage = Language.French;

	// Dialogs

	private Dictionary<string, Dialog> m_Dialogs = new Dictionary<string, Dialog>();
	/// <summary>
	/// Used only for negative ids, keyed by the id's decimal text such as "-3". Level dialogs use
	/// "world_id" keys instead.
	/// </summary>
	private Dictionary<string, Dialog> m_GlobalDialogs = new Dictionary<string, Dialog>();

	// Objects obtention

	private Dictionary<string, TranslatedText> m_ObjectsObtention = new Dictionary<string, TranslatedText>();

	// Menus

	private Dictionary<string, TranslatedText> m_MenusTexts = new Dictionary<string, TranslatedText>();

	// Independant functions /////////////////////////////////////////////////////////
	#region Independant Functions

	void Awake () {

		CheckActiveLanguage();
		LoadDialogs(m_DialogFile, m_Dialogs);
		LoadDialogs(m_GlobalDialogFile, m_GlobalDialogs);
		LoadObjectsObtention();
		LoadMenusTexts();
		// An inspector assignment is kept here; otherwise the first GameManager found in the scene
		// is used.
		if(m_GameManager == null)
			m_GameManager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
	}

	void Update () {
	
	}

	void OnLevelWasLoaded(int level){

		// Replaces the reference on every level load, including one that was set in the inspector.
		m_GameManager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
	}

	// Dialogs

	public Dialog GetDialog(int id)
	{
		if (id >= 0)
		{
			// Each world spans five level slots. For example, world 2, level 3 gives (2-1)*5+3 =
			// 8, so dialog 4 is stored under "8_4".
			int levelIndex = (m_GameManager.GetCurrentWorld() - 1) * 5 + m_GameManager.GetCurrentLevel();
			string fusionID = levelIndex.ToString() + "_" + id.ToString();
			// The dictionary indexer throws KeyNotFoundException for an unknown key, so every
			// dialog id requested for a level must exist in the dialog file.
			Dialog dialog = m_Dialogs[fusionID];
			if (dialog != null)
				dialog.ResetQuoteIndex();
			return dialog;
		}
		else
		{
			// Id 0 takes the level branch above, so global ids are always negative.
			Dialog dialog = m_GlobalDialogs[id.ToString()];
			if (dialog != null)
				dialog.ResetQuoteIndex();
			return dialog;
		}
	}

	// Objects obtention

	public string GetObjectObtentionDesc(string id)
	{
		if (m_ObjectsObtention.ContainsKey(id))
			return m_ObjectsObtention[id].GetText();
		return "No desc available";
	}

	// Menus
	
	public string GetMenusText(string id)
	{
		if (m_MenusTexts.ContainsKey(id))
			return m_MenusTexts[id].GetText();
		return "No Text";
	}
	#endregion

	// Dependant functions /////////////////////////////////////////////////////////
	#region Dependant functions

	// Languages

	private void CheckActiveLanguage()
	{
		// Catalan and Basque fall back to Spanish, and any language not listed falls back to
		// English.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.French:
			s_ActiveLanguage = Language.French;
			break;
		case SystemLanguage.Italian:
			s_ActiveLanguage = Language.Italian;
			break;
		case SystemLanguage.German:
			s_ActiveLanguage = Language.German;
			break;
		case SystemLanguage.Spanish:
			s_ActiveLanguage = Language.Spanish;
			break;
		case SystemLanguage.Portuguese:
			s_ActiveLanguage = Language.Portuguese;
			break;
		case SystemLanguage.Catalan:
			s_ActiveLanguage = Language.Spanish;
			break;
		case SystemLanguage.Basque:
			s_ActiveLanguage = Language.Spanish;
			break;
		default:
			s_ActiveLanguage = Language.English;
			break;
		}
	}

	// Dialogs

	private void LoadDialogs(TextAsset dialogFile, Dictionary<string, Dialog> dialogDictionary)
	{
		if (dialogFile == null)
			return;

		// These locals survive across Line and Dialog blocks, so a language tag missing from one
		// line keeps the previous line's text.
		string id = string.Empty;
		string phone = "0";
		string face = string.Empty;
		string englishQuote = string.Empty;
		string frenchQuote = string.Empty;
		string germanQuote = string.Empty;
		string italianQuote = string.Empty;
		string spanishQuote = string.Empty;
		string portugueseQuote = string.Empty;

		Dialog curDialog = null;


		TinyXmlReader xmlr = new TinyXmlReader(dialogFile.text);
		while(xmlr.Read())
		{
			if (xmlr.tagName == "Dialog" && xmlr.isOpeningTag)
			{
				// Read("Dialog") returns false at </Dialog>, which ends this block. The inner
				// Read("Line") does the same at </Line>.
				while (xmlr.Read("Dialog"))
				{
					if (xmlr.tagName == "ID" && xmlr.isOpeningTag)
						id = xmlr.content;
					else if (xmlr.tagName == "Phone" && xmlr.isOpeningTag)
					{
						phone = xmlr.content;
						// Lines are added to the object created here, so Phone must come before
						// the Line tags of each block.
						curDialog = new Dialog(phone == "1");
					}
					else if (xmlr.tagName == "Line" && xmlr.isOpeningTag)
					{
						while (xmlr.Read("Line"))
						{
							if (xmlr.tagName == "Face" && xmlr.isOpeningTag)
								face = xmlr.content;
							if (xmlr.tagName == "French" && xmlr.isOpeningTag)
								frenchQuote = xmlr.content;
							if (xmlr.tagName == "English" && xmlr.isOpeningTag)
								englishQuote = xmlr.content;
							if (xmlr.tagName == "Italian" && xmlr.isOpeningTag)
								italianQuote = xmlr.content;
							if (xmlr.tagName == "Spanish" && xmlr.isOpeningTag)
								spanishQuote = xmlr.content;
							if (xmlr.tagName == "German" && xmlr.isOpeningTag)
								germanQuote = xmlr.content;
							if (xmlr.tagName == "Portuguese" && xmlr.isOpeningTag)
								portugueseQuote = xmlr.content;
						}
						TranslatedText tt = new TranslatedText(englishQuote, frenchQuote, italianQuote, germanQuote, spanishQuote, portugueseQuote);
						curDialog.AddQuote(face, tt);
					}
				}
				// Add throws on a duplicate id, so ids must be unique within one file. An ID tag
				// absent from a block reuses the previous block's id.
				dialogDictionary.Add(id, curDialog);
			}
		}
	}

	// Objects obtention

	private void LoadObjectsObtention()
	{
		if (m_ObjectsObtentionFile == null)
			return;

		// Follows the same pattern as LoadDialogs: a tag absent from one Desc block keeps the
		// previous block's value.
		string descID = string.Empty;
		string englishDesc = string.Empty;
		string frenchDesc = string.Empty;
		string germanDesc = string.Empty;
		string italianDesc = string.Empty;
		string spanishDesc = string.Empty;
		string portugueseDesc = string.Empty;

		TinyXmlReader xmlr = new TinyXmlReader(m_ObjectsObtentionFile.text);
		while(xmlr.Read())
		{
			if (xmlr.tagName == "Desc" && xmlr.isOpeningTag)
			{
				while (xmlr.Read("Desc"))
				{
					if (xmlr.tagName == "ID" && xmlr.isOpeningTag)
						descID = xmlr.content;
					if (xmlr.tagName == "French" && xmlr.isOpeningTag)
						frenchDesc = xmlr.content;
					if (xmlr.tagName == "English" && xmlr.isOpeningTag)
						englishDesc = xmlr.content;
					if (xmlr.tagName == "Italian" && xmlr.isOpeningTag)
						italianDesc = xmlr.content;
					if (xmlr.tagName == "Spanish" && xmlr.isOpeningTag)
						spanishDesc = xmlr.content;
					if (xmlr.tagName == "German" && xmlr.isOpeningTag)
						germanDesc = xmlr.content;
					if (xmlr.tagName == "Portuguese" && xmlr.isOpeningTag)
						portugueseDesc = xmlr.content;
				}
				TranslatedText tt = new TranslatedText(englishDesc, frenchDesc, italianDesc, germanDesc, spanishDesc, portugueseDesc);
				// A duplicate id throws from Add and stops the rest of the file from loading.
				m_ObjectsObtention.Add(descID, tt);
			}
		}
	}

	// Menus

	private void LoadMenusTexts()
	{
		if (m_MenusTextsFile == null)
			return;

		string textID = string.Empty;
		string englishText = string.Empty;
		string frenchText = string.Empty;
		string germanText = string.Empty;
		string italianText = string.Empty;
		string spanishText = string.Empty;
		string portugueseText = string.Empty;
		
		TinyXmlReader xmlr = new TinyXmlReader(m_MenusTextsFile.text);
		while(xmlr.Read())
		{
			if (xmlr.tagName == "Text" && xmlr.isOpeningTag)
			{
				while (xmlr.Read("Text"))
				{
					if (xmlr.tagName == "ID" && xmlr.isOpeningTag)
						textID = xmlr.content;
					if (xmlr.tagName == "French" && xmlr.isOpeningTag)
						frenchText = xmlr.content;
					if (xmlr.tagName == "English" && xmlr.isOpeningTag)
						englishText = xmlr.content;
					if (xmlr.tagName == "Italian" && xmlr.isOpeningTag)
						italianText = xmlr.content;
					if (xmlr.tagName == "Spanish" && xmlr.isOpeningTag)
						spanishText = xmlr.content;
					if (xmlr.tagName == "German" && xmlr.isOpeningTag)
						germanText = xmlr.content;
					if (xmlr.tagName == "Portuguese" && xmlr.isOpeningTag)
						portugueseText = xmlr.content;
				}
				TranslatedText tt = new TranslatedText(englishText, frenchText, italianText, germanText, spanishText, portugueseText);
				// A duplicate id throws here just as it does for descriptions.
				m_MenusTexts.Add(textID, tt);
			}
		}
	}
	#endregion
}
