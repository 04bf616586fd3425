/*
 * Scans tags forward only. Each Read finds the next '<', takes the tag name up to the first space
 * or '>', and for opening tags keeps the trimmed text up to the next '<' as content. Callers mark
 * the end of a block with Read(endingTag).
 */
using UnityEngine;

public class TinyXmlReader
{
	private string xmlString = string.Empty;

	public string tagName = string.Empty, content = string.Empty;
	public bool isOpeningTag = false;
	private int idx = 0;

	public TinyXmlReader(string newXmlString) {
		xmlString = newXmlString;
	}
	private int IndexOf(char c, int startIndex){
		for (int i=startIndex;i<xmlString.Length;i++)
			if (xmlString[i]==c)
				return i;
		return -1;
	}
	public bool Read() {
		if (idx > -1) {
			idx = this.xmlString.IndexOf("<", this.idx);
		}
		if (idx == -1)
			return false;
		idx++;
		int endBracket = IndexOf(('>'), this.idx);
		int attrEnd = IndexOf((' '), this.idx);
		// Attributes are skipped. For example, "<Line id=2>" stops at the space and gives "Line";
		// when the '>' comes first, the name ends there.
		if (attrEnd == -1 || endBracket < attrEnd)
			attrEnd = endBracket;
		if (endBracket == -1)
			return false;
		tagName = xmlString.Substring(this.idx, attrEnd - this.idx);
		idx = endBracket;
		if (tagName.StartsWith("/")) {
			isOpeningTag = false;
			tagName = tagName.Remove(0, 1);
		}
		else {
			isOpeningTag = true;
		}
		if (this.isOpeningTag) {
			int contentEnd = this.xmlString.IndexOf("<", idx);
			if (contentEnd == -1)
				return false;
			// For "<ID>7</ID>" this gives "7". For a tag that holds only child tags, the
			// whitespace trims down to nothing.
			content = this.xmlString.Substring(idx + 1, contentEnd - idx - 1);
			content = content.Trim();
		}
		return true;
	}
	public bool Read(string endingTag) {
		bool result = Read();
		// Returns false at the matching closing tag and also at the end of input.
		if (tagName == endingTag && !isOpeningTag)
			result = false;
		return result;
	}
}
