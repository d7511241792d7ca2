/*
 * Holds the current language as a static MLType, starting at MLType.EN.
 */
using System;
using System.Runtime.CompilerServices;
[Serializable]
public class MLManager
{
    public static MLType curML = MLType.EN;
    public virtual void Main()
    {
    }

}
