/*
 * Timer that counts frame time. Each TimerLogic call adds Time.deltaTime, and once the total
 * reaches the interval it sends the message to the receiver. One-shot timers are then destroyed
 * through TimerManager.
 */
using System;
using UnityEngine;

[Serializable]
public class RealTimer : Timer {
	public float starttime = 0;
	public float deltatime = 0;
	protected static float minDelta = 0.0f;
	public override void StartTimer() {
		base.StartTimer();
		starttime = Time.time;
		deltatime = 0;
	}
	public override void StopTimer() {
		base.StopTimer();
		starttime = 0;
		deltatime = 0;
	}
	public override void PauseTimer() {
		if (!isrun || ispause) {
			return ;
		}
		base.PauseTimer();
		deltatime += Time.deltaTime;
	}
	public override void ResumeTimer() {
		base.ResumeTimer();
		starttime = Time.time;
	}
	
	public override void TimerLogic() {
		deltatime += Time.deltaTime;
		starttime = Time.time;
		if (deltatime >= (interval - minDelta)) {
			timerreceiver.SendMessage(timermessage, SendMessageOptions.DontRequireReceiver);
			// Subtracting instead of zeroing carries the overshoot: with interval 1 and 0.4 s
			// frames, it fires at 1.2 and keeps 0.2.
			deltatime -= interval;
			if (isOneShot) TimerManager.Instance().DestroyTimer(this);
		}
	}
	public override float GetDeltaTime() {
		return deltatime;
	}
	public override float GetIntervalTime() {
		return interval;
	} 
	public override void DestroyTimer() {
		base.DestroyTimer();
	}
}
