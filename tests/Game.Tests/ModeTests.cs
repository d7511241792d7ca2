/*
 * Plays each game mode from the main menu or a resumed run, ending rounds with the fight's win
 * keys, and checks the ladders, CPU levels, unlocks, carried life and end menus. Start writes the
 * profile only on the first start of a test, so a quit followed by Start resumes from what the
 * game saved; ResumeSurvival builds a left Survival run in it and takes Yes on the Continue
 * screen. Until repeats commands up to 200 times until a condition holds, and ToTheFight, Round,
 * Match and SurvivalWin build on it to time the intros, rounds and end shows. Cpu reads the P2
 * controller's AI level, and Step drives one training instruction until Well Done shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The four game modes over whole matches, their unlocks and a left run resumed, from the main menu
/// through the start's own commands; rounds end by the editor keys GameManager reads (1 a P1 win, 2 a P2 win).</summary>
public class ModeTests : GameTests
{
    /// <summary>
    /// Space-separated pairs for all four lock states at 0; Start splits them, so theories can
    /// append further pairs after a space.
    /// </summary>
    const string AllUnlocked = "characterLockState2=0 characterLockState4=0 characterLockState5=0 characterLockState6=0";

    /// <summary>Starts on a saved profile (written on the first start only) with a language, the bundle and the
    /// first locks, and waits past the splash for the main menu, or for the Continue screen of a left run.</summary>
    void Start(params string[] savedInts)
    {
        Directory.CreateDirectory(data);
        string prefs = Path.Combine(data, "PlayerPrefs.txt");
        // Only a missing file is written, so a second Start in a test comes up on the saved run or
        // settings of the first.
        if (!File.Exists(prefs))
            File.WriteAllLines(prefs, new[] { "version=120715", "checkSaveData=1", "curML=0", "isDownloadOK=1", "lastGameMode=4",
                "characterLockState2=1", "characterLockState4=1", "characterLockState5=1", "characterLockState6=1" }
                .Concat(savedInts.SelectMany(pairs => pairs.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                .Select(pair => pair.Replace("=", "\tint\t")));
        Host.output = printed.Add;
        ResMgr.pre1 = string.Empty;
        Program.Start(1024, 600, data);
        // Waits out the splash, taps mid-screen and waits for the main menu or the Continue
        // screen.
        Run("wait 3", "tap 500 300", "wait 3");
    }

    /// <summary>Starts on a profile with a left Survival run of that many wins, No2 against No1, and resumes it.</summary>
    void ResumeSurvival(int wins, params string[] savedInts)
    {
        // The caller's pairs come first and the left-run pairs follow, with lastGameProgress set
        // to the wins so far.
        Start(savedInts.Concat(new[] { "lastGameMode=2", "lastGameProgress=" + wins, "playerID=1", "curSurvivalOp=0", "lastStageID=0" }).ToArray());
        Run("tap ConfirmQuit_Yes");
        ToTheFight();
    }

    static GameDifficulty Cpu()
    {
        // The cast throws if P2 is not driven by an AISystem, which fails the test there.
        return ((AISystem)Fighter(PlayerID.PID_P2).GetController()).GetAILevel();
    }

    /// <summary>Runs the commands again and again until the condition holds.</summary>
    void Until(Func<bool> done, params string[] commands)
    {
        // The condition is checked before each run, so nothing runs when it already holds; with
        // "wait 0.1" the 200 tries cover 20 seconds.
        for (int tries = 0; tries < 200 && !done(); tries++)
            Run(commands);
        // After 200 runs without the condition the test fails here.
        Assert.True(done());
    }

    static bool InTheFight(GameMainState state)
    {
        // The && checks the scene first, so GameManager is only asked for its state once the fight
        // scene is loaded.
        return Host.scene == "test" && GameManager.Instance().GetState() == state;
    }

    /// <summary>Waits out the loading screen, skips the intros with P and waits for Fight.</summary>
    void ToTheFight()
    {
        Until(() => InTheFight(GameMainState.Intro1), "wait 0.1");
        // Intro1 is waited for, then P skips the intros and 1.6 seconds more bring the round to
        // Fight.
        Run("wait 0.6", "key P", "wait 1.6");
    }

    /// <summary>Ends a round; one that leaves the match open waits for the next round's Fight, the last for the end menu.</summary>
    void Round(string key, bool last)
    {
        // A round that leaves the match open needs 8.5 seconds to reach the next Fight; the last
        // needs 3 for the end menu.
        Run("key " + key, last ? "wait 3" : "wait 8.5");
    }

    void Match(string key)
    {
        // Two rounds to the same side end the best-of-three match 2–0.
        Round(key, false);
        Round(key, true);
    }

    /// <summary>Wins a Survival fight, skips the end show and goes on to the next fight.</summary>
    void SurvivalWin()
    {
        // Alpha1 wins for P1, P skips the end show after 1.8 seconds, and the next fight is waited
        // for.
        Run("key Alpha1", "wait 1.8", "key P");
        ToTheFight();
    }

    /// <summary>A training step: its instruction shows, the exercise runs (the middle commands again and again)
    /// until Well Done shows, and the next step's instruction follows.</summary>
    void Step(int step, string[] exercise, string[] again, params string[] after)
    {
        // The instruction shown is labelled with the step number, as TI_3_XperiaPlay for step 3.
        Assert.True(Shows("Label", "TI_" + step + "_XperiaPlay"));
        Run(exercise);
        Until(() => Shows("GUITexture", "TrainingWellDone"), again);
        Run(after);
        // 3.2 seconds pass before the next step's instruction is checked.
        Run("wait 3.2");
    }

    [Fact]
    public void ArcadeClimbsTheShuffledLadderBestOfThreeWithRetryThenUnlocksNo5AndGoesBackToTheMenu()
    {
        Start();
        Run("tap MainMenu_ArcadeButton", "wait 2", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton");
        Until(() => InTheFight(GameMainState.Loading), "wait 0.1");
        Run("wait 0.1");
        // The loading screen shows one arcade portrait, three circles and the player's own
        // picture.
        Assert.Single(Host.Shown(), line => line.StartsWith("DrawTexture \"Arcade_LoadScreen_No"));
        Assert.Equal(3, Host.Shown().Count(line => line.StartsWith("DrawTexture \"Circle\"")));
        Assert.True(Shows("DrawTexture", "Highscore_No2"));
        ToTheFight();
        // The first opponent is kept to check that Retry brings back the same one.
        List<CharacterID> ladder = new List<CharacterID> { Global.instance.GetP2ID() };
        // Losing the match 2–0 shows Lose with Retry and Quit.
        Match("Alpha2");
        Assert.True(Shows("GUITexture", "Lose") && Shows("Button", "AfterFightMenu_Retry") && Shows("Button", "AfterFightMenu_Quit"));
        Run("tap AfterFightMenu_Retry");
        ToTheFight();
        Assert.Equal(ladder[0], Global.instance.GetP2ID());
        Round("Alpha1", false);
        Round("Alpha2", false);
        // At one round each, both best-of-three lights are on.
        Assert.True(Shows("DrawTexture", "BestOf3_LightOn_Left") && Shows("DrawTexture", "BestOf3_LightOn_Right"));
        Round("Alpha1", true);
        Assert.True(Shows("GUITexture", "Win") && Shows("Button", "AfterFightMenu_Continue") && Shows("Button", "AfterFightMenu_Quit"));
        // Three more matches won take the ladder to four opponents.
        for (int place = 1; place < 4; place++)
        {
            Run("tap AfterFightMenu_Continue");
            ToTheFight();
            ladder.Add(Global.instance.GetP2ID());
            Match("Alpha1");
        }
        // The first three opponents are shuffled, so they are sorted before being compared; the
        // fourth is No5.
        Assert.Equal(new[] { CharacterID.No1, CharacterID.No2, CharacterID.No4, CharacterID.No5 }, ladder.Take(3).OrderBy(id => id).Concat(ladder.Skip(3)));
        // After the last opponent the end menu drops Quit and offers only Continue.
        Assert.False(Shows("Button", "AfterFightMenu_Quit"));
        Run("tap AfterFightMenu_Continue", "wait 0.5");
        Assert.True(Shows("DrawTexture", "newCharacterUnlocked_No5"));
        Run("tap 500 300", "wait 1");
        Assert.Equal("scene MainMenu", LastScene());
        Run("quit");
        // No5's unlock is saved under characterLockState4.
        Assert.Equal("0", Saved("characterLockState4"));
    }

    [Fact]
    public void AnArcadeRunLeftInTheMiddleComesBackOnTheContinueScreenAtTheSameOpponentAndQuitEndsIt()
    {
        Start();
        Run("tap MainMenu_ArcadeButton", "wait 2", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton");
        ToTheFight();
        Match("Alpha1");
        Run("tap AfterFightMenu_Continue");
        ToTheFight();
        CharacterID second = Global.instance.GetP2ID();
        // Quitting mid-fight leaves the run saved at the second opponent.
        Run("quit");

        Start();
        // The restart opens the Continue screen on Arcade round 2.
        Assert.True(Shows("Label", "Restore_Arcade") && Shows("Label", "Details: Arcade - Round 2"));
        Run("tap ConfirmQuit_Yes");
        ToTheFight();
        Assert.Equal(CharacterID.No2, Global.instance.GetP1ID());
        Assert.Equal(second, Global.instance.GetP2ID());
        Match("Alpha2");
        Run("tap AfterFightMenu_Quit", "tap ConfirmQuit_Yes", "wait 1", "quit");
        Assert.Equal("scene MainMenu", LastScene());
        // Quitting from the end menu saves lastGameMode back to the 4 of a fresh profile, so no
        // run is left to continue.
        Assert.Equal("4", Saved("lastGameMode"));
    }

    [Fact]
    public void VersusFightsTheChosenPairOnTheChosenStageAtTheSavedDifficultyWithNewFightReselectAndQuit()
    {
        // A saved difficulty of 2 gives a Hard CPU in Versus.
        Start("difficulty=2");
        Run("tap MainMenu_VSButton", "wait 2", "tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "tap RyotaButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1", "tap NextButton", "tap StageSelect_ConfirmButton");
        ToTheFight();
        // Each fighter is loaded as a scene named by its id and side, here No1 on side 1 and No4
        // on side 2.
        Assert.Contains("scene No1_1", printed);
        Assert.Contains("scene No4_2", printed);
        // One Next from the first stage picks S2.
        Assert.Equal(StageID.S2, Global.instance.GetStageID());
        Assert.Equal(GameDifficulty.Hard, Cpu());
        Round("Alpha1", false);
        Round("Alpha2", false);
        Round("Alpha1", true);
        Assert.True(Shows("GUITexture", "Win"));
        Run("tap AfterFightMenu_NewFight");
        ToTheFight();
        // New Fight loads the same opponent scene a second time.
        Assert.Equal(2, printed.Count(line => line == "scene No4_2"));
        // The new match starts with its best-of-three lights reset.
        Assert.False(Shows("DrawTexture", "BestOf3_LightOn_Left"));
        Match("Alpha2");
        Run("tap AfterFightMenu_ReselectCharacter", "wait 1");
        Assert.Equal("scene CharacterSelect_Big", LastScene());
        Run("tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "wait 1", "tap StageSelect_ConfirmButton");
        ToTheFight();
        // The reselected No2 loads on side 1.
        Assert.Contains("scene No2_1", printed);
        Match("Alpha2");
        Run("tap AfterFightMenu_Quit", "tap ConfirmQuit_Yes", "wait 1");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void SurvivalCarriesLifeOnCountsWinsResumesALeftRunAndItsEndMenuStartsAnewReselectsAndQuits()
    {
        Start();
        Run("tap MainMenu_SurvivalButton", "wait 2", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1",
            "tap StageSelect_ConfirmButton");
        ToTheFight();
        Assert.True(Shows("Label", "0 Wins!"));
        // Sets P1's life to 400 before the win, to check what carries into the next fight.
        Fighter(PlayerID.PID_P1).UpdateCharacterHP(400, true);
        Run("key Alpha1", "wait 1.8", "key P", "wait 0.2");
        // Between fights the next stage shows the next opponent's picture and the label "2".
        Assert.True(Shows("DrawTexture", "Survival_NextStage_" + Global.instance.GetP2ID()) && Shows("Label", "2"));
        ToTheFight();
        Assert.True(Shows("Label", "1 Wins!"));
        // With 400 left and no wins before, the next fight starts with 200 + 300 = 500.
        Assert.Equal(200 + 300, Fighter(PlayerID.PID_P1).GetHP());
        CharacterID opponent = Global.instance.GetP2ID();
        Run("quit");

        Start();
        Assert.True(Shows("Label", "Restore_Survival") && Shows("Label", "Details: Survival - 1 Wins"));
        Run("tap ConfirmQuit_Yes");
        ToTheFight();
        Assert.True(Shows("Label", "1 Wins!"));
        Assert.Equal(opponent, Global.instance.GetP2ID());
        // A resumed run keeps the carried life of 500.
        Assert.Equal(500, Fighter(PlayerID.PID_P1).GetHP());
        Run("key Alpha2", "wait 3");
        // After the loss the end screen shows 1 win and a record of 1.
        Assert.True(Shows("Label", "WINS:\n1") && Shows("Label", "YOUR RECORD:\n1"));
        foreach (string button in new[] { "Retry", "ReselectCharacter", "Quit" })
            Assert.True(Shows("Button", "AfterFightMenu_" + button));
        Run("tap AfterFightMenu_Retry");
        ToTheFight();
        Assert.True(Shows("Label", "0 Wins!"));
        // Retry starts a new run at 0 wins and a full 600.
        Assert.Equal(600, Fighter(PlayerID.PID_P1).GetHP());
        Run("key Alpha2", "wait 3", "tap AfterFightMenu_ReselectCharacter", "wait 1");
        Assert.Equal("scene CharacterSelect_Big", LastScene());
        Run("tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1", "tap StageSelect_ConfirmButton");
        ToTheFight();
        Run("key Alpha2", "wait 3", "tap AfterFightMenu_Quit", "tap ConfirmQuit_Yes", "wait 1");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void SparringHasNoClockNorKnockOutItsLifeComesBackAndTheTrainingMenuSetsTheComReselectsAndQuits()
    {
        Start();
        Run("tap MainMenu_SparringButton", "wait 2", "tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1", "tap StageSelect_ConfirmButton");
        // Sparring goes straight to Fighting, so the wait is for that state rather than the
        // intros.
        Until(() => InTheFight(GameMainState.Fighting), "wait 0.1");
        Run("wait 0.1");
        Assert.True(Shows("GUITexture", "Fight"));
        // No GUIText is drawn, so no clock shows.
        Assert.DoesNotContain(Host.Shown(), line => line.StartsWith("GUIText "));
        Fighter(PlayerID.PID_P2).UpdateCharacterHP(600, true);
        Run("wait 1");
        // A second after P2's life is set with 600 the round is still in Fighting.
        Assert.Equal(GameMainState.Fighting, GameManager.Instance().GetState());
        Run("wait 2");
        // Two seconds later P2's life is between 1 and 599.
        Assert.InRange(Fighter(PlayerID.PID_P2).GetHP(), 1, 599);

        Run("tap PauseButton", "wait 0.3");
        Assert.True(Shows("Button", "TrainingPause_InstructionsNO") && Shows("Button", "TrainingPause_COM-ActionPassive"));
        Run("tap TrainingPause_COM-ActionPassive", "tap TrainingPause_DifficultyNormal");
        // Each tap steps its setting: COM action from Passive to Active, difficulty from Normal to
        // Hard.
        Assert.True(Shows("Button", "TrainingPause_COM-ActionActive") && Shows("Button", "TrainingPause_DifficultyHard"));
        Run("tap TrainingPause_Settings", "wait 0.1");
        Assert.True(Shows("Button", "SettingsBackButton_1024x600_EN"));
        Run("tap SettingsBackButton_1024x600_EN", "wait 0.1", "tap TrainingPause_Resume", "wait 5");
        // The difficulty picked in the pause menu is what the CPU runs after Resume.
        Assert.Equal(GameDifficulty.Hard, Cpu());
        Assert.True(Fighter(PlayerID.PID_P2).forcusPoint.position.x < 15);
        Run("tap PauseButton", "wait 0.3", "tap TrainingPause_ReselectCharacters", "wait 1");
        Assert.Equal("scene CharacterSelect_Big", LastScene());

        Run("tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "wait 1", "tap StageSelect_ConfirmButton");
        Until(() => InTheFight(GameMainState.Fighting), "wait 0.1");
        Run("tap PauseButton", "wait 0.3", "tap TrainingPause_Quit", "tap ConfirmQuit_Yes", "wait 1");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void TheTrainingInstructionsGoFromMovingAroundToThePowerUpsEachStepDoneShowingWellDone()
    {
        Start();
        Run("tap MainMenu_SparringButton", "wait 2", "tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1", "tap StageSelect_ConfirmButton");
        Until(() => InTheFight(GameMainState.Fighting), "wait 0.1");
        // On the keypad: Start pauses, Down and Cross turn the instructions on, Up and Cross resume.
        Run("key Q", "key Return", "wait 0.3", "key DownArrow", "key K");
        // The keypad turns the instructions on from the pause menu.
        Assert.True(Shows("Button", "TrainingPause_InstructionsYES"));
        Run("key UpArrow", "key K", "wait 1.5");
        Step(1, new[] { "hold LeftArrow" }, new[] { "wait 0.1" }, "release LeftArrow");
        Step(2, new[] { "key RightArrow", "hold RightArrow" }, new[] { "wait 0.1" }, "release RightArrow");
        Step(3, new[] { "key J", "key J", "key J" }, new[] { "wait 0.1" });
        Step(4, new[] { "key I", "wait 0.5", "key I", "wait 0.5", "key I" }, new[] { "wait 0.1" });
        Step(5, new[] { "key L" }, new[] { "wait 0.1" });
        // Guard, then dodge, the COM's strings of blows.
        Step(6, new[] { "hold K" }, new[] { "wait 0.1" }, "release K");
        Step(7, new string[0], new[] { "key K", "wait 0.1" });
        // The step fills the power bar for the power-up, then for the SSK.
        Step(8, new[] { "key LeftShift" }, new[] { "key J", "wait 0.3" });
        Step(9, new[] { "key LeftShift" }, new[] { "wait 0.1" });
        // The tenth instruction is labelled without the XperiaPlay suffix.
        Assert.True(Shows("Label", "TI_10"));
        Run("key J", "wait 0.1");
        // A J press after the last step turns the instructions off and clears every instruction
        // label.
        Assert.False(((SparringMode)GameManager.Instance().GetModeLogic()).isInsructionOn);
        Assert.DoesNotContain(Host.Shown(), line => line.StartsWith("Label \"TI_"));
        // Start pauses again, with the instructions now off.
        Run("key Return", "wait 0.3");
        Assert.True(Shows("Button", "TrainingPause_InstructionsNO"));
    }

    [Theory]
    [InlineData("", "No1 No2 No4", "No5", "none")]
    [InlineData("characterLockState4=0", "No1 No2 No4 No5", "No7", "none")]
    [InlineData(AllUnlocked, "No1 No2 No3 No4 No5 No6 No7", "", "all")]
    [InlineData(AllUnlocked + " zombieIsUnlocked=1", "No1 No2 No3 No4 No5 No6 No7", "", "any")]
    public void TheArcadeLadderShufflesTheUnlockedFightersBeforeTheFirstLockedOfNo5AndNo7AndTurnsUndead(string saved, string unlocked, string last, string undead)
    {
        Start(saved);
        Global.instance.SetGameMode((int)GameMode.GM_Arcade);
        Global.instance.SetP1ID(CharacterID.No2, false);
        Application.LoadLevel("test");
        Run("wait 0.1");
        // The ladder built for this Arcade run is read from the mode logic.
        UnityScript.Lang.Array list = ((ArcadeMode)GameManager.Instance().GetModeLogic()).GetOpList();
        int[] ladder = Enumerable.Range(0, list.length).Select(i => Convert.ToInt32(list[i])).ToArray();
        // An undead opponent is kept as its id + 9.
        string[] bases = ladder.Select(id => ((CharacterID)(id > 8 ? id - 9 : id)).ToString()).ToArray();
        // The first entries, one for each unlocked fighter, are compared sorted, since their order
        // is shuffled.
        Assert.Equal(unlocked.Split(' '), bases.Take(unlocked.Split(' ').Length).OrderBy(id => id));
        // The entries after them must be exactly the locked fighter given, or none.
        Assert.Equal(last, string.Join(" ", bases.Skip(unlocked.Split(' ').Length)));
        if (undead != "any")
            Assert.All(ladder, id => Assert.Equal(undead == "all", id > 8));
    }

    [Theory]
    [InlineData(2, GameDifficulty.Easy)]
    [InlineData(3, GameDifficulty.Normal)]
    [InlineData(5, GameDifficulty.Normal)]
    [InlineData(6, GameDifficulty.Hard)]
    public void TheArcadeCpuIsEasyForTheFirstThreeOpponentsNormalForTheNextThreeAndHardAfter(int place, GameDifficulty difficulty)
    {
        // Starts on a saved Arcade run with an eight-entry ladder, resumed at the opponent given
        // by a progress of one less than the place.
        Start("lastGameMode=0 playerID=1 lastStageID=0 arcadeOpList0=0 arcadeOpList1=1 arcadeOpList2=2 arcadeOpList3=3",
            "arcadeOpList4=4 arcadeOpList5=5 arcadeOpList6=6 arcadeOpList7=8 lastGameProgress=" + (place - 1));
        Run("tap ConfirmQuit_Yes");
        ToTheFight();
        Assert.Equal((CharacterID)place, Global.instance.GetP2ID());
        // The CPU level follows the place: Easy at 2, Normal at 3 and 5, Hard at 6.
        Assert.Equal(difficulty, Cpu());
    }

    [Theory]
    [InlineData("characterLockState4=0", "newCharacterUnlocked_No7", "characterLockState6")]
    [InlineData(AllUnlocked, "UnlockedUndeadWarriors", "zombieIsUnlocked")]
    public void AFinishedArcadeRunUnlocksNo7AfterNo5AndTheUndeadOnceEveryFighterIsUnlocked(string locks, string screen, string key)
    {
        // A saved Arcade run at progress 0 with the locks given, resumed from the Continue screen.
        Start(locks, "lastGameMode=0 playerID=1 lastStageID=0 arcadeOpList0=0 arcadeOpList1=6 arcadeOpList2=8 lastGameProgress=0");
        Run("tap ConfirmQuit_Yes");
        ToTheFight();
        Match("Alpha1");
        Run("tap AfterFightMenu_Continue", "wait 0.5");
        // Continue after the match shows the unlock screen for the case.
        Assert.True(Shows("DrawTexture", screen));
        Run("tap 500 300", "wait 1", "quit");
        // Fighter unlocks are saved as a lock state of 0, the undead unlock as 1.
        Assert.Equal(key == "zombieIsUnlocked" ? "1" : "0", Saved(key));
    }

    [Theory]
    [InlineData(8, "", CharacterID.No6)]
    [InlineData(18, "characterLockState5=0", CharacterID.No3)]
    public void SurvivalBringsTheLockedNo6ForThe10thWinAndNo3ForThe20thAndUnlocksThem(int wins, string locks, CharacterID unlocked)
    {
        // Resumes a Survival run at 8 or 18 wins.
        ResumeSurvival(wins, locks);
        SurvivalWin();
        // The next opponent after the win is the locked fighter: No6 from 8 wins, No3 from 18.
        Assert.Equal(unlocked, Global.instance.GetP2ID());
        // The skipped end show of the last win runs out its time before this fight ends.
        Run("wait 2", "key Alpha1", "wait 1.8", "key P", "wait 0.5");
        Assert.True(Shows("DrawTexture", "newCharacterUnlocked_" + unlocked));
        // Beating it shows its unlock screen and clears its lock in the profile.
        Assert.False(Profile.Instance().IsCharacterLock(unlocked));
        Run("tap 500 300");
        ToTheFight();
        // Two wins on from the resumed count, the next fight starts.
        Assert.True(Shows("Label", (wins + 2) + " Wins!"));
    }

    [Theory]
    [InlineData(38, 200 + 300)]
    [InlineData(39, 200 + 180)]
    [InlineData(59, 200 + 90)]
    public void SurvivalCarriesTheLifeLeftWithHalfTheMaxUnder40WinsAThirdUnder60AndASixthAfter(int wins, int life)
    {
        ResumeSurvival(wins, AllUnlocked);
        // P1's life is set to 400 before each checked win.
        Fighter(PlayerID.PID_P1).UpdateCharacterHP(400, true);
        SurvivalWin();
        Assert.True(Shows("Label", (wins + 1) + " Wins!"));
        // The expected life is 200 plus a part that drops from 300 at 38 wins to 180 at 39 and 90
        // at 59.
        Assert.Equal(life, Fighter(PlayerID.PID_P1).GetHP());
    }

    [Theory]
    [InlineData(8, GameDifficulty.Easy)]
    [InlineData(9, GameDifficulty.Normal)]
    [InlineData(18, GameDifficulty.Normal)]
    [InlineData(19, GameDifficulty.Hard)]
    public void TheSurvivalCpuIsEasyUnder9WinsNormalUnder19AndHardAfter(int wins, GameDifficulty difficulty)
    {
        ResumeSurvival(wins);
        // The resumed CPU is Easy at 8 wins, Normal at 9 and 18, Hard at 19.
        Assert.Equal(difficulty, Cpu());
    }

    [Theory]
    [InlineData(0, 24, 60)]
    [InlineData(1, 14, 300)]
    [InlineData(2, 0, 600)]
    public void ACheckpointStartsSurvivalOnItsWinsAndLifeAndNewGoesBackToTheCheckpoints(int row, int wins, int life)
    {
        Start("localBestScore=35");
        Run("tap MainMenu_SurvivalButton", "wait 2", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton", "wait 1",
            "tap StageSelect_ConfirmButton", "wait 1", "tap 500 " + (215 + 135 * row));
        ToTheFight();
        Assert.True(Shows("Label", wins + " Wins!"));
        // Row 0 starts at 24 wins with 60 life, row 1 at 14 wins with 300, row 2 at 0 wins with
        // 600.
        Assert.Equal(life, Fighter(PlayerID.PID_P1).GetHP());
        Run("key Alpha2", "wait 3", "tap AfterFightMenu_Retry", "wait 1");
        // Retry after a loss returns to the checkpoint screen rather than restarting the fight.
        Assert.Equal("scene SurvivalCPSelect", LastScene());
    }
}
