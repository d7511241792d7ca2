/*
 * Holds textures set in the inspector: normal and active pairs for the resume, reselect and quit
 * buttons, three label textures, and arrays of setting textures. It contains no logic.
 */
using UnityEngine;

public class TrainMenuResPack : MonoBehaviour
{
	public Texture2D trainResumeButtonTex;
	public Texture2D trainResumeButtonTexActive;
	public Texture2D instructionLabelTex;
	public Texture2D comActionLabelTex;
	public Texture2D comDifficultyLabelTex;
	public Texture2D trainReselectButtonTex;
	public Texture2D trainReselectButtonTexActive;
	public Texture2D trainQuitButtonTex;
	public Texture2D trainQuitButtonTexActive;
	public Texture2D[] instructionSettingTex;
	public Texture2D[] comActionSettingTex;
	public Texture2D[] comDifficultySettingTex;
}
