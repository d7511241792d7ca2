/*
 * Turns each frame's input into actions for one character. UpdateSystem reads the action and
 * direction keys from InputManager and branches on the character's current state. Moving states
 * either keep going or re-route through UpdateMoveCommand. Idle starts defense, an attack or a
 * move. The attack state accepts a follow-up key only inside a timed window. UpdateAttackAction
 * maps a key to an AttackType, and DoAttack picks a smash or a normal attack.
 * EnableGetNextAttackCommand opens the follow-up window, and ResetSystem closes it.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class ActionCommandSystem : ControlSystem
{
	protected UnityScript.Lang.Array inputStack;
	/// <summary>
	/// True while a follow-up attack key is accepted in CS_Attack. EnableGetNextAttackCommand(true)
	/// sets it and stamps startWaitTime.
	/// </summary>
	protected bool bWaitNextKey;
	protected float startWaitTime;
	/// <summary>
	/// Length of the follow-up window in seconds. With startWaitTime 5.0 and the default 1, keys
	/// are taken until Time.time reaches 6.0, and then ResetSystem closes the window.
	/// </summary>
	protected float waitInterval;
	protected float avoidKeyHeldTime;
	/// <summary>
	/// Set when an action key arrives during an attack while no follow-up is awaited; ResetSystem
	/// clears it.
	/// </summary>
	protected bool comboBroken;
	
	protected GameKey preDirState;
	/// <summary>
	/// Latched by UpdateAttackAction while the smash button is down. DoAttack consumes it and
	/// clears it after any attack that is not started from a run.
	/// </summary>
	protected bool doSmash;
	
	private bool initialized;
	protected ActionCommandSystem()
	{
		if (initialized)
		{
			return;
		}
		waitInterval = 1;
		avoidKeyHeldTime = 0.15F;
		preDirState = GameKey.GK_None;
		initialized = true;
	}
	
	/// <summary>
	/// The base constructor binds the character and calls ResetSystem before this body runs, so
	/// inputStack is still null during that call and is only created here.
	/// </summary>
	public ActionCommandSystem(Character c) : base(c)
	{
		inputStack = new UnityScript.Lang.Array();
		bWaitNextKey = false;
		if (initialized)
		{
			return;
		}
		waitInterval = 1;
		avoidKeyHeldTime = 0.15F;
		preDirState = GameKey.GK_None;
		initialized = true;
	}
	
	public override void ResetSystem()
	{
		// Null when called from the base constructor, because inputStack is assigned later.
		if (inputStack != null)
		{
			inputStack.Clear();
		}
		bWaitNextKey = false;
		comboBroken = false;
	}
	
	/// <summary>
	/// Opening the window restarts its timer; closing it leaves startWaitTime unchanged.
	/// </summary>
	public override void EnableGetNextAttackCommand(bool enable)
	{
		if (enable)
		{
			bWaitNextKey = enable;
			startWaitTime = Time.time;
		}
		else
		{
			bWaitNextKey = false;
		}
	}
	
	public override void PrepareNextAttackSequence()
	{
		ResetSystem();
	}
	
	public override void UpdateSystem()
	{
		GameKey actionKeyState = InputManager.Instance().GetActionKeyState();
		GameKey dirKeyState = InputManager.Instance().GetDirectionKeyState();
		CharacterState preState;
		preState = default(CharacterState);
		bool actionStarted;
		actionStarted = default(bool);
		// The SSK button overrides whatever action key was read, so UpdateAttackAction takes its
		// power-state path.
		if (InputManager.Instance().IsSSKButtonPressed())
		{
			actionKeyState = GameKey.GK_SSK;
		}
		// Equivalent to frequency >= dodgeTapLimit, so equality counts as ready.
		controlledCharacter.SetReadyForDodging(!(Character.dodgeTapLimit > InputManager.Instance().GetDTapFrequency()));
		CharacterState state = controlledCharacter.GetState();
		if (state == CharacterState.CS_Run)
		{
			if (InputManager.Instance().IsKeyPressed(GameKey.GK_G) || InputManager.Instance().IsKeyHeld(GameKey.GK_G))
			{
				controlledCharacter.StopMove();
				controlledCharacter.DoDefenseStart();
			}
			else if (actionKeyState != GameKey.GK_None)
			{
				UpdateAttackAction(actionKeyState);
			}
			else if (dirKeyState != GameKey.GK_Right)
			{
				// In the editor, holding X also sustains the run, matching the X key that starts a
				// run from idle.
				if (Application.isEditor)
				{
					if (!Input.GetKey(KeyCode.X))
					{
						controlledCharacter.StopMove();
						UpdateMoveCommand(dirKeyState);
					}
				}
				else
				{
					controlledCharacter.StopMove();
					UpdateMoveCommand(dirKeyState);
				}
			}
		}
		else if (state == CharacterState.CS_MoveForward)
		{
			if (InputManager.Instance().IsKeyPressed(GameKey.GK_G) || InputManager.Instance().IsKeyHeld(GameKey.GK_G))
			{
				controlledCharacter.StopMove();
				controlledCharacter.DoDefenseStart();
			}
			else if (actionKeyState != GameKey.GK_None)
			{
				UpdateAttackAction(actionKeyState);
			}
			else if (dirKeyState != GameKey.GK_Right)
			{
				controlledCharacter.StopMove();
				UpdateMoveCommand(dirKeyState);
			}
		}
		else if (state == CharacterState.CS_MoveBackward)
		{
			if (InputManager.Instance().IsKeyPressed(GameKey.GK_G) || InputManager.Instance().IsKeyHeld(GameKey.GK_G))
			{
				controlledCharacter.StopMove();
				controlledCharacter.DoDefenseStart();
			}
			else if (actionKeyState != GameKey.GK_None)
			{
				UpdateAttackAction(actionKeyState);
			}
			else if (dirKeyState != GameKey.GK_Left)
			{
				controlledCharacter.StopMove();
				UpdateMoveCommand(dirKeyState);
			}
		}
		else if (state == CharacterState.CS_SideMove)
		{
			// A side move continues while the held key matches its direction: up when not moving
			// down, down when moving down. Otherwise it is stopped and re-routed.
			if (dirKeyState != GameKey.GK_Up && !controlledCharacter.IsMoveDown() || dirKeyState != GameKey.GK_Down && controlledCharacter.IsMoveDown())
			{
				controlledCharacter.StopMove();
				UpdateMoveCommand(dirKeyState);
			}
		}
		else if (state == CharacterState.CS_Idle || state == CharacterState.CS_StopDefense)
		{
			// Remembers whether this frame began in CS_StopDefense, for the timer cancel below.
			preState = controlledCharacter.GetState();
			actionStarted = false;
			if (InputManager.Instance().IsKeyPressed(GameKey.GK_G) || InputManager.Instance().IsKeyHeld(GameKey.GK_G))
			{
				actionStarted = true;
				controlledCharacter.DoDefenseStart();
			}
			else if (actionKeyState != GameKey.GK_None)
			{
				actionStarted = true;
				UpdateAttackAction(actionKeyState);
			}
			else
			{
				if (Input.GetKey(KeyCode.X))
				{
					actionStarted = true;
					controlledCharacter.DoRun();
				}
				// Not chained to the X check. With X and a direction both held, DoRun is called
				// first and then the direction's move.
				if (dirKeyState != GameKey.GK_None)
				{
					if (dirKeyState == GameKey.GK_Up)
					{
						actionStarted = true;
						controlledCharacter.DoMoveUp();
					}
					else if (dirKeyState == GameKey.GK_Down)
					{
						actionStarted = true;
						controlledCharacter.DoMoveDown();
					}
					else if (dirKeyState == controlledCharacter.GetFaceDir())
					{
						if (InputManager.Instance().IsDirKeyDoublePushed())
						{
							actionStarted = true;
							controlledCharacter.DoRun();
						}
						else
						{
							actionStarted = true;
							controlledCharacter.DoMoveForward();
						}
					}
					else
					{
						actionStarted = true;
						controlledCharacter.DoMoveBackward();
					}
				}
			}
			// Starting any action out of CS_StopDefense cancels the DoIdle invocation scheduled on
			// the character's GameObject.
			if (actionStarted && preState == CharacterState.CS_StopDefense)
			{
				TimerManager.Instance().CancleInvoke(controlledCharacter.gameObject, "DoIdle");
			}
		}
		else if (state == CharacterState.CS_Attack)
		{
			if (bWaitNextKey)
			{
				// Within the window the key is processed even if it is GK_None, which yields no
				// attack. Once the window expires, all input state is reset.
				if (Time.time - startWaitTime < waitInterval)
				{
					UpdateAttackAction(actionKeyState);
				}
				else
				{
					ResetSystem();
				}
			}
			else if (actionKeyState != GameKey.GK_None)
			{
				comboBroken = true;
			}
		}
		else if (state == CharacterState.CS_Defense)
		{
			if (InputManager.Instance().IsKeyReleased(GameKey.GK_G))
			{
				controlledCharacter.DoDefenseStop();
			}
		}
	}
	public virtual void UpdateAttackAction(GameKey attckkey)
	{
		// Nothing happens while attacks are disabled, whatever the key.
		if (!isAttackEnabled)
		{
			return;
		}
		bool isAtk = false;
		// AT_Count means "no attack"; DoAttack is skipped unless a branch below replaces it.
		AttackType type = AttackType.AT_Count;
		// A kick drag takes precedence over the key and always gives AT_SK.
		if (InputManager.Instance().IsKickDragged())
		{
			isAtk = true;
			type = AttackType.AT_SK;
		}
		else if (attckkey == GameKey.GK_SSK)
		{
			// Power level 2 gives AT_SSK. Level 1 starts a power-up instead of attacking. Any
			// other level does nothing.
			int curPowerLevel = controlledCharacter.GetPowerState();
			if (curPowerLevel == 2)
			{
				type = AttackType.AT_SSK;
			}
			else if (curPowerLevel == 1)
			{
				controlledCharacter.StartPowerUp();
			}
		}
		else
		{
			// The smash flag is latched even when the key is neither P nor K, and it then waits
			// for the next DoAttack.
			if (InputManager.Instance().IsSmashButtonPressed())
			{
				doSmash = true;
			}
			switch (attckkey)
			{
				case GameKey.GK_P:
					isAtk = true;
					type = AttackType.AT_P;
					break;
				case GameKey.GK_K:
					isAtk = true;
					type = AttackType.AT_K;
					break;
				default:
					break;
			}
		}
		if (type != AttackType.AT_Count)
		{
			DoAttack(type);
		}
	}
	public virtual void DoAttack(AttackType type)
	{
		// From a run, every type except AT_SSK becomes a smash attack, and the double-tap flag is
		// cleared.
		if (controlledCharacter.GetState() == CharacterState.CS_Run && type != AttackType.AT_SSK)
		{
			controlledCharacter.DoSmashAttack(type);
			InputManager.Instance().ClearDBFlag();
		}
		else
		{
			// Movement is stopped only when not already attacking, so a chained attack keeps its
			// state.
			if (controlledCharacter.GetState() != CharacterState.CS_Attack)
			{
				controlledCharacter.StopMove();
			}
			// A latched smash applies only when starting an attack, not when chaining one, and
			// never to AT_SSK.
			if (doSmash && controlledCharacter.GetState() != CharacterState.CS_Attack && type != AttackType.AT_SSK)
			{
				controlledCharacter.DoSmashAttack(type);
				InputManager.Instance().ClearDBFlag();
			}
			else
			{
				controlledCharacter.Attack(type);
			}
			doSmash = false;
		}
	}
	public virtual void UpdateMoveCommand(GameKey dirKey)
	{
		// Called unconditionally so each branch starts from a stopped character. GK_None therefore
		// only stops.
		controlledCharacter.StopMove();
		if (dirKey == GameKey.GK_None)
		{
			controlledCharacter.StopMove();
		}
		else if (dirKey == GameKey.GK_Up)
		{
			controlledCharacter.DoMoveUp();
		}
		else if (dirKey == GameKey.GK_Down)
		{
			controlledCharacter.DoMoveDown();
		}
		else if (dirKey == controlledCharacter.GetFaceDir())
		{
			if (InputManager.Instance().IsDirKeyDoublePushed())
			{
				controlledCharacter.DoRun();
			}
			else
			{
				controlledCharacter.DoMoveForward();
			}
		}
		else
		{
			controlledCharacter.DoMoveBackward();
		}
	}
	public override void Main()
	{
	}
}
