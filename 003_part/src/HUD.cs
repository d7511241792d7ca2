/*
 * A two-player fight HUD holding two life bars, optional power bars, two portraits and a countdown
 * label, reached through a static, lazily resolved instance. Callers feed it state through Init,
 * SetPortrait, SetPlayerDamage and SetCountDown, and DrawGUI renders it during a GUI pass. DrawGUI
 * reads both portrait textures, so SetPortrait must have run for each player first.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class HUD : MonoBehaviour
{

    public GUIText countDown; // 倒计时字体
    public LifeBar lifebar1; // 玩家1生命条
    public LifeBar lifebar2; // 玩家2生命条
    public GUITexture portrait1; // 玩家1头像
    public GUITexture portrait2; // 玩家2头像

    protected static HUD instance; // HUD对象
    static protected Vector2 portraitOffset = new Vector2(10, 43); // 血条和头像偏移
    protected Texture lPortrait; // 玩家1头像
    protected Texture rPortrait; // 玩家2头像

    protected float countDownTimer; // 倒计时

    public bool showPowerBar = false; // 显示怒气条

    public PowerSystem[] powerSystems = new PowerSystem[2]; // 两个玩家的怒气条

    public Texture2D winCountTex; // 胜利回合数图
    public Texture2D roundCountTex; // 回合数图
    protected bool needShowRoundCount = true; // 需要显示回合数


    public virtual void Awake()
    {
        useGUILayout = false;
    }

    public static HUD Instance()
    {
        // Resolution order is the scene object named "HUD", else a clone of the Resources prefab
        // "Prefabs/HUD"; if that object lacks a HUD component, instance stays null and the lookup
        // repeats on the next call.
        if (!instance)
        {
            GameObject newHUD = GameObject.Find("HUD");
            if (!newHUD)
            {
                GameObject HUDPrototype = (GameObject)Resources.Load("Prefabs/HUD");
                newHUD = (GameObject)GameObject.Instantiate(HUDPrototype);
                Debug.Log("here");
            }
            instance = newHUD.GetComponent(typeof(HUD)) as HUD;
        }

        return instance;
    }

    public virtual void Init(int hp1, int hp2) 
    {
        if (!lifebar1 || !lifebar2)
        {
            Debug.LogError("The life bar is missing!");
            return;
        }

        // portraitOffset is static, so setting y to 48 here holds for every later draw and is not
        // reset to 43.
        if (Global.IsBigScreen())
            portraitOffset.y = 48;

        lifebar1.Init(hp1, true);
        lifebar2.Init(hp2, false);
    }

    public virtual void SetPortrait(PlayerID player, string portraitpath) 
    {
        string path = portraitpath;
        // && binds tighter than ||, so each player checks only its own zombie flag; e.g. a zombie
        // P1 with path "Hero" loads "HeroZombieLeft_HUD".
        if (player == PlayerID.PID_P1 && Global.instance.IsP1Zombie() || player == PlayerID.PID_P2 && Global.instance.IsP2Zombie())
            path = path + "Zombie";
        if (player == PlayerID.PID_P1) lPortrait = ResMgr.LoadRes(path + "Left_HUD");
        else rPortrait = ResMgr.LoadRes(path + "Right_HUD");
    }

    // 显示玩家受伤波动
    public virtual void SetPlayerDamage(PlayerID player, float damage, bool showdamage) 
    {
        // Any player that is not P1 goes to the second life bar.
        if (player == PlayerID.PID_P1) lifebar1.GetDamage(damage, showdamage);
        else lifebar2.GetDamage(damage, showdamage);
    }

    // 更新倒计时信息
    public virtual void SetCountDown(float t) 
    {
        countDownTimer = t;
    }

    public virtual void DrawGUI() 
    {
        lifebar1.DrawGUI();
        lifebar2.DrawGUI();

        if (showPowerBar)
        {
            for (int i = 0; i < 2; ++i)
                if (powerSystems[i] != null)
                    powerSystems[i].DrawPowerBar();
        }
        
        
        // "f2" gives two decimals, so 12.5 shows as "12.50".
        countDown.text = countDownTimer.ToString("f2");
        GUI.DrawTexture(new Rect(0, portraitOffset.y, lPortrait.width, lPortrait.height), lPortrait);
        // The right portrait is placed so its right edge meets the screen edge.
        GUI.DrawTexture(new Rect(Screen.width - rPortrait.width, portraitOffset.y, rPortrait.width, rPortrait.height), rPortrait);
    }

    // 显示胜利回合数
    public virtual void ShowRoundCount(bool show) 
    {
        needShowRoundCount = show;
    }

    // 显示胜利回合数
    public virtual void DisplayWinCount(int win, int all, bool atleft) 
    {
        // Example with win 1, all 3: the left side draws at x 189, 169, 149, and the right side
        // draws at 275, 295, 315; only the first slot gets the win texture.
        Vector2 screenpos = new Vector2(0, 48);
        float step = -20;
        if (atleft)
            screenpos.x = 189;
        else
        {
            screenpos.x = 275;
            step = -step;
        }
        
        for (int i = 0; i < all; ++i)
        {
            if (i < win)
                GUI.DrawTexture(new Rect(screenpos.x, screenpos.y, winCountTex.width, winCountTex.height), winCountTex);
            else
                GUI.DrawTexture(new Rect(screenpos.x, screenpos.y, roundCountTex.width, roundCountTex.height), roundCountTex);
            screenpos.x += step;
        }
    }

    // 显示倒计时
    public virtual void ShowCountDown(bool show) 
    {
        countDown.enabled = show;
    }

    public virtual void ShowPortrait(bool show) 
    {
        portrait1.enabled = show;
        portrait2.enabled = show;
    }


    public virtual void Main()
    {
    }


}
