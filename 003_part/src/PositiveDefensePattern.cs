/*
 * A cautious AI pattern built like the attack pattern: per hook, a uniform rate in [0,1), the
 * distance band and the opponent's attack state select a command or none. It favours defense and
 * backing off. Idle near an attacking opponent defends 99% of the time. At close range, defense
 * drops only once the opponent stops attacking.
 */
using System;
using UnityEngine;

[Serializable]
public class PositiveDefensePattern : ActionPattern
{
	public PositiveDefensePattern() {}

	public override void GenerateCommandOnIdle()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		int power = character.GetPowerState();
		if (curDisState == DistanceState.Near) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.01f){ // attack
					DoCommand(AICommand.AIC_NormalAttack);
					return;
				} else {
					DoCommand(AICommand.AIC_Defense);
					return;
				}
			} else {
				// Near, with the opponent not attacking: 20% attack, 50% move back, 10% side move,
				// 5% defense, and 15% nothing.
				if (rate < 0.2f) { // attack
					DoCommand(AICommand.AIC_NormalAttack);
				} else if (rate < 0.7f) { // MB
					DoCommand(AICommand.AIC_MB );
				} else if (rate < 0.8f) { // SideMove
					DoCommand(AICommand.AIC_SideMove );
				} else if (rate < 0.85f) { // Defense
					DoCommand(AICommand.AIC_Defense);
				}
			}
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				// Mid range under attack: 40% defense, 5% side move, 5% in the attack band, 10%
				// move back, and 40% nothing.
				if (rate < 0.4f){ // defense
					DoCommand(AICommand.AIC_Defense );
					return;
				} else if (rate < 0.45f){ // side move
					DoCommand(AICommand.AIC_SideMove );
					return;
				} else if (rate < 0.5f){
					if (power == 1 && rate < 0.3f) {
						DoCommand(AICommand.AIC_PU1);
					} else {
						DoCommand(AICommand.AIC_NormalAttack);	
					}
					return;
				} else if (rate < 0.6f) { // MB
					DoCommand(AICommand.AIC_MB);
				}
			} else {
				if (rate < 0.4f){ // attack
					DoCommand(AICommand.AIC_NormalAttack);
				} else if (rate < 0.6f) { // MB
					DoCommand(AICommand.AIC_MB);
				} else if (rate < 0.7f) {
					DoCommand(AICommand.AIC_SideMove );
				}	
			}
		} else if (curDisState == DistanceState.Far) {
			// Far away: 30% move forward, 30% attack, and 40% nothing.
			if (rate < 0.3f) { // move forward
				DoCommand(AICommand.AIC_MF );
			} else if (rate < 0.6f) { // attack
				DoCommand(AICommand.AIC_NormalAttack);
			}
		}
	}
	public override void GenerateCommandOnMF()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		if (curDisState == DistanceState.Near) {
			
			// Near an attacking opponent, a forward move turns into defense half the time instead
			// of just stopping. At far range no branch applies, so the move continues.
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.5f) { // defense
					DoCommand(AICommand.AIC_Defense );
				}
			} else if (rate < 0.6f){ // stop
				DoCommand(AICommand.AIC_StopMove );
			}
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.4f){ // stop
					DoCommand( AICommand.AIC_StopMove);
				}
			} else if (rate < 0.55f) { // stop
				DoCommand(AICommand.AIC_StopMove );
			}
		}
	}
	public override void GenerateCommandOnMB()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		if (curDisState == DistanceState.Near) {
			
			// At close range, backing off stops only under attack (80%); otherwise it continues.
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.8f){// stop
					DoCommand(AICommand.AIC_StopMove );
				}
			}
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.4f){ // stop
					DoCommand(AICommand.AIC_StopMove );
				}
			} else if (rate < 0.3f) { // stop
				DoCommand(AICommand.AIC_StopMove );
			}
		} else if (curDisState == DistanceState.Far) { // stop
			DoCommand(AICommand.AIC_StopMove );	
		}
	}
	
	public override void GenerateCommandOnDefense()
	{
		int power = character.GetPowerState();
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		if (curDisState == DistanceState.Near) {
			// At close range, the rate is not used: defense is held exactly while the opponent
			// attacks.
			if (opState != CharacterState.CS_Attack) {
				DoCommand( AICommand.AIC_StopDefense);
			}
		} else if (curDisState == DistanceState.Mid) {
			// Mid range: 20% drop while under attack, 80% otherwise.
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.2f){ // stop
					DoCommand( AICommand.AIC_StopDefense);
				}
			} else if (rate < 0.8f){ // stop
				DoCommand( AICommand.AIC_StopDefense);
			}
		} else if (curDisState == DistanceState.Far) {
			if (rate < 0.8f){ // stop
				DoCommand( AICommand.AIC_StopDefense);
			}
		}
	}
	public override void Main () {}
}
