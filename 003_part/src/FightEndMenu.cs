/*
 * Shows the menu that appears after a fight, with a different button set for arcade, VS and
 * survival modes. StartShow records the winner, enables the component and builds a keypad
 * MyButtonGroup. OnGUI draws either the quit-confirm overlay or the end screen; without a keypad
 * the buttons are drawn in immediate mode by the Display methods. Every choice goes to
 * GameManager.HandleEndMenuButton. Quit sets isShowConfirm, which OnGUI and Update both read to
 * switch to the confirm view. Textures load once, on the first enable.
 */
using System;
using System.Collections;

[Serializable]
public class FightEndMenu : UnityEngine.MonoBehaviour
{
	protected	 UnityEngine.Texture2D retryTex;
	protected	 UnityEngine.Texture2D continueTex;
	protected	 UnityEngine.Texture2D quitTex;
	protected	 UnityEngine.Texture2D newFightTex;
	protected	 UnityEngine.Texture2D reselectTex;
	protected	 UnityEngine.Texture2D uploadtTex;
	
	protected	 UnityEngine.Texture2D retryTexActive;
	protected	 UnityEngine.Texture2D continueTexActive;
	protected	 UnityEngine.Texture2D quitTexActive;
	protected	 UnityEngine.Texture2D newFightTexActive;
	protected	 UnityEngine.Texture2D reselectTexActive;
	protected	 UnityEngine.Texture2D uploadtTexActive;

	public	 UnityEngine.GUIStyle customStyle;
	protected	 PlayerID lastRoundWinner;
	public	 UnityEngine.Texture2D tex;
	protected	 bool resIsLoaded;
	protected	 MyConfirmSelector confirmSelector;
	protected	 MyButtonGroup btnGroup;
	public	 UnityEngine.GUIStyle survivalRecordStyle;
	public	 UnityEngine.GUIStyle survivalScoreStyle;

	public FightEndMenu()
	{
		// PID_Count is not P1, so until StartShow records a winner the arcade menu offers Retry.
		lastRoundWinner = PlayerID.PID_Count;
	}

	protected	 bool isShowConfirm;
	public	 UnityEngine.Texture2D confirmQuestionTex;
	public	 UnityEngine.Texture2D confirmYesTex;
	public	 UnityEngine.Texture2D confirmNoTex;
	public	 UnityEngine.Texture2D confirmYesTexActive;
	public	 UnityEngine.Texture2D confirmNoTexActive;
	protected	 float confirmTitleY;
	protected	 float confirmYesY;

	public virtual void Awake()
	{
		tex = new UnityEngine.Texture2D(1, 1);
		tex.SetPixel(0,0, UnityEngine.Color.black);
		tex.Apply();

		// Starting disabled keeps OnGUI and Update off until StartShow. It also means OnEnable and
		// the texture load don't run yet.
		enabled = false;

		confirmTitleY = 200;
		confirmYesY = 280;

		if ( Global.IsBigScreen() )
		{
			// On big screens the confirm title moves to y 250 and its yes/no row to y 360.
			confirmTitleY += 50;
			confirmYesY += 80;
		}
	}

	public virtual void OnEnable()
	{
		// The flag keeps later enables from reloading the textures.
		if (!resIsLoaded)
		{
			LoadResFromPack();
			resIsLoaded = true;
		}
	}

