/*
 * Shows the in-fight pause overlay in one of two layouts, chosen in Awake: a normal menu (resume,
 * reselect, settings, quit) or a sparring/training menu that also toggles instructions, COM action
 * and COM difficulty. OnEnable loads the textures and builds the keypad button groups once; after
 * that DrawGUI paints a dimmed backdrop and sends drawing to the settings page, the training menu
 * or the normal menu. Keypad players move through MyButtonGroup/MyConfirmSelector, and touch or
 * mouse players use immediate-mode GUI.Button; both paths change the same flags (isShowConfirm,
 * confirmForQuit, showSetting, loadNextScene). Setting copies rumble, volume and control type from
 * Profile into fields, and UpdateSetting writes them back.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PauseMenu:MonoBehaviour{
	
	/// <summary>
	/// Shared style whose button textures are swapped in by Utility.SetButtonTex before each button
	/// and reset to null right after, so the next control does not inherit the previous images.
	/// </summary>
	public GUIStyle customStyle;
	
	//normal
	protected Texture2D resumeButtonTex;
	protected Texture2D reselectButtonTex;
	protected Texture2D quitButtonTex;
	protected Texture2D settingButtonTex;
	
	/// <summary>
	/// Highlighted counterparts, paired by name with the normal textures above and passed together
	/// to AddBtn or SetButtonTex.
	/// </summary>
	protected Texture2D resumeButtonTexActive;
	protected Texture2D reselectButtonTexActive;
	protected Texture2D quitButtonTexActive;
	protected Texture2D settingButtonTexActive;
	
	//train
	protected Texture2D trainResumeButtonTex;
	protected Texture2D trainResumeButtonTexActive;
	protected Texture2D instructionLabelTex;
	protected Texture2D comActionLabelTex;
	protected Texture2D comDifficultyLabelTex;
	protected Texture2D trainSettingButtonTex;
	protected Texture2D trainSettingButtonTexActive;
	protected Texture2D trainReselectButtonTex;
	protected Texture2D trainReselectButtonTexActive;
	protected Texture2D trainQuitButtonTex;
	protected Texture2D trainQuitButtonTexActive;
	
	/// <summary>
	/// Option images picked by state: instructions use index 0 when on and 1 when off, COM action
	/// uses 0 for active and 1 for passive, and difficulty uses 0/1/2 for Easy/Normal/anything
	/// else.
	/// </summary>
	protected Texture2D[] instructionSettingTex;
	protected Texture2D[] comActionSettingTex;
	protected Texture2D[] comDifficultySettingTex;
	
	//adjustable parameters
	protected float pauseButtonSpaceY		=65;
	/// <summary>
	/// Vertical step between training rows; Awake adds 15 on big screens, giving 70.
	/// </summary>
	protected float trainButtonSpaceY		=55;

	
	/// <summary>
	/// Working copies of the sparring options. ShowPauseMenu fills them from the mode logic, and
	/// the fight only sees changes once ApplyTrainingSetting writes them back.
	/// </summary>
	protected bool isTrainInstructionOn;
	protected bool isComActive;
	protected GameDifficulty comDifficulty= GameDifficulty.Normal;
	
	/// <summary>
	/// 1x1 black texture built in Awake and stretched over the screen as the translucent backdrop.
	/// </summary>
	public Texture2D tex;
	
	/// <summary>
	/// Makes OnEnable load resources and build the GUI only on the first enable of this component.
	/// </summary>
	protected bool resIsLoaded=false;
	
	public MyButtonGroup btnGroup;
	public MyConfirmSelector confirmSelector;
	
	public Texture2D buttonLine;
	public MyButtonGroup settingSelector;
	
	
	protected bool isTrainingMenu=false;
	/// <summary>
	/// Chooses where a confirmed Yes goes: true loads MainMenu, false loads character select.
	/// </summary>
	protected bool confirmForQuit=true;
	protected bool showSetting=false;
	protected bool isShowConfirm=false;
	
	public Texture2D confirmQuestionTex;
	
	public Texture2D confirmYesTex;
	public Texture2D confirmNoTex;
	public Texture2D confirmYesTexActive;
	public Texture2D confirmNoTexActive;
	
	/// <summary>
	/// Set once a scene change has started; the touch buttons check it so no second action fires
	/// during the 0.75 s wait before LoadLevel.
	/// </summary>
	public bool loadNextScene=false;
	
	//settings
		
	protected bool pressedLeftAdjust=false;
	
	/// <summary>
	/// Hold-to-repeat state for keypad volume edits: while Left or Right stays held,
	/// adjustKeyPressTime builds up, and each full adjustRepeatTime (0.2 s) adds one more step.
	/// </summary>
	protected bool adjustKeyPressed	=false;
	protected float adjustKeyPressTime	=0;
	protected float adjustRepeatTime	=0.2f;
	protected float labelSpace=70;
	
	/// <summary>
	/// Volume levels in steps from 0 to 20; the matching volume is level/20, so level 13 gives
	/// 0.65.
	/// </summary>
	protected int musicLevel;
	protected int effectLevel;
	
	protected float musicVolume	=1;
	protected float effectVolume=1;
	
	protected bool isRumbleOn;
	
	protected Vector2 settingLabelPos;
	protected Texture2D rumbleLabel;
	protected Texture2D musicLabel;
	protected Texture2D effectLabel;
	
	protected Texture2D ctLabel;
	
	protected Texture2D[] ctSettingTex;
	/// <summary>
	/// Index 0 is the unchecked image and 1 the checked one; Setting replaces this array every time
	/// the settings page opens.
	/// </summary>
	protected Texture2D[] rumbleSettingTex=new Texture2D[2];
	
	/// <summary>
	/// X positions for the control-type arrows and centred image, computed in Setting from the
	/// screen width.
	/// </summary>
	protected float ctPreBtnX;
	protected float ctNextBtnX;
	protected float ctrlSettingX;
	
	protected Texture2D backButtonTex;
	protected Texture2D backButtonTexActive;
	protected Texture2D difficultyLeftArrow;
	protected Texture2D difficultyRightArrow;
	protected Texture2D difficultyLeftArrowActive;
	protected Texture2D difficultyRightArrowActive;
	protected Texture2D volumeBG;
	
	/// <summary>
	/// Fill images for volume levels 1..20, stored at index level-1; LoadVolumeValueTex fills it.
	/// </summary>
	protected Texture2D[] volumeValue=new Texture2D[20];
	
	
	protected ControlType curControlType;
	
	public GUISkin customSkin;
	
	/// <summary>
	/// Set by Setting so Update skips settings input for one frame, and the press that opened the
	/// page is not handled again on it.
	/// </summary>
	protected bool justEnterSetting=false;
	protected bool justExitSetting=false;
	/// <summary>
	/// Creates the backdrop texture and sets the settings label anchor (x 350, y 105). Big screens
	/// move the labels to y 155, widen row spacing from 70 to 80 and add 15 to the training row
	/// step.
	/// </summary>
	public virtual void Awake(){
		tex	= new Texture2D(1,1);
                tex.SetPixel(0,0,Color.black);
                tex.Apply();
		
		// The layout is fixed here; ShowPauseMenu and the draw methods rely on this value and do
		// not re-check the mode.
		isTrainingMenu=Global.instance.IsSparringMode();
		
		settingLabelPos.x=350;
		settingLabelPos.y=105;
		
		if(Global.IsBigScreen()){
			settingLabelPos.y=155;
			labelSpace=80;
			
			trainButtonSpaceY+=15;
		}
	}
	/// <summary>
	/// Needs the textures already loaded, because the normal layout reads resumeButtonTex.width;
	/// OnEnable calls LoadResFromPack first. Clears every MyGUI element before registering the new
	/// groups.
	/// </summary>
	public virtual void InitMyGUI(){
		btnGroup=new MyButtonGroup();	
		MyGUI.Instance().ClearElements();
		
		btnGroup.Init(gameObject);
		
		// Sound Setting Group
		settingSelector=new MyButtonGroup();
		settingSelector.Init(gameObject);
		settingSelector.selector=buttonLine;
		settingSelector.selectorSize=new Vector2(Screen.width,buttonLine.height);	
		// Five invisible rows spaced labelSpace apart; with y 105 and spacing 70 they sit at 108,
		// 178, 248, 318 and 388. Their IDs 0..4 are the curSelectID cases in UpdateSettingInput:
		// rumble, control type, music, effects, back.
		settingSelector.AddBtn(0,null,null,new Vector2(Screen.width/2,settingLabelPos.y+3),gameObject,string.Empty);
		settingSelector.AddBtn(1,null,null,new Vector2(Screen.width/2,settingLabelPos.y+labelSpace+3),gameObject,string.Empty);
		settingSelector.AddBtn(2,null,null,new Vector2(Screen.width/2,settingLabelPos.y+labelSpace*2+3),gameObject,string.Empty);
		settingSelector.AddBtn(3,null,null,new Vector2(Screen.width/2,settingLabelPos.y+labelSpace*3+3),gameObject,string.Empty);
		settingSelector.AddBtn(4,null,null,new Vector2(Screen.width/2,settingLabelPos.y+labelSpace*4+3),gameObject,string.Empty);
		
		MyGUI.Instance().AddElement(settingSelector);
		settingSelector.Hide();
		settingSelector.Start();
		settingSelector.enabled=false;
		
		// Row 1 (control type) is disabled in the keypad selector; DrawSetting also switches off
		// the touch arrows for that row while a keypad is ready.
		settingSelector.DisableBtn(1);
		
		
		if(isTrainingMenu){
			btnGroup.selector=buttonLine;
			btnGroup.selectorSize=new Vector2(Screen.width,buttonLine.height);
			// Each keypad button is registered with this object and the name of a method here
			// (ResumeTrain, PressInstructionBtn and so on), at fixed y positions.
			btnGroup.AddBtn(0,null,null,new Vector2(Screen.width/2,65),gameObject,"ResumeTrain");
			btnGroup.AddBtn(1,null,null,new Vector2(Screen.width/2,125),gameObject,"PressInstructionBtn");
			btnGroup.AddBtn(2,null,null,new Vector2(Screen.width/2,181),gameObject,"PressComBtn");
			btnGroup.AddBtn(3,null,null,new Vector2(Screen.width/2,235),gameObject,"PressDifficultyBtn");
			btnGroup.AddBtn(4,null,null,new Vector2(Screen.width/2,309),gameObject,"Reselect");
			btnGroup.AddBtn(5,null,null,new Vector2(Screen.width/2,358),gameObject,"Setting");
			btnGroup.AddBtn(6,null,null,new Vector2(Screen.width/2,407),gameObject,"Quit");
			MyGUI.Instance().AddElement(btnGroup);
			btnGroup.Hide();
			btnGroup.Start();
			
			// Sets the starting enabled state of the COM action and difficulty rows from the
			// current flags.
			UpdateTrainItemState();
			
		}else{
			// Buttons are centred on the resume texture width, starting at y 138 and stepping by
			// pauseButtonSpaceY: 138, 203, 268, 333. DrawNormalMenu uses the same positions for
			// touch.
			Vector2 pauseMenuButtonTopLeftPos=new Vector2((Screen.width-resumeButtonTex.width)/2,138);
			
			btnGroup.AddBtn(0,resumeButtonTex,resumeButtonTexActive,pauseMenuButtonTopLeftPos,gameObject,"Resume");
			pauseMenuButtonTopLeftPos.y+=pauseButtonSpaceY;
			btnGroup.AddBtn(1,reselectButtonTex,reselectButtonTexActive,pauseMenuButtonTopLeftPos,gameObject,"Reselect");
			pauseMenuButtonTopLeftPos.y+=pauseButtonSpaceY;
			btnGroup.AddBtn(2,settingButtonTex,settingButtonTexActive,pauseMenuButtonTopLeftPos,gameObject,"Setting");
			pauseMenuButtonTopLeftPos.y+=pauseButtonSpaceY;
			btnGroup.AddBtn(3,quitButtonTex,quitButtonTexActive,pauseMenuButtonTopLeftPos,gameObject,"Quit");
			MyGUI.Instance().AddElement(btnGroup);
			
			btnGroup.Hide();
			btnGroup.Start();
		}
		
		
		
		// Created disabled; Update still polls it and reads confirmResult while isShowConfirm is
		// set and a keypad is ready.
		confirmSelector=new MyConfirmSelector(280);
		confirmSelector.enabled=false;
		
	}
	
	/// <summary>
	/// Keypad counterparts of the touch toggles in DrawTrainingMenu; Update then calls
	/// UpdateTrainItemState to re-gate the dependent rows.
	/// </summary>
	public virtual void PressInstructionBtn(){
		isTrainInstructionOn=!isTrainInstructionOn;
	}
	public virtual void PressComBtn(){
		isComActive=!isComActive;
	}
	/// <summary>
	/// Cycles Easy→Normal→Hard→Easy by adding one to the enum's integer value, which assumes the
	/// three values are consecutive in that order.
	/// </summary>
	public virtual void PressDifficultyBtn(){
		if(comDifficulty== GameDifficulty.Hard)
			comDifficulty= GameDifficulty.Easy;
		else
			comDifficulty=(GameDifficulty)((int)comDifficulty+1);
	}
	
	/// <summary>
	/// Keeps the keypad rows in line with the touch rules: instructions on locks both COM rows;
	/// otherwise COM action is usable and difficulty only while COM is active.
	/// </summary>
	public virtual void UpdateTrainItemState(){
		if(isTrainInstructionOn){
			btnGroup.DisableBtn(2);
			btnGroup.DisableBtn(3);
		}else{
			btnGroup.EnableBtn(2);
			
			if(isComActive){
				btnGroup.EnableBtn(3);				
			}else{
				btnGroup.DisableBtn(3);
			}
		}
	}
	
	
	/// <summary>
	/// Turns both keypad groups off before returning control to the fight, so menu input stops
	/// being read.
	/// </summary>
	public virtual void Resume(){
		btnGroup.enabled=false;
		settingSelector.enabled=false;
		
		GameManager.instance.ResumeFight();
	}
	/// <summary>
	/// Keypad callback. In arcade mode it opens the confirm dialog with confirmForQuit false, so
	/// Yes leads to character select; in other modes it disables this component and loads the
	/// character select scene for the screen size after 0.75 s.
	/// </summary>
	public IEnumerator Reselect(){
		if(Global.instance.GetCurMode()== GameMode.GM_Arcade){
			yield return null;
			
			isShowConfirm=true;
			confirmForQuit=false;
		}else{
			loadNextScene=true;
			this.enabled=false;
			yield return new WaitForSeconds(0.75f);
			Application.LoadLevel(Global.IsBigScreen()?"CharacterSelect_Big":"CharacterSelect");
		}		
	}
	/// <summary>
	/// Keypad callback; the dialog flags take effect one frame later, after the yield.
	/// </summary>
	public IEnumerator Quit(){
		yield return null;
		
		isShowConfirm=true;
		confirmForQuit=true;
	}
	/// <summary>
	/// Every enable turns btnGroup back on, because Resume, ResumeTrain and Setting switch it off.
	/// </summary>
	public virtual void OnEnable(){
		if(!resIsLoaded){
			LoadResFromPack();
			resIsLoaded=true;
			
			InitMyGUI();
		}
		btnGroup.enabled=true;
	}
	
	/// <summary>
	/// Loads only the textures for the layout chosen in Awake, plus the confirm-dialog textures
	/// used by both. For the JP language the normal settings button pair comes from LoadInnerRes
	/// instead of ResMgr.LoadRes.
	/// </summary>
	public virtual void LoadResFromPack(){
		if(isTrainingMenu){
			//training mode resource
			trainResumeButtonTex		=ResMgr.LoadRes("ML/Training/TrainingPause_Resume");
			trainResumeButtonTexActive	=ResMgr.LoadRes("ML/Training/TrainingPause_Resume_Highlighted");
			
			instructionLabelTex			=ResMgr.LoadRes("ML/Training/TrainingPause_Instructions");
			comActionLabelTex			=ResMgr.LoadRes("ML/Training/TrainingPause_COM-Action");
			comDifficultyLabelTex		=ResMgr.LoadRes("ML/Training/TrainingPause_COM-DifficultyEnabled");
			
			trainReselectButtonTex		=ResMgr.LoadRes("ML/Training/TrainingPause_ReselectCharacters");
			trainReselectButtonTexActive=ResMgr.LoadRes("ML/Training/TrainingPause_ReselectCharacters_Highlighted");
			
			trainSettingButtonTex		=ResMgr.LoadRes("ML/Training/TrainingPause_Quit");
			trainSettingButtonTexActive	=ResMgr.LoadRes("ML/Training/TrainingPause_Quit_Highlighted");
			trainQuitButtonTex			=ResMgr.LoadRes("ML/Training/TrainingPause_Quit");
			trainQuitButtonTexActive	=ResMgr.LoadRes("ML/Training/TrainingPause_Quit_Highlighted");
			
			instructionSettingTex=new Texture2D[2];
			instructionSettingTex[0]	=ResMgr.LoadRes("ML/Training/TrainingPause_InstructionsYES");
			instructionSettingTex[1]	=ResMgr.LoadRes("ML/Training/TrainingPause_InstructionsNO");
			
			comActionSettingTex=new Texture2D[2];
			comActionSettingTex[0]		=ResMgr.LoadRes("ML/Training/TrainingPause_COM-ActionActive");
			comActionSettingTex[1]		=ResMgr.LoadRes("ML/Training/TrainingPause_COM-ActionPassive");
			
			comDifficultySettingTex=new Texture2D[3];
			comDifficultySettingTex[0]	=ResMgr.LoadRes("ML/Training/TrainingPause_DifficultyEasy");
			comDifficultySettingTex[1]	=ResMgr.LoadRes("ML/Training/TrainingPause_DifficultyNormal");
			comDifficultySettingTex[2]	=ResMgr.LoadRes("ML/Training/TrainingPause_DifficultyHard");
			
			trainSettingButtonTex		=ResMgr.LoadRes("ML/Training/TrainingPause_Settings");
			trainSettingButtonTexActive	=ResMgr.LoadRes("ML/Training/TrainingPause_Settings_Highlighted");
				
		}else{
			resumeButtonTex				=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_Resume");
			reselectButtonTex			=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_ReselectCharacter");
			quitButtonTex				=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_Quit");
			if(MLManager.curML==MLType.JP){
				settingButtonTex		=(Texture2D)ResMgr.LoadInnerRes("Tex/PauseMenu_Settings");
				settingButtonTexActive	=(Texture2D)ResMgr.LoadInnerRes("Tex/PauseMenu_Settings_Highlighted");
			}else{
				settingButtonTex			=ResMgr.LoadRes("PauseMenu_Settings");
				settingButtonTexActive		=ResMgr.LoadRes("PauseMenu_Settings_Highlighted");
			}
			resumeButtonTexActive		=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_Resume_Highlighted");
			reselectButtonTexActive		=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_ReselectCharacter_Highlighted");
			quitButtonTexActive			=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/PauseMenu_Quit_Highlighted");
		}

		confirmQuestionTex				=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Question");
		confirmYesTex					=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes");
		confirmNoTex					=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No");
		confirmYesTexActive				=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes_Highlighted");
		confirmNoTexActive				=ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No_Highlighted");
		
	}
	
	/// <summary>
	/// Backdrop alpha is 0.85 in sparring mode and 0.5 otherwise; alpha is set back to 1 before the
	/// menu is drawn. The menus are coroutines so a button can wait before loading a scene, and
	/// StartCoroutine runs them up to their first yield inside this call, so their GUI calls still
	/// happen during the current GUI pass.
	/// </summary>
	public virtual void DrawGUI(){
		if(Global.instance.IsSparringMode()){
			float dstAlpha;
			dstAlpha=0.85f;
			Color oldC=GUI.color;
			oldC.a=dstAlpha;
			GUI.color=oldC;
		}else{
			float dstAlpha;
			dstAlpha=0.5f;
			Color oldC=GUI.color;
			oldC.a=dstAlpha;
			GUI.color=oldC;
		}
		
		GUI.DrawTexture(new Rect(0,0,2000,2000),tex,ScaleMode.StretchToFill,true);
		
		int dst=1;
		Color oldColor=GUI.color;
		oldColor.a=dst;
		GUI.color=oldColor;
			
		if(showSetting)
			DrawSetting();
		else if(isTrainingMenu)
			StartCoroutine_Auto(DrawTrainingMenu());
		else
			StartCoroutine_Auto(DrawNormalMenu());
	}
	
	/// <summary>
	/// With a keypad ready, btnGroup draws and handles the buttons; otherwise each button is drawn
	/// and tested here by hand. While isShowConfirm is set, the confirm dialog takes the place of
	/// the buttons.
	/// </summary>
	public IEnumerator DrawNormalMenu(){
		if(!isShowConfirm){
			if(KeyPadManager.IsKeyPadReady()){
				btnGroup.Draw();
			}else{
				Rect buttonPos=new Rect((Screen.width-resumeButtonTex.width)/2,138,resumeButtonTex.width, resumeButtonTex.height);
		
				Utility.SetButtonTex(customStyle,resumeButtonTex,resumeButtonTexActive);
				// && binds tighter than ||, so loadNextScene only gates the P key here, not the
				// click.
				if(GUI.Button(buttonPos,string.Empty,customStyle) || Input.GetKeyDown(KeyCode.P) && !loadNextScene){
					Resume();
					UISoundMgr.Instance().PlayButtonClicked();
				}
				Utility.SetButtonTex(customStyle,null,null);
				
				
				buttonPos.y+=pauseButtonSpaceY;
				Utility.SetButtonTex(customStyle,reselectButtonTex,reselectButtonTexActive);
				if(GUI.Button(buttonPos,string.Empty,customStyle) && !loadNextScene){
					UISoundMgr.Instance().PlayButtonClicked();
					
					// Same branching as the keypad Reselect: arcade asks for confirmation, other
					// modes leave at once after 0.75 s.
					if(Global.instance.GetCurMode()==GameMode.GM_Arcade){
						isShowConfirm=true;
						confirmForQuit=false;
					}else{
						loadNextScene=true;
						this.enabled=false;
						yield return new WaitForSeconds(0.75f);
						Application.LoadLevel(Global.IsBigScreen()?"CharacterSelect_Big":"CharacterSelect");
					}
				}
				Utility.SetButtonTex(customStyle,null,null);
				
				buttonPos.y+=pauseButtonSpaceY;
				Utility.SetButtonTex(customStyle,settingButtonTex,settingButtonTexActive);
				if(GUI.Button(buttonPos,string.Empty,customStyle) && !loadNextScene){
					UISoundMgr.Instance().PlayButtonClicked();
					Setting();
				}
				Utility.SetButtonTex(customStyle,null,null);
				
				buttonPos.y+=pauseButtonSpaceY;
				Utility.SetButtonTex(customStyle,quitButtonTex,quitButtonTexActive);
				if(GUI.Button(buttonPos,string.Empty,customStyle) && !loadNextScene){
					UISoundMgr.Instance().PlayButtonClicked();
					isShowConfirm=true;
					confirmForQuit=true;
				}
				Utility.SetButtonTex(customStyle,null,null);
			}
		}else{
			// No confirm dialog is drawn while the settings page is open.
			if(!showSetting)
				StartCoroutine_Auto(ShowQuitConfirm());
		}
	}
	
	
	/// <summary>
	/// Pushes the edited training options into the mode logic before the fight resumes.
	/// </summary>
	public virtual void ResumeTrain(){
		ApplyTrainingSetting();
		
		btnGroup.enabled=false;
		GameManager.instance.ResumeFight();
	}
	/// <summary>
	/// Lays out rows from y 35 downward: the setting rows are a step apart, with an extra 10 before
	/// the first setting row and before reselect. With step 55 that gives 35, 100, 155, 210, 275,
	/// 330, 385; with step 70 on big screens, 35, 115, 185, 255, 335, 405, 475. The starting alpha
	/// is saved and restored at the end.
	/// </summary>
	public IEnumerator DrawTrainingMenu(){
		
		if(!isShowConfirm){
			
			if(KeyPadManager.IsKeyPadReady())
				btnGroup.Draw();
				
			//draw resume button
			float olda=GUI.color.a;
			
			float y=35;
			
			Rect buttonPos=new Rect((Screen.width-trainResumeButtonTex.width)/2,
									y,
									trainResumeButtonTex.width,  trainResumeButtonTex.height);
		
			Utility.SetButtonTex(customStyle,trainResumeButtonTex,trainResumeButtonTexActive);
			if(GUI.Button(buttonPos,string.Empty,customStyle) && !loadNextScene){
				ResumeTrain();
				UISoundMgr.Instance().PlayButtonClicked();
			}
			Utility.SetButtonTex(customStyle,null,null);
			
			//draw train mode setting items
			y+=trainButtonSpaceY+10;
			
			// Label and option columns sit at x 80 and 520; big screens shift both right by 112.
			int lablex=80;
			int settingx=520;
			if(Global.IsBigScreen()){
				lablex+=64+48;
				settingx+=64+48;
			}
			
			Rect labelPos=new Rect(lablex,	y,	instructionLabelTex.width,	instructionLabelTex.height);
			GUI.Label(labelPos,instructionLabelTex,customStyle);
			
			Texture2D tex=!isTrainInstructionOn?instructionSettingTex[1]:instructionSettingTex[0];
			buttonPos.x=settingx;
			// Option images sit 13 px below their label's top edge.
			buttonPos.y=y+13;
			buttonPos.width=tex.width;
			buttonPos.height=tex.height;
			if(GUI.Button(buttonPos,tex,customStyle) && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				isTrainInstructionOn=!isTrainInstructionOn;
			}
			
			// Dimming cascades down the rows: instructions on draws the following rows at alpha
			// 0.5, and COM passive does the same from the difficulty row. Both set alpha to 0.5
			// directly, without multiplying.
			if(isTrainInstructionOn){
				float dstAlpha;
				dstAlpha=0.5f;
				Color oldC=GUI.color;
				oldC.a=dstAlpha;
				GUI.color=oldC;
			}
			
			y+=trainButtonSpaceY;
			labelPos=new Rect(lablex,	y,	comActionLabelTex.width,	comActionLabelTex.height);
			GUI.Label(labelPos,comActionLabelTex,customStyle);
			
			tex=!isComActive?comActionSettingTex[1]:comActionSettingTex[0];
			buttonPos.y=y+13;
			buttonPos.width=tex.width;
			buttonPos.height=tex.height;
			// The button still draws while instructions are on, but clicks are ignored, matching
			// UpdateTrainItemState for the keypad.
			if(GUI.Button(buttonPos,tex,customStyle) && !isTrainInstructionOn && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				isComActive=!isComActive;
			}
			
			if(!isComActive){
				float dstAlpha;
				dstAlpha=0.5f;
				Color oldC=GUI.color;
				oldC.a=dstAlpha;
				GUI.color=oldC;
			}
			
			y+=trainButtonSpaceY;
			labelPos=new Rect(lablex,	y,	comDifficultyLabelTex.width,	comDifficultyLabelTex.height);
			GUI.Label(labelPos,comDifficultyLabelTex,customStyle);
			
			tex=(comDifficulty== GameDifficulty.Easy)?comDifficultySettingTex[0]:((comDifficulty== GameDifficulty.Normal)?comDifficultySettingTex[1]:comDifficultySettingTex[2]);
			buttonPos.y=y+13;
			buttonPos.width=tex.width;
			buttonPos.height=tex.height;
			// Difficulty only cycles when instructions are off and COM is active.
			if(GUI.Button(buttonPos,tex,customStyle) && !isTrainInstructionOn && isComActive && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				if(comDifficulty== GameDifficulty.Hard)
					comDifficulty= GameDifficulty.Easy;
				else
					comDifficulty=(GameDifficulty)((int)comDifficulty+1);
			}
			
			
			// Full alpha again for the bottom buttons, whatever dimming was applied above.
			int dst=1;
			Color oldColor=GUI.color;
			oldColor.a=dst;
			GUI.color=oldColor;
			
			
			buttonPos.x=(Screen.width-trainReselectButtonTex.width)/2;
			y+=trainButtonSpaceY+10;
			buttonPos.y=y;
			buttonPos.width=trainReselectButtonTex.width;
			buttonPos.height=trainReselectButtonTex.height;
			Utility.SetButtonTex(customStyle,trainReselectButtonTex,trainReselectButtonTexActive);
			// Reselect from the training menu leaves directly, with no confirm dialog.
			if(GUI.Button(buttonPos,string.Empty,customStyle)  && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				
				loadNextScene=true;
				this.enabled=false;
				yield return new WaitForSeconds(0.75f);
				Application.LoadLevel(Global.IsBigScreen()?"CharacterSelect_Big":"CharacterSelect");
			}
			Utility.SetButtonTex(customStyle,null,null);
			
			y+=trainButtonSpaceY;
			buttonPos.y=y;
			
			buttonPos.x=(Screen.width-trainSettingButtonTex.width)/2;
			buttonPos.width=trainSettingButtonTex.width;
			buttonPos.height=trainSettingButtonTex.height;
			Utility.SetButtonTex(customStyle,trainSettingButtonTex,trainSettingButtonTexActive);
			if(GUI.Button(buttonPos,string.Empty,customStyle)  && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				Setting();
			}
			Utility.SetButtonTex(customStyle,null,null);
			
			
			buttonPos.x=(Screen.width-trainQuitButtonTex.width)/2;
			y+=trainButtonSpaceY;
			buttonPos.y=y;
			buttonPos.width=trainQuitButtonTex.width;
			buttonPos.height=trainQuitButtonTex.height;
			Utility.SetButtonTex(customStyle,trainQuitButtonTex,trainQuitButtonTexActive);
			if(GUI.Button(buttonPos,string.Empty,customStyle) && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				// confirmForQuit is not set here, so Yes follows whatever value it already holds
				// (true initially and after a keypad Quit).
				isShowConfirm=true;
			}
			Utility.SetButtonTex(customStyle,null,null);
			
			oldColor=GUI.color;
			oldColor.a=olda;
			GUI.color=oldColor;
		}else{
			StartCoroutine_Auto(ShowQuitConfirm());
		}
	}
	
	/// <summary>
	/// Question at y 200, with Yes centred 80 px left of the middle and No 80 px right, both at y
	/// 280. Yes clears the profile's resume flag, saves it, quits the fight, waits 0.75 s and loads
	/// MainMenu or character select based on confirmForQuit. No just clears isShowConfirm so the
	/// menu returns next frame.
	/// </summary>
	public IEnumerator ShowQuitConfirm(){
		GUI.Label(		new Rect((Screen.width-confirmQuestionTex.width)/2,200,
								confirmQuestionTex.width,confirmQuestionTex.height),
					confirmQuestionTex,customStyle);
			
		if(KeyPadManager.IsKeyPadReady()){
			confirmSelector.Draw();
		}else{
			Utility.SetButtonTex(customStyle,confirmYesTex,confirmYesTexActive);
			if(GUI.Button(new Rect(Screen.width/2-confirmYesTex.width/2-80,280,confirmYesTex.width,confirmYesTex.height),
							string.Empty
							,customStyle)  && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				
				if(confirmForQuit){
					Profile.Instance().SetCanResume(false);
					Profile.Instance().Save();
					
					loadNextScene=true;
					this.enabled=false;
					
					GameManager.instance.QuitFight();
					yield return new WaitForSeconds(0.75f);
					Application.LoadLevel("MainMenu");
				}else{
					Profile.Instance().SetCanResume(false);
					Profile.Instance().Save();
					
					loadNextScene=true;
					this.enabled=false;
					
					GameManager.instance.QuitFight();
					yield return new WaitForSeconds(0.75f);
					
					Application.LoadLevel(Global.IsBigScreen()?"CharacterSelect_Big":"CharacterSelect");
				}
				this.enabled=false;
				yield break;
			}
			Utility.SetButtonTex(customStyle,null,null);
			
			Utility.SetButtonTex(customStyle,confirmNoTex,confirmNoTexActive);
			if(GUI.Button(new Rect(Screen.width/2-confirmNoTex.width/2+80,280,confirmNoTex.width,confirmNoTex.height),
							string.Empty
							,customStyle) && !loadNextScene){
				UISoundMgr.Instance().PlayButtonClicked();
				isShowConfirm=false;
			}
			Utility.SetButtonTex(customStyle,null,null);
		}
	}
	
	/// <summary>
	/// Enabling the component triggers OnEnable, which builds the GUI the first time. Multi-touch
	/// is off while paused, and HidePauseMenu turns it back on.
	/// </summary>
	public virtual void ShowPauseMenu(){
		this.enabled=true;
		
		if(isTrainingMenu){
			SparringMode singleFightGM=(SparringMode)GameManager.instance.GetModeLogic();
			
			// Copies the live sparring options so the menu opens showing the current values.
			isTrainInstructionOn=singleFightGM.isInsructionOn;
			isComActive=singleFightGM.isComActive;
			comDifficulty=singleFightGM.comDifficulty;
		}
		
		Input.multiTouchEnabled=false;
	}
	
	/// <summary>
	/// Disables the component and calls InputManager.ControlTypeSwitched before multi-touch is
	/// turned back on.
	/// </summary>
	public virtual void HidePauseMenu(){
		this.enabled=false;
		InputManager.Instance().ControlTypeSwitched();
		
		Input.multiTouchEnabled=true;
	}
	
	/// <summary>
	/// When instructions go from off in the mode to on in the menu, P2 is stopped and set idle, and
	/// the instruction display starts on the mode object. When the menu has them off, the input
	/// flash is stopped. If they were already on, neither branch runs. All three options are then
	/// copied and the COM AI is updated.
	/// </summary>
	public virtual void ApplyTrainingSetting(){
		SparringMode singleFightGM=(SparringMode)GameManager.instance.GetModeLogic();

		if(!singleFightGM.isInsructionOn && isTrainInstructionOn){
			GameManager.instance.GetPlayer(PlayerID.PID_P2).StopMove();
			GameManager.instance.GetPlayer(PlayerID.PID_P2).DoIdle();
			singleFightGM.StartCoroutine_Auto(singleFightGM.StartDisplayInstructions());
		}else if(!isTrainInstructionOn)
			InputManager.Instance().StopFlash();
		
		InputManager.Instance().RecoverTransparent();
		
		singleFightGM.isInsructionOn=isTrainInstructionOn;
		singleFightGM.isComActive=isComActive;
		singleFightGM.comDifficulty=comDifficulty;
		singleFightGM.UpdateComAI();
	}
	
	/// <summary>
	/// Order of checks: the keypad confirm dialog first, then settings input, then the training row
	/// gating. The Start key check below runs after these in every state, so Start resumes even
	/// with the dialog or settings page open.
	/// </summary>
	public virtual void Update(){
		
		if(KeyPadManager.IsKeyPadReady() && isShowConfirm){
			confirmSelector.UpdateInput();
			int confirmResult=confirmSelector.confirmResult;
			if(confirmResult==(int)ConfirmResult.eYes)
			{
				// ConfirmQuit disables this component at once, so Update stops running after this
				// frame.
				StartCoroutine_Auto(ConfirmQuit());
			}else if(confirmResult==(int)ConfirmResult.eNo){
				isShowConfirm=false;
			}
			
		}else if(showSetting){
			if(justEnterSetting){
				justEnterSetting=false;
				return;
			}
			
			UpdateSettingInput();
		}else if(isTrainingMenu){
			UpdateTrainItemState();
		}
		
		if(KeyPadManager.IsKeyPadReady() && KeyPadManager.Instance().GetKeyUp(KeyPadButtonID.Start)){
			if(isTrainingMenu)
				ResumeTrain();
			else
				Resume();
			
			UISoundMgr.Instance().PlayButtonClicked();
		}
		
	}
	
	/// <summary>
	/// Keypad-only handling for the settings rows; touch edits happen in DrawSetting. The hold
	/// timer only builds up while the same direction is still held and resets on release.
	/// </summary>
	public virtual void UpdateSettingInput(){
		settingSelector.enabled=KeyPadManager.IsKeyPadReady();
		if(!settingSelector.enabled){
			return;
		}
		
		if(adjustKeyPressed){
			if(KeyPadManager.Instance().GetKey(pressedLeftAdjust?KeyPadButtonID.Left:KeyPadButtonID.Right)){
				adjustKeyPressTime+=Time.deltaTime;
			}else{
				adjustKeyPressed=false;
				adjustKeyPressTime=0;
			}
		}
		
		
		// Example of a hold: pressing Right on the music row and holding it for 0.5 s gives +1 on
		// the press, then +1 at 0.2 s and +1 at 0.4 s, for +3 in total before the clamp.
		int curSelectID=settingSelector.selectedID;
		if(curSelectID==0){
			if(KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm)){
				UISoundMgr.Instance().PlayButtonClicked();
				
				isRumbleOn=!isRumbleOn;
				
				if(isRumbleOn)
					iPhoneUtils.Vibrate();
			}
		}else if(curSelectID==1){
			// Either direction toggles, since ChangeCT flips between two types.
			if(KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left) || KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right))
				ChangeCT();
			
		}else if(curSelectID==2){
// volumn-----BEGIN		
			if(KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)){
				pressedLeftAdjust=true;
				adjustKeyPressed=true;
				adjustKeyPressTime=0;
				
				musicLevel-=1;
			}
			if(KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)){
				pressedLeftAdjust=false;
				adjustKeyPressed=true;
				adjustKeyPressTime=0;
				
				musicLevel+=1;
			}
			if(adjustKeyPressTime>=adjustRepeatTime){
				adjustKeyPressTime-=adjustRepeatTime;
				
				musicLevel+=pressedLeftAdjust?-1:1;
			}
			
			// Clamping after the step keeps the level in 0..20 even when held past either end; the
			// volume is then level/20.
			musicLevel=Mathf.Clamp(musicLevel,0,20);
			musicVolume=musicLevel/20.0f;
// volumn-----END
		}else if(curSelectID==3){
// volumn-----BEGIN		
			if(KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)){
				pressedLeftAdjust=true;
				adjustKeyPressed=true;
				adjustKeyPressTime=0;
				
				effectLevel-=1;
			}
			if(KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)){
				pressedLeftAdjust=false;
				adjustKeyPressed=true;
				adjustKeyPressTime=0;
				
				effectLevel+=1;
			}
			if(adjustKeyPressTime>=adjustRepeatTime){
				adjustKeyPressTime-=adjustRepeatTime;
				
				effectLevel+=pressedLeftAdjust?-1:1;
			}
			
			effectLevel=Mathf.Clamp(effectLevel,0,20);
			effectVolume=effectLevel/20.0f;
			Debug.Log("Effect:"+effectLevel/20.0f);
// volumn-----END
		}else if(curSelectID==4){
			if(KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm)){
				UISoundMgr.Instance().PlayButtonClicked();
				
				UpdateSetting();
				
				// UpdateSetting saves the values now, and HideSetting closes the page one frame
				// later.
				StartCoroutine_Auto(HideSetting());
			}
		}
		
	}
	/// <summary>
	/// Keypad Yes path; it does the same profile save, fight quit and delayed scene load as the
	/// touch Yes in ShowQuitConfirm.
	/// </summary>
	public IEnumerator ConfirmQuit(){
		loadNextScene=true;
		this.enabled=false;
		
		Profile.Instance().SetCanResume(false);
		Profile.Instance().Save();
		GameManager.instance.QuitFight();
		
		if(confirmForQuit){
			yield return new WaitForSeconds(0.75f);
			Application.LoadLevel("MainMenu");
		}else{
			yield return new WaitForSeconds(0.75f);
			 Application.LoadLevel(Global.IsBigScreen()?"CharacterSelect_Big":"CharacterSelect");
		}
	}
	
	/// <summary>
	/// Loads Volumn1..Volumn20 into indices 0..19, so level n is shown by volumeValue[n-1].
	/// </summary>
	public void LoadVolumeValueTex(){
		volumeValue=new Texture2D[20];
		for(int i=1;i<21;i++)
			volumeValue[i-1]=(Texture2D)Loader.Load("Volumn"+i);
	}
	
	/// <summary>
	/// Draws the background and the fill for curVal clamped to 0..20, then a slider over the same
	/// rect using customSkin's scrollbar styles. The slider's float value is cut to an int on
	/// return, so dragging to 12.7 returns 12.
	/// </summary>
	public virtual int ShowSoundAdjust(Vector2 pos,int curVal){
		GUI.Label(new Rect(pos.x,pos.y,volumeBG.width,volumeBG.height),volumeBG,customStyle);
		
		if(curVal<0) curVal=0;
		if(curVal>20) curVal=20;
		
		if(curVal>0){
			GUI.DrawTexture(new Rect(pos.x-1,pos.y,
									volumeValue[curVal-1].width,
									volumeValue[curVal-1].height),
							volumeValue[curVal-1]);
		}
		//volumn-----BEGIN
		GUISkin oldSkin=GUI.skin;
		int adjVal=(int)GUI.HorizontalSlider(new Rect(pos.x,pos.y,volumeBG.width,volumeBG.height),
										curVal,
										0.0f,
										20.0f,
										customSkin.horizontalScrollbar,
										customSkin.horizontalScrollbar);
		
		GUI.skin=oldSkin;
		
		return adjVal;
		//volumn-----END
	}
	
	/// <summary>
	/// Display-only version for keypad play; it does not clamp, so level must already be within
	/// 0..20 to index volumeValue.
	/// </summary>
	public virtual void ShowSoundLevel(Vector2 pos,int level){
		//volumn-----BEGIN
		
		GUI.Label(new Rect(pos.x,pos.y,volumeBG.width,volumeBG.height),volumeBG,customStyle);
		
		if(level>0){
			GUI.DrawTexture(new Rect(pos.x-1,pos.y,
									volumeValue[level-1].width,
									volumeValue[level-1].height),
							volumeValue[level-1]);
		}
		//volumn-----END	
	}
	
	/// <summary>
	/// Opens the settings page and turns keypad focus from the menu to the settings rows. Volumes
	/// become levels by truncation: 0.66*20 = 13.2 gives 13. The settings textures are loaded again
	/// on every entry.
	/// </summary>
	public virtual void Setting(){
		justEnterSetting=true;
		btnGroup.enabled=false;
		settingSelector.enabled=true;
		
		showSetting=true;
		
		
		
		isRumbleOn=Profile.Instance().GetRumbleSetting();

		
		
		musicVolume=Profile.Instance().GetMusicVolume();
		musicLevel=(int)(musicVolume*20);
	
		effectVolume=Profile.Instance().GetEffectVolume();
		effectLevel=(int)(effectVolume*20);

	
		
		
		rumbleLabel=ResMgr.LoadRes("ML/Settings/SettingsRumble");
		rumbleSettingTex=new Texture2D[2];
		rumbleSettingTex[0]=ResMgr.LoadRes("ML/Settings/SettingsRumbleUnchecked");
		rumbleSettingTex[1]=ResMgr.LoadRes("ML/Settings/SettingsRumbleChecked");
		
		
		musicLabel=ResMgr.LoadRes("ML/Settings/SettingsMusic");
		effectLabel=ResMgr.LoadRes("ML/Settings/SettingsEffects");
		
		volumeBG=ResMgr.LoadRes("ML/Settings/VolumnBG");
		LoadVolumeValueTex();
		
		ctLabel=ResMgr.LoadRes("ML/Settings/SettingsControl");
		// Sized by ControlType.Count and indexed by (int)curControlType, so index 0 must be
		// JoyStick and index 1 DPad.
		ctSettingTex=new Texture2D[(int)ControlType.Count];
		ctSettingTex[0]=ResMgr.LoadRes("ML/Settings/SettingsControl_Joystick");
		ctSettingTex[1]=ResMgr.LoadRes("ML/Settings/SettingsControl_D-Pad");
		
		backButtonTex=ResMgr.LoadRes("ML/Settings/SettingsBackButton");
		backButtonTexActive=ResMgr.LoadRes("ML/Settings/SettingsBackButton_Highlighted");
		difficultyLeftArrow=ResMgr.LoadRes("ML/Settings/Settings_DecreaseDifficulty");
		difficultyLeftArrowActive=ResMgr.LoadRes("ML/Settings/Settings_DecreaseDifficulty_Highlighted");
		difficultyRightArrow=ResMgr.LoadRes("ML/Settings/Settings_IncreaseDifficulty");
		difficultyRightArrowActive=ResMgr.LoadRes("ML/Settings/Settings_IncreaseDifficulty_Highlighted");
		
		curControlType=Profile.Instance().GetControlType();
		
		// The control image is centred at 65% of the screen width; each arrow sits 20 px beyond
		// half the joystick image's width on its side.
		ctrlSettingX=Screen.width*0.65f;
		ctPreBtnX=ctrlSettingX-ctSettingTex[0].width/2-20-difficultyLeftArrow.width;
		ctNextBtnX=ctrlSettingX+ctSettingTex[0].width/2+20;
	}
	
	/// <summary>
	/// Labels are right-aligned to settingLabelPos.x and step down by labelSpace per row. It ends
	/// with UpdateSetting, so Profile and the sound volumes follow every edit while the page is
	/// open.
	/// </summary>
	public virtual void DrawSetting(){
		if(KeyPadManager.IsKeyPadReady())
			settingSelector.Draw();
		
		Rect labelRect=new Rect();
		
		//rumble
		labelRect.x=settingLabelPos.x-rumbleLabel.width;
		labelRect.y=settingLabelPos.y-12;
		labelRect.width=rumbleLabel.width;
		labelRect.height=rumbleLabel.height;
		GUI.Label(labelRect,rumbleLabel,customStyle);
		
		Texture2D tempTex=!isRumbleOn?rumbleSettingTex[0]:rumbleSettingTex[1];
		if(GUI.Button(new Rect(settingLabelPos.x+200,labelRect.y-15,tempTex.width,tempTex.height),
						tempTex			,customStyle)){
			UISoundMgr.Instance().PlayButtonClicked();
			
			isRumbleOn=!isRumbleOn;
			if(isRumbleOn)
				iPhoneUtils.Vibrate();
		}
		
		// The touch arrows for control type are inactive while a keypad is ready.
		GUI.enabled=!KeyPadManager.IsKeyPadReady();
			// ControlType
			labelRect.x=settingLabelPos.x-ctLabel.width;
			labelRect.y+=labelSpace;
			labelRect.width=ctLabel.width;
			labelRect.height=ctLabel.height;
			GUI.Label(labelRect,ctLabel,customStyle);
			
			Utility.SetButtonTex(customStyle,difficultyLeftArrow,difficultyLeftArrowActive);
			if(GUI.Button(new Rect(ctPreBtnX,labelRect.y+6,difficultyLeftArrow.width,difficultyLeftArrow.height),
						string.Empty,customStyle))
				
				ChangeCT();
			Utility.SetButtonTex(customStyle,null,null);
			
			
			int offset=12;
			// French text with the D-pad image uses a 3 px offset instead of 12.
			if(Profile.Instance().GetMLType()==MLType.FR && curControlType== ControlType.DPad)
				offset=3;
			
			GUI.Label(new Rect(ctrlSettingX-ctSettingTex[(int)curControlType].width/2,
								labelRect.y+offset,
								ctSettingTex[(int)curControlType].width,
								ctSettingTex[(int)curControlType].height),
						ctSettingTex[(int)curControlType],customStyle);
			
			Utility.SetButtonTex(customStyle,difficultyRightArrow,difficultyRightArrowActive);
			if(GUI.Button(new Rect(ctNextBtnX,labelRect.y+6,difficultyRightArrow.width,difficultyRightArrow.height),
						  string.Empty,customStyle))
				
				ChangeCT();
			Utility.SetButtonTex(customStyle,null,null);
		GUI.enabled=true;
		
		//volumn
		labelRect.x=settingLabelPos.x-musicLabel.width;
		labelRect.y+=labelSpace;
		labelRect.width=musicLabel.width;
		labelRect.height=musicLabel.height;
		GUI.Label(labelRect,musicLabel,customStyle);
		
		
		// With a keypad only the level is shown; without one the slider edits it directly.
		if(KeyPadManager.IsKeyPadReady())
			ShowSoundLevel(new Vector2(settingLabelPos.x+100,labelRect.y-17),musicLevel);
		else{
			musicLevel=ShowSoundAdjust(new Vector2(settingLabelPos.x+100,labelRect.y-17),musicLevel);
			musicVolume=musicLevel/20.0f;
		}
		
		//effect
		labelRect.x=settingLabelPos.x-effectLabel.width;
		labelRect.y+=labelSpace;
		labelRect.width=effectLabel.width;
		labelRect.height=effectLabel.height;
		GUI.Label(labelRect,effectLabel,customStyle);		
		
		if(KeyPadManager.IsKeyPadReady())
			ShowSoundLevel(new Vector2(settingLabelPos.x+100,labelRect.y-17),effectLevel);
		else{
			effectLevel=ShowSoundAdjust(new Vector2(settingLabelPos.x+100,labelRect.y-17),effectLevel);
			effectVolume=effectLevel/20.0f;
		}
		
		labelRect.x=(Screen.width-backButtonTex.width)/2;
		labelRect.y+=labelSpace;
		labelRect.width=backButtonTex.width;
		labelRect.height=backButtonTex.height;
		Utility.SetButtonTex(customStyle,backButtonTex,backButtonTexActive);
		if(GUI.Button(labelRect,string.Empty,customStyle)){
			UISoundMgr.Instance().PlayButtonClicked();
			StartCoroutine_Auto(HideSetting());
		}
		Utility.SetButtonTex(customStyle,null,null);
		
		UpdateSetting();
	}
	
	/// <summary>
	/// Waits one frame, gives focus back to the menu, saves the settings and clears showSetting
	/// last, so DrawGUI switches back to the menu afterward.
	/// </summary>
	public IEnumerator HideSetting(){
		yield return null;
		
		justExitSetting=true;
		btnGroup.enabled=true;
		settingSelector.enabled=false;
		
		UpdateSetting();
		showSetting=false;
	}
	
	/// <summary>
	/// Sets the values in Profile without calling Save here, and sends the level-derived volumes to
	/// the UI sound manager and the game manager.
	/// </summary>
	public virtual void UpdateSetting(){
		Profile.Instance().SetRumbleSetting(isRumbleOn);
		Profile.Instance().SetMusicVolume(musicVolume);
		Profile.Instance().SetEffectVolume(effectVolume);
		
		UISoundMgr.Instance().SetVolume(musicLevel/20.0f,effectLevel/20.0f);
		GameManager.instance.SetVolume();
	}
	
	/// <summary>
	/// Flips between JoyStick and DPad and stores the choice in Profile at once; other control
	/// types are not reached.
	/// </summary>
	public virtual void ChangeCT(){
		UISoundMgr.Instance().PlayButtonClicked();
		
		curControlType=curControlType==ControlType.JoyStick?ControlType.DPad:ControlType.JoyStick;
		
		Profile.Instance().SetControlType(curControlType);
	}
	
	public virtual void Main () {
	
	}
}
