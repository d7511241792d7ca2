/*
 * Runs a menu of MyButtons from the keypad. Buttons are queued with AddBtn after Init, and Start
 * moves them into myBtns and selects the first one. While the keypad is ready, Up and Down move
 * the selection with wrap-around, skipping disabled buttons, and Confirm presses the selected
 * button. Draw paints every button and then a selector image centred on the selected one.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class MyButtonGroup : MyGUIElement
{
    protected static GUIStyle customStyle = new GUIStyle();
    public Texture2D selector = null;
    public Vector2 selectorSize = Vector2.zero;
    /// <summary>
    /// AddBtn fills this staging list, which is emptied once Start copies it into myBtns.
    /// </summary>
    public Array btns = new Array();
    /// <summary>
    /// Stays null until Start runs with at least one queued button; EnableBtn, DisableBtn,
    /// UpdateInput and Draw all index it.
    /// </summary>
    public MyButton[] myBtns = null;
    public int selectedID = -1;
    public GameObject gameObj = null;
    public virtual void Init(GameObject obj)
    {
        this.gameObj = obj;
        this.selectedID = -1;
        this.btns.Clear();
    }

    public virtual void AddBtn(int id, Texture2D nt, Texture2D at, Vector2 p, GameObject target, string msg)
    {
        // The button's target is gameObj from Init, so press messages go to that object.
        MyButton btn = new MyButton(this.gameObj, id, nt, at, p);
        btn.SetEventMsg(msg, string.Empty, string.Empty);
        this.btns.Add(btn);
    }

    public virtual void EnableBtn(int i)
    {
        this.myBtns[i].Enable();
    }

    public virtual void DisableBtn(int i)
    {
        this.myBtns[i].Disable();
    }

    public virtual void Start()
    {
        if (this.btns.length > 0)
        {
            // Buttons added after this point stay in btns and are never drawn.
            this.myBtns = (MyButton[])this.btns.ToBuiltin(typeof(MyButton));
            this.btns.Clear();
            this.selectedID = 0;
            this.myBtns[this.selectedID].Select();
        }

    }

    public override void UpdateInput()
    {
        if (KeyPadManager.IsKeyPadReady())
        {
            if (this.myBtns.Length > 1)
            {
                int delta = 0;
                if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Up))
                {
                    delta++;
                }

                if (KeyPadManager.Instance().GetKeyDown(KeyPadButtonID.Down))
                {
                    delta--;
                }

                // Pressing Up and Down in the same frame cancels out to 0, which leaves the
                // selection alone.
                if (delta == 1)
                {
                    this.PreBtn();
                }
                else
                if (delta == -1)
                {
                    this.NextBtn();
                }

            }

            // After HideSelect, selectedID is -1 and no button is pressed.
            if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm) && this.selectedID != -1)
            {
                this.myBtns[this.selectedID].Press();
            }

        }

    }

    public override void Draw()
    {
        if (KeyPadManager.IsKeyPadReady())
        {
            MyButton[] buttons = this.myBtns;
            int buttonCount = buttons.Length;
            for (int i = 0; i < buttonCount; i++)
            {
                buttons[i].Draw();
            }

            if (this.selectedID != -1 && this.selector)
            {
                Vector2 pos = this.myBtns[this.selectedID].pos;
                Texture2D btnImage = this.myBtns[this.selectedID].btnTexs[0];
                // Half the normal texture's size locates the button's centre. For example, a
                // button at (100, 200) with a 64x32 texture and selectorSize (80, 40) gets a
                // selector rect at (92, 196).
                int w = btnImage ? btnImage.width / 2 : 0;
                int h = btnImage ? btnImage.height / 2 : 0;
                GUI.DrawTexture(new Rect(pos.x + w - this.selectorSize.x / 2, pos.y + h - this.selectorSize.y / 2, this.selectorSize.x, this.selectorSize.y), this.selector);
            }

        }

    }

    public virtual void NextBtn()
    {
        // Wraps to 0 past the end, and starting from selectedID -1 this gives 0.
        int next = (this.selectedID + 1) % this.myBtns.Length;
        while (!this.myBtns[next].enabled)
        {
            next = (next + 1) % this.myBtns.Length;
        }

        if (this.selectedID != -1)
            this.myBtns[this.selectedID].Deselect();
        this.selectedID = next;
        this.myBtns[this.selectedID].Select();
    }

    public virtual void PreBtn()
    {
        // Adding Length keeps the value non-negative before the modulo. With 4 buttons, selectedID
        // 0 gives 3, and -1 gives 2.
        int next = (this.selectedID - 1 + this.myBtns.Length) % this.myBtns.Length;
        while (!this.myBtns[next].enabled)
        {
            next = (next - 1 + this.myBtns.Length) % this.myBtns.Length;
        }

        if (this.selectedID != -1)
            this.myBtns[this.selectedID].Deselect();
        this.selectedID = next;
        this.myBtns[this.selectedID].Select();
    }

    public virtual void HideSelect()
    {
        if (this.selectedID != -1)
        {
            this.myBtns[this.selectedID].Deselect();
        }

        this.selectedID = -1;
    }

}
