/*
 * Drives a computer-controlled fighter on every update. It runs reactive checks on the fight,
 * picks one of four action patterns by difficulty and own HP, and refreshes the distance, HP and
 * time inputs. The active pattern then sorts the distance into a band and carries out its pending
 * command. A repeating timer named AINextCommand on the character's game object is armed at a rate
 * set by the difficulty, and ChangePattern and the enable methods restart or stop it. The patterns
 * read this system's difficulty and actionRank, and a command written by the checks runs only when
 * the pattern's ApplyCurCommand is called later in the same update.
 */
using UnityEngine;

[System.Serializable]
public class AISystem:ControlSystem
{
	protected ActionPatternParam actionParam;
	protected ActionPattern curActionPattern;
	/// <summary>
	/// Starts at APT_Count so the constructor's ChangePattern call is not skipped by its same-type
	/// check.
	/// </summary>
	protected ActionPatternType curActionPatternType;
	protected GameDifficulty aiLevel;
	protected UnityScript.Lang.Array actionPatterns;
	protected AIConfig aiConfig;
	
	public ActionRank actionRank;
	
	protected int curAIPeriod;
	protected float generateCommandInterval;

	public AISystem(Character c)
	{
		actionParam = new ActionPatternParam();
		curActionPatternType = ActionPatternType.APT_Count;
		aiLevel = GameDifficulty.Normal;
		actionPatterns = new UnityScript.Lang.Array();
		curAIPeriod = -1;
		generateCommandInterval = 1.0f;
		
		controlledCharacter = c;
		
		// Order matters: ChangePattern reads actionPatterns[(int)type], so each pattern's position
		// in this list must equal its ActionPatternType value.
		actionPatterns.Add(new PositiveAttackPattern());
		actionPatterns.Add(new PositiveDefensePattern());
		actionPatterns.Add(new CounterAttackPattern());
		actionPatterns.Add(new CrasyPattern());
		
		foreach(ActionPattern pattern in actionPatterns)
		{
			// Init stores the character's opponent at this moment, so the opponent must already be
			// assigned before this system is built.
			pattern.Init(c, this);
		}
		
		aiConfig = AIConfigs.configs[(int)(c.GetCharacterID())];
		
		ChangePattern(ActionPatternType.APT_PositiveAttack);
	}
	
	/// <summary>
	/// Repeat interval for command generation, indexed by (int)aiLevel; the entries fall from 0.7
	/// to 0.1, so a higher-valued difficulty generates commands more often.
	/// </summary>
	protected static float[] commandInterval = new float[3] {0.7f, 0.3f, 0.1f};
	public virtual void UpdatePatternParam()
	{
		actionParam.distance = controlledCharacter.GetDistanceWithOpponent();
		actionParam.myHPPercentage = controlledCharacter.GetHP()/controlledCharacter.GetMaxHP();
		actionParam.opHPPercentage = controlledCharacter.GetOpponent().GetHP()/controlledCharacter.GetOpponent().GetMaxHP();
		actionParam.leftTime = GameManager.Instance().GetLeftTime();
	}
	
	public override void ResetSystem()
	{
		
	}
	
	public override void UpdateSystem()
	{
		if(!isAttackEnabled)
		{
			return;
		}
		
		// Order matters: the checks may write a pending command into the current pattern, and if
		// UpdatePattern then switches pattern, ChangePattern clears that command before it can be
		// applied.
		CheckAttack();
		CheckDefense();
		CheckMF();
		
		UpdatePattern();
		
		UpdatePatternParam();
		if(curActionPattern != null)
		{
			// UpdateAction re-sorts the distance and advances any smash run or dodge before
			// ApplyCurCommand executes and consumes the pending command.
			curActionPattern.UpdateAction(actionParam);
			curActionPattern.ApplyCurCommand();
			
			RemoveUpdateMoveTimer();
		}
	}
	
	public override void PrepareNextAttackSequence()
	{
		
	}

