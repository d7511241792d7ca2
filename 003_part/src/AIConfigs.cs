/*
 * Stores AI tuning for each fighter. ActionRank clamps five action weights into 0 to 9 and sums
 * the three attack weights. AIConfig pairs three pattern types with three ActionRank objects by
 * position, and AIConfigs keeps one AIConfig per fighter in a static array.
 */
using UnityEngine;

[System.Serializable]
public class ActionRank
{
	public int PRank; //轻攻击指数
	public int KRank; //常规重攻击指数
	public int SKRank;//特殊重攻击指数
	public int SmashRank;//利用时机攻击指数
	public int DodgeRank;//闪避/防御指数

	public int attackTotalRank;//进攻类动作总体指数
	
	public ActionRank (int p, int k, int sk, int s, int d)
	{
		PRank = p;
		KRank = k;
		SKRank = sk;
		SmashRank = s;
		DodgeRank = d;
		
		// Clamping runs after all five assignments, so an input of 12 becomes 9 and -3 becomes 0.
		PRank = Mathf.Max (0, Mathf.Min (9, PRank));
		KRank = Mathf.Max (0, Mathf.Min (9, KRank));
		SKRank = Mathf.Max (0, Mathf.Min (9, SKRank));
		SmashRank = Mathf.Max (0, Mathf.Min (9, SmashRank));
		DodgeRank = Mathf.Max (0, Mathf.Min (9, DodgeRank));

		// Only the clamped attack weights count, so the total lies in 0 to 27. For (1,8,6,2,2) it
		// is 1+8+6 = 15, and SmashRank and DodgeRank are left out.
		attackTotalRank = PRank + KRank + SKRank;

		// An all-zero total is only logged, and the object is still built.
		if (attackTotalRank == 0)
			Debug.LogError ("The attack ranks are all 0!");
	}
}

[System.Serializable]
public class AIConfig
{
	public ActionPatternType[] actionPatterns;
	public ActionRank[] actionRanks;
	public AIConfig (ActionPatternType[] patterns, ActionRank[] ranks)
	{
		// Both arrays need exactly three entries. Otherwise the error is logged and both fields
		// stay null. A null argument throws when its Length is read.
		if (patterns.Length != 3 || ranks.Length != 3)
			Debug.LogError ("AIConfig param is wrong!");
		else {
			// The arrays are new, but ActionRank is a class, so their entries are the caller's own
			// objects.
			actionPatterns = new ActionPatternType[patterns.Length];
			actionRanks = new ActionRank[ranks.Length];
			
			for (var i = 0; i < patterns.Length; i++)
			{
				actionPatterns[i] = patterns[i];
				actionRanks[i] = ranks[i];
			}
		}
	}
}

/// <summary>
/// The configs array is sized by (int)CharacterID.Count, and C# requires an explicit size to equal
/// the initializer count, so a new fighter needs a new entry. For No7 the attack totals rise 13,
/// 14, 16 across its three ranks.
/// </summary>
[System.Serializable]
public class AIConfigs : MonoBehaviour
{
	//PRank,KRank,SKRank,SmashRank,DodgeRank,
	public static AIConfig[] configs = new AIConfig[(int)CharacterID.Count]{
	//No1
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_PositiveAttack,
	ActionPatternType.APT_CounterAttack,
	ActionPatternType.APT_PositiveAttack},
	new ActionRank[]{
	new ActionRank(1,8,6,2,2),
	new ActionRank(1,8,6,2,2),
	new ActionRank(1,8,6,2,2)}),
	
	//No2
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_PositiveDefense},
	new ActionRank[]{
	new ActionRank(3,7,6,2,2),
	new ActionRank(3,7,6,2,2),
	new ActionRank(3,7,6,2,2)}),
	
	//No3
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_PositiveDefense,
	ActionPatternType.APT_PositiveDefense,
	ActionPatternType.APT_CounterAttack},
	new ActionRank[]{
	new ActionRank(1,1,1,8,2),
	new ActionRank(1,1,1,8,2),
	new ActionRank(1,9,6,1,2)}),
	
	//No4
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_CounterAttack,
	ActionPatternType.APT_CounterAttack,
	ActionPatternType.APT_Crasy},
	new ActionRank[]{
	new ActionRank(2,6,6,2,8),
	new ActionRank(2,6,6,2,8),
	new ActionRank(2,6,6,2,8)}),
	
	//No5
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_PositiveAttack,
	ActionPatternType.APT_PositiveDefense,
	ActionPatternType.APT_CounterAttack},
	new ActionRank[]{
	new ActionRank(2,6,3,2,2),
	new ActionRank(2,6,4,2,8),
	new ActionRank(2,8,6,2,9)}),
	
	//No6
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_PositiveAttack,
	ActionPatternType.APT_CounterAttack,
	ActionPatternType.APT_PositiveAttack},
	new ActionRank[]{
	new ActionRank(2,6,6,2,2),
	new ActionRank(2,6,6,2,2),
	new ActionRank(2,6,6,2,2)}),
	
	//No7
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_Crasy},
	new ActionRank[]{
	new ActionRank(6,3,4,2,1),
	new ActionRank(7,2,5,2,1),
	new ActionRank(8,2,6,2,1)}),
	
	//No8
	new AIConfig(new ActionPatternType[]{
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_Crasy,
	ActionPatternType.APT_Crasy},
	new ActionRank[]{
	new ActionRank(2,6,6,2,2),
	new ActionRank(2,6,6,2,2),
	new ActionRank(2,6,6,2,2)})
	
	};
}
