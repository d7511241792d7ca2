using System;
using UnityEngine;
using Boo.Lang.Runtime;


[Serializable]
public class DPad : MonoBehaviour
{ 
	//position that represent current position of finger
	//	position = (Finger - stickOrigin)*(R1-R0)/R1 + stickOrigin
	protected Vector2 fingerTouchPos = Vector2.zero;
	
	//position that button original position under screen coordinate
	protected Vector2 stickOrigin = Vector2.zero;
	
	//hold the texture that need to be used to be a stick
	public GameObject stickObj;
	public GameObject frameObj;
	
	protected int useStickFingerID = -1;
	protected bool isStickHeld = false;
	
	//ontouch out side the maximux stick moving circle means  reset
	//the max distance that from center point of joystick to finger
	protected float touchZoneMaxR = 150.0f;
	protected float stickActionMinSqrR = 100.0f; //10*10	


	//dependency checked by inspector
	public InputManager inputMgr;


	//double joystick support
	//format is second
	protected static float doublePushValidTime = 0.5f;	//if the interval of same direction is small than certain time
		//we won't do the check --- player just want to kepp move in the same direction
	protected bool isStickDoublePushed = false;

	protected float lastReleaseTime = 0;
	protected GameKey preStick = GameKey.GK_None;
	
	public GameObject[] highlightMark;
	protected GameKey curJoyStickState = GameKey.GK_None;
	
	protected bool inFlash = false;
	
	/// <summary>
	/// Starts disabled and is driven by UpdateJoyStick. The origin is the stick texture centre in
	/// screen pixels, e.g. 800/2 - 300 + 128/2 = 164.
	/// </summary>
	public virtual void Awake()
	{
		enabled = false;
		
		//icon always locate at screen width / 2 + pixelInset.x
		stickOrigin.x = Screen.width / 2 + stickObj.guiTexture.pixelInset.x + stickObj.guiTexture.texture.width / 2;
		stickOrigin.y = stickObj.guiTexture.pixelInset.y + stickObj.guiTexture.texture.height / 2;
	}
	
	public virtual GameKey GetCurStickDir()
	{
		return curJoyStickState;
	}
	
	public virtual void UpdateJoyStick()
	{
		if (Input.touchCount == 0)
		{
			if (isStickHeld) {
				ReleaseStick();
			}
		}
		else if (!isStickHeld) {
			foreach (Touch touch in Input.touches) {
				// A hold starts only from a touch that begins within 150 px of the origin.
				if (Vector2.Distance(touch.position, stickOrigin) <= touchZoneMaxR) {
					if (touch.phase == TouchPhase.Began) {
						HeldStick(touch.fingerId);
					}
				}
			}
		} else {
			foreach (Touch touch in Input.touches) {
				// Other fingers are ignored while the stick is held.
				if (touch.fingerId == useStickFingerID) {	
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						ReleaseStick();
					} else {
						fingerTouchPos = touch.position;
						UpdateStickPos();
						SetKeyBuffer();
					}
				}
			}
		}
		
		// At most one mark is shown. GameKey values 0 to 3 index highlightMark, which therefore
		// needs four entries.
		HideAllHighlightMark();
		
		if ((int)curJoyStickState >= (int)GameKey.GK_Left && (int)curJoyStickState <= (int)GameKey.GK_Down)
		{	//if Up down right left
			Debug.Log(curJoyStickState);
			highlightMark[(int)curJoyStickState].active = true;
		}

