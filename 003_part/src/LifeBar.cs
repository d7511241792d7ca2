/*
 * Draws one fighter's health bar and a trailing red damage bar at the top left or right of the
 * screen. Init must run first: it sets rects and speeds and makes writable copies of the bar
 * textures. GetDamage lowers current life at once, while damage life stays until StartDecrease
 * lets Update drain it toward current life. Every change rebuilds the copies by making the pixels
 * past the filled width transparent. In sparring mode, life regrows after a delay and is pushed
 * back to the matching player.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class LifeBar : MonoBehaviour
{
	protected bool atLeft = true;	
	//protected value
	protected float maxLife;
	protected float curLife;
	protected float damageLife;

	protected float keepDamageBarTime = 1.0f;	//it is easier to cut life bar to certain percentile
												//but wll be hard to user if life bar will reduce immediately 
	protected float damageReduceTimer;

	protected float getDamagerTime;
	public Texture lifebarTex_B;
	public Texture2D lifebarTex_F;
	public Texture2D lifebarTex_H;
	protected Texture2D realLFTex_F;
	protected Texture2D realLFTex_H;
	
	protected Rect fullBarRect;
	protected Rect lifeBarRect;
	protected Rect damageBarRect;

	//for neural M.U.G.E.N reduce style and will be overwrite by getDamagerTime
	protected bool normalReduceStyle = true;
	protected float recoverInterval = 1;
	protected float recoverTimer = 0;

	protected float damageReduceSpeed;
	protected float recoverSpeed;

	/// <summary>
	/// Static, so the big-screen width set in Init applies to every life bar.
	/// </summary>
	protected static float lifeBarMaxWidth = 365;

	protected bool inDecrease = false;


	public virtual void Awake()
	{
	}


	public virtual void Init(float maxlife, bool left)
	{
		Debug.Log("Init life");
		// On big screens the width and textures come from Resources; otherwise the inspector
		// textures are used.
		if( Global.IsBigScreen() )
		{
			lifeBarMaxWidth = 429;		
			if( left ) {
				lifebarTex_B = (Texture)Resources.Load("HUD_Big/HUDLeft_Back_1024x600");
				lifebarTex_F = (Texture2D)Resources.Load("HUD_Big/HUDLeft_Silver_1024x600");
				lifebarTex_H = (Texture2D)Resources.Load("HUD_Big/HUDLeft_Red_1024x600");
			}
			else {
				lifebarTex_B = (Texture)Resources.Load("HUD_Big/HUDRight_Back_1024x600");
				lifebarTex_F = (Texture2D)Resources.Load("HUD_Big/HUDRight_Silver_1024x600");
				lifebarTex_H = (Texture2D)Resources.Load("HUD_Big/HUDRight_Red_1024x600");
			}
		}

		maxLife = maxlife;
		curLife = maxLife;
		atLeft = left;
		// The red bar drains half of max life per second (full bar in 2 s); regeneration restores
		// a third per second (3 s).
		damageReduceSpeed = maxLife / 2.0f;
		recoverSpeed = maxLife / 3.0f;
		
		// set default value of rect
		int lifeBarX = 0;
		int lifeBarY = 10;
		
		if( atLeft )
		{			
			lifeBarX = 0;
			// The inner bars sit 2 and 3 pixels inside the background frame.
			fullBarRect = new Rect( lifeBarX, lifeBarY, lifebarTex_B.width, lifebarTex_B.height ); 
			damageBarRect = new Rect( lifeBarX + 2, lifeBarY + 3, lifeBarMaxWidth, lifebarTex_H.height );
			lifeBarRect = new Rect( lifeBarX + 2, lifeBarY + 3, lifeBarMaxWidth, lifebarTex_F.height );
		}
		else
		{					
			// The right-hand bar is anchored so its background ends at the screen's right edge.
			lifeBarX = Screen.width - lifebarTex_B.width;
			fullBarRect = new Rect( lifeBarX, lifeBarY, lifebarTex_B.width, lifebarTex_B.height ); 
			damageBarRect = new Rect( lifeBarX + 2, lifeBarY + 3, lifeBarMaxWidth, lifebarTex_H.height );
			lifeBarRect = new Rect( lifeBarX + 2, lifeBarY + 3, lifeBarMaxWidth, lifebarTex_F.height );
		}
		
		damageLife = maxLife;
		damageReduceTimer = 0;
		inDecrease = false;
		
		//need do copy Item
		realLFTex_F = new Texture2D( lifebarTex_F.width, lifebarTex_F.height );
		realLFTex_H = new Texture2D( lifebarTex_H.width, lifebarTex_H.height );
		realLFTex_F.SetPixels( lifebarTex_F.GetPixels() );
		realLFTex_F.Apply();
		realLFTex_H.SetPixels( lifebarTex_H.GetPixels() );
		realLFTex_H.Apply();
	}
	
	
	public virtual void Update()
	{
		if( inDecrease)
		{
			if( damageLife > curLife)
			{	
				damageLife -= damageReduceSpeed * Time.deltaTime;
				
				// Snaps to current life instead of overshooting, then ends the drain.
				if (damageLife <= curLife)
				{
					damageLife = curLife;
					inDecrease = false;
				}
				
				// update the left bar
				UpdateLifeBar();
			}
			else
			{
				// If the red bar is already at or below current life, the drain ends and the two
				// are aligned.
				inDecrease = false;//for dash and step decrease lid_bug_191
				damageLife = curLife;
			}
		}
		
		
		
		// GetDamage sets recoverTimer to recoverInterval, so regeneration waits one second after
		// the last hit.
		if( Global.instance && Global.instance.IsSparringMode() && curLife < maxLife )
		{
			recoverTimer -= Time.deltaTime;
			if( recoverTimer <=0 )
			{
				curLife += recoverSpeed * Time.deltaTime;
				
				// Keeps the red bar from sitting below the regrowing life bar.
				if( damageLife < curLife )
					damageLife = curLife;
				else
					damageLife -= recoverSpeed*Time.deltaTime;
					
				if( curLife > maxLife )
				{
					recoverTimer = 0;
					curLife = maxLife;
				}
				UpdateLifeBar();
				// The new life value goes to player 1 for the left bar and player 2 for the right.
				if(atLeft)
					GameManager.Instance().GetPlayer(PlayerID.PID_P1).RecoverHP(curLife);
				else
					GameManager.Instance().GetPlayer(PlayerID.PID_P2).RecoverHP(curLife);
			}
		}
	}
	
	
	public virtual void DrawGUI()
	{
		//draw the live back ground picture
		GUI.DrawTexture(fullBarRect, lifebarTex_B);
		
		//draw the damage bar
		//draw damage bar before life bar cause that damage bar's fore ground is totally transparent
		//so the light dark edge will not overlap the widthchanging life bar's edge
		//will cause pretty wield result
		if( normalReduceStyle )		
			GUI.DrawTexture(damageBarRect, realLFTex_H);
		
		//draw the life bar
		GUI.DrawTexture(lifeBarRect, realLFTex_F);
	}
	
	public virtual void GetDamage( float damage, bool showdamage )
	{
		normalReduceStyle = showdamage;		
		// Does not move damageLife; the red bar only shrinks after StartDecrease.
		if( damageReduceTimer == 0 )
			damageReduceTimer = keepDamageBarTime;
		
		recoverTimer = recoverInterval;
		curLife -= damage;
		
		if( curLife < 0 )
			curLife = 0;
		
		// update the left bar
		UpdateLifeBar();
	}
	
	public virtual void UpdateLifeBar()
	{
		//update the left bar
		if( curLife > maxLife )
			curLife = maxLife;
		
		UpdateLifeBarTex();
	}
	
	public virtual void Recover( float hp )
	{
		curLife = hp;
		if( curLife > maxLife )
			curLife = maxLife;
		
		damageLife = curLife;
		UpdateLifeBar();
	}
	
	public virtual void StartDecrease()
	{
		inDecrease = true;	
	}
	
	public virtual bool IsInDecrease()
	{
		return inDecrease;
	}

	public virtual bool NeedDecrease()
	{
		return damageLife > curLife;
	}
	
	public virtual void UpdateLifeBarTex()
	{
		// Example: max 1000, current 600, width 365 gives 219 pixels.
		float curLifeWidth = lifeBarMaxWidth * curLife / maxLife;
		float damLifeWidth = lifeBarMaxWidth * damageLife / maxLife;
		
		if( curLifeWidth < 0 )
			curLifeWidth = 0;
		else if( curLifeWidth > lifeBarMaxWidth )
			curLifeWidth = lifeBarMaxWidth;
			
		if( damLifeWidth < 0 )
			damLifeWidth = 0;
		else if( damLifeWidth > lifeBarMaxWidth )
			damLifeWidth = lifeBarMaxWidth;
		
		int startX = 0, startXReal = 0;
		// A left bar clears pixels from the filled width to the end, so it shrinks toward the left
		// edge. A right bar clears from x 0, e.g. the leftmost 146 pixels at 600/1000, so it
		// shrinks toward the right edge.
		if( atLeft )
		{
			startX = (int)curLifeWidth;
			startXReal = (int)damLifeWidth;
		}
		else
		{
			startX = 0;
			startXReal = 0;
		}
		
		//for life bar light surface
		realLFTex_F.SetPixels( lifebarTex_F.GetPixels() );
		// The cleared width is cut to a whole number of pixels.
		Color [] tmpPixels = realLFTex_F.GetPixels( startX, 0, (int)(lifeBarMaxWidth - curLifeWidth) , realLFTex_F.height );
		for( int i = 0; i < tmpPixels.Length; i++ )
			tmpPixels[i].a = 0;
		
		realLFTex_F.SetPixels( startX, 0, (int)(lifeBarMaxWidth - curLifeWidth) , realLFTex_F.height, tmpPixels );
		
		realLFTex_F.Apply();
		
		//for life bar heavy surface
		realLFTex_H.SetPixels( lifebarTex_H.GetPixels() );
		tmpPixels = realLFTex_H.GetPixels( startXReal, 0, (int)(lifeBarMaxWidth - damLifeWidth) , realLFTex_H.height );
		for( int i = 0; i < tmpPixels.Length; i++ )
			tmpPixels[i].a = 0;
		
		realLFTex_H.SetPixels( startXReal, 0, (int)(lifeBarMaxWidth - damLifeWidth) , realLFTex_H.height, tmpPixels );
		
		realLFTex_H.Apply();
	}
	
	public virtual void Main(){}
}
