/*
 * Defines fighter No8's move rows and packs them into actionData in the shared twelve-slot order.
 * The fifth argument is 0.2 for P1 to P3 and K1 to K3, and 0.3 for P4, K4, K5 and SK. Only SSK
 * uses 0.6.
 */
using UnityEngine;

[System.Serializable]
public class No8ActionsData : MonoBehaviour 
{
	/// <summary>
	/// This fighter uses shorter freeze times, 0.2 to 0.3 against 0.3 to 0.6 for the others.
	/// </summary>
	public static AttackActionData p1 = new AttackActionData("P1", string.Empty, 0f, -1f, 0.2f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	public static AttackActionData p2 = new AttackActionData("P2", string.Empty, 0f, -1f, 0.2f, 45f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	public static AttackActionData p3 = new AttackActionData("P3", "Attack_1", 0f, -1f, 0.2f, 35f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm) }, true);
	/// <summary>
	/// P4 passes all six arm zones (both hands, forearms and upper arms) to one GetADFlag call. Its
	/// sixth argument is 40, where No5 to No7 use 45.
	/// </summary>
	public static AttackActionData p4 = new AttackActionData("P4", "Attack_2", 0f, -1f, 0.3f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LHand, ADZoneName.ADZ_LForeArm, ADZoneName.ADZ_LUpperArm, ADZoneName.ADZ_RHand, ADZoneName.ADZ_RForeArm, ADZoneName.ADZ_RUpperArm) }, true);
	/// <summary>
	/// K1 uses the right leg, while K2 to K5 and SK's first flag use the left.
	/// </summary>
	public static AttackActionData k1 = new AttackActionData("K1", "Attack_3", 0f, -1f, 0.2f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	public static AttackActionData k2 = new AttackActionData("K2", string.Empty, 0f, -1f, 0.2f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k3 = new AttackActionData("K3", string.Empty, 0f, -1f, 0.2f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k4 = new AttackActionData("K4", "Attack_4", 0f, -1f, 0.3f, 30f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	public static AttackActionData k5 = new AttackActionData("K5", "Attack_5", 0f, -1f, 0.3f, 40f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot) }, true);
	/// <summary>
	/// SK's freeze time is 0.3 here, where fighters five to seven use 0.6.
	/// </summary>
	public static AttackActionData sk = new AttackActionData("SK", "Attack_5", new float[] { 0.35f, 0.7f }, new float[] { 0.5f, 1.0f }, 0.3f, 30, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_LThigh, ADZoneName.ADZ_LCalf, ADZoneName.ADZ_LFoot), ADZone.GetADFlag(ADZoneName.ADZ_RThigh, ADZoneName.ADZ_RCalf, ADZoneName.ADZ_RFoot) }, true);
	/// <summary>
	/// SSK pairs 0.8 with 1.1 and 1.6 with 2.0, which are 0.3 and 0.4 apart. Its flags name the
	/// right hand, then the left hand.
	/// </summary>
	public static AttackActionData ssk = new AttackActionData ("SSK", "SSK", new float[] { 0.8f, 1.6f }, new float[] { 1.1f, 2.0f }, 0.6f, 75f, new int[] { ADZone.GetADFlag(ADZoneName.ADZ_RHand), ADZone.GetADFlag(ADZoneName.ADZ_LHand) }, true);
	
	/// <summary>
	/// The null in slot 10 and the slot order match No5 to No7, so these four tables share one
	/// layout.
	/// </summary>
	public static CharacterAttackData actionData = new CharacterAttackData (new AttackActionData[] { p1, p2, p3, p4, k1, k2, k3, k4, k5, sk, null, ssk });
	
}
