/*
 * Manages the keypad-driven GUI through a single persistent instance holding a list of
 * MyGUIElements. Update calls UpdateInput on each enabled element, and OnGUI calls Draw on each
 * element that is not hidden. The component starts disabled, and KeyPadManager's Update switches
 * it on and off. It also loads four localized flag images through ResMgr, retrying every frame
 * until all four are present, and draws them for elements such as the confirm prompt.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;
[Serializable]
public class MyGUI : MonoBehaviour
{
    public GUIStyle customStyle = new GUIStyle();
    protected Texture2D[] flags = null;
    protected static MyGUI instance = null;
    protected Array myElements = new Array();
    protected bool isResLoaded = false;
    public static MyGUI Instance()
    {
        return instance;
    }

    public virtual void DrawFlag(MyGUIFlagType type, Vector2 pos)
    {
        GUI.Label(new Rect(pos.x, pos.y, this.flags[(int)type].width, this.flags[(int)type].height), this.flags[(int)type], this.customStyle);
    }

    public virtual void DrawConfirmFlag(int y)
    {
        // Yes is centred 100 pixels left of screen centre and No 100 pixels right; on an
        // 800-pixel-wide screen, a 120-pixel Yes flag starts at x = 400 - 60 - 100 = 240.
        GUI.Label(new Rect(Screen.width / 2 - this.flags[(int)MyGUIFlagType.eYes].width / 2 - 100, y, this.flags[(int)MyGUIFlagType.eYes].width, this.flags[(int)MyGUIFlagType.eYes].height), this.flags[(int)MyGUIFlagType.eYes], this.customStyle);
        GUI.Label(new Rect(Screen.width / 2 - this.flags[(int)MyGUIFlagType.eNo].width / 2 + 100, y, this.flags[(int)MyGUIFlagType.eNo].width, this.flags[(int)MyGUIFlagType.eNo].height), this.flags[(int)MyGUIFlagType.eNo], this.customStyle);
    }

    public virtual void ClearElements()
    {
        this.myElements.Clear();
    }

    public virtual void AddElement(MyGUIElement e)
    {
        this.myElements.Add(e);
    }

    public virtual void Awake()
    {
        Object.DontDestroyOnLoad(this.gameObject);
        instance = this;
        // Stays off until KeyPadManager reports the keypad ready, so before then no element gets
        // input or is drawn.
        this.enabled = false;
    }

    public virtual void Start()
    {
        this.LoadMLRes();
    }

    public virtual void Update()
    {
        if (!this.isResLoaded)
        {
            this.LoadMLRes();
        }

        IEnumerator elements = UnityRuntimeServices.GetEnumerator(this.myElements);
        while (elements.MoveNext())
        {
            MyGUIElement e = (MyGUIElement)elements.Current;
            // enabled gates input only, so a disabled element that is not hidden is still drawn in
            // OnGUI.
            if (!e.enabled)
            {
                continue;
            }

            e.UpdateInput();
        }

    }

    public virtual void OnGUI()
    {
        IEnumerator elements = UnityRuntimeServices.GetEnumerator(this.myElements);
        while (elements.MoveNext())
        {
            MyGUIElement e = (MyGUIElement)elements.Current;
            if (e.hidden)
            {
                continue;
            }

            e.Draw();
        }

    }

    public virtual void LoadMLRes()
    {
        if (this.flags == null)
        {
            // Sized for the four MyGUIFlagType entries loaded below.
            this.flags = new Texture2D[4];
        }

        this.flags[(int)MyGUIFlagType.eBack] = ResMgr.LoadRes("Back_XperiaPlay");
        this.flags[(int)MyGUIFlagType.eConfirm] = ResMgr.LoadRes("MainMenu_XperiaPlay_X-Confirm");
        this.flags[(int)MyGUIFlagType.eYes] = ResMgr.LoadRes("ConfirmQuit_Yes_XperiaPlay");
        this.flags[(int)MyGUIFlagType.eNo] = ResMgr.LoadRes("ConfirmQuit_No_XperiaPlay");
        // Becomes true only when all four loaded; until then Update calls this again each frame.
        this.isResLoaded = this.flags[(int)MyGUIFlagType.eBack] != null && this.flags[(int)MyGUIFlagType.eConfirm] != null && this.flags[(int)MyGUIFlagType.eYes] != null && this.flags[(int)MyGUIFlagType.eNo] != null;
    }

    public virtual void Main()
    {
    }

}
