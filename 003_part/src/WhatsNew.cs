/*
 * Shows one feature page per NewFeaturePage value below Count and moves to the next page each time
 * the button is pressed. After the last page it loads the main menu.
 */
using UnityEngine;
public class WhatsNew : MonoBehaviour
{	
	protected int pageID;
	protected Texture2D pageTex;
	protected Texture2D nextNT;
	protected Texture2D nextAT;
	protected Vector2 nextPos;
	
	public void Awake()
	{
		pageTex = ResMgr.LoadRes("ML/WhatsNew/WhatsNew");

		nextNT = ResMgr.LoadRes("ML/WhatsNew/WhatsNew_Button");
		nextAT = ResMgr.LoadRes("ML/WhatsNew/WhatsNew_Button");
		
		nextPos = new Vector2(Screen.width - nextAT.width - 20, Screen.height - nextAT.height - 20);
	}

	public void Update()
	{
		
	}
	
	public void OnGUI()
	{
		SimpleGUI.Label(new Vector2((Screen.width - pageTex.width) / 2, 0), pageTex);
		if(SimpleGUI.Button(nextPos, nextNT, nextAT))
		{
			UISoundMgr.Instance().PlayButtonClicked();
			pageID++;
			if(pageID >= (int)NewFeaturePage.Count)
			{
				Application.LoadLevel("MainMenu");
			}
			else
			{
				// Page textures are loaded by enum member name, so each value below Count needs a
				// matching resource. With Count at 1, the first press goes straight to MainMenu.
				pageTex = ResMgr.LoadRes("ML/WhatsNew/" + (NewFeaturePage)pageID);
			}
		}
		
		
	}
}
