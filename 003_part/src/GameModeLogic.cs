using UnityEngine;
[System.Serializable]
public class GameModeLogic : MonoBehaviour
{
	public virtual void  Awake ()
	{
		// Mode logic is driven by the game manager through these calls, not by Unity's per-frame
		// updates.
		this.enabled = false;
	}
	
	/// <summary>
	/// Starts the mode logic or initialize the features that just use for this game mode.
	/// </summary>
	public virtual void  InitModeLogic ()
	{
	}
	
	/// <summary>
	/// descendant should overwrite this function do update battle mode logic every frame
	/// </summary>
	public virtual void  UpdateModeLogic ()
	{
	}
	/// <summary>
	/// Called to set up and begin the next battle of the mode.
	/// </summary>
	public virtual void  StartNextBattle ()
	{
	}
	
	/// <summary>
	/// Calls when a round is over.
	/// </summary>
	/// <param name="winner">the winner of this round</param>
	public virtual void  FinishRound (PlayerID winner)
	{
	}
	public virtual void  NextBattle ()
	{
	}
	public virtual void  Draw ()
	{
	}
	public virtual void  HandleEndMenuButton (EndMenuItemType type)
	{
	}
	public  virtual void  UpdateGameDifficulty ()
	{
	}
	/// <summary>
	/// Default is false; modes that grant unlocks override it.
	/// </summary>
	public  virtual bool  CanUnlockNewCharacter ()
	{
		return false;
	}
	public virtual void  GMNext ()
	{
	}
	public virtual void  CheckUnlock ()
	{
	}
	public virtual void  ContinueAfterUnlock ()
	{
	}
	public virtual CharacterID  UpdateUnlock ()
	{
		return CharacterID.Count;
	}
	public virtual System.Collections.IEnumerator  EnterMainMenu ()
	{
		yield break;
	}
	public virtual System.Collections.IEnumerator  EnterChSelect ()
	{
		yield break;
	}
	public virtual void  UnlockCharacter ()
	{
	}
	public virtual CharacterID  GetNeedUnlockCharacter ()
	{
		return CharacterID.Count;
	}
	public virtual System.Collections.IEnumerator  EnterSurvivalCP ()
	{
		yield break;
	}
	public virtual void  DisplayWinCount (int win, int all, bool atleft)
	{
	}
	public virtual bool  IsFinishOneOp ()
	{
		return false;
	}
	void Main ()
	{
	}
}
