/*
 * Lets the player pick a language from a column of flag buttons, then saves it to the profile and
 * loads MainMenu, or Loader when the profile's download check returns 0. With a ready keypad, a
 * MyButtonGroup built in InitMyGUI draws the flags; each button is registered with its index and
 * the SelectLanguage method name. Otherwise OnGUI draws plain GUI buttons and applies the choice
 * itself. Awake loads the textures and layout before InitMyGUI, because InitMyGUI places buttons
 * from them.
 */
using UnityEngine;
using System;

[Serializable]
public class LanguageSelect : MonoBehaviour
{
	protected Texture2D chooseHeader;
    /// <summary>
    /// Indexed by MLType ordinal. The fixed indexes in LoadMLRes must follow MLType's order,
    /// because the chosen index is cast back to MLType.
    /// </summary>
    protected Texture2D[] lanFlags = new Texture2D[(int)MLType.Count];
	public GUIStyle customStyle;
	public Vector2 headerPos;
	public Vector2 flagStartPos;
	public float flagInterval;
	public Texture2D buttonLine;
	protected MyButtonGroup selector;

	public virtual void  Awake()
	{
		LoadMLRes();
		InitMyGUI();
	}

	public virtual void  LoadMLRes()
	{
		chooseHeader = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/PleaseChooseLanguage");
		lanFlags[0] = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/ChooseLanguage_English");
		lanFlags[1] = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/ChooseLanguage_French");
		lanFlags[2] = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/ChooseLanguage_German");
		lanFlags[3] = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/ChooseLanguage_Korean");
		lanFlags[4] = (Texture2D)ResMgr.LoadInnerRes("Tex/Choose Language/ChooseLanguage_Japanese");
		// The header is centred by integer division; for example, a 960-wide screen and a 400-wide
		// header give x = 280.
		headerPos.x = (Screen.width - chooseHeader.width) / 2;
		headerPos.y = 70;
		flagStartPos.x = Screen.width / 2 - 80;
		flagStartPos.y = headerPos.y + 50;
		flagInterval = 60;
		if (Global.IsBigScreen())
		{
			flagStartPos.y = flagStartPos.y + 30;
			flagInterval += 5;
		}
	}

	public virtual void  InitMyGUI()
	{
		selector = new MyButtonGroup();
		MyGUI.Instance().ClearElements();
		selector.Init(gameObject);
		selector.selector = buttonLine;
		// The selection bar spans the full screen width.
		selector.selectorSize = new Vector2(Screen.width, buttonLine.height);
		Vector2 position = flagStartPos;
		for (int index = 0; index < (int)MLType.Count; index = index + 1)
		{
			selector.AddBtn(index, lanFlags[index], lanFlags[index], position, gameObject, "SelectLanguage");
			position.y = position.y + flagInterval;
		}
		selector.Start();
	}

	public virtual void  Update()
	{
		if (KeyPadManager.IsKeyPadReady())
			selector.UpdateInput();
	}

	public virtual void  OnGUI()
	{
		GUI.Label(new Rect(headerPos.x, headerPos.y, chooseHeader.width, chooseHeader.height), 
			chooseHeader, customStyle);
		if (KeyPadManager.IsKeyPadReady())
			selector.Draw();
		else
		{
			Vector2 position = flagStartPos;
			int selected = -1;
			for (int index = 0; index < (int)MLType.Count; index = index + 1)
			{
				// The selected == -1 check applies only the first flag pressed in a GUI pass.
				if (GUI.Button(new Rect(position.x, position.y, 
						lanFlags[index].width, lanFlags[index].height), lanFlags[index], 
						customStyle) && selected == -1)
				{
					selected = index;
					UISoundMgr.Instance().PlayButtonClicked();
					Profile.Instance().SetMLType((MLType)selected);
					Profile.Instance().Save();
				}
				position.y = position.y + flagInterval;
			}
			if (selected != -1)
			{
				// Disabling the component stops further OnGUI and Update calls while the next
				// level loads.
				enabled = false;
				if (Profile.Instance().IsDownloadOK() != 0)
					Application.LoadLevel("MainMenu");
				else
					Application.LoadLevel("Loader");
			}
		}
	}

	public virtual void  SelectLanguage(int id)
	{
		// Disabled first so no further input reaches this component before the level changes; the
		// saved language and level choice then match the mouse path in OnGUI.
		enabled = false;
		Profile.Instance().SetMLType((MLType)id);
		Profile.Instance().Save();
		if (Profile.Instance().IsDownloadOK() != 0)
			Application.LoadLevel("MainMenu");
		else
			Application.LoadLevel("Loader");
	}
}