	public override void EnableGetNextAttackCommand(bool enable)
	{
		
	}
	
	public override void EnableSystem(bool enable)
	{
		base.EnableSystem(enable);
		// The timer is restarted only when a pattern is active; with a null pattern it stays as
		// ChangePattern left it, stopped.
		if(curActionPattern != null)
		{
			if(enable)
				StartGenerateCommand();
			else
				StopGenerateCommand();
		}
	}
	
	public override void EnableAttack(bool enable)
	{
		isAttackEnabled = enable;
		// Generation runs only while both attack and the system are enabled; any other combination
		// stops it.
		if(enable && isSystemEnabled)
		{
			StartGenerateCommand();
		}
		else
		{
			StopGenerateCommand();
		}
	}
	
	public virtual void ChangePattern(ActionPatternType type)
	{
		// Repeated calls with the current type do nothing, which lets UpdatePattern call this on
		// every update without restarting the timer.
		if(curActionPatternType == type)	//same type
			return;
		
		StopGenerateCommand();
		curActionPatternType = type;
		// The outgoing pattern's pending command and smash state are dropped so they don't resume
		// if it is chosen again later.
		if(curActionPattern != null)
			curActionPattern.ClearCommand();
		
		// APT_Count or higher selects no pattern, so UpdateSystem skips applying commands and
		// GenerateCommand does nothing.
		if(type<ActionPatternType.APT_Count)
		{
			curActionPattern = actionPatterns[(int)type] as ActionPattern;
		}
		else
		{
			curActionPattern = null;
		}
		
		if(isSystemEnabled)
		{
			StartGenerateCommand();
		}
	}
	
	public virtual void SetAILevel(GameDifficulty level)
	{
		aiLevel = level;
	}
	
	public virtual GameDifficulty GetAILevel()
	{
		return aiLevel;
	}
	
	public virtual void StartGenerateCommand()
	{
		// Stopping first means that a restart from ChangePattern or the enable methods re-arms the
		// repeat at the current level's interval.
		StopGenerateCommand();
		TimerManager.Instance().RepeatFunction(controlledCharacter.gameObject, "AINextCommand", commandInterval[(int)aiLevel]);
	}
	
	public virtual void StopGenerateCommand()
	{
		TimerManager.Instance().CancleInvoke(controlledCharacter.gameObject, "AINextCommand");
	}
	
	public virtual void GenerateCommand()
	{
		if(curActionPattern != null)
			curActionPattern.GenerateNextCommand();
	}
	
	public virtual void CheckAttack()
	{
		Character op = controlledCharacter.GetOpponent();
		//if opponent is attacking
		if(op.GetState() == CharacterState.CS_Attack && controlledCharacter.GetState() == CharacterState.CS_Idle)
		{
			// One draw serves every level: Easy sets Defense 15% of the time and Normal 35%, while
			// Hard asks the pattern for its own next command 50% of the time. SetCurCommand skips
			// the finished gate that DoCommand obeys.
			float rate = Random.Range(0, 1.0f);
			if(aiLevel == GameDifficulty.Easy && rate < 0.15f)
				curActionPattern.SetCurCommand(AICommand.AIC_Defense);
			else if(aiLevel == GameDifficulty.Normal && rate < 0.35f)
				curActionPattern.SetCurCommand(AICommand.AIC_Defense);
			else if(aiLevel == GameDifficulty.Hard && rate < 0.50f)
			{
				GenerateCommand();
			}
		}
	}
	public virtual void CheckDefense()
	{
		Character op = controlledCharacter.GetOpponent();
		//if I am defending
		if(controlledCharacter.GetState() == CharacterState.CS_Defense)
		{
			// While guarding against an opponent who is not attacking, Easy drops its guard with a
			// rate under 0.3 and tries a normal attack from 0.3 to 0.9, which DoCommand accepts
			// only if no command is pending. Normal and Hard let the pattern decide 50% and 60% of
			// the time.
			float rate =  Random.Range(0, 1.0f);
			if(op.GetState() != CharacterState.CS_Attack)
			{
				if(aiLevel == GameDifficulty.Easy)
				{
					if(rate < 0.3f)
						curActionPattern.SetCurCommand(AICommand.AIC_StopDefense);
					else if(rate < 0.9f)
						curActionPattern.DoCommand(AICommand.AIC_NormalAttack);
				}
				else if(aiLevel == GameDifficulty.Normal)
				{
					if(rate < 0.5f)
					{
						GenerateCommand();
					}
				}
				else if(aiLevel == GameDifficulty.Hard)
				{
					if(rate < 0.6f)
					{
						GenerateCommand();
					}
				}
			}
			else
			{
				// While still being attacked, Easy drops its guard 3% of the time, Normal 1%, and
				// Hard never.
				if(aiLevel == GameDifficulty.Easy && rate < 0.03f)
					curActionPattern.SetCurCommand(AICommand.AIC_StopDefense);
				else if(aiLevel == GameDifficulty.Normal && rate < 0.01f)
					curActionPattern.SetCurCommand(AICommand.AIC_StopDefense);
			}
		}
	}
	
