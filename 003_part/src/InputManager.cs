/*
 * Merges on-screen touch widgets and an external key pad into one per-frame game-key state that
 * gameplay code queries. Each frame, GameUpdate picks the input source and copies keyBuffer into
 * oldkeyBuffer, clearing keyBuffer. It then polls the active joystick, which presses and releases
 * direction keys back into that buffer, and the action buttons, and it derives a single current
 * action key. On the touch pad, queries compare the current and previous buffers to find edges.
 * With a key pad, they ask KeyPadManager through keyPadCodeMap. Init must run first, since it
 * fills that map and chooses which direction widget is active.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


public class InputManager : MonoBehaviour
{

	[HideInInspector]
	public GameObject actionButton;

	/// <summary>
	/// Down state per GameKey for this frame, indexed by the key's integer value. All three buffers
	/// are sized to GK_Count, so any key cast to int must stay below it.
	/// </summary>
	protected bool[] keyBuffer = new bool[(int)GameKey.GK_Count];

	protected bool[] oldkeyBuffer = new bool[(int)GameKey.GK_Count];

	/// <summary>
	/// Set by PressKey for a repeated direction key. StoreOldKeyBuffer clears it every frame, so a
	/// tap is visible for one frame only.
	/// </summary>
	protected bool[] keyTapBuffer = new bool[(int)GameKey.GK_Count];

	protected bool isKeyBufferUpdated;

	protected GameKey curPressedActionKey = GameKey.GK_None;

	protected static InputManager instance;

	protected static float tapValidTime = 1.6f;

	/// <summary>
	/// The direction widget in use, either _joyStick or _dpad depending on the profile's control
	/// type. hideCT holds the other one, which is kept inactive.
	/// </summary>
	protected JoyStick joyStick;

	protected JoyStick hideCT;

	public JoyStick _joyStick;

	public JoyStick _dpad;

	public ActionButton pButton;

	public ActionButton kButton;

	public ActionButton gButton;

	public ActionButton pauseButton;

	public ActionButton sskButton;

	/// <summary>
	/// GameUpdate flips this when KeyPadManager.IsKeyPadReady changes, moving the touch layout off
	/// screen or back.
	/// </summary>
	protected bool useTouchPad = true;

	/// <summary>
	/// Maps a GameKey's integer value to a KeyPadButtonID by position, so the order of the Add
	/// calls in Init must follow the GameKey order.
	/// </summary>
	protected UnityScript.Lang.Array keyPadCodeMap = new UnityScript.Lang.Array();

	protected float dirLastReleaseTime;

	protected bool isDirDoublePressed;

	protected float gHeldTime;

	protected float lastTimeUpdateTapTime;

	protected int tapCount;

	protected float tapFrequency;

	/// <summary>
	/// While false, the key, direction and action queries short-circuit and GameUpdate does
	/// nothing. Hold time, tap frequency and the shoulder-button checks still answer.
	/// </summary>
	protected bool isInputEnbaled = true;

	[HideInInspector]
	public GameKey lastDirKey = GameKey.GK_None;

	[HideInInspector]
	public float lastPressTime;

	protected bool smashFlashP = true;

	[HideInInspector]
	public bool pauseBtnEnabled = true;

	public virtual void Awake()
	{
		instance = this;
		useGUILayout = false;
	}
	
	//implement the singleton pattern
	public static InputManager Instance()
	{
		return instance;
	}

	/// <summary>
	/// Must run before any query, since keyPadCodeMap is empty and joyStick is unset until here.
	/// </summary>
	public virtual void Init()
	{
		Debug.Log("Init input!");
		
		keyPadCodeMap.Add(KeyPadButtonID.Left);
		keyPadCodeMap.Add(KeyPadButtonID.Right);
		keyPadCodeMap.Add(KeyPadButtonID.Up);
		keyPadCodeMap.Add(KeyPadButtonID.Down);
		keyPadCodeMap.Add(KeyPadButtonID.Square);
		keyPadCodeMap.Add(KeyPadButtonID.Triangle);
		keyPadCodeMap.Add(KeyPadButtonID.Circle);
		keyPadCodeMap.Add(KeyPadButtonID.Cross);
		keyPadCodeMap.Add(KeyPadButtonID.Start);
		keyPadCodeMap.Add(KeyPadButtonID.RShoulder);
		keyPadCodeMap.Add(KeyPadButtonID.LShoulder);
		
		ResetKeyBuffer();
		
		isKeyBufferUpdated = false;

		if (Profile.Instance().GetControlType() == ControlType.JoyStick)
		{
			joyStick = _joyStick;
			hideCT = _dpad;
		}
		else
		{
			joyStick = _dpad;
			hideCT = _joyStick;
		}
		
		joyStick.gameObject.SetActiveRecursively(true);
		hideCT.gameObject.SetActiveRecursively(false);

		// On a big screen that is not 800 pixels wide, the action button's x ends at 0.03 + 0.1 =
		// 0.13.
		if (Screen.width != 800)
		{
			Vector3 sskPos = sskButton.transform.localPosition;
			sskPos.x = 0.45f;
			sskButton.transform.localPosition = sskPos;

			Vector3 actionPos = actionButton.transform.localPosition;
			actionPos.x = 0.03f;
			actionButton.transform.localPosition = actionPos;
		}

		if(Global.IsBigScreen())
		{
			Vector3 sskPos = sskButton.transform.localPosition;
			sskPos.x = 0.27f;
			sskButton.transform.localPosition = sskPos;

			Vector3 actionPos = actionButton.transform.localPosition;
			actionPos.x = actionButton.transform.localPosition.x + 0.1f;
			actionButton.transform.localPosition = actionPos;


			Vector3 stickPos = _joyStick.transform.position;
			stickPos.x = 0.075f;
			_joyStick.transform.position = stickPos;

			Vector3 dpadPos = _dpad.transform.position;
			dpadPos.x = 0.075f;
			_dpad.transform.position = dpadPos;
		}

		// The joystick hit-tests touches against its cached pixel origin, so origins are
		// recomputed after any move.
		_joyStick.UpdateOrigin();
		_dpad.UpdateOrigin();
		
		pButton.UpdateOrigin();
		kButton.UpdateOrigin();
		gButton.UpdateOrigin();
		pauseButton.UpdateOrigin();
		sskButton.UpdateOrigin();
	}
	
	/// <summary>
	/// Moves the action group, the active stick and the pause and SSK buttons far below the screen
	/// instead of deactivating them, then refreshes the cached origins.
	/// </summary>
	public virtual void HideTouchPad()
	{
		Vector3 actionPos = actionButton.transform.localPosition;
		actionPos.y = -1000000;
		actionButton.transform.localPosition = actionPos;

		Vector3 stickPos = joyStick.transform.localPosition;
		stickPos.y = -1000000;
		joyStick.transform.localPosition = stickPos;

		Vector3 pausePos = pauseButton.transform.localPosition;
		pausePos.y = -1000000;
		pauseButton.transform.localPosition = pausePos;

		Vector3 sskPos = sskButton.transform.localPosition;
		sskPos.y = -1000000;
		sskButton.transform.localPosition = sskPos;

		_joyStick.UpdateOrigin();
		_dpad.UpdateOrigin();
		
		pButton.UpdateOrigin();
		kButton.UpdateOrigin();
		gButton.UpdateOrigin();
		pauseButton.UpdateOrigin();
		sskButton.UpdateOrigin();
	}
	
	public virtual void ShowTouchPad()
	{
		Vector3 actionPos = actionButton.transform.localPosition;
		actionPos.y = 0;
		actionButton.transform.localPosition = actionPos;

		Vector3 stickPos = joyStick.transform.localPosition;
		stickPos.y = 0.18f;
		joyStick.transform.localPosition = stickPos;

		Vector3 pausePos = pauseButton.transform.localPosition;
		pausePos.y = 1;
		pauseButton.transform.localPosition = pausePos;

		Vector3 sskPos = sskButton.transform.localPosition;
		sskPos.y = 1;
		sskButton.transform.localPosition = sskPos;

		_joyStick.UpdateOrigin();
		_dpad.UpdateOrigin();
		
		pButton.UpdateOrigin();
		kButton.UpdateOrigin();
		gButton.UpdateOrigin();
		pauseButton.UpdateOrigin();
		sskButton.UpdateOrigin();
	}
	

	/// <summary>
	/// On the touch pad, a press is the frame where the key is down now and was up in the previous
	/// frame. With a key pad, it uses KeyPadManager's down event for the mapped button.
	/// </summary>
	public virtual bool IsKeyPressed(GameKey key)
	{
		if (!isInputEnbaled)
			return false;
		
		if (useTouchPad)
		{
			if (keyBuffer[(int) key])
			{
				if (!oldkeyBuffer[(int) key])
				{
					return true;
				}
			}
			
			return false;
		}
		else
		{
			return KeyPadManager.Instance().GetKeyDown((KeyPadButtonID) keyPadCodeMap[(int) key]);
		}
	}
	
	/// <summary>
	/// Mirror of IsKeyPressed: down in the previous frame and up now.
	/// </summary>
	public virtual bool IsKeyReleased(GameKey key)
	{
	
		if (!isInputEnbaled)
			return false;

		if (useTouchPad)
		{
			if (!keyBuffer[(int) key])
			{
				if (oldkeyBuffer[(int) key])
				{
					return true;
				}
			}
			
			return false;
		}
		else
		{

			//special process
			if (key == GameKey.GK_Pause)
			{
				if (!pauseBtnEnabled)
					return false;
			}
			
			
			return KeyPadManager.Instance().GetKeyUp((KeyPadButtonID) keyPadCodeMap[(int) key]);
		}
	}
	
	public virtual bool IsKeyTapped(GameKey key)
	{
		if (!isInputEnbaled)
			return false;
		
		return keyTapBuffer[(int) key];
	}
	
	/// <summary>
	/// Touch input asks the active stick. Key-pad input uses the flag from UpdateForKeyPad, which
	/// only tracks the Right button.
	/// </summary>
	public virtual bool IsDirKeyDoublePushed()
	{
		if (!isInputEnbaled)
			return false;
		
		if (!useTouchPad)
		{
			if (isDirDoublePressed)
			{
				return true;
			}
			
			return false;
		}
		
		return joyStick.IsStickDoublePushed();
	}
	
	/// <summary>
	/// A Right press within 0.5 seconds of the last Right release sets the double-push flag until
	/// the next release or ClearDBFlag. Example: released at 10.0 and pressed at 10.3 gives 0.3
	/// &lt; 0.5, so the flag is set.
	/// </summary>
	public virtual void UpdateForKeyPad()
	{
		if (KeyPadManager.Instance().GetKeyUp(KeyPadButtonID.Right))
		{
			dirLastReleaseTime = Time.time;
			isDirDoublePressed = false;
		}
		else if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right))
		{
			if (Time.time - dirLastReleaseTime < 0.5f)
			{
				isDirDoublePressed = true;
			}
		}

		// Cross stands in for the G button here. Its hold time grows by each frame's delta and
		// drops to zero on the first frame it is up.
		if (KeyPadManager.Instance().GetKey(KeyPadButtonID.Cross))
		{
			gHeldTime += Time.deltaTime;
		}
		else
		{
			gHeldTime = 0;
		}

		if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Cross))
		{
			tapCount++;
		}

		// The window length is drawn anew each frame between 0.5 and 0.8 seconds. Example: 4 taps
		// over 0.6 seconds give 4 / 0.6 ≈ 6.7 taps per second.
		if (Time.time - lastTimeUpdateTapTime >= UnityEngine.Random.Range(0.5f, 0.8f))
		{
			tapFrequency = tapCount / (Time.time - lastTimeUpdateTapTime);
			lastTimeUpdateTapTime = Time.time;
			tapCount = 0;
		}
	}
	
	/// <summary>
	/// On the touch pad, held means down in both this frame and the previous one, so the first
	/// frame of a press does not count.
	/// </summary>
	public virtual bool IsKeyHeld(GameKey key)
	{
		if (!isInputEnbaled)
			return false;
		
		if (useTouchPad)
		{
			if (keyBuffer[(int) key])
			{
				if (oldkeyBuffer[(int) key])
				{
					return true;
				}
			}
			
			return false;
		}
		else
		{
			return KeyPadManager.Instance().GetKey((KeyPadButtonID) keyPadCodeMap[(int) key]);
		}
	}
	
	public virtual bool IsKeyDown(GameKey key)
	{	
		if (!isInputEnbaled)
			return false;
		
		if (useTouchPad)
		{
			return keyBuffer[(int) key];
		}
		else
		{
			return KeyPadManager.Instance().GetKey((KeyPadButtonID) keyPadCodeMap[(int) key]);
		}
	}
	
	public virtual void EnableInput(bool enable)
	{
		isInputEnbaled = enable;
	}
	
	public virtual float GetGKeyHeldTime()
	{
		if (!useTouchPad)
		{
			return gHeldTime;
		}
		
		return gButton.GetHeldTime();
	}

	/// <summary>
	/// Expected once per frame before gameplay reads input. A second call in the same frame would
	/// move the fresh buffer into oldkeyBuffer and lose the edges.
	/// </summary>
	public virtual void GameUpdate()
	{	
		if (!isInputEnbaled)
			return;
		
		if (useTouchPad)
		{
			if (KeyPadManager.IsKeyPadReady())
			{
				HideTouchPad();
				
				useTouchPad = false;
			}
		}
		else
		{
			if (!KeyPadManager.IsKeyPadReady())
			{
				ShowTouchPad();
				
				useTouchPad = true;
			}
		}

		// The old buffer must be saved and cleared before the widgets write this frame's state, or
		// the frame-to-frame edges could not be compared.
		StoreOldKeyBuffer();

		UpdateKeyBuffer();
		
		isKeyBufferUpdated = true;
		
		// One action key is kept per frame, by priority: P release, then K release or kick drag,
		// then S release, then the SSK check, then G press, then SSK press. Example: with a key
		// pad, a fresh S press makes IsKickDragged true, so K wins before the S release is
		// checked.
		if (IsKeyReleased(GameKey.GK_P))
		{
			curPressedActionKey = GameKey.GK_P;
		}
		else if (IsKeyReleased(GameKey.GK_K) || IsKickDragged())
		{
			curPressedActionKey = GameKey.GK_K;
		}
		else if (IsKeyReleased(GameKey.GK_S))
		{
			curPressedActionKey = GameKey.GK_S;
		}
		else if(IsSSKButtonPressed())
		{
			curPressedActionKey = GameKey.GK_SSK;
		}
		else if (IsKeyPressed(GameKey.GK_G))
		{
			curPressedActionKey = GameKey.GK_G;
		}
		else if (IsKeyPressed(GameKey.GK_SSK))
		{
			curPressedActionKey = GameKey.GK_SSK;
		}
		else
		{
			curPressedActionKey = GameKey.GK_None;
		}
		
		// A Right-shoulder press on the key pad overrides whatever the chain chose.
		if (IsSmashButtonPressed())
		{
			curPressedActionKey = GameKey.GK_K;
		}
		
		UpdateForKeyPad();
	}
	
	/// <summary>
	/// Only the touch widgets are polled here; with a key pad the buffers stay as StoreOldKeyBuffer
	/// left them.
	/// </summary>
	public virtual void UpdateKeyBuffer()
	{
		if (useTouchPad)
		{			
			joyStick.UpdateJoyStick();
			
			pButton.UpdateActionButton();
			
			kButton.UpdateActionButton();
			
			gButton.UpdateActionButton();
			
			pauseButton.UpdateActionButton();
			
			sskButton.UpdateActionButton();
		}

	}
	
	public virtual bool IsKickDragged()
	{
		if (useTouchPad)
		{
			if (kButton.IsButtonDragged())
			{
				return true;
			}
		}
		
		if (!useTouchPad)
		{
			if (IsKeyPressed(GameKey.GK_S))
			{
				return true;
			}
		}
		
		return false;
	}

	public virtual float GetDTapFrequency()
	{
		if (!useTouchPad)
		{
			return tapFrequency;
		}
		
		return gButton.GetTapFrequency();
	}

	/// <summary>
	/// Runs after all Update calls, so isKeyBufferUpdated is true only from GameUpdate to the end
	/// of that frame.
	/// </summary>
	public virtual void LateUpdate()
	{
		isKeyBufferUpdated = false;
	}
	
	public virtual void ResetKeyBuffer()
	{
		for (int i = 0; i < (int)GameKey.GK_Count; i++)
		{
			keyBuffer[i] = false;
			oldkeyBuffer[i] = false;
			keyTapBuffer[i] = false;
		}
	}
	
	/// <summary>
	/// Held touch keys must be set again every frame, since the current buffer starts each frame
	/// cleared.
	/// </summary>
	public virtual void StoreOldKeyBuffer()
	{
		for (int i = 0; i < (int)GameKey.GK_Count; i++)
		{
			oldkeyBuffer[i] = keyBuffer[i];
			keyBuffer[i] = false;
			keyTapBuffer[i] = false;
		}
	}
	
	/// <summary>
	/// A direction key counts as tapped when it matches the most recently released direction; no
	/// time limit is checked here.
	/// </summary>
	public virtual void PressKey(GameKey key)
	{
		keyBuffer[(int)key] = true;
		
		Debug.Log("Press key "+key);
		if ((int)key>=(int)GameKey.GK_Left && (int)key<=(int)GameKey.GK_Down)
		{
			if (lastDirKey == key)
				keyTapBuffer[(int) key] = true;
		}
	}
	
	/// <summary>
	/// JoyStick.SetKeyBuffer calls this for the opposite direction on every held frame, which also
	/// updates lastDirKey.
	/// </summary>
	public virtual void ReleaseKey(GameKey key)
	{
		keyBuffer[(int)key] = false;
		
		if ((int)key>=(int)GameKey.GK_Left && (int)key<=(int)GameKey.GK_Down)
		{
			lastDirKey = key;
			lastPressTime = Time.time;
		}
	}
	
	public virtual void SetKeyBuffer(GameKey key, bool pressed)
	{
		keyBuffer[(int)key] = pressed;
	}
	
	/// <summary>
	/// With a key pad, this scans values from zero through GK_Down and returns the first key down,
	/// so lower values win when several are held.
	/// </summary>
	public virtual GameKey GetDirectionKeyState()
	{
	if (!isInputEnbaled)
			return GameKey.GK_None;
		
		if (useTouchPad)
		{
			return (GameKey) joyStick.GetCurStickDir();
		}
		else
		{
			for (int i = 0; i <= (int)GameKey.GK_Down; i++)
			{
				if (IsKeyDown((GameKey) i))
				{
					return (GameKey) i;
				}
			}
			
			return GameKey.GK_None;
		}
	}
	
	public virtual GameKey GetActionKeyState()
	{
		if (!isInputEnbaled)
			return GameKey.GK_None;
		
		return curPressedActionKey;
	}
	
	/// <summary>
	/// Reactivating the whole hierarchy would also turn the unused direction widget back on, so
	/// hideCT is switched off again right after.
	/// </summary>
	public virtual void Show()
	{
		gameObject.SetActiveRecursively(true);
	joyStick.HideAllHighlightMark();
		
		hideCT.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void Hide()
	{
		gameObject.SetActiveRecursively(false);
		
		hideCT.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Any running flash, including the smash alternation, is stopped first. Keys other than the
	/// directions, P, K, G and SSK only stop flashing.
	/// </summary>
	public virtual void StartFlash(GameKey key)
	{
		StopFlash();
		
		if ((int)key>=(int)GameKey.GK_Left && (int)key<=(int)GameKey.GK_Down)
		{
			joyStick.StartFlash();
		}
		else if (key == GameKey.GK_P)
		{
			pButton.StartFlash();
		}
		else if (key == GameKey.GK_K)
		{
			kButton.StartFlash();
		}
		else if (key == GameKey.GK_G)
		{
			gButton.StartFlash();
		}
		else if (key == GameKey.GK_SSK)
		{
			sskButton.StartFlash();
		}
	}
	
	/// <summary>
	/// TimerManager calls UpdateSmashFlash repeatedly by name, so P and K take turns flashing.
	/// </summary>
	public virtual void StartSmashFlash()
	{
		StopFlash();
		
		joyStick.StartFlash();
		
		TimerManager.Instance().RepeatFunction(gameObject, "UpdateSmashFlash", 1);
	}
	
	public virtual void UpdateSmashFlash()
	{
		if (smashFlashP)
		{
			pButton.StopFlash();
			kButton.StartFlash();
		}
		else
		{
			pButton.StartFlash();
			kButton.StopFlash();
		}
		
		smashFlashP = !smashFlashP;
	}
	
	public virtual void StopFlash()
	{
		joyStick.StopFlash();
		pButton.StopFlash();
		kButton.StopFlash();
		gButton.StopFlash();
		sskButton.StopFlash();
		
		// The method name must match the one given to RepeatFunction in StartSmashFlash.
		TimerManager.Instance().CancleInvoke(gameObject, "UpdateSmashFlash");
	}
	
	/// <summary>
	/// The action state comes from the last GameUpdate. The keyboard keys count only on the frame
	/// they go down.
	/// </summary>
	public virtual bool AnyKeyPressed()
	{
		bool pressed = false;
		
		if (GetDirectionKeyState() != GameKey.GK_None)
		{
			pressed = true;
		}
		
		if (GetActionKeyState() != GameKey.GK_None)
		{
			pressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.LeftShift))
		{
			pressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.RightShift))
		{
			pressed = true;
		}
		
		if (Input.GetKeyDown(KeyCode.Pause))
		{
			pressed = true;
		}

		if (Input.GetKeyDown(KeyCode.Return))
		{
			pressed = true;
		}
		
		return pressed;
	}
	
	public virtual void EnablePauseMenu(bool enable)
	{
		pauseButton.guiTexture.enabled = enable;
		
		pauseBtnEnabled = enable;
	}
	
	/// <summary>
	/// joyStick is null until Init or ControlTypeSwitched has run.
	/// </summary>
	public virtual void ClearDBFlag()
	{
		if (joyStick)
			joyStick.ClearDBFlag();
		isDirDoublePressed = false;
	}
	
	public virtual void RecoverTransparent()
	{
		RecoverObjTransparent(transform);
	}
	
	/// <summary>
	/// Walks this object and every descendant depth first, setting each GUITexture's alpha to 0.5
	/// and keeping its colour channels.
	/// </summary>
	public virtual void RecoverObjTransparent(Transform tran)
	{
		if (tran)
		{
			if (tran.guiTexture)
			{
				Color color = tran.guiTexture.color;
				color.a = 0.5f;
				tran.guiTexture.color = color;
			}
			
			for (int i = 0; i < tran.childCount; i++)
			{
				RecoverObjTransparent(tran.GetChild(i));
				
			}
		}
	}
	
	/// <summary>
	/// ReleaseStick also stores the current direction and release time, which feed the stick's next
	/// double-push test.
	/// </summary>
	public virtual void ResetInput()
	{
		ClearDBFlag();
		
		ResetKeyBuffer();
		
		pButton.ResetButtonState();
		kButton.ResetButtonState();
		gButton.ResetButtonState();
		pauseButton.ResetButtonState();
		
		joyStick.ResetStickPos();
		joyStick.ReleaseStick();
		
		sskButton.ResetButtonState();
	}
	
	public virtual bool	IsSmashButtonPressed()
	{
		if(useTouchPad == false)
			return KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.RShoulder);

		return false;
	}
	
	/// <summary>
	/// With a key pad, a fresh Left-shoulder press counts; the touch pad falls back to a fresh SSK
	/// press from the buffers.
	/// </summary>
	public virtual bool	IsSSKButtonPressed()
	{
		if(useTouchPad == false)
			return KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.LShoulder);

		return IsKeyPressed(GameKey.GK_SSK);
	}

	/// <summary>
	/// Repeats the widget choice from Init after the control type changes. Hide and ShowTouchPad
	/// then also refresh every cached origin.
	/// </summary>
	public virtual void ControlTypeSwitched()
	{
		if (Profile.Instance().GetControlType() == ControlType.JoyStick)
		{
			joyStick = _joyStick;
			hideCT = _dpad;
		}
		else
		{
			joyStick = _dpad;
			hideCT = _joyStick;
		}
		
		if (joyStick)
			joyStick.gameObject.SetActiveRecursively(true);
		
		if (hideCT)
			hideCT.gameObject.SetActiveRecursively(false);

		if (KeyPadManager.IsKeyPadReady())
			HideTouchPad();
		else
			ShowTouchPad();
	}
}
