/*
 * Runs the opening screen that comes before the main menu. Awake picks one of two background
 * textures at random. On first entry it plays the intro movie and shows the splash; otherwise it
 * enables the menu and music at once. IntroFinished, invoked half a second later, loads the splash
 * page and adds the blinking prompt texture. Update then waits for a touch or key press and either
 * opens the continue screen or starts a three-second fade of the chosen background. During that
 * fade the menu and music are switched on, and at the end the splash object is hidden.
 */
using UnityEngine;
using System;

[Serializable]
public class Splash : MonoBehaviour
{
	protected GUITexture touchTex;
	protected float blinkStartTime;
	protected float blinkInterval = 2;
	protected bool inFadeState = false;
	public GameObject splashObj;
	public MainMenu mainmenu;
	public GUITexture splash;
	protected bool introFinished = false;
	protected bool inContinueScreen = false;
	/// <summary>
	/// Points at whichever of mmbg1 or mmbg2 Awake chose; every later enable and fade acts on it.
	/// </summary>
	protected GUITexture mainmenubg;
	public GUITexture mmbg1;
	public GUITexture mmbg2;
	public float fadeStartTime;
	public GameObject continueObj;
	
	public virtual void IntroFinished()
	{
		splash.texture = ResMgr.LoadInnerRes("Tex/SplashPage") as Texture2D;
		// Offsetting the inset by half the texture size centres it on the object, e.g. a 480×320
		// texture gets an inset at (-240, -160).
		splash.pixelInset = new Rect(-splash.texture.width / 2, -splash.texture.height / 2, splash.texture.width, splash.texture.height);
		introFinished = true;
		touchTex = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
		Rect touchInset = touchTex.pixelInset;
		touchInset.y = 14;
		touchTex.pixelInset = touchInset;
	}
	
	public virtual void Awake()
	{
		introFinished = false;
		Texture2D bgTex = ResMgr.LoadRes("mainMenuBack1");
		mmbg1.texture = bgTex;
		mmbg1.pixelInset = new Rect(-bgTex.width / 2, -bgTex.height / 2, bgTex.width, bgTex.height);
		bgTex = ResMgr.LoadRes("mainMenuBack2");
		mmbg2.texture = bgTex;
		mmbg2.pixelInset = new Rect(-bgTex.width / 2, -bgTex.height / 2, bgTex.width, bgTex.height);
		// Range with int bounds excludes the upper one, so this is a coin flip between 0 and 1,
		// and the menu's button side is tied to the background chosen.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			mainmenubg = mmbg1;
			mainmenu.buttonOnLeft = false;
		}
		else
		{
			mainmenubg = mmbg2;
			mainmenu.buttonOnLeft = true;
		}
		// The first-entry check runs before MainMenuEntered is called below.
		if (Global.instance.IsFirstTimeEnterMainMenu())
		{
			iPhoneUtils.PlayMovie("intro.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch, iPhoneMovieScalingMode.Fill);
			splashObj.SetActiveRecursively(true);
			mainmenu.enabled = false;
			// Update ignores input until this callback sets introFinished and creates touchTex,
			// which UpdateTouchTexAlpha needs.
			Invoke("IntroFinished", 0.5f);
		}
		else
		{
			mainmenu.enabled = true;
			splashObj.SetActiveRecursively(false);
			mainmenubg.enabled = true;
			Color bgColor = mainmenubg.color;
			bgColor.a = 1;
			mainmenubg.color = bgColor;
			UISoundMgr.Instance().PlayBGM();
		}
		Global.instance.MainMenuEntered();
		Input.multiTouchEnabled = false;
	}
	
	public virtual void Start()
	{
		ScoreloopManager.pi_initClient(0);
	}
	
	public virtual void Update()
	{
		// Once the fade has begun, input is no longer checked.
		if (inFadeState)
		{
			UpdateMainMenuBGFade();
			return;
		}
		if (!inContinueScreen && introFinished)
		{
			UpdateTouchTexAlpha();
			if ((Input.touchCount > 0 || Input.anyKey))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				GameMode lastMode = (GameMode)Profile.Instance().GetLastGameMode();
				if (lastMode == GameMode.GM_Arcade || lastMode == GameMode.GM_Survival)
				{
					Profile.Instance().inContinue = true;
					ShowContinueScreen();
				}
				else
				{
					Profile.Instance().inContinue = false;
					StartShowMainMenu();
				}
			}
		}
	}
	
	public virtual void StartShowMainMenu()
	{
		fadeStartTime = Time.time;
		inFadeState = true;
		mainmenubg.enabled = true;
	}
	
	public virtual void UpdateTouchTexAlpha()
	{
		bool isXperiaPlay = KeyPadManager.IsXperia();
		if (isXperiaPlay)
		{
			isXperiaPlay = KeyPadManager.IsKeyPadReady();
		}
		Texture2D promptTex = ResMgr.LoadRes("touchTheScreen" + (isXperiaPlay ? "_XperiaPlay" : string.Empty));
		touchTex.texture = promptTex;
		Rect inset = touchTex.pixelInset;
		inset.width = promptTex.width;
		touchTex.pixelInset = inset;
		inset = touchTex.pixelInset;
		inset.height = promptTex.height;
		touchTex.pixelInset = inset;
		inset = touchTex.pixelInset;
		inset.x = (Screen.width - promptTex.width) / 2;
		touchTex.pixelInset = inset;
		Color touchColor = touchTex.color;
		// PingPong over 0.5 blinks the prompt between transparent and half-opaque, e.g. at
		// Time.time 0.7 the alpha is 0.3.
		touchColor.a = Mathf.PingPong(Time.time, 0.5f);
		touchTex.color = touchColor;
	}
	
	public virtual void UpdateMainMenuBGFade()
	{
		// Lerp clamps its factor, so alpha climbs from 0 to 0.5 over three seconds. At 1.5 s it
		// reaches 0.25, which enables the menu and music once; at 3 s the splash is hidden.
		float alpha = Mathf.Lerp(0f, 0.5f, (Time.time - fadeStartTime) / 3f);
		Color bgColor = mainmenubg.color;
		bgColor.a = alpha;
		mainmenubg.color = bgColor;
		if (mainmenubg.color.a >= 0.5f)
		{
			splashObj.SetActiveRecursively(false);
		}
		else if (mainmenubg.color.a >= 0.25f && !mainmenu.enabled)
		{
			UISoundMgr.Instance().PlayBGM();
			mainmenu.enabled = true;
		}
	}
	
	public virtual void ShowContinueScreen()
	{
		continueObj.active = true;
		inContinueScreen = true;
	}
}
