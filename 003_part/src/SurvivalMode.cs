/*
 * Runs an endless survival run with one opponent per battle, drawn at random from the characters
 * that were unlocked at start. A win counter drives unlocks, the HP carried into the next battle
 * and the on-screen count. StartNextBattle advances the counter, picks or restores the opponent,
 * writes the run state to the profile and saves it, then starts the battle through GameManager.
 * After a player win, FinishRound and CheckUnlock call it, first unlocking a character when a win
 * threshold is met. A saved run is resumed when the profile's last mode is survival and
 * Global.needResume is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SurvivalMode : GameModeLogic
{
    /// <summary>
    /// Paired by index with unlockCondition: the character at index i is unlocked once the player
    /// has won unlockCondition[i] battles.
    /// </summary>
    protected static CharacterID[] needUnlockCharacters = new CharacterID[]{CharacterID.No6, CharacterID.No3};
    protected int[] unlockCondition = new int[]{10, 20};
    protected static int maxWinCount = 99999;
    public int winCount;
    /// <summary>
    /// Holds the CharacterID values the opponent is drawn from; it grows when a locked character is
    /// forced in as the threshold opponent.
    /// </summary>
    protected UnityScript.Lang.Array opponentsList;
    public GUIStyle customStyle;
    /// <summary>
    /// HP the player starts the next battle with; it comes from the saved run on resume, or from
    /// remaining HP plus a bonus after a win.
    /// </summary>
    public float nextRoundInitHP;
    public CharacterID needUnlockCharacter = CharacterID.Count;

    public override void InitModeLogic()
    {
        Profile.Instance().SetCanResume(true);
        this.opponentsList = new UnityScript.Lang.Array();
        CharacterID characterId = CharacterID.No1;
        while ((int)characterId < (int)CharacterID.Count)
        {
            if (!Profile.Instance().IsCharacterLock(characterId))
                this.opponentsList.Add(characterId);

            ++characterId;
        }
        // Starts at -1 so the increment in StartNextBattle makes the first battle count as zero
        // wins.
        this.winCount = -1;
        if (this.customStyle == null)
            this.customStyle = new GUIStyle();

        this.customStyle.font = (Font)Resources.Load("Fonts/lcdd");
        this.customStyle.normal.textColor = Color.white;
        // Only when the saved run is a survival run are the saved win count, player and stage
        // restored instead of a fresh start.
        if (Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Survival && Global.instance.needResume)
        {
            this.winCount = Profile.Instance().GetGameProgress();
            Global.instance.SetP1ID(Profile.Instance().GetPlayerID(), Profile.Instance().IsPlayerZombie());
            Global.instance.SetStageID((StageID)Profile.Instance().GetLastStageID());
        }
        else
            Profile.Instance().PlayerInjured(0);
    }

    public override void StartNextBattle()
    {
        this.UpdateGameDifficulty();
        // winCount counts the battles already won and is capped at maxWinCount.
        ++this.winCount;
        bool opponentIsZombie = false;
        if (this.winCount >= SurvivalMode.maxWinCount)
            this.winCount = SurvivalMode.maxWinCount;

        // Random.Range with ints excludes the upper bound, so any list entry can be chosen.
        CharacterID opponent = (CharacterID)this.opponentsList[Random.Range(0, this.opponentsList.length)];
        int i = 0;
        while (i < this.unlockCondition.Length)
        {
            // When the battle about to start would be the threshold win, e.g. winCount 9 against
            // unlockCondition 10, a still-locked character is forced as the opponent and added to
            // the list so later draws can pick it.
            if (this.winCount == this.unlockCondition[i] - 1 && Profile.Instance().IsCharacterLock(SurvivalMode.needUnlockCharacters[i]))
            {
                opponent = needUnlockCharacters[i];
                this.opponentsList.Add(SurvivalMode.needUnlockCharacters[i]);
                break;
            }

            ++i;
        }

        // On resume, the random opponent and the increment above are overwritten by the saved
        // opponent, zombie flag, win count and HP, and the saved progress is cleared.
        if (Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Survival && Global.instance.needResume)
        {
            Debug.Log("Resume survival!");
            opponent = Profile.Instance().GetCurSurvivalOp();
            opponentIsZombie = Profile.Instance().IsOpponentZombie();
            this.winCount = Profile.Instance().GetGameProgress();
            this.nextRoundInitHP = Profile.Instance().GetSurvivalHP();
            Profile.Instance().ClearGameProgress();
        }
        else
        {
            CharacterID lastOpponent = Global.instance.GetP2ID();
            // Rerolls when the pick repeats the previous opponent; if the reroll repeats it too,
            // the next entry in the list is taken.
            if (lastOpponent == opponent)
            {
                int index = Random.Range(0, this.opponentsList.length - 1);
                opponent = (CharacterID)this.opponentsList[index];
                if (opponent == lastOpponent)
                    opponent = (CharacterID)this.opponentsList[index + 1];
            }

            if (Profile.Instance().IsUndeadUnlocked())
                opponentIsZombie = Random.Range(0, 2) < 1;
            else
                opponentIsZombie = false;
        }

        // Cleared here so only the first battle after loading uses the saved run.
        Global.instance.needResume = false;
        Global.instance.SetP2ID(opponent, opponentIsZombie);
        // Saves both fighters, the win count and the stage before the fight starts, so quitting
        // during this battle can resume it.
        Profile.Instance().SetCurSurvivalOp(Global.instance.GetP1ID(), Global.instance.IsP1Zombie(), opponent, opponentIsZombie);
        Profile.Instance().SetGameProgress(this.winCount);
        Profile.Instance().SetLastStageID((int)Global.instance.GetStageID());
        Profile.Instance().Save();
        // A chosen checkpoint changes only the in-memory count, after the save. CP0 starts from
        // the local best minus 11, CP1 from the best minus 21, any other checkpoint from 0; e.g. a
        // best of 35 with CP0 shows 24 wins.
        if (Global.instance.survivalCP != SurvivalCPType.Count)
        {
            if (Global.instance.survivalCP == SurvivalCPType.CP0)
                this.winCount = Profile.Instance().GetLocalBestScore() - 11;
            else
            {
                if (Global.instance.survivalCP == SurvivalCPType.CP1)
                    this.winCount = Profile.Instance().GetLocalBestScore() - 21;
                else
                    this.winCount = 0;
            }
        }
        this.GMNext();
    }

    public override void GMNext()
    {
        GameManager.instance.StartBattle();
        GameManager.instance.InitLoadingTex();
    }

    public override void FinishRound(PlayerID winner)
    {
        // UpdateUnlock both tests the thresholds and unlocks the character in the profile; Count
        // means none was due.
        if (winner == PlayerID.PID_P1)
        {
            Profile.Instance().SetCanResume(true);
            Global.instance.survivalCP = SurvivalCPType.Count;
            CharacterID unlocked = this.UpdateUnlock();
            if (unlocked == CharacterID.Count)
            {
                // StartNextBattle has already incremented winCount here, so the best score gets
                // the new total; the unlock branch has not advanced the count yet and adds one
                // instead.
                this.StartNextBattle();
                Profile.Instance().UpdateLocalBestScore(this.winCount);
            }
            else
            {
                this.UnlockCharacter();
                Profile.Instance().Save();
                GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowUnlockScreen(unlocked));
                Profile.Instance().UpdateLocalBestScore(this.winCount + 1);
            }
            // The HP bonus shrinks with progress: half of max HP below 40 wins, 0.3 below 60 and
            // 0.15 from then on. For example, max 100 and 30 remaining at 45 wins gives 30 + 30 =
            // 60. In the no-unlock branch the incremented count picks the tier.
            float hpBonus = GameManager.instance.GetPlayer(PlayerID.PID_P1).GetMaxHP();
            if (this.winCount < 40)
                hpBonus = hpBonus * 0.5f;
            else
            {
                if (this.winCount < 60)
                    hpBonus = hpBonus * 0.3f;
                else
                    hpBonus = hpBonus * 0.15f;
            }
            this.nextRoundInitHP = GameManager.instance.GetPlayer(PlayerID.PID_P1).GetHP() + hpBonus;
            Profile.Instance().SetSurvivalHP(this.nextRoundInitHP);
            Profile.Instance().SetCurSurvivalEnergy(GameManager.instance.GetPlayer(PlayerID.PID_P1).GetEnergy());
        }
        else
        {
            // A loss records the number of battles won and hands the result screen to GameManager.
            Profile.Instance().UpdateLocalBestScore(this.winCount);
            GameManager.instance.ShowRoundResult(winner);
        }
    }

    /// <summary>
    /// Follows the win path of FinishRound but without saving. When a character is due, the unlock
    /// screen is shown instead of starting the next battle; ContinueAfterUnlock later starts it and
    /// stores nextRoundInitHP.
    /// </summary>
    public override void CheckUnlock()
    {
        CharacterID unlocked = this.UpdateUnlock();
        if (unlocked == CharacterID.Count)
        {
            this.StartNextBattle();
            float hpBonus = GameManager.instance.GetPlayer(PlayerID.PID_P1).GetMaxHP();
            if (this.winCount < 40)
                hpBonus = hpBonus * 0.5f;
            else
            {
                if (this.winCount < 60)
                    hpBonus = hpBonus * 0.3f;
                else
                    hpBonus = hpBonus * 0.15f;
            }
            this.nextRoundInitHP = GameManager.instance.GetPlayer(PlayerID.PID_P1).GetHP() + hpBonus;
            Profile.Instance().SetSurvivalHP(this.nextRoundInitHP);
        }
        else
        {
            this.UnlockCharacter();
            GameManager.instance.StartCoroutine_Auto(GameManager.instance.ShowUnlockScreen(unlocked));
        }
    }

    public override void ContinueAfterUnlock()
    {
        this.StartNextBattle();
        // Stores the HP computed before the unlock screen; StartNextBattle changes it only when a
        // run is being resumed.
        Profile.Instance().SetSurvivalHP(this.nextRoundInitHP);
    }

    public override void Draw()
    {
        GUI.color = Color.white;
        // The label box starts 160 left of centre, 80 from the top, and is 300 wide.
        GUI.Label(new Rect((float)(Screen.width / 2 - 160), (float)80, (float)300, (float)40), this.winCount + " Wins!", this.customStyle);
    }

    public override CharacterID UpdateUnlock()
    {
        int i = 0;
        while (i < this.unlockCondition.Length)
        {
            // Uses >= rather than ==, so a threshold passed while the character stayed locked
            // still unlocks it at the next check; indices are tested in order and the first match
            // wins.
            if (this.winCount >= this.unlockCondition[i] - 1 && Profile.Instance().IsCharacterLock(SurvivalMode.needUnlockCharacters[i]))
            {
                Profile.Instance().UnlockCharacter(SurvivalMode.needUnlockCharacters[i]);
                return SurvivalMode.needUnlockCharacters[i];
            }

            ++i;
        }

        return CharacterID.Count;
    }

    public override void HandleEndMenuButton(EndMenuItemType type)
    {
        EndMenuItemType itemType = type;
        // Upload disables resume and shows the SL screen. New restarts the run, or goes to
        // checkpoint selection when the best is 30 or more. Reselect and Quit clear energy and
        // resume, then leave the scene. Any other item does nothing.
        if (itemType != EndMenuItemType.EM_Upload)
        {
            if (itemType != EndMenuItemType.EM_New)
            {
                if (itemType != EndMenuItemType.EM_Reselect)
                {
                    if (itemType != EndMenuItemType.EM_Quit)
                        return;

                    Profile.Instance().SetCurSurvivalEnergy(0);
                    Profile.Instance().SetCanResume(false);
                    this.StartCoroutine_Auto(this.EnterMainMenu());
                }
                else
                {
                    Profile.Instance().SetCurSurvivalEnergy(0);
                    Profile.Instance().SetCanResume(false);
                    this.StartCoroutine_Auto(this.EnterChSelect());
                }

                return;
            }
            else
            {
                Profile.Instance().SetCurSurvivalEnergy(0);
                if (Profile.Instance().GetLocalBestScore() >= 30)
                {
                    this.StartCoroutine_Auto(this.EnterSurvivalCP());
                    return;
                }

                this.winCount = -1;
                // If the last list entry is a forced threshold opponent that is still locked after
                // a loss, it is removed so a fresh run does not draw it early.
                CharacterID lastOpponent = (CharacterID)this.opponentsList[this.opponentsList.length - 1];
                if (Profile.Instance().IsCharacterLock(lastOpponent))
                    this.opponentsList.Pop();

                // A restart has reset winCount to -1 and clears injury, so StartNextBattle begins
                // from zero wins.
                Profile.Instance().PlayerInjured(0);
                this.StartNextBattle();
                GameManager.Instance().RenewHL();
                return;
            }
        }
        else
        {
            Profile.Instance().SetCanResume(false);
            GameManager.Instance().ShowSLScreen();
            return;
        }
    }

    /// <summary>
    /// Saves with resume disabled, hides the menu and ends the fight, then waits 0.75 seconds
    /// before loading the scene.
    /// </summary>
    public override IEnumerator EnterMainMenu()
    {
        Profile.Instance().SetCanResume(false);
        Profile.Instance().Save();
        GameManager.instance.HideEndMenu();
        GameManager.instance.QuitFight();
        yield return new WaitForSeconds(0.75f);
        Application.LoadLevel("MainMenu");
    }

    public override IEnumerator EnterChSelect()
    {
        Profile.Instance().SetCanResume(false);
        Profile.Instance().Save();
        GameManager.instance.HideEndMenu();
        GameManager.instance.QuitFight();
        yield return new WaitForSeconds(0.75f);
        // IsBigScreen selects the 1024x600 layout of the character select scene.
        Application.LoadLevel(!Global.IsBigScreen() ? "CharacterSelect" : "CharacterSelect_Big");
    }

    public override void UpdateGameDifficulty()
    {
        GameDifficulty difficulty = GameDifficulty.Hard;
        if (this.winCount <= 9)
            difficulty = GameDifficulty.Easy;
        else
        {
            if (this.winCount <= 19)
                difficulty = GameDifficulty.Normal;
        }
    }

    public override bool CanUnlockNewCharacter()
    {
        // UpdateUnlock already unlocks the due character in the profile; the result is kept so
        // GetNeedUnlockCharacter and UnlockCharacter can use it.
        this.needUnlockCharacter = this.UpdateUnlock();
        Debug.Log("CanUnlockNewCharacter:" + this.needUnlockCharacter);
        return this.needUnlockCharacter != CharacterID.Count;
    }

    public override void UnlockCharacter()
    {
        Profile.Instance().UnlockCharacter(this.needUnlockCharacter);
        // Resetting to Count marks that no unlock is pending.
        this.needUnlockCharacter = CharacterID.Count;
    }

    public override CharacterID GetNeedUnlockCharacter()
    {
        return this.needUnlockCharacter;
    }

    public override IEnumerator EnterSurvivalCP()
    {
        Profile.Instance().SetCanResume(false);
        Profile.Instance().Save();
        GameManager.instance.HideEndMenu();
        GameManager.instance.QuitFight();
        yield return new WaitForSeconds(0.75f);
        Application.LoadLevel("SurvivalCPSelect");
    }
}
