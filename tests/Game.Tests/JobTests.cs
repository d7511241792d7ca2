/*
 * Runs the start-up paths from the logo to the main menu. Each test writes a saved profile into
 * its own temporary folder, or leaves it out, starts the game and drives it with the same text
 * commands a player process reads. Asserts read the printed scene and quit lines, what the last
 * frame drew through Host.Shown, and the values written back to PlayerPrefs.txt. Tests that point
 * Host at another asset folder or resources list rely on Dispose to put the first values back. The
 * last test instead launches player.dll as its own process and talks to it through standard input
 * and output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs from the logo to the main menu, run through the start's own commands on the
/// engine stand-in and stubs/Scenes, one game a test in this process.</summary>
public class JobTests : GameTests
{
    /// <summary>
    /// Read once, when the class is first used and before any test changes them. As statics they
    /// keep the Host paths that every later Dispose restores.
    /// </summary>
    static readonly string assets = Host.dataPath, resources = Host.resourcesFile;

    /// <summary>Puts back the bundle and Resources that a test moved.</summary>
    public override void Dispose()
    {
        Host.dataPath = assets;
        Host.resourcesFile = resources;
        base.Dispose();
    }

    void Start(params string[] savedInts)
    {
        Directory.CreateDirectory(data);
        // With no pairs no profile file is written, which is how a first start looks. Otherwise
        // the version and save-check lines come first.
        if (savedInts.Length > 0)
            File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "version\tint\t120715", "checkSaveData\tint\t1" }
                .Concat(savedInts.Select(pair => pair.Replace("=", "\tint\t"))));
        Host.output = printed.Add;
        // A new process would start these anew; here one process runs every game.
        ResMgr.pre1 = string.Empty;
        Program.Start(1024, 600, data);
    }

    List<string> Scenes()
    {
        // Only the scene lines, in order, so a test can compare the whole path of scenes.
        return printed.Where(line => line.StartsWith("scene ")).ToList();
    }

    [Fact]
    public void AFirstStartChoosesALanguageByTapThenDownloads()
    {
        Start();
        Run("wait 0.5");
        Assert.True(Shows("Button", "ChooseLanguage_French"));
        Run("tap ChooseLanguage_French", "wait 0.5");
        Assert.True(Shows("Label", "Downloader_Download"));
        Run("tap Downloader_Yes", "wait 1");
        Assert.True(Shows("DrawTexture", "ProgressBar") && Shows("Label", "Downloading..."));
        Run("wait 1.5");
        Assert.True(Shows("Label", "Downloader_Successful"));
        Run("tap Downloader_Start", "quit");
        Assert.Equal(new[] { "scene Logo", "scene LanguageSelect", "scene Loader", "scene MainMenu" }, Scenes());
        // Tapping French saves language 1. The other profiles here use 0 and the test with _FR
        // resources uses 1.
        Assert.Equal("1", Saved("curML"));
        Assert.Equal("1", Saved("isDownloadOK"));
    }

    [Fact]
    public void AFirstStartChoosesALanguageByTheKeypad()
    {
        Start();
        // A key name with a space is not a key: the game prints "unknown key: Left Shift" and goes
        // on with the next commands. UpArrow then moves the highlight line to y 433.
        Run("wait 0.5", "key Left Shift", "key Q", "key UpArrow");
        Assert.Contains("unknown key: Left Shift", printed);
        Assert.Contains("ButtonLine\" (0, 433,", string.Join("\n", Host.Shown()));
        // Two downs and K pick the language saved as 1, the same one the French tap saves.
        Run("key DownArrow", "key DownArrow", "key K", "wait 0.5", "quit");
        Assert.Equal("scene Loader", Scenes().Last());
        Assert.Equal("1", Saved("curML"));
    }

    [Fact]
    public void LaterOnTheDownloadQuestionQuitsTheGame()
    {
        Start();
        Run("wait 0.5", "tap ChooseLanguage_English", "wait 0.5", "tap Downloader_Later");
        // Later stops the game: Host.running is false, "quit" is the last printed line and the
        // download is saved as not done.
        Assert.False(Host.running);
        Assert.Equal("quit", printed.Last());
        Assert.Equal("0", Saved("isDownloadOK"));
    }

    [Fact]
    public void ASecondStartLoadsTheCachedBundleWithoutAQuestion()
    {
        // A saved language and finished download skip both questions. Mode 4 is the value the
        // unfinished-run test expects once a run is cleared.
        Start("curML=0", "isDownloadOK=1", "lastGameMode=4");
        Run("wait 0.2");
        Assert.True(Shows("DrawTexture", "Black"));
        Assert.False(Shows("Label", "Downloader_Download"));
        Run("wait 2.5");
        Assert.Equal(new[] { "scene Logo", "scene Loader", "scene MainMenu" }, Scenes());
        Assert.Contains("Load local bundle", printed);
    }

    [Fact]
    public void AMissingBundleGivesTheNoConnectionScreenAndYesTriesAgain()
    {
        Start();
        // Points the asset folder into this test's own folder, where no bundle exists yet, so the
        // download fails.
        Host.dataPath = Path.Combine(data, "Assets");
        Run("wait 0.5", "tap ChooseLanguage_English", "wait 0.5", "tap Downloader_Yes", "wait 0.5");
        Assert.True(Shows("Label", "Downloader_connection"));
        // A file that holds no bundle is no download either.
        Directory.CreateDirectory(Path.Combine(data, "AssetBundles"));
        File.WriteAllText(Path.Combine(data, "AssetBundles", "AssetBundle_Big_120628.unity3d"), "");
        Run("tap Downloader_Yes", "wait 2.5");
        Assert.True(Shows("Label", "Downloader_connection"));
        // After the empty file the download is still not recorded as done.
        Assert.Equal(0, Profile.Instance().IsDownloadOK());
        File.Delete(Path.Combine(data, "AssetBundles", "AssetBundle_Big_120628.unity3d"));
        // The bundle copied from the test's output folder lets the next Yes succeed.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "AssetBundles", "AssetBundle_Big_120628.unity3d"),
            Path.Combine(data, "AssetBundles", "AssetBundle_Big_120628.unity3d"));
        Run("tap Downloader_Yes", "wait 2.5");
        Assert.True(Shows("Label", "Downloader_Successful"));
    }

    [Fact]
    public void TheMainMenuShowsTheSplashThenTheMenuAndAsksBeforeQuitting()
    {
        Start("curML=0", "isDownloadOK=1", "lastGameMode=4");
        Run("wait 3");
        Assert.Contains("movie intro.mp4", printed);
        Assert.True(Shows("GUITexture", "SplashPage_1024x600") && Shows("GUITexture", "touchTheScreen"));
        // The prompt's line is kept and compared 0.3 s later; a changed line shows it is animated.
        string prompt = Host.Shown().First(line => line.Contains("touchTheScreen"));
        Run("wait 0.3");
        Assert.NotEqual(prompt, Host.Shown().First(line => line.Contains("touchTheScreen")));
        Run("tap 500 300", "wait 2");
        Assert.True(Shows("Label", "MainMenu_SettingsButton"));
        Run("wait 1");
        foreach (string item in new[] { "Arcade", "VS", "Survival", "Sparring", "Settings" })
            Assert.True(Shows("Button", "MainMenu_" + item + "Button"));
        Assert.False(Shows("GUITexture", "touchTheScreen"));
        // Escape asks first. No keeps the menu, while QuitButton and then Yes quit.
        Run("key Escape", "wait 0.1");
        Assert.True(Shows("Label", "ConfirmQuit_Question"));
        Run("tap ConfirmQuit_No");
        Assert.True(Shows("Button", "MainMenu_ArcadeButton"));
        Run("tap QuitButton", "tap ConfirmQuit_Yes");
        Assert.False(Host.running);
        Assert.Equal("quit", printed.Last());
    }

    [Fact]
    public void AnUnfinishedArcadeRunIsOfferedAndNoClearsItBeforeTheMenu()
    {
        // Mode 0 with progress 1 is an unfinished arcade run; the offer for it reads Round 3.
        Start("curML=0", "isDownloadOK=1", "lastGameMode=0", "lastGameProgress=1");
        Run("wait 3", "tap 500 300", "wait 1.2");
        Assert.True(Shows("Label", "Details: Arcade - Round 3"));
        Run("tap ConfirmQuit_No", "wait 3");
        Assert.True(Shows("Label", "MainMenu_ArcadeButton"));
        Run("quit");
        // Refusing clears the run, so mode 4 is what the quit saves.
        Assert.Equal("4", Saved("lastGameMode"));
    }

    [Fact]
    public void InnerResourcesArePickedByScreenThenLanguageBeforeTheBareName()
    {
        Directory.CreateDirectory(data);
        // Set before Start, so the game reads its resource list from this file: one type and path
        // per line.
        Host.resourcesFile = Path.Combine(data, "Resources.txt");
        File.WriteAllLines(Host.resourcesFile, new[] { "Texture2D Tex/A_1024x600_FR", "Texture2D Tex/A_FR", "Texture2D Tex/A",
            "Texture2D Tex/B_FR", "Texture2D Tex/B_1024x600", "Texture2D Tex/C_1024x600", "Texture2D Tex/C" });
        // curML=1 picks the _FR suffix. A takes screen plus language, B takes language over screen
        // alone, C takes screen over the bare name, and D has no match and gives null.
        Start("curML=1", "isDownloadOK=1");
        Assert.Equal("A_1024x600_FR", ResMgr.LoadInnerRes("Tex/A").name);
        Assert.Equal("B_FR", ResMgr.LoadInnerRes("Tex/B").name);
        Assert.Equal("C_1024x600", ResMgr.LoadInnerRes("Tex/C").name);
        Assert.Null(ResMgr.LoadInnerRes("Tex/D"));
    }

    [Theory]
    [InlineData("1024x600", "SplashPage_1024x600")]
    [InlineData("800x480", "SplashPage")]
    public void BothScreenClassesReachTheMainMenuFromTheStartCommand(string screen, string splash)
    {
        Directory.CreateDirectory(data);
        File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "version\tint\t120715", "checkSaveData\tint\t1", "curML\tint\t0", "isDownloadOK\tint\t1", "lastGameMode\tint\t4" });
        // Runs the player as a child process with the screen class and data folder on its command
        // line; it reads its commands from standard input.
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (string arg in new[] { "exec", Path.Combine(AppContext.BaseDirectory, "player.dll"), "--screen", screen, "--data", data })
            start.ArgumentList.Add(arg);
        using (Process player = Process.Start(start))
        {
            // Closing input after the commands lets the player end on its own. All output is read
            // before WaitForExit so a full output pipe cannot block the child.
            player.StandardInput.Write("wait 3\nscreen\ntap 10 10\nwait 4\nscreen\n");
            player.StandardInput.Close();
            string shown = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            Assert.Contains("scene MainMenu", shown);
            // 800x480 has no screen-suffixed splash, so the bare SplashPage name is shown.
            Assert.Contains("GUITexture \"" + splash + "\"", shown);
            Assert.Contains("Button \"MainMenu_ArcadeButton\"", shown);
        }
    }
}
