// Stand-in for the tk2d plug-in: a text mesh; Commit shows the text set (readable as CommittedText).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;

	/// <summary>The text shown since the last Commit (for the host).</summary>
	public string CommittedText { get; private set; }

	public void Commit()
	{
		CommittedText = text;
	}
}
