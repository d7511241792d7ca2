/*
 * Drives a round on-screen touch button drawn with a GUITexture; Awake disables the component, so
 * another object must call UpdateActionButton each frame. A touch that begins within the static
 * radius of the button centre presses it and binds it to that finger ID until that finger ends or
 * is cancelled. While pressed, and on the frame it is released, the pressed state is written to
 * InputManager under keyID. Each update also tracks held time, checks for a drag after release,
 * measures taps per second and pulses alpha while flashing.
 */
using System;
using UnityEngine;

[Serializable]
public class ActionButton : MonoBehaviour
{ 
	public  GameKey keyID;
	
	protected bool isPressed = false;
	//texture that used to draw the button
	public Texture normalTex;
	public Texture activeTex;
	
	public InputManager inputMgr;
	
	//button origin position
	protected Vector2 buttonOrigin = Vector2.zero;
	//button held time
	protected float heldTime = 0;
	
	//which finger is used to release the button
	protected int useFingerID = -1;
	
	//double click support
	protected float lastTimeUpdateTapTime = 0.0f;
	protected int tapCount = 0;
	protected float tapFrequency = 0.0f;
	
	//button effective zone
	public bool touchZoneIsCircle = true;
	/// <summary>
	/// Static, so one pixel radius is shared by every button.
	/// </summary>
	protected static float touchValidZoneR = 40;
		
	//drag support
	protected float validDragTime = 2.0f;	//want to cancle guard-guard dash dash problem
	/// <summary>
	/// Pixel distance from buttonOrigin that a released finger must reach to count as a drag.
	/// </summary>
	protected float validDragDis = 65;		//a dor disque
	
	protected bool buttonBeDragged = false;
	protected bool needCheckDrag = false;
	
	//flash support
	protected float buttonPressStartTime;
	protected bool inFlash = false;
	
	public virtual void Awake()
	{
		enabled = false;
		
		// Converts the viewport-fraction transform position plus the inset into the button centre
		// in screen pixels, e.g. width 800, x 0.9, inset x -32, inset width 64 gives 720 - 32 + 32
		// = 720.
		buttonOrigin.x = Screen.width * transform.position.x + guiTexture.pixelInset.x + guiTexture.pixelInset.width / 2;
		buttonOrigin.y = Screen.height * transform.position.y + guiTexture.pixelInset.y + guiTexture.pixelInset.height / 2;

		ResetButtonState();
	}
	
	public virtual void UpdateOrigin()
	{
		buttonOrigin.x = Screen.width * transform.position.x + guiTexture.pixelInset.x + guiTexture.pixelInset.width / 2;
		buttonOrigin.y = Screen.height * transform.position.y + guiTexture.pixelInset.y + guiTexture.pixelInset.height / 2;
	}
	
	public virtual void ResetButtonState()
	{
		if( normalTex )
			guiTexture.texture = normalTex;
		
		useFingerID = -1;
		isPressed = false;
		
		tapFrequency = 0;
		tapCount = 0;
		lastTimeUpdateTapTime = 0;

		buttonBeDragged = false;
		needCheckDrag = false;
		
		buttonPressStartTime = 0;
		
		Color color = guiTexture.color;
		color.a = 0.5f;
		guiTexture.color = color;
	}

