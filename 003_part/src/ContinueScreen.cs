/*
 * Builds a prompt that asks whether to resume the last saved session. Awake loads the textures and
 * lays out the prompt, a mode picture and a details line, using the profile's last game mode and
 * progress. OnGUI fades the object's GUITexture in over fadeInterval seconds and only then shows
 * the prompt. With no keypad the prompt uses touch buttons; with a keypad it uses a
 * MyConfirmSelector, whose result Update polls. Either choice starts a coroutine that waits 0.75 s
 * and then resumes play or goes to the main menu. The screen then disables itself and clears
 * Profile's inContinue flag.
 */
using System;
using System.Collections;

[Serializable]
public class ContinueScreen : UnityEngine.MonoBehaviour
{
	public	 UnityEngine.Texture questionTex;
	public	 UnityEngine.Texture arcadeTex;
	public	 UnityEngine.Texture survivalTex;
	public	 UnityEngine.Texture yesTex;
	public	 UnityEngine.Texture yesActiveTex;
	public	 UnityEngine.Texture noTex;
	public	 UnityEngine.Texture noActiveTex;
	public	 UnityEngine.Texture modeTex;
	public	 UnityEngine.Rect questionPos;
	public	 UnityEngine.Rect modePos;
	public	 UnityEngine.Rect yesPos;
	public	 UnityEngine.Rect noPos;
	public	 UnityEngine.Rect detailPos;
	protected	 float fadeStartTime;
	public	 MyConfirmSelector confirmSelector;
	public	 UnityEngine.GUIStyle customStyle;
	public	 Splash splash;
	protected	 string detailStr;
	
	public ContinueScreen()
	{
		// Awake appends the mode and progress to this prefix.
		detailStr = "Details:";
	}

	/// <summary>
	/// Static, so every instance shares the one-second fade length.
	/// </summary>
	protected static float fadeInterval = 1f;

	public virtual void LoadMLRes()
	{
		questionTex = ResMgr.LoadRes("ML/Restore Game Session/Restore_Question");
		arcadeTex = ResMgr.LoadRes("ML/Restore Game Session/Restore_Arcade");
		survivalTex = ResMgr.LoadRes("ML/Restore Game Session/Restore_Survival");
		yesTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes");
		noTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No");
		yesActiveTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_Yes_Highlighted");
		noActiveTex = ResMgr.LoadRes("ML/Fighting UI/Pause Menu/ConfirmQuit_No_Highlighted");
	}

	public virtual void Awake()
	{
		LoadMLRes();
		// Only width, height and x are computed; each y keeps its serialized value. Integer
		// division centres the buttons 80 px either side of mid-screen: at width 480 with 100-px
		// textures, yes sits at 240-50-80 = 110 and no at 240+80-50 = 270.
		yesPos.width = (float)yesTex.width;
		yesPos.height = (float)yesTex.height;
		yesPos.x = (float)(UnityEngine.Screen.width / 2 - yesTex.width / 2 - 80);

		noPos.width = (float)noTex.width;
		noPos.height = (float)noTex.height;
		noPos.x = (float)(UnityEngine.Screen.width / 2 + 80 - noTex.width / 2);

		detailPos.width = (float)(UnityEngine.Screen.width);

		if ( Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Arcade )
			modeTex = arcadeTex;
		else
			modeTex = survivalTex;

		modePos.x = (float)(( UnityEngine.Screen.width - modeTex.width ) / 2);
		modePos.y = (float)50;
		modePos.width = (float)(modeTex.width);
		modePos.height = (float)(modeTex.height);

		questionPos.x = (float)(( UnityEngine.Screen.width - questionTex.width ) / 2);
		questionPos.width = (float)(questionTex.width);
		questionPos.height = (float)(questionTex.height);

		int round = Profile.Instance().GetGameProgress();

		// Arcade shows progress plus two: progress 3 gives "Details: Arcade - Round 5". Survival
		// shows the raw count: "Details: Survival - 3 Wins".
		if ( Profile.Instance().GetLastGameMode() == (int)GameMode.GM_Arcade )
			detailStr += " Arcade - Round " + (round+2);
		else
			detailStr += " Survival - " + round + " Wins";

		detailPos.width = (float)(UnityEngine.Screen.width);

		if ( Global.IsBigScreen() )
		{
			questionPos.y += 60;
			modePos.y += 60;
			yesPos.y += 60;
			noPos.y += 60;
			detailPos.y += 60;
		}

		// This call comes after the big-screen shift, so the selector is built at the final
		// yesPos.y.
		InMyGUI();
	}

