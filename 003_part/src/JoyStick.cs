/*
 * Tracks one finger on an on-screen stick and turns its offset from the stick centre into one
 * direction, pressing and releasing direction keys on inputMgr. UpdateJoyStick is driven by the
 * input manager each frame. With no finger held, it waits for a touch that begins within
 * touchZoneMaxR of the centre. It then follows that finger's ID, moving the knob and calling
 * SetKeyBuffer until the touch ends or every finger lifts. UpdateOrigin must be called again
 * whenever the widget moves, because the hit test and direction both use the cached centre.
 */
using UnityEngine;
using UnityScript.Lang;

public class JoyStick : MonoBehaviour
{

	protected Vector2 fingerTouchPos = Vector2.zero;
	
	/// <summary>
	/// Screen-pixel centre of the frame texture, computed by UpdateOrigin.
	/// </summary>
	protected Vector2 stickOrigin = Vector2.zero;
	
	public GameObject stickObj;
	
	public GameObject frameObj;
	
	/// <summary>
	/// Finger ID being followed, or -1 when none.
	/// </summary>
	protected int useStickFingerID = -1;
	
	protected bool isStickHeld;
	
	/// <summary>
	/// In pixels: touches that begin farther out are ignored, and the drawn knob is clamped to this
	/// circle.
	/// </summary>
	protected float touchZoneMaxR = 150;
	
	protected float stickActionMinSqrR = 100;
	
	public InputManager inputMgr;
	
	protected static float doublePushValidTime = 0.5f;
	
	protected bool isStickDoublePushed;
	
	protected float lastReleaseTime;
	
	/// <summary>
	/// Direction held at the last release, compared in SetKeyBuffer for double pushes.
	/// </summary>
	protected GameKey preStick = GameKey.GK_None;
	
	public GameObject[] highlightMark;
	
	public GUITexture frameTex;
	
	/// <summary>
	/// Knob inset saved in Awake; offsets are added to it, and ResetStickPos restores it.
	/// </summary>
	protected Rect stickOldPixelInset;
	
	protected GameKey curJoyStickState = GameKey.GK_None;
	
	protected bool inFlash;
	
	public virtual void Awake ()
	{
		// Disabled so the component is driven only by explicit calls such as UpdateJoyStick.
		enabled = false;
		
		if (stickObj) stickOldPixelInset = stickObj.guiTexture.pixelInset;
		
		UpdateOrigin();
	}
	
	public virtual void UpdateOrigin()
	{
		// The position is a viewport fraction scaled to pixels, plus the frame inset to reach its
		// centre. Example: width 800, x 0.075, inset x -64 and width 128 give 60 - 64 + 64 = 60.
		stickOrigin.x = Screen.width * transform.position.x + frameTex.pixelInset.x + frameTex.pixelInset.width / 2 ;	
		stickOrigin.y = Screen.height * transform.position.y + frameTex.pixelInset.y + frameTex.pixelInset.height / 2;
	}
	
	public virtual GameKey GetCurStickDir ()
	{
		return curJoyStickState;
	}
	
