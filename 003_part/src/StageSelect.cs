/*
 * Runs a stage-selection screen that cycles from S1 to S4 and launches a fight on confirmation.
 * Awake loads one background per stage plus the header and confirm textures, then sizes and places
 * every button and label from its texture's dimensions. NextStage and PreStage wrap curStageID and
 * refresh the name position and background. OnGUI draws the on-screen buttons, or, when a keypad
 * is ready, a back flag and the arrow selector, while Update handles keypad and Escape input. The
 * enterFight flag, set by confirm or back, blocks further button actions while EnterFight waits
 * and then loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class StageSelect : MonoBehaviour
{
	/// <summary>
	/// One background per StageID value below Count, indexed by (int)curStageID.
	/// </summary>
	public Texture2D[] sceneTex;
	public Texture2D preButtonTex;
	public Texture2D preButtonTexActive;
	public Rect preButtonPos;
	public Texture2D nextButtonTex;
	public Texture2D nextButtonTexActive;
	public Rect nextButtonPos;
	protected Texture2D confirmButtonTexActive;
	protected Texture2D confirmButtonTex;
	public Rect confirmButtonPos;
	public Texture2D backButtonTexActive;
	public Texture2D backButtonTex;
	public Rect backButtonPos;
	protected Texture2D headerTex;
	public Texture2D[] stageNameTex;
	public Texture2D stageNameBarTex;
	public Rect stageNamePos;
	public Rect stageNameBarPos;
	public StageID curStageID = StageID.S1;
	public GUITexture sceneBGObj;
	public GUITexture headerGUITex;
	protected float fadeStartTime;
	protected bool enterFight = false;
	public GUIStyle customStyle;
	public MyArrowSelector arrowSelector;
	
	public virtual void Awake()
	{
		sceneTex = new Texture2D[(int)StageID.Count];
		for (int i = 0; i < (int)StageID.Count; i = i + 1)
		{
			sceneTex[i] = ResMgr.LoadRes("StageSelect_Stage" + i);
		}
		// Must run before the header and confirm textures are read just below.
		LoadMLRes();
		headerGUITex.texture = headerTex;
		// An x of minus half the width centres the header horizontally on its object; y is fixed
		// at 420.
		headerGUITex.pixelInset = new Rect(-headerTex.width / 2, 420, headerTex.width, headerTex.height);
		confirmButtonPos.width = confirmButtonTex.width;
		confirmButtonPos.height = confirmButtonTex.height;
		confirmButtonPos.x = ((float)Screen.width - confirmButtonPos.width) / 2f;
		fadeStartTime = Time.time;
		// The arrows sit 250 px either side of centre: with a 1024-wide screen and a 100-wide
		// arrow, pre x = 512 - 250 - 100 = 162 and next x = 762.
		preButtonPos.x = (float)(Screen.width / 2 - 250 - preButtonTex.width);
		preButtonPos.width = preButtonTex.width;
		preButtonPos.height = preButtonTex.height;
		nextButtonPos.x = (float)(Screen.width / 2 + 250);
		nextButtonPos.width = nextButtonTex.width;
		nextButtonPos.height = nextButtonTex.height;
		backButtonPos.width = backButtonTex.width;
		backButtonPos.height = backButtonTex.height;
		UpdateStageNamePos();
		stageNameBarPos.x = (Screen.width - stageNameBarTex.width) / 2;
		stageNameBarPos.width = stageNameBarTex.width;
		stageNameBarPos.height = stageNameBarTex.height;
		// Called last, so the selector receives the already sized arrow rects; Rect is a struct,
		// so it gets copies of their current values.
		InitBtnGroup();
	}
	
	public virtual void Start()
	{
		sceneBGObj.texture = sceneTex[(int)curStageID];
	}
	
	public virtual void UpdateStageNamePos()
	{
		stageNamePos.x = (Screen.width - stageNameTex[(int)curStageID].width) / 2;
		// Puts the name's bottom edge at y 403 whatever its height, e.g. a 60-high texture gets y
		// 343.
		stageNamePos.y = (float)(403 - stageNameTex[(int)curStageID].height);
		stageNamePos.width = stageNameTex[(int)curStageID].width;
		stageNamePos.height = stageNameTex[(int)curStageID].height;
	}
	
	public virtual void NextStage()
	{
		// Wraps S4 back to S1; the +1 step relies on S1 to S4 being consecutive enum values.
		if (curStageID == StageID.S4)
		{
			curStageID = StageID.S1;
		}
		else
		{
			curStageID = curStageID + 1;
		}
		UpdateStageNamePos();
		sceneBGObj.texture = sceneTex[(int)curStageID];
	}
	
	public virtual void PreStage()
	{
		if (curStageID == StageID.S1)
		{
			curStageID = StageID.S4;
		}
		else
		{
			curStageID = curStageID - 1;
		}
		UpdateStageNamePos();
		sceneBGObj.texture = sceneTex[(int)curStageID];
	}
	
	public virtual void OnGUI()
	{
		GUI.Label(stageNameBarPos, stageNameBarTex, customStyle);
		Color guiColor = GUI.color;
		// The alpha pulses from 0 to 1 and back every two seconds and applies to the stage name
		// here and to the confirm button further down.
		guiColor.a = Mathf.PingPong(Time.time, 1f);
		GUI.color = guiColor;
		GUI.Label(stageNamePos, stageNameTex[(int)curStageID], customStyle);
		guiColor = GUI.color;
		guiColor.a = 1;
		GUI.color = guiColor;
		// With a keypad, only the back flag and the arrow selector are drawn and the touch buttons
		// are skipped; Update still handles confirm and cancel.
		if (KeyPadManager.IsKeyPadReady())
		{
			MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10, 10));
			arrowSelector.Draw();
			return;
		}
		// customStyle is shared by all four buttons, so each one has its normal and active
		// textures passed in before drawing and nulls passed after.
		Utility.SetButtonTex(customStyle, backButtonTex, backButtonTexActive);
		// Back also sets enterFight, so no other button acts before the level loads.
		if (GUI.Button(backButtonPos, string.Empty, customStyle) && !enterFight)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			enterFight = true;
			Application.LoadLevel("CharacterSelect");
		}
		Utility.SetButtonTex(customStyle, null, null);
		guiColor = GUI.color;
		guiColor.a = Mathf.PingPong(Time.time, 1f);
		GUI.color = guiColor;
		Utility.SetButtonTex(customStyle, confirmButtonTex, confirmButtonTexActive);
		if (GUI.Button(confirmButtonPos, string.Empty, customStyle) && !enterFight)
		{
			Global.instance.SetStageID(curStageID);
			UISoundMgr.Instance().PlayButtonClicked();
			// The coroutine sets enterFight itself, and the level loads 0.75 s later.
			StartCoroutine_Auto(EnterFight());
		}
		Utility.SetButtonTex(customStyle, null, null);
		guiColor = GUI.color;
		guiColor.a = 1;
		GUI.color = guiColor;
		Utility.SetButtonTex(customStyle, nextButtonTex, nextButtonTexActive);
		if (GUI.Button(nextButtonPos, string.Empty, customStyle) && !enterFight)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			NextStage();
		}
		Utility.SetButtonTex(customStyle, null, null);
		Utility.SetButtonTex(customStyle, preButtonTex, preButtonTexActive);
		if (GUI.Button(preButtonPos, string.Empty, customStyle) && !enterFight)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			PreStage();
		}
		Utility.SetButtonTex(customStyle, null, null);
	}
	
	public virtual IEnumerator EnterFight()
	{
		enterFight = true;
		yield return new WaitForSeconds(0.75f);
		// Survival players with a local best score of at least 30 go to SurvivalCPSelect; every
		// other case loads the test scene.
		if (Global.instance.GetCurMode() == GameMode.GM_Survival && Profile.Instance().GetLocalBestScore() >= 30)
		{
			Application.LoadLevel("SurvivalCPSelect");
		}
		else
		{
			Application.LoadLevel("test");
		}
	}
	
	public virtual void InitBtnGroup()
	{
		MyGUI.Instance().ClearElements();
		// The selector gets this object, the arrow rects, their normal/active texture pairs and
		// the names of this class's PreStage and NextStage methods.
		arrowSelector = new MyArrowSelector(this.gameObject, preButtonPos, new Texture2D[]{preButtonTex, preButtonTexActive}, "PreStage", nextButtonPos, new Texture2D[]{nextButtonTex, nextButtonTexActive}, "NextStage");
		MyGUI.Instance().AddElement(arrowSelector);
		arrowSelector.Hide();
	}
	
	public virtual void Update()
	{
		// Cancel or Escape leaves for CharacterSelect even while EnterFight is waiting.
		if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle) || Input.GetKeyDown(KeyCode.Escape))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			enterFight = true;
			Application.LoadLevel("CharacterSelect");
		}
		// As with the on-screen button, enterFight blocks a second entry.
		if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm) && !enterFight)
		{
			Global.instance.SetStageID(curStageID);
			UISoundMgr.Instance().PlayButtonClicked();
			StartCoroutine_Auto(EnterFight());
		}
	}
	
	public virtual void LoadMLRes()
	{
		headerTex = ResMgr.LoadRes("ML/Stage Select/StageSelect_Header");
		confirmButtonTex = ResMgr.LoadRes("ML/Stage Select/StageSelect_ConfirmButton");
		confirmButtonTexActive = ResMgr.LoadRes("ML/Stage Select/StageSelect_ConfirmButton_Highlighted");
	}
}
