/*
 * Drives the menus reached from the main menu on a fresh game per test and checks what each one
 * shows, loads and saves. Menu writes a saved profile only when none exists, sends every host line
 * to printed and passes the splash, so a second Menu call in one test restarts on what the first
 * run saved. Each test then feeds taps, keys, drags and waits to Run and checks the loaded scene
 * with LastScene, drawn items with Shows or Host.Shown, and saved values with Saved or Profile.
 * Box reads a control's rect from its drawn line, and Tap uses it to hit controls such as arrows
 * and sliders by position.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the menus reached from the main menu, run through the start's own commands on
/// the engine stand-in and stubs/Scenes, one game a test in this process.</summary>
public class MenuTests : GameTests
{
    /// <summary>Starts on a saved profile that has a language, the bundle and the first locks, and
    /// waits for the main menu; the keypad slides open once the menu is in.</summary>
    void Menu(int width, int height, bool keypad, params string[] savedInts)
    {
        Directory.CreateDirectory(data);
        string prefs = Path.Combine(data, "PlayerPrefs.txt");
        // The file is written only when missing, so the restart in the settings test reads the
        // values the quit saved rather than these.
        if (!File.Exists(prefs))
            File.WriteAllLines(prefs, new[] { "version=120715", "checkSaveData=1", "curML=0", "isDownloadOK=1", "lastGameMode=4",
                "characterLockState2=1", "characterLockState4=1", "characterLockState5=1", "characterLockState6=1" }
                .Concat(savedInts).Select(pair => pair.Replace("=", "\tint\t")));
        // Scene loads, opened urls and vibrations reach printed through this, and LastScene and
        // the url and vibrate checks read it from there.
        Host.output = printed.Add;
        ResMgr.pre1 = string.Empty;
        Program.Start(width, height, data);
        // The fight is another suite's: here each path into it ends with the load of "test".
        Host.scenes["test"] = () => { };
        // Waits out the splash, taps mid-screen to go on and waits for the main menu to come in.
        Run("wait 3", "tap 500 300", "wait 3");
        if (keypad)
            Run("key Q");
    }

    /// <summary>The rect of the nth drawn line that starts so, as x, y, width, height.</summary>
    static float[] Box(string start, int nth = 0)
    {
        // ElementAt throws if fewer than nth + 1 drawn lines start with the prefix, which fails
        // the test at the lookup.
        string line = Host.Shown().Where(shown => shown.StartsWith(start)).ElementAt(nth);
        // The rect is the text inside the last parentheses of the line, so a line ending
        // "(10,20,100,40)" gives "10,20,100,40".
        string rect = line.Substring(line.LastIndexOf('(') + 1).Split(')')[0];
        // Parsing with the invariant culture keeps a decimal point readable whatever the machine's
        // locale.
        return rect.Split(',').Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>Taps the nth drawn line that starts so, at a fraction of its width.</summary>
    void Tap(string start, int nth, float across = 0.5f)
    {
        float[] box = Box(start, nth);
        // Taps at left + width × across and at the vertical middle: a box (100, 50, 200, 40) with
        // across 0.25 is tapped at 150, 70.
        Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", box[0] + box[2] * across, box[1] + box[3] / 2));
    }

    [Fact]
    public void WhatsNewOpensFromTheTopLeftButtonAndNextGoesBackToTheMenu()
    {
        Menu(1024, 600, false);
        Run("tap MainMenu_WhatsNew", "wait 0.2");
        Assert.Equal("scene WhatsNew", LastScene());
        Assert.True(Shows("Label", "WhatsNew"));
        Run("tap WhatsNew_Button");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void AboutOnTheSmallScreenOpensItsLinksAndItsCreditsScrollByThemselvesAndByDrag()
    {
        // At 800×480 the About button loads the scene "About"; at 1024×600 the same tap loads
        // "About_Big".
        Menu(800, 480, false);
        Run("tap AboutButton", "wait 0.2");
        Assert.Equal("scene About", LastScene());
        Assert.True(Shows("GUITexture", "AboutUs_MailBack"));
        Run("tap AboutUs_SignUpNow");
        Assert.StartsWith("url http://www.studio.example/mobileNewsletterSignUp", printed.Last());
        Run("tap AboutUs_CreditsTab", "wait 1.5");
        Assert.False(Shows("GUITexture", "AboutUs_MailBack"));
        // The y of the first credits picture is the reference for the scroll checks that follow.
        float top = Box("GUITexture \"Credits_0\"")[1];
        Run("wait 1");
        // A second of waiting moves the credits up by about 40, checked from 39 to 41.
        Assert.InRange(Box("GUITexture \"Credits_0\"")[1], top - 41, top - 39);
        Run("drag 400 400 400 200");
        // Dragging from y 400 to y 200 moves them a further 200, within a 10-unit margin on top of
        // the second already waited.
        Assert.InRange(Box("GUITexture \"Credits_0\"")[1], top - 40 - 200 - 10, top - 40 - 200);
        Run("tap AboutUs_Facebook");
        Assert.StartsWith("url https://www.facebook.com/", printed.Last());
        Run("tap BackButton");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void TheKeypadsAboutItemOpensAboutOnTheBigScreenTooAndCircleOrEscapeLeavesIt()
    {
        Menu(1024, 600, true);
        // Five Down presses and Cross pick About from the keypad menu.
        Run("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key K");
        Assert.Equal("scene About", LastScene());
        Assert.True(Shows("Label", "Back_XperiaPlay"));
        Run("key L");
        Assert.Equal("scene MainMenu", LastScene());
        // Opens About again by a second keypad route, then leaves it with Escape instead of
        // Circle.
        Run("wait 1.5", "key UpArrow", "key UpArrow", "key K", "key Escape");
        // The first five scene loads are those up to the first return; only the two that follow
        // are checked.
        Assert.Equal(new[] { "scene About", "scene MainMenu" }, printed.Where(line => line.StartsWith("scene ")).Skip(5));
    }

    [Fact]
    public void AboutBigOpensOnTheCreditsAndBackLeavesTheOtherPageForThemThenTheMenu()
    {
        Menu(1024, 600, false);
        Run("tap AboutButton", "wait 0.2");
        Assert.Equal("scene About_Big", LastScene());
        // The big About opens on the credits page, with the newsletter button on it.
        Assert.True(Shows("GUITexture", "AboutUs_CreditsFront_1024x600") && Shows("Button", "AboutUs_SignUpNow"));
        Assert.False(Shows("GUITexture", "AboutUs_TrailerBack_1024x600"));
        // No button leads to the other page; the script's own page switch stands in for it.
        GameObject.Find("About").SendMessage("ChangePage");
        Run("wait 0.1");
        Assert.True(Shows("GUITexture", "AboutUs_TrailerBack_1024x600"));
        // On the other page Back returns to the credits page and stays in About_Big; only a second
        // Back leaves.
        Run("tap BackButton");
        Assert.True(Shows("GUITexture", "AboutUs_CreditsFront_1024x600"));
        Assert.Equal("scene About_Big", LastScene());
        Run("tap BackButton");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void SettingsByTouchShowTheNewLanguageAtOnceAndAreKeptAfterQuitAndRestart()
    {
        Menu(1024, 600, false);
        Run("tap MainMenu_SettingsButton", "wait 1.2");
        Assert.Equal("scene Setting", LastScene());
        Assert.True(Shows("Label", "Settings_DifficultyEasy_1024x600_EN"));
        // The first right arrow raises the difficulty by one step, saved below as 1.
        Tap("Button \"RightArrow\"", 0);
        Run("tap RumbleOff");
        // Turning rumble on vibrates once as it takes effect.
        Assert.Equal("vibrate", printed.Last());
        Tap("Button \"RightArrow\"", 1);
        // A slider tapped at its middle sets its volume to 0.5, and one tapped at a quarter of its
        // width sets 0.25.
        Tap("Slider", 0);
        Tap("Slider", 1, 0.25f);
        Tap("Button \"RightArrow\"", 2);
        // The language change redraws the labels in French before the screen is left.
        Assert.True(Shows("Label", "SettingsHeader_1024x600_FR") && Shows("Label", "SettingsLanguageFrench_1024x600_FR"));
        // Back saves and the quit ends the game, so the saved values can be read from the file
        // before the restart.
        Run("tap BackButton", "quit");
        Assert.Equal("scene MainMenu", LastScene());
        Assert.Equal(new[] { "1", "1", "1", "0.5", "0.25", "1" },
            new[] { "difficulty", "isRumbleOn", "curControlType", "musicVolume", "effectVolume", "curML" }.Select(Saved));

        // The profile file now exists, so this start loads the values saved above rather than the
        // defaults.
        Menu(1024, 600, false);
        Run("tap MainMenu_SettingsButton", "wait 1.2");
        foreach (string label in new[] { "Settings_DifficultyNormal_1024x600_FR", "SettingsControl_D-Pad_1024x600_FR", "SettingsLanguageFrench_1024x600_FR" })
            Assert.True(Shows("Label", label));
        // The volumes show on a 20-step scale: 0.5 as Volumn10 and 0.25 as Volumn5.
        Assert.True(Shows("Button", "RumbleOn") && Shows("DrawTexture", "Volumn10") && Shows("DrawTexture", "Volumn5"));
    }

    [Fact]
    public void SettingsByKeypadStepThroughTheRowsPastControlRepeatWhileHeldAndCircleLeaves()
    {
        Menu(1024, 600, true);
        // Four Down presses and Cross open Settings from the keypad menu.
        Run("key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key K", "wait 1.2");
        Assert.Equal("scene Setting", LastScene());
        Run("key RightArrow", "key DownArrow", "key K", "key DownArrow");
        // Two Down presses end on the row whose highlight top is 120 + 3 × 75 = 345, the fourth of
        // rows 75 apart, so one row is passed over.
        Assert.Equal(120 + 3 * 75, Box("DrawTexture \"SelectedRow\"")[1]);
        // Holding Right for half a second steps the volume more than once; the later presses set
        // the next volume and the language.
        Run("hold RightArrow", "wait 0.5", "release RightArrow", "key DownArrow", "key RightArrow", "key DownArrow", "key LeftArrow");
        Assert.True(Shows("Label", "SettingsLanguageJapanese_1024x600_JP"));
        Run("key L");
        Assert.Equal("scene MainMenu", LastScene());
        Profile profile = Profile.Instance();
        Assert.Equal(GameDifficulty.Normal, profile.GetDifficultySetting());
        Assert.True(profile.GetRumbleSetting());
        Assert.Equal(ControlType.JoyStick, profile.GetControlType());
        // Volumes are kept as fractions and compared on the 20-step scale: music 3/20 and effects
        // 1/20.
        Assert.Equal(3, Math.Round(profile.GetMusicVolume() * 20));
        Assert.Equal(1, Math.Round(profile.GetEffectVolume() * 20));
        Assert.Equal(MLType.JP, profile.GetMLType());
    }

    [Fact]
    public void ArcadeOnTheSmallScreenPicksOneUnlockedFighterUndeadOnceUnlockedThenGoesToTheFight()
    {
        Menu(800, 480, false);
        Run("tap MainMenu_ArcadeButton", "wait 1.2");
        Assert.Equal("scene CharacterSelect", LastScene());
        Run("tap SmallPortrait_No6_Locked");
        // A locked portrait shows the no-selection text and no Confirm button.
        Assert.True(Shows("Label", "NoSelection_Info"));
        Assert.False(Shows("Button", "CharacterSelect1_ConfirmButton"));
        Run("tap SmallPortrait_No4");
        Assert.True(Shows("Label", "Ryota_Info") && Shows("Label", "CharacterSelect_No4_Right"));
        // The Undead button stays hidden until the U key is pressed.
        Assert.False(Shows("Button", "CharacterSelect_UndeadButton"));
        Run("key U", "tap CharacterSelect_UndeadButton");
        Assert.True(Shows("Label", "CharacterSelect_No4_Undead_Right"));
        Run("tap CharacterSelect1_ConfirmButton", "wait 0.5");
        // Half a second after Confirm the select scene is still up; the fight scene is loaded by
        // 0.3 seconds later.
        Assert.Equal("scene CharacterSelect", LastScene());
        Run("wait 0.3");
        Assert.Equal("scene test", LastScene());
        Assert.Equal(GameMode.GM_Arcade, Global.instance.GetCurMode());
        Assert.Equal(CharacterID.No4, Global.instance.GetP1ID());
        Assert.True(Global.instance.IsP1Zombie());
    }

    [Fact]
    public void TheKeypadMovesOverTheFreeSlotsOnlyAndCircleGoesBackToTheMenu()
    {
        Menu(800, 480, true);
        Run("key K", "wait 1.2", "key LeftArrow");
        // Left from the start of the keypad cursor lands on No4, and Down keeps it there.
        Assert.True(Shows("Button", "SmallPortrait_No4_Highlighted"));
        Run("key DownArrow");
        Assert.True(Shows("Button", "SmallPortrait_No4_Highlighted"));
        Run("key RightArrow");
        Assert.True(Shows("Button", "SmallPortrait_No1_Highlighted"));
        Run("key L");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void VersusOnTheBigScreenPicksTwoFightersInTurnForStageSelectAndBackLeadsToTheMenu()
    {
        Menu(1024, 600, false);
        Run("tap MainMenu_VSButton", "wait 1.2");
        Assert.Equal("scene CharacterSelect_Big", LastScene());
        Run("tap MinamiButton_1024x600", "tap CharacterSelect1_ConfirmButton");
        // After the first pick the Confirm button goes until the second player's fighter is
        // chosen.
        Assert.False(Shows("Button", "CharacterSelect1_ConfirmButton"));
        Run("tap LucyButton_1024x600");
        // The first pick shows on the left and the second on the right.
        Assert.True(Shows("Label", "CharacterSelect_No1_Left_1024x600") && Shows("Label", "CharacterSelect_No2_Right_1024x600"));
        Run("tap CharacterSelect1_ConfirmButton");
        Assert.Equal("scene StageSelect_Big", LastScene());
        Assert.Equal(CharacterID.No1, Global.instance.GetP1ID());
        Assert.Equal(CharacterID.No2, Global.instance.GetP2ID());
        Run("tap BackButton");
        Assert.Equal("scene CharacterSelect_Big", LastScene());
        Run("tap BackButton");
        Assert.Equal("scene MainMenu", LastScene());
    }

    [Fact]
    public void StageSelectCyclesTheFourStagesAndBelowABestOf30SurvivalGoesStraightToTheFight()
    {
        // A saved best of 29 is below the 30 that brings up the checkpoint screen, so Confirm on
        // the stage goes straight to the fight.
        Menu(800, 480, false, "localBestScore=29");
        Run("tap MainMenu_SurvivalButton", "wait 1.2", "tap SmallPortrait_No2", "tap CharacterSelect1_ConfirmButton");
        Assert.Equal("scene StageSelect", LastScene());
        Run("tap BackButton", "tap SmallPortrait_No2", "tap CharacterSelect1_ConfirmButton");
        // Back from stage select returns to character select, and picking again leads back to
        // stage select.
        Assert.Equal(new[] { "scene StageSelect", "scene CharacterSelect", "scene StageSelect" }, printed.Where(line => line.StartsWith("scene ")).Skip(4));
        Assert.True(Shows("GUITexture", "StageSelect_Stage0"));
        Run("tap PreviousButton");
        // Previous from the first stage wraps round to the fourth.
        Assert.True(Shows("GUITexture", "StageSelect_Stage3") && Shows("Label", "StageName3"));
        Run("tap NextButton", "tap NextButton");
        // Two Next presses go from the fourth stage to the first and then to the second.
        Assert.True(Shows("GUITexture", "StageSelect_Stage1"));
        Run("tap StageSelect_ConfirmButton", "wait 1");
        Assert.Equal("scene test", LastScene());
        // The picture index starts at 0, so the picture StageSelect_Stage1 is StageID.S2.
        Assert.Equal(StageID.S2, Global.instance.GetStageID());
    }

    [Fact]
    public void SurvivalWithABestOf30OrMoreOffersThreeCheckpointsAndARowStartsItsFight()
    {
        Menu(1024, 600, false, "localBestScore=35");
        Run("tap MainMenu_SurvivalButton", "wait 1.2", "tap LucyButton_1024x600", "tap CharacterSelect1_ConfirmButton",
            "tap NextButton", "tap StageSelect_ConfirmButton", "wait 1");
        Assert.Equal("scene SurvivalCPSelect", LastScene());
        // With a best of 35 the rows show 35, 25 and 15.
        foreach (string label in new[] { "35", "25", "15", "1", "No2_N" })
            Assert.True(Shows("Label", label));
        Assert.Equal(0, Profile.Instance().IsPlayerInjured());
        Tap("Label \"15\"", 0);
        Assert.Equal("scene test", LastScene());
        Assert.Equal(SurvivalCPType.CP1, Global.instance.survivalCP);
        Assert.Equal(StageID.S2, Global.instance.GetStageID());
        // Starting from the "15" row marks the player as injured, which the profile read as 0
        // before the tap.
        Assert.Equal(1, Profile.Instance().IsPlayerInjured());
    }

    [Fact]
    public void TheKeypadTakesSurvivalToTheFirstRoundCheckpointWithUpAndCross()
    {
        Menu(1024, 600, true, "localBestScore=35");
        Run("key DownArrow", "key DownArrow", "key K", "wait 1.2", "key K", "wait 0.1", "key K", "wait 1");
        Assert.Equal("scene SurvivalCPSelect", LastScene());
        Run("key DownArrow", "key UpArrow", "key UpArrow");
        // The highlight ends on the third row, with its top at 190 + 20 + 2 × 135 − 30 = 450 for
        // rows 135 apart.
        Assert.Equal(190 + 20 + 2 * 135 - 30, Box("DrawTexture \"Survival_Checkpoints_HighlightedLine_XperiaPlay\"")[1]);
        Run("key K");
        Assert.Equal("scene test", LastScene());
        Assert.Equal(SurvivalCPType.CP2, Global.instance.survivalCP);
        Assert.Equal(CharacterID.No1, Global.instance.GetP1ID());
        // This row starts the run with the player not marked as injured.
        Assert.Equal(0, Profile.Instance().IsPlayerInjured());
    }

    [Fact]
    public void YesOnTheContinueScreenResumesTheLeftSurvivalRunInTheFight()
    {
        // A saved last mode of 2 with a progress of 3 makes the start open the Continue screen on
        // a Survival run of 3 wins instead of the menu.
        Menu(1024, 600, false, "lastGameMode=2", "lastGameProgress=3");
        Assert.True(Shows("Label", "Details: Survival - 3 Wins"));
        Run("tap ConfirmQuit_Yes", "wait 1");
        Assert.Equal("scene test", LastScene());
        Assert.Equal(GameMode.GM_Survival, Global.instance.GetCurMode());
    }
}