		if(inFlash){				
			float alpha = Mathf.PingPong(Time.time, 0.5f);
			//color.a not a variable can be write directly......
			
			Color color = frameObj.guiTexture.color;
			color.a = alpha;
			frameObj.guiTexture.color = color;
			
			color = stickObj.guiTexture.color;
			color.a = alpha;
			stickObj.guiTexture.color = color;
		}
	}

	public virtual void HideAllHighlightMark()
	{
		for (int i = 0; i < 4; i++)
			highlightMark[i].active = false;
	}
	
	public virtual void UpdateStickPos()
	{
		//the stickObj is instance of a Texture icon, but not the texture which it hold:(
		
		float fingerToOriginDist = Vector2.Distance(fingerTouchPos,stickOrigin);
		
		// Beyond 150 px the knob is drawn on the circle edge in the finger's direction, e.g. a
		// finger 300 px to the right puts it 150 px to the right.
		if(fingerToOriginDist > touchZoneMaxR)	//avoid the joystick out of index
		{	
			Vector2 pos = (fingerTouchPos - stickOrigin) * touchZoneMaxR / fingerToOriginDist;
			//updateposition
			//move X and Y to origin position
			Rect inset = stickObj.guiTexture.pixelInset;
			// pixelInset x counts from the screen centre, hence the half-width terms.
			inset.x = pos.x + stickOrigin.x
					- stickObj.guiTexture.texture.width/2
					- Screen.width/2;
			stickObj.guiTexture.pixelInset = inset;
			
			inset = stickObj.guiTexture.pixelInset;
			inset.y = pos.y + stickOrigin.y
					- stickObj.guiTexture.texture.height/2;
			stickObj.guiTexture.pixelInset = inset;
		}
		else
		{
			//updateposition
			//move X and Y to origin position
			Rect inset = stickObj.guiTexture.pixelInset;
			inset.x = fingerTouchPos.x
					- stickObj.guiTexture.texture.width/2
					- Screen.width/2;
			stickObj.guiTexture.pixelInset = inset;
			
			inset = stickObj.guiTexture.pixelInset;
			inset.y = fingerTouchPos.y
					- stickObj.guiTexture.texture.height/2;
			stickObj.guiTexture.pixelInset = inset;
		}
	}
	
	public virtual void ResetStickPos()
	{
		Rect inset;
		inset = stickObj.guiTexture.pixelInset;
		inset.x = stickOrigin.x
				- stickObj.guiTexture.texture.width/2
				- Screen.width/2;
		stickObj.guiTexture.pixelInset = inset;

		inset = stickObj.guiTexture.pixelInset;
		inset.y = stickOrigin.y
				- stickObj.guiTexture.texture.height/2;
		stickObj.guiTexture.pixelInset = inset;	
	}
	
	public virtual void HeldStick(int fingerid)
	{
		useStickFingerID = fingerid;
		isStickHeld = true;
	}
	
	public virtual void ReleaseStick()
	{
		useStickFingerID = -1;
		isStickHeld = false;
		// The direction at release is kept so that a quick repeat push the same way counts as a
		// double push.
		preStick = curJoyStickState;
		
		//double forward
		isStickDoublePushed = false;
		lastReleaseTime = Time.time;
		
		curJoyStickState = GameKey.GK_None;
		
		ResetStickPos();
	}
	
	/// <summary>
	/// Maps the finger offset to one direction key. Pushing the same direction again within 0.5 s
	/// of the last release sets the double-push flag, which stays set until ClearDBFlag or the next
	/// release.
	/// </summary>
	public virtual void SetKeyBuffer()
	{	//all the direction we can read is trashhold up, dowm, left, right
		//then we will set the key buffer bit according to the trashhold
		Vector2 normalize = fingerTouchPos - stickOrigin;
		
		// Within 10 px of the origin the stick reads as centred.
		if( normalize.sqrMagnitude <= stickActionMinSqrR)
			normalize.x = normalize.y = 0;
		
		normalize /= Vector2.Distance(fingerTouchPos, stickOrigin);		
				
		// The four sectors are split on the diagonals, and exact diagonals go to Up or Down. Each
		// press releases only the opposite key.
		if(normalize.x > 0 && normalize.y < normalize.x && normalize.y > -normalize.x){
			inputMgr.PressKey(GameKey.GK_Right);
			//setting key state
			inputMgr.ReleaseKey(GameKey.GK_Left);
			curJoyStickState = GameKey.GK_Right;
					
		}else if(normalize.y < 0 && normalize.x <= -normalize.y && normalize.x >= normalize.y){
			inputMgr.PressKey(GameKey.GK_Down);
			//setting key state
			inputMgr.ReleaseKey(GameKey.GK_Up);
			curJoyStickState = GameKey.GK_Down;
					
		}else if(normalize.x < 0 && normalize.y < -normalize.x && normalize.y > normalize.x){
			inputMgr.PressKey(GameKey.GK_Left);
						//setting key state
			inputMgr.ReleaseKey(GameKey.GK_Right);
			curJoyStickState = GameKey.GK_Left;
					
		}else if(normalize.y > 0 && normalize.x <= normalize.y && normalize.x >= -normalize.y){
			inputMgr.PressKey(GameKey.GK_Up);
			//setting key state
			inputMgr.ReleaseKey(GameKey.GK_Down);
			curJoyStickState = GameKey.GK_Up;
		}else{
			curJoyStickState = GameKey.GK_None;
		}
		
		// A perpendicular key stays pressed until its axis reads exactly zero. In the dead zone no
		// branch matches, so the stick reads as centred and all four keys are released.
		if(normalize.x == 0){
			inputMgr.ReleaseKey(GameKey.GK_Left);
			inputMgr.ReleaseKey(GameKey.GK_Right);
		}if(normalize.y == 0){
			inputMgr.ReleaseKey(GameKey.GK_Up);
			inputMgr.ReleaseKey(GameKey.GK_Down);
		}
		
		//double forward
		if( curJoyStickState != GameKey.GK_None &&
			preStick == curJoyStickState &&
			Time.time - lastReleaseTime < doublePushValidTime )
			isStickDoublePushed = true;
	}
	
	public virtual bool IsStickDoublePushed()
	{
		return isStickDoublePushed;
	}
	
	public virtual void ClearDBFlag()
	{
		isStickDoublePushed = false;
	}
	
	public virtual void StartFlash()
	{
		inFlash = true;
		Debug.Log("StartFlash");
		}
	
	public virtual void StopFlash()
	{
		inFlash = false;
		
        Color color = frameObj.guiTexture.color;
		// Flashing ends at full opacity, whereas action buttons return to 0.5.
		color.a = 1;
		frameObj.guiTexture.color = color;
 
	    color = stickObj.guiTexture.color;
		color.a = 1;
	    stickObj.guiTexture.color = color;
	}
	
	public virtual void Main(){}
}  