	public virtual void InMyGUI()
	{
		// Clearing removes every element already registered with MyGUI, so this screen's selector
		// is the only one.
		MyGUI.Instance().ClearElements();

		confirmSelector = new MyConfirmSelector((int)yesPos.y);
		MyGUI.Instance().AddElement(confirmSelector);
		// The selector starts hidden and is drawn from OnGUI only when a keypad is ready.
		confirmSelector.Hide();
	}

	public virtual void Start()
	{
		fadeStartTime = UnityEngine.Time.time;
	}

	public virtual void OnGUI ()
	{
		// Mathf.Lerp clamps its factor to 0..1, so alpha rises from 0 to 1 over fadeInterval. At
		// half a second it is 0.5, and it then stays at 1.
		var lerp = UnityEngine.Mathf.Lerp (0, 1, (UnityEngine.Time.time - fadeStartTime) / fadeInterval);
		var c = guiTexture.color;
		c.a = lerp;
		guiTexture.color = c;
		
		// Nothing can be chosen until the fade has finished.
		if ( UnityEngine.Time.time - fadeStartTime >= fadeInterval )
		{
			UnityEngine.GUI.Label(questionPos, questionTex, customStyle);
			UnityEngine.GUI.Label(modePos, modeTex, customStyle);

			if ( !KeyPadManager.IsKeyPadReady() )
			{
				// Yes
				Utility.SetButtonTex(customStyle, yesTex, yesActiveTex);
				if(UnityEngine.GUI.Button(yesPos, string.Empty, customStyle))
				{
					UISoundMgr.Instance().PlayButtonClicked();
					StartCoroutine_Auto(ContinueGame());
					// Disabling stops Update and OnGUI, so the choice can't fire twice. The
					// coroutine keeps running on the disabled component.
					enabled = false;
					Profile.Instance().inContinue = false;
					// Returning skips the rest of this GUI pass, so the details line is not drawn
					// in this frame.
					return;
				}
				Utility.SetButtonTex(customStyle, null, null);

				// No
				Utility.SetButtonTex(customStyle, noTex, noActiveTex);
				if(UnityEngine.GUI.Button(noPos, string.Empty, customStyle))
				{
					UISoundMgr.Instance().PlayButtonClicked();
					StartCoroutine_Auto(ContinueMainmenu());
					enabled = false;
					Profile.Instance().inContinue = false;
					return;
				}
				Utility.SetButtonTex(customStyle, null, null);
			}
			else
			{
				confirmSelector.Draw();
			}
			
			UnityEngine.GUI.Label(detailPos, detailStr, customStyle);
		}
	}

	public virtual IEnumerator ContinueGame()
	{
		yield return new UnityEngine.WaitForSeconds (0.75f);
		// The saved mode is set before the level loads.
		Global.instance.SetGameMode( Profile.Instance().GetLastGameMode() );
		UnityEngine.Application.LoadLevel("test");
	}

	public virtual IEnumerator ContinueMainmenu()
	{
		yield return new UnityEngine.WaitForSeconds (0.75f);
		Profile.Instance().ClearGameProgress();
		splash.StartShowMainMenu();
		// Deactivating the object is the last step, because it would stop this coroutine.
		gameObject.active = false;
	}

	public virtual void Update ()
	{
		// The selector's result is read here without calling UpdateInput, so it changes only
		// through whatever MyGUI does with its registered elements.
		if( KeyPadManager.IsKeyPadReady() )
		{
			int result = confirmSelector.confirmResult;
			// Any result but yes or no leaves the screen waiting.
			if( result == (int)ConfirmResult.eYes )
			{
				StartCoroutine_Auto(ContinueGame());
				enabled = false;
				Profile.Instance().inContinue = false;
			}
			else if( result == (int)ConfirmResult.eNo )
			{
				StartCoroutine_Auto(ContinueMainmenu());
				enabled = false;
				Profile.Instance().inContinue = false;
			}
		}
	}

	public virtual void Main ()
	{
	}
}
