/*
 * Turns Android secondary-touch input into a four-way stick direction. UpdateJoyStick, called per
 * frame, claims or follows a finger within touchZoneMaxR of stickOrigin and stores its offset from
 * the origin. UpdateCurDirKey then maps that offset to a sector, and GetCurStickDir reports the
 * result. Pushing Right soon after releasing Right sets a double-push flag, which stays set until
 * ClearDBFlag.
 */
using System;
using UnityEngine;

[Serializable]
public class PhysicalJoyStick {
	public Vector2 fingerTouchPos = new Vector2(0, 0);
	protected Vector2 stickOrigin = new Vector2(0, 0);
	public int useStickFingerID = -1;
	protected bool isStickHeld;
	protected float touchZoneMaxR = 180f;
	protected float stickActionMinSqrR = 100f;
	protected bool isStickDoublePushed;
	protected static float doublePushValidTime = 0.5f;
	protected float lastReleaseTime;
	protected GameKey preStick = GameKey.GK_None;
	protected bool[] keyBuffer = new bool[4];
	protected bool[] oldkeyBuffer = new bool[4];
	protected GameKey curJoyStickState = GameKey.GK_None;
	public bool jsUpdated;
	public PhysicalJoyStick(Vector2 stickp) {
		stickOrigin = stickp;
		Input.multiTouchEnabled = true;
	}
	public virtual GameKey GetCurStickDir() {
		return curJoyStickState;
	}
	public virtual void UpdateJoyStick() {
		if (AndroidInput.secondaryTouchEnabled) {
			jsUpdated = false;

			// temporal option
			for (int i = 0; i < 4; ++i) {
				oldkeyBuffer[i] = keyBuffer[i];
				keyBuffer[i] = false;
			}
			// update movingFlag using fingerTouchPos and curJoyStickState.
			if (AndroidInput.touchCountSecondary == 0) {
				fingerTouchPos = Vector2.zero;
			} else if (curJoyStickState == GameKey.GK_None) {
				for (int i = 0; i < AndroidInput.touchCountSecondary; ++i) {
					// New touch. use if it's in playable zone
					if (Vector2.Distance(AndroidInput.GetSecondaryTouch(i).position, stickOrigin) <= touchZoneMaxR) {
						fingerTouchPos = AndroidInput.GetSecondaryTouch(i).position - stickOrigin;
						useStickFingerID = AndroidInput.GetSecondaryTouch(i).fingerId;
						break;
					}
				}
			} else {
				// Already have a key input, use the touch that have same fingerid.
				for (int i = 0; i < AndroidInput.touchCountSecondary; ++i) {
					// Once a direction is active, only the claimed finger moves the stick; sliding
					// outside the zone zeroes the offset without releasing the finger.
					if (AndroidInput.GetSecondaryTouch(i).fingerId == useStickFingerID) {
						if ((AndroidInput.GetSecondaryTouch(i).phase == TouchPhase.Ended) || (AndroidInput .GetSecondaryTouch(i).phase == TouchPhase.Canceled)) {
							fingerTouchPos = Vector2.zero;
							useStickFingerID = -1;
							// The direction at release, for a quick repeat push to count as a double push.
							preStick = curJoyStickState;
							lastReleaseTime = Time.time;
						} else {
							if (Vector2.Distance(AndroidInput.GetSecondaryTouch(i).position, stickOrigin) <= touchZoneMaxR) {
								fingerTouchPos = AndroidInput.GetSecondaryTouch(i).position - stickOrigin;
							} else {
								fingerTouchPos = Vector2.zero;
							}
						}
						break;
					}
				}
			}
			UpdateCurDirKey();	
		}
	}
	public virtual void UpdateCurDirKey() {
		Vector2 v = fingerTouchPos;
		curJoyStickState = GameKey.GK_None;
		
		// This is a squared radius, so offsets of length 10 or less give GK_None: (5,8) has 89 and
		// is ignored.
		if (v.sqrMagnitude > stickActionMinSqrR) {
			// check right sector;
			if (v.x > 0 && v.y < v.x && v.y > -v.x) {
				// keyBuffer has four slots indexed by the direction keys' enum values, so those
				// values must lie in 0..3.
				keyBuffer[(int)GameKey.GK_Right] = true;
				curJoyStickState = GameKey.GK_Right;
			}
			// check down sector
			else if (v.y < 0 && v.x <= -v.y && v.x >= v.y) {
				keyBuffer[(int)GameKey.GK_Down] = true;
				curJoyStickState = GameKey.GK_Down;
			}
			// check left sector
			else if (v.x < 0 && v.y < -v.x && v.y > v.x) {
				keyBuffer[(int)GameKey.GK_Left] = true;
				curJoyStickState = GameKey.GK_Left;
			}
			// check up sector
			else if (v.y > 0 && v.x <= v.y && v.x >= -v.y) {
				keyBuffer[(int)GameKey.GK_Up] = true;
				curJoyStickState = GameKey.GK_Up;
			}

			if (curJoyStickState != GameKey.GK_None) {
				if (preStick == curJoyStickState) {
					if (curJoyStickState == GameKey.GK_Right) {
						//assuming it only detects double Right input.
						if (Time.time - lastReleaseTime < doublePushValidTime) {
							isStickDoublePushed = true;
						}
					}
				}
			}
		} else {
			fingerTouchPos = Vector2.zero;
		}
	}
	public virtual bool IsStickDoublePushed() {
		return isStickDoublePushed;
	}
	public virtual void ClearDBFlag() {
		isStickDoublePushed = false;
	}
}
