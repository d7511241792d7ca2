/*
 * Shows a yes/no prompt: it draws MyGUI's confirm flags at row y and turns each frame's keypad
 * input into confirmResult.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
[Serializable]
public class MyConfirmSelector : MyGUIElement
{
    public int y = 0;
    public int confirmResult = 1;
    public MyConfirmSelector(int _y)
    {
        this.confirmResult = 1;
        y = _y;
    }

    public override void UpdateInput()
    {
        // Reset every frame, so 2 means Confirm was pressed, 0 means Cancle, and 1 means neither
        // or both.
        this.confirmResult = 1;
        if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Confirm))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            this.confirmResult++;
        }

        if (KeyPadManager.Instance().GetKeyDown(GameButtonID.Cancle))
        {
            UISoundMgr.Instance().PlayButtonClicked();
            this.confirmResult--;
        }

    }

    public override void Draw()
    {
        MyGUI.Instance().DrawConfirmFlag(this.y);
    }

}
