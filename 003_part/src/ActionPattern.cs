/*
 * Base behaviour shared by the AI action patterns: it sorts the distance to the opponent into
 * Near, Mid or Far, holds one pending command with a finished flag, and executes that command on
 * the character. Subclasses override the GenerateCommandOn hooks, which GenerateNextCommand picks
 * by the character's state, and queue commands through DoCommand. ApplyCurCommand then adjusts the
 * command for distance and ranks, starts the action and clears it. Smash runs and dodges span
 * several updates and keep the command unfinished until UpdateForSmashAttack or UpdateForDodge
 * ends them, so no new command is accepted in the meantime. Static helpers build the attack type
 * sequences passed to SequenceAttack.
 */
using UnityEngine;

[System.Serializable]
public class PatternStaticParam
{
	public float generateCommandInterval;
	public float nearDis;
	public float midDis;
	public float farDis;
	
	public PatternStaticParam()
	{
		generateCommandInterval = 0.5f;
		// Distance bands read by UpdateAction: up to 25 is Near, above 25 and up to 30 is Mid, and
		// above 30 is Far.
		nearDis = 25.0f;
		midDis = 30.0f;
		farDis = 40.0f;
	}
}

[System.Serializable]
public class ActionPattern
{
	protected Character character;
	protected Character opponent;
	
	/// <summary>
	/// Pending command; AIC_None means there is nothing to apply.
	/// </summary>
	protected AICommand curCommand;
	/// <summary>
	/// Gate for new commands: false from DoCommand until ApplyCurCommand runs, and for a smash or
	/// dodge until its update method finishes it.
	/// </summary>
	protected bool curCommandFinished;
	
	protected PatternStaticParam patternStaticParam;
	
	protected DistanceState curDisState;
	
	protected AISystem aiSys;
	protected bool inSmashAttack;
	protected bool inDodge;
	/// <summary>
	/// Time.time when the dodge began or when the guard was last toggled, compared against
	/// defenseInterval.
	/// </summary>
	protected float startDodgeTime;
	protected float defenseInterval;
	/// <summary>
	/// Whether the guard is currently raised during a dodge; UpdateForDodge flips it.
	/// </summary>
	protected bool inDefense;
	
	public ActionPattern()
	{
		curCommand = AICommand.AIC_None;
		curCommandFinished = true;
		curDisState = DistanceState.Far;
		defenseInterval = 0.2f;
	}
	
	public virtual void Init(Character ch, AISystem ai)
	{
		character = ch;
		opponent = ch.GetOpponent();
		curCommand = AICommand.AIC_None;
		curCommandFinished = true;
		aiSys = ai;
		patternStaticParam = new PatternStaticParam();
	}
	
	public virtual AICommand GetCommand()
	{
		return curCommand;
	}
	
	public virtual void UpdateAction(ActionPatternParam param)
	{
		// Example: a distance of 28 is above nearDis 25 but within midDis 30, so it is Mid. The
		// colour of the debug line shows the band in the scene view.
		if(param.distance <= patternStaticParam.nearDis)	
		{
			curDisState = DistanceState.Near;
			Debug.DrawLine(character.forcusPoint.position, opponent.forcusPoint.position, Color.red);
		}
		else if(param.distance <= patternStaticParam.midDis)	
		{
			curDisState = DistanceState.Mid;
			Debug.DrawLine(character.forcusPoint.position, opponent.forcusPoint.position, Color.yellow);
		}
		else 
		{
			curDisState = DistanceState.Far;
			Debug.DrawLine(character.forcusPoint.position, opponent.forcusPoint.position, Color.green);
		}
		
		UpdateForSmashAttack(param.distance);
		UpdateForDodge();
	}
	
	public virtual void GenerateNextCommand()
	{
		// Nothing new is generated while a command is pending or a smash run or dodge is under
		// way.
		if(!curCommandFinished)
			return;

		float rate =  Random.Range(0, 1.0f);
		
		CharacterState me = character.GetState();
		
		// States not listed here, such as attacking, produce no command.
		if(me == CharacterState.CS_Idle)
		{
			GenerateCommandOnIdle();
		}
		else if(me == CharacterState.CS_SideMove || me == CharacterState.CS_Run || me == CharacterState.CS_MoveForward)
		{
			GenerateCommandOnMF();
		}
		else if(me == CharacterState.CS_MoveBackward)
		{
			GenerateCommandOnMB();
		}
		else if(me == CharacterState.CS_Defense)
		{
			GenerateCommandOnDefense();
		}
	}
	
