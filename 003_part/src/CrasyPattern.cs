/*
 * Aggressive action pattern that mostly advances and attacks, and spends power states on PU1 and
 * PU2 attacks. Each hook draws one rate and maps its bands to commands by distance and opponent
 * state. Only the first DoCommand in a hook call takes effect, because it closes the finished gate
 * that GenerateNextCommand found open.
 */
using UnityEngine;

[System.Serializable]
public class CrasyPattern : ActionPattern {
	
	public CrasyPattern()
	{
	}
	
	//当站立的情况相同的时候，对手不同的动作对应不同的概率
	//或者是不同的距离，对手的动作对应的概率也不同
	public override void GenerateCommandOnIdle()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		int power = character.GetPowerState();
		if(curDisState == DistanceState.Near)
		{
			// Near and under attack, it always acts: guard 70% of the time, attack back 30%.
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.7f)
					DoCommand(AICommand.AIC_Defense);
				else
					DoCommand(AICommand.AIC_NormalAttack);
			}
			else
			{
				if(rate < 0.85f)
				{
					// Inside the 85% band, PU2 needs power 2 and rate under 0.6, PU1 needs power 1
					// and rate under 0.3.
					if(power == 2 && rate < 0.6f)
						DoCommand(AICommand.AIC_PU2);
					else if(power == 1 && rate < 0.3f)
						DoCommand(AICommand.AIC_PU1);
					else
						DoCommand(AICommand.AIC_NormalAttack);
				}
				else if(rate < 0.9f)
				{
					// Rates from 0.85 to 0.9 back off; the top 10% does nothing.
					DoCommand(AICommand.AIC_MB);
				}
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
				// Mid while under attack: guard 10% of the time, side-step 5%, advance 45%, attack
				// 20% and back off 2%, with the remaining 18% doing nothing.
				if(rate < 0.1f)
					DoCommand(AICommand.AIC_Defense);
				else if(rate < 0.15f)
					DoCommand(AICommand.AIC_SideMove);
				else if(rate < 0.6f)
					DoCommand(AICommand.AIC_MF);
				else if(rate < 0.8f)
				{
					// rate is at least 0.6 in this band, so PU1 is never chosen and this always
					// attacks.
					if(power == 1 && rate < 0.3f)
						DoCommand(AICommand.AIC_PU1);
					else
						DoCommand(AICommand.AIC_NormalAttack);
				}
				else if(rate < 0.82f)
					DoCommand(AICommand.AIC_MB);
			}
			else
			{
				if(rate < 0.05f)
					DoCommand(AICommand.AIC_NormalAttack);
				else if(rate < 0.8f)
					DoCommand(AICommand.AIC_MF);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			// Far: advance 75% of the time.
			if(rate < 0.75f)
				DoCommand(AICommand.AIC_MF);
		}
	}
	
	public override void GenerateCommandOnMF ()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		
		if(curDisState == DistanceState.Near)
		{
			if(opState == CharacterState.CS_Attack)
			{
				// Near, both branches stop 80% of the time whether or not the opponent attacks; at
				// mid range the chance is 70% while attacked and 90% otherwise.
				if(rate < 0.4f)
					DoCommand(AICommand.AIC_StopMove);
				else if(rate < 0.8f)
					DoCommand(AICommand.AIC_StopMove);
			}
			else if(rate < 0.8f)
			{
				DoCommand(AICommand.AIC_StopMove);
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.05f)
					DoCommand(AICommand.AIC_StopMove);
				else if(rate < 0.15f)
					DoCommand(AICommand.AIC_StopMove);
				else if(rate < 0.7f)
					DoCommand(AICommand.AIC_StopMove);
			}
			else if(rate < 0.9f)
			{
				DoCommand(AICommand.AIC_StopMove);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			// Far: 50% of the time the move-forward command is issued again.
			if(rate < 0.5f)
				DoCommand(AICommand.AIC_MF);
		}
	}
	
	public override void GenerateCommandOnMB ()
	{
		// Backing off is always stopped.
		DoCommand(AICommand.AIC_StopMove);
	}
	
	public override void GenerateCommandOnDefense()
	{
		CharacterState opState = opponent.GetState();
		float rate = Random.Range(0, 1.0f);
		int power = character.GetPowerState();
		
		if(curDisState == DistanceState.Near)
		{
			// Attacked at Near: strike through the guard 20% of the time and drop the guard 2%.
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.2f)
				{
					DoCommand(AICommand.AIC_NormalAttack);
				}
				else if(rate < 0.22f)
				{
					DoCommand(AICommand.AIC_StopDefense);
				}
			}
			else if(opState == CharacterState.CS_Idle)
			{
				if(power == 2 && rate < 0.7f)
					DoCommand(AICommand.AIC_PU2);
				else if(power == 1 && rate < 0.7f)
					DoCommand(AICommand.AIC_PU1);
				// When PU2 or PU1 was just issued, this DoCommand is rejected because the gate is
				// already closed, so the power attack wins; otherwise it attacks with a rate under
				// 0.9.
				if(rate < 0.9f)
				{
					DoCommand(AICommand.AIC_NormalAttack);
				}
			}
		}
		else if(curDisState == DistanceState.Mid)
		{
			// Mid: while attacked, drop the guard 10% of the time; otherwise use PU1 50% of the
			// time at power state 1, and else attack with a rate under 0.8.
			if(opState == CharacterState.CS_Attack)
			{
				if(rate < 0.1f)
				{
					DoCommand(AICommand.AIC_StopDefense);
				}
			}
			else if(power == 1 && rate < 0.5f)
			{
				DoCommand(AICommand.AIC_PU1);
			}
			else if(rate < 0.8f)
			{
				DoCommand(AICommand.AIC_NormalAttack);
			}
		}
		else if(curDisState == DistanceState.Far)
		{
			// Far: drop the guard 90% of the time.
			if(rate < 0.9f)
			{
				DoCommand(AICommand.AIC_StopDefense);
			}
		}
	}
	
	public override void Main () {
		
	}
}
