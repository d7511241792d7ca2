/*
 * Runs an about screen with two pages: a credits page, where two stacked credit textures fade in
 * and then scroll upward by themselves or by dragging, and a mail page with a sign-up link. Awake
 * loads textures and calls UpdatePage; inCreditsPage starts false, so the mail page shows first.
 * Update finishes the fade. Then, on the credits page, it reads drag input, auto-scrolls and
 * writes curCreditsY into both textures. Keypad left or right toggles the page, and cancel or
 * Escape returns to the main menu. OnGUI draws the page tabs, the back control and the link
 * buttons.
 */
using UnityEngine;

[System.Serializable]
public class About : MonoBehaviour
{
	protected static float scrollSpeed = 40;
	/// <summary>
	/// Scroll range for curCreditsY in pixels; at scrollSpeed 40 per second the climb from -1007 to
	/// 1150 (2157 px) takes about 54 s.
	/// </summary>
	protected float initCredisY = -1007;
	protected float finalCredisY = 1150;
	protected float curCreditsY ;
	/// <summary>
	/// True until the fade-in in Update ends; while it is true the credits neither scroll nor
	/// follow drags.
	/// </summary>
	protected bool inStartFade = true;
	protected float startFadeTime;
	protected float startFadeInterval = 1;
	protected bool inCreditsPage;
	   
	// animation part
	public GUITexture creditsTex;
	public GUITexture creditsTex2;
	protected Vector2 touchPrePos;
	/// <summary>
	/// Cleared while a finger or mouse button is held, so dragging takes over from the automatic
	/// scroll.
	/// </summary>
	protected bool inAutoScroll = true;
	   
	/// <summary>
	 /// 一个用于按键图片.后期可替换使用
	 /// </summary>
	// button texture
	public Texture2D backButtonTexActive;
	public Texture2D backButtonTex;
	public Rect backButtonPos;
	public GUIStyle customStyle;
	   
	   
	 /// <summary>
	 /// 标签
	 /// </summary>
	// label texture
	public Texture mailButtonTexActive;
	public Texture mailButtonTex;
	public Rect mailButtonPos;
	   
	public Texture creditsButtonTexActive;
	public Texture creditsButtonTex;
	public Rect creditsButtonPos;
	   
	   
	// misc
	public Texture facebookButton;
	public Texture twitterButton;
	public Texture myspaceButton;
	   
	public Texture goTex;
	public Rect goPos;
	protected string signFinishStr = "Thank you for signing up!";
	protected string mailAddr = "e-mail";

	public GUITexture creditsBack = null;
	public GUITexture creditsBackTop = null;
	public GUITexture mailBack = null;

	public virtual void Awake()
	{
		this.creditsTex.texture = (Texture2D)ResMgr.LoadInnerRes("Tex/Credits_0");
		this.creditsTex2.texture = (Texture2D)ResMgr.LoadInnerRes("Tex/Credits_1");
		this.goTex = ResMgr.LoadRes("AboutUs_SignUpNow");
		this.curCreditsY = this.initCredisY;
		
		// At most time the backButtonPos will not be changed.
		// So I don't make a screen adaptor for this variable.
		this.backButtonPos.width = this.backButtonTex.width;
		this.backButtonPos.height = this.backButtonTex.height;
		
		this.UpdatePage();
		
		this.goPos.width = this.goTex.width;
		this.goPos.height = this.goTex.height;
		
		// Shifts the sign-up button by half of any screen width beyond 800 px, so a 1024 px screen
		// gives x = 310 + 112 = 422; the division is integer, and narrower screens move it left.
		this.goPos.x = 310 + (Screen.width - 800) / 2;
		
		MyGUI.Instance().ClearElements();
		return;
	}
	
	public virtual void Start()
	{
		this.startFadeTime = Time.time;
		var tempColor = this.creditsTex.color;
		tempColor.a = 0;
		this.creditsTex.color = tempColor;
		return;
	}
	
	public virtual void UpdateAutoScroll()
	{
		this.curCreditsY += scrollSpeed *  Time.deltaTime;
		// Stops at finalCredisY, so the automatic scroll halts at the end of the credits.
		this.curCreditsY = Mathf.Min(this.curCreditsY, this.finalCredisY);
		return;
	}
	
	public virtual void UpdateCreditsPos()
	{
		var temppos1 = this.curCreditsY;
		var temp1 = this.creditsTex.pixelInset;
		temp1.y = temppos1;
		this.creditsTex.pixelInset = temp1;
		// Places the second texture directly below the first by its own height: with curCreditsY 0
		// and a 1024 px tall inset it sits at y = -1024. pixelInset is a Rect struct, so each one
		// is copied, edited and assigned back.
		var temppos2 = this.curCreditsY - this.creditsTex2.pixelInset.height;
		var temp2 = this.creditsTex2.pixelInset;
		temp2.y = temppos2;
		this.creditsTex2.pixelInset = temp2;
		return;
	}
	
