/*
 * Builds fighter No1's attack table as static data. Each attack is one AttackActionData, and all
 * of them are gathered into a CharacterAttackData in AttackActions order. Each entry gives the
 * clip name, sound name, hit-window start and end, freeze time, power, body-zone flags from
 * ADZone.GetADFlag, and the position-update flag. Single-window attacks pass start 0 and end -1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class No1ActionsData : MonoBehaviour {
	// zq, a little zhong
	// hand and arm
	public static  AttackActionData p1 = new AttackActionData("P1", string.Empty, 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	/// <summary>
	/// Like P1, K2 and K3, it passes an empty sound name. It uses the right arm's zones and a power
	/// of 45, against P1's 30.
	/// </summary>
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0, -1, 0.4f, 45, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm})},true);
	// shen you zhong, hand and arm
	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0, -1, 0.3f, 35, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	// hand and arm
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0, -1, 0.6f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	// leg and foot
	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	// leg and foot
	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0, -1, 0.4f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf,ADZoneName.ADZ_LFoot})},true);

	// leg and foot
	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0, -1, 0.3f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	// wo bi tui
	public static AttackActionData k4 = new AttackActionData("K4", "Attack_5", 0, -1, 0.6f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	// zhuan shen gao si tui
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_4", 0, -1, 0.6f, 45, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// Uses the array constructor, which adds two windows, 0.3 to 0.7 and 1.2 to 1.6, so azCount
	/// becomes 2. Two zone flags are given, right leg first, then left leg.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[]{0.3f, 1.2f}, new float[]{0.7f, 1.6f}, 0.6f, 50, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	/// <summary>
	/// The windows overlap: the second opens at 0.8 while the first runs to 1.3. Statics initialize
	/// in text order, so all fields must stay above actionData; otherwise it would collect nulls.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData("SSK", "SSK", new float[]{0.5f,0.8f}, new float[]{1.3f,1.8f}, 0.6f, 75, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RFoot}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LFoot, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// Order must match AttackActions. Slot 10 is null for this fighter.
	/// </summary>
	public static CharacterAttackData actionData = new CharacterAttackData(new AttackActionData[]{
		p1,
		p2,
		p3,
		p4,
		k1,
		k2,
		k3,
		k4,
		k5,
		sk,
		null,
		ssk
	});
	
	/// <summary>
	/// Empty; the class holds only static data.
	/// </summary>
	public virtual  void  Main (){}
}
