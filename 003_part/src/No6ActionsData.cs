/*
 * Defines fighter No6's move rows and packs them into actionData for AllChData. The argument
 * layout matches No5's, with different zone flags and some different numbers. Here every kick from
 * K1 to K5 uses the left-leg zones, where No5 mixes legs.
 */
using UnityEngine;

[System.Serializable]
public class No6ActionsData : MonoBehaviour 
{
	/// <summary>
	/// The row layout matches the other fighters: animation, sound, timings, damage, then part
	/// flags. P1 swings the left arm for 30.
	/// </summary>
	public static AttackActionData p1 = new AttackActionData("P1", string.Empty, 0f, -1f, 0.3f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	/// <summary>
	/// P2 and P4 both use the right arm and a sixth argument of 45.
	/// </summary>
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0f, -1f, 0.4f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0f, -1f, 0.3f, 35f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0f, -1f, 0.6f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0f, -1f, 0.3f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0f, -1f, 0.4f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0f, -1f, 0.3f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k4 = new AttackActionData("K4", "Attack_4", 0f, -1f, 0.6f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_5", 0f, -1f, 0.6f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	/// <summary>
	/// The int literal 35 fills the slot where No5 passes 30f, so it is widened to 35f. The timing
	/// pairs match No5's, 0.1 with 0.25 and 0.35 with 0.55, but the flags run left leg, then right
	/// leg.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[] { 0.1f, 0.35f }, new float[] { 0.25f, 0.55f }, 0.6f, 35, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot), ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	/// <summary>
	/// SSK pairs 0.7 with 1.0 and 1.1 with 1.4, each pair 0.3 apart. Its two flags name the right
	/// foot, then the left hand.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData ("SSK", "SSK", new float[] { 0.7f, 1.1f }, new float[] { 1.0f, 1.4f }, 0.6f, 75f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RFoot), ADZone.GetADFlag(ADZoneName.ADZ_LHand) }, true);
	
	/// <summary>
	/// Slot 10 is null, as for every fighter but No2. The other slots follow the fixed move
	/// order that the attack enum indexes.
	/// </summary>
	public static CharacterAttackData actionData = new CharacterAttackData (new AttackActionData[] { p1, p2, p3, p4, k1, k2, k3, k4, k5, sk, null, ssk });
}
