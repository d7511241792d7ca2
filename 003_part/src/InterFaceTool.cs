/*
 * Immediate-mode GUI helpers that work with either a keypad or the mouse. SimpleButtonGroup keeps
 * parallel lists of position, normal texture, active texture and message, filled by AddBtn; with a
 * keypad, UpdateButtons moves a wrapping selection that DrawButtons highlights, otherwise
 * DrawButtons draws clickable buttons. Both routes end in PressButton, which sends the stored
 * message name to the object given to Init, so Init must come before any press. SimpleBackButton
 * does the same for one back message, and SimpleGUI wraps single labels and buttons on a shared
 * style.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SimpleButtonGroup
{
    /// <summary>
    /// Parallel lists: entry i of each belongs to button i.
    /// </summary>
    protected Array btnPos = new Array(); // Vector2
    protected Array btnNT = new Array(); // Texture2D
    protected Array btnAT = new Array(); // Texture2D
    protected Array msg = new Array();
    protected int selectedID=0;
    protected GUIStyle customStyle= new GUIStyle();
	public bool isBtnGroupV=true;
	protected bool enabled = true;
	protected GameObject target = null; 
	
	public virtual void Init(GameObject _t)
	{
		target = _t;
	}
	
	public virtual void AddBtn(Vector2 pos, Texture2D nt, Texture2D at, string _msg)
	{
		btnPos.Add(pos);
		btnNT.Add(nt);
		btnAT.Add(at);
		msg.Add(_msg);
	}
	
	public virtual void UpdateButtons()
	{
		// isBtnGroupV selects whether up/down or left/right move the selection.
		if( KeyPadManager.IsKeyPadReady() && btnPos.length > 0 && enabled == true )
		{
			if( KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Down) && isBtnGroupV == true
			   || KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Right) && isBtnGroupV == false )
				selectedID = (selectedID+1)%btnPos.length;
			if( KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Up) && isBtnGroupV == true
			   || KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Left) && isBtnGroupV == false )
				selectedID = (selectedID-1+btnPos.length)%btnPos.length;
			if( KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm) )
				PressButton(selectedID);
		}
	}

	public virtual void DrawButtons()
	{
		int clickedIndex = -1;
		Vector2 p;
		Texture2D nt=null, at=null, t;
		
		if( KeyPadManager.IsKeyPadReady() )
		{
			t = null;
			for (int i=0; i<btnPos.length; ++i)
			{
				p = (Vector2)btnPos[i];
				nt = (Texture2D)btnNT[i];
				if( selectedID == i)
					t = (Texture2D)btnAT[i];
				else
					t = (Texture2D)btnNT[i];
				
				// The rectangle uses the normal texture's size even when the active texture is
				// drawn.
				GUI.Label(new Rect(p.x, p.y, nt.width, nt.height), t, customStyle);
			}
		}
		else
		{
			for (int i=0; i<btnPos.length; ++i)
			{
				p = (Vector2)btnPos[i];
				nt = (Texture2D)btnNT[i];
				at = (Texture2D)btnAT[i];
				
				Utility.SetButtonTex(customStyle, nt, at);
				if (GUI.Button(new Rect(p.x, p.y, nt.width, nt.height), string.Empty, customStyle))
				{
					// Only the first clicked button is kept, and it is pressed after the loop so
					// the shared style is cleared first.
					if( clickedIndex == -1 )
						clickedIndex = i;
				}
			}
			Utility.SetButtonTex(customStyle, null, null);
			if (clickedIndex != -1)
				PressButton(clickedIndex);
		}
	}
	
	public virtual void PressButton(int i)
	{
		// The message name is invoked on target through SendMessage.
		target.SendMessage((string)msg[i]);
	}
}


[System.Serializable]
public class SimpleBackButton
{
	protected GameObject target= null;
	protected string backMsg;
	protected GUIStyle customStyle= new GUIStyle();
	protected Texture2D backNT;
	protected Texture2D backAT;
	
	public virtual void Init(GameObject t, string backmsg)
	{
		target = t;
		backMsg = backmsg;
	}
	
	public virtual void UpdateButtons()
	{
		// Only the keypad cancel key triggers here; mouse clicks are handled in DrawButtons.
		if( KeyPadManager.IsKeyPadReady() && KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle) )
			target.SendMessage(backMsg);
	}
	
	public virtual void DrawButtons()
	{
		if( KeyPadManager.IsKeyPadReady() )
			MyGUI.Instance().DrawFlag(MyGUIFlagType.eBack, new Vector2(10,10));
		else
		{
			Utility.SetButtonTex(customStyle,backNT,backAT);
			// Placed at (10,10), where the keypad mode draws its back flag.
			if (GUI.Button(new Rect(10, 10, backNT.width, backNT.height), string.Empty, customStyle))
				target.SendMessage(backMsg);
			Utility.SetButtonTex(customStyle,null,null);
		}
	}
}


[System.Serializable]
public class SimpleGUI {
    public static GUIStyle customStyle = new GUIStyle();

	public static void Label(Vector2 p, Texture2D tex){
		// Textures are cleared so a previous Button call's textures do not style the label.
		Utility.SetButtonTex(customStyle, null, null);
		GUI.Label( new Rect(p.x, p.y, tex.width, tex.height), tex, customStyle);
	}

    public static bool Button(Vector2 p, Texture2D nt, Texture2D at){
		Utility.SetButtonTex(customStyle, nt, at);
		bool clicked = GUI.Button(new Rect(p.x, p.y, nt.width, nt.height), string.Empty, customStyle);
		// Resetting the shared static style keeps one call's textures from leaking into the next.
		Utility.SetButtonTex(customStyle, null, null );
		return clicked;
	}

	public virtual void Main(){}
}
