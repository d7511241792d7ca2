/*
 * Keeps one persistent object that carries match setup between scenes: the selected player and
 * opponent, their zombie flags, game mode, stage and difficulty, plus a resolution class read once
 * from the screen size at start. Awake publishes the object through the static instance, keeps it
 * alive across scene loads and loads the profile. The profile is saved again when the application
 * quits. Mode logic such as survival reads and writes these values through the getters and
 * setters.
 */
using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake; until that runs, other code reading it gets null.
    /// </summary>
    public static Global instance = null;
    /// <summary>
    /// CharacterID.Count marks that no character is chosen; ResetChararcterSelect restores it for
    /// both sides.
    /// </summary>
    protected CharacterID curSelectedPlayer = CharacterID.Count;
    protected CharacterID curSelectedOpponent = CharacterID.Count;
    protected GameMode curGameMode = GameMode.GM_Count;
    protected StageID curStageID = StageID.S1;
    protected GameDifficulty curDifficulty = GameDifficulty.Normal;
    protected bool isP1Zombie;
    protected bool isP2Zombie;
    public bool isRetina;
    public bool useRemote;
    /// <summary>
    /// Survival mode reads this to restore a saved run and clears it once the first battle is set
    /// up, so only one battle per load is resumed.
    /// </summary>
    public bool needResume = true;
    /// <summary>
    /// Count means no checkpoint is chosen; survival mode resets it to Count after the player wins
    /// a round.
    /// </summary>
    public SurvivalCPType survivalCP = SurvivalCPType.Count;
    public float uiElementPosModifier;
    /// <summary>
    /// Stays true until MainMenuEntered is called, so only the first main menu visit reports itself
    /// as first.
    /// </summary>
    protected bool mainMenuFadeFlag = true;
    protected static ResolutionType curResType;

    public virtual void Awake()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.sleepTimeout = 0;
        this.uiElementPosModifier = 1;
        Global.instance = this;
        Object.DontDestroyOnLoad(this.gameObject);
        Profile.Instance().Load();
        this.isRetina = false;
        // Unloads unused assets every 20 seconds, the first time 20 seconds after start.
        this.InvokeRepeating("FreeMem", 20, 20);
        // Only exact 800x480 and 854x480 sizes match; any other size, including portrait or larger
        // screens, counts as 1024x600, which IsBigScreen then reports as big.
        if (Screen.width == 800 && Screen.height == 480)
            Global.curResType = ResolutionType.R800x480;
        else
        {
            if (Screen.width == 854 && Screen.height == 480)
                Global.curResType = ResolutionType.R854x480;
            else
                Global.curResType = ResolutionType.R1024x600;
        }
    }

    public virtual void FreeMem()
    {
        Resources.UnloadUnusedAssets();
    }

    public virtual void OnApplicationQuit()
    {
        Profile.Instance().Save();
    }

    public static ResolutionType GetResType()
    {
        return Global.curResType;
    }

    public static bool IsBigScreen()
    {
        return Global.curResType == ResolutionType.R1024x600;
    }

    public virtual CharacterID GetP1ID()
    {
        return this.curSelectedPlayer;
    }

    public virtual void SetP1ID(CharacterID id, bool iszombie)
    {
        this.curSelectedPlayer = id;
        this.isP1Zombie = iszombie;
    }

    public virtual CharacterID GetP2ID()
    {
        return this.curSelectedOpponent;
    }

    public virtual void SetP2ID(CharacterID id, bool iszombie)
    {
        this.curSelectedOpponent = id;
        this.isP2Zombie = iszombie;
    }

    public virtual bool IsP1Zombie()
    {
        return this.isP1Zombie;
    }

    public virtual bool IsP2Zombie()
    {
        return this.isP2Zombie;
    }

    public virtual GameMode GetCurMode()
    {
        return this.curGameMode;
    }

    public virtual void SetGameMode(int type)
    {
        // Takes a raw int; values outside 0 to GM_Count minus one are logged and the current mode
        // is kept.
        if (type < 0 || type >= (int)GameMode.GM_Count)
        {
            Debug.LogError("Invalid game mode " + type);
            return;
        }
        this.curGameMode = (GameMode)type;
    }

    public virtual StageID GetStageID()
    {
        return this.curStageID;
    }

    public virtual void SetStageID(StageID id)
    {
        this.curStageID = id;
    }

    public virtual void ResetChararcterSelect()
    {
        this.curSelectedPlayer = CharacterID.Count;
        this.curSelectedOpponent = CharacterID.Count;
    }

    public virtual bool IsSparringMode()
    {
        return this.curGameMode == GameMode.GM_Sparring;
    }

    public virtual bool IsFirstTimeEnterMainMenu()
    {
        return this.mainMenuFadeFlag;
    }

    public virtual void MainMenuEntered()
    {
        this.mainMenuFadeFlag = false;
    }

    public virtual GameDifficulty GetDifficulty()
    {
        return this.curDifficulty;
    }

    public virtual void Update()
    {
        // Pressing U unlocks every character ID below Count and the undead option, and passes 50
        // to the profile's local best score update.
        if (Input.GetKeyDown(KeyCode.U))
        {
            int i = 0;
            while (i < (int)CharacterID.Count)
            {
                Profile.Instance().UnlockCharacter((CharacterID)i);
                ++i;
            }
            Profile.Instance().UnlockUndead();
            Profile.Instance().UpdateLocalBestScore(50);
        }
    }

    public virtual void OnGUI()
    {
    }
}
