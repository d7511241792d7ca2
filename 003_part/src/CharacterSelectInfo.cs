/*
 * Holds the large portrait, intro image and locked, unlocked and active small portraits for one
 * selectable character.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSelectInfo
{
	public Texture2D bigPortrait;
	public Texture2D intro;
	public Texture2D lockedSmallPortrait;
	public Texture2D unlockedSmallPortrait;
	public Texture2D unlockedSmallPortraitActive;
}