	public virtual void InitMyGUI()
	{
		UnityEngine.Debug.Log("InitMyGUI endmenu!");
		// This removes every element other screens registered with MyGUI.
		MyGUI.Instance().ClearElements();

		btnGroup = new MyButtonGroup();
		btnGroup.Init(this.gameObject);

		UnityEngine.Vector2 btnPos;
		btnPos = default(UnityEngine.Vector2);
		int btnGap = 58;

		GameMode mode = Global.instance.GetCurMode();
		if (mode == GameMode.GM_Arcade)
		{
			btnPos = new UnityEngine.Vector2(0,370);
		
			if (lastRoundWinner == PlayerID.PID_P1)
			{
				// Arcade layout: the first button sits at y 370 and Quit at 428. When the arcade
				// run is finished and P1 won, Continue moves to 428 and no Quit is added.
				if( GameManager.Instance().IsArcadeFinish() ) btnPos.y += btnGap;
				// Callbacks are passed to the group as method-name strings. Renaming
				// HandleKeyPadButton, ShowQuit or StartShowConfirm means updating these strings
				// too.
				btnGroup.AddBtn((int)(EndMenuItemType.EM_Continue), continueTex, continueTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			}
			else
			{
				btnGroup.AddBtn((int)(EndMenuItemType.EM_Retry), retryTex, retryTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			}

			if( !(GameManager.Instance().IsArcadeFinish() && lastRoundWinner == PlayerID.PID_P1))
			{
				btnPos.y += btnGap;
				btnGroup.AddBtn((int)(EndMenuItemType.EM_Quit), quitTex, quitTexActive, btnPos, this.gameObject, "ShowQuit");
			}
		}
		else if (mode == GameMode.GM_VS)
		{
			// VS buttons sit at y 305, 363 and 421.
			btnPos = new UnityEngine.Vector2(0,305);
			btnGroup.AddBtn((int)(EndMenuItemType.EM_New), newFightTex, newFightTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			btnPos.y += btnGap;
			btnGroup.AddBtn((int)(EndMenuItemType.EM_Reselect), reselectTex, reselectTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			btnPos.y += btnGap;
			btnGroup.AddBtn((int)(EndMenuItemType.EM_Quit), quitTex, quitTexActive, btnPos, this.gameObject, "StartShowConfirm");
		}
		else if (mode == GameMode.GM_Survival)
		{
			// Survival buttons sit at y 240, 298, 356 and 414. EM_New here reuses the retry
			// textures.
			btnPos = new UnityEngine.Vector2(0,280-40);
			btnGroup.AddBtn((int)(EndMenuItemType.EM_Upload), uploadtTex, uploadtTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			btnPos.y += btnGap;
			btnGroup.AddBtn((int)(EndMenuItemType.EM_New), retryTex, retryTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			btnPos.y += btnGap;
			btnGroup.AddBtn((int)(EndMenuItemType.EM_Reselect), reselectTex, reselectTexActive, btnPos, this.gameObject, "HandleKeyPadButton");
			btnPos.y += btnGap;
			btnGroup.AddBtn((int)(EndMenuItemType.EM_Quit), quitTex, quitTexActive, btnPos, this.gameObject, "StartShowConfirm");
		}

		btnGroup.Start();

		// The keypad confirm selector is built at a fixed y of 280 and starts disabled.
		confirmSelector = new MyConfirmSelector(280);
		confirmSelector.enabled = false;
	}

	public virtual void HandleKeyPadButton(int id)
	{
		// The int id is cast back to the EndMenuItemType that AddBtn was given.
		GameManager.instance.HandleEndMenuButton( (EndMenuItemType) id);
	}

	public virtual IEnumerator ShowQuit()
	{
		// The flag is set one frame later, not in the frame the callback runs.
		yield return null;
		isShowConfirm = true;
	}

	public virtual void LoadResFromPack()
	{
		retryTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Retry");
		continueTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Continue");
		quitTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Quit");
		newFightTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_NewFight");
		reselectTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_ReselectCharacter");
		uploadtTex = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_UploadScore");

		retryTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Retry_Highlighted");
		continueTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Continue_Highlighted");
		quitTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_Quit_Highlighted");
		newFightTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_NewFight_Highlighted");
		reselectTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_ReselectCharacter_Highlighted");
		uploadtTexActive = ResMgr.LoadRes("ML/Fighting UI/Menu After Fight/AfterFightMenu_UploadScore_Highlighted");

		confirmQuestionTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Question");
		confirmYesTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes");
		confirmNoTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No");
		confirmYesTexActive = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes_Highlighted");
		confirmNoTexActive = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No_Highlighted");
	}

	public virtual void OnGUI ()
	{
		if( isShowConfirm )
		{
			ShowQuitConfirmE();
		}
		else
		{
			if (KeyPadManager.IsKeyPadReady()) btnGroup.Draw();
			ShowEndScreen();
		}
	}

	public virtual void StartShow(PlayerID winner)
	{
		// Setting enabled runs OnEnable, which loads the textures, before InitMyGUI hands them to
		// the button group. Keep this order.
		lastRoundWinner = winner;
		enabled = true;
		InitMyGUI();
		// Multi-touch stays off while the menu is shown; Hide turns it back on.
		UnityEngine.Input.multiTouchEnabled = false;
	}

	public virtual void Hide()
	{
		// btnGroup is null when Hide runs before the first StartShow.
		if (btnGroup!=null) btnGroup.Hide();
		enabled = false;
		UnityEngine.Input.multiTouchEnabled = true;
	}

	public virtual void ShowEndScreen()
	{
		// Called every GUI frame, so the component re-enables itself and keeps multi-touch off
		// while shown.
		enabled = true;
		UnityEngine.Input.multiTouchEnabled = false;
		
		UnityEngine.Rect survivalScoreRect = new UnityEngine.Rect(40,93,100,200);
		UnityEngine.Rect survivalRecordRect = new UnityEngine.Rect(160,90,200,200);

		GameMode mode = Global.instance.GetCurMode();
		if (mode == GameMode.GM_Arcade)
		{
			if (!KeyPadManager.IsKeyPadReady()) DisplayStoryRoundEndMenu();
		}
		else if (mode == GameMode.GM_VS)
		{
			if (!KeyPadManager.IsKeyPadReady()) DisplayVSRoundEndMenu();
		}
		else if (mode == GameMode.GM_Survival)
		{
			if (!KeyPadManager.IsKeyPadReady()) DisplaySurvivalEndMenu();

			if ( Global.IsBigScreen() ) 
			{
				// On big screens the survival labels drop 120 px, the score to y 213 and the
				// record to y 210.
				survivalScoreRect.y += 120;
				survivalRecordRect.y += 120;
			}

			UnityEngine.GUI.Label(survivalScoreRect, "WINS:\n" + GameManager.Instance().GetWinCount(), survivalScoreStyle );
			UnityEngine.GUI.Label(survivalRecordRect, "YOUR RECORD:\n" + Profile.Instance().GetLocalBestScore(), survivalRecordStyle );
		}
	}
	
	public virtual void DisplayStoryRoundEndMenu()
	{
		// These positions mirror the arcade layout in InitMyGUI, with 490 used on big screens.
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(0,370);
		if ( Global.IsBigScreen() )
			pos.y = 490;
		
		if (lastRoundWinner == PlayerID.PID_P1)
		{
			if( GameManager.Instance().IsArcadeFinish() ) pos.y += 58;

			Utility.SetButtonTex(customStyle, continueTex, continueTexActive);
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(
				pos.x, 
				pos.y, 
				continueTex.width, 
				continueTex.height), string.Empty, customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_Continue);
			}
			Utility.SetButtonTex(customStyle, null, null);
			
		}
		else
		{
			Utility.SetButtonTex(customStyle, retryTex, retryTexActive);
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(
				pos.x, 
				pos.y, 
				retryTex.width, 
				retryTex.height), string.Empty, customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_Retry);
			}
			Utility.SetButtonTex(customStyle, null, null);
		}
		
		// A finished arcade run won by P1 offers no Quit button.
		if( GameManager.Instance().IsArcadeFinish() && lastRoundWinner == PlayerID.PID_P1 ) return;
		
		pos.y += 58; 
		
		Utility.SetButtonTex(customStyle, quitTex, quitTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x, 
			pos.y, 
			quitTex.width, 
			quitTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			// Quit never ends the game directly. It switches OnGUI to the confirm view.
			isShowConfirm = true;
		}
		Utility.SetButtonTex(customStyle, null, null);
	}
	
	public virtual void DisplayVSRoundEndMenu()
	{
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(0,305);
		if ( Global.IsBigScreen() )
			pos.y = 425;
		
		Utility.SetButtonTex(customStyle, newFightTex, newFightTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x,
			pos.y, 
			newFightTex.width, 
			newFightTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_New);
		}
		Utility.SetButtonTex(customStyle, null, null);
		
		pos.y += 58;

		Utility.SetButtonTex(customStyle, reselectTex, reselectTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x,
			pos.y, 
			reselectTex.width, 
			reselectTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_Reselect);
		}
		Utility.SetButtonTex(customStyle, null, null);
		
		pos.y += 58;
		
		Utility.SetButtonTex(customStyle, quitTex, quitTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x, 
			pos.y, 
			quitTex.width, 
			quitTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			isShowConfirm = true;
		}
		Utility.SetButtonTex(customStyle, null, null);
	}