	public virtual void UpdateScrollManually()
	{
		// In the editor the mouse stands in for touch; the drag amount is the pointer's vertical
		// movement since the previous frame.
		if (Application.isEditor)
		{
			if (Input.GetMouseButtonUp(0))
			{
				inAutoScroll = true;
			}
			else if (Input.GetMouseButtonDown(0))
			{
				inAutoScroll = false;
				touchPrePos = Input.mousePosition;
			}
			if (Input.GetMouseButton(0))
			{
				var deltaScrollY = Input.mousePosition.y - touchPrePos.y;
				this.curCreditsY += deltaScrollY;
				touchPrePos = Input.mousePosition;
			}
		}
		else if (Input.touchCount > 0)
		{
			var curTouch = Input.GetTouch(0);
			if (curTouch.phase == TouchPhase.Began)
			{
				inAutoScroll = false;
			}
			else if (curTouch.phase == TouchPhase.Moved)
			{
				this.curCreditsY += curTouch.deltaPosition.y;
			}
			else if (curTouch.phase == TouchPhase.Ended || curTouch.phase == TouchPhase.Canceled)
			{
				inAutoScroll = true;
			}
		}
		
		// A drag can push past either end, so the position is clamped into the credit range on
		// both sides.
		this.curCreditsY = Mathf.Max(initCredisY,Mathf.Min(curCreditsY, finalCredisY));
		return;
	}
	
	public virtual void Update()
	{
		if (this.inStartFade)
		{
			// Lerp clamps its fraction, so alpha rises from 0 to 0.5 over startFadeInterval (0.25
			// after half a second) and then stays at 0.5.
			var alpha = Mathf.Lerp(0, 0.5f, (Time.time - startFadeTime) / startFadeInterval);
			var targetColor = this.creditsTex.color;
			targetColor.a = alpha;
			this.creditsTex.color = targetColor;
			if (Time.time - startFadeTime >= startFadeInterval)
			{
				this.inStartFade = false;
			}
		}
		else if (this.inCreditsPage)
		{
			this.UpdateScrollManually();
			if (inAutoScroll)
			{
				this.UpdateAutoScroll();
			}
			this.UpdateCreditsPos();
		}

		if (KeyPadManager.IsKeyPadReady())
		{
			var dir = 0;
			// Left gives -1 and right adds 1, so pressing both in one frame cancels out; any
			// nonzero value just toggles the page, whatever its sign.
			if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left)) dir = -1;
			if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right)) dir++;
			if (dir!=0)
				this.ChangePage();
		}
		
		// exit 界面
		if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle) || Input.GetKeyDown(KeyCode.Escape))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			// Disabling the component stops further Update and OnGUI calls before the level load,
			// and multi-touch is switched back on for the next scene.
			this.enabled = false;
			Input.multiTouchEnabled = true;
			// jump to main menu
			Application.LoadLevel("MainMenu");
		}
		return;
	}
	
	public virtual void OnGUI()
	{
		// The tab of the current page shows its active texture because the normal and active
		// arguments are swapped.
		if (this.inCreditsPage)
		{
			Utility.SetButtonTex(this.customStyle, this.mailButtonTex, this.mailButtonTexActive);
		}
		else
		{
			Utility.SetButtonTex(this.customStyle, this.mailButtonTexActive, this.mailButtonTex);
		}
		var btn = GUI.Button(this.mailButtonPos, string.Empty, this.customStyle);
		if (btn)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			if (this.inCreditsPage)
			{
				this.ChangePage();
			}
		}

		// Resets the shared style so one button's textures don't carry over to the next.
		Utility.SetButtonTex(this.customStyle, null, null);
		if (this.inCreditsPage)
		{
			Utility.SetButtonTex(this.customStyle, this.creditsButtonTexActive, this.creditsButtonTex);
		}
		else
		{
			Utility.SetButtonTex(this.customStyle, this.creditsButtonTex, this.creditsButtonTexActive);
		}
		btn = GUI.Button(this.creditsButtonPos, string.Empty, this.customStyle);
		if (btn)
		{
			UISoundMgr.Instance().PlayButtonClicked();
			if (!this.inCreditsPage)
			{
				this.ChangePage();
			}
		}
		Utility.SetButtonTex(this.customStyle, null, null);

		// With a keypad ready, a back flag is drawn instead of the touch back button; the keypad
		// cancel key handled in Update does the exit.
		if (KeyPadManager.IsKeyPadReady())
				MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10, 10));
		else
		{
			Utility.SetButtonTex(this.customStyle, this.backButtonTex, this.backButtonTexActive);
			btn = GUI.Button(this.backButtonPos, string.Empty, this.customStyle);
			if (btn)
			{
				UISoundMgr.Instance().PlayButtonClicked();
				this.enabled = false;
				Input.multiTouchEnabled = true;
				// jump to main menu
				Application.LoadLevel("MainMenu");
			}
			Utility.SetButtonTex(this.customStyle, null, null);
		}

		if (!this.inCreditsPage)
		{
			if (GUI.Button(goPos, goTex, customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				Application.OpenURL("http://www.studio.example/mobileNewsletterSignUp/mobileSignUp_Android.html");
			}
		}

		// The social link button is drawn at a fixed spot on both pages.
		if (GUI.Button(new Rect(30, 380, facebookButton.width, facebookButton.height), facebookButton, customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			Application.OpenURL("https://www.facebook.com/pages/Example-Studio/100000000000000");
		}
		
		return;
	}
	
	// switch between main page and credit page
	public virtual void ChangePage()
	{
		this.inCreditsPage = !this.inCreditsPage;
		this.UpdatePage();
		return;
	}
	
	// update the pictures and buttons' topology
	public virtual void UpdatePage()
	{
		// The credits page shows its two backgrounds and both credit textures; the mail page shows
		// only its own background.
		this.creditsBack.enabled = this.inCreditsPage;
		this.creditsBackTop.enabled = this.inCreditsPage;
		this.mailBack.enabled = !this.inCreditsPage;
		this.creditsTex.enabled = this.inCreditsPage;
		this.creditsTex2.enabled = this.inCreditsPage;
		return;
	}

	public virtual void Main()
	{
		return;
	}
}
