/*
 * Cautious action pattern that closes the distance, guards when the opponent attacks, and strikes
 * back just after the opponent finishes an attack. Each hook draws one random rate and maps its
 * bands to a command for the current distance band; a rate outside every band leaves the character
 * as it is.
 */
using UnityEngine;

[System.Serializable]
public class CounterAttackPattern : ActionPattern {
	
	public CounterAttackPattern()
	{

	}

	public override void GenerateCommandOnIdle()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);

		// Near: guard against an attack; otherwise attack 75% of the time, side-step 5% and stay
		// idle 20%. Mid: guard against an attack; otherwise attack 5% and advance 75%.
		if(curDisState == DistanceState.Near)
		{
			if(opState == CharacterState.CS_Attack)
			{
				DoCommand(AICommand.AIC_Defense);
			}
			else if(rate < 0.75f)
			{
				DoCommand(AICommand.AIC_NormalAttack);
			}
			else if(rate < 0.8f)
			{
				DoCommand(AICommand.AIC_SideMove);
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
				DoCommand(AICommand.AIC_Defense);
			}
			else if(rate < 0.05f)
			{
				DoCommand(AICommand.AIC_NormalAttack);
			}
			else if(rate < 0.8f)
			{
				DoCommand(AICommand.AIC_MF);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			// Far: advance 70% of the time.
			if(rate < 0.7f)
			{
			    DoCommand(AICommand.AIC_MF);
			}
		}
	}
	
	//当站立的情况相同的时候，对手不同的动作对应不同的概率
	//或者是不同的距离，对手的动作对应的概率也不同
	public override void GenerateCommandOnDefense()
	{
		int power = character.GetPowerState();
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		
		if(curDisState == DistanceState.Near)
		{
			// Punishes the end of an opponent's attack with PU2 70% of the time when the power
			// state is 2, and otherwise with a normal attack.
			if(opponent.IsJustFinishAttack())
			{
				if(power == 2 && rate < 0.7f)
				{
				    DoCommand(AICommand.AIC_PU2);
				}
				else
				{
				    DoCommand(AICommand.AIC_NormalAttack);
				}
			}
			else if(opState != CharacterState.CS_Attack && rate < 0.2f)
			{
			    DoCommand(AICommand.AIC_StopDefense);
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
			}
			else if(opponent.IsJustFinishAttack() && rate < 0.8f)
			{
				// Reached only with rate under 0.8, so PU2 here is 40% and a normal attack 40%.
				if(power == 2 && rate < 0.4f)
				{
				    DoCommand(AICommand.AIC_PU2);
				}
				else
				{
				    DoCommand(AICommand.AIC_NormalAttack);
				}
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			// Far away, the guard is dropped 90% of the time.
			if(rate < 0.9f)
			{
			    DoCommand(AICommand.AIC_StopDefense);
			}
		}
	}
	
	public override void GenerateCommandOnMF()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		
		// Near: guard 80% of the time against an attack, otherwise attack 80%. Mid: stop advancing
		// 50% while attacked and 90% otherwise, so the character tends to wait at mid range. Far:
		// keep moving.
		if(curDisState == DistanceState.Near)
		{
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.8f)
				{
				    DoCommand(AICommand.AIC_Defense);
				}
			}
			else if(rate < 0.8f)
			{
			    DoCommand(AICommand.AIC_NormalAttack);
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.5f)
				{
				    DoCommand(AICommand.AIC_StopMove);
				}
			}
			else if(rate < 0.9f)
			{
			    DoCommand(AICommand.AIC_StopMove);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			
		}
	}
	
	public override void GenerateCommandOnMB()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		
		// Backing off stops 70% or 75% of the time when near, 45% or 50% at mid range, and always
		// at far range.
		if(curDisState == DistanceState.Near)
		{
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.7f)
				{
				    DoCommand(AICommand.AIC_StopMove);
				}
			}
			else if(rate < 0.75f)
			{
			    DoCommand(AICommand.AIC_StopMove);
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.45f)
				{
				    DoCommand(AICommand.AIC_StopMove);
				}
			}
			else if(rate < 0.5f)
			{
			    DoCommand(AICommand.AIC_StopMove);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
		    DoCommand(AICommand.AIC_StopMove);
		}
	}
	
	public override void Main () {
		
	}
}
