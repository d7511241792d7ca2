/*
 * Wraps a Java object reached through Unity's Android bridge and forwards score submission,
 * leaderboard paging and per-entry queries to it by Java method name. One shared instance is
 * created statically; its constructor fetches the Java object once, and every forwarding method
 * then calls through that stored reference.
 */
using UnityEngine;
using System;

[Serializable]
public class ScoreloopManager
{
    /// <summary>
    /// Java-side target of every forwarding call, assigned only in the constructor.
    /// </summary>
    protected AndroidJavaObject slManager;

    public ScoreloopManager()
    {
        // Gets the current Android activity from UnityPlayer's static field, then asks that
        // activity for the target object through getSLManager.
        var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        slManager = activity.Call<AndroidJavaObject>("getSLManager");
        Debug.Log("The slmanager is " + slManager);
    }


	/// <summary>
	/// The constructor runs in this static initializer, so the Java lookup happens when the class
	/// is first used.
	/// </summary>
	public static ScoreloopManager instance = new ScoreloopManager();
	
    public virtual int pi_getStatus() { return slManager.Call<int>("getState"); }
    public virtual String pi_getGlobalErrorDescription() { return slManager.Call<String>("getError"); }
    public static void pi_initClient(int mode) { } /* NOOPED. Dont need this on Android */

    public virtual void pi_submitScore(int score, int role) { slManager.Call("submitScore", score, role); }

    public virtual bool pi_canLoadNextRange() { return slManager.Call<bool>("canLoadNextRange"); }
    public virtual bool pi_canLoadPreviousRange() { return slManager.Call<bool>("canLoadPreviousRange"); }
    public virtual void pi_loadTopRange() { slManager.Call("loadTopRange"); }
    public virtual void pi_loadNextRange() { slManager.Call("loadNextRange"); }
    public virtual void pi_loadPreviousRange() { slManager.Call("loadPreviousRange"); }
    public virtual void pi_loadRangeForUser() { slManager.Call("loadRangeForUser"); }
    /// <summary>
    /// The rank and the index arguments below are passed to Java unchanged, with no range check
    /// here.
    /// </summary>
    public virtual void pi_loadRangeForRank(int rank) { slManager.Call("loadRangeForRank", rank); }

    public virtual int pi_getCountOfScores() { return slManager.Call<int>("getCountOfScores"); }
    public virtual int pi_getRank(int index) { return slManager.Call<int>("getRank", index); }
    public virtual String pi_getDisplayName(int index) { return slManager.Call<String>("getDisplayName", index); }
    public virtual int pi_getScore(int index) { return slManager.Call<int>("getScore", index); }
    public virtual int pi_getRole(int index) { return slManager.Call<int>("getRole", index); }

    public virtual void pi_startGetUserRank(int score, int role) { }
    /// <summary>
    /// Reads the rank straight from Java; pi_startGetUserRank above does nothing on this side.
    /// </summary>
    public virtual int pi_getUserRank() { return slManager.Call<int>("getUserRank"); }

    public virtual void pi_setDisplayName(String name) { slManager.Call("setDisplayName", name); }
    public virtual String pi_getPlayerName() { return slManager.Call<String>("getPlayerName"); }

    public virtual void Main() { }
} 
