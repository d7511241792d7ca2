/*
 * Fighter No2's attack table, built like the other fighters' tables from static AttackActionData
 * entries listed in AttackActions order. CharacterAnim also treats No2 specially, playing Idle for
 * one frame before either hurt clip.
 */
using System;
using UnityEngine;

[System.Serializable]
public class No2ActionsData : MonoBehaviour {
	
	public static AttackActionData p1 = new AttackActionData("P1", string.Empty, 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);
	
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0, -1, 0.4f, 45, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm})},true);

	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0, -1, 0.3f, 35, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm})},true);

	/// <summary>
	/// P4 hits with the right arm at power 50, above No1's 40 for the same slot.
	/// </summary>
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0, -1, 0.6f, 50, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm})},true);

	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0, -1, 0.3f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0, -1, 0.4f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0, -1, 0.3f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// K4 reuses K1's sound name, Attack_3.
	/// </summary>
	public static AttackActionData k4 = new AttackActionData("K4", "Attack_3", 0, -1, 0.6f, 30, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);
	
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_4", 0, -1, 0.6f, 35, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot})},true);

	/// <summary>
	/// Two short windows, 0.15 to 0.3 and 0.6 to 0.9, with the left-leg flag first and then the
	/// right leg.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[]{0.15f, 0.6f}, new float[]{0.3f, 0.9f}, 0.6f, 50, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// SK2 is the only filled slot 10 of the eight fighters. It has one window with end -1,
	/// like the basic attacks.
	/// </summary>
	public static AttackActionData sk2 = new AttackActionData("SK2", "Attack_5", 0, -1, 0.6f, 40, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// The windows 0.8 to 1.3 and 1.5 to 2.3 do not overlap; each has a single-foot zone flag, left
	/// then right.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData("SSK", "SSK", new float[]{0.8f,1.5f}, new float[]{1.3f,2.3f}, 0.6f, 75, new int[]{ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_LFoot}), ADZone.GetADFlag(new ADZoneName[]{ADZoneName.ADZ_RFoot})},true);

	/// <summary>
	/// The table has 12 entries. If that differs from AttackActions.AA_Count, the
	/// CharacterAttackData constructor only logs and keeps its own all-null array.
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
		sk2,
		ssk
	});
		
	/// <summary>
	/// Empty; all data is static.
	/// </summary>
	public virtual  void  Main (){}
}
