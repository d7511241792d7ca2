/*
 * Runs a main menu as a small state machine. Update first advances a slide-in timer, then an idle
 * state that reads keypad or quit-confirm input, then a slide-out timer that loads the chosen
 * scene. OnGUI draws either immediate-mode GUI buttons or, when a keypad is ready, the
 * MyButtonGroup and a confirm flag. Both paths change the same fields: clickedItem, state,
 * curMotionTime and showQuitConfirm. Awake must run before Start, because Start reads textures
 * loaded in Awake. curMotionTime is advanced in Update and turned into per-item slide positions in
 * DisplayMenuItem.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    //hide, DisplayItem, confirm,about
    protected MainMenuState state = MainMenuState.Count;
    /// <summary>
    /// Screen position of the confirm flag in keypad mode, derived in Start from the fifth button's
    /// x.
    /// </summary>
    protected Vector2 confirmFlagPos;

    //**Menu Item**//
    public GUIStyle menuItemStyle;
    public bool buttonOnLeft;
    public Texture2D[] menuItemsTex;
    //highlight is a logical term
    public Texture2D[] menuItemsHighlightTex;

    /// <summary>
    /// Seconds one item takes to slide. Item i moves between i*0.2 and (i+1)*0.2, so the last of
    /// five items finishes at 1.0, which is why Update waits for motionMaxTime * 5.
    /// </summary>
    protected float motionMaxTime = 0.2f;
    protected float curMotionTime;
    public GUITexture bgTex;
    protected float fadeStartTime;
    protected float fadeInterval = 4f;

    public Texture2D aboutTex;
    public Texture2D aboutTexActive;
    public Rect aboutPos;
    //exit confirm

    public Rect quitPos;
    public Texture2D quitNT;
    public Texture2D quitAT;
    public bool showQuitConfirm;

    protected Texture2D newNT;

    /// <summary>
    /// MIT_Count means nothing is selected; LoadNextUIScene ignores that value.
    /// </summary>
    protected MenuItemType clickedItem = MenuItemType.MIT_Count;
    /// <summary>
    /// Base pixel layout: Awake adds offsets for big screens, then Start multiplies by
    /// uiElementPosModifier, so the offsets are scaled too (150 becomes 200 before scaling).
    /// </summary>
    protected float itemStartY = 150;
    protected float itemYSpace = 55;

    //**My GUI Button**//
    protected MyButtonGroup mainmenuBtnGroup = new MyButtonGroup();
    protected MyConfirmSelector confirmSelector;

    protected Texture2D blackTex;
    protected Texture2D confirmQuestionTex;
    protected Texture2D confirmYesTex;
    protected Texture2D confirmNoTex;
    protected Texture2D confirmYesTexActive;
    protected Texture2D confirmNoTexActive;

    protected float confirmTitleY;
    protected float confirmYesY;
    public GUIStyle customStyle;

    /// <summary>
    /// Loads textures and applies big-screen offsets; confirmTitleY and confirmYesY are never
    /// scaled by uiElementPosModifier, unlike the item spacing.
    /// </summary>
    public virtual void Awake()
    {
        UISoundMgr.Instance().enabled = true;
        LoadMLTex();

        confirmTitleY = 200;
        confirmYesY = 280;

        if (Global.IsBigScreen())
        {
            itemStartY += 50;
            itemYSpace += 5;
            confirmTitleY += 50;
            confirmYesY += 80;
        }
    }

    // Use this for initialization
    public virtual void Start()
    {
        //initialize variables
        state = MainMenuState.ItemAppear;

        // Scaling must happen before InMyGUIButton below, which lays out keypad buttons from these
        // values.
        itemStartY *= Global.instance.uiElementPosModifier;
        itemYSpace *= Global.instance.uiElementPosModifier;

        // Anchors the About button to the bottom-right corner at its texture's size.
        aboutPos.x = Screen.width - aboutTex.width;
        aboutPos.y = Screen.height - aboutTex.height;

        aboutPos.width = aboutTex.width;
        aboutPos.height = aboutTex.height;

        // Quit button sits 10 px from the right edge; its y keeps whatever value quitPos already
        // holds.
        quitPos.x = Screen.width - quitNT.width - 10;
        quitPos.width = quitNT.width;
        quitPos.height = quitNT.height;

        InMyGUIButton();
        // Needs the button group built by the call above, since it reads the fifth button's
        // position; the flag goes 155 px right of it at y 450.
        confirmFlagPos = new Vector2(mainmenuBtnGroup.myBtns[4].pos.x + 155, 450);

        if (Global.IsBigScreen()) confirmFlagPos += new Vector2(112, 100);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        switch (state)
        {
            case MainMenuState.ItemAppear:
                curMotionTime += Time.deltaTime;
                // Waits until every item has finished sliding in, then reveals the keypad button
                // group that InMyGUIButton left hidden.
                if (curMotionTime >= motionMaxTime * 5)
                {
                    state = MainMenuState.Idle;
                    mainmenuBtnGroup.Show();
                }
                break;

            case MainMenuState.Idle:
                //no need to update main menu when in other states
                if (showQuitConfirm)
                {
                    // In keypad mode the selector's result is read here, while ShowQuitConfirm
                    // only draws it.
                    confirmSelector.UpdateInput();
                    int confirmResult = confirmSelector.confirmResult;
                    // Only Yes quits and No closes the dialog; any other value keeps it open.
                    if (confirmResult == (int)ConfirmResult.eYes) Application.Quit();
                    else if (confirmResult == (int)ConfirmResult.eNo) showQuitConfirm = false;
                }
                else
                {
                    // Menu keys go to the button group only while the quit dialog is closed.
                    mainmenuBtnGroup.UpdateInput();

                    //press menu key to quit
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        UISoundMgr.Instance().PlayButtonClicked();
                        showQuitConfirm = true;
                    }
                }
                break;

            case MainMenuState.ItemDisappear:
                curMotionTime += Time.deltaTime;
                // Once the slide-out passes one second, LoadNextUIScene is called on every later
                // frame for as long as state stays ItemDisappear.
                if (curMotionTime >= motionMaxTime * 5)
                    LoadNextUIScene();
                break;
        }


    }

    public virtual void OnGUI()
    {
        // The quit dialog takes priority over everything. In Idle the menu is either keypad-driven
        // or mouse-driven. Other states fall to the final else, where DrawMainMenu draws the items
        // as moving labels.
        if (showQuitConfirm)
        {
            ShowQuitConfirm();
        }
        else if (state == MainMenuState.Idle)
        {
            if (KeyPadManager.IsKeyPadReady())
            {
                mainmenuBtnGroup.Draw();
                MyGUI.Instance().DrawFlag(MyGUIFlagType.eConfirm, confirmFlagPos);
            }
            else
            {
                DrawMainMenu();

                //quit button
                Utility.SetButtonTex(menuItemStyle, quitNT, quitAT);
                // GUI.Button returns true only on the frame of the click.
                if (GUI.Button(quitPos, string.Empty, menuItemStyle) && (state == MainMenuState.Idle))
                {
                    UISoundMgr.Instance().PlayButtonClicked();
                    showQuitConfirm = true;
                }
                // Clears the style's textures so the next button drawn with menuItemStyle starts
                // clean.
                Utility.SetButtonTex(menuItemStyle, null, null);
            }

			//whats new button
			Utility.SetButtonTex(menuItemStyle, newNT, newNT);
			// What's New button at the top-left, drawn in Idle in both keypad and mouse modes.
			// Setting enabled to false stops further Update and OnGUI calls before the level
			// loads.
			if(GUI.Button(new Rect(0, 0, newNT.width, newNT.height),string.Empty,menuItemStyle) && (state == MainMenuState.Idle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				enabled = false;
				Application.LoadLevel("WhatsNew");               
			}
			Utility.SetButtonTex(menuItemStyle, null, null);
        }
        else
            //no button clicked,draw background only
            DrawMainMenu();
    }

    public virtual void DrawMainMenu()
    {
        DisplayMenuItem();

        //about button
        Utility.SetButtonTex(menuItemStyle, aboutTex, aboutTexActive);
        // Label suffix "_Big" picks the big-screen variant of the About scene.
        if (GUI.Button(aboutPos, string.Empty, menuItemStyle) && (state == MainMenuState.Idle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            enabled = false;
            Application.LoadLevel("About" + (Global.IsBigScreen() ? "_Big" : string.Empty));
        }
        Utility.SetButtonTex(menuItemStyle, null, null);
    }

    public virtual void DisplayMenuItem()
    {
        // Assumes both texture arrays hold at least MIT_Count entries.
        for (int i = 0; i < (int)MenuItemType.MIT_Count; i = i + 1)
        {
            // Items stack downward from itemStartY, itemYSpace apart.
            Rect itemPos = new Rect(0, itemStartY + itemYSpace * i, menuItemsTex[i].width, menuItemsTex[i].height);

            //update show in game mode area
            int originX = 0;
            int destX = 0;

            if (buttonOnLeft)
            {
                if (state == MainMenuState.ItemDisappear)
                {
                    destX = -100 - menuItemsTex[i].width;
                    // Disappearing swaps origin and destination so the same progress value slides
                    // items back off screen. The rest x, |i-2|*50, gives 100, 50, 0, 50, 100 for
                    // items 0 to 4: a chevron pointing at the middle item.
                    originX = Mathf.Abs(i - 2) * 50;
                }
                else
                {
                    originX = -100 - menuItemsTex[i].width;
                    destX = Mathf.Abs(i - 2) * 50;
                }
                // Progress for item i is max(0, t - 0.2i)/0.2, and Lerp clamps it to 0..1. At t =
                // 0.5, item 2 gets (0.5-0.4)/0.2 = 0.5, halfway; item 3 is still at 0.
                itemPos.x = Mathf.Lerp(originX, destX, Mathf.Max(0, curMotionTime - motionMaxTime * i) / motionMaxTime);
            }
            else
            {
                if (state == MainMenuState.ItemDisappear)
                {
                    destX = Screen.width + 100;
                    // Mirror of the left layout: right edges form the same chevron, and the
                    // off-screen point is 100 px past the right edge.
                    originX = Screen.width - menuItemsTex[i].width - Mathf.Abs(i - 2) * 50;
                }
                else
                {
                    originX = Screen.width + 100;
                    destX = Screen.width - menuItemsTex[i].width - Mathf.Abs(i - 2) * 50;
                }
                itemPos.x = Mathf.Lerp(originX, destX, Mathf.Max(0, curMotionTime - motionMaxTime * i) / motionMaxTime);
            }

            // Only Idle gives clickable buttons. A click stores the item and resets the timer, so
            // the slide-out starts from zero.
            if (state == MainMenuState.Idle)
            {
                menuItemStyle.normal.background = menuItemsTex[i];
                menuItemStyle.active.background = menuItemsHighlightTex[i];
                if (GUI.Button(itemPos, string.Empty, menuItemStyle))
                {
                    UISoundMgr.Instance().PlayButtonClicked();
                    clickedItem = (MenuItemType)i;
                    state = MainMenuState.ItemDisappear;
                    curMotionTime = 0;
                }
            }
            else
            {
                // Outside Idle the texture is drawn as label content, with no background.
                menuItemStyle.normal.background = null;
                GUI.Label(itemPos, menuItemsTex[i], menuItemStyle);
            }
        }
    }

    public virtual void LoadNextUIScene()
    {
        // Values 0 to 3 are game modes passed straight to SetGameMode; MIT_Setting loads Setting;
        // any other value loads nothing.
        if (clickedItem != MenuItemType.MIT_Count)
            if (((int)clickedItem >= 0) && ((int)clickedItem <= 3))
            {
                Global.instance.SetGameMode((int)clickedItem);
                Application.LoadLevel("CharacterSelect" + (Global.IsBigScreen() ? "_Big" : string.Empty));
            }
            else if (clickedItem == MenuItemType.MIT_Setting)
                Application.LoadLevel("Setting");
    }

    /// <summary>
    /// Builds the keypad button group: ids 0 to 4 at the same chevron rest positions
    /// DisplayMenuItem uses, id 5 at the About position using menuItemsTex[5], and id 6 as the quit
    /// button.
    /// </summary>
    public virtual void InMyGUIButton()
    {
        MyGUI.Instance().ClearElements();
        mainmenuBtnGroup.Init(gameObject);

        Vector2 itemPos = new Vector2(0, itemStartY);

        for (int i = 0; i < 6; i++)
        {
            // The sixth button overrides both coordinates, so the y step it would have taken is
            // ignored.
            if (i == 5)
            {
                itemPos.x = aboutPos.x;
                itemPos.y = aboutPos.y;
            }
            else if (buttonOnLeft)
                itemPos.x = Mathf.Abs(i - 2) * 50;
            else itemPos.x = Screen.width - menuItemsTex[i].width - Mathf.Abs(i - 2) * 50;

            // Each button reports presses through the MyBtnPressed name with its id.
            mainmenuBtnGroup.AddBtn(i, menuItemsTex[i], menuItemsHighlightTex[i], itemPos, gameObject, "MyBtnPressed");
            itemPos.y += itemYSpace;
        }

        mainmenuBtnGroup.AddBtn(6, quitNT, quitAT, new Vector2(quitPos.x, quitPos.y), gameObject, "MyBtnPressed");

        // Kept hidden until the slide-in finishes and Update calls Show.
        mainmenuBtnGroup.Hide();
        mainmenuBtnGroup.Start();
        confirmSelector = new MyConfirmSelector(280);
        //initially disable the confirm selector if it is not shown
        confirmSelector.enabled = false;
    }

    /// <summary>
    /// Keypad counterpart of the mouse clicks; hides the group first so it takes no input during
    /// the transition.
    /// </summary>
    public virtual void MyBtnPressed(int id)
    {
        mainmenuBtnGroup.Hide();

        if (id == 5)
        {
            // Count falls outside every Update case, so no menu logic runs while About loads.
            state = MainMenuState.Count;
            Application.LoadLevel("About");
        }
        else if (id == 6)
            showQuitConfirm = true;
        else
        {
            // Same as a mouse click on item id: LoadNextUIScene later maps the id to a scene.
            clickedItem = (MenuItemType)id;
            state = MainMenuState.ItemDisappear;
            curMotionTime = 0;
        }
    }

    /// <summary>
    /// Writes into slots 0 to 4 of the existing arrays, so they must already have at least five
    /// entries. The slot order is the stacking order and, for 0 to 3, the mode number sent to
    /// SetGameMode.
    /// </summary>
    public virtual void LoadMLTex()
    {
        menuItemsTex[0] = ResMgr.LoadRes("ML/Main Menu/MainMenu_ArcadeButton");
        menuItemsHighlightTex[0] = ResMgr.LoadRes("ML/Main Menu/MainMenu_ArcadeButton_Highlighted");
        menuItemsTex[1] = ResMgr.LoadRes("ML/Main Menu/MainMenu_VSButton");
        menuItemsHighlightTex[1] = ResMgr.LoadRes("ML/Main Menu/MainMenu_VSButton_Highlighted");
        menuItemsTex[2] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SurvivalButton");
        menuItemsHighlightTex[2] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SurvivalButton_Highlighted");
        menuItemsTex[3] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SparringButton");
        menuItemsHighlightTex[3] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SparringButton_Highlighted");
        menuItemsTex[4] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SettingsButton");
        menuItemsHighlightTex[4] = ResMgr.LoadRes("ML/Main Menu/MainMenu_SettingsButton_Highlighted");

        confirmQuestionTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Question");
        confirmYesTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes");
        confirmNoTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No");
        confirmYesTexActive = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes_Highlighted");
        confirmNoTexActive = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No_Highlighted");

		// load new button "What's New"
		newNT = ResMgr.LoadRes("ML/Main Menu/MainMenu_WhatsNew");
    }

    public virtual void ShowQuitConfirm()
    {
        // Lazily creates a 1x1 black texture once and reuses it on later frames.
        if (blackTex == null)
        {
            blackTex = new Texture2D(1, 1);
            blackTex.SetPixel(0, 0, Color.black);
            blackTex.Apply();
        }

        float transparent = 0.5f;
        Color guiColor = GUI.color;
        guiColor.a = transparent;
        GUI.color = guiColor;
        // Stretches the black pixel over the screen at half alpha to dim the menu behind the
        // dialog.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTex, ScaleMode.StretchToFill, true);

        // Sets alpha to 1 so the question and buttons draw fully opaque.
        transparent = 1f;
        guiColor = GUI.color;
        guiColor.a = transparent;
        GUI.color = guiColor;

        //question title
        GUI.Label(new Rect((Screen.width - confirmQuestionTex.width) / 2, confirmTitleY, confirmQuestionTex.width, confirmQuestionTex.height), confirmQuestionTex, customStyle);

        // In keypad mode only the selector is drawn; its input is read in Update.
        if (KeyPadManager.IsKeyPadReady()) confirmSelector.Draw();
        else
        {

            //yesno button
            Utility.SetButtonTex(customStyle, confirmYesTex, confirmYesTexActive);
            // Yes and No are centred 80 px left and right of screen centre, 160 px apart, on the
            // row confirmYesY.
            if (GUI.Button(new Rect(Screen.width / 2 - confirmYesTex.width / 2 - 80, confirmYesY, confirmYesTex.width, confirmYesTex.height), string.Empty, customStyle))
            {
                Application.Quit();
                // Disabling stops further Update and OnGUI calls on this component.
                enabled = false;
            }
            Utility.SetButtonTex(customStyle, null, null);

            Utility.SetButtonTex(customStyle, confirmNoTex, confirmNoTexActive);
            if (GUI.Button(new Rect(Screen.width / 2 + 80 - confirmNoTex.width / 2, confirmYesY, confirmNoTex.width, confirmNoTex.height), string.Empty, customStyle))
            {
                UISoundMgr.Instance().PlayButtonClicked();
                showQuitConfirm = false;
            }
            Utility.SetButtonTex(customStyle, null, null);
        }
    }

}
