/*
 * Runs the opening logo sequence and then opens the language selection or Loader scene. Update
 * moves logoState from 0 to 3: fade the first logo in and out, play a movie, fade in an optional
 * second logo, then switch scenes.
 */
using UnityEngine;

[System.Serializable]
public class LogoScreen : MonoBehaviour
{	
	static public bool hasKoreanLogo = false;
	static public bool hasQuaravoLogo = false;
	
	protected float showRenvizaTime;
	protected float showRenvizaInterval = 2.2f;
	
	protected int logoState;
	
	public GUITexture koreanLogo;
	public GUITexture renvizaLogo;
	public GUITexture obtadorLogoBG;
	
	public virtual void Awake()
	{
		// Without the first logo the sequence starts at the movie.
		logoState = hasKoreanLogo ? 0 : 1;
		
		showRenvizaTime = Time.time;
		
		obtadorLogoBG.enabled = false;
	}
	
	public virtual void Start()
	{
		if(Global.IsBigScreen())
		{
			Texture2D tex = Resources.Load("Tex/Further Beyond Fighting_1024x600") as Texture2D;
			koreanLogo.texture = tex;
			// Centres the texture on the GUITexture's position, e.g. 1024×600 gives (-512, -300,
			// 1024, 600).
			koreanLogo.pixelInset = new Rect(- tex.width/2, - tex.height/2, tex.width, tex.height);
		}
	}
	
	public virtual void Update()
	{
		if(logoState == 0)
		{
			// Lerp clamps its factor, so the alpha reaches 1 after 2.2 s and stays there; the logo
			// fades out from 1 s past that and is hidden at 2 s, at an alpha of about 0.55.
			float alpha = Mathf.Lerp(0, 1, (Time.time - showRenvizaTime)/showRenvizaInterval);
			Color color = koreanLogo.color;
			color.a = alpha;
			koreanLogo.color = color;
			
			if(Time.time - showRenvizaTime - showRenvizaInterval >= 2)
			{
				logoState++;
				showRenvizaTime = Time.time;
				
				koreanLogo.enabled = false;
				obtadorLogoBG.enabled = true;
			}
			else if(Time.time - showRenvizaTime - showRenvizaInterval >= 1)
			{
				float fadeOutAlpha = Mathf.Lerp(1, 0, (Time.time - showRenvizaTime - showRenvizaInterval - 1)/showRenvizaInterval);
				Color color2 = koreanLogo.color;
				color2.a = fadeOutAlpha;
				koreanLogo.color = color2;
			}
		}
		
		// A separate if, so state 1 can run in the same frame that state 0 ends.
		if(logoState == 1)
		{
			iPhoneUtils.PlayMovie("logo.mp4", Color.black, iPhoneMovieControlMode.Hidden, iPhoneMovieScalingMode.Fill);
			
			obtadorLogoBG.enabled = false;
			
			logoState++;
			showRenvizaTime = Time.time;
		}
		else if(logoState == 2)
		{
			if(hasQuaravoLogo)
			{
				float alpha = Mathf.Lerp(0, 1, (Time.time - showRenvizaTime)/showRenvizaInterval);
				Color color = renvizaLogo.color;
				color.a = alpha;
				renvizaLogo.color = color;
			
				if(Time.time - showRenvizaTime - showRenvizaInterval >= 1)
				{
					logoState++;
					renvizaLogo.enabled = false;
				}
			}
			else
			{
				logoState++;
			}
		}
		else if(logoState == 3)
		{
			// Turning the component off stops Update from loading the scene again on later frames.
			this.enabled = false;
			
			if(Profile.Instance().GetMLType() == MLType.NotSet)
			{
				Application.LoadLevel("LanguageSelect");
			}
			else
			{
				Application.LoadLevel("Loader");
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
