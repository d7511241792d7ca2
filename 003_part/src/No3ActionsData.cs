/*
 * Fighter No3's attack table, with the same entry layout and slot order as the other fighters and
 * slot 10 left null.
 */
using System;
using UnityEngine;

[System.Serializable]
public class No3ActionsData : MonoBehaviour {
	
	public static AttackActionData p1 = new AttackActionData("P1", string.Empty, 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);
	
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0, -1, 0.4f, 45, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0, -1, 0.3f, 35, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	/// <summary>
	/// P4 lists only the forearm and upper arm, leaving the right hand out of its zone flag.
	/// </summary>
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0, -1, 0.6f, 45, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm})},true);

	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0, -1, 0.4f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0, -1, 0.3f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	public static AttackActionData k4 = new AttackActionData("K4", "Attack_4", 0, -1, 0.6f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);
	
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_5", 0, -1, 0.6f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// SK windows are 0.1 to 0.35 and 0.5 to 0.7. Its power is 35, lower than this fighter's P4 at
	/// 45.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[]{0.1f, 0.5f},  new float[]{0.35f, 0.7f}, 0.6f, 35, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);
		
	/// <summary>
	/// SSK pairs a right-forearm flag with a right-foot flag across two windows, 0.8 to 1.1 and 1.3
	/// to 1.6.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData("SSK", "SSK", new float[]{0.8f,1.3f}, new float[]{1.1f,1.6f}, 0.6f, 75, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RForeArm}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// GetAttackData indexes this array by (int)AttackActions, so a shifted entry would return the
	/// wrong attack. Because slot 10 is null, GetAttackData returns null for that action.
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
	/// Empty; the class only holds statics.
	/// </summary>
	public virtual  void  Main (){}
}
