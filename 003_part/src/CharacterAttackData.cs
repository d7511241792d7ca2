using System;
using UnityEngine;

[System.Serializable]
public class AttackActionData {
	public string animName = string.Empty;
	public string sfxName = string.Empty;
	/// <summary>
	/// Used only when the action has a single hit window.
	/// </summary>
	public float azStartTime;// when AZ time start, in action time
	/// <summary>
	/// Every table entry uses -1 here, with start 0.
	/// </summary>
	public float azEndTime; // when AZ end, in action time
	/// <summary>
	/// Measured in real time, not in animation time.
	/// </summary>
	public float freezeTime; // when freeze, in real (monitor) time
	public float power;// each action's power on health, using character power minus defender power.
	/// <summary>
	/// Each element is a bit flag built by ADZone.GetADFlag from the striking body parts.
	/// Multi-window actions list one flag per window.
	/// </summary>
	public int[] adZones; // ADZone flag
	public bool needUpdatePos; // indicate whether need update position each frame
	
	/// <summary>
	/// Set by StartAction and compared with the measured time in FinishAction.
	/// </summary>
	public float animLength = 0;
	public float realPlayLength = 0;
	/// <summary>
	/// Always equals the number of entries in azStartTimes, because AddAZTime updates both lists
	/// together.
	/// </summary>
	public int azCount = 0; // how many az cycle in this action
	
	public UnityScript.Lang.Array azStartTimes = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array azEndTimes = new UnityScript.Lang.Array();
	protected float actionStartTime;

	public AttackActionData(string animname, string sfxname, float azst, float azet, float ft, float p, int[] zones, bool needupdatep) {
		animName = animname;
		sfxName = sfxname;
		azStartTime = azst;
		azEndTime = azet;
		freezeTime = ft;
		power = p;
		// Copies zones into a new array, so later edits to the caller's array do not change this
		// action.
		adZones = new int[zones.Length];
		for (int i = 0; i < zones.Length; ++i)
			adZones[i] = zones[i];
		needUpdatePos = needupdatep;
		
		AddAZTime(azst, azet);
	}
	
	/// <summary>
	/// Multi-window constructor. azst[i] pairs with azet[i], so azet must be at least as long as
	/// azst. The single-value azStartTime and azEndTime stay 0.
	/// </summary>
	public AttackActionData(string animname, string sfxname, float[] azst, float[] azet, float ft, float p, int[] zones, bool needupdatep) { // T4 same kind action
		
		animName = animname;
		sfxName = sfxname;
		freezeTime = ft;
		power = p;
		adZones = new int[zones.Length];
		for (var i = 0; i < zones.Length; ++i)
			adZones[i] = zones[i];
		needUpdatePos = needupdatep;
		for (var i = 0; i < azst.Length; ++i)
			AddAZTime(azst[i], azet[i]);
	}
		
	/// <summary>
	/// t is the expected play length, for example from CharacterAnim.GetAnimLength.
	/// </summary>
	public virtual void StartAction(float  t){
		animLength = t;
		actionStartTime= Time.time;
	}
	
	/// <summary>
	/// A positive result means the action ran longer than its animation. For example, 1.2 s played
	/// against 1.0 s expected returns 0.2.
	/// </summary>
	public virtual  float FinishAction (){ // return how many time this action pass the boundaries of animation's auto stop 
		realPlayLength = Time.time - actionStartTime;
		return realPlayLength - animLength;
	}
	
	public virtual void AddAZTime(float start, float end) {
		azStartTimes.Add(start);
		azEndTimes.Add(end);
		azCount = azStartTimes.length;
	}
}

[System.Serializable]
public class CharacterAttackData {
	/// <summary>
	/// Twelve slots indexed by the AttackActions value cast to int.
	/// </summary>
	public  AttackActionData[] actionsData = new AttackActionData[(int)AttackActions.AA_Count];
	
	public CharacterAttackData ( AttackActionData[] data  ){
		// Any other length is only logged. The default array of 12 null entries is then kept, and
		// every lookup returns null.
		if(data.Length != (int)AttackActions.AA_Count)
			Debug.Log("Wrong character actions data! " + data.Length);
		else
			actionsData = data;				
	}
	
	/// <summary>
	/// Returns null for an empty slot. Callers must check before use.
	/// </summary>
	public virtual  AttackActionData GetAttackData ( AttackActions action  ){
		return actionsData[(int)action];
	}	
	
	public virtual  void  Main (){}
}
