/*
 * Keeps the player's settings, unlocks and resumable match state in one persistent component and
 * mirrors them to PlayerPrefs. Instance creates it on first use. Awake keeps it across scene
 * loads, and Reset, run from the constructor, sets unlock defaults before Load overwrites them
 * from stored keys. Depending on the scene and canResume, Save either stores the current arcade or
 * survival progress or clears the last mode. The two modes share the playerID, zombie, progress
 * and stage keys, so saving one mode overwrites those values for the other.
 */
using System;
using UnityEngine;

using Array = UnityScript.Lang.Array;

[Serializable]
public class Profile : MonoBehaviour {
	/// <summary>
	/// One flag per character, true meaning locked; Reset writes indices 0 to 7, so
	/// CharacterID.Count must be at least 8.
	/// </summary>
	protected bool[] characterLockState = new bool[(int)CharacterID.Count];
	protected GameDifficulty difficulty = GameDifficulty.Normal;
	protected bool isRumbleOn = true;
	protected ControlType curControlType = ControlType.JoyStick;
	protected float musicVolume = 0.5f;
	protected float effectVolume = 0.5f;
	// 0-arcade, 2-survival, 4-none
	protected int lastGameMode = (int)GameMode.GM_Count;
	// arcade: -1-none, 0-first, 6-failed(based on current logic)
	// survival: 0-level1 state, 1,2,3
	protected int lastGameProgress = -1;
	// arcade and suvival
	protected int lastStageID = 4;
	
	/////////////////////////////////////////////////////////
	// arcade
	protected CharacterID playerID = CharacterID.Count;
	/// <summary>
	/// Kept as a 0 or 1 int and written to PlayerPrefs as is; IsPlayerZombie treats any non-zero
	/// value as true.
	/// </summary>
	protected int isPlayerZombie = 0;
	// list of opponents that the player defeated
	protected CharacterID[] arcadeOpList = new CharacterID[(int)CharacterID.Count];
	
	/////////////////////////////////////////////////////////
	// survival
	// current opponent in survival mode
	protected CharacterID curSurvivalOp = CharacterID.Count;
	protected int isOpZombie = 0;
	protected float survivalHP = 0;
	// highest score achieved in survival mode
	protected int localBestScore = 0;
	
	/// <summary>
	/// Mirrors MLManager.curML; Reset, Load and SetMLType update both together.
	/// </summary>
	protected int curML = (int)MLType.NotSet;
	
	protected int zombieIsUnlocked = 0;
	
	protected int isDownloadOK = 0;
	protected int curBundleVersion = 0;
	
	protected int checkSaveData = 0;
	
	protected int curSurvivalEnergy = 0;
	
	/// <summary>
	/// Version stamp written by every Save; Load compares the stored stamp with it and with Ver002
	/// and Ver003.
	/// </summary>
	protected int curVer = Ver003;
	public static int Ver001 = 100810;
	public static int Ver002 = 100811;
	public static int Ver003 = 120715;
	
	protected static Profile instance;
	
	/// <summary>
	/// When true in the MainMenu scene, Save keeps the last mode's stored progress instead of
	/// clearing it.
	/// </summary>
	public bool inContinue = false;
	
	// survival
	protected int playerIsInjuredInSurvival = 0;
	/// <summary>
	/// Save considers storing the running match for resuming only while this is true.
	/// </summary>
	protected bool canResume = false;
	public virtual void Awake() {
		// The component only holds data; DontDestroyOnLoad keeps this instance and its values
		// across scene changes.
		enabled = false;
		DontDestroyOnLoad(gameObject);
	}
	public virtual void SetDownloadState(int finished) {
		isDownloadOK = finished;
	}
	
	public virtual int IsDownloadOK() {
		return isDownloadOK;
	}
	
	public virtual int GetLastGameMode() {
		return lastGameMode;
	}
	
	public virtual void SetGameProgress(int p) {
		lastGameProgress = p;
	}
	
	public virtual CharacterID GetPlayerID() {
		return playerID;
	}
	
	public virtual bool IsPlayerZombie() {
		return isPlayerZombie != 0;
	}
	
	public virtual void SetOpIsZombie(bool iszombie) {
		isOpZombie = iszombie ? 1 : 0;
	}
	
