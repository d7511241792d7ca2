/*
 * Checks that the player profile saves and loads correctly. It covers the default state when there
 * is no saved data, keeping changes across a save, a quit and a fresh start, and reading a
 * hand-written file in an older format. Each test calls NewPrefs for its own empty prefs file,
 * then Started to start Host on that file and load the profile.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The saved profile through Profile.Save and Profile.Load on the PlayerPrefs stand-in.</summary>
[Collection("Host")]
public class ProfileTests
{
    /// <summary>
    /// Host is pointed at the prefs file before Start, and Load runs afterwards, so the returned
    /// profile reflects that file.
    /// </summary>
    static Profile Started(string prefs)
    {
        Host.scenes["Empty"] = () => { };
        Host.prefsFile = prefs;
        Host.Start("Empty", 1024, 600);
        Profile profile = Profile.Instance();
        profile.Load();
        return profile;
    }

    static string NewPrefs()
    {
        // A random folder name keeps each test's file apart, so a new path has no data and gives
        // the defaults.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, "PlayerPrefs.txt");
    }

    [Fact]
    public void NoSavedDataGivesTheDefaults()
    {
        Profile profile = Started(NewPrefs());
        foreach (CharacterID id in new[] { CharacterID.No3, CharacterID.No5, CharacterID.No6, CharacterID.No7 })
            Assert.True(profile.IsCharacterLock(id));
        foreach (CharacterID id in new[] { CharacterID.No1, CharacterID.No2, CharacterID.No4, CharacterID.No8 })
            Assert.False(profile.IsCharacterLock(id));
        Assert.Equal(MLType.NotSet, profile.GetMLType());
        Assert.Equal(0, profile.IsDownloadOK());
    }

    [Fact]
    public void AnUnlockAndALanguageAreKeptAcrossASaveAndALoad()
    {
        string prefs = NewPrefs();
        Profile profile = Started(prefs);
        profile.UnlockCharacter(CharacterID.No5);
        profile.SetMLType(MLType.FR);
        profile.Save();
        // The second Started reads the file that Save wrote, and the test asserts it returns a
        // different instance.
        Host.Quit();

        Profile loaded = Started(prefs);
        Assert.NotSame(profile, loaded);
        Assert.False(loaded.IsCharacterLock(CharacterID.No5));
        Assert.True(loaded.IsCharacterLock(CharacterID.No7));
        Assert.Equal(MLType.FR, loaded.GetMLType());
    }

    [Fact]
    public void ASaveFromAnOlderVersionKeepsItsDataButLosesItsDownloadFlag()
    {
        string prefs = NewPrefs();
        // Each line is a tab-separated key, type and value. The assertions expect
        // characterLockState2 set to 0 to leave No3 unlocked, curML 2 to read as GER, and
        // isDownloadOK 1 to read as 0.
        File.WriteAllLines(prefs, new[] { "version\tint\t100811", "checkSaveData\tint\t1", "characterLockState2\tint\t0",
            "characterLockState4\tint\t1", "curML\tint\t2", "isDownloadOK\tint\t1", "localBestScore\tint\t31" });
        Profile profile = Started(prefs);
        Assert.False(profile.IsCharacterLock(CharacterID.No3));
        Assert.True(profile.IsCharacterLock(CharacterID.No5));
        Assert.Equal(MLType.GER, profile.GetMLType());
        Assert.Equal(31, profile.GetLocalBestScore());
        Assert.Equal(0, profile.IsDownloadOK());
    }
}
