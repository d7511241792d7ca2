/*
 * Runs a best-of-three versus match. Each round result updates a win counter per side, and the
 * match ends once either side reaches maxRoundCount wins. The counters are drawn as lit and unlit
 * lights on either side of the screen centre. FinishRound either ends the match and shows the
 * result, replays a drawn round after a delay, or starts the round-end show before the next round.
 * StartNextBattle and the end menu's New item reset the counters. Leaving to the main menu or
 * character select hides the menu and ends the fight before the scene loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VSMode : GameModeLogic
{
    /// <summary>
    /// Wins needed to take the match; 2 makes it best of three.
    /// </summary>
    protected static int defaultRoundCount = 2;
    protected int maxRoundCount;
    protected int p1WinRoundCount;
    protected int p2WinRoundCount;
    protected PlayerID lastRoundWinner = PlayerID.PID_Count;
    /// <summary>
    /// Lit textures mark rounds won and unlit ones the rounds still open; L and R are the two
    /// sides.
    /// </summary>
    protected Texture2D winCountTexL;
    protected Texture2D winCountTexR;
    protected Texture2D roundCountTexL;
    protected Texture2D roundCountTexR;

    public override void InitModeLogic()
    {
        this.winCountTexL = ResMgr.LoadRes("BestOf3_LightOn_Left");
        this.winCountTexR = ResMgr.LoadRes("BestOf3_LightOn_Right");
        this.roundCountTexL = ResMgr.LoadRes("BestOf3_LightOff_Left");
        this.roundCountTexR = ResMgr.LoadRes("BestOf3_LightOff_Right");
        this.maxRoundCount = VSMode.defaultRoundCount;
    }

    public override void StartNextBattle()
    {
        this.UpdateGameDifficulty();
        this.p1WinRoundCount = 0;
        this.p2WinRoundCount = 0;
        this.lastRoundWinner = PlayerID.PID_Count;
        GameManager.instance.InitLoadingTex();
    }

    public override void FinishRound(PlayerID winner)
    {
        // A winner other than P1 or P2 counts as a draw: no counter moves, and GameManager's
        // StartRound is invoked after 1.5 seconds.
        if (winner == PlayerID.PID_P1)
            ++this.p1WinRoundCount;
        else
        {
            if (winner == PlayerID.PID_P2)
                ++this.p2WinRoundCount;
            else
                TimerManager.Instance().InvokeFunction(GameManager.instance.gameObject, "StartRound", 1.5f);
        }
        // Checked after the counter update, so the second win of either side ends the match.
        if (this.p1WinRoundCount >= this.maxRoundCount || this.p2WinRoundCount >= this.maxRoundCount)
        {
            GameManager.instance.BattleFinished(true);
            GameManager.instance.ShowRoundResult(winner);
            return;
        }

        // A draw skips the round-end show because the timer above already restarts the round.
        if (winner != PlayerID.PID_Count)
        {
            GameManager.instance.BattleFinished(false);
            GameManager.instance.EndShowNeedSkip(true);
            GameManager.instance.StartCoroutine_Auto(GameManager.instance.StartRoundEndShow(winner));
        }
    }

    public override void Draw()
    {
        this.DisplayWinCount(this.p1WinRoundCount, this.maxRoundCount, true);
        this.DisplayWinCount(this.p2WinRoundCount, this.maxRoundCount, false);
    }

    public override void DisplayWinCount(int win, int all, bool atleft)
    {
        // Lights sit 55 from the top and 22 apart. Left ones start 72 left of centre and run
        // further left; right ones start 50 right of centre and run right. For example, width 480
        // puts the left lights at 168 and 146 and the right ones at 290 and 312.
        Vector2 pos = new Vector2((float)0, (float)55);
        float step = -22;
        Texture2D winTex = null;
        Texture2D roundTex = null;
        if (atleft)
        {
            pos.x = (float)(Screen.width / 2 - 50 - 22);
            winTex = this.winCountTexL;
            roundTex = this.roundCountTexL;
        }
        else
        {
            pos.x = (float)(Screen.width / 2 + 50);
            step = -step;
            winTex = this.winCountTexR;
            roundTex = this.roundCountTexR;
        }
        int i = 0;
        while (i < all)
        {
            // The first win slots are drawn lit and the rest unlit, so all is the number of lights
            // drawn per side.
            if (i < win)
                GUI.DrawTexture(new Rect(pos.x, pos.y, (float)winTex.width, (float)winTex.height), winTex);
            else
                GUI.DrawTexture(new Rect(pos.x, pos.y, (float)roundTex.width, (float)roundTex.height), roundTex);

            pos.x = pos.x + step;
            ++i;
        }
    }

    public override void HandleEndMenuButton(EndMenuItemType type)
    {
        EndMenuItemType itemType = type;
        if (itemType != EndMenuItemType.EM_New)
        {
            if (itemType != EndMenuItemType.EM_Reselect)
            {
                if (itemType != EndMenuItemType.EM_Quit)
                    return;

                this.StartCoroutine_Auto(this.EnterMainMenu());
            }
            else
                this.StartCoroutine_Auto(this.EnterChSelect());
            return;
        }
        else
        {
            // Replays the match with counters cleared and starts the battle directly.
            this.p1WinRoundCount = 0;
            this.p2WinRoundCount = 0;
            GameManager.instance.StartBattle();
            return;
        }
    }

    public override IEnumerator EnterMainMenu()
    {
        GameManager.instance.HideEndMenu();
        GameManager.instance.QuitFight();
        yield return new WaitForSeconds(0.75f);
        Application.LoadLevel("MainMenu");
    }

    public override IEnumerator EnterChSelect()
    {
        GameManager.instance.HideEndMenu();
        GameManager.instance.QuitFight();
        yield return new WaitForSeconds(0.75f);
        Application.LoadLevel(!Global.IsBigScreen() ? "CharacterSelect" : "CharacterSelect_Big");
    }

    public override bool IsFinishOneOp()
    {
        // True once either side has maxRoundCount wins.
        bool finished = this.p1WinRoundCount >= this.maxRoundCount;
        if (!finished)
            finished = this.p2WinRoundCount >= this.maxRoundCount;

        return finished;
    }
}