	public virtual void UpdateJoyStick ()
	{
		if (Input.touchCount <= 0 && isStickHeld)
		{
			ReleaseStick();
		}
		else if (!isStickHeld)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				// If several touches begin inside in one frame, the last one in the list is kept.
				if (Vector2.Distance(Input.touches[i].position, stickOrigin) > touchZoneMaxR)	continue;
				
				if (Input.touches[i].phase == TouchPhase.Began)
				{
					HeldStick(Input.touches[i].fingerId);
				}
			}
		}
		else
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				if (Input.touches[i].fingerId == useStickFingerID)
				{
					if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
					{
						ReleaseStick();
					}
					else
					{
						fingerTouchPos = Input.touches[i].position;
						
						// Keys are pressed again every held frame, because the input manager
						// clears its buffer each frame.
						if (stickObj)		UpdateStickPos();
						
						SetKeyBuffer();
					}
				}
			}
		}
		
		HideAllHighlightMark();
		
		if ((int)curJoyStickState>=(int)GameKey.GK_Left && (int)curJoyStickState<=(int)GameKey.GK_Down)
		{
			Debug.Log(curJoyStickState);
			// Indexes highlightMark by the GameKey value, relying on the four directions being 0
			// to 3.
			highlightMark[(int) curJoyStickState].active = true;
		}
		
		if (inFlash)
		{
			Color frameColor = frameObj.guiTexture.color;
			// PingPong moves the alpha from 0 to 0.5 and back once per second.
			frameColor.a = Mathf.PingPong(Time.time, 0.5f);
			frameObj.guiTexture.color = frameColor;
			
			if (stickObj)
			{
				Color stickColor = stickObj.guiTexture.color;
				stickColor.a = Mathf.PingPong(Time.time, 0.5f);
				stickObj.guiTexture.color = stickColor;
			}
		}
	}

	public virtual void HideAllHighlightMark ()
	{
		for (int i = 0; i < 4; i++)
			highlightMark[i].active = false;
	}
	
	public virtual void UpdateStickPos ()
	{
		float distance = Vector2.Distance(fingerTouchPos, stickOrigin);
		
		Vector2 offset = new Vector2();
		
		if (distance > touchZoneMaxR)
		{
			// Example: a finger 300 pixels right of centre with radius 150 gives an offset of 300
			// × 150 / 300 = 150.
			offset = (fingerTouchPos - stickOrigin) * touchZoneMaxR / distance;
			
			Rect inset = stickObj.guiTexture.pixelInset;
			inset.x = stickOldPixelInset.x + offset.x;
			stickObj.guiTexture.pixelInset = inset;
			inset = stickObj.guiTexture.pixelInset;
			inset.y = stickOldPixelInset.y + offset.y;
			stickObj.guiTexture.pixelInset = inset;
		}
		else
		{
			offset = fingerTouchPos - stickOrigin;
			
			Rect inset = stickObj.guiTexture.pixelInset;
			inset.x = stickOldPixelInset.x + offset.x;
			stickObj.guiTexture.pixelInset = inset;
			inset = stickObj.guiTexture.pixelInset;
			inset.y = stickOldPixelInset.y + offset.y;
			stickObj.guiTexture.pixelInset = inset;
		}
	}
	
	public virtual void ResetStickPos ()
	{
		if (stickObj)
		{
			Rect inset = stickObj.guiTexture.pixelInset;
			inset.x = stickOldPixelInset.x;
			stickObj.guiTexture.pixelInset = inset;
			inset = stickObj.guiTexture.pixelInset;
			inset.y = stickOldPixelInset.y;
			stickObj.guiTexture.pixelInset = inset;
		}
	}
	
	public virtual void HeldStick (int fingerid)
	{
		useStickFingerID = fingerid;
		
		isStickHeld = true;
	}
	
	public virtual void ReleaseStick ()
	{
		useStickFingerID = -1;
		
		isStickHeld = false;
		
		preStick = curJoyStickState;
		
		isStickDoublePushed = false;
		
		lastReleaseTime = Time.time;
		
		curJoyStickState = GameKey.GK_None;
		
		ResetStickPos();
	}
	
	public virtual void SetKeyBuffer ()
	{
		// Inside the dead zone of 10 pixels, whose square is 100, the offset is zeroed. Dividing
		// zero by a distance of zero gives NaN. Either way no sector below matches, and the stick
		// reads as centred.
		Vector2 offset = fingerTouchPos - stickOrigin;
		
		if (offset.sqrMagnitude <= stickActionMinSqrR)
		{
			offset.x = 0;
			offset.y = 0;
		}
		
		offset /= Vector2.Distance(fingerTouchPos, stickOrigin);
		
		// The tests split the unit offset into 90-degree sectors around the axes; (0.8, 0.6) reads
		// as Right. On exact diagonals the Down and Up bounds are inclusive, so (0.707, -0.707)
		// reads as Down.
		if (offset.x > 0 && offset.y < offset.x && offset.y > -offset.x)
		{
			inputMgr.PressKey(GameKey.GK_Right);
		
			inputMgr.ReleaseKey(GameKey.GK_Left);
			
			curJoyStickState = GameKey.GK_Right;
		}
		else if (offset.y < 0 && offset.x <= -offset.y && offset.x >= offset.y)
		{
			inputMgr.PressKey(GameKey.GK_Down);
		
			inputMgr.ReleaseKey(GameKey.GK_Up);
			
			curJoyStickState = GameKey.GK_Down;
		}
		else if (offset.x < 0 && offset.y < -offset.x && offset.y > offset.x)
		{
			inputMgr.PressKey(GameKey.GK_Left);
		
			inputMgr.ReleaseKey(GameKey.GK_Right);
			
			curJoyStickState = GameKey.GK_Left;
		}
		else if (offset.y > 0 && offset.x <= offset.y && offset.x >= -offset.y)
		{
			inputMgr.PressKey(GameKey.GK_Up);
			
			inputMgr.ReleaseKey(GameKey.GK_Down);
			
			curJoyStickState = GameKey.GK_Up;
		}
		else
		{
			curJoyStickState = GameKey.GK_None;
		}
		
		// A component of exactly zero, as in the dead zone or a push straight along the other
		// axis, releases both keys of that axis.
		if (offset.x == 0)
		{
			inputMgr.ReleaseKey(GameKey.GK_Left);
			inputMgr.ReleaseKey(GameKey.GK_Right);
		}
		
		if (offset.y == 0)
		{
			inputMgr.ReleaseKey(GameKey.GK_Up);
			inputMgr.ReleaseKey(GameKey.GK_Down);
		}
		
		if (curJoyStickState != GameKey.GK_None && preStick == curJoyStickState)
		{
			// Example: Right released at 4.0 and pushed again at 4.3 gives 0.3 < 0.5, so the flag
			// stays set until the next release or ClearDBFlag.
			if (Time.time - lastReleaseTime < doublePushValidTime)
			{
				isStickDoublePushed = true;
			}
		}
	}
	
	public virtual bool IsStickDoublePushed ()
	{
		return isStickDoublePushed;
	}
	
	public virtual void ClearDBFlag ()
	{
		isStickDoublePushed = false;
	}
	
	public virtual void StartFlash ()
	{
		inFlash = true;
		
		Debug.Log("StartFlash");
	}
	
	public virtual void StopFlash ()
	{
		// Restores the full opacity that the flash pulse overwrote.
		inFlash = false;
		
		Color frameColor = frameObj.guiTexture.color;
		frameColor.a = 1;
		frameObj.guiTexture.color = frameColor;
		
		if (stickObj)
		{
			Color stickColor = stickObj.guiTexture.color;
			stickColor.a = 1;
			stickObj.guiTexture.color = stickColor;
		}
	}
	
}
