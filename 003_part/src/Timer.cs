/*
 * A timer component driven from outside rather than by Unity: Awake disables it, and UpdateTimer,
 * called by TimerManager, runs TimerLogic only while the timer is started, unpaused and not
 * flagged destroyed. StartTimer and StopTimer set both isrun and ispause, while pause and resume
 * touch only ispause. Application pauses go through isautopause, so only timers the application
 * paused are resumed. Here TimerLogic does nothing and GetDeltaTime returns 0.
 */
using UnityEngine;

[System.Serializable]
public class Timer : MonoBehaviour
{
	public bool useautoupdate; public bool isrun; public bool ispause = true; public bool isdestroyed; public bool isautopause; public float interval; public float timerscale = 1f; public string timermessage = string.Empty; public GameObject timerreceiver; public bool isOneShot;

	public virtual void Awake()
	{
		this.enabled = false;
		return;
	}
	
	public virtual void AutoDestroy(bool onetime)
	{
		this.isOneShot = onetime;
		return;
	}
	
	public virtual void StartTimer()
	{
		this.isrun = true;
		this.ispause = false;
		return;
	}
	
	public virtual void StopTimer()
	{
		this.isrun = false;
		this.ispause = true;
		return;
	}
	
	public virtual void PauseTimer()
	{
		this.ispause = true;
		return;
	}
	
	public virtual void ResumeTimer()
	{
		this.ispause = false;
		return;
	}
	
	public virtual void PauseByApplication()
	{
		// A timer the game already paused is left unmarked, so ResumeByApplication will not
		// restart it.
		if (this.ispause)
		{
		}
		else
		{
			this.isautopause = true;
			this.PauseTimer();
		}
		return;
	}
	
	public virtual void ResumeByApplication()
	{
		if (!this.isautopause)
		{
		}
		else
		{
			this.ResumeTimer();
			this.isautopause = false;
		}
		return;
	}
	
	public virtual void DestroyTimer()
	{
		// Only flags the timer; TimerManager removes and destroys the component on its next
		// update.
		this.isdestroyed = true;
		return;
	}
	
	public virtual void UpdateTimer()
	{
		if (this.isdestroyed)
		{
		}
		else
		{
			if (this.isrun && !this.ispause)
			{
				this.TimerLogic();
			}
		}
		return;
	}
	
	public virtual void SetInterval(float newinterval)
	{
		this.interval = newinterval;
		return;
	}
	
	public virtual float GetDeltaTime()
	{
		return 0;
	}
	
	public virtual float GetIntervalTime()
	{
		return this.interval;
	}
	
	public virtual void TimerLogic()
	{
		return;
	}
	
	public virtual void Main()
	{
		return;
	}
}
