using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Survival leaderboard panel: a test lists the other players in the data folder's
/// Leaderboard.txt, loses a Survival fight and opens the panel with the end menu's Upload Score.</summary>
public class LeaderboardTests : GameTests
{
    /// <summary>Starts on a profile with a Survival best of 15 and the given other players ("SCORE ROLE
    /// NAME"), loses the first Survival fight with the fighter and opens the panel from the end menu.</summary>
    void Upload(CharacterID fighter, bool undead, params string[] others)
    {
        Directory.CreateDirectory(data);
        File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "version=120715", "checkSaveData=1", "curML=0", "isDownloadOK=1", "lastGameMode=4", "localBestScore=15" }
            .Select(pair => pair.Replace("=", "\tint\t")));
        File.WriteAllLines(Path.Combine(data, "Leaderboard.txt"), others);
        Host.output = printed.Add;
        ResMgr.pre1 = string.Empty;
        Program.Start(1024, 600, data);
        Run("wait 3");
        Global.instance.SetGameMode((int)GameMode.GM_Survival);
        Global.instance.SetP1ID(fighter, undead);
        Global.instance.SetStageID(StageID.S1);
        Application.LoadLevel("test");
        Run("wait 1.5", "key P", "wait 2", "key Alpha2", "wait 8", "tap AfterFightMenu_UploadScore", "wait 0.2");
    }

    /// <summary>Other players with the scores given, named P + score, each with the first fighter.</summary>
    static string[] Others(params int[] scores)
    {
        return scores.Select(score => score + " 0 P" + score).ToArray();
    }

    /// <summary>The rows the panel shows, top to bottom, as "RANK NAME SCORE PORTRAIT".</summary>
    static List<string> Rows()
    {
        List<string> labels = Host.Shown().Where(line => line.StartsWith("Label \"")).Select(line => line.Split('"')[1]).ToList();
        List<string> rows = new List<string>();
        for (int i = 3; i < labels.Count; i++)
            if (labels[i].EndsWith(" wins"))
                rows.Add(labels[i - 3] + " " + labels[i - 1] + " " + labels[i].Split(' ')[0] + " " + labels[i - 2]);
        return rows;
    }

    /// <summary>The ranks of the rows shown.</summary>
    static string Ranks()
    {
        return string.Join(",", Rows().Select(row => row.Split(' ')[0]));
    }

    [Fact]
    public void UploadScoreSubmitsTheBestWithTheFighterAndShowsThePlayersPage()
    {
        Upload(CharacterID.No3, true, Others(100, 90, 80, 70, 60, 50, 40, 30, 20));
        // The run ended at 0 wins; the best of 15 is what goes up, with the undead fighter's portrait.
        Assert.Equal(new[] { "9 P20 20 Highscore_Portrait_No1", "10 Player 15 Highscore_Portrait_No3_Undead" }, Rows());
        Assert.True(Shows("Label", "HighScores_HighlightedLine"));
        Assert.Equal(15, Profile.Instance().GetLocalBestScore());
    }

    [Fact]
    public void PageButtonsChangePagesAndOneWhosePageDoesNotExistStaysOff()
    {
        // Fifteen others above the player's 15 make two full pages, the player last on the second.
        Upload(CharacterID.No1, false, Others(160, 150, 140, 130, 120, 110, 100, 90, 80, 70, 60, 50, 40, 30, 20));
        Assert.Equal("9,10,11,12,13,14,15,16", Ranks());
        Run("tap HighScores_NextPage");
        Assert.Equal(HighScoreState.Idle, GameManager.Instance().highscore.state);
        Assert.Equal("9,10,11,12,13,14,15,16", Ranks());
        Run("tap HighScores_PreviousPage");
        Assert.Equal("1,2,3,4,5,6,7,8", Ranks());
        Run("tap HighScores_PreviousPage");
        Assert.Equal("1,2,3,4,5,6,7,8", Ranks());
        Run("tap HighScores_NextPage");
        Assert.Equal("9,10,11,12,13,14,15,16", Ranks());
        Run("tap HighScores_Top");
        Assert.Equal("1,2,3,4,5,6,7,8", Ranks());
        Run("tap HighScores_FindMe");
        Assert.Equal("16 Player 15 Highscore_Portrait_No1", Rows().Last());
    }

    [Fact]
    public void ChangeNameRenamesThePlayerRefusesATakenNameAndCancelKeepsTheOldName()
    {
        Upload(CharacterID.No1, false, "30 2 Marlowe", "20 4 Bram");
        Run("tap HighScores_ChangeUserName");
        Assert.True(Shows("TextField", "Player"));
        Run("type Marlowe", "tap Submit");
        Assert.True(Shows("Label", "User name already taken."));
        Run("tap HighScores_Back");
        Assert.Equal("3 Player 15 Highscore_Portrait_No1", Rows().Last());
        // A name typed and cancelled is neither the player's name nor the row taken as theirs.
        Run("tap HighScores_ChangeUserName", "type Bram", "tap Cancel", "wait 0.1");
        Assert.Equal("Player", ScoreloopManager.instance.pi_getPlayerName());
        Assert.Equal(15, Profile.Instance().GetLocalBestScore());
        Run("tap HighScores_ChangeUserName", "type Zed", "tap Submit", "wait 0.1");
        Assert.Equal(new[] { "1 Marlowe 30", "2 Bram 20", "3 Zed 15" }, Rows().Select(row => row.Substring(0, row.LastIndexOf(' '))));
    }

    [Fact]
    public void BackReturnsToTheEndMenuAndOpeningThePanelAgainShowsTheTopPage()
    {
        Upload(CharacterID.No1, false, Others(100, 90, 80, 70, 60, 50, 40, 30, 20));
        Assert.Equal("9,10", Ranks());
        Run("tap HighScores_Back", "wait 0.1");
        Assert.False(GameManager.Instance().highscore.gameObject.active);
        Assert.True(Shows("Button", "AfterFightMenu_UploadScore"));
        Run("tap AfterFightMenu_UploadScore", "wait 0.1");
        Assert.Equal("1,2,3,4,5,6,7,8", Ranks());
    }
}
