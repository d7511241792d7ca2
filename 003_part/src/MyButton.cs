/*
 * Represents a single image button owned by a button group. Its state picks between a normal and a
 * selected texture, and Press plays the click sound and sends its press message, with the button
 * id, to a target GameObject. Disabled buttons are drawn at quarter opacity.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class MyButton
{
    public static GUIStyle customStyle = new GUIStyle();
    public Vector2 pos = Vector2.zero;
    public MyButtonState state = MyButtonState.Normal;
    /// <summary>
    /// Index 0 is the normal texture and index 1 the selected texture.
    /// </summary>
    public Texture2D[] btnTexs = new Texture2D[2];
    public int id = -1;
    /// <summary>
    /// Disable clears this, and MyButtonGroup's navigation skips buttons with it false.
    /// </summary>
    public bool enabled = true;
    public Texture2D curtex;
    public bool canNavigate;
    public GameObject target;
    public string pressMsg;
    public string leftMsg;
    public string rightMsg;
    public MyButton(GameObject t, int bid, Texture2D normalt, Texture2D acitivet, Vector2 p)
    {
        this.pos = Vector2.zero;
        this.state = MyButtonState.Normal;
        this.btnTexs = new Texture2D[2];
        this.id = -1;
        this.enabled = true;
        target = t;
        this.id = bid;
        this.btnTexs[0] = normalt;
        this.btnTexs[1] = acitivet;
        this.pos = p;
        this.curtex = normalt;
    }

    public virtual void SetEventMsg(string nmsg, string l, string r)
    {
        pressMsg = nmsg;
        leftMsg = l;
        rightMsg = r;
    }

    public virtual void Select()
    {
        this.state = MyButtonState.Selected;
        this.curtex = this.btnTexs[1];
    }

    public virtual void Deselect()
    {
        this.state = MyButtonState.Normal;
        this.curtex = this.btnTexs[0];
    }

    public virtual void Press()
    {
        UISoundMgr.Instance().PlayButtonClicked();
        if (this.pressMsg.Length > 0)
        {
            // DontRequireReceiver lets the message go unhandled without an error; a receiver gets
            // id as its argument.
            this.target.SendMessage(this.pressMsg, this.id, SendMessageOptions.DontRequireReceiver);
        }

    }

    public virtual void Disable()
    {
        this.enabled = false;
        this.state = MyButtonState.Disabled;
        // A disabled button shows the normal texture, which Draw then dims.
        this.curtex = this.btnTexs[0];
    }

    public virtual void Enable()
    {
        this.enabled = true;
        this.state = MyButtonState.Normal;
        this.curtex = this.btnTexs[0];
    }

    public virtual void Draw()
    {
        if (this.curtex)
        {
            float alpha = 1;
            Color color = GUI.color;
            color.a = alpha;
            GUI.color = color;
            if (this.state == MyButtonState.Disabled)
            {
                float disabledAlpha = 0.25f;
                Color disabledColor = GUI.color;
                disabledColor.a = disabledAlpha;
                GUI.color = disabledColor;
            }

            // The rect sits at pos and takes its size from whichever texture is current.
            GUI.Label(new Rect(this.pos.x, this.pos.y, this.curtex.width, this.curtex.height), this.curtex, customStyle);
            // Alpha is reset to 1 rather than to its value before Draw, so later GUI calls draw
            // fully opaque.
            float restoreAlpha = 1;
            Color restoreColor = GUI.color;
            restoreColor.a = restoreAlpha;
            GUI.color = restoreColor;
        }

    }

}
