/*
 * Holds two audio sources for a character and disables itself on Awake.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterVoice : MonoBehaviour {
	public AudioSource characterSoundEffect;
	public AudioSource pkSoundEffect;

	public virtual void Awake() {
		enabled = false;
	}
	
	public virtual  void  Main (){}
}
