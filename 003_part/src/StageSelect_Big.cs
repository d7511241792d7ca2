/*
 * Runs a stage-selection screen whose background for each stage pans horizontally between two edge
 * positions. Stages are plain indices 0 to 3 that wrap. NextStage and PreStage feed StageChanged,
 * which swaps the background, snaps it to its start edge and restarts the pan timer. StartSlide,
 * repeated every slideInterval seconds, restarts the pan, and Update advances it through
 * UpdateStageSlide while inSlide is set. OnGUI and Update take back, confirm and arrow input;
 * enterFight blocks repeat actions while EnterFight waits and picks the next scene.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class StageSelect_Big : MonoBehaviour
{
	public Texture2D[] sceneTex;
	public Texture2D preButtonTex;
	public Texture2D preButtonTexActive;
	public Rect preButtonPos;
	public Texture2D nextButtonTex;
	public Texture2D nextButtonTexActive;
	public Rect nextButtonPos;
	public Texture2D confirmButtonTexActive;
	public Texture2D confirmButtonTex;
	public Rect confirmButtonPos;
	public Texture2D backButtonTexActive;
	public Texture2D backButtonTex;
	public Rect backButtonPos;
	public Texture2D[] stageNameTex;
	public Texture2D stageNameBarTex;
	public Rect stageNamePos;
	public Rect stageNameBarPos;
	/// <summary>
	/// Index into sceneTex and stageNameTex, kept in 0..3 by NextStage and PreStage and cast to
	/// StageID only when handed to Global.
	/// </summary>
	protected int curStageID = 0;
	public GUITexture sceneBGObj;
	protected float fadeStartTime;
	protected bool enterFight = false;
	public int stageNameBottom;
	protected Texture2D headerTex;
	public GUITexture headerGUITex;
	public GUIStyle customStyle;
	protected float slideStartTime;
	/// <summary>
	/// Seconds between StartSlide calls, and also the length of one pan.
	/// </summary>
	protected float slideInterval = 5;
	protected float startSlideWaitTime = 2;
	protected bool inSlide;
	public MyArrowSelector arrowSelector;
	
	public virtual void Awake()
	{
		sceneTex = new Texture2D[(int)StageID.Count];
		for (int i = 0; i < (int)StageID.Count; i = i + 1)
		{
			sceneTex[i] = ResMgr.LoadRes("StageSelect_Stage" + i);
		}
		InitBtnGroup();
		LoadMLRes();
		headerGUITex.texture = headerTex;
		// The header is centred horizontally on its object with a fixed y of -50.
		headerGUITex.pixelInset = new Rect(-headerTex.width / 2, -50, headerTex.width, headerTex.height);
		confirmButtonPos.width = confirmButtonTex.width;
		confirmButtonPos.height = confirmButtonTex.height;
		confirmButtonPos.x = ((float)Screen.width - confirmButtonPos.width) / 2f;
		fadeStartTime = Time.time;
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
		stageNameBottom = 525;
		// The first call used the inspector value of stageNameBottom; this one puts the name's
		// bottom edge at 525, e.g. a 60-high name gets y 465.
		UpdateStageNamePos();
	}
	
	public virtual void Start()
	{
		sceneBGObj.texture = sceneTex[curStageID];
		Rect bgInset = sceneBGObj.pixelInset;
		// Centres the background vertically on its object; the next steps size the inset to the
		// texture.
		bgInset.y = -sceneBGObj.texture.height / 2;
		sceneBGObj.pixelInset = bgInset;
		bgInset = sceneBGObj.pixelInset;
		bgInset.width = sceneBGObj.texture.width;
		sceneBGObj.pixelInset = bgInset;
		bgInset = sceneBGObj.pixelInset;
		bgInset.height = sceneBGObj.texture.height;
		sceneBGObj.pixelInset = bgInset;
		// Stages 1 and 3 start left-aligned and pan left. The others start right-aligned at x =
		// Screen.width - texture width and pan to 0.
		if (curStageID == 1 || curStageID == 3)
		{
			bgInset = sceneBGObj.pixelInset;
			bgInset.x = 0;
			sceneBGObj.pixelInset = bgInset;
		}
		else
		{
			bgInset = sceneBGObj.pixelInset;
			bgInset.x = Screen.width - sceneBGObj.texture.width;
			sceneBGObj.pixelInset = bgInset;
		}
		// The first call at delay 0 starts the pan right away; later ones restart it every
		// slideInterval seconds.
		InvokeRepeating("StartSlide", 0f, slideInterval);
	}
	
	public virtual void UpdateStageNamePos()
	{
		stageNamePos.y = (float)(stageNameBottom - stageNameTex[curStageID].height);
		stageNamePos.width = stageNameTex[curStageID].width;
		stageNamePos.height = stageNameTex[curStageID].height;
		stageNamePos.x = ((float)Screen.width - stageNamePos.width) / 2f;
	}
	
	public virtual void NextStage()
	{
		// Wraps 3 to 0, just as PreStage wraps 0 to 3.
		curStageID = (curStageID == 3) ? 0 : curStageID + 1;
		StageChanged();
	}
	
	public virtual void PreStage()
	{
		curStageID = (curStageID == 0) ? 3 : curStageID - 1;
		StageChanged();
	}
	
	public virtual void StageChanged()
	{
		UpdateStageNamePos();
		sceneBGObj.texture = sceneTex[curStageID];
		// Only x is reset; width and height keep the values Start took from the first stage's
		// texture.
		Rect bgInset = sceneBGObj.pixelInset;
		if (curStageID == 1 || curStageID == 3)
		{
			bgInset.x = 0;
		}
		else
		{
			bgInset.x = Screen.width - sceneBGObj.texture.width;
		}
		sceneBGObj.pixelInset = bgInset;
		// Clearing inSlide and restarting the repeating invoke gives the new stage a full pan from
		// its start edge. StartSlide, invoked with no delay, sets inSlide again.
		inSlide = false;
		CancelInvoke("StartSlide");
		InvokeRepeating("StartSlide", 0f, slideInterval);
	}
	
	public virtual void OnGUI()
	{
		Utility.SetButtonTex(customStyle, backButtonTex, backButtonTexActive);
		if (GUI.Button(backButtonPos, string.Empty, customStyle) && !enterFight)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			enterFight = true;
			// Back sets enterFight, so no other button acts before CharacterSelect_Big loads.
			Application.LoadLevel("CharacterSelect_Big");
		}
		Utility.SetButtonTex(customStyle, null, null);
		// Here the name bar and the name are drawn after the back button, and the name shares the
		// pulsing alpha with the confirm button.
		GUI.Label(stageNameBarPos, stageNameBarTex, customStyle);
		Color guiColor = GUI.color;
		guiColor.a = Mathf.PingPong(Time.time, 1f);
		GUI.color = guiColor;
		Utility.SetButtonTex(customStyle, confirmButtonTex, confirmButtonTexActive);
		if (GUI.Button(confirmButtonPos, string.Empty, customStyle) && !enterFight)
		{
			Global.instance.SetStageID((StageID)curStageID);
			UISoundMgr.Instance().PlayButtonClicked();
			StartCoroutine_Auto(EnterFight());
		}
		Utility.SetButtonTex(customStyle, null, null);
		GUI.Label(stageNamePos, stageNameTex[curStageID], customStyle);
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
		// Survival with a local best of at least 30 goes to SurvivalCPSelect; otherwise the test
		// scene loads.
		yield return new WaitForSeconds(0.75f);
		if (Global.instance.GetCurMode() == GameMode.GM_Survival && Profile.Instance().GetLocalBestScore() >= 30)
		{
			Application.LoadLevel("SurvivalCPSelect");
		}
		else
		{
			Application.LoadLevel("test");
		}
	}
	
	public virtual void StartSlide()
	{
		inSlide = true;
		// Resetting the start time sends the pan back to its start edge on each repeat.
		slideStartTime = Time.time;
	}
	
	public virtual void UpdateStageSlide()
	{
		if (curStageID == 1 || curStageID == 3)
		{
			// The factor runs from 0 to 1 over slideInterval and Lerp clamps it. With a 1024
			// screen and a 1500-wide texture, x goes from 0 to -476 in 5 s, e.g. -238 at 2.5 s.
			float slideX = Mathf.Lerp(0f, (float)(Screen.width - sceneBGObj.texture.width), (Time.time - slideStartTime) / slideInterval);
			Rect bgInset = sceneBGObj.pixelInset;
			bgInset.x = slideX;
			sceneBGObj.pixelInset = bgInset;
		}
		else
		{
			// Mirror of the branch above, panning from the right-aligned position to 0.
			float slideX = Mathf.Lerp((float)(Screen.width - sceneBGObj.texture.width), 0f, (Time.time - slideStartTime) / slideInterval);
			Rect bgInset = sceneBGObj.pixelInset;
			bgInset.x = slideX;
			sceneBGObj.pixelInset = bgInset;
		}
	}
	
	public virtual void LoadMLRes()
	{
		headerTex = ResMgr.LoadRes("ML/Stage Select/StageSelect_Header");
		confirmButtonTex = ResMgr.LoadRes("ML/Stage Select/StageSelect_ConfirmButton");
		confirmButtonTexActive = ResMgr.LoadRes("ML/Stage Select/StageSelect_ConfirmButton_Highlighted");
	}
	
	public virtual void InitBtnGroup()
	{
		MyGUI.Instance().ClearElements();
		// The selector is created and hidden; this class's OnGUI never calls its Draw.
		arrowSelector = new MyArrowSelector(this.gameObject, preButtonPos, new Texture2D[]{preButtonTex, preButtonTexActive}, "PreStage", nextButtonPos, new Texture2D[]{nextButtonTex, nextButtonTexActive}, "NextStage");
		MyGUI.Instance().AddElement(arrowSelector);
		arrowSelector.Hide();
	}
	
	public virtual void Update()
	{
		// The pan advances every frame while a slide is active, regardless of input.
		if (inSlide)
		{
			UpdateStageSlide();
		}
		// Cancel or Escape leaves even if EnterFight is already waiting.
		if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle) || Input.GetKeyDown(KeyCode.Escape))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			enterFight = true;
			Application.LoadLevel("CharacterSelect_Big");
		}
		if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm) && !enterFight)
		{
			Global.instance.SetStageID((StageID)curStageID);
			UISoundMgr.Instance().PlayButtonClicked();
			StartCoroutine_Auto(EnterFight());
		}
	}
}