	public virtual void GenerateCommandOnIdle(){}
	public virtual void GenerateCommandOnMB(){}
	public virtual void GenerateCommandOnMF(){}
	public virtual void GenerateCommandOnDefense(){}
	public virtual void GenerateCommandOnDodge(){}
	
	public virtual bool ApplyCurCommand()
	{
		if(curCommand != AICommand.AIC_None)
		{
			// Run is always turned into a plain move forward before the distance rules are
			// checked.
			if(AICommand.AIC_Run == curCommand)
				curCommand = AICommand.AIC_MF;
			
			// Near the opponent a smash becomes a normal attack. Farther away, a normal attack
			// becomes a smash with a chance of SmashRank out of 10, because the integer draw is 0
			// to 9, so a SmashRank of 3 gives 30%.
			if(curDisState == DistanceState.Near)
			{
				if(AICommand.AIC_Run == curCommand)
					curCommand = AICommand.AIC_MF;
				else if(AICommand.AIC_SmashAttack == curCommand)
					curCommand = AICommand.AIC_NormalAttack;
			}
			else if(curCommand == AICommand.AIC_NormalAttack && null != aiSys.actionRank && Random.Range(0, 10) < aiSys.actionRank.SmashRank)
			{
				curCommand = AICommand.AIC_SmashAttack;
			}
			
			// A smash or dodge stays unfinished until its update method ends it; for Defense, the
			// DoDefenseAndDodge result below overrides this flag.
			if(AICommand.AIC_SmashAttack == curCommand || AICommand.AIC_Dodge == curCommand)
				curCommandFinished = false;
			else
				curCommandFinished = true;

			switch(curCommand)
			{
			case AICommand.AIC_NormalAttack:
				character.SequenceAttack(GenerateSequenceAttack());
				break;
			case AICommand.AIC_PU1:
				character.StartPowerUp();
				break;
			case AICommand.AIC_PU2:
				character.SequenceAttack(GenerateSSKAttacks(aiSys.actionRank, aiSys.GetAILevel()));
				break;
			case AICommand.AIC_SmashAttack:
				character.DoRun();
				inSmashAttack = true;
				curCommandFinished = false;
				break;
			case AICommand.AIC_Defense:
				// True for a plain guard, which finishes at once; false when the call turned into
				// a dodge.
				curCommandFinished = DoDefenseAndDodge(false);
				break;
			case AICommand.AIC_Dodge:
				DoDefenseAndDodge(true);
				break;
			case AICommand.AIC_Run:
				character.DoRun();
				break;
			case AICommand.AIC_MF:
				character.DoMoveForward();
				break;
			case AICommand.AIC_MB:
				character.DoMoveBackward();
				break;
			case AICommand.AIC_SideMove:
				DoSideMove();
				break;
			case AICommand.AIC_Idle:
				character.DoIdle();
				break;
			case AICommand.AIC_StopMove:
				character.StopMove();
				character.DoIdle();
				break;
			case AICommand.AIC_StopDefense:
				character.DoDefenseStop();
				break;
			case AICommand.AIC_StopDodge:
				StopDodge();
				break;
			}
			
			// The command is consumed whether or not the switch has a case for it.
			curCommand = AICommand.AIC_None;
			
			return true;
		}
		
		return false;
	}
	
	public virtual AttackType[] GenerateSequenceAttack()
	{
		return GenerateAttacks(aiSys.actionRank, aiSys.GetAILevel());
	}
	
	/// <summary>
	/// Overload that discards its result; with null ranks it takes the personality or final-attack
	/// path of the main overload.
	/// </summary>
	public static void GenerateAttacks()
	{
		GenerateAttacks(null, Global.instance.GetDifficulty());
	}
	
	public static AttackType[] GenerateSSKAttacks(ActionRank ranks, GameDifficulty level)
	{
		// Integer Random.Range excludes its maximum: Easy yields 2 or 3, Normal 3 or 4, and Hard 4
		// or 5.
		int length;
		if(level == GameDifficulty.Easy)
			length = Random.Range(2, 4);
		else if(level == GameDifficulty.Normal)
			length = Random.Range(3, 5);
		else// if(level == GameDifficulty.Hard)
			length = Random.Range(4, 6);
		
		// Slot 0 holds the SSK opener, and slots 1 to length-1 each get AT_P or the type right
		// after it.
		AttackType[] attacks = new AttackType[length+1];
		attacks[0] = AttackType.AT_SSK;
		for(int i=1; i<length; ++i)
		{
			attacks[i] = AttackType.AT_P + Random.Range(0, 2);
		}
		
		return attacks;
	}
	