	public virtual void DisplaySurvivalEndMenu()
	{
		// On big screens the four survival buttons start at 360 instead of 240, 58 px apart.
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(0,240);
		if ( Global.IsBigScreen() )
			pos.y = 360;

		Utility.SetButtonTex(customStyle, uploadtTex, uploadtTexActive);
		if(UnityEngine.GUI.Button (new UnityEngine.Rect (
			pos.x, 
			pos.y,
			uploadtTex.width,
			uploadtTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_Upload);
		}
		Utility.SetButtonTex(customStyle, null, null);
		
		pos.y += 58;
		
		Utility.SetButtonTex(customStyle, retryTex, retryTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x, 
			pos.y, 
			retryTex.width, 
			retryTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_New);
		}
		Utility.SetButtonTex(customStyle, null, null);
		
		pos.y += 58;
		
		Utility.SetButtonTex(customStyle, reselectTex, reselectTexActive);
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x, 
			pos.y, 
			reselectTex.width, 
			reselectTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			GameManager.instance.HandleEndMenuButton(EndMenuItemType.EM_Reselect);
		}
		Utility.SetButtonTex(customStyle, null, null);
		
		pos.y += 58;
		
		Utility.SetButtonTex(customStyle, quitTex, quitTexActive);
		if (UnityEngine.GUI.Button(new UnityEngine.Rect(
			pos.x, 
			pos.y, 
			quitTex.width, 
			quitTex.height), string.Empty, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			isShowConfirm = true;
		}
		Utility.SetButtonTex(customStyle, null, null);
	}
	
