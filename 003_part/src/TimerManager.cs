/*
 * Keeps one TimerManager object that creates, ticks and removes timers. Instance finds or creates
 * the object and its component, and CreateTimer adds each RealTimer to that same object and to
 * timerarr. Awake disables the component, so timers advance only when GameUpdate is called.
 * GameUpdate first removes timers flagged destroyed, then calls UpdateTimer on the rest. The
 * destroy and cancel methods only set the flag. InvokeFunction and RepeatFunction also start the
 * timer and store it in simpleTimerTable under an increasing id.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class TimerManager : MonoBehaviour
{
	private static TimerManager instance;
	private UnityScript.Lang.Array timerarr = new UnityScript.Lang.Array();
	protected Hashtable simpleTimerTable = new Hashtable();

	protected int timerid;

	public virtual void Awake()
	{
		this.enabled = false;
		return;
	}

	public static TimerManager Instance()
	{
		// Unity's object test is also false for a destroyed component, so a destroyed instance is
		// found or created again.
		if (!instance)
		{
			var timerObj = GameObject.Find("TimerManager");
			if (!timerObj)
			{
				timerObj = new GameObject("TimerManager");
			}
			instance = (TimerManager)timerObj.GetComponent(typeof(TimerManager));
			if (!instance)
			{
				instance = (TimerManager)timerObj.AddComponent(typeof(TimerManager));
			}
		}
		return instance;
	}
	
	public virtual RealTimer CreateTimer(System.Type timertype, float _interval, float _scale, GameObject _receiver, string _msg, bool autodestroy)
	{
		RealTimer temptimer = (RealTimer)this.gameObject.AddComponent(typeof(RealTimer));
		temptimer.deltatime = 0;
		temptimer.interval = _interval;
		temptimer.timerscale = _scale;
		temptimer.timerreceiver = _receiver;
		temptimer.timermessage = _msg;
		temptimer.AutoDestroy(autodestroy);
		this.timerarr.Add(temptimer);
		return temptimer;
	}
	
	// Invoke a function in certain time
	public virtual int InvokeFunction(GameObject obj, string fun, float interval)
	{
		var realTimer = this.CreateTimer(typeof(RealTimer), interval, 1, obj, fun, true);
		// Post-increment stores the timer under the current id, and the method returns that id:
		// the first call uses 0 and leaves timerid at 1.
		this.simpleTimerTable.Add(this.timerid++, realTimer);
		realTimer.AutoDestroy(true);
		realTimer.StartTimer();
		return this.timerid - 1;
	}
	
	// Repeat a function in an interval
	public virtual int RepeatFunction(GameObject obj, string fun, float interval)
	{
		var realTimer = this.CreateTimer(typeof(RealTimer), interval, 1, obj, fun, true);
		this.simpleTimerTable.Add(this.timerid++, realTimer);
		// Differs from InvokeFunction only in marking the timer as not one-shot.
		realTimer.AutoDestroy(false);
		realTimer.StartTimer();
		return this.timerid - 1;
	}
	
	// Cancel invoke a function
	public virtual void CancleInvoke(GameObject receiver, string message)
	{
		var timerList = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.timerarr);
		while(timerList.MoveNext())
		{
			var timer = (Timer)timerList.Current;
			// Every timer matching both receiver and message is flagged, not just the first.
			if (timer.timerreceiver == receiver && timer.timermessage == message)
			{
				this.DestroyTimer(timer);
				UnityScript.Lang.UnityRuntimeServices.Update(timerList, timer);
				this.simpleTimerTable.Remove(this.timerid);
			}
		}
		return;
	}
	
	public virtual void DestroyTimer(Timer timer)
	{
		for (var i = 0; i < this.timerarr.length; i++)
		{
			// Flags the timer only if this manager holds it.
			if (timer == this.timerarr[i])
			{
				timer.DestroyTimer();
				break;
			}
		}
		return;
	}
	
	public virtual void DestroyTimer(GameObject receiver, string msg)
	{
		for (var i = 0; i < this.timerarr.length; i++)
		{
			var thistimer = (RealTimer)this.timerarr[i];
			if (thistimer.timerreceiver == receiver && thistimer.timermessage == msg)
			{
				thistimer.DestroyTimer();
			}
		}
		return;
	}
	
	public virtual void GameUpdate()
	{
		// Removal runs first, so a timer flagged during the previous frame gets no further update.
		this.RemoveDestroyedTimers();
		
		var timerList = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.timerarr);
		while (timerList.MoveNext())
		{
			var timer = (Timer)timerList.Current;
			if (timer != null)
			{
				timer.UpdateTimer();
				UnityScript.Lang.UnityRuntimeServices.Update(timerList, timer);
			}
		}
		return;
	}
	
	public virtual void RemoveDestroyedTimers()
	{
		// Walking backwards keeps RemoveAt from shifting entries not yet checked. With [A, B, C]
		// and A and B flagged, i = 2 keeps C, i = 1 removes B and i = 0 removes A.
		for (var i = this.timerarr.length - 1; i >= 0; i--)
		{
			Timer timerObj = (Timer)this.timerarr[i];
			if (timerObj.isdestroyed)
			{
				// Destroys only the timer component, not the shared manager object.
				Destroy(timerObj);
				this.timerarr.RemoveAt(i);
			}
		}
		return;
	}
	
	// Pause all timers
	public virtual void PauseAllTimer()
	{
		var timerList = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.timerarr);
		while (timerList.MoveNext())
		{
			var timer = (Timer)timerList.Current;
			timer.PauseByApplication();
			UnityScript.Lang.UnityRuntimeServices.Update(timerList, timer);
		}
		return;
	}
	
	// Resume All Timers
	public virtual void ResumeAllTimer()
	{
		var timerList = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.timerarr);
		while (timerList.MoveNext())
		{
			var timer = (Timer)timerList.Current;
			timer.ResumeByApplication();
			UnityScript.Lang.UnityRuntimeServices.Update(timerList, timer);
		}
		return;
	}
	
	// Remove all timers
	public virtual void RemoveAllTimer()
	{
		var timerList = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(this.timerarr);
		while (timerList.MoveNext())
		{
			var timer = (Timer)timerList.Current;
			// Only flags each timer; the list empties on the next GameUpdate.
			timer.DestroyTimer();
			UnityScript.Lang.UnityRuntimeServices.Update(timerList, timer);
		}
		return;
	}
	
	// On Application Pause.
	public virtual void OnApplicationPause(bool pause)
	{
		// Unity calls this with true when the application is suspended and with false when it
		// returns.
		if (pause)
		{
			this.PauseAllTimer();
		}
		else
		{
			this.ResumeAllTimer();
		}
		return;
	}
	
	public virtual void Main()
	{
		return;
	}
}
