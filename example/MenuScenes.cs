// The GUI root of the first scene: GUIManager and TextManager, the GUI camera and every screen with
// the children, colliders (named as the item ids), buttons and animation clips its script looks up (the
// intro pages come with the menus scene).
using System.Text.RegularExpressions;
using UnityEngine;
using GUIType = GUIManager.GUIType;

public static partial class Scenes
{
	static int s_Colliders;

	static void GUI()
	{
		s_Colliders = 0;
		GameObject gui = new GameObject("GUI");
		TextManager texts = gui.AddComponent<TextManager>();
		texts.m_DialogFile = Data("Dialogs.xml");
		texts.m_GlobalDialogFile = Data("GlobalDialogs.xml");
		texts.m_ObjectsObtentionFile = Data("ObjectsObtention.xml");
		texts.m_MenusTextsFile = Data("MenusTexts.xml");
		gui.AddComponent<GUIManager>().m_TextManager = texts;
		// the camera's place is the screen's bottom-left corner: world units are screen pixels here
		Get(gui, "GUICamera").AddComponent<Camera>();
		Get(gui, "GUICamera/MiddleCenter").transform.localPosition = new Vector3(512, 384, 0);

		Sprite(Screen<SplashScreenGUI>(gui, GUIType.SplashScreenGUI), "Logo");
		MainMenu(Screen<MainMenuGUI>(gui, GUIType.MainMenuGUI));
		LevelSelection(Screen<LevelSelectionv2GUI>(gui, GUIType.LevelSelectionGUI));
		Sprite(Screen<FadeGUI>(gui, GUIType.FadeGUI), "Black");

		GameObject popUp = Screen<PopUpGUI>(gui, GUIType.PopUpGUI);
		Text(popUp, "Txt_Body");
		Text(Box(popUp, "Bt_Choice1"), "Txt");
		Text(Box(popUp, "Bt_Choice2"), "Txt");

		GameObject options = Screen<OptionsGUI>(gui, GUIType.OptionsGUI);
		Text(options, "Txt_Options");
		Text(Box(options, "Bt_Music"), "Txt");
		Text(Box(options, "Bt_FX"), "Txt");
		Text(Box(options, "Bt_Back"), "Txt_Back");

		Box(Screen<IngameGUI>(gui, GUIType.IngameGUI), "Cont_Boutons/Bt_Pause");
		BuildInventoryGUI(gui.transform);
		BuildPauseGUI(gui.transform);
		BuildDialogGUI(gui.transform);

		GameObject gameOver = Screen<GameOverGUI>(gui, GUIType.GameOverGUI);
		Clip(gameOver, "GameOver", 1.5f, gameOver.GetComponent<GUIScreen>(), (0.5f, "Punch"), (1.5f, "OnEndShake"));
		gameOver.GetComponent<Animation>().playAutomatically = true;
		Text(gameOver, "Txt_GameOver");
		SpecialButton(gameOver, "Cont_GO", "Txt_Retry");
		SpecialButton(gameOver, "Cont_BackPc", "Txt_Menu");

		ObjectObtention(Screen<ObjectObtentionGUI>(gui, GUIType.ObjectObtentionGUI), texts.m_ObjectsObtentionFile.text);
		Toys(Screen<ToysGUI>(gui, GUIType.ToyGUI));
	}

	/// <summary>A screen: a child of the GUI root at the screen's centre, named after its type.</summary>
	static GameObject Screen<T>(GameObject gui, GUIType type) where T : GUIScreen
	{
		GameObject go = Get(gui, type.ToString());
		go.transform.localPosition = new Vector3(512, 384, 0);
		go.AddComponent<T>().m_Type = type;
		return go;
	}

