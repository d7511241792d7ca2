using UnityEngine;

/// <summary>
/// Music and click sounds that outlive scene loads through a static instance.
/// </summary>
public class UISoundMgr : MonoBehaviour
{
	public AudioSource uiBGM;
	public AudioSource uiClick;
	
	static public UISoundMgr instance;
	
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
		// The last UISoundMgr to wake replaces the static instance, and the one it replaces goes.
		if(instance && instance != this)
			Destroy(instance.gameObject);
		instance = this;
		
		if(!uiBGM || !uiClick || !uiBGM.clip || !uiClick.clip)
			Debug.LogError("The UI Sound is incomplete!"); 
	}
	
	static public UISoundMgr Instance()
	{
		// With no UISoundMgr woken, one is made with silent sources, so callers always get one.
		if(!instance)	// occur when a scene is separately run
		{
			GameObject go = new GameObject("UISoundMgr");
			instance = (UISoundMgr)go.AddComponent(typeof(UISoundMgr));
			instance.uiBGM = (AudioSource)go.AddComponent(typeof(AudioSource));
			instance.uiClick = (AudioSource)go.AddComponent(typeof(AudioSource));
		}
		
		return instance;
	}
	
	public void Start()
	{
		SetVolume(Profile.Instance().GetMusicVolume(), Profile.Instance().GetEffectVolume());
	}
	
	public void Update()
	{
		// The object is held at the origin in every scene but "test", where it may be moved.
		if(Application.loadedLevelName != "test" && transform.position != Vector3.zero)
		{
			transform.position = Vector3.zero;
		}
	}
	
	public void PlayBGM()
	{
		// Skipped while already playing so repeat calls do not restart the track.
		if(!uiBGM.isPlaying)
			uiBGM.Play();
	}
	
	public void StopBGM()
	{
		uiBGM.Stop();
    }
    
    public void PauseBGM()
    {
        uiBGM.Pause();
    }
	 
	public void PlayButtonClicked()
	{
		uiClick.Play();
	}
	
	public void StopAllSound()
	{
		uiBGM.Stop();
		uiClick.Stop();
	}
	
	public void SetVolume(float bgmvolume, float effectvolume)
	{
		uiBGM.volume = bgmvolume;
		uiClick.volume = effectvolume;
	}
}
