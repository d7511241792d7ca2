/*
 * Base for controllers that drive one Character. The constructor refuses a character that already
 * has a controller: it logs an error and leaves controlledCharacter unset. Otherwise it registers
 * itself, calls ResetSystem and starts disabled. GameUpdate forwards to UpdateSystem only while
 * the system is enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlSystem
{
	protected Character controlledCharacter;
	
	protected bool isSystemEnabled;
	protected bool isAttackEnabled;
	
	private bool initialized;
	protected ControlSystem()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
	}
	
	public ControlSystem(Character ch)
	{
		if (!initialized)
		{
			initialized = true;
		}
		if (ch.HasController())
		{
			Debug.LogError("Add controller to character that already set one!");
		}
		else
		{
			controlledCharacter = ch;
			controlledCharacter.SetController(this);
			ResetSystem();
			EnableSystem(false);
		}
	}
	public virtual void GameUpdate()
	{
		if (!isSystemEnabled)
		{
			return;
		}
		UpdateSystem();
	}
	/// <summary>
	/// Switching the system also switches attacks. EnableAttack can afterwards toggle attacks
	/// alone.
	/// </summary>
	public virtual void EnableSystem(bool enable)
	{
		isSystemEnabled = enable;
		EnableAttack(enable);
	}
	public virtual void EnableAttack(bool enable)
	{
		isAttackEnabled = enable;
	}
	public virtual bool IsSystemEnabled()
	{
		return isSystemEnabled;
	}
	public virtual bool IsAttackEnabled()
	{
		return isAttackEnabled;
	}
	public virtual Character GetControlledCh()
	{
		return controlledCharacter;
	}
	public virtual void ResetSystem()
	{
	}
	public virtual void UpdateSystem()
	{
	}
	public virtual void PrepareNextAttackSequence()
	{
	}
	public virtual void EnableGetNextAttackCommand(bool enable)
	{
	}
	public virtual void Main()
	{
	}
}
