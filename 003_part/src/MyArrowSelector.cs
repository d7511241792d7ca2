/*
 * Shows a pair of left and right arrow images that follow the keypad's Left and Right buttons.
 * Each image switches to its active texture while held, and a message is sent to the target when
 * the button is released.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class MyArrowSelector : MyGUIElement
{
    public static GUIStyle customStyle = new GUIStyle();
    public Texture2D leftNT;

    public Texture2D leftAT;

    public Texture2D rightNT;

    public Texture2D rightAT;

    public Rect leftP;

    public Rect rightP;

    public bool leftPressed = false;

    public bool rightPressed = false;

    public GameObject target;

    public string lmsg;

    public string rmsg;

    /// <summary>
    /// lt and rt each need at least two textures: index 0 is shown normally and index 1 while
    /// pressed.
    /// </summary>
    public MyArrowSelector(GameObject tar, Rect lp, Texture2D[] lt, string ls, Rect rp, Texture2D[] rt, string rs)
    {
        this.target = tar;
        this.leftNT = lt[0];
        this.leftAT = lt[1];
        this.leftP = lp;
        this.lmsg = ls;
        this.rightNT = rt[0];
        this.rightAT = rt[1];
        this.rmsg = rs;
        this.rightP = rp;
    }

    /// <summary>
    /// MyGUI runs this each frame while the element is enabled; Draw then reads the held flags set
    /// here.
    /// </summary>
    public override void UpdateInput()
    {
        this.leftPressed = KeyPadManager.Instance().GetKey(KeyPadButtonID.Left);
        this.rightPressed = KeyPadManager.Instance().GetKey(KeyPadButtonID.Right);
        // Messages fire on release rather than on press, once for each release.
        if (KeyPadManager.Instance().GetKeyUp(KeyPadButtonID.Left))
        {
            this.target.SendMessage(this.lmsg);
        }

        if (KeyPadManager.Instance().GetKeyUp(KeyPadButtonID.Right))
        {
            this.target.SendMessage(this.rmsg);
        }

    }

    public override void Draw()
    {
        GUI.Label(this.leftP, this.leftPressed? this.leftAT : this.leftNT, customStyle);
        GUI.Label(this.rightP, this.rightPressed? this.rightAT : this.rightNT, customStyle);
    }

}
