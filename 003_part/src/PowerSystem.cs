/*
 * Tracks a character's power from 0 to Max_Power and draws it as a two-stage HUD bar: bar 1 fills
 * over 0 to Level1_Power and bar 2 over Level1_Power to Level2_Power. Init loads the shared
 * textures, copies each bar into a per-instance mask, and can mirror the layout to the right edge.
 * Every change to the value rewrites the masks' alpha through UpdatePowerBar. While PowerUp1 is
 * active, UpdatePowrSystem drains power each frame and calls the owner's StopPowerUp at 0.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
[Serializable]
public class PowerSystem
{
    public static int Level1_Power = 500;
    public static int Level2_Power = 1000;
    /// <summary>
    /// Copied from Level2_Power when the type initializes, so later changes to Level2_Power do not
    /// move the cap.
    /// </summary>
    protected static int Max_Power = Level2_Power;
    protected static Texture2D Power_BG_Tex;
    protected static Texture2D Power_Bar1;
    protected static Texture2D Power_Bar2;
    /// <summary>
    /// The drain rate in power per second during PowerUp1. A frame drains whole points, and the
    /// fraction left over is carried into the next frame's drain.
    /// </summary>
    protected static float PowerUp1_DecreaseSpeed = -100.0f;
    protected float powerUp1Drain = 0;
    protected int curPowerValue = 0;
    protected bool showBarOnLeft = true;
    protected bool inPowerUp1 = false;
    protected Texture2D bar1AlphaMask;
    protected Texture2D bar2AlphaMask;
    protected GUIStyle customStyle = new GUIStyle();
    protected Rect barBGPos;
    protected Rect bar1Pos;
    protected Rect bar2Pos;
    protected Character master;
    public virtual void Init(Character ch, bool onleft)
    {
        Power_BG_Tex = (Texture2D)ResMgr.LoadInnerRes("Tex/HUD/PowerBar_BG");
        Power_Bar1 = (Texture2D)ResMgr.LoadInnerRes("Tex/HUD/PowerBar1");
        Power_Bar2 = (Texture2D)ResMgr.LoadInnerRes("Tex/HUD/PowerBar2");
        this.master = ch;
        this.bar1AlphaMask = null;
        this.bar2AlphaMask = null;
        // These are per-instance copies, because UpdatePowerBar overwrites their alpha while the
        // shared originals stay untouched.
        this.bar1AlphaMask = new Texture2D(Power_Bar1.width, Power_Bar1.height);
        this.bar1AlphaMask.SetPixels(Power_Bar1.GetPixels());
        this.bar1AlphaMask.Apply();
        this.bar2AlphaMask = new Texture2D(Power_Bar2.width, Power_Bar2.height);
        this.bar2AlphaMask.SetPixels(Power_Bar2.GetPixels());
        this.bar2AlphaMask.Apply();
        this.showBarOnLeft = onleft;
        this.inPowerUp1 = false;
        this.barBGPos = new Rect(100, 50, Power_BG_Tex.width, Power_BG_Tex.height);
        this.bar1Pos = new Rect(107, 61, this.bar1AlphaMask.width, this.bar1AlphaMask.height);
        this.bar2Pos = new Rect(215, 56, this.bar2AlphaMask.width, this.bar2AlphaMask.height);
        this.showBarOnLeft = onleft;
        if (!this.showBarOnLeft)
        {
            // Mirrors each rect about the screen: x becomes the same distance from the right edge,
            // and a negative width makes the rect extend leftward from there.
            this.barBGPos.x = Screen.width - this.barBGPos.x;
            this.barBGPos.width = -this.barBGPos.width;
            this.bar1Pos.x = Screen.width - this.bar1Pos.x;
            this.bar1Pos.width = -this.bar1AlphaMask.width;
            this.bar2Pos.x = Screen.width - this.bar2Pos.x;
            this.bar2Pos.width = -this.bar2AlphaMask.width;
        }

        UpdatePowerBar();
    }

    public virtual void UpdatePowerValue(int delta)
    {
        this.curPowerValue = Mathf.Clamp(this.curPowerValue + delta, 0, Max_Power);
        UpdatePowerBar();
    }

    public virtual void UpdatePowrSystem()
    {
        if (this.inPowerUp1)
        {
            // At 60 frames per second, a frame adds about -1.67: -1 is applied and -0.67 carried,
            // then the next frame reaches -2.33, applies -2 and keeps -0.33.
            this.powerUp1Drain += PowerUp1_DecreaseSpeed * Time.deltaTime;
            UpdatePowerValue((int)this.powerUp1Drain);
            this.powerUp1Drain -= (int)this.powerUp1Drain;
            // UpdatePowerValue clamps at 0, so the drain ends exactly there.
            if (this.curPowerValue == 0)
            {
                this.master.StopPowerUp();
                this.inPowerUp1 = false;
            }

        }

    }

    public virtual void DrawPowerBar()
    {
        GUI.DrawTexture(this.barBGPos, Power_BG_Tex);
        GUI.DrawTexture(this.bar1Pos, this.bar1AlphaMask);
        GUI.DrawTexture(this.bar2Pos, this.bar2AlphaMask);
    }

    public virtual bool IsLevel1Ready()
    {
        return this.curPowerValue >= Level1_Power;
    }

    public virtual bool IsLevel2Ready()
    {
        return this.curPowerValue >= Level2_Power;
    }

    public virtual void PowerUp1()
    {
        this.inPowerUp1 = true;
    }

    public virtual void PowerUp2()
    {
        this.curPowerValue = 0;
        UpdatePowerBar();
    }

    public virtual void StopPowerUp()
    {
        this.inPowerUp1 = false;
    }

    public virtual void UpdatePowerBar()
    {
        // Sets the column cutoff for bar 1. Power 250 with a 100-pixel bar gives 50, so columns 0
        // to 49 keep the source alpha and the rest turn transparent; above Level1_Power the cutoff
        // passes the width and the whole bar shows.
        float valueAlpha = (float)this.curPowerValue / Level1_Power * this.bar1AlphaMask.width;
        Color[] tmpAlphaCols = this.bar1AlphaMask.GetPixels();
        // Alpha is read from the untouched source texture each time, so columns hidden earlier
        // reappear when power rises.
        Color[] tmpGrayscaleCols = Power_Bar1.GetPixels();
        for (int y = 0; y < this.bar1AlphaMask.height; y++)
        {
            for (int x = 0; x < this.bar1AlphaMask.width; x++)
            {
                int id = x + y * this.bar1AlphaMask.width;
                tmpAlphaCols[id].a = x >= valueAlpha? 0 : tmpGrayscaleCols[id].a;
            }

        }

        this.bar1AlphaMask.SetPixels(tmpAlphaCols);
        this.bar1AlphaMask.Apply();
        tmpGrayscaleCols = Power_Bar2.GetPixels();
        // Below Level1_Power this is negative and bar 2 is fully transparent; power 750 with an
        // 80-pixel bar gives 0.5 * 80 = 40 visible columns.
        valueAlpha = (((float)this.curPowerValue - Level1_Power) / (Level2_Power - Level1_Power)) * this.bar2AlphaMask.width;
        tmpAlphaCols = this.bar2AlphaMask.GetPixels();
        for (int y = 0; y < this.bar2AlphaMask.height; y++)
        {
            for (int x = 0; x < this.bar2AlphaMask.width; x++)
            {
                int id = x + y * this.bar2AlphaMask.width;
                tmpAlphaCols[id].a = x >= valueAlpha? 0 : tmpGrayscaleCols[id].a;
            }

        }

        this.bar2AlphaMask.SetPixels(tmpAlphaCols);
        this.bar2AlphaMask.Apply();
    }

    public virtual void SetEnergy(int energy)
    {
        // The value is stored as given, without the clamp that UpdatePowerValue applies.
        this.curPowerValue = energy;
        UpdatePowerBar();
    }

    public virtual int GetEnergy()
    {
        return this.curPowerValue;
    }

    public virtual void Main()
    {
    }

}
