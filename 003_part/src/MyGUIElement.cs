/*
 * Base class for MyGUI's elements with no-op input and draw hooks; hidden controls drawing and
 * enabled controls input.
 */
using System;
using System.Runtime.CompilerServices;
[Serializable]
public class MyGUIElement
{
    public bool hidden = false;
    public bool enabled = true;
    public virtual void UpdateInput()
    {
    }

    public virtual void Draw()
    {
    }

    public virtual void Hide()
    {
        this.hidden = true;
    }

    public virtual void Show()
    {
        this.hidden = false;
    }

}
