/// <summary>
/// Runs an arcade ladder of opponents. InitModeLogic builds a new opponent list or restores a saved
/// one, and RearrangeOrder shuffles it, may append a locked reward character and may mark entries
/// as zombie variants. StartNextBattle walks the list through gameProgress and saves progress to
/// Profile, so an interrupted run resumes on the same opponent. FinishRound counts round wins until
/// one side reaches maxRoundCount, and Draw shows those counts as lamp icons. NextBattle either
/// starts the next opponent or, after the last one, grants unlocks and returns to the main menu.
/// </summary>
[System.Serializable]
public class ArcadeMode : GameModeLogic
{      
 	/// <summary>
 	/// Characters earned by clearing the ladder; the first one still locked is appended as the
 	/// final opponent and is the one NextBattle unlocks.
 	/// </summary>
 	protected static CharacterID[] needUnlockCharacters = new []{CharacterID.No5, CharacterID.No7};
	
	/// <summary>
	/// Entries are character IDs, or for a zombie variant the ID plus Count plus 1, so any value
	/// above Count marks a zombie that StartNextBattle decodes.
	/// </summary>
	protected UnityScript.Lang.Array opponentsList;
	protected CharacterID needUnlockCharacter;
	protected static int defaultRoundCount = 2;
	
	/// <summary>
	/// Round wins needed to take a battle; FinishRound, IsFinishOneOp and Draw all compare against
	/// it.
	/// </summary>
	protected int maxRoundCount;
	protected int p1WinRoundCount;
	protected int p2WinRoundCount;
	protected PlayerID lastRoundWinner = PlayerID.PID_Count;
	
	/// <summary>
	/// Index of the current opponent; -1 before the first battle so the increment in
	/// StartNextBattle yields 0.
	/// </summary>
	protected int gameProgress = -1;
	
	protected UnityEngine.Texture2D winCountTexL;
	protected UnityEngine.Texture2D winCountTexR;
	protected UnityEngine.Texture2D roundCountTexL;
	protected UnityEngine.Texture2D roundCountTexR;

	public virtual CharacterID GetNeedUnlockCharacter()
	{
		return needUnlockCharacter;
	}

	public virtual UnityScript.Lang.Array GetOpList()
	{
		return opponentsList;
	}

	public override void InitModeLogic()
	{
		Profile.Instance().SetCanResume(true);
		
		winCountTexL = ResMgr.LoadRes("BestOf3_LightOn_Left") as UnityEngine.Texture2D;
		winCountTexR = ResMgr.LoadRes("BestOf3_LightOn_Right") as UnityEngine.Texture2D;
		roundCountTexL = ResMgr.LoadRes("BestOf3_LightOff_Left") as UnityEngine.Texture2D;
		roundCountTexR = ResMgr.LoadRes("BestOf3_LightOff_Right") as UnityEngine.Texture2D;
		
		maxRoundCount = defaultRoundCount;
		opponentsList = new UnityScript.Lang.Array();
		
		// Resumes only when the saved run was arcade and a resume was requested; otherwise a fresh
		// list is built.
		if (Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Arcade && Global.instance.needResume == true) {
			UnityEngine.Debug.Log("continue previous fight");
			var previousOpList = Profile.Instance().GetArcadeOpList();
			// A Count entry ends the saved list; zombie-encoded entries are larger than Count and
			// pass through.
			for (var opIndex = 0; opIndex < previousOpList.Length; opIndex = opIndex + 1) {
				var op = previousOpList[opIndex];
				if (op == CharacterID.Count)
					break;
				opponentsList.Add(op);
			}
			var isPlayerZombie = Profile.Instance().IsPlayerZombie();
			Global.instance.SetP1ID(Profile.Instance().GetPlayerID(), isPlayerZombie);
			Profile.Instance().SetArcadeOpList(Global.instance.GetP1ID(), isPlayerZombie, opponentsList);
		}
		else {
			// No1 through No7 inclusive; only unlocked characters become opponents, so the
			// player's roster sets the ladder length.
			for	(var characterId = CharacterID.No1; characterId < CharacterID.No7 + 1; characterId = (characterId + 1))
			{
				var i = characterId;
				if	(false == Profile.Instance().IsCharacterLock(i))
				{
					opponentsList.Add(i);
				}
			}
			
			RearrangeOrder();
			
			Profile.Instance().SetArcadeOpList(Global.instance.GetP1ID(), Global.instance.IsP1Zombie(), opponentsList);
		}
	}

