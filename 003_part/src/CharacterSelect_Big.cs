/// <summary>
/// Runs a character-select screen drawn with Unity's immediate-mode GUI. Awake loads textures, sets
/// fixed positions and picks a one-player layout (Arcade and Survival modes) or a two-player
/// layout; OnGUI then redraws the portraits, buttons and header on every GUI event. Each selection
/// slot i stands for the character characterIDMapBig[i]. p1ChID and p2ChID hold the slot index cast
/// to CharacterID, and CharacterID.Count means nothing is picked. In the two-player layout the
/// first confirm moves state from SeleP1 to SeleP2, and the second hands both mapped IDs and undead
/// flags to Global before loading the stage select scene. Keypad input in Update, clicks on the
/// small portraits and the confirm coroutine all edit the same selection fields, and enterFight
/// blocks further clicks once a fight is launched.
/// </summary>
[System.Serializable]
public class CharacterSelect_Big : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Which player the next pick applies to; it only changes in the two-player layout, so in
    /// one-player mode it stays SeleP1.
    /// </summary>
    protected SelectState state = SelectState.SeleP1;
    public CharacterSelectInfo[] characterPortrait;
    public UnityEngine.GameObject bgsObj1;
    public UnityEngine.GameObject bgsObj2;
    public UnityEngine.GUIStyle customStyle;
    public UnityEngine.GUIStyle portraitButtonStyle;
    /// <summary>
    /// Per-slot button textures rebuilt by RefillSmallPortraits from the lock state;
    /// DisplaySmallPortrait reads them each frame and Awake uses the height of slot 0 for vertical
    /// centring.
    /// </summary>
    protected UnityEngine.Texture2D[] smallPortraits;
    protected UnityEngine.Texture2D[] smallPortraitsActive;
    public UnityEngine.Texture2D backButtonTex;
    public UnityEngine.Texture2D backButtonTexActive;
    public UnityEngine.Rect backPos;
    public UnityEngine.Rect confirmPos0;
    public UnityEngine.Rect confirmPos1;
    public UnityEngine.Rect confirmPos2;
    public UnityEngine.Texture2D emptyIntro;
    protected bool onlySelectOne = true;
    /// <summary>
    /// Slot index of the highlighted portrait, or -1 when none. Confirm and the undead/normal
    /// buttons only appear when it is not -1.
    /// </summary>
    protected int curSelectedCharacter = -1;
    /// <summary>
    /// Slot index (not the mapped character) of player one's pick; CharacterID.Count is the "none
    /// yet" sentinel checked before any portrait is loaded.
    /// </summary>
    protected CharacterID p1ChID = CharacterID.Count;
    protected CharacterID p2ChID = CharacterID.Count;
    protected bool p1IsZombie;
    protected bool p2IsZombie;
    /// <summary>
    /// Set once a fight is launched so back, portrait and confirm clicks are ignored during the
    /// delay before the scene change.
    /// </summary>
    protected bool enterFight;
    protected string portraitT;
    public UnityEngine.Texture normalButtonTex;
    public UnityEngine.Texture zombieButtonTex;
    protected static float slideInterval = 0.8f;
    /// <summary>
    /// Maps selection slot order to character IDs. Every lookup of character data, portrait file
    /// names and the IDs given to Global goes through this array.
    /// </summary>
    protected CharacterID[] characterIDMapBig = new CharacterID[] {CharacterID.No1, CharacterID.No2, CharacterID.No8, CharacterID.No4, CharacterID.No6, CharacterID.No3, CharacterID.No7, CharacterID.No5};
    public UnityEngine.Texture2D header1;
    public UnityEngine.Texture2D header2;
    public UnityEngine.Rect headerPos1;
    public UnityEngine.Rect headerPos2;
    public UnityEngine.Vector2 middleP0Pos;
    public UnityEngine.Vector2 middleP1Pos;
    public UnityEngine.Vector2 middleP2Pos;
    public UnityEngine.Texture2D middleMargin;
    public UnityEngine.Rect bigPortrait0Pos;
    public UnityEngine.Rect bigPortrait1Pos;
    public UnityEngine.Rect bigPortrait2Pos;
    public UnityEngine.Rect infoPos;
    public UnityEngine.Rect scoreloopInfoPos;
    public float portraitBottom;
    public string playerName = string.Empty;
    public UnityEngine.Rect playerNamePos;
    public UnityEngine.Rect localBestScorePos;
    public UnityEngine.GUIStyle scoreloopInfoStyle;
    public UnityEngine.Vector2 smallPortraitStartPos;
    public float smallPortraitSpaceX = 190;
    public float smallPortraitSpaceY = 100;
    public UnityEngine.Texture2D confirmButtonTex;
    public UnityEngine.Texture2D confirmButtonTexActive;
    public UnityEngine.Vector2 zombieButtonPos;
    public UnityEngine.Texture2D scoreloopInfoTex;
    protected float slideStartTime;
    protected bool inSlide;
    /// <summary>
    /// Fills each slot's intro texture by the ChName at that index and loads the confirm,
    /// normal/undead and header textures. The loop writes characterPortrait[0..Count-1], so that
    /// array needs at least Count entries; the length warning in Awake only runs after this.
    /// headerPos1 is right-aligned at x = 850 and headerPos2 10 px from the right screen edge, e.g.
    /// a 300 px header on a 1024 px screen gives x = 714.
    /// </summary>
    public virtual new void LoadMLRes() {
        int i = 0;
        while (i < (int)CharacterID.Count) {
            characterPortrait[i].intro = ResMgr.LoadRes(("ML/Character Select/Character Infos/" + (ChName)i + "_Info"));
            ++i;
        }
        emptyIntro = ResMgr.LoadRes("ML/Character Select/Character Infos/NoSelection_Info");
        confirmButtonTex = ResMgr.LoadRes("ML/Character Select/CharacterSelect1_ConfirmButton");
        confirmButtonTexActive = ResMgr.LoadRes("ML/Character Select/CharacterSelect1_ConfirmButton_Highlighted");
        UnityEngine.Texture2D confirmButtonTexLeft = ResMgr.LoadRes("ML/Character Select/CharacterSelect2_ConfirmButton");
        UnityEngine.Texture2D confirmButtonTexLeftActive = ResMgr.LoadRes("ML/Character Select/CharacterSelect2_ConfirmButton_Highlighted");
        normalButtonTex = ResMgr.LoadRes("ML/Character Select/CharacterSelect_NormalButton");
        zombieButtonTex = ResMgr.LoadRes("ML/Character Select/CharacterSelect_UndeadButton");
        header1 = ResMgr.LoadRes("ML/Character Select/CharacterSelect_Header");
        header2 = header1;
        headerPos1.width = header1.width;
        headerPos1.height = header1.height;
        headerPos1.x = (850 - header1.width);
        headerPos1.y = 20;
        headerPos2.width = header2.width;
        headerPos2.height = header2.height;
        headerPos2.x = (UnityEngine.Screen.width - header2.width - 10);
        headerPos2.y = 20;
    }
    /// <summary>
    /// The order matters here. Textures load first because confirmButtonTex and backButtonTex sizes
    /// feed the rectangles below. RefillSmallPortraits must run before smallPortraits[0] is read.
    /// onlySelectOne must be decided before the start x and ChooseBG use it.
    /// </summary>
    public virtual void Awake() {
        LoadMLRes();
        UISoundMgr.Instance().enabled = true;
        LoadCharacterButtons();
        RefillSmallPortraits();
        if (characterPortrait.Length != (int)CharacterID.Count) UnityEngine.Debug.Log("The characters' portrait is incomplete!");
        // Arcade and Survival are one-player picks; every other mode uses the two-player layout.
        if (Global.instance.GetCurMode() == GameMode.GM_Arcade || Global.instance.GetCurMode() == GameMode.GM_Survival) onlySelectOne = true; else onlySelectOne = false;
        portraitT = "_1024x600";
        smallPortraitStartPos.x = (onlySelectOne ? 860 : 444);
        if (Global.instance.GetCurMode() == GameMode.GM_Survival) {
            confirmPos0.x = (831 - confirmButtonTex.width);
            confirmPos0.y = 472;
        }
        scoreloopInfoPos.x = 520;
        scoreloopInfoPos.y = 350;
        playerNamePos.x = (scoreloopInfoPos.x + 20);
        playerNamePos.y = (scoreloopInfoPos.y + 20);
        localBestScorePos.y = (scoreloopInfoPos.y + 51);
        middleP0Pos.x = 515;
        middleP2Pos.x = 850;
        infoPos.x = 540;
        infoPos.y = 375;
        confirmPos1.x = 240;
        confirmPos1.y = 545;
        confirmPos2.x = 685;
        confirmPos2.y = 520;
        // Centres the column of small portraits vertically: seven gaps of smallPortraitSpaceY plus
        // one button height. For example, (900 - 100*7 - 80) / 2 = 60 on a 900 px tall screen with
        // 80 px buttons.
        smallPortraitStartPos.y = ((UnityEngine.Screen.height - smallPortraitSpaceY * 7 - smallPortraits[0].height) / 2);
        Global.instance.ResetChararcterSelect();
        ChooseBG();
        backPos.width = backButtonTex.width;
        backPos.height = backButtonTex.height;
        confirmPos0.width = confirmButtonTex.width;
        confirmPos0.height = confirmButtonTex.height;
        confirmPos1.width = confirmButtonTex.width;
        confirmPos1.height = confirmButtonTex.height;
        confirmPos2.width = confirmButtonTex.width;
        confirmPos2.height = confirmButtonTex.height;
        UISoundMgr.Instance().PlayBGM();
        p1IsZombie = false;
        p2IsZombie = false;
        Profile.Instance().Save();
        playerName = ScoreloopManager.instance.pi_getPlayerName();
        int myBestScore = Profile.Instance().GetLocalBestScore();
    }
    /// <summary>
    /// For each slot, builds texture paths from the mapped character's portraitPath plus
    /// "ButtonLocked", "Button" or "Button_Highlighted" and the fixed resolution suffix, and stores
    /// them on that slot's CharacterSelectInfo.
    /// </summary>
    public virtual new void LoadCharacterButtons() {
        string portraitTexT = "_1024x600";
        int i = 0;
        while (i < (int)CharacterID.Count) {
            int curBigCharacterID = ((int)(characterIDMapBig[i]));
            characterPortrait[i].lockedSmallPortrait = (UnityEngine.Texture2D)Loader.Load((string.Empty + AllChData.alldata[curBigCharacterID].portraitPath + "ButtonLocked" + portraitTexT));
            characterPortrait[i].unlockedSmallPortrait = (UnityEngine.Texture2D)Loader.Load((string.Empty + AllChData.alldata[curBigCharacterID].portraitPath + "Button" + portraitTexT));
            characterPortrait[i].unlockedSmallPortraitActive = (UnityEngine.Texture2D)Loader.Load((string.Empty + AllChData.alldata[curBigCharacterID].portraitPath + "Button_Highlighted" + portraitTexT));
            ++i;
        }
    }
    /// <summary>
    /// Recreates both arrays from the current profile lock state. A locked slot uses the locked
    /// texture for both normal and active, so it shows no highlight.
    /// </summary>
    public virtual new void RefillSmallPortraits() {
        smallPortraits = new UnityEngine.Texture2D[(int)CharacterID.Count];
        smallPortraitsActive = new UnityEngine.Texture2D[(int)CharacterID.Count];
        int i = 0;
        for (; i < (int)CharacterID.Count; ++i) if (Profile.Instance().IsCharacterLock(characterIDMapBig[i])) {
            smallPortraits[i] = characterPortrait[i].lockedSmallPortrait;
            smallPortraitsActive[i] = characterPortrait[i].lockedSmallPortrait;
        } else {
            smallPortraits[i] = characterPortrait[i].unlockedSmallPortrait;
            smallPortraitsActive[i] = characterPortrait[i].unlockedSmallPortraitActive;
        }
    }
    /// <summary>
    /// Draw order sets layering: big portraits first, then close-ups, then the button column, with
    /// the header drawn last on top.
    /// </summary>
    public virtual new void OnGUI() {
        DisplayBigPortrait();
        DisplayerMiddlePortrait();
        DisplaySmallPortrait();
        // With a keypad connected only a back hint flag is drawn, and Update handles Cancel
        // instead. Otherwise a back button returns to the main menu unless a fight is already
        // starting.
        if (KeyPadManager.IsKeyPadReady()) MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new UnityEngine.Vector2(10, 10)); else {
            Utility.SetButtonTex(customStyle, backButtonTex, backButtonTexActive);
            if (UnityEngine.GUI.Button(backPos, string.Empty, customStyle) && !enterFight) {
                UISoundMgr.Instance().PlayButtonClicked();
                UnityEngine.Application.LoadLevel("MainMenu");
            }
            // Clears the shared customStyle textures so later labels drawn with it do not inherit
            // the back button images.
            Utility.SetButtonTex(customStyle, null, null);
        }
        // The coroutine's body up to its first yield runs right away inside this OnGUI call, so
        // the confirm button is drawn in the same GUI pass.
        StartCoroutine_Auto(DisplayConfirmButton());
        if (Profile.Instance().IsUndeadUnlocked()) ShowNormalZombieButton();
        // Pressing U unlocks the profile characters with IDs 0 through 7; the small portraits only
        // change after RefillSmallPortraits runs again.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.U)) {
            for (int i = 0; i <= 7; ++i) Profile.Instance().UnlockCharacter((CharacterID)i);
        }
        DrawHeader();
    }
    /// <summary>
    /// Loads close-up textures by name on every GUI event: "CharacterSelect_" + mapped character +
    /// variant + resolution suffix. One-player shows a single large right close-up; two-player
    /// draws a margin strip 10 px above the bottom edge and then each chosen player's close-up.
    /// </summary>
    public virtual new void DisplayerMiddlePortrait() {
        UnityEngine.Texture2D curMiddle = null;
        if (onlySelectOne) {
            if (p1ChID != CharacterID.Count) {
                curMiddle = (UnityEngine.Texture2D)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p1ChID))] + (p1IsZombie ? "_Undead_RightCloseUp_Large" : "_RightCloseUp_Large") + portraitT));
                UnityEngine.GUI.Label(new UnityEngine.Rect(middleP0Pos.x, middleP0Pos.y, curMiddle.width, curMiddle.height), curMiddle, customStyle);
            }
        } else {
            UnityEngine.GUI.Label(new UnityEngine.Rect(0, (UnityEngine.Screen.height - middleMargin.height - 10), middleMargin.width, middleMargin.height), middleMargin, customStyle);
            if (p1ChID != CharacterID.Count) {
                curMiddle = (UnityEngine.Texture2D)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p1ChID))] + (p1IsZombie ? "_Undead_LeftCloseUp" : "_LeftCloseUp") + portraitT));
                UnityEngine.GUI.Label(new UnityEngine.Rect(middleP1Pos.x, middleP1Pos.y, curMiddle.width, curMiddle.height), curMiddle, customStyle);
            }
            if (p2ChID != CharacterID.Count) {
                curMiddle = (UnityEngine.Texture2D)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p2ChID))] + (p2IsZombie ? "_Undead_RightCloseUp" : "_RightCloseUp") + portraitT));
                UnityEngine.GUI.Label(new UnityEngine.Rect(middleP2Pos.x, middleP2Pos.y, curMiddle.width, curMiddle.height), curMiddle, customStyle);
            }
        }
    }
    /// <summary>
    /// Each big portrait's y is portraitBottom minus its height, so portraits of different heights
    /// share one bottom line. For example, portraitBottom 600 and a 450 px texture gives y = 150.
    /// Player two's portrait sits one pixel lower.
    /// </summary>
    public virtual new void DisplayBigPortrait() {
        if (p1ChID != CharacterID.Count || p2ChID != CharacterID.Count) {
            UnityEngine.Texture currentPortrait = null;
            if (onlySelectOne) {
                currentPortrait = (UnityEngine.Texture)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p1ChID))] + (p1IsZombie ? "_Undead" : string.Empty) + "_Left" + portraitT));
                bigPortrait0Pos.y = (portraitBottom - currentPortrait.height);
                bigPortrait0Pos.width = currentPortrait.width;
                bigPortrait0Pos.height = currentPortrait.height;
                UnityEngine.GUI.Label(bigPortrait0Pos, currentPortrait, customStyle);
            } else {
                if (p1ChID != CharacterID.Count) {
                    currentPortrait = (UnityEngine.Texture)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p1ChID))] + (p1IsZombie ? "_Undead" : string.Empty) + "_Left" + portraitT));
                    bigPortrait1Pos.y = (portraitBottom - currentPortrait.height);
                    bigPortrait1Pos.width = currentPortrait.width;
                    bigPortrait1Pos.height = currentPortrait.height;
                    UnityEngine.GUI.Label(bigPortrait1Pos, currentPortrait, customStyle);
                }
                if (p2ChID != CharacterID.Count) {
                    currentPortrait = (UnityEngine.Texture)Loader.Load(("CharacterSelect_" + characterIDMapBig[((int)(p2ChID))] + (p2IsZombie ? "_Undead" : string.Empty) + "_Right" + portraitT));
                    bigPortrait2Pos.y = (portraitBottom - currentPortrait.height + 1);
                    bigPortrait2Pos.width = currentPortrait.width;
                    bigPortrait2Pos.height = currentPortrait.height;
                    UnityEngine.GUI.Label(bigPortrait2Pos, currentPortrait, customStyle);
                }
            }
        }
        // One-player mode also shows an intro panel: the empty intro before any pick, otherwise
        // the intro stored on the chosen slot.
        if (onlySelectOne) {
            UnityEngine.Texture2D curInfo = (p1ChID == CharacterID.Count ? emptyIntro : characterPortrait[(int)(p1ChID)].intro);
            // The label is drawn at the copy taken before width and height are updated, so it uses
            // the size stored on the previous call.
            UnityEngine.Rect infoPos2 = infoPos;
            infoPos.width = curInfo.width;
            infoPos.height = curInfo.height;
            UnityEngine.GUI.Label(infoPos2, curInfo, customStyle);
        }
    }
    /// <summary>
    /// Lays the slots out in one column, smallPortraitSpaceY apart, starting at
    /// smallPortraitStartPos.
    /// </summary>
    public virtual new void DisplaySmallPortrait() {
        int i = 0;
        for (; i < (int)CharacterID.Count; ++i) {
            UnityEngine.Rect pos = default(UnityEngine.Rect);
            pos.x = smallPortraitStartPos.x;
            pos.y = (smallPortraitStartPos.y + i * smallPortraitSpaceY);
            pos.width = smallPortraits[i].width;
            pos.height = smallPortraits[i].height;
            // For the selected slot the normal and active backgrounds are swapped, so its
            // highlighted texture shows while it is not being pressed.
            if (curSelectedCharacter == i) {
                portraitButtonStyle.active.background = smallPortraits[i];
                portraitButtonStyle.normal.background = smallPortraitsActive[i];
            } else {
                portraitButtonStyle.normal.background = smallPortraits[i];
                portraitButtonStyle.active.background = smallPortraitsActive[i];
            }
            if (UnityEngine.GUI.Button(pos, string.Empty, portraitButtonStyle) && !enterFight) {
                UISoundMgr.Instance().PlayButtonClicked();
                {
                    // Clicking a locked slot still plays the click sound but changes no selection.
                    // A new pick always resets that player's undead flag to normal.
                    if (!Profile.Instance().IsCharacterLock(characterIDMapBig[i])) {
                        curSelectedCharacter = i;
                        if (onlySelectOne) {
                            p1ChID = ((CharacterID)(curSelectedCharacter));
                            p1IsZombie = false;
                        } else if (state == SelectState.SeleP1) {
                            p1ChID = ((CharacterID)(curSelectedCharacter));
                            p1IsZombie = false;
                        } else {
                            p2ChID = ((CharacterID)(curSelectedCharacter));
                            p2IsZombie = false;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fades GUI alpha between 0.25 and 0.5 with Time.time, e.g. 0.25 + PingPong(0.1, 0.25) = 0.35,
    /// then draws the confirm button for the current mode. A keypad Confirm press counts as a
    /// click, and the on-screen button is hidden while a keypad is ready.
    /// </summary>
    public virtual new System.Collections.IEnumerator DisplayConfirmButton() {
        bool showconfirm = !KeyPadManager.IsKeyPadReady();
        float blinkAlpha = 0.25f + UnityEngine.Mathf.PingPong(UnityEngine.Time.time, 0.25f);
        UnityEngine.Color blinkColor = UnityEngine.GUI.color;
        blinkColor.a = blinkAlpha;
        UnityEngine.GUI.color = blinkColor;
        UnityEngine.Rect pos = default(UnityEngine.Rect);
        if (Global.instance.GetCurMode() == GameMode.GM_Arcade || Global.instance.GetCurMode() == GameMode.GM_Survival) pos = confirmPos0; else {
            pos = confirmPos1;
            // Player two's confirm button mirrors player one's about the screen centre. With a
            // 1024 px screen, x = 240 and a 200 px button, it lands at 1024 - 240 - 200 = 584.
            if (state == SelectState.SeleP2) pos.x = (UnityEngine.Screen.width - confirmPos1.x - confirmButtonTex.width);
        }
        bool padconfirmpressed = KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm);
        Utility.SetButtonTex(customStyle, confirmButtonTex, confirmButtonTexActive);
        // The one-player confirm always uses confirmPos0, not pos. Survival goes to stage select;
        // other one-player modes pick a random stage, set enterFight and wait 0.75 s before
        // loading the fight scene.
        if (onlySelectOne && curSelectedCharacter != -1) if ((showconfirm && UnityEngine.GUI.Button(confirmPos0, confirmButtonTex, customStyle)) || padconfirmpressed) if (!enterFight) {
            UISoundMgr.Instance().PlayButtonClicked();
            Global.instance.SetP1ID(characterIDMapBig[((int)(p1ChID))], p1IsZombie);
            if (Global.instance.GetCurMode() == GameMode.GM_Survival) {
                UnityEngine.Application.LoadLevel("StageSelect_Big");
            } else {
                Global.instance.SetStageID(((StageID)(UnityEngine.Random.Range(0, (int)StageID.Count))));
                enterFight = true;
                yield return new UnityEngine.WaitForSeconds(0.75f);
                UnityEngine.Application.LoadLevel("test");
            }
        }
        if (!onlySelectOne) {
            // Confirming player one resets curSelectedCharacter to -1. That makes the SeleP2 check
            // just below fail in the same call, so one click or pad press cannot confirm both
            // players at once.
            if (state == SelectState.SeleP1 && curSelectedCharacter != -1) if ((showconfirm && UnityEngine.GUI.Button(pos, confirmButtonTex, customStyle)) || padconfirmpressed) if (!enterFight) {
                UISoundMgr.Instance().PlayButtonClicked();
                curSelectedCharacter = -1;
                state = SelectState.SeleP2;
            }
            // The second confirm stores both players' mapped character IDs and undead flags in
            // Global, then opens stage select.
            if (state == SelectState.SeleP2 && curSelectedCharacter != -1) if ((showconfirm && UnityEngine.GUI.Button(pos, confirmButtonTex, customStyle)) || padconfirmpressed) if (!enterFight) {
                UISoundMgr.Instance().PlayButtonClicked();
                Global.instance.SetP1ID(characterIDMapBig[((int)(p1ChID))], p1IsZombie);
                Global.instance.SetP2ID(characterIDMapBig[((int)(p2ChID))], p2IsZombie);
                UnityEngine.Application.LoadLevel("StageSelect_Big");
            }
        }
        // Clears the button textures and sets GUI alpha to a fixed 0.5, not the alpha that was in
        // place before the blink.
        Utility.SetButtonTex(customStyle, null, null);
        float restoreAlpha = 0.5f;
        UnityEngine.Color restoreColor = UnityEngine.GUI.color;
        restoreColor.a = restoreAlpha;
        UnityEngine.GUI.color = restoreColor;
    }
    /// <summary>
    /// Shows exactly one of the two background objects, chosen by the layout; both must have a
    /// GUITexture.
    /// </summary>
    public virtual new void ChooseBG() {
        bgsObj1.guiTexture.enabled = onlySelectOne;
        bgsObj2.guiTexture.enabled = !onlySelectOne;
    }
    /// <summary>
    /// Draws a normal button and, 50 px below it, an undead button for the player currently
    /// picking. The working flag starts from that player's stored flag; normal clears it, undead
    /// sets it, and the result is written back. In two-player mode the pair sits 20 px from the
    /// left edge for player one and 20 px from the right for player two.
    /// </summary>
    public virtual new void ShowNormalZombieButton() {
        if (curSelectedCharacter != -1 && !enterFight) {
            UnityEngine.Rect pos = new UnityEngine.Rect(zombieButtonPos.x, zombieButtonPos.y, normalButtonTex.width, normalButtonTex.height);
            if (!onlySelectOne) pos.x = (state != SelectState.SeleP1 ? (UnityEngine.Screen.width - normalButtonTex.width - 20) : 20);
            bool zombiePressed = (state != SelectState.SeleP1 ? p2IsZombie : p1IsZombie);
            if (UnityEngine.GUI.Button(pos, normalButtonTex, customStyle)) {
                if (zombiePressed) {
                    UISoundMgr.Instance().PlayButtonClicked();
                    zombiePressed = false;
                }
            }
            pos.y += 50;
            if (UnityEngine.GUI.Button(pos, zombieButtonTex, customStyle) && !zombiePressed) {
                UISoundMgr.Instance().PlayButtonClicked();
                zombiePressed = true;
            }
            if (state == SelectState.SeleP1) p1IsZombie = zombiePressed; else if (state == SelectState.SeleP2) p2IsZombie = zombiePressed;
        }
    }
    /// <summary>
    /// Keypad navigation: Cancel returns to the main menu; with no selection slot 0 is selected. Up
    /// and Down step the selection, wrapping with modulo and skipping locked slots in the same
    /// direction. For example, with 8 slots, Up from 0 gives (0 - 1 + 8) % 8 = 7. Escape always
    /// returns to the main menu.
    /// </summary>
    public virtual new void Update() {
        if (KeyPadManager.IsKeyPadReady()) {
            int arrayLen = (int)CharacterID.Count;
            if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle)) {
                UISoundMgr.Instance().PlayButtonClicked();
                UnityEngine.Application.LoadLevel("MainMenu");
            }
            if (curSelectedCharacter == -1) SelectCharacter(0);
            int arrowPressed = (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Up) ? -1 : 0) + (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Down) ? 1 : 0);
            if (arrowPressed != 0) {
                curSelectedCharacter = (curSelectedCharacter + arrowPressed + arrayLen) % arrayLen;
                while (Profile.Instance().IsCharacterLock(characterIDMapBig[curSelectedCharacter])) curSelectedCharacter = (curSelectedCharacter + arrowPressed + arrayLen) % arrayLen;
                SelectCharacter(curSelectedCharacter);
            }
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            UISoundMgr.Instance().PlayButtonClicked();
            UnityEngine.Application.LoadLevel("MainMenu");
        }
    }
    /// <summary>
    /// Same effect as clicking an unlocked small portrait: records the slot for the player
    /// currently picking and resets that player to the normal variant.
    /// </summary>
    public virtual new void SelectCharacter(int i) {
        curSelectedCharacter = i;
        if (onlySelectOne) {
            p1ChID = ((CharacterID)(curSelectedCharacter));
            p1IsZombie = false;
        } else if (state == SelectState.SeleP1) {
            p1ChID = ((CharacterID)(curSelectedCharacter));
            p1IsZombie = false;
        } else {
            p2ChID = ((CharacterID)(curSelectedCharacter));
            p2IsZombie = false;
        }
    }
    /// <summary>
    /// Header position depends on the layout: headerPos1 for one-player, headerPos2 for two-player.
    /// </summary>
    public virtual new void DrawHeader() {
        if (onlySelectOne) UnityEngine.GUI.Label(headerPos1, header1, customStyle); else UnityEngine.GUI.Label(headerPos2, header2, customStyle);
    }
    public virtual new void Main() {
    }
}
/// <summary>
/// Holds only inspector-assigned textures: a question image plus yes and no images with their
/// highlighted variants. It has no logic of its own.
/// </summary>
[System.Serializable]
public class ConfirmResPack : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture2D confirmQuestionTex;
    public UnityEngine.Texture2D confirmYesTex;
    public UnityEngine.Texture2D confirmYesTexActive;
    public UnityEngine.Texture2D confirmNoTex;
    public UnityEngine.Texture2D confirmNoTexActive;
    public virtual new void Main() {
    }
}