	public virtual void CheckMF()
	{
		if(controlledCharacter.GetState() == CharacterState.CS_MoveForward || controlledCharacter.GetState() == CharacterState.CS_Run)
		{
			// Stops advancing within 110% of Character.minDis; with a minDis of 20 the stop comes
			// at a distance of 22 or less.
			if(controlledCharacter.GetDistanceWithOpponent() <= Character.minDis*11/10) 
				curActionPattern.DoCommand(AICommand.AIC_StopMove);
		}
	}
	public virtual void UpdatePattern()
	{
		// Easy never switches patterns. Normal moves to counterattack once HP is at or below two
		// thirds and never switches back. Hard uses counterattack at or below three quarters and
		// positive attack at or below one third: with a max HP of 300, HP 200 gives counterattack
		// and HP 90 positive attack.
		if(aiLevel == GameDifficulty.Normal)
		{
			if(controlledCharacter.GetHP() <= 2*controlledCharacter.GetMaxHP()/3)	//血少了
			{
				ChangePattern(ActionPatternType.APT_CounterAttack);
			}
		}
		else if(aiLevel == GameDifficulty.Hard)
		{
			if(controlledCharacter.GetHP() <= controlledCharacter.GetMaxHP()/3)	//血少了
			{
				ChangePattern(ActionPatternType.APT_PositiveAttack);
			}
			else if(controlledCharacter.GetHP() <= 3*controlledCharacter.GetMaxHP()/4)
			{
				ChangePattern(ActionPatternType.APT_CounterAttack);
			}
		}
	}
	
	public virtual ActionPattern GetCurAP()
	{
		return curActionPattern;
	}
	
	public virtual ActionPatternType GetAPType()
	{
		return curActionPatternType;
	}
	
	public virtual void TestDodge()
	{
		curActionPattern.DoDefenseAndDodge(true);
	}
	
	public virtual void TestRun()
	{
		curActionPattern.DoCommand(AICommand.AIC_Run);
	}
	
	public virtual void TestMF()
	{
		curActionPattern.DoCommand(AICommand.AIC_MF);
		Debug.Log("test mf");
	}
	
	public virtual void RemoveUpdateMoveTimer()
	{
		// Removes the character's UpdateCharacterMove timer whenever it is in none of the four
		// moving states; UpdateSystem calls this after each applied command.
		if(controlledCharacter.GetState()!=CharacterState.CS_MoveForward && controlledCharacter.GetState()!=CharacterState.CS_MoveBackward
		&& controlledCharacter.GetState()!=CharacterState.CS_Run && controlledCharacter.GetState()!=CharacterState.CS_SideMove)
			TimerManager.Instance().DestroyTimer(controlledCharacter.gameObject, "UpdateCharacterMove");
	}
	
	public override void Main ()
	{
		
	}
}
