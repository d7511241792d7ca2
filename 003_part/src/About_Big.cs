/*
 * Runs a variant of the about screen that opens on the credits page, with a second page whose
 * background is trailerBack. On the credits page the first credit texture fades in. Then the two
 * stacked textures scroll upward by themselves or by dragging, and the sign-up and social link
 * buttons are drawn. One back button steps from the second page to credits, and from credits
 * leaves for the main menu. Awake does not call UpdatePage, so the textures keep their scene state
 * until the first page change.
 */
using UnityEngine;

[System.Serializable]
public class About_Big : MonoBehaviour
{
	protected static float scrollSpeed = 40;
	/// <summary>
	/// Scroll range for curCreditsY; at 40 px per second the 2207 px from -957 to 1250 take about
	/// 55 s.
	/// </summary>
	protected float initCredisY = -957;
	protected float finalCredisY = 1250;
	protected float curCreditsY;
	protected bool inStartFade = true;
	protected float startFadeTime;
	protected float startFadeInterval = 1;
	/// <summary>
	/// Starts true, so the credits page, its fade and its link buttons are active from the first
	/// frame.
	/// </summary>
	protected bool inCreditsPage = true;
	
	   
	 /// <summary>
	 /// 素材
	 /// </summary>
	// complex textures
	public GameObject creditObj;
	public GUITexture backGUITexture;
	public GUITexture baFrontGUITexture;
	   
	  /// <summary>
	 /// 动画
	 /// </summary>
	// animation part
	public GUITexture creditsTex;
	public GUITexture creditsTex2;
	protected Vector2 touchPrePos;
	protected bool inAutoScroll = true;
	   
	   
	 /// <summary>
	 /// 一个用于按键图片.后期可替换使用
	 /// </summary>
	// button texture
	public Texture2D backButtonTexActive;
	public Texture2D backButtonTex;
	public Rect backButtonPos;
	public GUIStyle customStyle;
	   
	   
	// misc
	public Texture facebookButton;
	protected Texture goTex;
	public Rect goPos;
	protected string signFinishStr = "Thank you for signing up!";
	protected string mailAddr = "e-mail";
	/// <summary>
	/// Top-left corner of the social link button; Awake moves it down to y = 480.
	/// </summary>
	protected Vector2 fPos = new Vector2(30, 380);
	protected float linkButtonInterval = 90;
	   
	public GUITexture creditsBack = null;
	public GUITexture creditsFront = null;
	public GUITexture trailerBack = null;

	public virtual void Awake()
	{
		// load texture
		this.creditsTex.texture = (Texture2D)ResMgr.LoadInnerRes("Tex/Credits_0");
		this.creditsTex2.texture = (Texture2D)ResMgr.LoadInnerRes("Tex/Credits_1");
		this.goTex = ResMgr.LoadRes("AboutUs_SignUpNow");
		this.backGUITexture.texture = ResMgr.LoadRes("AboutUs_Back");
		this.baFrontGUITexture.texture = ResMgr.LoadRes("AboutUs_BackFront");
		this.curCreditsY = this.initCredisY;
		
		// At most time the backButtonPos will not be changed.
		// So I don't make a screen adaptor for this variable.
		this.backButtonPos.width = this.backButtonTex.width;
		this.backButtonPos.height = this.backButtonTex.height;
		
		// screen adaption
		this.goPos.y = 40;
		this.fPos.y = 480;
		this.goPos.width = this.goTex.width;
		this.goPos.height = this.goTex.height;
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
		this.curCreditsY = Mathf.Min(this.curCreditsY, this.finalCredisY);
		return;
	}
	
	public virtual void UpdateCreditsPos()
	{
		var temppos1 = this.curCreditsY;
		var temp1 = this.creditsTex.pixelInset;
		temp1.y = temppos1;
		this.creditsTex.pixelInset = temp1;
		// The second texture hangs below the first by its own height; Rect is a struct, so each
		// pixelInset is copied, changed and written back.
		var temppos2 = this.curCreditsY - this.creditsTex2.pixelInset.height;
		var temp2 = this.creditsTex2.pixelInset;
		temp2.y = temppos2;
		this.creditsTex2.pixelInset = temp2;
		return;
	}
	
	public virtual void UpdateScrollManually()
	{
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
				// Finger drags are scaled by 1.5, so a 10 px move scrolls 15 px; mouse drags in
				// the editor are not scaled.
				this.curCreditsY += curTouch.deltaPosition.y * 1.5f;
			}
			else if (curTouch.phase == TouchPhase.Ended || curTouch.phase == TouchPhase.Canceled)
			{
				inAutoScroll = true;
			}
		}
		
		this.curCreditsY = Mathf.Max(initCredisY, Mathf.Min(curCreditsY, finalCredisY));
		return;
	}
	
	public virtual void Update()
	{
		// start fade
		if (this.inCreditsPage)
		{
			// The fade and the scroll only advance on the credits page. startFadeTime is fixed in
			// Start, so if the page is left mid-fade and reopened after the interval, the fade
			// finishes at 0.5 alpha on the next frame.
			if (this.inStartFade)
			{
				var alpha = Mathf.Lerp(0, 0.5f, (Time.time - startFadeTime) / startFadeInterval);
				var targetColor = this.creditsTex.color;
				targetColor.a = alpha;
				this.creditsTex.color = targetColor;
				if (Time.time - startFadeTime >= startFadeInterval)
				{
					this.inStartFade = false;
				}
			}
			else{
				this.UpdateScrollManually();
				if (inAutoScroll)
				{
					this.UpdateAutoScroll();
				}
				this.UpdateCreditsPos();
			}
		}
		return;
	}
	
	public virtual void OnGUI()
	{
		// util buttons	
		Utility.SetButtonTex(this.customStyle, null, null);
		Utility.SetButtonTex(this.customStyle, this.backButtonTex, this.backButtonTexActive);
		if (GUI.Button(this.backButtonPos, string.Empty, this.customStyle))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			// From the second page the back button returns to credits. Only from credits does it
			// leave, disabling this component and restoring multi-touch before loading the main
			// menu.
			if (!this.inCreditsPage)
			{
				this.ChangePage();
			}
			else
			{
				this.enabled = false;
				Input.multiTouchEnabled = true;
				// jump to main menu
				Application.LoadLevel("MainMenu");
			}
		}
		Utility.SetButtonTex(this.customStyle, null, null);
		 
		 
		 
		// new GUI functions	
		if (this.inCreditsPage)
		{	
			if (GUI.Button(this.goPos, this.goTex, this.customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				Application.OpenURL("http://www.studio.example/mobileNewsletterSignUp/mobileSignUp_Android.html");
			}
			
			var currentFPos = this.fPos; 
			
			if (GUI.Button(new Rect(currentFPos.x, currentFPos.y, facebookButton.width, facebookButton.height), facebookButton, this.customStyle))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				Application.OpenURL("https://www.facebook.com/pages/Example-Studio/100000000000000");
			}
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
		// The credits page enables its back and front layers and both credit textures; the other
		// page shows only trailerBack.
		this.creditsBack.enabled = this.inCreditsPage;
		this.creditsFront.enabled = this.inCreditsPage;
		this.trailerBack.enabled = !this.inCreditsPage;
		this.creditsTex.enabled = this.inCreditsPage;
		this.creditsTex2.enabled = this.inCreditsPage;
		return;
	}

	public virtual void Main()
	{
		return;
	}
}
