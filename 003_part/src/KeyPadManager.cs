/*
 * Wraps Unity's Input so game code can ask for keypad buttons by ID. A KeyPadButtonID indexes
 * realCodeMap to find a Unity key or joystick button name, and a GameButtonID indexes gameKeyMap
 * to find its KeyPadButtonID. Awake registers the single instance, which survives scene loads, and
 * outside the editor leaves the component enabled only on the matched device model. Each Update
 * recomputes keypadIsReady, from the Q key in the editor or from the Android configuration's
 * navigationHidden field on device, and copies it onto MyGUI's enabled flag.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;
[Serializable]
public class KeyPadManager : MonoBehaviour
{
    protected static KeyPadManager instance = null;
    /// <summary>
    /// Indexed by (int)KeyPadButtonID: entries 0 to 7 are KeyCode values, and entries 8 to 11 are
    /// KeyCode values in the editor but joystick button name strings on device.
    /// </summary>
    protected Array realCodeMap = new Array();
    /// <summary>
    /// Indexed by (int)GameButtonID and holds two entries, so only GameButtonID values 0 and 1 map
    /// to a key.
    /// </summary>
    protected Array gameKeyMap = new Array();
    public static int NAVIGATIONHIDDEN_UNDEFINED = 0;
    public static int NAVIGATIONHIDDEN_NO = 1;
    public static int NAVIGATIONHIDDEN_YES = 2;
    public AndroidJavaObject currentConfig = null;
    public bool keypadIsReady = false;
    public Vector2 joystickPos = Vector2.zero;
    protected static bool isXperia = false;
    public static KeyPadManager Instance()
    {
        return instance;
    }

    public static bool IsKeyPadReady()
    {
        return (instance? instance.keypadIsReady : false);
    }

    public virtual void Awake()
    {
        Object.DontDestroyOnLoad(this.gameObject);
        instance = this;
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Kept so that Update can read navigationHidden from it each frame without calling back
        // into the activity.
        this.currentConfig = currentActivity.Call<AndroidJavaObject>("getResources", new object[] {}).Call<AndroidJavaObject>("getConfiguration", new object[] {});
        this.realCodeMap.Add(KeyCode.LeftArrow);
        this.realCodeMap.Add(KeyCode.RightArrow);
        this.realCodeMap.Add(KeyCode.UpArrow);
        this.realCodeMap.Add(KeyCode.DownArrow);
        this.realCodeMap.Add(KeyCode.LeftShift);
        this.realCodeMap.Add(KeyCode.RightShift);
        this.realCodeMap.Add(KeyCode.Pause);
        this.realCodeMap.Add(KeyCode.Return);
        if (Application.isEditor)
        {
            this.realCodeMap.Add(KeyCode.K);
            this.realCodeMap.Add(KeyCode.J);
            this.realCodeMap.Add(KeyCode.I);
            this.realCodeMap.Add(KeyCode.L);
        }
        else
        {
            this.realCodeMap.Add("joystick button 0");
            this.realCodeMap.Add("joystick button 1");
            this.realCodeMap.Add("joystick button 2");
            this.realCodeMap.Add("joystick button 3");
        }
        this.gameKeyMap.Add(KeyPadButtonID.Cross);
        this.gameKeyMap.Add(KeyPadButtonID.Circle);
        this.keypadIsReady = false;
        // The editor counts as the device too, so the keypad path can be exercised there.
        if ((SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800")) || Application.isEditor)
        {
            isXperia = true;
        }

        if (!Application.isEditor)
        {
            // Turning the component off stops Update, so on other devices keypadIsReady stays
            // false and MyGUI is never switched on from here.
            this.enabled = isXperia;
        }

    }

    public virtual void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                this.keypadIsReady = !this.keypadIsReady;
            }

        }
        else
        {
            // NAVIGATIONHIDDEN_NO means the navigation keys are exposed; YES and UNDEFINED both
            // count as not ready.
            if (this.currentConfig.Get<int>("navigationHidden") == NAVIGATIONHIDDEN_NO)
            {
                this.keypadIsReady = true;
            }
            else
            {
                this.keypadIsReady = false;
            }

        }

        MyGUI.Instance().enabled = this.keypadIsReady;
    }

    public virtual bool GetKeyDown(GameButtonID gamekey)
    {
        // This is a two-step lookup: for example, GameButtonID value 1 picks gameKeyMap[1],
        // Circle, and Circle's integer value then indexes realCodeMap.
        return this.GetKeyDown((KeyPadButtonID)this.gameKeyMap[(int)gamekey]);
    }

    public static bool IsXperia()
    {
        return isXperia;
    }

    public virtual bool GetKeyDown(KeyPadButtonID keycode)
    {
        if (Application.isEditor)
        {
            return Input.GetKeyDown((KeyCode)this.realCodeMap[(int)keycode]);
        }
        else
        {
            // Indexes 0 to 7 hold KeyCode values; above that the entry is a joystick button name,
            // so the string overload of Input is used.
            if ((int)keycode <= 7)
            {
                return Input.GetKeyDown((KeyCode)this.realCodeMap[(int)keycode]);
            }
            else
            {
                return Input.GetKeyDown((string)this.realCodeMap[(int)keycode]);
            }

        }

    }

    public virtual bool GetKeyUp(KeyPadButtonID keycode)
    {
        if (Application.isEditor)
        {
            return Input.GetKeyUp((KeyCode)this.realCodeMap[(int)keycode]);
        }
        else
        {
            // Uses the same index split as GetKeyDown.
            if ((int)keycode <= 7)
            {
                return Input.GetKeyUp((KeyCode)this.realCodeMap[(int)keycode]);
            }
            else
            {
                return Input.GetKeyUp((string)this.realCodeMap[(int)keycode]);
            }

        }

    }

    public virtual bool GetKey(KeyPadButtonID keycode)
    {
        if (Application.isEditor)
        {
            return Input.GetKey((KeyCode)this.realCodeMap[(int)keycode]);
        }
        else
        {
            // Uses the same index split as GetKeyDown.
            if ((int)keycode <= 7)
            {
                return Input.GetKey((KeyCode)this.realCodeMap[(int)keycode]);
            }
            else
            {
                return Input.GetKey((string)this.realCodeMap[(int)keycode]);
            }

        }

    }

    public virtual void Main()
    {
    }

}