	public virtual void RearrangeOrder()
	{
		// Each pass picks a random element among the first i, which are still unshuffled, appends
		// a copy and removes the original. For [A,B,C]: i=3 picks 1 giving [A,C,B], i=2 picks 0
		// giving [C,B,A], i=1 picks 0 giving [B,A,C].
		for	(var i = opponentsList.length; i > 0; i = (i + -1))
		{
			var index = UnityEngine.Random.Range(0, i);
			opponentsList.Add(opponentsList[index]);
			opponentsList.RemoveAt(index);
		}

		needUnlockCharacter = CharacterID.Count;
		// Added after the shuffle, so the reward is always the last opponent; only the first
		// locked one is added.
		for	(var i = 0; i < needUnlockCharacters.Length; i++)
		{
			if	(Profile.Instance().IsCharacterLock(needUnlockCharacters[i]))
			{
				needUnlockCharacter = needUnlockCharacters[i];
				opponentsList.Add(needUnlockCharacter);
				break;
			}
		}
		
		// With undead unlocked, Range(0, 2) returns 0 or 1, so each entry has an even chance of
		// becoming a zombie; with every character unlocked but undead still locked, every entry
		// becomes one.
		if	(Profile.Instance().IsUndeadUnlocked() == true)
		{
			for	(var i = 0; i < opponentsList.length; i++)
			{
				if	(UnityEngine.Random.Range(0, 2) < 1)
				{
					var j = (int)(opponentsList[i]);
					j += (int)CharacterID.Count + 1;
					opponentsList[i] = j;	
				}
			}			
		}
		else if	(Profile.Instance().IsAllCharacterUnlocked() == true)
		{
			for	(var i = 0; i < opponentsList.length; i++)
			{
				var j = (int)(opponentsList[i]);
				j += (int)CharacterID.Count + 1;
				opponentsList[i] = j;	
			}		
		}
	}

	public override void UpdateModeLogic()
	{
	}

	public override void StartNextBattle()
	{
		// The saved progress is one less than the battle being fought, so the increment below
		// replays the same opponent.
		if	(Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Arcade && true == Global.instance.needResume)
		{
			UnityEngine.Debug.Log("Resume Last Fight!");
			Global.instance.SetStageID((StageID)Profile.Instance().GetLastStageID());
			gameProgress = Profile.Instance().GetGameProgress();
			Profile.Instance().ClearGameProgress();
		}
		else {
			// Integer Random.Range excludes its maximum, so Count itself is never chosen as a
			// stage.
			Global.instance.SetStageID((StageID)UnityEngine.Random.Range((int)StageID.S1, (int)StageID.Count));			
		}
		
		Global.instance.needResume = false;
		UpdateGameDifficulty();
		
		gameProgress = gameProgress + 1;

		// Past the end of the list no battle is started and nothing is saved.
		if	(gameProgress >= opponentsList.length)
		{
			return;
		}
		
		var characterID = ((CharacterID)System.Convert.ToInt32(opponentsList[gameProgress]));
		// An entry stored as No2 + Count + 1 is above Count, so subtracting Count + 1 gives back
		// No2 with isZombie set.
		var isZombie = (int)characterID > (int)CharacterID.Count;
		if	(isZombie == true)
		{
			characterID = (CharacterID)((int)characterID - (int)CharacterID.Count - 1);
		}
		
		Global.instance.SetP2ID(characterID, isZombie);
		p1WinRoundCount = 0;
		p2WinRoundCount = 0;
		
		// Saved as gameProgress - 1 to match the increment done on resume; the first battle saves
		// -1.
		Profile.Instance().SetGameProgress(gameProgress - 1);
		Profile.Instance().SetLastStageID((int)Global.instance.GetStageID());
		Profile.Instance().Save();
		
		GMNext();
	}

	public virtual void GMNext()
	{
		GameManager.instance.StartBattle();
		GameManager.instance.InitLoadingTex();
	}

	public override void FinishRound(PlayerID winner)
	{
		// A winner other than P1 or P2 adds to neither count and schedules GameManager's
		// StartRound by name after 1.5 seconds.
		if	(winner == PlayerID.PID_P1)
		{
			p1WinRoundCount = p1WinRoundCount + 1;
		}
		else if	(winner == PlayerID.PID_P2)
		{
			p2WinRoundCount = p2WinRoundCount + 1;
		}
		else {
			TimerManager.Instance().InvokeFunction(GameManager.instance.gameObject, "StartRound", (float)(1.5));
		}
		
		// With maxRoundCount 2, a battle at 1-1 continues with the round-end show; a second win by
		// either side shows the result and finishes the battle.
		if	(p1WinRoundCount < maxRoundCount && p2WinRoundCount < maxRoundCount)
		{
			GameManager.instance.BattleFinished(false);
			GameManager.instance.EndShowNeedSkip(true);
			GameManager.instance.StartCoroutine_Auto(GameManager.instance.StartRoundEndShow(winner));
		}
		else {
			GameManager.instance.ShowRoundResult(winner);
			GameManager.instance.BattleFinished(true);
		}
	}

