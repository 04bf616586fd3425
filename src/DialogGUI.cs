///-----------------------------------------------------------------------------
// Class:	DialogGUI
// Description:	Shows a dialog quote by quote, then posts "OnDialogFinished"
///-----------------------------------------------------------------------------

using UnityEngine;

[AddComponentMenu("Scripts/GUI/DialogGUI")]
public class DialogGUI : GUIScreen
{
	public void ActivateDialog(int dialogID)
	{
		throw new System.NotImplementedException();
	}
}