	public static AttackType[] GenerateAttacks(ActionRank ranks, GameDifficulty level)
	{
		int length;
		bool finalAttack = false;
		if(level == GameDifficulty.Easy)
		{
			length = Random.Range(2, 4);
			finalAttack = false;
		}
		else if(level == GameDifficulty.Normal)
		{
			length = Random.Range(4, 6);
			finalAttack = false;
		}
		else// if(level == GameDifficulty.Hard)
		{
			length = Random.Range(4, 6);
			finalAttack = true;
		}
		
		AttackType[] attacks = new AttackType[length];
		
		//init type
		for(int i=0; i<length; ++i)
		{
			// AT_Count marks slots left unset, since several branches fill only slot 0.
			attacks[i] = AttackType.AT_Count;
		}
		int rand = 0;
		int countK = 0;
		// With ranks, the result depends only on the rank weights and returns here; without them,
		// it comes from the personality table or the fixed Hard pattern.
		if(null != ranks)
		{
			Debug.Log("GenerateAttacks : "+level);
			//!SKRank生成方式不同
		    if( level == GameDifficulty.Easy || level == GameDifficulty.Normal )
			{
				rand = Random.Range(0, ranks.PRank+ranks.KRank+ranks.SKRank);
				if(rand < (ranks.PRank + ranks.KRank))//驳回P和K,S生成
				{
				    attacks[0] = AttackType.AT_SK;
				}
				else
				{
				    rand = Random.Range(0, ranks.PRank+ranks.KRank);
				    if(rand < ranks.PRank)
				    {
					    for(int i=0; i<length; ++i)
					    {
						    attacks[i] = AttackType.AT_P;
					    }
				    }
				    else
				    {
					    //只能选k,因为p都没有
					    for(int i=0; i<length; ++i)
					    {
						    attacks[i] = AttackType.AT_K;
					    }
				    }
				}
			}
			else
			{
				// Hard with ranks: each slot is P or K, weighted PRank to KRank; slot 4, present
				// only when length is 5, is K or SK, weighted KRank to SKRank.
				for(int i=0; i<length; ++i)
				{
				    //!最后一个可选k/s
					if(4 == i)
					{
					    rand = Random.Range(0, ranks.KRank+ranks.SKRank);
					    if (rand < ranks.KRank || countK >= 1)
					        attacks[i] = AttackType.AT_K;
					    else
					        attacks[i] = AttackType.AT_SK;
				    }
					else
					{
					    rand = Random.Range(0, ranks.PRank+ranks.KRank);
					    if(rand < ranks.PRank)
						    attacks[i] = AttackType.AT_P;
					    else
						    attacks[i] = AttackType.AT_K;
					}
				}
			}
			//到此可以返回
			return attacks;
		}
		
		if(!finalAttack)
		{
			//第0个、或全部都从personality中取~
			rand = Random.Range(0, 100);
			Character oppenentCh = GameManager.instance.GetPlayer(PlayerID.PID_P2);
			// The cast throws InvalidCastException unless player two's controller is an AISystem,
			// so this path needs an AI in that slot.
			AISystem aiController = (AISystem)oppenentCh.GetController();
			AttackPro attackPro = Personality.attackPro[(int)aiController.GetControlledCh().GetCharacterID()];
			// The thresholds are cumulative: with a pPro of 40 and a kPro of 70, draws 0 to 39
			// give all P, 40 to 69 give all K, and 70 to 99 give a single SK in slot 0.
			if(rand < attackPro.pPro)
			{
				for(int i=0; i<length; ++i)
				{
					attacks[i] = AttackType.AT_P;
				}
			}
			else if(rand < attackPro.kPro)
			{
				for(int i=0; i<length; ++i)
				{
					attacks[i] = AttackType.AT_K;
				}
			}
			else
			{
				attacks[0] = AttackType.AT_SK;
			}
			return attacks;
		}	
		else
		{
			// Hard without ranks: each slot is P or the next type, and slot 4, when length is 5,
			// is K or SK at 50/50.
			for(int i=0; i<length; ++i)
			{
			    //!最后一个可选k/s
				if(4 == i)
				{
					//!最后一个可选k/s，此处为50/50
					Debug.Log("Final attack ");
					if(Random.Range(0, 2) == 0)
						attacks[i] = AttackType.AT_K;
					else
						attacks[i] = AttackType.AT_SK;
				}
				else
					attacks[i] = AttackType.AT_P + Random.Range(0, 2);
			}
			
			return attacks;
		}
	}
	