	public virtual void StartShowConfirm()
	{
		isShowConfirm = true;
	}

	public virtual void ShowQuitConfirmE()
	{
		// A half-alpha black stretch of the 1x1 texture dims the screen; alpha returns to 1 so the
		// prompt and buttons draw opaque.
		var alpha = .5f;
		var c = UnityEngine.GUI.color;
		c.a = alpha;
		UnityEngine.GUI.color = c;
		
		UnityEngine.GUI.DrawTexture (new UnityEngine.Rect(0,0,UnityEngine.Screen.width, UnityEngine.Screen.height), tex, UnityEngine.ScaleMode.StretchToFill, true);
		
		alpha = 1;
		c = UnityEngine.GUI.color;
		c.a = alpha;
		UnityEngine.GUI.color = c;
		
		UnityEngine.GUI.Label(new UnityEngine.Rect(
			(UnityEngine.Screen.width - confirmQuestionTex.width) / 2, 
			confirmTitleY, 
			confirmQuestionTex.width, 
			confirmQuestionTex.height), confirmQuestionTex , customStyle);

		if( KeyPadManager.IsKeyPadReady() )
		{
			confirmSelector.Draw();
		}
		else
		{
			//Yes
			Utility.SetButtonTex(customStyle, confirmYesTex, confirmYesTexActive);
			// Yes and No are centred 80 px left and right of mid-screen: at width 480 with 100-px
			// textures they sit at x 110 and 270.
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(
				UnityEngine.Screen.width / 2 - confirmYesTex.width/2 - 80,
				confirmYesY,
				confirmYesTex.width, 
				confirmYesTex.height), string.Empty, customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				GameManager.instance.HandleEndMenuButton(EndMenuItemType. EM_Quit);
				// Disabling stops further GUI and input so quit is sent once.
				enabled = false;
			}
			Utility.SetButtonTex(customStyle, null, null);
			
			//No
			Utility.SetButtonTex(customStyle, confirmNoTex, confirmNoTexActive);
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(
				UnityEngine.Screen.width / 2 - confirmNoTex.width/2 + 80,
				confirmYesY,
				confirmNoTex.width, 
				confirmNoTex.height), string.Empty, customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				// Clearing the flag returns OnGUI to the end screen on the next pass.
				isShowConfirm = false;
			}
			Utility.SetButtonTex(customStyle, null, null);
		}
	}

	public virtual void Update()
	{
		if( KeyPadManager.IsKeyPadReady() )
		{
			if( isShowConfirm )
			{
				// Input must be updated before the result is read, or the result from the previous
				// frame is used.
				confirmSelector.UpdateInput();
				int result = confirmSelector.confirmResult;
				if( result == (int)ConfirmResult.eYes )
				{
					GameManager.instance.HandleEndMenuButton(EndMenuItemType. EM_Quit);
				}
				else if( result == (int)ConfirmResult.eNo )
				{
					isShowConfirm = false;
				}
			}
			else
			{
				// btnGroup exists only after InitMyGUI, which StartShow runs before the component
				// is enabled.
				btnGroup.UpdateInput();
			}
		}
	}

	public virtual void Main ()
	{
	}
}
