/*
 * Builds one CharacterData per fighter as static fields and gathers them into alldata. Every
 * fighter gets 600 starting HP, an empty des string and 0 as the fourth float argument. They
 * differ in name, third string, move table and the two smash moves.
 */
using UnityEngine;

[System.Serializable]
public class AllChData
{
		/// <summary>
		/// The last two arguments become smashP and smashK.
		/// </summary>
		public static CharacterData no1_data = new CharacterData("No1", string.Empty, "Minami", 600, No1ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_K1);
		/// <summary>
		/// This smash kick uses AA_SK2, the slot that only No2's table fills.
		/// </summary>
		public static CharacterData no2_data = new CharacterData("No2", string.Empty, "Lucy", 600, No2ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_SK2);
		public static CharacterData no3_data = new CharacterData("No3", string.Empty, "Tara", 600, No3ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_K5);
		public static CharacterData no4_data = new CharacterData("No4", string.Empty, "Ryota", 600, No4ActionsData.actionData, 0f, AttackActions.AA_P3, AttackActions.AA_K5);
		public static CharacterData no5_data = new CharacterData("No5", string.Empty, "Zooey", 600, No5ActionsData.actionData, 0f, AttackActions.AA_P3, AttackActions.AA_K4);
		public static CharacterData no6_data = new CharacterData("No6", string.Empty, "Jack", 600, No6ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_SK);
		public static CharacterData no7_data = new CharacterData("No7", string.Empty, "Wayne", 600, No7ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_K5);
		/// <summary>
		/// alldata reads all eight fields, and static fields initialize in textual order, so it
		/// must stay below them or it would capture nulls.
		/// </summary>
		public static CharacterData no8_data = new CharacterData("No8", string.Empty, "Sanjib", 600, No8ActionsData.actionData, 0f, AttackActions.AA_P4, AttackActions.AA_K5);
		/// <summary>
		/// The array order follows the fighter numbers, since Character.Init indexes it by
		/// CharacterID.
		/// </summary>
		public static CharacterData[] alldata = new CharacterData[] { no1_data, no2_data, no3_data, no4_data, no5_data, no6_data, no7_data, no8_data };
}