	public override void NextBattle()
	{
		// With 4 opponents, progress 0 to 2 starts another battle and progress 3 ends the ladder.
		if	(opponentsList.length - 1 > gameProgress)
		{
			StartNextBattle();
		}
		else
		{
			var unlockScreenExist = false;
			
			// Clearing the ladder once every character is unlocked grants the undead unlock;
			// ShowUnlockScreen receives Count for it.
			if	(Profile.Instance().IsAllCharacterUnlocked() && !Profile.Instance().IsUndeadUnlocked())
			{
				Profile.Instance().UnlockUndead();
				Profile.Instance().Save();
				
				GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().ShowUnlockScreen(CharacterID.Count));
				unlockScreenExist = true;
			}
			
			for	(var i = 0; i < needUnlockCharacters.Length; i++)
			{
				if	(Profile.Instance().IsCharacterLock(needUnlockCharacters[i]))
				{
					Profile.Instance().UnlockCharacter(needUnlockCharacters[i]);
					Profile.Instance().Save();
					
					GameManager.Instance().StartCoroutine_Auto(GameManager.Instance().ShowUnlockScreen(needUnlockCharacters[i]));
					unlockScreenExist = true;
					
					break;
				}
			}
			
			// Unlock screens run as coroutines, so the main menu loads here only when no unlock
			// happened.
			if	(unlockScreenExist == false)
			{
				UnityEngine.Application.LoadLevel("MainMenu");		
			}
		}
	}

	public override void Draw()
	{
		DisplayWinCount(p1WinRoundCount, maxRoundCount, true);
		DisplayWinCount(p2WinRoundCount, maxRoundCount, false);
	}

	public virtual void DisplayWinCount(int win, int all, bool atleft)
	{
		// Left icons start 72 pixels left of centre and step 22 further left, and right icons
		// start 50 right of centre and step 22 right, so wins light from the centre outward. On a
		// 960-wide screen with two slots, left icons sit at 408 and 386, right at 530 and 552.
		var pos = new UnityEngine.Vector2(0, 55);
		var advance  = -22;
		var iconLightOn = null as UnityEngine.Texture2D;
		var iconLightOff = null as UnityEngine.Texture2D;

		if	(atleft == true)
		{
			pos.x = UnityEngine.Screen.width / 2 - 50 - 22;
			iconLightOn = winCountTexL;
			iconLightOff = roundCountTexL;
		}
		else {
			pos.x = UnityEngine.Screen.width / 2 + 50;
			advance = -advance;
			iconLightOn = winCountTexR;
			iconLightOff = roundCountTexR;
		}
		
		for	(var i = 0; i < all; i++)
		{
			if	(i < win)
			{
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(pos.x, pos.y, iconLightOn.width, iconLightOn.height), iconLightOn);
			}
			else {
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(pos.x, pos.y, iconLightOff.width, iconLightOff.height), iconLightOff);
			}
			pos.x  = pos.x + advance;
		}
	}

	public override void HandleEndMenuButton(EndMenuItemType type)
	{
		switch (type)
		{
		case EndMenuItemType.EM_Continue:
		{
			p1WinRoundCount = 0;
			p2WinRoundCount = 0;
			NextBattle();
			break;
		}
		
		// Replays the same opponent, because gameProgress is not advanced.
		case EndMenuItemType.EM_Retry:
		{
			p1WinRoundCount = 0;
			p2WinRoundCount = 0;
			GameManager.instance.StartBattle();
			break;
		}
		
		case EndMenuItemType.EM_Quit:
		{
			StartCoroutine_Auto(EnterMainMenu());
			break;
		}
		}
	}

	public virtual System.Collections.IEnumerator EnterMainMenu()
	{
		// Clearing the resume flag before saving keeps the next arcade start from resuming this
		// run.
		Profile.Instance().SetCanResume(false);
		Profile.Instance().Save();
		
		GameManager.instance.HideEndMenu();
		GameManager.instance.QuitFight();
		// The main menu loads only after a 0.75-second pause following QuitFight.
		yield return new UnityEngine.WaitForSeconds((float)0.75);
		
		UnityEngine.Application.LoadLevel("MainMenu");
	}

	public override void UpdateGameDifficulty()
	{
	}

	public override bool CanUnlockNewCharacter()
	{
		// True only on the last opponent when a locked reward was appended.
		return gameProgress >= opponentsList.length - 1 && needUnlockCharacter != CharacterID.Count;
	}

	public virtual void UnlockCharacter()
	{
		Profile.Instance().UnlockCharacter(needUnlockCharacter);
	}

	public virtual bool IsFinish()
	{
		// True once gameProgress reaches the last index, including after StartNextBattle has run
		// past the end.
		return gameProgress >= opponentsList.length - 1;
	}

	public virtual int GetGameProgress()
	{
		return gameProgress;
	}

	public virtual bool IsFinishOneOp()
	{
		return p1WinRoundCount >= maxRoundCount || p2WinRoundCount >= maxRoundCount;
	}

	void Main()
	{
	}
}