	public virtual void DoSideMove()
	{
		if(Random.Range(0, 1.0f) >= 0.5f)
			character.DoMoveUp();
		else
			character.DoMoveDown();
	}
	
	public virtual void DoSmashAttack()
	{
	}
	
	public virtual void DoCommand(AICommand command)
	{
		DoCommand(command, false);
	}
	
	public virtual void DoCommand(AICommand command, bool breakother)
	{
		// A new command is taken only after the previous one has finished, unless breakother
		// forces it; a rejected call is dropped, not queued.
		if(curCommandFinished || breakother)
		{
			if(AICommand.AIC_Defense==command)
				Debug.Log("Defense on state "+character.GetState());
			curCommand = command;
			curCommandFinished = false;
		}
	}
	
	public virtual void ClearCommand()
	{
		curCommand = AICommand.AIC_None;
		curCommandFinished = true;
		inSmashAttack = false;
		Debug.Log("ClearCommand");
	}

	
	/// <summary>
	/// While a smash run is active, the smash is abandoned if the character has left the run state.
	/// Otherwise, once closer than 20, each update has a 10% chance to stop and smash. Integer
	/// Random.Range(0, 1) always returns 0, so the smash type is AT_P.
	/// </summary>
	public virtual void UpdateForSmashAttack(float dis)
	{
		if(inSmashAttack)
		{
			if(character.GetState() != CharacterState.CS_Run)
			{
				inSmashAttack = false;
				curCommandFinished = true;
			}
			else
			{
				if(dis < 20.0f
					&& Random.Range(0, 1.0f) < 0.1f)
				{
					Debug.Log("Do Smash Attack!");
					character.StopMove();
					character.DoSmashAttack(AttackType.AT_P + Random.Range(0, 1));
					inSmashAttack = false;
					curCommandFinished = true;
				}
			}
		}
	}
	
	public virtual void StartDodge()
	{
		inDodge = true;
		startDodgeTime = Time.time;
		character.SetReadyForDodging(true);
		character.DoDefenseStart();
		inDefense = true;
		Debug.Log("Start dodge!");
	}
	
	public virtual void StopDodge()
	{
		inDodge = false;
		TimerManager.Instance().CancleInvoke(character.gameObject, "DoIdle");
		character.DoIdle();
		character.SetReadyForDodging(false);
		Debug.Log("Stop dodge!");
	}
	
	public virtual void UpdateForDodge()
	{
		//暂定如下：只要不是开始躲闪了，就只根据op状态考虑，op猛功开始躲闪，op一直猛功持续躲闪
		//否则考虑op状态以及概率
		if(inDodge)
		{
			// The dodge ends with a 40% chance on each update once the opponent stops attacking.
			// While it goes on, the guard flips on or off every defenseInterval (0.2), unless the
			// character is in the middle of avoiding.
			if(opponent.GetState() != CharacterState.CS_Attack && Random.Range(0, 1.0f) < 0.4f)
			{
				StopDodge();
				curCommandFinished = true;
			}
			else
			if(character.GetState() != CharacterState.CS_Avoid  && Time.time-startDodgeTime >= defenseInterval)
			{
				startDodgeTime = Time.time;
				
				if(inDefense)
					character.DoDefenseStop();
				else
					character.DoDefenseStart();
				inDefense = !inDefense;
			}
		}
	}
	
	public virtual bool DoDefenseAndDodge(bool dodge)
	{
		// Hard always dodges; lower levels dodge with a chance of DodgeRank out of 10 when ranks
		// are set, and otherwise guard. Returns true only for a plain guard, which ApplyCurCommand
		// treats as finished.
		bool doDodge = dodge;
		//according to the difficulty level
		if(!doDodge)
			if(aiSys.GetAILevel() == GameDifficulty.Hard)
				doDodge = true;
		//according to the avoid rank
			else if(null != aiSys.actionRank && Random.Range(0, 10) < aiSys.actionRank.DodgeRank)
				doDodge = true;
		if(doDodge)
		{
			StartDodge();
		}
		else
		{
			character.StartDefense();
		}
		
		return !doDodge;
	}
	
	public virtual void SetCurCommand(AICommand c)
	{
		// Sets the pending command without the gate or flag change that DoCommand applies, so it
		// can overwrite a command that DoCommand set.
		curCommand = c;
	}
	
	public virtual void Main () {
		
	}
}
