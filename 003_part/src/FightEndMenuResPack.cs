/*
 * Holds a normal and a highlighted texture for each of the six after-fight buttons, assignable in
 * the inspector. It has no logic of its own.
 */
using System;

[Serializable]
public class FightEndMenuResPack : UnityEngine.MonoBehaviour
{
	public	 UnityEngine.Texture2D retryTex;
	public	 UnityEngine.Texture2D retryTexActive;
	public	 UnityEngine.Texture2D continueTex;
	public	 UnityEngine.Texture2D continueTexActive;
	public	 UnityEngine.Texture2D quitTex;
	public	 UnityEngine.Texture2D quitTexActive;
	public	 UnityEngine.Texture2D newFightTex;
	public	 UnityEngine.Texture2D newFightTexActive;
	public	 UnityEngine.Texture2D reselectTex;
	public	 UnityEngine.Texture2D reselectTexActive;
	public	 UnityEngine.Texture2D uploadtTex;
	public	 UnityEngine.Texture2D uploadtTexActive;
	
	public virtual void Main ()
	{
	}
}