	/// <summary>A collider named as its item id, each at its own place on the screen (rows of 80 x 40 boxes from the top left).</summary>
	static GameObject Box(GameObject parent, string path)
	{
		GameObject go = Get(parent, path);
		int index = s_Colliders++;
		go.transform.position = new Vector3(62 + index % 10 * 100, 728 - index / 10 * 60, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(80, 40, 10);
		return go;
	}

	static GameObject Button(GameObject parent, string path)
	{
		GameObject go = Box(parent, path);
		go.AddComponent<GUIButton>();
		Clip(go, "OnMouseOver", 0.1f);
		Clip(go, "OnMouseDown", 0.1f);
		return go;
	}

	static GameObject SpecialButton(GameObject parent, string path, string text)
	{
		GameObject go = Box(parent, path);
		go.AddComponent<GUISpecialButton>();
		Sprite(go, "Bt_On");
		Sprite(go, "Bt_Off");
		Sprite(go, "Sprite");
		Text(go, text);
		return go;
	}

	static void MainMenu(GameObject menu)
	{
		GUIScreen screen = menu.GetComponent<GUIScreen>();
		Clip(menu, "Title_part1", 2.5f, screen, (0.5f, "Play22Sound"), (1f, "PlayLetterSound"), (1.5f, "PlayGarySound"), (2.5f, "PressStart"));
		Clip(menu, "Title_part2", 1f, screen);
		// what the title clips animate: the menu is out of reach from the title's start until part 2 brings it in
		menu.AddComponent<TitleMenu>();
		menu.animation.GetClip("Title_part1").AddEvent(0, "ShowMenu", "off");
		menu.animation.GetClip("Title_part2").AddEvent(0, "ShowMenu", "on");
		Sprite(menu, "Cont_Title");
		Text(Box(menu, "Cont_txt/Cont_PressStart"), "Txt_TouchScreen");

		GameObject main = Get(menu, "Cont_Menu_Principal");
		GameObject loadGame = Box(main, "Cont_Continuer");
		Text(loadGame, "Txt_LoadGame_On");
		Text(loadGame, "Txt_LoadGame_Off");
		Text(Box(main, "Cont_NouvellePartie"), "Txt_NewGame");
		Text(Box(main, "Cont_Options"), "Txt_Options");
		Text(Box(main, "Cont_Retour"), "Txt_Back");
		Clip(Sprite(main, "NavBar"), "Navbar1", 0.5f);
		Text(Button(main, "Bt_Quitter"), "Txt_Quit");
		Sprite(main, "Bt_Unlock");

		GameObject slots = Get(main, "Cont_Slots");
		Clip(slots, "Slot_In", 0.5f);
		Clip(slots, "Slot_Out", 0.5f);
		for (int i = 1; i <= 4; i++)
		{
			GameObject slot = Box(slots, "Slot_" + i);
			Text(slot, "Cont_txt/Level");
			Text(slot, "Cont_txt/Total");
			Sprite(slot, "LockBar");
		}
		Text(slots, "Cont_InfosNewGame/Txt_InfosNewGame");
		Text(slots, "Cont_InfosLoadGame/Txt_InfosLoadGame");
	}

	/// <summary>Shows or hides the main menu's entries, as the title clips would.</summary>
	class TitleMenu : MonoBehaviour
	{
		void ShowMenu(string shown)
		{
			transform.Find("Cont_Menu_Principal").gameObject.SetActive(shown == "on");
		}
	}

	/// <summary>The intro pages belong to the menus scene: IntroGUI attaches itself to the GUI's MiddleCenter, and
	/// GUIManager lets it go with the scene when a level loads (the next menus scene brings a new one).</summary>
	static void Intro()
	{
		int colliders = s_Colliders;
		GameObject intro = new GameObject("IntroGUI");
		intro.transform.position = new Vector3(512, 384, 0);
		intro.AddComponent<IntroGUI>().m_Type = GUIType.IntroGUI;
		for (int i = 0; i < 3; i++)
			Sprite(intro, "Cont_Images/Image_" + (i + 1)).transform.localPosition = new Vector3(i * 1376, 0, 0);
		Button(intro, "Cont_Bt/Bt_Left");
		Button(intro, "Cont_Bt/Bt_Right");
		s_Colliders = colliders;
	}

	static void LevelSelection(GameObject selection)
	{
		GUIScreen screen = selection.GetComponent<GUIScreen>();
		Clip(Sprite(selection, "Cont_BG/BG_Color"), "WorldColor", 1f);

		GameObject ui = Get(selection, "Cont_Interface");
		Clip(ui, "EndLevel", 2f, screen, (2f, "EndLevel"));
		tk2dAnimatedSprite gary = Sprite(ui, "Cont_EndLevel/Gary").AddComponent<tk2dAnimatedSprite>();
		gary.anim = new tk2dSpriteAnimation();
		gary.anim.clips = new tk2dSpriteAnimationClip[] { new tk2dSpriteAnimationClip() };
		gary.anim.clips[0].name = "Gary_EndLevel";
		SpecialButton(ui, "Cont_GO", "Txt_Play");
		SpecialButton(ui, "Cont_Back", "Txt_Back");
		SpecialButton(ui, "Cont_BackPc", "Txt_Menu");

		GameObject levels = Get(ui, "Cont_SelectLevel/Cont_Levels");
		Clip(levels, "ChangeWorld", 0.5f);
		for (int i = 1; i <= Profile.LEVELS_PER_WORLD; i++)
		{
			GameObject level = Box(levels, "Cont_Level" + i);
			Clip(level, "LevelUnlock", 1f, screen, (1f, "LevelUnlocked"));
			Sprite(level, "Base_On");
			Sprite(level, "Base_Off");
		}
		Sprite(levels, "Cont_Gary");
		Sprite(levels, "Cont_Bars/Sprite3");
		Sprite(levels, "Cont_Bars/Sprite4");

		GameObject infos = Get(ui, "Cont_SelectLevel/Cont_Infos");
		Sprite(infos, "Cont_Toy/Toy_On");
		Sprite(infos, "Cont_Toy/Toy_Off");
		Sprite(infos, "Cont_Secret/Secret_On");
		Sprite(infos, "Cont_Secret/Secret_Off");
		Get(infos, "Cont_Txt");

		GameObject world = Get(ui, "Cont_SelectLevel/Cont_World");
		Button(world, "Cont_Arrows/ArrowL");
		Button(world, "Cont_Arrows/ArrowR");
		Text(world, "Cont_Txt/Txt_World");
		Text(world, "Cont_Txt/Txt_World_Shadow");
		Text(world, "Cont_Txt/Total");
	}

	/// <summary>The obtention screen holds one picture per object of the descriptions file, named as the object.</summary>
	static void ObjectObtention(GameObject obtention, string descs)
	{
		Clip(obtention, "Obtention", 3f, obtention.GetComponent<GUIScreen>(), (3f, "OnObtentionEnd"));
		obtention.GetComponent<Animation>().playAutomatically = true;
		Box(obtention, "Cont_Obtention_Obj");
		Text(obtention, "Txt_Desc");
		foreach (Match id in Regex.Matches(descs, @"<ID>\s*(.*?)\s*</ID>"))
			Sprite(obtention, "Cont_object/" + id.Groups[1].Value);
	}

	static void Toys(GameObject toys)
	{
		for (int i = 0; i < Profile.TOY_COUNT; i++)
		{
			GameObject toy = Get(toys, "Cont_Toys/Cont_" + (i + 1).ToString("00"));
			toy.transform.localPosition = new Vector3(i * 480, 0, 0);
			Sprite(toy, "unlocked");
			Sprite(toy, "locked");
		}
		Text(toys, "Cont_Name/Txt_Name");
		Text(toys, "Cont_Titre/Txt_Toys");
		Text(toys, "Cont_Titre/Total");
		Text(toys, "Cont_Infos/Txt_Infos");
		Button(toys, "Cont_Back");
		Button(toys, "Cont_ArrowL");
		Button(toys, "Cont_ArrowR");
	}
}
