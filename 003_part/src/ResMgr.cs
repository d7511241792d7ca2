/*
 * Loads assets with fallbacks for screen resolution and language. A name is tried with both the
 * resolution and language suffixes, then with the language suffix only, then with the resolution
 * suffix only, then bare. The language suffix is rebuilt from the profile on every call, while the
 * resolution suffix is chosen once and cached in pre1. LoadRes goes through Loader and returns a
 * Texture2D; LoadInnerRes goes through Resources.Load and returns the Object as found.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
[Serializable]
public class ResMgr
{
    /// <summary>
    /// Holds the language suffix, '_' followed by the profile's ML type, which each load call
    /// resets.
    /// </summary>
    public static string pre0 = string.Empty;
    /// <summary>
    /// Holds the resolution suffix, filled on the first load and kept from then on, so it does not
    /// follow later resolution changes.
    /// </summary>
    public static string pre1 = string.Empty;
    public static string[] splitTokken = new string[] {"/"};
    public static Texture2D LoadRes(string path)
    {
        string[] split = path.Split(splitTokken, StringSplitOptions.RemoveEmptyEntries);
        // Only the last path segment is looked up: 'Menu/Back' becomes 'Back', and a trailing
        // slash is ignored because empty entries are dropped.
        path = split[split.Length - 1];
        pre0 = "_" + Profile.Instance().GetMLType();
        if (pre1 == string.Empty)
        {
            ResolutionType rt = Global.GetResType();
            if (rt == ResolutionType.R800x480)
            {
                pre1 = "_800x480";
            }
            else
            if (rt == ResolutionType.R854x480)
            {
                pre1 = "_854x480";
            }
            else
            if (rt == ResolutionType.R1024x600)
            {
                pre1 = "_1024x600";
            }
            else
            {
                // Any other resolution type falls back to the 1024x600 assets.
                pre1 = "_1024x600";
            }

        }

        // At 854x480, for example, 'Back' is first tried as 'Back_854x480' followed by the
        // language suffix.
        object resObj = Loader.Load(path + pre1 + pre0);
        Texture2D tex;
        if (RuntimeServices.ToBool(resObj))
        {
            object tempCast1 = resObj;
            if (!(resObj is Texture2D))
            {
                // A result that is not a Texture2D is coerced through the Boo runtime before the
                // cast.
                tempCast1 = RuntimeServices.Coerce(tempCast1, typeof(Texture2D));
            }

            tex = (Texture2D)tempCast1;
        }
        else
        {
            resObj = Loader.Load(path + pre0);
            if (RuntimeServices.ToBool(resObj))
            {
                object tempCast2 = resObj;
                if (!(resObj is Texture2D))
                {
                    tempCast2 = RuntimeServices.Coerce(tempCast2, typeof(Texture2D));
                }

                tex = (Texture2D)tempCast2;
            }
            else
            {
                resObj = Loader.Load(path + pre1);
                if (RuntimeServices.ToBool(resObj))
                {
                    object tempCast3 = resObj;
                    if (!(resObj is Texture2D))
                    {
                        tempCast3 = RuntimeServices.Coerce(tempCast3, typeof(Texture2D));
                    }

                    tex = (Texture2D)tempCast3;
                }
                else
                {
                    // The bare name is the last try, and its result is not checked before the
                    // cast.
                    resObj = Loader.Load(path);
                    object tempCast4 = resObj;
                    if (!(resObj is Texture2D))
                    {
                        tempCast4 = RuntimeServices.Coerce(tempCast4, typeof(Texture2D));
                    }

                    tex = (Texture2D)tempCast4;
                }

            }

        }

        return tex;
    }

    public static Object LoadInnerRes(string path)
    {
        pre0 = "_" + Profile.Instance().GetMLType();
        if (pre1 == string.Empty)
        {
            ResolutionType rt = Global.GetResType();
            if (rt == ResolutionType.R800x480)
            {
                pre1 = "_800x480";
            }
            else
            if (rt == ResolutionType.R854x480)
            {
                pre1 = "_854x480";
            }
            else
            if (rt == ResolutionType.R1024x600)
            {
                pre1 = "_1024x600";
            }
            else
            {
                pre1 = "_1024x600";
            }

        }

        // Unlike LoadRes, this keeps the full path, which Resources.Load reads relative to a
        // Resources folder.
        Object res = Resources.Load(path + pre1 + pre0);
        Object resObj;
        if (res)
        {
            resObj = res;
        }
        else
        {
            res = Resources.Load(path + pre0);
            if (res)
            {
                resObj = res;
            }
            else
            {
                res = Resources.Load(path + pre1);
                if (res)
                {
                    resObj = res;
                }
                else
                {
                    res = Resources.Load(path);
                    resObj = res;
                }

            }

        }

        return resObj;
    }

    public virtual void Main()
    {
    }

}
