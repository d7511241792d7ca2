/*
 * Runs the character select screen. Awake loads localized textures and lays out headers and
 * buttons, and Start builds the small portrait grid from the profile's lock state. Each frame,
 * Update handles keypad navigation and OnGUI draws portraits, the back and confirm buttons, and
 * the normal/undead buttons. Grid slots are kept in curSelectedCharacter and, cast to CharacterID,
 * in p1ChID and p2ChID; characterIDMap turns a slot into the real character only when loading
 * portraits or handing the choice to Global. Arcade and Survival pick one fighter, while other
 * modes pick P1 then P2 through the state field, and confirming stores the picks in Global and
 * loads the next scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class CharacterSelect : MonoBehaviour
{
	protected Texture2D bg1;

	protected Texture2D bg2;

	public Texture2D header1;

	public Texture2D header2;

	public Rect headerPos1;

	public Rect headerPos2;

	/// <summary>
	/// Which player the grid assigns to during two-player picking; only the first confirm in
	/// DisplayConfirmButton moves it from SeleP1 to SeleP2.
	/// </summary>
	protected SelectState state = SelectState.SeleP1;

	public CharacterSelectInfo[] characterPortrait;

	public GUITexture bgsObj1;

	public GUITexture bgsObj2;

	public GUIStyle customStyle;

	public GUIStyle portraitButtonStyle;

	protected Texture2D[] smallPortraits;

	protected Texture2D[] smallPortraitsActive;

	public Texture2D backButtonTex;

	public Texture2D backButtonTexActive;

	public Rect backPos;

	public Texture confirmButton1Tex;

	public Texture confirmButton1TexActive;

	public Texture confirmButton2Tex;

	public Texture confirmButton2TexActive;

	public Rect confirmPos0;

	public Rect confirmPos1;

	public Texture2D emptyIntro;

	/// <summary>
	/// Computed in Awake as true for Arcade and Survival; it switches the layout, background,
	/// header and confirm flow between one pick and two.
	/// </summary>
	protected bool onlySelectOne = true;

	/// <summary>
	/// Grid slot of the highlighted portrait, or -1 for none; confirming and the normal/undead
	/// buttons need it to be set.
	/// </summary>
	protected int curSelectedCharacter = -1;

	/// <summary>
	/// Holds a grid slot cast to CharacterID, not the mapped character; CharacterID.Count means
	/// this player has not picked yet.
	/// </summary>
	protected CharacterID p1ChID = CharacterID.Count;

	protected CharacterID p2ChID = CharacterID.Count;

	protected bool p1IsZombie = false;

	protected bool p2IsZombie = false;

	/// <summary>
	/// Set when the single-pick confirm starts the fight, so clicks during the 0.75 second wait are
	/// ignored.
	/// </summary>
	protected bool enterFight = false;

	public Texture normalButtonTex;

	public Texture zombieButtonTex;

	public Rect bigPortrait0Pos;

	public Rect bigPortrait1Pos;

	public Rect bigPortrait2Pos;

	public Rect infoPos;

	public Vector2 smallPortraitStartPos;

	public float smallPortraitSpaceX = 190;

	public float smallPortraitSpaceY = 100;

	/// <summary>
	/// Slot i in the grid shows characterIDMap[i], so slot 2 is No8 and slot 3 is No4; lock checks,
	/// portrait names and the IDs given to Global all go through this table.
	/// </summary>
	protected static CharacterID[] characterIDMap = new CharacterID[] { CharacterID.No1, CharacterID.No2, CharacterID.No8, CharacterID.No4, CharacterID.No6, CharacterID.No3, CharacterID.No7, CharacterID.No5 };

	public virtual void Awake()
	{
		if (Screen.width == 854)
		{
			bigPortrait1Pos.x = bigPortrait1Pos.x + 18;
		}
		// Must run before the header rectangles are sized, since it is what assigns header1 and
		// header2.
		LoadMLRes();
		headerPos1.width = header1.width;
		headerPos1.height = header1.height;
		// Right-aligned with a 3 pixel margin and slightly above the top edge; headerPos2 below is
		// centered instead.
		headerPos1.x = Screen.width - headerPos1.width - 3;
		headerPos1.y = -15;
		headerPos2.width = header2.width;
		headerPos2.height = header2.height;
		headerPos2.x = (Screen.width - headerPos2.width) / 2;
		headerPos2.y = 10;
		UISoundMgr.Instance().enabled = true;
		if (characterPortrait.Length != (int)CharacterID.Count)
		{
			Debug.Log("The characters' portrait is incomplete!");
		}
		onlySelectOne = Global.instance.GetCurMode() == GameMode.GM_Arcade || Global.instance.GetCurMode() == GameMode.GM_Survival;
		Global.instance.ResetChararcterSelect();
		// Reads onlySelectOne, so it has to run after that flag is computed.
		ChooseBG();
		backPos.width = backButtonTex.width;
		backPos.height = backButtonTex.height;
		// Centers the two-player confirm button horizontally; confirmPos0 keeps its serialized
		// position.
		confirmPos1.x = (Screen.width - confirmButton2Tex.width) / 2;
		confirmPos0.width = confirmButton1Tex.width;
		confirmPos0.height = confirmButton1Tex.height;
		confirmPos1.width = confirmButton2Tex.width;
		confirmPos1.height = confirmButton2Tex.height;
		UISoundMgr.Instance().PlayBGM();
		if (Screen.width == 854)
		{
			smallPortraitSpaceX += 18;
			bigPortrait2Pos.x = bigPortrait2Pos.x + 30;
		}
		p1IsZombie = false;
		p2IsZombie = false;
		Profile.Instance().Save();
		MyGUI.Instance().ClearElements();
	}

	public virtual void Start()
	{
		// Builds the grid textures before the first OnGUI, which reads smallPortraits for every
		// slot.
		RefillSmallPortraits();
	}

	public virtual void Update()
	{
		if (KeyPadManager.IsKeyPadReady())
		{
			int CHARACTER_COUNT = (int)CharacterID.Count;
			if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				Application.LoadLevel("MainMenu");
			}
			// With a keypad the cursor lands on slot 0 whenever nothing is selected, including
			// right after P1 confirms in two-player mode.
			if (curSelectedCharacter == -1)
			{
				SelectCharacter(0);
			}
			// Left gives -1 and Right +1; pressing both in the same frame cancels to 0.
			int padDir = ((!KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)) ? 0 : (-1)) + ((!KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)) ? 0 : 1);
			if (padDir != 0)
			{
				// Adding CHARACTER_COUNT keeps the sum non-negative before the modulo, so with
				// eight slots moving left from slot 0 gives (0 - 1 + 8) % 8 = 7; the loop then
				// keeps stepping the same way past locked slots.
				curSelectedCharacter = (curSelectedCharacter + padDir + CHARACTER_COUNT) % CHARACTER_COUNT;
				for (; Profile.Instance().IsCharacterLock(characterIDMap[curSelectedCharacter]); curSelectedCharacter = (curSelectedCharacter + padDir + CHARACTER_COUNT) % CHARACTER_COUNT)
				{
				}
				SelectCharacter(curSelectedCharacter);
			}
			if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Up) || KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Down))
			{
				// Up and Down both jump by 4, one row of the four-column grid, wrapping: with
				// eight slots, slot 1 goes to 5 and slot 5 goes to (5 + 4) % 8 = 1.
				curSelectedCharacter = (curSelectedCharacter + 4) % CHARACTER_COUNT;
				for (; Profile.Instance().IsCharacterLock(characterIDMap[curSelectedCharacter]); curSelectedCharacter = (curSelectedCharacter + 4) % CHARACTER_COUNT)
				{
				}
				SelectCharacter(curSelectedCharacter);
			}
		}
		// Escape returns to the main menu whether or not a keypad is ready.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			Application.LoadLevel("MainMenu");
		}
	}

	/// <summary>
	/// A locked slot uses its locked texture for both states, an unlocked one its normal and
	/// highlighted pair; the arrays are cached, so lock changes appear in the grid only after this
	/// runs again.
	/// </summary>
	public virtual void RefillSmallPortraits()
	{
		smallPortraits = new Texture2D[(int)CharacterID.Count];
		smallPortraitsActive = new Texture2D[(int)CharacterID.Count];
		for (int i = 0; i < (int)CharacterID.Count; i++)
		{
			if (Profile.Instance().IsCharacterLock(characterIDMap[i]))
			{
				smallPortraits[i] = characterPortrait[i].lockedSmallPortrait;
				smallPortraitsActive[i] = characterPortrait[i].lockedSmallPortrait;
			}
			else
			{
				smallPortraits[i] = characterPortrait[i].unlockedSmallPortrait;
				smallPortraitsActive[i] = characterPortrait[i].unlockedSmallPortraitActive;
			}
		}
	}

	public virtual void OnGUI()
	{
		DisplayBigPortrait();
		DisplaySmallPortrait();
		// With a keypad the back button is only a drawn flag, and Cancle in Update does the
		// navigation.
		if (KeyPadManager.IsKeyPadReady())
		{
			MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10, 10));
		}
		else
		{
			// The shared customStyle gets the back textures only for this button and is cleared
			// afterwards, so later labels drawn with it don't pick them up.
			Utility.SetButtonTex(customStyle, backButtonTex, backButtonTexActive);
			if (GUI.Button(backPos, string.Empty, customStyle) && !enterFight)
			{
				UISoundMgr.Instance().PlayButtonClicked();
				Application.LoadLevel("MainMenu");
			}
			Utility.SetButtonTex(customStyle, null, null);
		}
		// Started on every GUI pass; Unity runs a coroutine up to its first yield inside
		// StartCoroutine, so the confirm buttons are drawn within this OnGUI call and only the
		// fight-start path actually waits.
		StartCoroutine(DisplayConfirmButton());
		if (Profile.Instance().IsUndeadUnlocked())
		{
			ShowNormalZombieButton();
		}
		// Pressing U unlocks character IDs 0 through 7 in the profile.
		if (Input.GetKeyDown(KeyCode.U))
		{
			for (int col = 0; col <= 7; col++)
			{
				Profile.Instance().UnlockCharacter((CharacterID)col);
			}
		}
		DrawHeader();
	}

	public virtual void DisplayBigPortrait()
	{
		// Portraits are drawn only once a player has picked; in single mode with no pick, the
		// empty intro is shown instead.
		if (p1ChID != CharacterID.Count || p2ChID != CharacterID.Count)
		{
			Texture fightPTex = null;
			if (onlySelectOne)
			{
				// The name is CharacterSelect_ plus the mapped character's enum name, then _Undead
				// if chosen, then a side; in single mode No4 uses its _Right image and every other
				// character _Left.
				string pName = "CharacterSelect_" + characterIDMap[((int)(p1ChID))];
				if (p1IsZombie)
				{
					pName = pName + "_Undead";
				}
				if (characterIDMap[((int)(p1ChID))] == CharacterID.No4)
				{
					pName = pName + "_Right";
				}
				else
				{
					pName = pName + "_Left";
				}
				object portraitObj = (Loader.Load(pName));
				// Loader.Load returns an object, and results that are not a Texture go through the
				// UnityScript runtime coercion before the cast.
				if (!(portraitObj is global::UnityEngine.Texture))
				{
					portraitObj = RuntimeServices.Coerce(portraitObj, typeof(UnityEngine.Texture));
				}
				fightPTex = ((Texture)(portraitObj));
				// Bottom-aligns the portrait at y 272, so a 200 pixel tall texture is placed at y
				// 72.
				bigPortrait0Pos.y = 272 - fightPTex.height;
				bigPortrait0Pos.width = fightPTex.width;
				bigPortrait0Pos.height = fightPTex.height;
				GUI.Label(bigPortrait0Pos, fightPTex, customStyle);
				// intro is indexed by grid slot, matching LoadMLRes, which loads it per index.
				infoPos.width = characterPortrait[((int)(p1ChID))].intro.width;
				infoPos.height = characterPortrait[((int)(p1ChID))].intro.height;
				GUI.Label(infoPos, characterPortrait[((int)(p1ChID))].intro, customStyle);
			}
			else
			{
				// In two-player mode P1 uses its _Left image in bigPortrait1Pos and P2 its _Right
				// image in bigPortrait2Pos.
				if (p1ChID != CharacterID.Count)
				{
					if (p1IsZombie)
					{
						object portraitObj = (Loader.Load("CharacterSelect_" + characterIDMap[((int)(p1ChID))] + "_Undead_Left"));
						if (!(portraitObj is global::UnityEngine.Texture))
						{
							portraitObj = RuntimeServices.Coerce(portraitObj, typeof(UnityEngine.Texture));
						}
						fightPTex = ((Texture)(portraitObj));
					}
					else
					{
						object portraitObj = (Loader.Load("CharacterSelect_" + characterIDMap[((int)(p1ChID))] + "_Left"));
						if (!(portraitObj is global::UnityEngine.Texture))
						{
							portraitObj = RuntimeServices.Coerce(portraitObj, typeof(UnityEngine.Texture));
						}
						fightPTex = ((Texture)(portraitObj));
					}
					bigPortrait1Pos.y = 272 - fightPTex.height;
					bigPortrait1Pos.width = fightPTex.width;
					bigPortrait1Pos.height = fightPTex.height;
					GUI.Label(bigPortrait1Pos, fightPTex, customStyle);
				}
				if (p2ChID != CharacterID.Count)
				{
					if (p2IsZombie)
					{
						object portraitObj = (Loader.Load("CharacterSelect_" + characterIDMap[((int)(p2ChID))] + "_Undead_Right"));
						if (!(portraitObj is Texture))
						{
							portraitObj = RuntimeServices.Coerce(portraitObj, typeof(UnityEngine.Texture));
						}
						fightPTex = ((Texture)(portraitObj));
					}
					else
					{
						object portraitObj = (Loader.Load("CharacterSelect_" + characterIDMap[((int)(p2ChID))] + "_Right"));
						if (!(portraitObj is Texture))
						{
							portraitObj = RuntimeServices.Coerce(portraitObj, typeof(UnityEngine.Texture));
						}
						fightPTex = ((Texture)(portraitObj));
					}
					bigPortrait2Pos.y = 272 - fightPTex.height;
					bigPortrait2Pos.width = fightPTex.width;
					bigPortrait2Pos.height = fightPTex.height;
					GUI.Label(bigPortrait2Pos, fightPTex, customStyle);
				}
			}
		}
		else if (onlySelectOne)
		{
			infoPos.width = emptyIntro.width;
			infoPos.height = emptyIntro.height;
			GUI.Label(infoPos, emptyIntro, customStyle);
		}
	}

	public virtual void DisplaySmallPortrait()
	{
		for (int i = 0; i < (int)CharacterID.Count; i++)
		{
			Rect pos = default(Rect);
			// Four columns per row: slot 5 sits in column 1, row 1.
			pos.x = smallPortraitStartPos.x + i % 4 * smallPortraitSpaceX;
			pos.y = smallPortraitStartPos.y + i / 4 * smallPortraitSpaceY;
			pos.width = smallPortraits[i].width;
			pos.height = smallPortraits[i].height;
			// For the highlighted slot the normal and active backgrounds are swapped, so its
			// highlighted image shows at rest.
			if (curSelectedCharacter == i)
			{
				portraitButtonStyle.active.background = smallPortraits[i];
				portraitButtonStyle.normal.background = smallPortraitsActive[i];
			}
			else
			{
				portraitButtonStyle.normal.background = smallPortraits[i];
				portraitButtonStyle.active.background = smallPortraitsActive[i];
			}
			// Clicks are ignored after the fight starts and on locked slots; otherwise the click
			// does what SelectCharacter does, including resetting that player's undead choice.
			if (GUI.Button(pos, string.Empty, portraitButtonStyle) && !enterFight)
			{
				UISoundMgr.Instance().PlayButtonClicked();
				if (!Profile.Instance().IsCharacterLock(characterIDMap[i]))
				{
					curSelectedCharacter = i;
					if (!onlySelectOne)
					{
						if (state == SelectState.SeleP1)
						{
							p1ChID = (CharacterID)curSelectedCharacter;
							p1IsZombie = false;
						}
						else
						{
							p2ChID = (CharacterID)curSelectedCharacter;
							p2IsZombie = false;
						}
					}
					else
					{
						p1ChID = (CharacterID)curSelectedCharacter;
						p1IsZombie = false;
					}
				}
			}
		}
	}

	public virtual IEnumerator DisplayConfirmButton()
	{
		// Mouse buttons are drawn only without a keypad; with one, the Confirm key does the same
		// work.
		bool showconfirm = !KeyPadManager.IsKeyPadReady();
		bool padconfirmpressed = KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm);
		Texture confirmButtonTex = null;
		Texture confirmButtonTexActive = null;
		if (onlySelectOne)
		{
			confirmButtonTex = confirmButton1Tex;
			confirmButtonTexActive = confirmButton1TexActive;
		}
		else
		{
			confirmButtonTex = confirmButton2Tex;
			confirmButtonTexActive = confirmButton2TexActive;
		}
		// Alpha ping-pongs between 0 and 0.5 over time to make the confirm button blink, and it is
		// set to 0.5 at the end.
		float blinkAlpha = Mathf.PingPong(Time.time, 0.5f);
		Color blinkColor = GUI.color;
		blinkColor.a = blinkAlpha;
		GUI.color = blinkColor;
		Utility.SetButtonTex(customStyle, confirmButtonTex, confirmButtonTexActive);
		// Survival goes on to stage select; other single-pick modes choose a random stage from 0
		// to StageID.Count - 1 and load the fight scene after 0.75 seconds.
		if (onlySelectOne && curSelectedCharacter != -1 && ((showconfirm && GUI.Button(confirmPos0, confirmButtonTex, customStyle)) || padconfirmpressed) && !enterFight)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			Global.instance.SetP1ID(characterIDMap[((int)(p1ChID))], p1IsZombie);
			if (Global.instance.GetCurMode() == GameMode.GM_Survival)
			{
				Application.LoadLevel("StageSelect");
			}
			else
			{
				Global.instance.SetStageID((StageID)UnityEngine.Random.Range(0, (int)StageID.Count));
				enterFight = true;
				Utility.SetButtonTex(customStyle, null, null);
				yield return new WaitForSeconds(0.75f);
				Application.LoadLevel("test");
				yield break;
			}
		}
		else
		{
			if (!onlySelectOne)
			{
				// The first confirm locks in P1 and clears the cursor; because
				// curSelectedCharacter is then -1, the P2 check below fails in the same pass, so
				// one press cannot confirm both players.
				if (state == SelectState.SeleP1 && curSelectedCharacter != -1 && ((showconfirm && GUI.Button(confirmPos1, confirmButtonTex, customStyle)) || padconfirmpressed) && !enterFight)
				{
					UISoundMgr.Instance().PlayButtonClicked();
					curSelectedCharacter = -1;
					state = SelectState.SeleP2;
				}
				// The second confirm hands both mapped IDs to Global and goes to stage select.
				if (state == SelectState.SeleP2 && curSelectedCharacter != -1 && ((showconfirm && GUI.Button(confirmPos1, confirmButtonTex, customStyle)) || padconfirmpressed) && !enterFight)
				{
					UISoundMgr.Instance().PlayButtonClicked();
					Global.instance.SetP1ID(characterIDMap[((int)(p1ChID))], p1IsZombie);
					Global.instance.SetP2ID(characterIDMap[((int)(p2ChID))], p2IsZombie);
					Application.LoadLevel("StageSelect");
				}
			}
		}
		Utility.SetButtonTex(customStyle, null, null);
		float restoreAlpha = 0.5f;
		Color restoreColor = GUI.color;
		restoreColor.a = restoreAlpha;
		GUI.color = restoreColor;
	}

	public virtual void ChooseBG()
	{
		if (onlySelectOne)
		{
			bgsObj1.enabled = true;
			bgsObj2.enabled = false;
		}
		else
		{
			bgsObj1.enabled = false;
			bgsObj2.enabled = true;
		}
	}

	public virtual void ShowNormalZombieButton()
	{
		// Both buttons act on the player currently picking; normal clears undead only when it is
		// set and undead sets it only when it is clear, so each click changes the choice at most
		// once.
		if (curSelectedCharacter != -1 && !enterFight)
		{
			Rect pos = new Rect(0, 200, normalButtonTex.width, normalButtonTex.height);
			// P1's buttons sit at x 20 on the left; P2's sit at the right edge, placed by the
			// zombie texture's width with a 10 pixel margin.
			pos.x = ((state != SelectState.SeleP1) ? (Screen.width - zombieButtonTex.width - 10) : 20);
			bool undead = ((state == SelectState.SeleP1) ? p1IsZombie : p2IsZombie);
			if (GUI.Button(pos, normalButtonTex, customStyle) && undead)
			{
				UISoundMgr.Instance().PlayButtonClicked();
				undead = false;
			}
			pos.y += 50;
			pos.width = zombieButtonTex.width;
			pos.height = zombieButtonTex.height;
			if (GUI.Button(pos, zombieButtonTex, customStyle) && !undead)
			{
				UISoundMgr.Instance().PlayButtonClicked();
				undead = true;
			}
			if (state == SelectState.SeleP1)
			{
				p1IsZombie = undead;
			}
			else if (state == SelectState.SeleP2)
			{
				p2IsZombie = undead;
			}
		}
	}

	/// <summary>
	/// Moves the cursor to slot i and records it for the player currently picking, resetting that
	/// player's undead choice to normal.
	/// </summary>
	public virtual void SelectCharacter(int i)
	{
		curSelectedCharacter = i;
		if (!onlySelectOne)
		{
			if (state == SelectState.SeleP1)
			{
				p1ChID = (CharacterID)curSelectedCharacter;
				p1IsZombie = false;
			}
			else
			{
				p2ChID = (CharacterID)curSelectedCharacter;
				p2IsZombie = false;
			}
		}
		else
		{
			p1ChID = (CharacterID)curSelectedCharacter;
			p1IsZombie = false;
		}
	}

	public virtual void LoadMLRes()
	{
		for (int i = 0; i < (int)CharacterID.Count; i++)
		{
			// Intro textures are named through the ChName enum by index, so characterPortrait
			// needs an entry for each index below CharacterID.Count.
			characterPortrait[i].intro = ResMgr.LoadRes("ML/Character Select/Character Infos/" + (ChName)i + "_Info");
		}
		emptyIntro = ResMgr.LoadRes("ML/Character Select/Character Infos/NoSelection_Info");
		confirmButton1Tex = ResMgr.LoadRes("ML/Character Select/CharacterSelect1_ConfirmButton");
		confirmButton1TexActive = ResMgr.LoadRes("ML/Character Select/CharacterSelect1_ConfirmButton_Highlighted");
		confirmButton2Tex = ResMgr.LoadRes("ML/Character Select/CharacterSelect2_ConfirmButton");
		confirmButton2TexActive = ResMgr.LoadRes("ML/Character Select/CharacterSelect2_ConfirmButton_Highlighted");
		normalButtonTex = ResMgr.LoadRes("ML/Character Select/CharacterSelect_NormalButton");
		zombieButtonTex = ResMgr.LoadRes("ML/Character Select/CharacterSelect_UndeadButton");
		header1 = ResMgr.LoadRes("ML/Character Select/CharacterSelect1_Header");
		header2 = ResMgr.LoadRes("ML/Character Select/CharacterSelect2_Header");
		bg1 = ResMgr.LoadRes("ML/Character Select/CharacterSelect1Back");
		bg2 = ResMgr.LoadRes("ML/Character Select/CharacterSelect2Back");
		bgsObj1.texture = bg1;
		// Centers each background on its GUITexture's position by offsetting the inset by half its
		// width and height.
		bgsObj1.pixelInset = new Rect(-bg1.width / 2, -bg1.height / 2, bg1.width, bg1.height);
		bgsObj2.texture = bg2;
		bgsObj2.pixelInset = new Rect(-bg2.width / 2, -bg2.height / 2, bg2.width, bg2.height);
	}

	public virtual void DrawHeader()
	{
		if (onlySelectOne)
		{
			GUI.Label(headerPos1, header1, customStyle);
		}
		else
		{
			GUI.Label(headerPos2, header2, customStyle);
		}
	}
}
