// Stand-in for the menu scenes reached from the main menu: What's New, About, Settings, character
// select, stage select and the survival checkpoints. Each builder makes only the objects and inspector
// references that the scene's script reads, with blank placeholder art; the rest comes from
// Resources.txt and the bundle.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterMenus()
    {
        Host.scenes["WhatsNew"] = WhatsNew;
        Host.scenes["About"] = About;
        Host.scenes["About_Big"] = About_Big;
        Host.scenes["Setting"] = Setting;
        Host.scenes["CharacterSelect"] = CharacterSelect;
        Host.scenes["CharacterSelect_Big"] = CharacterSelect_Big;
        Host.scenes["StageSelect"] = StageSelect;
        Host.scenes["StageSelect_Big"] = StageSelect_Big;
        Host.scenes["SurvivalCPSelect"] = SurvivalCPSelect;
    }

    /// <summary>An overlay whose texture the script sets, sized as given and centred on the screen.</summary>
    static GUITexture Sized(string name, int width, int height, bool shown)
    {
        GUITexture overlay = Overlay(name, null, shown);
        overlay.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        return overlay;
    }

    static void WhatsNew()
    {
        Add<WhatsNew>(new GameObject("WhatsNew"));
    }

    /// <summary>The small screen's About: a sign-up page and a credits page that scrolls.</summary>
    static void About()
    {
        About about = Add<About>(new GameObject("About"));
        about.creditsBack = Overlay("CreditsBack", Art("AboutUs_CreditsBack", 800, 480), false);
        about.creditsTex = Sized("Credits0", 512, 1024, false);
        about.creditsTex2 = Sized("Credits1", 512, 1024, false);
        about.creditsBackTop = Overlay("CreditsBackTop", Art("AboutUs_CreditsBackTop", 800, 480), false);
        about.mailBack = Overlay("MailBack", Art("AboutUs_MailBack", 800, 480), true);
        about.customStyle = new GUIStyle();
        about.backButtonTex = Art("BackButton", 80, 40);
        about.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        about.backButtonPos = new Rect(10, 10, 0, 0);
        about.mailButtonTex = Art("AboutUs_MailTab", 150, 40);
        about.mailButtonTexActive = Art("AboutUs_MailTab_Highlighted", 150, 40);
        about.mailButtonPos = new Rect(250, 10, 150, 40);
        about.creditsButtonTex = Art("AboutUs_CreditsTab", 150, 40);
        about.creditsButtonTexActive = Art("AboutUs_CreditsTab_Highlighted", 150, 40);
        about.creditsButtonPos = new Rect(400, 10, 150, 40);
        about.facebookButton = Art("AboutUs_Facebook", 60, 60);
        about.goPos = new Rect(0, 300, 0, 0);
    }

    /// <summary>The big screen's About: the credits page, and the other page behind it.</summary>
    static void About_Big()
    {
        About_Big about = Add<About_Big>(new GameObject("About"));
        about.backGUITexture = Sized("AboutBack", 1024, 600, true);
        about.creditsBack = Overlay("CreditsBack", Art("AboutUs_CreditsBack_1024x600", 1024, 600), true);
        about.creditsTex = Sized("Credits0", 512, 1024, true);
        about.creditsTex2 = Sized("Credits1", 512, 1024, true);
        about.creditsFront = Overlay("CreditsFront", Art("AboutUs_CreditsFront_1024x600", 1024, 600), true);
        about.trailerBack = Overlay("TrailerBack", Art("AboutUs_TrailerBack_1024x600", 1024, 600), false);
        about.baFrontGUITexture = Sized("AboutBackFront", 1024, 600, true);
        about.customStyle = new GUIStyle();
        about.backButtonTex = Art("BackButton", 80, 40);
        about.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        about.backButtonPos = new Rect(10, 10, 0, 0);
        about.facebookButton = Art("AboutUs_Facebook", 60, 60);
        about.goPos = new Rect(700, 0, 0, 0);
    }

    static void Setting()
    {
        Setting setting = Add<Setting>(new GameObject("Setting"));
        setting.customStyle = new GUIStyle();
        setting.customSkin = new GUISkin();
        setting.difficultyLeftArrow = Art("LeftArrow", 40, 40);
        setting.difficultyLeftArrowActive = Art("LeftArrow_Highlighted", 40, 40);
        setting.difficultyRightArrow = Art("RightArrow", 40, 40);
        setting.difficultyRightArrowActive = Art("RightArrow_Highlighted", 40, 40);
        setting.difficultySetting = new Texture2D[3];
        setting.rumbleSettingTex = new Texture2D[] { Art("RumbleOff", 100, 40), Art("RumbleOn", 100, 40) };
        setting.backButtonTex = Art("BackButton", 80, 40);
        setting.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        setting.backPos = new Rect(10, 10, 0, 0);
        setting.bgObj = Overlay("SettingsBack", null, true);
        setting.selTex = Art("SelectedRow", 800, 50);
    }

    /// <summary>The eight character slots' small portraits, set in the inspector, named after each slot's fighter.</summary>
    static CharacterSelectInfo[] SmallPortraits(bool fromInspector)
    {
        string[] slots = { "No1", "No2", "No8", "No4", "No6", "No3", "No7", "No5" };
        CharacterSelectInfo[] portraits = new CharacterSelectInfo[8];
        for (int i = 0; i < 8; i++)
        {
            portraits[i] = new CharacterSelectInfo();
            if (!fromInspector)
                continue;
            portraits[i].lockedSmallPortrait = Art("SmallPortrait_" + slots[i] + "_Locked", 150, 85);
            portraits[i].unlockedSmallPortrait = Art("SmallPortrait_" + slots[i], 150, 85);
            portraits[i].unlockedSmallPortraitActive = Art("SmallPortrait_" + slots[i] + "_Highlighted", 150, 85);
        }
        return portraits;
    }

    /// <summary>The small screen's character select: a 2x4 grid of portraits under the chosen fighters' art.</summary>
    static void CharacterSelect()
    {
        CharacterSelect select = Add<CharacterSelect>(new GameObject("CharacterSelect"));
        select.characterPortrait = SmallPortraits(true);
        select.bgsObj1 = Overlay("CharacterSelectBack1", null, true);
        select.bgsObj2 = Overlay("CharacterSelectBack2", null, false);
        select.customStyle = new GUIStyle();
        select.portraitButtonStyle = new GUIStyle();
        select.backButtonTex = Art("BackButton", 80, 40);
        select.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        select.backPos = new Rect(10, 10, 0, 0);
        select.confirmPos0 = new Rect(560, 225, 0, 0);
        select.confirmPos1 = new Rect(0, 225, 0, 0);
        select.bigPortrait0Pos = new Rect(20, 0, 0, 0);
        select.bigPortrait1Pos = new Rect(20, 0, 0, 0);
        select.bigPortrait2Pos = new Rect(520, 0, 0, 0);
        select.infoPos = new Rect(420, 60, 0, 0);
        select.smallPortraitStartPos = new Vector2(30, 285);
    }

    /// <summary>The big screen's character select: a column of eight portraits, the chosen fighters' art beside it.</summary>
    static void CharacterSelect_Big()
    {
        CharacterSelect_Big select = Add<CharacterSelect_Big>(new GameObject("CharacterSelect"));
        select.characterPortrait = SmallPortraits(false);
        select.bgsObj1 = Overlay("CharacterSelectBack1", Art("CharacterSelect1Back_1024x600", 1024, 600), true).gameObject;
        select.bgsObj2 = Overlay("CharacterSelectBack2", Art("CharacterSelect2Back_1024x600", 1024, 600), false).gameObject;
        select.customStyle = new GUIStyle();
        select.portraitButtonStyle = new GUIStyle();
        select.backButtonTex = Art("BackButton", 80, 40);
        select.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        select.backPos = new Rect(10, 10, 0, 0);
        select.confirmPos0 = new Rect(560, 535, 0, 0);
        select.middleMargin = Art("CharacterSelect_MiddleMargin_1024x600", 1024, 40);
        select.middleP0Pos = new Vector2(0, 60);
        select.middleP1Pos = new Vector2(250, 300);
        select.middleP2Pos = new Vector2(0, 300);
        select.bigPortrait0Pos = new Rect(20, 0, 0, 0);
        select.bigPortrait1Pos = new Rect(20, 0, 0, 0);
        select.bigPortrait2Pos = new Rect(640, 0, 0, 0);
        select.portraitBottom = 600;
        select.zombieButtonPos = new Vector2(20, 200);
        select.smallPortraitSpaceY = 70;
    }

    static void StageSelect()
    {
        StageSelect select = Add<StageSelect>(new GameObject("StageSelect"));
        select.sceneBGObj = Sized("StageBack", Screen.width, Screen.height, true);
        select.headerGUITex = Overlay("StageHeader", null, true);
        select.headerGUITex.transform.position = new Vector3(0.5f, 0, 0);
        select.preButtonTex = Art("PreviousButton", 60, 60);
        select.preButtonTexActive = Art("PreviousButton_Highlighted", 60, 60);
        select.nextButtonTex = Art("NextButton", 60, 60);
        select.nextButtonTexActive = Art("NextButton_Highlighted", 60, 60);
        select.preButtonPos = select.nextButtonPos = new Rect(0, 200, 0, 0);
        select.confirmButtonPos = new Rect(0, 410, 0, 0);
        select.backButtonTex = Art("BackButton", 80, 40);
        select.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        select.backButtonPos = new Rect(10, 10, 0, 0);
        select.stageNameTex = new Texture2D[] { Art("StageName0", 200, 40), Art("StageName1", 200, 40), Art("StageName2", 200, 40), Art("StageName3", 200, 40) };
        select.stageNameBarTex = Art("StageNameBar", 800, 50);
        select.stageNameBarPos = new Rect(0, 358, 0, 0);
        select.customStyle = new GUIStyle();
    }

    /// <summary>As StageSelect, with the stage name lower on the taller screen and a background wider than it, pinned at the left.</summary>
    static void StageSelect_Big()
    {
        StageSelect_Big select = Add<StageSelect_Big>(new GameObject("StageSelect"));
        select.sceneBGObj = Overlay("StageBack", null, true);
        select.sceneBGObj.transform.position = new Vector3(0, 0.5f, 0);
        select.headerGUITex = Overlay("StageHeader", null, true);
        select.headerGUITex.transform.position = new Vector3(0.5f, 0.95f, 0);
        select.preButtonTex = Art("PreviousButton", 60, 60);
        select.preButtonTexActive = Art("PreviousButton_Highlighted", 60, 60);
        select.nextButtonTex = Art("NextButton", 60, 60);
        select.nextButtonTexActive = Art("NextButton_Highlighted", 60, 60);
        select.preButtonPos = select.nextButtonPos = new Rect(0, 250, 0, 0);
        select.confirmButtonPos = new Rect(0, 540, 0, 0);
        select.backButtonTex = Art("BackButton", 80, 40);
        select.backButtonTexActive = Art("BackButton_Highlighted", 80, 40);
        select.backButtonPos = new Rect(10, 10, 0, 0);
        select.stageNameTex = new Texture2D[] { Art("StageName0", 200, 40), Art("StageName1", 200, 40), Art("StageName2", 200, 40), Art("StageName3", 200, 40) };
        select.stageNameBarTex = Art("StageNameBar", 1024, 50);
        select.stageNameBarPos = new Rect(0, 480, 0, 0);
        select.customStyle = new GUIStyle();
    }

    static void SurvivalCPSelect()
    {
        Add<SurvivalCPSelect>(new GameObject("SurvivalCPSelect")).customStyle = new GUIStyle();
    }
}
