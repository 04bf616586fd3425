/*
 * Holds an ordered list of speaker faces and translated lines, with a cursor over them. Callers
 * read the current face and quote, call Increment, and stop once IsFinished is true. Reading past
 * the last quote throws, and a dialog with no quotes counts as finished at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialog {

	private class Quote
	{
		public Quote(string face, TranslatedText text)
		{
			m_Face = face;
			m_Text = text;
		}

		public string m_Face;
		public TranslatedText m_Text;
	}

	private int m_QuoteIndex = 0;
	private List<Quote> m_Quotes = new List<Quote>();
	private bool m_Phone = false;

	public Dialog(bool phone)
	{
		m_Phone = phone;
	}

	public void AddQuote(string face, TranslatedText text)
	{
		Quote quote = new Quote(face, text);
		m_Quotes.Add(quote);
	}

	public string GetCurrentFace()
	{
		return m_Quotes[m_QuoteIndex].m_Face;
	}

	public string GetCurrentQuote()
	{
		return m_Quotes[m_QuoteIndex].m_Text.GetText();
	}

	public void Increment()
	{
		m_QuoteIndex++;
	}

	public bool IsFinished()
	{
		return m_QuoteIndex == m_Quotes.Count;
	}

	public void ResetQuoteIndex()
	{
		m_QuoteIndex = 0;
	}

	public bool IsPhoneRequired()
	{
		return m_Phone;
	}
}
