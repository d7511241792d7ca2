/*
 * Exposes a native library named javabridge through one shared ScoreloopManager object: the extern
 * declarations bind to native functions, and the instance methods wrap them. Each wrapper calls
 * its native function only when Application.isEditor is false. In the editor, most wrappers log a
 * message and return a fixed placeholder, so callers get predictable values without reaching the
 * native library. Leaderboard reads are split between range-loading calls and getCountOfScores
 * plus index-based getters. The movie wrappers use the same editor check but log nothing.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class ScoreloopManager
{
	/// <summary>
	/// Each extern below binds by name to a function exported from javabridge, with strings and
	/// bools passed through default marshalling. The wrappers further down call these only outside
	/// the editor.
	/// </summary>
	[DllImport("javabridge")]
	public static extern void sendEmail(string mailaddr);

	[DllImport("javabridge")]
	public static extern int getStatus();

	[DllImport("javabridge")]
	public static extern string getGlobalErrorDescription();

	[DllImport("javabridge")]
	public static extern void initClient(int mode);

	[DllImport("javabridge")]
	public static extern void submitScore(int score, int role);

	[DllImport("javabridge")]
	public static extern bool canLoadNextRange();

	[DllImport("javabridge")]
	public static extern bool canLoadPreviousRange();

	[DllImport("javabridge")]
	public static extern void loadTopRange();

	[DllImport("javabridge")]
	public static extern void loadNextRange();

	[DllImport("javabridge")]
	public static extern void loadPreviousRange();

	[DllImport("javabridge")]
	public static extern void loadRangeForUser();

	[DllImport("javabridge")]
	public static extern void loadRangeForRank(int rank);

	[DllImport("javabridge")]
	public static extern int getCountOfScores();

	[DllImport("javabridge")]
	public static extern int getRank(int index);

	[DllImport("javabridge")]
	public static extern string getDisplayName(int index);

	[DllImport("javabridge")]
	public static extern int getScore(int index);

	[DllImport("javabridge")]
	public static extern int getRole(int index);

	[DllImport("javabridge")]
	public static extern void startGetUserRank(int score, int role);

	[DllImport("javabridge")]
	public static extern int getUserRank();

	[DllImport("javabridge")]
	public static extern void setDisplayName(string name);

	[DllImport("javabridge")]
	public static extern string getPlayerName();

	[DllImport("javabridge")]
	public static extern void playLogo();

	[DllImport("javabridge")]
	public static extern void playIntro();

	[DllImport("javabridge")]
	public static extern void stopMovie();

	[DllImport("javabridge")]
	public static extern bool isPlayingMovie();

	/// <summary>
	/// Holds the first ScoreloopManager constructed and is assigned only inside the constructor.
	/// </summary>
	private static ScoreloopManager _instance;

	/// <summary>
	/// Lazily creates the shared object. The getter discards the result of new because the
	/// constructor itself stores the new object in _instance.
	/// </summary>
	public static ScoreloopManager instance
	{
		get
		{
			if (ScoreloopManager._instance == null)
			{
				new ScoreloopManager();
			}
			return ScoreloopManager._instance;
		}
	}

	public ScoreloopManager()
	{
		// A second construction logs an error and leaves _instance pointing at the first object.
		// The new object still reaches its caller but is not the shared one.
		if (ScoreloopManager._instance != null)
		{
			Debug.LogError("Cannot have two instances of Scoreloop Plugin Manager singleton.");
			return;
		}
		ScoreloopManager._instance = this;
	}

	/// <summary>
	/// In the editor this returns 0 without touching the native library.
	/// </summary>
	public int pi_getStatus()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getStatus();
		}
		Debug.Log("pi_getStatus called");
		return 0;
	}

	public string pi_getGlobalErrorDescription()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getGlobalErrorDescription();
		}
		Debug.Log("pi_getGlobalErrorDescription called");
		return string.Empty;
	}

	public static void pi_initClient(int mode)
	{
	}

	/// <summary>
	/// Outside the editor this forwards score and role unchanged. The log after the if runs on
	/// every platform, so the message also appears on device.
	/// </summary>
	public void pi_submitScore(int score, int role)
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.submitScore(score, role);
		}
		else
		{
			Debug.Log("submitScore called");
		}
		Debug.Log("submitScore called");
	}

	/// <summary>
	/// In the editor both paging checks return false, so a caller that gates paging on them never
	/// pages there.
	/// </summary>
	public bool pi_canLoadNextRange()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.canLoadNextRange();
		}
		Debug.Log("canLoadNextRange called");
		return false;
	}

	public bool pi_canLoadPreviousRange()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.canLoadPreviousRange();
		}
		Debug.Log("canLoadPreviousRange called");
		return false;
	}

	/// <summary>
	/// The range loaders and the log after each if follow the same pattern as pi_submitScore.
	/// </summary>
	public void pi_loadTopRange()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.loadTopRange();
		}
		else
		{
			Debug.Log("loadTopRange called");
		}
		Debug.Log("loadTopRange called");
	}

	public void pi_loadNextRange()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.loadNextRange();
		}
		else
		{
			Debug.Log("loadNextRange called");
		}
		Debug.Log("loadNextRange called");
	}

	public void pi_loadPreviousRange()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.loadPreviousRange();
		}
		else
		{
			Debug.Log("loadPreviousRange called");
		}
		Debug.Log("loadPreviousRange called");
	}

	public void pi_loadRangeForUser()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.loadRangeForUser();
		}
		else
		{
			Debug.Log("loadRangeForUser called");
		}
		Debug.Log("loadRangeForUser called");
	}

	public void pi_loadRangeForRank(int rank)
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.loadRangeForRank(rank);
		}
		else
		{
			Debug.Log("loadRangeForRank called");
		}
		Debug.Log("loadRangeForRank called");
	}

	/// <summary>
	/// In the editor the count is 0, so a loop from 0 to count minus 1 over the index getters below
	/// reads no entries.
	/// </summary>
	public int pi_getCountOfScores()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getCountOfScores();
		}
		Debug.Log("getCountOfScores called");
		return 0;
	}

	/// <summary>
	/// The editor placeholder here is -1, unlike the 0 or empty string returned by the other editor
	/// stubs.
	/// </summary>
	public int pi_getRank(int index)
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getRank(index);
		}
		Debug.Log("getRank called");
		return -1;
	}

	/// <summary>
	/// Outside the editor the string comes straight from the native call. The editor placeholder is
	/// string.Empty.
	/// </summary>
	public string pi_getDisplayName(int index)
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getDisplayName(index);
		}
		Debug.Log("getDisplayName called");
		return string.Empty;
	}

	public int pi_getScore(int index)
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getScore(index);
		}
		Debug.Log("getScore called");
		return 0;
	}

	public int pi_getRole(int index)
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getRole(index);
		}
		Debug.Log("getRole called");
		return 0;
	}

	/// <summary>
	/// Outside the editor this forwards score and role. The rank is read back separately through
	/// pi_getUserRank, which returns 0 in the editor whatever was passed here.
	/// </summary>
	public void pi_startGetUserRank(int score, int role)
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.startGetUserRank(score, role);
		}
		else
		{
			Debug.Log("startGetUserRank called");
		}
		Debug.Log("startGetUserRank called");
	}

	public int pi_getUserRank()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getUserRank();
		}
		Debug.Log("getUserRank called");
		return 0;
	}

	/// <summary>
	/// The name is passed to the native call as given. In the editor it is only logged about.
	/// </summary>
	public void pi_setDisplayName(string name)
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.setDisplayName(name);
		}
		else
		{
			Debug.Log("setDisplayName called");
		}
		Debug.Log("setDisplayName called");
	}

	public string pi_getPlayerName()
	{
		if (!Application.isEditor)
		{
			return ScoreloopManager.getPlayerName();
		}
		Debug.Log("getDisplayName called");
		return string.Empty;
	}

	/// <summary>
	/// The movie wrappers do nothing in the editor and write no log.
	/// </summary>
	public void PlayLogo()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.playLogo();
		}
	}

	public void PlayIntro()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.playIntro();
		}
	}

	public void StopMovie()
	{
		if (!Application.isEditor)
		{
			ScoreloopManager.stopMovie();
		}
	}

	/// <summary>
	/// The &amp;&amp; short-circuits, so in the editor the native isPlayingMovie is never called
	/// and the result is false.
	/// </summary>
	public bool IsPlayingMovie()
	{
		return !Application.isEditor && ScoreloopManager.isPlayingMovie();
	}
}
