/*
 * Adjusts the AI's current action pattern each update, according to the controlled character's ID.
 * Init must run first: it takes the controlled character, its opponent and the ID from the
 * AISystem. GameUpdate then fetches the current ActionPattern and dispatches to one UpdateN by ID.
 * Each UpdateN may overwrite the pattern's command or call CombineDefenseDodge, which is empty
 * here and left for subclasses to fill.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackPro {
	public int pPro;
	public int kPro;
	public AttackPro(int p, int k) {
		pPro = p;
		kPro = k;
	}
}

[Serializable]
public class Personality
{
	/// <summary>
	/// One entry per CharacterID. The size is the constant CharacterID.Count, so the initializer
	/// must list exactly that many pairs or it will not compile.
	/// </summary>
	public static AttackPro[] attackPro = new AttackPro[(int)CharacterID.Count] {	new AttackPro(43, 86), new AttackPro(43, 86),
																new AttackPro(43, 86), new AttackPro(43, 86),
																new AttackPro(43, 86), new AttackPro(43, 86),
																new AttackPro(43, 86), new AttackPro(60, 86)};
	protected CharacterID curCharacterID;
	protected ActionPattern curAP;
	
	protected Character ch;
	protected Character op;
	
	protected AISystem aiSys;
	
	public Personality() {
		// Count marks "not initialized", so GameUpdate's switch falls to default until Init runs.
		curCharacterID = CharacterID.Count;
	}
	
	public virtual void Init(AISystem sys){
		aiSys = sys;
		ch = aiSys.GetControlledCh();
		op = ch.GetOpponent();
		curCharacterID = ch.GetCharacterID();
		Debug.Log("aiSys:" + aiSys);
		Debug.Log("ch:" + ch);
		Debug.Log("op:" + op);
		Debug.Log("curCharacterID:" + curCharacterID);
	}
	public virtual void GameUpdate() {
		curAP = aiSys.GetCurAP();
		switch (curCharacterID) {
			case (CharacterID.No1):
				Update1();
				break;
			case (CharacterID.No2):
				Update2();
				break;
			case (CharacterID.No3):
				Update3();
				break;
			case (CharacterID.No4):
				Update4();
				break;
			case (CharacterID.No5):
				Update5();
				break;
			case (CharacterID.No6):
				Update6();
				break;
			case (CharacterID.No7):
				Update7();
				break;
			case (CharacterID.No8):
				Update8();
				break;
			default:
				break;
							
		}
	}
	public virtual void Update1() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
	}
	public virtual void Update2() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
		if (curAP != null)
		if (curAP.GetCommand() == AICommand.AIC_NormalAttack) { //  normal attack to smash attack
			// Range(0, 10f) with the cut at 3.4 turns about 34% of normal attacks into smash
			// attacks.
			float rate = UnityEngine.Random.Range(0, 10f);
			if (rate < 3.4f) {
				curAP.DoCommand(AICommand.AIC_SmashAttack);
			} 
		}
	}
	public virtual void Update3() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
	}
	public virtual void Update4() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge((float)3.5);

	}
	public virtual void Update5() {
		// Fires once HP drops below two thirds of max; with max 90, the threshold is 60. It
		// applies on any AI level.
		if (ch.GetHP() < ch.GetMaxHP() * 2 /3) 
			CombineDefenseDodge(4);
	}
	public virtual void Update6() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
		// When ahead on HP, any run or forward move is cancelled to AIC_None, so the character
		// stops approaching.
		if (ch.GetHP() > op.GetHP())
			if (curAP != null)
				if ( ( curAP.GetCommand() == AICommand.AIC_Run ) || 
					 ( curAP.GetCommand() == AICommand.AIC_MF ) )
					curAP.DoCommand(AICommand.AIC_None);
		
	}
	public virtual void Update7() {
		if (curAP != null)
		if (curAP.GetCommand() == AICommand.AIC_Run) { //  run to move forward
			// About 80% of runs are downgraded to a plain forward move.
			float rate = UnityEngine.Random.Range(0, 10f);
			if (rate < 8) {
				curAP.DoCommand(AICommand.AIC_MF);
			} 
		}
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
	}
	public virtual void Update8() {
		if ( aiSys.GetAILevel() == GameDifficulty.Normal ) 
			CombineDefenseDodge(3);
	}

	public virtual void CombineDefenseDodge(float pro) {
		
	}
	public virtual void Main () {}
}
