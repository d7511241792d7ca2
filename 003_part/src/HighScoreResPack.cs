/*
 * Holds the high-score screen's textures as serialized fields on the UIResPack/HighScoreResPack
 * resource. HighScore.LoadResFromPack copies them one by one, reading the portrait arrays by
 * character index.
 */
using System;
using UnityEngine;

[Serializable]
public class HighScoreResPack : MonoBehaviour
{
    public Texture2D[] characterPortrait;
    public Texture2D[] characterUndeadPortrait;
    public Texture2D prePageTex;
    public Texture2D nextPageTex;
    public Texture2D changeNameTex;
    public Texture2D changeNameActiveTex;
    public Texture2D moreScoreTex;
    public Texture2D lineTex;
    public Texture2D topScoreTex;
    public Texture2D findTex;
    public Texture2D backButtonTex;
    public Texture2D backButtonTexActive;
    public Texture2D highlightLineTex;
}
