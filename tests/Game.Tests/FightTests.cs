/*
 * Drives whole fights through the game's text commands. Fight writes a saved profile into the
 * test's own folder, starts the game, sets mode, fighters and stage on Global and loads scene
 * "test"; FightFromTheStart then gets past the intros. Each test sends waits, keys, taps and
 * touches through Run, then checks the fighters' state, HP, energy and position through
 * GameManager, what the last frame drew through Host.Shown, and the lines the game printed. Two
 * tests, for the battle line and the attack tables, call game classes directly without any fight.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The fight in scene "test": a test sets the mode and the fighters as the menus do and loads
/// the scene, then plays it through the start's commands.</summary>
public class FightTests : GameTests
{
    /// <summary>Starts the game on a saved profile, waits for the main menu and loads the fight No1 against No2.</summary>
    void Fight(GameMode mode, params string[] savedInts)
    {
        Directory.CreateDirectory(data);
        // Each "key=value" pair becomes a "key<TAB>int<TAB>value" line, the form Saved reads back.
        // Extra pairs are written after the defaults, so "difficulty=0" becomes a second
        // difficulty line below "difficulty=1" and does not replace it.
        File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "version=120715", "checkSaveData=1", "curML=0", "isDownloadOK=1", "lastGameMode=4", "difficulty=1" }
            .Concat(savedInts).Select(pair => pair.Replace("=", "\tint\t")));
        // Everything the game prints goes into printed. LastScene, the "Exception:" check in
        // Dispose and the Contains asserts below all read it.
        Host.output = printed.Add;
        // All games run in this one process, so this value is reset before each start and not
        // carried over from the previous test's game.
        ResMgr.pre1 = string.Empty;
        // Starts at 1024x600 with the profile just written. Its language and download flags lead
        // straight to the main menu within the 3 s wait, with no questions.
        Program.Start(1024, 600, data);
        Run("wait 3");
        // The mode, fighters and stage are set as the menus would set them. LoadLevel is only
        // called here and the scene comes up during later waits, which is why the CPU test can
        // still swap P2 before its first Run.
        Global.instance.SetGameMode((int)mode);
        Global.instance.SetP1ID(CharacterID.No1, false);
        Global.instance.SetP2ID(CharacterID.No2, false);
        Global.instance.SetStageID(StageID.S1);
        Application.LoadLevel("test");
    }

    /// <summary>Fights from the round's start: the intros are skipped with a key and Fight has shown.</summary>
    void FightFromTheStart(GameMode mode, params string[] savedInts)
    {
        Fight(mode, savedInts);
        // 1.5 s reaches an intro, P skips it, and the 2 s that follow cover Ready and Fight, so
        // the tests start with the round running.
        Run("wait 1.5", "key P", "wait 2");
    }

    static float X(PlayerID id)
    {
        // The focus point is measured, not the transform. P1 starts at smaller x than P2: walking
        // right raises P1's x, and the CPU closing in lowers P2's.
        return Fighter(id).forcusPoint.position.x;
    }

    [Fact]
    public void AFightLoadsBehindItsScreenPlaysTheIntrosThenReadyFightAndTheClockRuns()
    {
        Fight(GameMode.GM_VS);
        Run("wait 0.1");
        // 0.1 s in, the loading screen's label shows a percentage. Half a second later each
        // fighter's own scene has been loaded, as the printed "scene No1_1" and "scene No2_2"
        // lines show.
        Assert.Contains(Host.Shown(), line => line.StartsWith("Label \"Load...") && line.Contains("%"));
        Run("wait 0.5");
        Assert.Contains("scene No1_1", printed);
        Assert.Contains("scene No2_2", printed);
        Assert.Equal(GameMainState.Intro1, GameManager.Instance().GetState());
        Run("wait 4.5");
        Assert.Equal(GameMainState.Intro2, GameManager.Instance().GetState());
        // P skips the second intro to the Ready-Fight texture; 1.6 s later Fight replaces it.
        Run("key P");
        Assert.True(Shows("GUITexture", "Ready_Fight"));
        Run("wait 1.6");
        Assert.True(Shows("GUITexture", "Fight"));
        Run("wait 3");
        // The clock is the quoted text of the first GUIText line. Parsing with the invariant
        // culture reads the decimal point the same on any machine locale, and the 55..58 range
        // leaves room for frame timing.
        float left = float.Parse(Host.Shown().First(line => line.StartsWith("GUIText")).Split('"')[1], System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(left, 55, 58);
    }

    [Fact]
    public void ThePlayersFighterWalksRunsStepsAsideGuardsAndStrikes()
    {
        // In Sparring the other fighter stands still, so each move shows on its own.
        FightFromTheStart(GameMode.GM_Sparring);
        // A 1 s hold of RightArrow is the forward walk. The -12..-5 range for P1's x afterwards is
        // the same one the touch-stick test expects.
        Run("key Q", "hold RightArrow", "wait 1");
        Assert.Equal(CharacterState.CS_MoveForward, Fighter(PlayerID.PID_P1).GetState());
        Run("release RightArrow");
        Assert.InRange(X(PlayerID.PID_P1), -12, -5);
        // Walking back for the same second moves P1 about 10 further left, into -22..-15.
        Run("hold LeftArrow", "wait 1", "release LeftArrow");
        Assert.InRange(X(PlayerID.PID_P1), -22, -15);
        // A tap and then a hold on RightArrow is a double tap, which is expected to have become a
        // run within 0.3 s.
        Run("key RightArrow", "hold RightArrow", "wait 0.3");
        Assert.Equal(CharacterState.CS_Run, Fighter(PlayerID.PID_P1).GetState());
        // A second of UpArrow steps aside, taking the focus point more than 3 off the fighters'
        // line in z.
        Run("wait 1", "release RightArrow", "hold UpArrow", "wait 1", "release UpArrow");
        Assert.True(Mathf.Abs(Fighter(PlayerID.PID_P1).forcusPoint.position.z) > 3);
        Run("hold K", "wait 0.5");
        Assert.Equal(CharacterState.CS_Defense, Fighter(PlayerID.PID_P1).GetState());
        // After the guard, 2 more seconds of walking right bring P1 to between 7 and 14 from P2,
        // within reach of the J combo.
        Run("release K", "wait 1", "hold RightArrow", "wait 2", "release RightArrow", "wait 0.5");
        Assert.InRange(Fighter(PlayerID.PID_P1).GetDistanceWithOpponent(), 7, 14);
        // Three J presses make a combo. The HP check takes 600 as full life, the value the
        // knock-out test expects after a new round.
        Run("key J", "key J", "key J", "wait 0.3");
        Assert.Equal(CharacterState.CS_Attack, Fighter(PlayerID.PID_P1).GetState());
        Assert.Equal(CharacterState.CS_Hurt, Fighter(PlayerID.PID_P2).GetState());
        Assert.True(Fighter(PlayerID.PID_P2).GetHP() < 600);
        Assert.True(Shows("Label", "HitCount"));
        Run("wait 2", "key I", "key I", "wait 1.5", "key L", "wait 0.1");
        Assert.Equal(AttackActions.AA_SK, Fighter(PlayerID.PID_P1).GetCurAttackType());
        Run("wait 3", "key RightShift", "wait 0.1");
        Assert.Contains("Do Smash", printed);
    }

    [Fact]
    public void HalfAPowerBarPowersUpAndAFullOneGivesTheSsk()
    {
        FightFromTheStart(GameMode.GM_Sparring);
        Fighter(PlayerID.PID_P1).SetEnergy(PowerSystem.Level2_Power);
        // With a full Level2 bar, LeftShift starts the SSK instead of the power-up.
        Run("key Q", "wait 0.1", "key LeftShift", "wait 0.2");
        Assert.Contains("Start SSK queue!", printed);
        Assert.Equal(AttackActions.AA_SSK, Fighter(PlayerID.PID_P1).GetCurAttackType());
        Run("wait 3");
        // With only a Level1 bar the same key starts the power-up, and the game must keep running
        // at normal speed, timeScale 1.
        Fighter(PlayerID.PID_P1).SetEnergy(PowerSystem.Level1_Power);
        Run("key LeftShift", "wait 0.2");
        Assert.Contains("Start power up", printed);
        Assert.True(Shows("Label", "PowerUpLabel"));
        Assert.Equal(1, Time.timeScale);
        // The power-up drains its half bar at 100 a second.
        Run("wait 5.1");
        Assert.Equal(0, Fighter(PlayerID.PID_P1).GetEnergy());
        Assert.False(Fighter(PlayerID.PID_P1).InPowerUpState());
    }

    [Fact]
    public void TheCpuFacesThePlayerClosesInAndLandsItsStrikesFromItsOwnSide()
    {
        // No1's moves keep to the line between the fighters, where each turns to face the other by a half turn.
        Fight(GameMode.GM_VS);
        // Swapping P2 to No1 still works here because the scene has not loaded yet. The intros are
        // then skipped by hand, as FightFromTheStart does.
        Global.instance.SetP2ID(CharacterID.No1, false);
        Run("wait 1.5", "key P", "wait 2");
        float start = X(PlayerID.PID_P2);
        Run("wait 2");
        // Within 2 s the CPU walks more than 5 toward P1, lowering its x.
        Assert.True(X(PlayerID.PID_P2) < start - 5);
        // 60 steps of 0.1 s cover about 6 s. At each step P1's forward must point along the
        // P1-to-P2 vector and P2's forward against it, so each fighter is facing the other.
        for (int step = 0; step < 60; step++)
        {
            Run("wait 0.1");
            Vector3 toP2 = Fighter(PlayerID.PID_P2).forcusPoint.position - Fighter(PlayerID.PID_P1).forcusPoint.position;
            Assert.True(Vector3.Dot(Fighter(PlayerID.PID_P1).transform.forward, toP2) > 0 && Vector3.Dot(Fighter(PlayerID.PID_P2).transform.forward, toP2) < 0);
        }
        // By then the CPU has landed at least one hit, leaving P1 below the full 600.
        Assert.True(Fighter(PlayerID.PID_P1).GetHP() < 600);
    }

    [Fact]
    public void TheBattleLineProjectsOntoItselfAndKnowsItsPointsAtAnyAngle()
    {
        BattleLine line = new BattleLine();
        // Init takes two ground points whose second coordinate becomes z. The line through (10,0)
        // and (10,20) is x = 10, so (12,1,5) projects to x 10, z 5.
        line.Init(new Vector2(10, 0), new Vector2(10, 20));
        Vector3 projected = line.GetProjectPoint(new Vector3(12, 1, 5));
        Assert.Equal(10, projected.x, 2);
        Assert.Equal(5, projected.z, 2);
        // The line through (1,2) and (4,9) has direction (3,7). (7,16) is (1,2) plus twice that
        // and (-2,-5) is (1,2) minus it once, so points beyond either given point count; (7,15) is
        // one off in y and does not.
        line.Init(new Vector2(1, 2), new Vector2(4, 9));
        Assert.True(line.IsPointOnLine(new Vector2(7, 16)) && line.IsPointOnLine(new Vector2(-2, -5)));
        Assert.False(line.IsPointOnLine(new Vector2(7, 15)));
    }

    [Fact]
    public void EachFightersStrikesAreFoundUnderTheirOwnSlots()
    {
        // attack++ steps through every enum value from AA_P1 to AA_K5. Each one's animName must
        // equal the enum name without its "AA_" prefix, e.g. AA_P1 gives "P1".
        foreach (CharacterData fighter in AllChData.alldata)
            for (AttackActions attack = AttackActions.AA_P1; attack <= AttackActions.AA_K5; attack++)
                Assert.Equal(attack.ToString().Substring(3), fighter.GetAttackData(attack).animName);
    }

    /// <summary>Counts the commands the CPU's timer gives its fighter.</summary>
    public class CommandCounter : MonoBehaviour
    {
        /// <summary>
        /// Goes up by one for each AINextCommand call; CpuCommands reads it after 15 s.
        /// </summary>
        public int count;

        /// <summary>
        /// No code here calls this private, argument-free method; it is reached by name on the
        /// fighter's GameObject, as Unity's messages are.
        /// </summary>
        void AINextCommand()
        {
            count++;
        }
    }

    /// <summary>How many commands the CPU takes in 15 s of a fight on the saved difficulty.</summary>
    int CpuCommands(string difficulty)
    {
        // The game is started anew on the same data folder, so a second call overwrites the first
        // call's profile.
        FightFromTheStart(GameMode.GM_VS, "difficulty=" + difficulty);
        // The counter is added only after the round has begun, so only the commands from then on
        // are counted.
        CommandCounter counter = (CommandCounter)Fighter(PlayerID.PID_P2).gameObject.AddComponent(typeof(CommandCounter));
        Fighter(PlayerID.PID_P1).UpdateCharacterHP(-10000, false);
        Run("wait 15");
        return counter.count;
    }

    [Fact]
    public void TheCpuActsMoreOftenOnHardThanOnEasy()
    {
        int easy = CpuCommands("0");
        int hard = CpuCommands("2");
        // Both games run in one test and append to the same printed list. Hard must be more than
        // three times easy: easy 12 needs hard of at least 37.
        Assert.True(easy > 10 && hard > easy * 3, "easy " + easy + ", hard " + hard);
    }

    [Fact]
    public void ACpuThatLosesLifeSwitchesToCounterAttacks()
    {
        FightFromTheStart(GameMode.GM_VS);
        // The cast only holds if P2's controller is an AISystem.
        AISystem ai = (AISystem)Fighter(PlayerID.PID_P2).GetController();
        Assert.Equal(ActionPatternType.APT_PositiveAttack, ai.GetAPType());
        // With true, the amount is taken off as life lost; losing 250 is expected to switch the
        // CPU's pattern within 0.2 s.
        Fighter(PlayerID.PID_P2).UpdateCharacterHP(250, true);
        Run("wait 0.2");
        Assert.Equal(ActionPatternType.APT_CounterAttack, ai.GetAPType());
    }

    [Fact]
    public void AGuardTakesOnlyAChipOfEachBlowAndFastGuardTapsDodge()
    {
        FightFromTheStart(GameMode.GM_VS);
        // Holding K guards for 10 s against the CPU. The guard must hold and cost less than 100 of
        // the 600 HP.
        Run("key Q", "hold K", "wait 10");
        Assert.Equal(CharacterState.CS_Defense, Fighter(PlayerID.PID_P1).GetState());
        Assert.True(Fighter(PlayerID.PID_P1).GetHP() > 600 - 100);
        Run("release K");
        bool dodged = false;
        // Up to 60 taps 0.1 s apart, about 6 s. The loop stops at the first check that finds
        // CS_Avoid.
        for (int tap = 0; tap < 60 && !dodged; tap++)
        {
            Run("key K", "wait 0.1");
            dodged = Fighter(PlayerID.PID_P1).GetState() == CharacterState.CS_Avoid;
        }
        Assert.True(dodged);
    }

    [Fact]
    public void AKnockOutEndsTheRoundAndTheNextStartsAfterTheShow()
    {
        FightFromTheStart(GameMode.GM_VS);
        // P1 is left with 10 of its 600 HP and P2 loses only 10, so the CPU's blows are expected
        // to knock P1 out.
        Fighter(PlayerID.PID_P1).UpdateCharacterHP(590, true);
        Fighter(PlayerID.PID_P2).UpdateCharacterHP(10, true);
        // Polls at most 100 times 0.1 s, 10 s, and leaves as soon as the state is no longer
        // Fighting.
        for (int wait = 0; wait < 100 && GameManager.Instance().GetState() == GameMainState.Fighting; wait++)
            Run("wait 0.1");
        Assert.True(Shows("GUITexture", "KO"));
        Assert.Equal(GameMainState.DeadShow, GameManager.Instance().GetState());
        // After 7.5 s of KO show, the next round is at Ready-Fight, the right-hand best-of-3 light
        // is on and P1's HP is back to 600.
        Run("wait 7.5");
        Assert.True(Shows("GUITexture", "Ready_Fight"));
        Assert.True(Shows("DrawTexture", "BestOf3_LightOn_Right"));
        Assert.Equal(600, Fighter(PlayerID.PID_P1).GetHP());
    }

    [Fact]
    public void TheClockRunningOutEndsTheRoundWithoutAKnockOut()
    {
        FightFromTheStart(GameMode.GM_VS);
        // Guarding for the full 60 s is meant to end the round on the clock, not by a knock-out.
        Run("key Q", "hold K", "wait 60");
        Assert.True(Shows("GUITexture", "TimeOut"));
        Assert.Equal(GameMainState.DeadShow, GameManager.Instance().GetState());
    }

    [Fact]
    public void ADrawnRoundGoesOnToTheNextRoundWithNoWinCounted()
    {
        FightFromTheStart(GameMode.GM_VS);
        // Alpha3 is the key this test uses for a drawn round. 8 s later a new round is fighting
        // with neither best-of-3 light on.
        Run("key Alpha3", "wait 8");
        Assert.Equal(GameMainState.Fighting, GameManager.Instance().GetState());
        Assert.False(Shows("DrawTexture", "BestOf3_LightOn_Left"));
        Assert.False(Shows("DrawTexture", "BestOf3_LightOn_Right"));
    }

    [Theory]
    [InlineData("Alpha1", "Win")]
    [InlineData("Alpha2", "Lose")]
    public void TheMatchEndsWithItsMarkAndTheEndMenuOfTheMode(string roundWinner, string mark)
    {
        FightFromTheStart(GameMode.GM_VS);
        // The first winner key ends round one, and 8.5 s covers the show and the next round's
        // start. The second key gives the same side its second round, ending the best-of-3 match:
        // Alpha1 twice shows Win, Alpha2 twice shows Lose.
        Run("key " + roundWinner, "wait 8.5", "key " + roundWinner, "wait 3");
        Assert.True(Shows("GUITexture", mark));
        Assert.Equal(GameMainState.FightResult, GameManager.Instance().GetState());
        foreach (string button in new[] { "NewFight", "ReselectCharacter", "Quit" })
            Assert.True(Shows("Button", "AfterFightMenu_" + button));
    }

    /// <summary>The countdown the HUD shows.</summary>
    static string Clock()
    {
        // The text between the first pair of quotes in the first GUIText line, compared as a
        // string so any change in the shown digits is seen.
        return Host.Shown().First(line => line.StartsWith("GUIText")).Split('"')[1];
    }

    [Fact]
    public void TheKeypadsStartPausesTheFightAndItsGroupsSetTheVolumeAskBeforeLeavingAndQuit()
    {
        FightFromTheStart(GameMode.GM_Arcade);
        // Return on the keypad pauses. The clock text and P2's x read now must be the same 2 s
        // later.
        Run("key Q", "key Return", "wait 0.2");
        string clock = Clock();
        float x = X(PlayerID.PID_P2);
        Run("wait 2");
        Assert.Equal(GameMainState.Pause, GameManager.Instance().GetState());
        Assert.Equal(clock, Clock());
        Assert.Equal(x, X(PlayerID.PID_P2));
        Assert.True(Shows("Label", "PauseMenu_Resume_Highlighted"));
        // Arrows move the menu's highlight and K picks. This sequence is the one expected to leave
        // the music volume at 0.1.
        Run("key DownArrow", "key DownArrow", "key K", "wait 0.1", "key DownArrow", "key RightArrow", "key RightArrow");
        Assert.Equal(0.1f, GameManager.Instance().bgmAudio.volume, 3);
        // Return resumes, after which the clock has moved on from the paused value.
        Run("key DownArrow", "key DownArrow", "key K", "wait 0.1", "key Return", "wait 0.5");
        Assert.Equal(GameMainState.Fighting, GameManager.Instance().GetState());
        Assert.NotEqual(clock, Clock());
        // Return, Up and K bring up the quit question. L and the keys after it reach the Xperia
        // Play Yes label, and K confirms it, leaving for the main menu.
        Run("key Return", "key UpArrow", "key K", "wait 0.1");
        Assert.True(Shows("Label", "ConfirmQuit_Question"));
        Run("key L", "key DownArrow", "key DownArrow", "key K", "wait 0.1");
        Assert.True(Shows("Label", "ConfirmQuit_Yes_XperiaPlay"));
        Run("key K", "wait 1");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void ThePauseButtonOpensTheMenuWhoseSettingsSwitchToTheDPadAndReselectLeadsToCharacterSelect()
    {
        FightFromTheStart(GameMode.GM_VS);
        // Taps by button name, plus one at 675,306 given as coordinates, turn rumble off, raise
        // the difficulty and switch to the D-pad. The checks below expect the music volume at
        // 0.75.
        Run("tap PauseButton", "tap PauseMenu_Settings", "tap SettingsRumbleChecked_1024x600_EN", "tap Settings_IncreaseDifficulty_1024x600_EN", "tap 675 306");
        Assert.True(Shows("Label", "SettingsControl_D-Pad_1024x600_EN"));
        Assert.False(Profile.Instance().GetRumbleSetting());
        Assert.Equal(0.75f, GameManager.Instance().bgmAudio.volume, 3);
        Run("tap SettingsBackButton_1024x600_EN", "tap PauseMenu_Resume", "wait 0.1");
        Assert.True(Shows("GUITexture", "DPadFrame") && !Shows("GUITexture", "JoyStickFrame"));
        // A finger put down at 77,492 and moved 100 px right on the D-pad walks P1 forward.
        Run("touch 77 492", "touch 177 492", "wait 0.5");
        Assert.Equal(CharacterState.CS_MoveForward, Fighter(PlayerID.PID_P1).GetState());
        Run("lift", "tap PauseButton", "tap PauseMenu_ReselectCharacter", "wait 1");
        Assert.Equal("scene CharacterSelect_Big", LastScene());
    }

    [Fact]
    public void TheTouchStickWalksAndRunsAndTheActionButtonsPunchKickDragGuardAndSsk()
    {
        FightFromTheStart(GameMode.GM_Sparring);
        // Touching at 77,492 and sliding 100 px right for 1 s walks as far as a second of
        // RightArrow does.
        Run("touch 77 492", "touch 177 492", "wait 1", "lift");
        Assert.InRange(X(PlayerID.PID_P1), -12, -5);
        // A second slide soon after the first runs, as the double-tapped arrow does.
        Run("touch 77 492", "touch 177 492", "wait 0.3");
        Assert.Equal(CharacterState.CS_Run, Fighter(PlayerID.PID_P1).GetState());
        // A finger held back in the stick's centre stops the fighter and its direction's mark.
        Run("wait 0.5", "touch 80 492", "wait 0.3");
        Assert.Equal(CharacterState.CS_Idle, Fighter(PlayerID.PID_P1).GetState());
        Assert.False(Shows("GUITexture", "JoyStick_Right"));
        Run("lift", "wait 1", "tap PunchButton", "tap PunchButton", "tap PunchButton", "wait 0.2");
        Assert.Equal(CharacterState.CS_Hurt, Fighter(PlayerID.PID_P2).GetState());
        // After a kick, a touch sliding left from 973 to 860 along y 420 is expected to give the
        // SK attack.
        Run("wait 2", "tap KickButton", "wait 1.5", "touch 973 420", "touch 900 420", "touch 860 420", "lift");
        Assert.Equal(AttackActions.AA_SK, Fighter(PlayerID.PID_P1).GetCurAttackType());
        // A finger held at 911,540 guards.
        Run("wait 2", "touch 911 540", "wait 0.5");
        Assert.Equal(CharacterState.CS_Defense, Fighter(PlayerID.PID_P1).GetState());
        Run("lift", "wait 1");
        // The SSK button needs the same full Level2 bar that LeftShift does.
        Fighter(PlayerID.PID_P1).SetEnergy(PowerSystem.Level2_Power);
        Run("tap SSKButton", "wait 0.2");
        Assert.Equal(AttackActions.AA_SSK, Fighter(PlayerID.PID_P1).GetCurAttackType());
    }

    [Fact]
    public void FastTapsOnTheGuardButtonDodgeTheCpusStrikes()
    {
        FightFromTheStart(GameMode.GM_VS);
        bool dodged = false;
        // Up to 120 taps 0.05 s apart, about 6 s, stopping at the first dodge.
        for (int tap = 0; tap < 120 && !dodged; tap++)
        {
            Run("tap GuardButton", "wait 0.05");
            dodged = Fighter(PlayerID.PID_P1).GetState() == CharacterState.CS_Avoid;
        }
        Assert.True(dodged);
    }
}