	public virtual void UpdateActionButton()
	{
		//reset dragged flag
		buttonBeDragged = false;
		
		if( isPressed )
			heldTime += Time.deltaTime;
		else
			heldTime = 0;
		

		// In the editor, mouse button 0 stands in for a touch, and a press only registers when
		// touchZoneIsCircle is set.
		if (Application.isEditor) {
			// Input.anyKey is false once no key or mouse button is held, so the button is
			// released.
			if (!Input.anyKey) {
				ReleaseButton();
			} else if (!isPressed) {
				if (touchZoneIsCircle) {
					if (Input.GetMouseButtonDown(0)) {
						if (Vector2.Distance(Input.mousePosition, buttonOrigin) <= touchValidZoneR) {
							PressButton(0);
							UpdateKeyBuffer();
						}
					}
				}

			} else {
				if (Input.GetMouseButtonUp(0))
					ReleaseButton();
				// The buffer is also written on the release frame, so InputManager sees false
				// after ReleaseButton.
				UpdateKeyBuffer();
				
			}
		} else if (Input.touchCount == 0) {
			if (isPressed) {
				ReleaseButton();
			}
		} else if (!isPressed) {
			// Every touch that begins inside the radius this frame calls PressButton, so each adds
			// to tapCount.
			foreach (Touch touch in Input.touches) {
				if (Vector2.Distance(touch.position, buttonOrigin) <= touchValidZoneR){
					if (touch.phase == TouchPhase.Began)
					{	
						PressButton(touch.fingerId);
						UpdateKeyBuffer();
					}
				}
			}
		} else {
			foreach (Touch touch in Input.touches) {
				if (touch.fingerId == useFingerID){	
					if (touch.phase == TouchPhase.Ended
						|| touch.phase == TouchPhase.Canceled) {
						ReleaseButton();
					}
				}
			}
			// Runs after any release above, so the final write carries the released state.
			UpdateKeyBuffer();
		}

	
		// Runs after the press and release handling so it sees a release made this frame.
		DragCheck();
		
		UpdateTapFrequency();

		if( inFlash )
		{
			// PingPong sweeps alpha from 0 to 0.5 and back over one second.
			float alpha = Mathf.PingPong( Time.time, 0.5f );
			//color.a not a variable can be write directly......
			Color color = guiTexture.color;
			color.a = alpha;
			guiTexture.color = color;
		}
	}

	public virtual void PressButton(int fingerID)
	{
		isPressed = true;
		useFingerID = fingerID;
		
		if( activeTex )
		{
			guiTexture.texture = activeTex;
			Color color = guiTexture.color;
			color.a = 0.1f;
			guiTexture.color = color;
		}
		
		//set the drag flag
		needCheckDrag = true;
		buttonBeDragged = false;

		tapCount ++;	//count the tap numbers

	}
	
	public virtual void ReleaseButton()
	{
		isPressed = false;
		
		if( normalTex )
		{
			guiTexture.texture = normalTex;
			Color color = guiTexture.color;
			color.a = 0.5f;
			guiTexture.color = color;
		}

		buttonPressStartTime = Time.time;
	}
	
	public virtual float GetHeldTime()
	{
		return heldTime;
	}
	
	public virtual void UpdateKeyBuffer()
	{
		inputMgr.SetKeyBuffer(keyID,isPressed);
	}
	
	/// <summary>
	/// Once the button is released, follows the finger that pressed it: reaching validDragDis sets
	/// the drag flag and stops checking. Lifting that finger closer in also stops checking. The
	/// flag lasts one frame, since UpdateActionButton clears it first.
	/// </summary>
	public virtual void DragCheck()
	{
		if(needCheckDrag)
		{
			if(!isPressed)
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.fingerId == useFingerID)
					{
						if (Vector3.Distance(buttonOrigin, touch.position) >= validDragDis)
						{
							needCheckDrag = false;
							buttonBeDragged =true;	
						}
						else	//need drag check and has been release
							if(touch.phase == TouchPhase.Ended
								|| touch.phase == TouchPhase.Canceled){
								needCheckDrag = false;
							}
					}
				}
			}
		}
	}
	
	public virtual void UpdateTapFrequency()
	{
		//don't update tapFrequency every frame
		if( Time.time - lastTimeUpdateTapTime >= UnityEngine.Random.Range(0.5f,0.8f) )	//random value will effect the dash input, some time will two dash
		{
			// Taps per second over the window, e.g. 3 taps over 0.6 s gives 5.
			tapFrequency = tapCount / (Time.time - lastTimeUpdateTapTime);
			lastTimeUpdateTapTime = Time.time;
			
			//reset the tapCount
			tapCount = 0;
		}
	}
	
	public virtual float GetTapFrequency()
	{
		return tapFrequency;
	}
	
	public virtual bool IsButtonDragged()
	{
		return buttonBeDragged;
	}
	
	public virtual void StartFlash()
	{
		inFlash = true;	
	}
	
	public virtual void StopFlash()
	{
		inFlash = false;
		Color color = guiTexture.color;
		color.a = 0.5f;
		guiTexture.color = color;
	}
	
	public virtual void Main(){}
} 