	public virtual bool IsOpponentZombie() {
		return isOpZombie != 0;
	}
	
	public virtual void SetLastStageID(int s) {
		lastStageID = s;
	}
	
	public virtual int GetLastStageID() {
		return lastStageID;
	}
	
	public virtual int GetGameProgress() {
		return lastGameProgress;
	}
	
	public virtual void SetSurvivalHP(float hp) {
		survivalHP = hp;
	}
	
	public virtual float GetSurvivalHP() {
		return survivalHP;
	}
	
	/// <summary>
	/// Copies up to CharacterID.Count entries of l, each cast to CharacterID, and fills the
	/// remaining slots with CharacterID.Count as the empty marker; an empty l leaves every slot at
	/// that marker.
	/// </summary>
	public virtual void SetArcadeOpList(CharacterID p, bool piszombie, Array l) {
		playerID = p;
		isPlayerZombie = piszombie ? 1 : 0;
		
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			if (i < l.length) {
				arcadeOpList[i] = (CharacterID)l[i];
			} else {
				arcadeOpList[i] = CharacterID.Count;
			}
		}
	}
	
	public virtual CharacterID[] GetArcadeOpList() {
		// Returns the field itself, so a caller writing into the array changes the profile's list.
		return arcadeOpList;
	}
	
	public virtual void LoadArcadeProgress() {
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			// Keys that were never saved read as 0, so an unsaved list loads with every entry as
			// (CharacterID)0.
			arcadeOpList[i] = (CharacterID)PlayerPrefs.GetInt("arcadeOpList" + i);
		}
		
		playerID = (CharacterID)PlayerPrefs.GetInt("playerID");
		isPlayerZombie = PlayerPrefs.GetInt("isPlayerZombie");
		isOpZombie = PlayerPrefs.GetInt("isOpZombie");
		
		lastGameProgress = PlayerPrefs.GetInt("lastGameProgress");
		lastStageID = PlayerPrefs.GetInt("lastStageID");
	}
	
	public virtual void SaveArcadeProgress() {
		Debug.Log("SaveArcadeProgress");
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			PlayerPrefs.SetInt("arcadeOpList" + i, (int)arcadeOpList[i]);
		}
		PlayerPrefs.SetInt("playerID", (int)playerID);
		PlayerPrefs.SetInt("isPlayerZombie", isPlayerZombie);
		PlayerPrefs.SetInt("isOpZombie", isOpZombie);
		
		PlayerPrefs.SetInt("lastGameProgress", lastGameProgress);
		PlayerPrefs.SetInt("lastStageID", lastStageID);
	}
	
	public virtual void SetCurSurvivalOp(CharacterID p, bool piszombie, CharacterID id, bool opiszombie) {
		playerID = p;
		isPlayerZombie = piszombie ? 1 : 0;
		
		curSurvivalOp = id;
		isOpZombie = opiszombie ? 1 : 0;
	}
	
	public virtual CharacterID GetCurSurvivalOp() {
		return curSurvivalOp;
	}
	
	/// <summary>
	/// Reads the keys SaveSurvivalProgress writes; the player, zombie, progress and stage keys are
	/// the same ones arcade saves use.
	/// </summary>
	public virtual void LoadSurvivalProgress() {
		curSurvivalOp = (CharacterID)PlayerPrefs.GetInt("curSurvivalOp");
		
		playerID = (CharacterID)PlayerPrefs.GetInt("playerID");
		isPlayerZombie = PlayerPrefs.GetInt("isPlayerZombie");
		isOpZombie = PlayerPrefs.GetInt("isOpZombie");
		
		lastGameProgress = PlayerPrefs.GetInt("lastGameProgress");
		lastStageID = PlayerPrefs.GetInt("lastStageID");
		survivalHP = PlayerPrefs.GetFloat("survivalHP");
		playerIsInjuredInSurvival = PlayerPrefs.GetInt("playerIsInjuredInSurvival");
		curSurvivalEnergy = PlayerPrefs.GetInt("curSurvivalEnergy");
	}
	
	public virtual void SaveSurvivalProgress() {
		Debug.Log("SaveSurvivalProgress");
		PlayerPrefs.SetInt("curSurvivalOp", (int)curSurvivalOp);
		
		PlayerPrefs.SetInt("playerID", (int)playerID);
		PlayerPrefs.SetInt("isPlayerZombie", isPlayerZombie);
		PlayerPrefs.SetInt("isOpZombie", isOpZombie);
		
		PlayerPrefs.SetInt("lastGameProgress", lastGameProgress);
		PlayerPrefs.SetInt("lastStageID", lastStageID);
		PlayerPrefs.SetFloat("survivalHP", survivalHP);
		PlayerPrefs.SetInt("playerIsInjuredInSurvival", playerIsInjuredInSurvival);
		PlayerPrefs.SetInt("curSurvivalEnergy", curSurvivalEnergy);
	}
	
	public virtual void ClearGameProgress() {
		// Only the mode is cleared; lastGameProgress keeps its value, unlike
		// ClearLastGameProgress.
		lastGameMode = (int)GameMode.GM_Count;
	}
	
	///////////////////////////////////////////////////////////////////////
	// Constructor, Singleton Pattern
	protected Profile() {
		Reset();
	}
	
	public static Profile Instance() {
		// Unity's bool conversion is false for a destroyed object as well as null, so a destroyed
		// Profile is replaced by a new one.
		if (!instance) {
			GameObject go = new GameObject("Profile");
			instance = (Profile)go.AddComponent(typeof(Profile));
		}
		return instance;
	}
	
	///////////////////////////////////////////////////////////////////////
	//  save identifies for current profile
	public virtual void Save() {
		Debug.Log("################Save start!");
		// Once checkSaveData is 1, later Loads keep this data even if the stored version differs.
		PlayerPrefs.SetInt("version", curVer);
		PlayerPrefs.SetInt("checkSaveData", 1);
		
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			PlayerPrefs.SetInt("characterLockState" + i, (characterLockState[i] ? 1 : 0));
		}
		PlayerPrefs.SetInt("difficulty", (int)difficulty);
		PlayerPrefs.SetInt("isRumbleOn", isRumbleOn ? 1 : 0);
		
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetFloat("effectVolume", effectVolume);
		
		// Resume state is captured only while canResume is set, in the editor or the scene named
		// test. Arcade needs lastGameProgress of at least 0 and survival at least 1, and
		// GameManager must agree it can resume; otherwise the last mode is cleared.
		if (canResume && (Application.isEditor || Application.loadedLevelName == "test")) {
			if ((Global.instance.GetCurMode() == GameMode.GM_Arcade) && ((lastGameProgress >= 0) && GameManager.Instance().CanResume())) {
				lastGameMode = (int)GameMode.GM_Arcade;
				SaveArcadeProgress();
			} else if ((Global.instance.GetCurMode() == GameMode.GM_Survival) && ((lastGameProgress >= 1) && GameManager.Instance().CanResume())) {
				lastGameMode = (int)GameMode.GM_Survival;
				SaveSurvivalProgress();
			} else {
				lastGameMode = (int)GameMode.GM_Count;
			}
		} else if ((Application.loadedLevelName == "Logo") || ((Application.loadedLevelName == "MainMenu") && inContinue)) {
			if (lastGameMode == (int)GameMode.GM_Arcade) {
				SaveArcadeProgress();
				LoadArcadeProgress();
			} else if (lastGameMode == (int)GameMode.GM_Survival) {
				SaveSurvivalProgress();
				LoadSurvivalProgress();
			} else {
				lastGameMode = (int)GameMode.GM_Count;
			}
		} else {
			lastGameMode = (int)GameMode.GM_Count;
		}
		
		// Written after the branch above, so it records the mode chosen there, with GM_Count
		// meaning nothing to resume.
		PlayerPrefs.SetInt("lastGameMode", lastGameMode);
		PlayerPrefs.SetInt("zombieIsUnlocked", zombieIsUnlocked);
		PlayerPrefs.SetInt("localBestScore", localBestScore);
		
		PlayerPrefs.SetInt("curML", curML);
		
		PlayerPrefs.SetInt("curControlType", (int)curControlType);
		
		PlayerPrefs.SetInt("isDownloadOK", isDownloadOK);
		PlayerPrefs.SetInt("curBundleVersion", curBundleVersion);
		
		Debug.Log("################Save end!");
		
		PlayerPrefs.GetInt("version");
		
		PlayerPrefs.GetInt("checkSaveData");
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			PlayerPrefs.GetInt("characterLockState" + i);
			PlayerPrefs.GetInt("arcadeOpList" + i);
		}
		
		PlayerPrefs.GetInt("difficulty");
		PlayerPrefs.GetInt("isRumbleOn");
		PlayerPrefs.GetFloat("musicVolume");
		PlayerPrefs.GetFloat("effectVolume");
		
		PlayerPrefs.GetInt("lastGameMode");
		PlayerPrefs.GetInt("zombieIsUnlocked");
		PlayerPrefs.GetInt("localBestScore");
		
		PlayerPrefs.GetInt("playerID");
		PlayerPrefs.GetInt("isPlayerZombie");
		PlayerPrefs.GetInt("isOpZombie");
		PlayerPrefs.GetInt("lastGameProgress");
		PlayerPrefs.GetInt("lastStageID");
		
		PlayerPrefs.GetInt("curSurvivalOp");
		PlayerPrefs.GetFloat("survivalHP");
		PlayerPrefs.GetInt("playerIsInjuredInSurvival");
		
		// The only read here that assigns a field; it returns the value just stored, so curML
		// stays the same.
		curML = PlayerPrefs.GetInt("curML");
		
		PlayerPrefs.GetInt("curControlType");
		
		PlayerPrefs.GetInt("isDownloadOK");
	}
	
	
	public virtual void Load() {
		// Missing keys read as 0, so on first launch both ver and checkSaveData are 0.
		int ver = PlayerPrefs.GetInt("version");
		checkSaveData = PlayerPrefs.GetInt("checkSaveData");
		
		// Defaults return only when the version differs and no Save has set checkSaveData. On
		// first launch, 0 != 120715 and checkSaveData is 0, so Reset runs and Save writes the
		// current version.
		if ((ver != curVer) && (checkSaveData == 0)) {
			Debug.Log("Profile resetted! ver is " + ver + " checkSaveData : " + checkSaveData);
			Reset();
			Save();
		} else {
			for (int i = 0; i < (int)CharacterID.Count; ++i) {
				characterLockState[i] = (PlayerPrefs.GetInt("characterLockState" + i) == 1);
			}
			
			difficulty = (GameDifficulty)PlayerPrefs.GetInt("difficulty");
			isRumbleOn = (PlayerPrefs.GetInt("isRumbleOn") == 1);
			
			musicVolume = PlayerPrefs.GetFloat("musicVolume");
			effectVolume = PlayerPrefs.GetFloat("effectVolume");
			
			// Saves older than Ver002, such as 100810, have no stored last mode, so lastGameMode
			// keeps its in-memory value and no progress loads.
			if (ver >= Ver002) {
				lastGameMode = PlayerPrefs.GetInt("lastGameMode");
				if (lastGameMode == (int)GameMode.GM_Arcade) {
					LoadArcadeProgress();
				} else if (lastGameMode == (int)GameMode.GM_Survival) {
					LoadSurvivalProgress();
				}
			}
			
			zombieIsUnlocked = PlayerPrefs.GetInt("zombieIsUnlocked");
			localBestScore = PlayerPrefs.GetInt("localBestScore");
			
			curML = PlayerPrefs.GetInt("curML");
			
			curControlType = (ControlType)PlayerPrefs.GetInt("curControlType");
			
			MLManager.curML = (MLType)curML;
			
			isDownloadOK = PlayerPrefs.GetInt("isDownloadOK");
			curBundleVersion = PlayerPrefs.GetInt("curBundleVersion");
			
			// Any save older than Ver003, such as 100811, has its download flag cleared, while the
			// bundle version is still read.
			if (ver < Ver003) {
				isDownloadOK = 0;
			}
		}
	}
	
	public virtual void Reset() {
		// Only these eight flags change, and characters 2, 4, 5 and 6 start locked; volumes,
		// difficulty and progress are left as they are.
		characterLockState[0] = false;
		characterLockState[1] = false;
		characterLockState[2] = true;
		characterLockState[3] = false;
		characterLockState[4] = true;
		characterLockState[5] = true;
		characterLockState[6] = true;
		characterLockState[7] = false;
		
		curML = (int)MLType.NotSet;
		MLManager.curML = (MLType)curML;
		curControlType = ControlType.JoyStick;
	}
	
	public virtual void ClearLastGameProgress() {
		lastGameMode = (int)GameMode.GM_Count;
		lastGameProgress = 0;
	}
	
	///////////////////////////////////////////////////////////////////////
	// IsCharacterLock / unlockCharacter
	public virtual bool IsCharacterLock(CharacterID id) {
		// CharacterID.Count stands for no character and reports unlocked without indexing the
		// array.
		return (id == CharacterID.Count) ? false : characterLockState[(int)id];
	}
	
	public virtual void UnlockCharacter(CharacterID id) {
		if (id == CharacterID.Count) {
			return;
		}
		characterLockState[(int)id] = false;
	}
	
	///////////////////////////////////////////////////////////////////////
	// set / get DifficultySetting
	public virtual GameDifficulty GetDifficultySetting() {
		return difficulty;
	}
	
	public virtual void SetDifficultySetting(GameDifficulty d) {
		difficulty = d;
	}
	
	///////////////////////////////////////////////////////////////////////
	// set / get RumbleSetting
	public virtual bool GetRumbleSetting() {
		return isRumbleOn;
	}
	
	public virtual void SetRumbleSetting(bool on) {
		isRumbleOn = on;
	}
	
	///////////////////////////////////////////////////////////////////////
	// set / get ControlType
	public virtual ControlType GetControlType() {
		return curControlType;
	}
	
	public virtual void SetControlType(ControlType t) {
		curControlType = t;
	}
	
	///////////////////////////////////////////////////////////////////////
	// set / get musicVolume
	public virtual float GetMusicVolume() {
		return musicVolume;
	}
	
	public virtual void SetMusicVolume(float v) {
		// Clamps to 0..1: 1.3 is stored as 1 and -0.2 as 0.
		if (v < 0) {
			v = 0;
		}
		if (v > 1) {
			v = 1;
		}
		musicVolume = v;
	}
	///////////////////////////////////////////////////////////////////////
	// set / get effectVolume
	public virtual float GetEffectVolume() {
		return effectVolume;
	}
	
	public virtual void SetEffectVolume(float v) {
		if (v < 0) {
			v = 0;
		}
		if (v > 1) {
			v = 1;
		}
		effectVolume = v;
	}
	
	public virtual bool IsUndeadUnlocked() {
		return zombieIsUnlocked != 0;
	}
	
	public virtual void UnlockUndead() {
		zombieIsUnlocked = 1;
	}
	
	public virtual bool IsAllCharacterUnlocked() {
		// ORs every lock flag, so a single locked character makes r true and the method return
		// false.
		bool r = false;
		for (int i = 0; i < (int)CharacterID.Count; ++i) {
			r |= characterLockState[i];
		}
		return !r;
	}
	
	public virtual int IsPlayerInjured() {
		return playerIsInjuredInSurvival;
	}
	
	public virtual void PlayerInjured(int injured) {
		playerIsInjuredInSurvival = injured;
	}
	
	public virtual void SetCanResume(bool can) {
		canResume = can;
	}
	
	public virtual int GetLocalBestScore() {
		return localBestScore;
	}
	
	public virtual void UpdateLocalBestScore(int s) {
		// Keeps the maximum: with 500 stored, 450 is ignored and 620 replaces it.
		if (s > localBestScore) {
			localBestScore = s;
		}
	}
	
	public virtual void SetMLType(MLType ml) {
		curML = (int)ml;
		MLManager.curML = ml;
	}
	
	public virtual MLType GetMLType() {
		return (MLType)curML;
	}
	
	public virtual int GetBundleVersion() {
		return curBundleVersion;
	}
	
	public virtual void SetBundleVersion(int v) {
		curBundleVersion = v;
	}
	
	public virtual int GetCurSurvivalEnergy() {
		return curSurvivalEnergy;
	}
	
	public virtual void SetCurSurvivalEnergy(int energy) {
		curSurvivalEnergy = energy;
	}
}
