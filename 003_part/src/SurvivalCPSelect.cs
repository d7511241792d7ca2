/*
 * Runs the survival checkpoint selection screen. Awake loads the textures, lays out positions for
 * big or small screens, and adds one keypad button per checkpoint to a MyButtonGroup that calls
 * StartGame. OnGUI draws the title, the local best score and one row per checkpoint with a round
 * number and the player's character, and a transparent click area on each row also leads to
 * StartGame. StartGame stores the chosen checkpoint on Global and loads the test scene.
 */
using UnityEngine;

public class SurvivalCPSelect : MonoBehaviour
{

    protected Texture2D titleTex;
    protected Vector2 titlePos;
    public Rect recordPos;

    protected Texture2D[] cpSelectionTexs;
    protected Texture2D chTex;
    protected Vector2 chPosOffset;
    protected Vector2 cpPos;
    protected float cpInterval = 110;

    protected Font numFont;

    protected Texture2D selectorTex;
    
    protected MyButtonGroup myBtnGroup;

    public GUIStyle customStyle;

    public static int[] cpStartRounds = {70, 60, 0 };
    public static float[] cpHPs = { 0.1f, 0.5f, 1f };

    public void Awake()
    {
        MyGUI.Instance().ClearElements();

        titleTex = ResMgr.LoadRes("ML/Survival/Survival_Checkpoints_Header");
        
        cpSelectionTexs = new Texture2D[(int)SurvivalCPType.Count];
        for (int i = 0; i < (int)SurvivalCPType.Count; ++i)
            cpSelectionTexs[i] = ResMgr.LoadRes("Tex/SurvivalCP/Survival_Checkpoints_Option" + i);

        // The character texture name joins the player 1 ID with _Z or _N, depending on IsP1Zombie.
        chTex = ResMgr.LoadRes("Tex/SurvivalCP/" + Global.instance.GetP1ID() + (Global.instance.IsP1Zombie() ? "_Z" : "_N"));
        selectorTex = ResMgr.LoadRes("Tex/SurvivalCP/Survival_Checkpoints_HighlightedLine_XperiaPlay");
        

        if (Global.IsBigScreen())
        {
            cpInterval = 135;
            
            titlePos.x = (Screen.width - titleTex.width) / 2;
            titlePos.y = 10;

            // Big screens place the record box 326 pixels left of the right edge. Small screens
            // subtract an offset that centers an 800-wide layout; for example, at 854 wide the
            // offset is 27, giving x = 854 - 214 - 27 = 613.
            recordPos = new Rect(Screen.width - 214 - 112, 40, 200, 40);

            cpPos = new Vector2(127, 190);
            chPosOffset = new Vector2(6, 33);
        }
        else
        {
            titlePos.x = (Screen.width - titleTex.width) / 2;
            titlePos.y = 10;

            int offsetx = (Screen.width - 800) / 2;

            recordPos = new Rect(Screen.width - 214 - offsetx, 40, 200, 40);

            cpPos = new Vector2(15, 160);

            chPosOffset = new Vector2(6, 30);
        }

        customStyle.font = Resources.Load("Fonts/ArialForHS") as Font;

        // button group
        myBtnGroup = new MyButtonGroup();
        myBtnGroup.Init (gameObject);

        // Buttons start 20 pixels below the first row and step by cpInterval, so each keypad
        // button lines up with the row that OnGUI draws for the same index.
        Vector2 btnPos = new Vector2(Screen.width / 2, cpPos.y + 20);

        for (int i = 0; i < (int)SurvivalCPType.Count; ++i)
        {
            myBtnGroup.AddBtn(i, null, null, btnPos, gameObject, "StartGame");
            btnPos.y += cpInterval;
        }

        myBtnGroup.selector = selectorTex;
        myBtnGroup.selectorSize = new Vector2(selectorTex.width, selectorTex.height);

        myBtnGroup.Start();
    }

    public void Update()
    {
        myBtnGroup.UpdateInput();
    }

    public void OnGUI()
    {
        // The keypad selector is drawn only when a keypad is ready, while the transparent row
        // buttons below are drawn in every case.
        if (KeyPadManager.IsKeyPadReady())
           myBtnGroup.Draw();

        SimpleGUI.Label(titlePos, titleTex);

        // show the local best

        customStyle.alignment = TextAnchor.UpperRight;
        GUI.Label(recordPos, "" + Profile.Instance().GetLocalBestScore(), customStyle);
        customStyle.alignment = TextAnchor.UpperLeft;

        // draw three modes

        Vector2 curPos = cpPos;
        // A value of -1 means no row was clicked in this pass. Only the first clicked row is kept,
        // and StartGame runs after the loop so that every row still gets drawn.
        int selectedCP = -1;
        
        for (int i = 0; i < (int)SurvivalCPType.Count; ++i)
        {
            // draw option faded
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
            SimpleGUI.Label(curPos, cpSelectionTexs[i]);

            // The rows show the best score minus 10 for CP0, minus 20 for CP1, and always 1 for
            // CP2; for example, a best of 35 shows 25, 15 and 1.
            int nRound = 1;
            if(i == 0)
                nRound = Profile.Instance().GetLocalBestScore() - 10;	//10round
            else if(i == 1)
                nRound = Profile.Instance().GetLocalBestScore() - 20;	//20round

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.25f);
            GUI.Label(new Rect(curPos.x + cpSelectionTexs[i].width + 30, curPos.y + 13, 100, 40), "" + nRound, customStyle);

            // draw character
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
            SimpleGUI.Label(curPos + chPosOffset, chTex);

            // draw button_transparent
            if (GUI.Button(new Rect(curPos.x, curPos.y, Screen.width, 50), "", customStyle) && selectedCP == -1)
                selectedCP = i;

            curPos.y += cpInterval;
        }

        if (selectedCP != -1)
            StartGame(selectedCP);
    }

    // NOTE: this is called by MyButtonGroup directly
    public void StartGame(int selectedCP)
    {
        // Every checkpoint except CP2 calls PlayerInjured(1) on the profile before the run is set
        // up.
        if( selectedCP != (int)SurvivalCPType.CP2 )	// check point 3
            Profile.Instance().PlayerInjured(1);

        UISoundMgr.Instance().PlayButtonClicked();

        // Resume is turned off and the checkpoint is stored on Global.instance before the test
        // scene is loaded.
        Profile.Instance().SetCanResume(false);
        Global.instance.survivalCP = (SurvivalCPType)selectedCP;
        Application.LoadLevel("test");
    }
}
