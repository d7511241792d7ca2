/*
 * Builds a Unity immediate-mode settings screen for difficulty, rumble, control type, music and
 * effect volume, and the MLType choice, and keeps these values in sync with Profile.
 * PauseMenuResPack only holds six button textures and has no behaviour. Awake first loads
 * textures, then copies Profile values into fields, computes layout positions from the screen size
 * and registers keypad navigation elements with MyGUI. Each OnGUI pass draws the six rows, handles
 * mouse or touch buttons only when no keypad is ready, and ends by writing every field back to
 * Profile. When a keypad is ready, Update edits the selected row instead, and both paths leave for
 * MainMenu after saving.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PauseMenuResPack : MonoBehaviour {

    public Texture2D resumeButtonTex;		
    public Texture2D reselectButtonTex;
    public Texture2D quitButtonTex;

    public Texture2D resumeButtonTexActive;		
    public Texture2D reselectButtonTexActive;
    public Texture2D quitButtonTexActive;
	
}



/// <summary>
/// Setting
/// </summary>
[System.Serializable]
public class Setting : MonoBehaviour{

    //language : load from profile , save to profile, modify and save immediately.

    public GUIStyle customStyle;

    /// <summary>
    /// Anchor for the row labels: each label is drawn at settingLabelPos.x minus its own width, so
    /// all labels end at x = 350, and y is the top of the first row.
    /// </summary>
    protected Vector2 settingLabelPos = new Vector2(350, 90);
    /// <summary>
    /// Vertical step between rows in DisplaySettingItems, also used by InitMyGUI to space the
    /// keypad selector entries so they line up with the rows.
    /// </summary>
    protected float labelSpace = 65;

    protected Texture2D difficultyLabel;
    protected Texture2D ctLabel;
    protected Texture2D rumbleLabel;

   

    protected Texture2D musicLabel;
    protected Texture2D effectLabel;
	
	// Difficulty Change Button
    public Texture2D difficultyLeftArrow;
    public Texture2D difficultyRightArrow;
    /// <summary>
    /// Indexed by difficulty (0..2), and filled by LoadMLRes, which writes three slots without
    /// allocating the array.
    /// </summary>
    public Texture2D[] difficultySetting;

    public Texture2D difficultyLeftArrowActive;
    public Texture2D difficultyRightArrowActive;


    /// <summary>
    /// Index 0 is shown while rumble is off and index 1 while it is on.
    /// </summary>
    public Texture2D[] rumbleSettingTex;
   

    /// <summary>
    /// Reallocated by LoadMLRes with ControlType.Count slots and indexed by curControlType.
    /// </summary>
    public Texture2D[] ctSettingTex;

    // Back Button
    public Texture2D backButtonTex;
    public Texture2D backButtonTexActive;


    protected Texture titleTex;
    public Vector2 titlePos;

    
    /// <summary>
    /// Levels count slider steps from 0 to 20, and the volume is level / 20, so a level of 15 gives
    /// 0.75.
    /// </summary>
    public int musicLevel = 0;
    public int effectLevel = 0;

    protected Texture2D[] lansTex;
    protected Texture2D lansTitle;

    

    public GUITexture bgObj;

    /// <summary>
    /// Fixed y positions for the keypad arrow selectors, kept apart from the per-pass row layout,
    /// so Awake must shift them by hand on big screens.
    /// </summary>
    protected int diffArrowY = 87;
    protected int lanArrowY = 412;
	
	// Game setting
	protected int difficulty = 1;
	protected ControlType curControlType = ControlType.JoyStick;
	protected float musicVolume = 1;
	protected float effectVolume = 1;
    protected bool isRumbleOn=false;

    /// <summary>
    /// Index into lansTex and value cast to MLType when saved, kept within 0..MLType.Count-1 by
    /// PreLan and NextLan.
    /// </summary>
    public int curML = 0;
	
	// Button reaction region :
	
	public Rect backPos;

    protected float diffPreBtnX;
    protected float diffNextBtnX;
    protected float diffSettingX;
	
	protected float ctPreBtnX;
    protected float ctNextBtnX;
    protected float ctrlSettingX;

    protected float soundSettingX;
    protected float volumnSettingX;

    protected float lanPreBtnX;
    protected float lanNextBtnX;

    public Texture2D volumeBG;
    public Texture2D[] volumeValue;
    public GUISkin customSkin;


    /// <summary>
    /// The order matters: textures must be loaded before the widths of difficultyLeftArrow,
    /// ctSettingTex[0] and backButtonTex are read for layout.
    /// </summary>
    public virtual void Awake () {
		LoadVolumeValueTex();
		LoadMLRes();
		

		GetGameSetting();

		titlePos.y = 10;


        diffSettingX = Screen.width * 0.65f;
        ctrlSettingX = Screen.width * 0.65f;
        // With a 1024-wide screen diffSettingX is 665.6, so the left arrow's right edge sits 120
        // px left of the value centre and the right arrow's left edge 120 px to its right.
        diffPreBtnX = diffSettingX - 120 - difficultyLeftArrow.width;
        diffNextBtnX = diffSettingX + 120;

        lanPreBtnX = diffPreBtnX;
        lanNextBtnX = diffNextBtnX;

        // Both control arrows are placed from the width of texture 0, so the gap stays the same
        // whichever control type is shown.
        ctPreBtnX = ctrlSettingX - ctSettingTex[0].width / 2 - 20 - difficultyLeftArrow.width;
        ctNextBtnX = ctrlSettingX + ctSettingTex[0].width / 2 + 20;

        // Sound sliders use a fixed x (540 on big screens) rather than a fraction of the screen
        // width.
        soundSettingX = volumnSettingX = 420;

        backPos.width = backButtonTex.width;
        backPos.height = backButtonTex.height;

        Texture2D tex = ResMgr.LoadRes("settingsBack");
        bgObj.texture = tex;
        // The inset is centred on the GUITexture's position and keeps the texture at native size.
        bgObj.pixelInset = new Rect(-tex.width / 2, -tex.height / 2, tex.width, tex.height);
		// On big screens each row gap grows by 10, so the language row (sixth row, five gaps down)
		// moves 40 + 5 × 10 = 90 while the difficulty row moves only 40, which matches the two
		// arrow y shifts.
		if (Global.IsBigScreen())
		{
			labelSpace = 75;
			titlePos.y =20;
			settingLabelPos.y += 40;
			
			soundSettingX = volumnSettingX = 540;
			diffArrowY += 40;
			lanArrowY += 90;
		}
		
        // Runs last because the selector positions depend on the arrow x values and on the
        // big-screen labelSpace.
        InitMyGUI();

    }
	
	
	public virtual void OnGUI()
    {
		// The keypad highlight is drawn before the rows so that the row graphics are painted over
		// it.
		if (KeyPadManager.IsKeyPadReady())
			selector.Draw();
      
         DisplaySettingItems();

    }
	
	// ==================Function interface ========================
    public virtual void GetGameSetting()
    {
        difficulty = (int)Profile.Instance().GetDifficultySetting();
        curControlType = Profile.Instance().GetControlType();
        isRumbleOn = Profile.Instance().GetRumbleSetting();
        musicVolume = Profile.Instance().GetMusicVolume();
        // The cast truncates, so a stored volume of 0.73 gives level 14 (14.6 rounded down).
        musicLevel = (int)(musicVolume * 20f);
        effectVolume = Profile.Instance().GetEffectVolume();
       
		effectLevel = (int)(effectVolume * 20);
        curML =(int) Profile.Instance().GetMLType();
		
    }

    /// <summary>
    /// Draws rows in the order difficulty, rumble, control, music, effects and language, moving
    /// pos.y by labelSpace each time, which matches selector IDs 0 to 5 in InitMyGUI and Update.
    /// </summary>
    public virtual void DisplaySettingItems()
    {
        // Title
        GUI.Label(new Rect(titlePos.x, titlePos.y, titleTex.width, titleTex.height), titleTex, customStyle);

        // Setting items
        Rect pos = new Rect();
        pos.x = settingLabelPos.x - difficultyLabel.width;
        pos.y = settingLabelPos.y - 5;
        pos.width = difficultyLabel.width;
        pos.height = difficultyLabel.height;
        GUI.Label(pos, difficultyLabel, customStyle);
        
        GUI.Label(new Rect( diffSettingX - difficultySetting[difficulty].width/2, pos.y + 12,
            difficultySetting[difficulty].width, difficultySetting[difficulty].height), 
            difficultySetting[difficulty],
            customStyle);

		// In keypad mode these arrows are not drawn, because difficultySelector draws and handles
		// them instead.
		if (!KeyPadManager.IsKeyPadReady()){
	        // Setting the style's textures before each button and clearing them after keeps one
	        // button's textures from leaking into the next control drawn with customStyle.
	        Utility.SetButtonTex(customStyle, difficultyLeftArrow, difficultyLeftArrowActive);

	        // Does the same wrap as PreDifficulty, so 0 goes to 2.
	        if (GUI.Button(new Rect(diffPreBtnX, pos.y + 2, difficultyLeftArrow.width, difficultyLeftArrow.height), (Texture2D)null, customStyle))
	        {
	            UISoundMgr.Instance().PlayButtonClicked();
	            difficulty--;
	            if (difficulty < 0)
	            {
	                difficulty = 2;
	            }
	        }
	        Utility.SetButtonTex(customStyle, null, null);
	        Utility.SetButtonTex(customStyle, difficultyRightArrow, difficultyRightArrowActive);
	        if (GUI.Button(new Rect(diffNextBtnX, pos.y + 2, difficultyRightArrow.width, difficultyRightArrow.height), (Texture2D)null, customStyle))
	        {
	            NextDifficulty();
	        }
	        Utility.SetButtonTex(customStyle, null, null);
		}

        pos.x = settingLabelPos.x - rumbleLabel.width;
        pos.y += labelSpace;
        pos.width = rumbleLabel.width;
        pos.height = rumbleLabel.height;
        GUI.Label(pos, rumbleLabel, customStyle);
        // The rumble toggle is a plain button in both input modes, and in keypad mode Update flips
        // it on Confirm.
        Texture2D rbDisplay = !isRumbleOn ?  rumbleSettingTex[0] : rumbleSettingTex[1];
        if (GUI.Button(new Rect(diffSettingX - rbDisplay.width/2, pos.y - 22, rbDisplay.width, rbDisplay.height), rbDisplay, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            isRumbleOn = !isRumbleOn ;
			if (isRumbleOn)
				iPhoneUtils.Vibrate();
        }

		// In keypad mode the control row is drawn but inert, matching selector.DisableBtn(2), and
		// GUI.enabled is restored before the music row.
		GUI.enabled = !KeyPadManager.IsKeyPadReady();
		
        pos.y += labelSpace;
        pos.x = settingLabelPos.x - ctLabel.width;
        pos.width = ctLabel.width;
        pos.height = ctLabel.height;
        GUI.Label(pos, ctLabel, customStyle);
		
        Utility.SetButtonTex(customStyle, difficultyLeftArrow, difficultyLeftArrowActive);
      
        if (GUI.Button(new Rect(ctPreBtnX, pos.y + 6, difficultyLeftArrow.width, difficultyLeftArrow.height), (Texture2D)null, customStyle))
        {
            // Both arrows call ChangeCT, which always steps forward through the control types.
            ChangeCT();
        }
        Utility.SetButtonTex(customStyle, null, null);
		int offsetY = 12;
		// Reads the MLType from Profile rather than curML, and the two agree because each pass
		// ends in UpdateSetting.
		if (Profile.Instance().GetMLType() == MLType.FR 
				&& curControlType == ControlType.DPad)
		{
			offsetY = 0;
		}
        GUI.Label(new Rect(ctrlSettingX - ctSettingTex[(int)curControlType].width / 2, pos.y + offsetY,
            ctSettingTex[(int)curControlType].width, ctSettingTex[(int)curControlType].height),
            ctSettingTex[(int)curControlType],
            customStyle);
        Utility.SetButtonTex(customStyle, difficultyRightArrow, difficultyRightArrowActive);
        if (GUI.Button(new Rect(ctNextBtnX, pos.y + 6, difficultyRightArrow.width, difficultyRightArrow.height), (Texture2D)null, customStyle))
        {
            ChangeCT();
        }
        Utility.SetButtonTex(customStyle, null, null);
		GUI.enabled =true;
		

        pos.x =settingLabelPos.x - musicLabel.width;	
		pos.y += labelSpace;
        pos.width = musicLabel.width;
        pos.height = musicLabel.height;
        GUI.Label(pos, musicLabel, customStyle);
		
		// In keypad mode the bar is display only, because Update changes musicLevel.
		if(KeyPadManager.IsKeyPadReady())
			ShowSoundLevel(new Vector2(soundSettingX,pos.y-24),musicLevel);
		else
	        {
				// The slider returns the new level on every pass, and the volume is recomputed
				// from it straight away.
				musicLevel = ShowSoundAdjust(new Vector2(soundSettingX,pos.y-24),musicLevel);
				musicVolume = ((float)(musicLevel)) / 20f;
			}

        pos.x = settingLabelPos.x - effectLabel.width;
		pos.y += labelSpace;
        pos.width = effectLabel.width;
        pos.height = effectLabel.height;
        GUI.Label(pos, effectLabel, customStyle);
		
		if(KeyPadManager.IsKeyPadReady())
			ShowSoundLevel(new Vector2(volumnSettingX,pos.y-24),effectLevel);
		else
        {
        	effectLevel = ShowSoundAdjust(new Vector2(volumnSettingX,pos.y-24),effectLevel);
			effectVolume = ((float)(effectLevel)) / 20;
		}
        pos.x = settingLabelPos.x - lansTitle.width;
		pos.y += labelSpace;
        pos.width = lansTitle.width;
        pos.height = lansTitle.height;

		
		GUI.Label(pos, lansTitle, customStyle);
		
        GUI.Label(new Rect(diffSettingX - lansTex[curML].width / 2, pos.y + 12,
            lansTex[curML].width, lansTex[curML].height),
            lansTex[curML],
            customStyle);

		// These arrows call PreLan and NextLan, which save to Profile and reload this screen's
		// textures in the same pass.
		if (!KeyPadManager.IsKeyPadReady()){
	        Utility.SetButtonTex(customStyle, difficultyLeftArrow, difficultyLeftArrowActive);
	        if (GUI.Button(new Rect(lanPreBtnX, pos.y + 2, difficultyLeftArrow.width, difficultyLeftArrow.height), (Texture2D)null, customStyle))
	        {
	            PreLan();
	        }
	        Utility.SetButtonTex(customStyle, null, null);
	        
			Utility.SetButtonTex(customStyle, difficultyRightArrow, difficultyRightArrowActive);
	        if (GUI.Button(new Rect(lanNextBtnX, pos.y + 2, difficultyRightArrow.width, difficultyRightArrow.height), (Texture2D)null, customStyle))
	        {
	            NextLan();
	        }
	        Utility.SetButtonTex(customStyle, null, null);
		}

		if ( KeyPadManager.IsKeyPadReady())
			MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10,10));
		else
		{
			Utility.SetButtonTex(customStyle,backButtonTex,backButtonTexActive);
			if(GUI.Button(backPos,(Texture2D)null,customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				// Saves before loading MainMenu so that the values from this pass reach Profile.
				UpdateSetting();
				Application.LoadLevel ("MainMenu");
			}
			Utility.SetButtonTex(customStyle,null,null);
		}
		
        // Runs on every OnGUI call, so Profile, the volume and MyGUI's resources are refreshed
        // many times per frame, not only on change.
        UpdateSetting();
    }






    #region Apply Setting

    public virtual void LoadVolumeValueTex()
    {
		// One background plus twenty fill textures, where the texture named with number n is
		// stored at index n - 1 and shows level n.
		volumeBG = (Texture2D)Loader.Load("VolumnBG");
        volumeValue = new Texture2D[20];
        for (int i = 1; i <= 20; ++i)
        {
            // Load the texture
           volumeValue[i - 1] = (Texture2D)Loader.Load("Volumn" + i);
        }
    }
	
	
	/// <summary>
	/// Draws the background, clamps the level to 0..20, draws the matching fill, then places a
	/// slider over the same rect to read input.
	/// </summary>
	public virtual int ShowSoundAdjust(Vector2 pos, int curVal)
	{
		 GUI.Label(new Rect(pos.x, pos.y, volumeBG.width, volumeBG.height),
		                 volumeBG,
		                 customStyle);

        // Out-of-range input is clamped first, so -3 draws as 0 and 25 draws as 20.
        if (curVal < 0)
        {
            curVal = 0;
        }

        if (curVal > 20)
        {
            curVal = 20;
        }

        if (curVal > 0)
        {
			// Level 1 draws volumeValue[0], and level 0 draws no fill.
			GUI.DrawTexture(new Rect(pos.x-1, pos.y, volumeValue[(curVal - 1)].width, volumeValue[(curVal - 1)].height), volumeValue[(curVal - 1)]); 
		}

		// We should use an empty style to hidden the unity default style! The default style is too bad 
		// And we have to resume the skin to custom one
		GUISkin oldSkin = GUI.skin;
		// The scrollbar style is passed for both track and thumb, and the cast truncates the float
		// result, so a drag to 13.8 returns 13.
		int retVal = (int)GUI.HorizontalSlider(new Rect(pos.x, pos.y, volumeBG.width, volumeBG.height), curVal, 0, 20, customSkin.horizontalScrollbar, customSkin.horizontalScrollbar);
		// Restores whatever skin was active before the slider was drawn.
		GUI.skin = oldSkin;
		return retVal;
	}
	
     public virtual void ShowSoundLevel(Vector2 pos, int level)
    {
        GUI.Label(new Rect(pos.x, pos.y, volumeBG.width, volumeBG.height),
                        volumeBG,
                        customStyle);

        // Unlike ShowSoundAdjust there is no clamp here, so callers must keep level within 0..20,
        // as Update does with Mathf.Clamp.
        if (level > 0)
        {
			GUI.DrawTexture(new Rect(pos.x-1, pos.y, volumeValue[(level - 1)].width, volumeValue[(level - 1)].height), volumeValue[(level - 1)]); 
		}
    }


    /// <summary>
    /// Copies all six fields into Profile, then applies the volumes and tells MyGUI to reload its
    /// MLType resources.
    /// </summary>
    public virtual void UpdateSetting()
    {
        Profile.Instance().SetDifficultySetting((GameDifficulty)difficulty);
        Profile.Instance().SetControlType(curControlType);
        Profile.Instance().SetRumbleSetting(isRumbleOn);
        Profile.Instance().SetMusicVolume(musicVolume);
        Profile.Instance().SetEffectVolume(effectVolume);
        Profile.Instance().SetMLType((MLType)curML);

        ApplyVolumeSetting();
		
		MyGUI.Instance().LoadMLRes();



    }


    public virtual void ApplyVolumeSetting()
    {
        // Reads the integer levels, not the float fields, and the result is the same because each
        // volume is level / 20.
        UISoundMgr.Instance().SetVolume(musicLevel / 20f, effectLevel / 20f);

    }

    #endregion

	
    #region Survival Mode Related

    public Texture2D survivalPart;

    public Vector2 survivalPartPos;
    public Vector2 changeNameButtonPos;
    public Texture2D changeNameButtonTex;

    public Vector2 uploadButtonPos;
    public Texture2D uploadButtonTex;
    protected string playerName = "PPPPPPPPPPPPPPP";

    public Rect playerNamePos;

    protected int localBestScore = 999999999;
    public Rect localBestScorePos;


    public GUIStyle survivalPartStyle;
	// The string displayed under the survival area
	protected string slStr = "";
	

	
    /// <summary>
    /// Draws the survival panel image, the player name and the local best score as text with
    /// survivalPartStyle.
    /// </summary>
    public virtual void DrawSurvivalPart()
    {
        GUI.Label(new Rect(survivalPartPos.x, survivalPartPos.y, survivalPart.width, survivalPart.height), survivalPart, customStyle);

        GUI.Label(playerNamePos, playerName, survivalPartStyle);

        if (GUI.Button(new Rect(changeNameButtonPos.x, changeNameButtonPos.y, changeNameButtonTex.width, changeNameButtonTex.height), changeNameButtonTex, customStyle))
        {
           
        }


        GUI.Label(localBestScorePos, "" + localBestScore, survivalPartStyle);
        if (GUI.Button(new Rect(uploadButtonPos.x, uploadButtonPos.y, uploadButtonTex.width, uploadButtonTex.height), uploadButtonTex, customStyle))
        {
            
        }
    }

    public virtual void DrawSLString()
    {

 
    }

    /// <summary>
    /// Only sets the status text held in slStr.
    /// </summary>
    public virtual void UploadScore()
    {
        slStr = "The score is in uploading , please wait...";
        
    }

    /// <summary>
    /// Only sets the status text held in slStr.
    /// </summary>
    public virtual void UpdateName()
    {
        slStr = "Uploading player name, please wait...";
        
    }
    #endregion
	
	// Mouse/keypad selector
	public MyButtonGroup selector;
	public MyArrowSelector difficultySelector;
	public MyArrowSelector ctSelector;
	public MyArrowSelector bgmSelector;
	public MyArrowSelector voiceSelector;
	public MyArrowSelector lanSelector;
	public Texture2D selTex;
	/// <summary>
	/// Hold-to-repeat state for the volume rows: the direction, whether a key is still held, and
	/// the seconds gathered toward the next step.
	/// </summary>
	protected bool pressedLeftAdjust = false;
	protected bool adjustKeyPressed = false;
	protected float adjustKeyPressTime = 0;
	protected float adjustRepeatTime = 0.2f;
	
	/// <summary>
	/// Clears MyGUI, then registers a six-entry row selector and two arrow selectors, which Update
	/// drives while a keypad is ready.
	/// </summary>
	public virtual void InitMyGUI()
	{
		MyGUI.Instance().ClearElements();
		
		selector = new MyButtonGroup();
		selector.selector = selTex;
		// The highlight bar spans the full screen width at the height of selTex.
		selector.selectorSize = new Vector2(Screen.width, selTex.height);
		
		Vector2 curItemPos = settingLabelPos;
		curItemPos.x = Screen.width / 2;
		curItemPos.y += 15;
		// Adds entries with IDs 0 to 5 centred horizontally, starting 15 px below the first label
		// and spaced labelSpace apart, so each entry lines up with a row.
		for(int i = 0; i< 6; ++i)
		{
			selector.AddBtn(i, null, null, curItemPos, gameObject, "" );
			curItemPos.y += labelSpace;
		}
		
		MyGUI.Instance().AddElement(selector);
		selector.Hide();
		selector.Start();
		// Entry 2 is the control-type row, which DisplaySettingItems also greys out in keypad
		// mode.
		selector.DisableBtn(2);
		
		// The method names are passed as strings, so renaming PreDifficulty or NextDifficulty must
		// be matched here.
		difficultySelector = new MyArrowSelector(gameObject, 
			new Rect(diffPreBtnX, diffArrowY, difficultyLeftArrow.width, difficultyLeftArrow.height), 
			new Texture2D[]{difficultyLeftArrow, difficultyLeftArrowActive},
			"PreDifficulty",
		new Rect(diffNextBtnX, diffArrowY, difficultyRightArrow.width, difficultyRightArrow.height),
			new Texture2D[]{difficultyRightArrow, difficultyRightArrowActive},
			"NextDifficulty"
		);
		// Update calls UpdateInput only while this row is selected.
		difficultySelector.enabled = false;
		
		MyGUI.Instance().AddElement(difficultySelector);
		
		lanSelector = new MyArrowSelector(gameObject, 
			new Rect(lanPreBtnX, lanArrowY, difficultyLeftArrow.width, difficultyLeftArrow.height), 
			new Texture2D[]{difficultyLeftArrow, difficultyLeftArrowActive},
			"PreLan",
		new Rect(lanNextBtnX, lanArrowY, difficultyRightArrow.width, difficultyRightArrow.height),
			new Texture2D[]{difficultyRightArrow, difficultyRightArrowActive},
			"NextLan"
		);
		lanSelector.enabled = false;
		
		MyGUI.Instance().AddElement(lanSelector);
		
		
		
	}
	
	
	/// <summary>
	/// Steps 0, 1, 2 and then wraps back to 0.
	/// </summary>
	public virtual void NextDifficulty()
	{
		UISoundMgr.Instance().PlayButtonClicked();
        difficulty++;
        if (difficulty > 2)
        {
            difficulty = 0;
        }
	}
	
	public virtual void PreDifficulty()
	{
		UISoundMgr.Instance().PlayButtonClicked();
        difficulty--;
        if (difficulty < 0)
        {
            difficulty = 2;
        }
	}
	
	public virtual void ChangeCT()
	{
		UISoundMgr.Instance().PlayButtonClicked();
        // Adds one and takes the remainder by ControlType.Count, so the last type wraps to type 0.
        curControlType = (ControlType)((int)(curControlType + 1) % (int)ControlType.Count);
	}
	
	/// <summary>
	/// Wraps from 0 to MLType.Count - 1, saves to Profile first, then reloads this screen's
	/// textures for the new value.
	/// </summary>
	public virtual void PreLan()
	{
		UISoundMgr.Instance().PlayButtonClicked();
        curML--;
        if (curML < 0)
        {
			curML = (int)MLType.Count - 1;
        }
        UpdateSetting();
        LoadMLRes();
	}
	
	public virtual void NextLan()
	{
		UISoundMgr.Instance().PlayButtonClicked();
        curML++;
        if (curML >= (int)MLType.Count)
        {
			curML = 0;
        }
        UpdateSetting();
        LoadMLRes();
	}
	
	/// <summary>
	/// Keypad input is processed only while the keypad is ready, and Escape always saves and
	/// returns to MainMenu.
	/// </summary>
	public virtual void Update() 
    {
		selector.enabled = KeyPadManager.IsKeyPadReady();
		
		
		
		
		if (selector.enabled) {
			// Repeat time grows only while the key that started the hold is still down, and
			// releasing it resets the hold.
			if (adjustKeyPressed) {
				if (KeyPadManager.Instance().GetKey(pressedLeftAdjust ? KeyPadButtonID.Left : KeyPadButtonID.Right)) {
					adjustKeyPressTime += Time.deltaTime;
				} else {
					adjustKeyPressed = false;
					adjustKeyPressTime = 0;
				}
			}
			
			// The selected row ID picks which input handling runs, and the IDs follow the row
			// order in DisplaySettingItems.
			switch (selector.selectedID) {
			case 0:
				difficultySelector.UpdateInput();
				break;
			case 1:
				
				if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm)) {
					UISoundMgr.Instance().PlayButtonClicked();
					isRumbleOn = !isRumbleOn ;
					if (isRumbleOn)
						iPhoneUtils.Vibrate();
				}
				break;
			case 2:
				ctSelector.UpdateInput();
				break;
			case 3:
				if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)) {
					pressedLeftAdjust = true;
					adjustKeyPressed = true;
					adjustKeyPressTime = 0;
					musicLevel--;
				}
				
				if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)) {
					pressedLeftAdjust = false;
					adjustKeyPressed = true;
					adjustKeyPressTime = 0;
					musicLevel++;
				}
				
				// Subtracting keeps the leftover time, so a 0.5 s hold gives one step on press
				// plus repeats at 0.2 s and 0.4 s.
				if (adjustKeyPressTime >= adjustRepeatTime) {
					adjustKeyPressTime -= adjustRepeatTime;
					musicLevel+=pressedLeftAdjust? -1:1;
				}
				
				// The clamp is needed because the press and repeat steps above can go past 0 or
				// 20.
				musicLevel = Mathf.Clamp(musicLevel,0, 20);
				musicVolume = (musicLevel) / 20.0f;
				
				break;
			case 4:
				if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)) {
					pressedLeftAdjust = true;
					adjustKeyPressed = true;
					adjustKeyPressTime = 0;
					effectLevel--;
				}
				
				if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)) {
					pressedLeftAdjust = false;
					adjustKeyPressed = true;
					adjustKeyPressTime = 0;
					effectLevel++;
				}
				
				if (adjustKeyPressTime >= adjustRepeatTime) {
					adjustKeyPressTime -= adjustRepeatTime;
					effectLevel+=pressedLeftAdjust? -1:1;
				}
				
				effectLevel = Mathf.Clamp(effectLevel, 0, 20);
				effectVolume = (effectLevel)/ 20.0f;
				Debug.Log("Effect:" + (effectLevel/ 20.0f));
				break;
			case 5:
				lanSelector.UpdateInput();
				break;
			
			
			}
			
			
			// Cancel saves and leaves the same way as the on-screen back button.
			if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle)) {
				UISoundMgr.Instance().PlayButtonClicked();
				UpdateSetting();
				Application.LoadLevel("MainMenu");
			}
		}
		
		
		
		// Checked outside the keypad block, so it works in both input modes.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			UpdateSetting();
			Application.LoadLevel("MainMenu");
		}
    }
	
	/// <summary>
	/// Loads every texture whose content depends on the MLType, and both Awake and language changes
	/// call it.
	/// </summary>
	public virtual void LoadMLRes()
    {
		
		difficultyLabel = ResMgr.LoadRes("ML/Settings/SettingsDifficulty");
        rumbleLabel = ResMgr.LoadRes("ML/Settings/SettingsRumble");
        musicLabel = ResMgr.LoadRes("ML/Settings/SettingsMusic");
        effectLabel = ResMgr.LoadRes("ML/Settings/SettingsEffects");
      

        ctLabel = ResMgr.LoadRes("ML/Settings/SettingsControl");

        // The array is written into, not created, so it must already have at least three slots.
        difficultySetting[0] = ResMgr.LoadRes("ML/Settings/Settings_DifficultyEasy");
        difficultySetting[1] = ResMgr.LoadRes("ML/Settings/Settings_DifficultyNormal");
        difficultySetting[2] = ResMgr.LoadRes("ML/Settings/Settings_DifficultyHard");

        ctSettingTex = new Texture2D[(int)ControlType.Count];
        ctSettingTex[(int)ControlType.JoyStick] = ResMgr.LoadRes("ML/Settings/SettingsControl_Joystick");
        ctSettingTex[(int)ControlType.DPad] = ResMgr.LoadRes("ML/Settings/SettingsControl_D-Pad");


        titleTex = ResMgr.LoadRes("ML/Settings/SettingsHeader");

        lansTitle = ResMgr.LoadRes("ML/Settings/SettingsLanguage");
		
        // Sized to MLType.Count, and the five loads below assume indices 0 to 4 fit.
        lansTex = new Texture2D[(int)MLType.Count];
        lansTex[0] = ResMgr.LoadRes("ML/Settings/SettingsLanguageEnglish");
        lansTex[1] = ResMgr.LoadRes("ML/Settings/SettingsLanguageFrench");
        lansTex[2] = ResMgr.LoadRes("ML/Settings/SettingsLanguageGerman");
        lansTex[3] = ResMgr.LoadRes("ML/Settings/SettingsLanguageKorean");
        lansTex[4] = ResMgr.LoadRes("ML/Settings/SettingsLanguageJapanese");

        // Centres the title, so with a 1024-wide screen and a 400-wide texture the title starts at
        // x = 312.
        titlePos.x = (Screen.width - titleTex.width) / 2;
		
    }
}
