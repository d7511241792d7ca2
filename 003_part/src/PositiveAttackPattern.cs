/*
 * An aggressive AI pattern. Each hook draws a uniform rate in [0,1) and, depending on the distance
 * band curDisState and whether the opponent is attacking, issues one AICommand through DoCommand
 * or none. Thresholds are cumulative: each else-if covers the span from the previous cut. A rate
 * above the last cut issues nothing, leaving the current action in place.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PositiveAttackPattern : ActionPattern
{
	public PositiveAttackPattern() {}

	public override void GenerateCommandOnIdle()
	{
		int power = character.GetPowerState();
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		if (curDisState == DistanceState.Near) {
			
			// Near an attacking opponent: 5% attack, 85% defense, 5% move back, and 5% nothing.
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.05f) {
					DoCommand(AICommand.AIC_NormalAttack);
				} else if (rate < 0.9f){
					DoCommand(AICommand.AIC_Defense);
				} else if (rate < 0.95f) {
					DoCommand(AICommand.AIC_MB);
				}
			} else {// opState is not attacking
				if (rate < 0.6f){ // attack
					// Power-ups take the low end of the attack band. For example, rate 0.15 at
					// power 2 gives AIC_PU2, while rate 0.3 gives a normal attack. Above 0.8,
					// nothing is issued.
					if (power == 2 && rate < 0.2f) {
						DoCommand(AICommand.AIC_PU2);
					} else if (power == 1 && rate < 0.2f) {
						DoCommand(AICommand.AIC_PU1);
					} else {
						DoCommand(AICommand.AIC_NormalAttack);	
					}
				} else if (rate < 0.7f) { // move back
					DoCommand(AICommand.AIC_MB);
				} else if (rate < 0.75f) { // side move
					DoCommand(AICommand.AIC_SideMove);
				} else if (rate < 0.8f) { // defense
					DoCommand(AICommand.AIC_Defense);	
				}
			}	
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.45f){ // attack
					DoCommand(AICommand.AIC_NormalAttack);
				} else if (rate < 0.6f) { // Defense
					DoCommand(AICommand.AIC_Defense);
				} else if (rate < 0.7f) { // move back
					DoCommand(AICommand.AIC_MB);
				} else if (rate < 0.75f) { // side move
					DoCommand(AICommand.AIC_SideMove);
				}
			}else { // opState is not attacking
				if (rate < 0.4f){ // attack
					DoCommand(AICommand.AIC_NormalAttack);
				} else if (rate < 0.6f) { // move forward
					DoCommand(AICommand.AIC_MF);
				} else if (rate < 0.75f) { // move forward
					DoCommand(AICommand.AIC_MF);
				} else if (rate < 0.8f) { // side move
					DoCommand(AICommand.AIC_SideMove);
				}
			}
		} else if (curDisState == DistanceState.Far){
			// Far away: 40% move forward, 40% run, 20% nothing.
			if (rate < 0.4f){ // move
				DoCommand(AICommand.AIC_MF);
			} else if (rate < 0.8f) { // running
				DoCommand(AICommand.AIC_Run);
			}
		}
	}
	public override void GenerateCommandOnMF()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		float factor = 0;
		// While side-moving, the mid-range stop chance rises from 0.2 to 0.5.
		if (character.GetState() == CharacterState.CS_SideMove)
			factor = 0.3f;
		if (curDisState == DistanceState.Near) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.7f){ // stop
					DoCommand( AICommand.AIC_StopMove);
				}
			} else if (rate < 0.3f){ // stop
				DoCommand( AICommand.AIC_StopMove);
			}
		} else if (curDisState == DistanceState.Mid) {	
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.3f){ // stop
					DoCommand( AICommand.AIC_StopMove);
				}
			} else if (rate < 0.2f + factor){ // stop
				DoCommand( AICommand.AIC_StopMove);
			}
		} else {
			// At far range, only a side move is stopped, at 50%.
			if (character.GetState() == CharacterState.CS_SideMove && rate < 0.5f){ // stop
				DoCommand( AICommand.AIC_StopMove);
			}
		}
	}
	public override void GenerateCommandOnMB()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		if (curDisState == DistanceState.Near) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.4f){ // stop
					DoCommand( AICommand.AIC_StopMove);
				}
			} else if (rate < 0.6f){ // Stop
				DoCommand(AICommand.AIC_StopMove );
			}
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.3f){// stop
					DoCommand(AICommand.AIC_StopMove );
				}
			} else if (rate < 0.7f){ // Stop
				DoCommand(AICommand.AIC_StopMove );
			}
		} else if (curDisState == DistanceState.Far){// Stop
			// Backward movement always stops at far range.
			DoCommand( AICommand.AIC_StopMove);
		}
	}
	public override void GenerateCommandOnDefense()
	{
		CharacterState opState = opponent.GetState();
		float rate = UnityEngine.Random.Range(0, 1f);
		bool isHard = ( aiSys.GetAILevel() ==  GameDifficulty.Hard ) ? true:false;
		if (curDisState == DistanceState.Near) {
			if (opState == CharacterState.CS_Attack) {
				// Under attack at close range: 5% counter-attack, 2% drop defense, 93% keep
				// holding.
				if (rate < 0.05f) {
					DoCommand(AICommand.AIC_NormalAttack);
				}else if (rate < 0.07f) {
					DoCommand( AICommand.AIC_StopDefense);
				}
			} else if ((isHard && rate < 0.7f) || rate < 0.5f) {
				DoCommand( AICommand.AIC_NormalAttack);
			} else {// stop defense
				DoCommand( AICommand.AIC_StopDefense);
			}
		} else if (curDisState == DistanceState.Mid) {
			if (opState == CharacterState.CS_Attack) {
				if (rate < 0.3f){ // attack
					DoCommand(AICommand.AIC_NormalAttack );
				}
			} else if (isHard || rate < 0.8f) { // stop defense
				DoCommand( AICommand.AIC_StopDefense);
			}
		} else if (curDisState == DistanceState.Far) {
			if (rate < 0.8f){ // Stop defense
				DoCommand( AICommand.AIC_StopDefense);
			}
		}
	}
	public override void Main () {}
}
