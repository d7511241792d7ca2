/*
 * Drives a character's legacy Animation component through a fixed table of clip names, with
 * BasicAnimation values cast to indices into that table. Awake finds the Character component and
 * disables the behaviour. InitAnim reads that component, so it must run after Awake; it sets the
 * looping clips and a per-character speed. The Do methods use Play for an instant switch or
 * CrossFade for a blended one, and subclasses can override any of them. While the behaviour is
 * enabled, LateUpdate records each clip's current time into animTime.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
public class CharacterAnim : MonoBehaviour {
	/// <summary>
	/// Sized from the static name table, so there is one slot per clip name, 26 in all.
	/// </summary>
	protected float[] animTime = new float[CharacterAnim.basicAnimationName.Length];
	protected Character character;
	protected float minDisWithOpponent = 50;
	
	protected bool needUpdatePos = false;
	
	protected bool useExhausted = false;
	
	/// <summary>
	/// A clip's position in this array is its index. Every (int)BasicAnimation cast below reads
	/// from this array, so the enum order and this order must agree.
	/// </summary>
	public static string[] basicAnimationName = new string[]{
	"Idle","ML","MR","MF","MB","Run","DefenseStart","Avoid1","Avoid2","Hurt1","Hurt2","Fall","Death","P1","P2","P3","P4","K1","K2","K3","K4","K5","SK","Exhausted","DefenseStop","SSK"
	};
	
	public virtual void LateUpdate () {
		// The if skips names that have no state in the Animation component, leaving their slots
		// unchanged.
		for(int i =0;i<basicAnimationName.Length;++i)
		if(animation[basicAnimationName[i]])
		animTime[i] = animation[basicAnimationName[i]].time;
	}
	
	
	public virtual  void InitAnim () { 

		// Only the standing, moving, running and exhausted clips are set to loop; the other clips
		// keep their default wrap mode.
		animation[basicAnimationName[(int)BasicAnimation.BA_Idle]].wrapMode = WrapMode.Loop;
		animation[basicAnimationName[(int)BasicAnimation.BA_MF]].wrapMode=WrapMode.Loop;
		animation[basicAnimationName[(int)BasicAnimation.BA_MB]].wrapMode=WrapMode.Loop;
		animation[basicAnimationName[(int)BasicAnimation.BA_ML]].wrapMode=WrapMode.Loop;
		animation[basicAnimationName[(int)BasicAnimation.BA_MR]].wrapMode=WrapMode.Loop;	
		animation[basicAnimationName[(int)BasicAnimation.BA_Run]].wrapMode = WrapMode.Loop;
		animation[basicAnimationName[(int)BasicAnimation.BA_Exhausted]].wrapMode = WrapMode.Loop;
		// Only characters No4 and No6 get SK slowed to 0.7 speed, and GetAnimLength then reports a
		// longer duration for it.
		if(character.GetCharacterID()==CharacterID.No4  || character.GetCharacterID()==CharacterID.No6)
		animation[basicAnimationName[(int)BasicAnimation.BA_SK]].speed = 0.7f;
		
	}
	
	public virtual void Awake()
	{
		
		character = (Character)gameObject.GetComponent(typeof(Character));
				// The behaviour starts disabled, so LateUpdate does not run until something
				// enables it.
				enabled = false;
	}
	
	public virtual void SetExhaustedStand(bool use) {
		useExhausted = use;
	}
	
	public virtual void DoIdle() {
		// useExhausted, set through SetExhaustedStand, swaps the Idle standing loop for Exhausted.
		if(useExhausted) 
			PlayCharacterAnim(BasicAnimation.BA_Exhausted);
		else
			PlayCharacterAnim(BasicAnimation.BA_Idle);
	}
	
	public virtual void DoRun() {
		CrossFadeCharacterAnim(BasicAnimation.BA_Run);
	}
	
	
	
	public virtual void DoMoveForward () {
		PlayCharacterAnim (BasicAnimation.BA_MF);
			CrossFadeCharacterAnim(BasicAnimation.BA_MF);
	}
	
	public virtual void DoMoveBackward () {
		CrossFadeCharacterAnim(BasicAnimation.BA_MB);
	}
	
	public virtual void DoMoveLeft () {
		CrossFadeCharacterAnim(BasicAnimation.BA_ML);
	}
	
	public virtual void DoMoveRight() {
		CrossFadeCharacterAnim(BasicAnimation.BA_MR);
	}
	
	public virtual void DoDefenseStart() {
		CrossFadeCharacterAnim(BasicAnimation.BA_DefenseStart);		
	}
	
	public virtual void DoDefenseStop() {
		PlayCharacterAnim(BasicAnimation.BA_DefenseStop);		
	}

	public virtual void DoKnockDown () {
		CrossFadeCharacterAnim(BasicAnimation.BA_Fall);	
	}
	
	public virtual void DoAvoid1() {
		PlayCharacterAnim(BasicAnimation.BA_Avoid1);
	}
	
		public virtual void DoAvoid2() {
		CrossFadeCharacterAnim(BasicAnimation.BA_Avoid2);
	}	
	
	/// <summary>
	/// This is an iterator, so it runs only when started as a coroutine. For No2 it plays Idle and
	/// waits one frame before Hurt1; other characters go straight to Hurt1.
	/// </summary>
	public virtual IEnumerator DoHurt1(bool immediately) {

		if(character.GetCharacterID()==CharacterID.No2)
		{
	 		animation.Play("Idle");
			yield return null;
		}
		
		PlayCharacterAnim(BasicAnimation.BA_Hurt1);
	}
	
	public virtual IEnumerator DoHurt2(bool immediately)  {
		if(character.GetCharacterID()==CharacterID.No2) {
	 		animation.Play("Idle");
			yield return null;	
		}
		
		PlayCharacterAnim(BasicAnimation.BA_Hurt2);
	}
	
	public virtual void DoStandUp() {
		PlayCharacterAnim(BasicAnimation.BA_Idle);
	}
	
	public virtual void DoDie() {
		PlayCharacterAnim(BasicAnimation.BA_Death);
	}	
	
	public virtual void DoSSK( )
	{
		PlayCharacterAnim(BasicAnimation.BA_SSK);
	}	
	
	public virtual float GetAnimLength(BasicAnimation anim) {
		// Playback duration is clip length divided by speed, for example length 1.4 at speed 0.7
		// gives 2.0. A speed of 0 returns 99999999 instead of dividing by zero.
		return 	animation[basicAnimationName[(int)anim]].speed!=0? 
				animation[basicAnimationName[(int)anim]].length/animation[basicAnimationName[(int)anim]].speed:99999999;
	}
	
	
	/// <summary>
	/// Empty here; it is a per-update hook for subclasses to override.
	/// </summary>
	public virtual  void  GameUpdate (){
	}
	
	
	
	public virtual void PlayCharacterAnim(BasicAnimation  type) {
		animation.Play(basicAnimationName[(int)type]);
	}
	
	public virtual void CrossFadeCharacterAnim(BasicAnimation type) {
		animation.CrossFade(basicAnimationName[(int)type]);
	}
	public virtual  void  Main (){}
}
