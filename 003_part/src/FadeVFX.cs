/*
 * Creates on demand a single object that draws a black screen-covering texture through OnGUI. Its
 * GUI alpha moves from opaque to clear for a fade-in, or from clear to opaque for a fade-out, over
 * fadeInterval seconds. fadeType is static and shared. With NoFade the texture is drawn at the
 * current GUI.color unchanged.
 */
using System;

[Serializable]
public class FadeVFX : UnityEngine.MonoBehaviour
{
	protected	 UnityEngine.Texture2D tex;
	protected static FadeVFX instance;
	protected	 float fadeStartTime;
	protected	 float fadeInterval;
	
	public FadeVFX()
	{
		fadeInterval = 1;
	}

	protected static FadeType fadeType = FadeType.NoFade;

	public static FadeVFX Instance()
	{
		// Unity's bool conversion is false for a null or destroyed object, so a destroyed instance
		// is replaced by a fresh GameObject.
		if( !instance )
		{
			var go = new UnityEngine.GameObject("FadeVFX");
			instance = (FadeVFX)go.AddComponent(typeof(FadeVFX));
		}
		
		return instance;
	}

	public virtual void Awake()
	{
		// Engine objects can't be made in a MonoBehaviour's constructor, so the texture is made here.
		tex = new UnityEngine.Texture2D(1, 1);
		tex.SetPixel(0, 0, UnityEngine.Color.black);
		tex.Apply();
	}

	public virtual void OnGUI ()
	{
		if( fadeType == FadeType.FadeIn  )
		{
			// Lerp clamps its factor, so one second after StartFadeIn alpha stays at 0 and the
			// overlay is invisible.
			var lerp = UnityEngine.Mathf.Lerp (1, 0, (UnityEngine.Time.time - fadeStartTime) / fadeInterval);
			var color = UnityEngine.GUI.color;
			color.a = lerp;
			UnityEngine.GUI.color = color;
		}
		else if( fadeType == FadeType.FadeOut )
		{
			var lerp = UnityEngine.Mathf.Lerp (0, 1, (UnityEngine.Time.time - fadeStartTime) / fadeInterval);
			var color = UnityEngine.GUI.color;
			color.a = lerp;
			UnityEngine.GUI.color = color;
		}

		// The rectangle is a fixed 480x320 and does not follow Screen size.
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, 480, 320), tex);
	}

	public virtual void StartFadeIn()
	{
		fadeType = FadeType.FadeIn;
		fadeStartTime = UnityEngine.Time.time;
		// Enabling lets OnGUI run again after any earlier disable.
		enabled = true;
	}

	public virtual void StartFadeOut()
	{
		fadeType = FadeType.FadeOut;
		fadeStartTime = UnityEngine.Time.time;
		enabled = true;
	}

	public virtual void Main ()
	{
	}
}
