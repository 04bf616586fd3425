// The level's screens under the GUI root: the inventory bar, the pause screen and the dialog screen,
// with the children, colliders (named as the item ids) and text meshes their scripts look up.
using UnityEngine;
using GUIType = GUIManager.GUIType;

public static partial class Scenes
{
	/// <summary>Three slot colliders Cont_Slots/Cont_Slot{n}, each with the text meshes Txt_Icon{n} and Txt_Count{n}.</summary>
	public static GameObject BuildInventoryGUI(Transform parent)
	{
		GameObject inventory = Screen<InventoryGUI>(parent.gameObject, GUIType.InventoryGUI);
		for (int i = 1; i <= 3; i++)
		{
			GameObject slot = Box(inventory, "Cont_Slots/Cont_Slot" + i);
			Text(slot, "Txt_Icon" + i);
			Text(slot, "Txt_Count" + i);
		}
		return inventory;
	}

	/// <summary>Colliders Bt_Resume, Bt_Toys, Bt_MainMenu; their labels are menu text ids (filled by the GUIManager).</summary>
	public static GameObject BuildPauseGUI(Transform parent)
	{
		GameObject pause = Screen<PauseGUI>(parent.gameObject, GUIType.PauseGUI);
		Text(Box(pause, "Bt_Resume"), "Txt_Back");
		Text(Box(pause, "Bt_Toys"), "Txt_Toys");
		Text(Box(pause, "Bt_MainMenu"), "Txt_Menu");
		return pause;
	}

	/// <summary>The dialog box and the phone, each a collider (a click shows the next quote) with Txt_Face and Txt_Quote.</summary>
	public static GameObject BuildDialogGUI(Transform parent)
	{
		GameObject dialog = Screen<DialogGUI>(parent.gameObject, GUIType.DialogGUI);
		foreach (string part in new string[] { "Cont_Dialog", "Cont_Phone" })
		{
			GameObject go = Box(dialog, part);
			Text(go, "Txt_Face");
			Text(go, "Txt_Quote");
		}
		return dialog;
	}
}
