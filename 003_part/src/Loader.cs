/*
 * Shows the screens that fetch the game's asset bundle and then open the MainMenu scene, either
 * loading it straight away or first asking to download it. Awake picks the bundle URL, loads the
 * GUI textures and decides whether to start loading at once or to show the download question.
 * OnGUI draws one screen per DownloadState, and its buttons start the loadAndCreate coroutine or
 * quit the application. loadAndCreate runs the request and starts UpdateProgress beside it; both
 * update shared fields that OnGUI reads on later frames. The loaded bundle is kept in a static
 * field that other code reads through Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Loader : MonoBehaviour
{
	/// <summary>
	/// Static and shared by all code that calls Load; it is set either in OnGUI on the local path
	/// or in loadAndCreate after a successful download.
	/// </summary>
	static public AssetBundle bundle;
	
	/// <summary>
	/// Static, so each call to loadAndCreate replaces the previous request; OnGUI, UpdateProgress
	/// and DrawProgressBar all read it, so they are only used after loadAndCreate has started.
	/// </summary>
	protected static WWW downloadWWW;
	protected float downloadProress = 0.0f;
	/// <summary>
	/// Set by UpdateProgress and polled each frame by OnGUI in the DownloadLocal state to move on
	/// to MainMenu.
	/// </summary>
	protected bool downloadFinished = false;
	
	protected static string downloadURL;
	/// <summary>
	/// DownloadLocal is the state for an already finished download; Awake switches to
	/// DownloadQuestion when no download is recorded.
	/// </summary>
	protected DownloadState state = DownloadState.DownloadLocal;
	
	protected static int CUR_BUNDLE_VER = 1;
	
	protected Texture2D loadingBG;
	protected Texture2D downloadQuestionT;
	protected Texture2D downloadSucceedT;
	protected Texture2D downloadFailedT;
	protected Texture2D noInternetT;
	protected Texture2D yesNT;
	protected Texture2D yesAT;
	protected Texture2D laterNT;
	protected Texture2D laterAT;
	protected Texture2D startNT;
	protected Texture2D startAT;
	
	protected Vector2 titlePos;
	protected Vector2 yesPos;
	protected Vector2 laterPos;
	protected Vector2 startPos;
	
	public Texture2D blackT;
	public GUIStyle downloadingStyle;
	
	protected float progressFinishedTime;
	
	public Texture2D barBG;
	public Texture2D bar;
	
	/// <summary>
	/// Full width of the fill bar in pixels; DrawProgressBar scales it by the download progress.
	/// </summary>
	protected int barWidth = 440;
	
	static public object Load(string path) 
	{
		// Returns null until a bundle has been loaded, so callers get null rather than an error.
		return !bundle ? null : (object)bundle.Load(path); 
	}
	
	public virtual void Awake()
	{
		string bigTag = "";
		// The screen size picks which bundle file is fetched, "_Big" or "_Normal".
		if(Global.IsBigScreen())
		{
			bigTag = "_Big";
		}
		else
		{
			bigTag = "_Normal";
		}
		
		if(Application.isEditor)
		{
			// In the editor the bundle is read from the AssetBundles folder next to the project's
			// Assets folder, not from the server.
			downloadURL = "file://" + Application.dataPath + "/../AssetBundles/AssetBundle" + bigTag + "_120628.unity3d";
		}
		else
		{
			downloadURL = "https://assets.example/assets/FBF/AssetBundle" + bigTag + "_120628.unity3d";
		}
		
		//download
		loadingBG			= ResMgr.LoadInnerRes("Loader/Downloader_Back") as Texture2D;
		downloadQuestionT 	= ResMgr.LoadInnerRes("Loader/Downloader_Download") as Texture2D;
		downloadSucceedT 	= ResMgr.LoadInnerRes("Loader/Downloader_Successful") as Texture2D;
		downloadFailedT 	= ResMgr.LoadInnerRes("Loader/Downloader_Interruption") as Texture2D;
		noInternetT 		= ResMgr.LoadInnerRes("Loader/Downloader_connection") as Texture2D;
		
		yesNT 				= ResMgr.LoadInnerRes("Loader/Downloader_Yes") as Texture2D;
		yesAT 				= ResMgr.LoadInnerRes("Loader/Downloader_Yes_Highlighted") as Texture2D;
		laterNT 			= ResMgr.LoadInnerRes("Loader/Downloader_Later") as Texture2D;
		laterAT 			= ResMgr.LoadInnerRes("Loader/Downloader_Later_Highlighted") as Texture2D;
		
		startNT 			= ResMgr.LoadInnerRes("Loader/Downloader_Start") as Texture2D;
		startAT 			= ResMgr.LoadInnerRes("Loader/Downloader_Start_Highlighted") as Texture2D;
		
		// Yes and Later are stacked 50 pixels apart; Start takes Yes's spot because the two never
		// appear on the same screen.
		yesPos 				= new Vector2(100, 300);
		laterPos 			= new Vector2(100, 350);
		startPos 			= new Vector2(100, 300);
		if(Global.IsBigScreen())
		{
			yesPos 			= new Vector2(300, 400);
			laterPos 		= new Vector2(300, 450);
			startPos 		= new Vector2(300, 400);
		}
		
		// A nonzero IsDownloadOK skips the question and starts loading while the state stays
		// DownloadLocal; loadAndCreate then leaves the state unchanged and does not show the
		// success screen.
		if(Profile.Instance().IsDownloadOK() != 0)
		{
			Debug.Log("Load local bundle");
			//if we don't need  to download we can load right awawy
			StartCoroutine(loadAndCreate());
		}
		else
		{
			this.state = DownloadState.DownloadQuestion;
		}
		
		// Keeps this object alive when a new scene loads, so the Loader is not destroyed.
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void OnGUI()
	{
		// The backdrop is drawn first on every frame, and each state draws its own screen over it.
		SimpleGUI.Label(new Vector2(0, 0), loadingBG);
		switch(state)
		{
		case DownloadState.DownloadLocal:
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackT);
			if(downloadFinished)
			{
				// Takes the bundle from the finished request and turns off this component so the
				// scene change is requested only once.
				bundle = downloadWWW.assetBundle;
				this.enabled = false;
				Application.LoadLevel("MainMenu"); 
			}
			break;
		case DownloadState.DownloadQuestion:
			// Centres the dialog image, e.g. a 300-pixel-wide image on a 480-pixel screen starts
			// at x = 90.
			SimpleGUI.Label(new Vector2((Screen.width - downloadQuestionT.width)/2, (Screen.height - downloadQuestionT.height)/2), downloadQuestionT);
			if(SimpleGUI.Button(yesPos, yesNT, yesAT))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				
				state = DownloadState.Downloading;
				StartCoroutine(loadAndCreate());
			}
			
			if(SimpleGUI.Button(laterPos, laterNT, laterAT))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				
				Application.Quit();
			}
			
			break;
		case DownloadState.Downloading:
			
			DrawProgressBar();
		
			GUI.Label(new Rect(Screen.width/2 - 200, Screen.height/2 + 30, 400, 50), "Downloading...", downloadingStyle);
			break;
		case DownloadState.NoInternet:
			SimpleGUI.Label(new Vector2((Screen.width - noInternetT.width)/2, (Screen.height - noInternetT.height)/2), noInternetT);
			if(SimpleGUI.Button(yesPos, yesNT, yesAT))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				
				state = DownloadState.Downloading;
				StartCoroutine(loadAndCreate());
			}
			
			if(SimpleGUI.Button(laterPos, laterNT, laterAT))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				
				Application.Quit();
			}
			break;
		case DownloadState.DownloadSucceed:		
			SimpleGUI.Label(new Vector2((Screen.width - downloadSucceedT.width)/2, (Screen.height - downloadSucceedT.height)/2), downloadSucceedT);
			if(SimpleGUI.Button(startPos, startNT, startAT))
			{
				UISoundMgr.Instance().PlayButtonClicked();
				
				this.enabled = false;
				Application.LoadLevel("MainMenu"); 
			}
			break;
		case DownloadState.DownloadFailed:
			SimpleGUI.Label(new Vector2((Screen.width - downloadFailedT.width)/2, (Screen.height - downloadFailedT.height)/2), downloadFailedT);
			break;
		}
	}
	
	public virtual IEnumerator UpdateProgress()
	{
		progressFinishedTime = 0.0f;
		// Checks the request every 0.5 s and leaves the loop once the request is done or its
		// progress reaches 1.
		while(!downloadWWW.isDone)
		{
			Debug.Log("Cur progress : " + downloadWWW.progress);
			if(downloadWWW.progress == 1)
			{
				if(progressFinishedTime == 0)
				{
					progressFinishedTime = Time.realtimeSinceStartup;
				}
				else
				{
					if(Time.realtimeSinceStartup - progressFinishedTime > 3)
					{
						break;
					}
				}
				break;
			}
			
			yield return new WaitForSeconds(0.5f);
		}
		
		// downloadFinished is only set when the profile already records a download, so it matters
		// for the DownloadLocal path; otherwise the request's state is only logged.
		if(Profile.Instance().IsDownloadOK() != 0)
		{
			downloadFinished = true;
		}
		else
		{
			Debug.Log("downloadWWW.isDone:" + downloadWWW.isDone);
			Debug.Log("downloadWWW.progress:" + downloadWWW.progress);
			Debug.Log("downloadWWW.assetBundle:" + downloadWWW.assetBundle);
		}
		
		Debug.Log("Cur progress : " + downloadWWW.progress);
	}
	
	public virtual IEnumerator loadAndCreate()
	{
		print("loadOrCreate");
		
		// Unity's cache is keyed by URL and version 2, so a bundle already cached under that
		// version is loaded without going to the network.
		downloadWWW = WWW.LoadFromCacheOrDownload(downloadURL, 2);
		// Runs beside this coroutine, which waits below until the request ends.
		StartCoroutine(UpdateProgress());
		
		yield return downloadWWW;
		
		Debug.Log("downloadWWW.error:" + downloadWWW.error);
		if(downloadWWW == null || downloadWWW.error != null || downloadWWW.assetBundle == null)
		{
			print("error in downloaded bundle : " + downloadWWW.error);
			state = DownloadState.NoInternet;
		}
		// An error, an unfinished request or progress below 1 is treated as a lost connection,
		// which offers Yes to retry or Later to quit.
		else if(!downloadWWW.isDone || downloadWWW.progress < 1)
		{
			state = DownloadState.NoInternet;
		}
		else
		{
			bundle = downloadWWW.assetBundle;
			
			// On the local path nothing is saved and no success screen is shown; OnGUI moves on
			// once UpdateProgress sets downloadFinished.
			if(state != DownloadState.DownloadLocal)
			{
				Profile.Instance().SetDownloadState(1);
				Profile.Instance().Save();
				
				state = DownloadState.DownloadSucceed;
			}
		}
	}
	
	public virtual void DrawProgressBar()
	{
		Vector2 pos = new Vector2((Screen.width - barBG.width)/2, (Screen.height - barBG.height)/2);
		GUI.DrawTexture(new Rect(pos.x, pos.y, barBG.width, barBG.height), barBG);
		// The bar starts at the left edge of a centred barWidth area and grows with progress, e.g.
		// 440 × 0.5 draws 220 pixels.
		GUI.DrawTexture(new Rect((Screen.width - barWidth)/2, (Screen.height - bar.height)/2, barWidth * downloadWWW.progress, bar.height), bar);
	}
	
	public virtual void Main()
	{
	}
}
