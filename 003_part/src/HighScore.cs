/*
 * Shows the online high-score screen as an IMGUI state machine. Update polls ScoreloopManager's
 * status each frame and moves state between Upload, Download, UpdateName, Idle and Error, while
 * Draw renders the view the current state selects. A first enable uploads the player's best score,
 * and on success jumps to the page holding the player's rank. Later enables only load the top
 * page, until ClearUploadHistory resets that. Paging, find-me and top buttons request a range from
 * the service and then call StartDL, and GetHSRecords copies the finished range into scoreData for
 * ShowScores.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class HighScore : MonoBehaviour
{
    public string[] PIStatus = new string[] { "kReadyStatus", "kBusyStatus", "kFinishedStatus", "kErrorStatus" };
    public Texture2D[] characterPortrait;
    public Texture2D[] characterUndeadPortrait;
    public Texture2D prePageTex;
    public Texture2D nextPageTex;
    public Texture2D changeNameTex;
    public Texture2D changeNameActiveTex;
    public Texture2D moreScoreTex;
    public Texture2D lineTex;
    public Texture2D topScoreTex;
    public Texture2D findTex;
    public Texture2D backButtonTex;
    public Texture2D backButtonTexActive;
    public Texture2D highlightLineTex;
    public GUIStyle customStyle;
    public Rect preButtonPos;
    public Rect moreScorePos;
    public Rect nextButtonPos;
    public Rect findButtonPos;
    public Rect topButtonPos;
    public Rect backButtonPos;
    public Rect changeButtonPos;
    public Texture bgTex;
    /// <summary>
    /// Full portrait of player 1's character, drawn at the bottom-left corner under every state.
    /// Draw reads its size, so Awake must load it before the first OnGUI.
    /// </summary>
    protected Texture characterTex;
    public HighScoreState state = HighScoreState.Idle;
    /// <summary>
    /// Rank the service reported after the last successful upload. It stays -1 before that, and
    /// FindMe maps -1 to the first page.
    /// </summary>
    protected int playerRank = -1;
    /// <summary>
    /// Frame at which the current wait started; Draw measures the loading-dots animation from it.
    /// </summary>
    protected int startWaitingFrame;
    /// <summary>
    /// Holds the name in the edit field. ShowScore also compares each row's name against it to
    /// highlight the player's own entries.
    /// </summary>
    protected string playerName = string.Empty;
    protected bool updateDupName;
    public Rect namePos;
    public Rect submitPos;
    public Rect canclePos;
    /// <summary>
    /// Set once an upload finishes. While it is true, OnEnable loads the top page instead of
    /// uploading again.
    /// </summary>
    protected bool haveSubmitted;
    public Vector2 scoreStartPos;
    public float scorePosInterval = 30f;
    /// <summary>
    /// One page of rows. Only the first curScoreInPage entries come from the latest GetHSRecords;
    /// later entries can hold older data and are not drawn.
    /// </summary>
    public HighScoreData[] scoreData = new HighScoreData[maxScorePerPage];
    public int curScoreInPage;
    protected bool loadForRank;
    /// <summary>
    /// ErrorType.Count means no error is chosen, so DrawErrStr shows no errStr entry.
    /// </summary>
    public ErrorType errorType = ErrorType.Count;
    /// <summary>
    /// Name captured when the editor opened, which Cancel uses to undo typing. An empty value makes
    /// the next EditName ask the service for the name instead.
    /// </summary>
    protected string oldName = string.Empty;

    /// <summary>
    /// DrawErrStr picks an entry by (int)errorType, so the order here has to match the download,
    /// upload and update-name members of ErrorType.
    /// </summary>
    protected static string[] errStr =
        new string[]
        {
            "Failed to download the highscore!",
            "Failed to upload the score!",
            "Failed to update player name!"
        };

    /// <summary>
    /// Rows per page: it sizes scoreData, caps the rows GetHSRecords reads, and is the page step
    /// that FindMe rounds the rank by.
    /// </summary>
    protected static int maxScorePerPage = 8;

    public virtual void Awake()
    {
        // The pack supplies every texture first, and the three ResMgr loads below then replace the
        // change-name and more-scores textures. The button rects take their sizes from the
        // textures loaded last, so all loads must come before the size assignments.
        LoadResFromPack();
        changeNameTex = ResMgr.LoadRes("ML/Scoreloop Highscores/HighScores_ChangeUserName");
        changeNameActiveTex =
            ResMgr.LoadRes("ML/Scoreloop Highscores/HighScores_ChangeUserName_Highlighted");
        moreScoreTex = ResMgr.LoadRes("ML/Scoreloop Highscores/HighScores_MoreScores");
        preButtonPos.width = prePageTex.width;
        preButtonPos.height = prePageTex.height;
        moreScorePos.width = moreScoreTex.width;
        moreScorePos.height = moreScoreTex.height;
        nextButtonPos.width = nextPageTex.width;
        nextButtonPos.height = nextPageTex.height;
        findButtonPos.width = findTex.width;
        findButtonPos.height = findTex.height;
        topButtonPos.width = topScoreTex.width;
        topButtonPos.height = topScoreTex.height;
        backButtonPos.height = backButtonTex.height;
        backButtonPos.width = backButtonTex.width;
        changeButtonPos.width = changeNameTex.width;
        changeButtonPos.height = changeNameTex.height;
        // For FR and JP only the more-scores label moves; the shifts are added to whatever
        // position that rect already holds.
        if (Profile.Instance().GetMLType() == MLType.FR)
            moreScorePos.y = moreScorePos.y - 4f;
        else if (Profile.Instance().GetMLType() == MLType.JP)
        {
            moreScorePos.x = moreScorePos.x - 20f;
            moreScorePos.y = moreScorePos.y + 10f;
        }
        // Player 1's portrait is looked up as Highscore_ plus the P1ID, with an _Undead suffix
        // when player 1 is a zombie; without a Global instance the No1 character is used. A loaded
        // object that is not already a Texture goes through Boo's RuntimeServices.Coerce before
        // the cast.
        if (Global.instance)
        {
            if (Global.instance.IsP1Zombie())
            {
                object loaded =
                    Loader.Load("Highscore_" + Global.instance.GetP1ID() + "_Undead");
                if (!(loaded is Texture))
                    loaded = RuntimeServices.Coerce(loaded, typeof (Texture));
                characterTex = (Texture) loaded;
            }
            else
            {
                object loaded =
                    Loader.Load("Highscore_" + Global.instance.GetP1ID());
                if (!(loaded is Texture))
                    loaded = RuntimeServices.Coerce(loaded, typeof (Texture));
                characterTex = (Texture) loaded;
            }
        }
        else
        {
            object loaded =
                Loader.Load("Highscore_" + CharacterID.No1);
            if (!(loaded is Texture))
                loaded = RuntimeServices.Coerce(loaded, typeof (Texture));
            characterTex = (Texture) loaded;
        }
        // Reads the current name from ScoreloopManager, so its instance has to exist before this
        // component wakes.
        playerName = ScoreloopManager.instance.pi_getPlayerName();
        Debug.Log("CurName:" + playerName);
        // On big screens the buttons shift right by growing offsets. The row and name-editor
        // layout is replaced outright, overriding the values set earlier.
        if (Global.IsBigScreen())
        {
            preButtonPos.x = preButtonPos.x + 120f;
            moreScorePos.x = moreScorePos.x + 140f;
            nextButtonPos.x = nextButtonPos.x + 160f;
            findButtonPos.x = findButtonPos.x + 180f;
            topButtonPos.x = topButtonPos.x + 200f;
            scoreStartPos = new Vector2(430f, 120f);
            scorePosInterval = 60f;
            namePos = new Rect(400f, 200f, 350f, 35f);
            submitPos = new Rect(370f, 190f, 260f, 50f);
            canclePos = new Rect(630f, 190f, 260f, 50f);
            changeButtonPos.y = 300f;
            changeButtonPos.x = 200f;
        }
    }

    /// <summary>
    /// Lets the next OnEnable upload the score again instead of only reloading the top page.
    /// </summary>
    public virtual void ClearUploadHistory()
    {
        haveSubmitted = false;
    }

    /// <summary>
    /// Picks the first request each time the screen appears: a first showing uploads the best
    /// score, and a later one after a successful upload only refreshes the top range. Both branches
    /// replace the EditName state set here.
    /// </summary>
    public virtual void OnEnable()
    {
        state = HighScoreState.EditName;
        if (haveSubmitted) TopPage();
        else UploadScore();
    }

    /// <summary>
    /// Copies every texture out of the HighScoreResPack component on the UIResPack resource. Both
    /// portrait arrays in the pack need at least CharacterID.Count entries, or the copy loops
    /// throw.
    /// </summary>
    public virtual void LoadResFromPack()
    {
        GameObject packObject =
            (GameObject) Resources.Load("UIResPack/HighScoreResPack");
        HighScoreResPack highScoreResPack =
            (HighScoreResPack) packObject.GetComponent(typeof (HighScoreResPack));
        prePageTex = highScoreResPack.prePageTex;
        nextPageTex = highScoreResPack.nextPageTex;
        changeNameTex = highScoreResPack.changeNameTex;
        changeNameActiveTex = highScoreResPack.changeNameActiveTex;
        moreScoreTex = highScoreResPack.moreScoreTex;
        lineTex = highScoreResPack.lineTex;
        topScoreTex = highScoreResPack.topScoreTex;
        findTex = highScoreResPack.findTex;
        backButtonTex = highScoreResPack.backButtonTex;
        backButtonTexActive = highScoreResPack.backButtonTexActive;
        highlightLineTex = highScoreResPack.highlightLineTex;
        characterPortrait = new Texture2D[(int) CharacterID.Count];
        for (int index = 0; index < (int) CharacterID.Count; index = index + 1)
            characterPortrait[index] = highScoreResPack.characterPortrait[index];
        characterUndeadPortrait = new Texture2D[(int) CharacterID.Count];
        for (int index = 0; index < (int) CharacterID.Count; index = index + 1)
            characterUndeadPortrait[index] =
                highScoreResPack.characterUndeadPortrait[index];
    }

    public virtual void OnGUI()
    {
        Draw();
    }

    public virtual void Draw()
    {
        // The background is drawn at 0.8 alpha. Alpha then goes back to 1 so the portrait, labels
        // and buttons drawn after it stay opaque.
        Color color = GUI.color;
        color.a = 0.8f;
        GUI.color = color;
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), bgTex);
        color = GUI.color;
        color.a = 1f;
        GUI.color = color;
        GUI.DrawTexture(
            new Rect((float) 0, Screen.height - characterTex.height, characterTex.width,
                characterTex.height), characterTex);
        string msg = null;
        // Dots advance one every 5 frames and wrap after 6. For example, 40 frames into a wait
        // gives waitSteps 8 and dotCount 8 % 7 = 1, so one dot is drawn.
        int waitSteps = (Time.frameCount - startWaitingFrame)/5;
        int dotCount = waitSteps%7;
        var pos = new Rect(320f, 200f, 430f, 250f);
        pos.y = 250f;
        switch (state)
        {
            case HighScoreState.Download:
            {
                msg = "Downloading Highscores";
                int dots = dotCount;
                while (0 < dots)
                {
                    msg = msg + ".";
                    dots = dots - 1;
                }
                GUI.Label(pos, msg, customStyle);
                break;
            }
            case HighScoreState.Upload:
            {
                msg = "Uploading Highscore";
                int dots = dotCount;
                while (0 < dots)
                {
                    msg = msg + ".";
                    dots = dots - 1;
                }
                GUI.Label(pos, msg, customStyle);
                break;
            }
            case HighScoreState.Idle:
                ShowScores();
                DrawSuccState();
                break;
            case HighScoreState.EditName:
                DrawEditName();
                break;
            case HighScoreState.UpdateName:
            {
                msg = "Updating player name";
                int dots = dotCount;
                while (0 < dots)
                {
                    msg = msg + ".";
                    dots = dots - 1;
                }
                GUI.Label(pos, msg, customStyle);
                break;
            }
            case HighScoreState.Error:
                DrawErrStr();
                break;
        }
        // With a ready keypad outside the editor, only a back icon is drawn and Update handles the
        // cancel key. Otherwise a clickable back button is shown.
        if (!Application.isEditor && KeyPadManager.IsKeyPadReady())
            MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10f, 10f));
        else
        {
            Utility.SetButtonTex(customStyle, backButtonTex, backButtonTexActive);
            if (GUI.Button(backButtonPos, string.Empty, customStyle))
            {
                UISoundMgr.Instance().PlayButtonClicked();
                // After a failed rename, back returns to the player's page through FindMe instead
                // of closing the screen; in every other state it hides the screen.
                if (state == HighScoreState.Error && errorType == ErrorType.kUpdateError)
                    FindMe();
                else
                    GameManager.Instance().HideSLScreen();
            }
            // customStyle is shared by every label and button, so its button textures are reset
            // right after the back button is drawn.
            Utility.SetButtonTex(customStyle, null, null);
        }
    }

    public virtual void EditName()
    {
        state = HighScoreState.EditName;
        // Reopening the editor starts from the name it had when last opened, which Cancel also
        // restores; after an upload or a failed rename clears oldName it starts from the service's name.
        if (oldName != string.Empty) playerName = oldName;
        else playerName = ScoreloopManager.instance.pi_getPlayerName();
        oldName = playerName;
        Debug.Log("CurName:" + playerName);
    }

    public virtual void DrawEditName()
    {
        // The text field rewrites playerName on every GUI pass. Submit sends the name to the
        // service and switches to UpdateName, where Update waits for a finished or error status.
        playerName = GUI.TextField(namePos, playerName);
        if (GUI.Button(submitPos, "Submit"))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            ScoreloopManager.instance.pi_setDisplayName(playerName);
            state = HighScoreState.UpdateName;
        }
        if (GUI.Button(canclePos, "Cancel"))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            // Cancel puts back the name captured by EditName and returns to the list without
            // contacting the service.
            playerName = oldName;
            state = HighScoreState.Idle;
        }
    }

    public virtual void DrawSuccState()
    {
        // Draws the list view's controls. Each click plays the button sound before its action, and
        // the paging buttons do nothing when the service reports no range in that direction.
        if (GUI.Button(preButtonPos, prePageTex, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            PrePage();
        }
        GUI.Label(moreScorePos, moreScoreTex, customStyle);
        if (GUI.Button(nextButtonPos, nextPageTex, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            NextPage();
        }
        if (GUI.Button(findButtonPos, findTex, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            FindMe();
        }
        if (GUI.Button(topButtonPos, topScoreTex, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            TopPage();
        }
        // Only the change-name button takes its look from style textures, which are set just
        // before it and reset right after so later labels drawn with customStyle are unaffected.
        Utility.SetButtonTex(customStyle, changeNameTex, changeNameActiveTex);
        if (GUI.Button(changeButtonPos, string.Empty, customStyle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            EditName();
        }
        Utility.SetButtonTex(customStyle, null, null);
    }

    public virtual void DrawErrStr()
    {
        var pos = new Rect(320f, 200f, 430f, 250f);
        // Both labels share one rect, so a duplicate name draws the taken-name note over the
        // generic update-error text.
        if (errorType != ErrorType.Count) GUI.Label(pos, errStr[(int) errorType], customStyle);
        if (errorType == ErrorType.kUpdateError && updateDupName)
            GUI.Label(pos, "User name already taken.", customStyle);
    }

    public virtual void ShowScores()
    {
        // Draws only the rows filled by the latest GetHSRecords.
        for (int index = 0; index < curScoreInPage; index = index + 1)
            ShowScore(index, scoreData[index]);
    }

    public virtual void ShowScore(int row, HighScoreData score)
    {
        ShowScore(row, score.ranking, score.characterID, score.name, score.score);
    }

    public virtual void ShowScore(int row, int ranking, CharacterID characterid, string name, int score)
    {
        // Rows are spaced down from scoreStartPos; for example, on a big screen row 2 sits at y =
        // 120 + 2 * 60 = 240.
        var rowPos = new Vector2(scoreStartPos.x, scoreStartPos.y + (row*scorePosInterval));
        // Rows carrying the player's current name get a highlight bar. Their score is also passed
        // to the profile as a local best every time the row is drawn.
        if (name == playerName)
        {
            Profile.Instance().UpdateLocalBestScore(score);
            GUI.Label(
                new Rect(rowPos.x + 14f, rowPos.y - 17f, highlightLineTex.width,
                    highlightLineTex.height), highlightLineTex, customStyle);
        }
        // Alignment is switched to right for the rank and restored afterwards, because the same
        // style also lays out the name and other labels.
        var textAnchor = customStyle.alignment;
        customStyle.alignment = TextAnchor.UpperRight;
        GUI.Label(new Rect(rowPos.x - 240f, rowPos.y - 4f, 250f, 30f),
            string.Empty + ranking, customStyle);
        customStyle.alignment = textAnchor;
        // Role values below CharacterID.Count index the normal portraits. Higher values are undead
        // portraits offset by Count, which is the same encoding UploadScore uses for zombie
        // players.
        if ((int) characterid < (int) CharacterID.Count)
            GUI.Label(
                new Rect(rowPos.x + 25f, rowPos.y - 15f, 83f, 36f),
                characterPortrait[(int) characterid], customStyle);
        else
            GUI.Label(
                new Rect(rowPos.x + 25f, rowPos.y - 15f, 83f, 36f),
                characterUndeadPortrait[(int) characterid - (int) CharacterID.Count],
                customStyle);
        GUI.Label(new Rect(rowPos.x + 140f, rowPos.y - 4f, 270f, 30f), name, customStyle);
        textAnchor = customStyle.alignment;
        customStyle.alignment = TextAnchor.UpperRight;
        GUI.Label(new Rect(rowPos.x + 360f, rowPos.y - 4f, 150f, 30f),
            string.Empty + score + " wins", customStyle);
        customStyle.alignment = textAnchor;
        // Draws the separator line under each row.
        GUI.Label(new Rect(rowPos.x + 12f, rowPos.y + 22f, 501f, 7f), lineTex, customStyle);
    }

    public virtual void NextPage()
    {
        // Requests the next range only when the service allows it; otherwise the page and state
        // stay as they are.
        if (ScoreloopManager.instance.pi_canLoadNextRange())
        {
            ScoreloopManager.instance.pi_loadNextRange();
            StartDL();
        }
    }

    public virtual void PrePage()
    {
        Debug.Log(
            "wanted to load pre : " +
            ScoreloopManager.instance.pi_canLoadPreviousRange());
        if (ScoreloopManager.instance.pi_canLoadPreviousRange())
        {
            ScoreloopManager.instance.pi_loadPreviousRange();
            StartDL();
        }
    }

    public virtual void TopPage()
    {
        // The top range is requested without any availability check.
        ScoreloopManager.instance.pi_loadTopRange();
        StartDL();
    }

    public virtual void StartGetMyRank()
    {
        // Starts a service rank query for the game's current win count and player 1's role, and
        // sets loadForRank; it does not change state.
        int winCount = GameManager.Instance().GetWinCount();
        int roleId = (int) Global.instance.GetP1ID();
        loadForRank = true;
        ScoreloopManager.instance.pi_startGetUserRank(winCount, roleId);
    }

    public virtual void FindMe()
    {
        // Rounds the rank down to the first rank of its page. Rank 17 gives (16 / 8) * 8 + 1 = 17,
        // and rank 8 gives 1. The initial -1 gives -2 / 8 = 0 by integer truncation, so it also
        // maps to 1.
        int firstRank = (playerRank - 1)/maxScorePerPage*maxScorePerPage + 1;
        ScoreloopManager.instance.pi_loadRangeForRank(firstRank);
        Debug.Log("Find me from " + firstRank);
        StartDL();
    }

    public virtual void StartDL()
    {
        // Restarting the wait frame resets the loading dots. Update then polls the service until
        // the range finishes or fails.
        startWaitingFrame = Time.frameCount;
        state = HighScoreState.Download;
    }

    public virtual void UploadScore()
    {
        // Without a Global instance, a score of 0 is submitted with role 0.
        int winCount = 0;
        int roleId = 0;
        if (Global.instance)
        {
            // The uploaded score is the profile's local best, not the current game's win count.
            winCount = Profile.Instance().GetLocalBestScore();
            roleId = (int) Global.instance.GetP1ID();
            // Zombies are sent as P1ID + CharacterID.Count, which ShowScore decodes back to an
            // undead portrait.
            if (Global.instance.IsP1Zombie()) roleId += (int) CharacterID.Count;
        }
        ScoreloopManager.instance.pi_submitScore(winCount, roleId);
        state = HighScoreState.Upload;
        startWaitingFrame = Time.frameCount;
    }

    public virtual void GetHSRecords()
    {
        // Rebuilds the page from scratch. Reading stops at the first index whose rank is -1, so
        // curScoreInPage ends as the number of valid rows, from 0 to maxScorePerPage.
        curScoreInPage = 0;
        for (int index = 0; index < maxScorePerPage; index = index + 1)
        {
            if (ScoreloopManager.instance.pi_getRank(index) == -1)
            {
                Debug.Log("Download Finish!");
                break;
            }
            scoreData[index].ranking = ScoreloopManager.instance.pi_getRank(index);
            scoreData[index].name = ScoreloopManager.instance.pi_getDisplayName(index);
            // A negative role gets a random normal character, so the row still has a portrait to
            // draw.
            scoreData[index].characterID = (CharacterID) ((ScoreloopManager.instance.pi_getRole(index) >= 0) ? ScoreloopManager.instance.pi_getRole(index) : UnityEngine.Random.Range(0, (int) CharacterID.Count));
            scoreData[index].score = ScoreloopManager.instance.pi_getScore(index);
            Debug.Log(scoreData[index]);
            curScoreInPage = curScoreInPage + 1;
        }
        state = HighScoreState.Idle;
    }

    public virtual void Update()
    {
        // Polls the service's status only while waiting in Download, Upload or UpdateName; the
        // Idle, EditName and Error states wait for user input instead.
        switch (state)
        {
            case HighScoreState.Download:
                if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kFinishedStatus)
                {
                    state = HighScoreState.Idle;
                    // A finished download refreshes the player's name from the service before the
                    // rows are copied, so the highlight matches the name the service now holds.
                    playerName = ScoreloopManager.instance.pi_getPlayerName();
                    GetHSRecords();
                }
                else if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kErrorStatus)
                {
                    state = HighScoreState.Error;
                    errorType = ErrorType.kDLError;
                }
                break;
            case HighScoreState.Upload:
                if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kErrorStatus)
                {
                    state = HighScoreState.Error;
                    errorType = ErrorType.kULError;
                }
                else if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kFinishedStatus)
                {
                    // A finished upload stores the player's rank, marks the score as submitted and
                    // jumps to that rank's page. Clearing oldName makes the next editor start from
                    // the service's name.
                    playerRank = ScoreloopManager.instance.pi_getUserRank();
                    haveSubmitted = true;
                    state = HighScoreState.Download;
                    FindMe();
                    oldName = string.Empty;
                }
                break;
            case HighScoreState.UpdateName:
                if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kErrorStatus)
                {
                    state = HighScoreState.Error;
                    errorType = ErrorType.kUpdateError;
                    string globalErrorDescription =ScoreloopManager.instance.pi_getGlobalErrorDescription();
                    Debug.Log("#####################################");
                    Debug.Log("#####################################");
                    Debug.Log("#####################################");
                    Debug.Log("#####################################");
                    Debug.Log("#####################################");
                    Debug.Log("update name error " + globalErrorDescription);
                    // On a failed rename the typed name is dropped in favour of the service's
                    // name. updateDupName is set when FindSubStr finds "taken" in the error
                    // description, that is, when it returns anything other than -1.
                    playerName = ScoreloopManager.instance.pi_getPlayerName();
                    oldName = string.Empty;
                    updateDupName = !(Utility.FindSubStr(globalErrorDescription, "taken") == -1);
                }
                else if (ScoreloopManager.instance.pi_getStatus() == (int) PIStatusType.kFinishedStatus)
                {
                    // A successful rename reloads the player's page so the new name shows and is
                    // highlighted.
                    FindMe();
                    state = HighScoreState.Download;
                }
                break;
        }
        // Keypad handling mirrors the on-screen controls. Cancel returns to the player's page
        // after a rename error and closes the screen otherwise; left and right page through ranges
        // only while the list is shown.
        if (!Application.isEditor && KeyPadManager.IsKeyPadReady())
        {
            if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle))
            {
                UISoundMgr.Instance().PlayButtonClicked();
                if (state == HighScoreState.Error && errorType == ErrorType.kUpdateError)
                    FindMe();
                else
                    GameManager.Instance().HideSLScreen();
            }
            if (HighScoreState.Idle == state)
            {
                if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left))
                {
                    UISoundMgr.Instance().PlayButtonClicked();
                    PrePage();
                }
                if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right))
                {
                    UISoundMgr.Instance().PlayButtonClicked();
                    NextPage();
                }
            }
        }
    }
}
