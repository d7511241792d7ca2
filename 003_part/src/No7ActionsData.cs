/*
 * Defines fighter No7's move rows and packs them into actionData in the same twelve-slot order as
 * the other tables. The punches split by arm, with P1 and P2 on the right and P3 and P4 on the
 * left. Every kick uses the right-leg zones.
 */
using UnityEngine;

[System.Serializable]
public class No7ActionsData : MonoBehaviour 
{
	public static AttackActionData p1 = new AttackActionData("P1", string.Empty, 0f, -1f, 0.3f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0f, -1f, 0.4f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0f, -1f, 0.3f, 35f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0f, -1f, 0.6f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0f, -1f, 0.3f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0f, -1f, 0.4f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0f, -1f, 0.3f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	public static AttackActionData k4 = new AttackActionData("K4", "Attack_4", 0f, -1f, 0.6f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	/// <summary>
	/// K5's sixth argument is 45, where No5 and No6 use 40.
	/// </summary>
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_5", 0f, -1f, 0.6f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	/// <summary>
	/// SK's pairs come later than No5's and No6's: 0.35 with 0.5 and 0.7 with 1.0. The int 40
	/// widens to 40f.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[] { 0.35f, 0.7f }, new float[] { 0.5f, 1.0f }, 0.6f, 40, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot), ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	/// <summary>
	/// SSK pairs 1.1 with 1.4 and 2.0 with 2.5, which are 0.3 and 0.5 apart. Its second flag lists
	/// both hands in one GetADFlag call, so that one entry covers two zones.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData ("SSK", "SSK", new float[] { 1.1f, 2.0f }, new float[] { 1.4f, 2.5f }, 0.6f, 75f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand), ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_LHand) }, true);
	
	/// <summary>
	/// Slot 10 stays null here too.
	/// </summary>
	public static CharacterAttackData actionData = new CharacterAttackData (new AttackActionData[] { p1, p2, p3, p4, k1, k2, k3, k4, k5, sk, null, ssk });
}
