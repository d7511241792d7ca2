// Stand-in for the Unity project's scenes, which the repository does not hold: each builder makes the
// objects and inspector references that the game's code reads in that scene, with blank placeholder
// art, and nothing else.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Hands every scene builder to the engine stand-in.</summary>
    public static void Register()
    {
        Host.scenes["Logo"] = Logo;
        Host.scenes["LanguageSelect"] = LanguageSelect;
        Host.scenes["Loader"] = Loader;
        Host.scenes["MainMenu"] = MainMenu;
        RegisterMenus();
        RegisterFight();
    }

    static Texture2D Art(string name, int width, int height)
    {
        return (Texture2D)Host.Placeholder(typeof(Texture2D), name, width, height);
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return (T)go.AddComponent(typeof(T));
    }

    /// <summary>A full-screen overlay centred on the screen, as the scenes place their GUITextures.</summary>
    static GUITexture Overlay(string name, Texture2D art, bool shown)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(0.5f, 0.5f, 0);
        GUITexture overlay = Add<GUITexture>(go);
        overlay.texture = art;
        if (art)
            overlay.pixelInset = new Rect(-art.width / 2, -art.height / 2, art.width, art.height);
        overlay.enabled = shown;
        return overlay;
    }

    /// <summary>The first scene: the logo, and the services that live through every later scene.</summary>
    static void Logo()
    {
        Add<Global>(new GameObject("Global"));
        Add<KeyPadManager>(new GameObject("KeyPadManager"));
        Add<MyGUI>(new GameObject("MyGUI")).customStyle = new GUIStyle();
        GameObject sound = new GameObject("UISoundMgr");
        UISoundMgr soundMgr = Add<UISoundMgr>(sound);
        soundMgr.uiBGM = Add<AudioSource>(sound);
        soundMgr.uiBGM.clip = (AudioClip)Host.Placeholder(typeof(AudioClip), "MenuMusic", 0, 0);
        soundMgr.uiBGM.loop = true;
        soundMgr.uiClick = Add<AudioSource>(sound);
        soundMgr.uiClick.clip = (AudioClip)Host.Placeholder(typeof(AudioClip), "ButtonClick", 0, 0);

        LogoScreen logo = Add<LogoScreen>(new GameObject("LogoScreen"));
        logo.koreanLogo = Overlay("KoreanLogo", Art("KoreanLogo", 512, 256), false);
        logo.renvizaLogo = Overlay("RenvizaLogo", Art("RenvizaLogo", 512, 256), false);
        logo.obtadorLogoBG = Overlay("ObtadorLogoBG", Art("ObtadorLogoBG", 1024, 600), true);
    }

    static void LanguageSelect()
    {
        LanguageSelect select = Add<LanguageSelect>(new GameObject("LanguageSelect"));
        select.customStyle = new GUIStyle();
        select.buttonLine = Art("ButtonLine", 800, 4);
    }

    static void Loader()
    {
        Loader loader = Add<Loader>(new GameObject("Loader"));
        loader.blackT = Art("Black", 4, 4);
        loader.barBG = Art("ProgressBarBack", 460, 30);
        loader.bar = Art("ProgressBar", 440, 20);
        loader.downloadingStyle = new GUIStyle();
    }

    /// <summary>The splash page and the main menu, with the continue prompt on a child of the menu's object.</summary>
    static void MainMenu()
    {
        GameObject menuObj = new GameObject("MainMenu");
        MainMenu menu = Add<MainMenu>(menuObj);
        menu.menuItemStyle = new GUIStyle();
        menu.customStyle = new GUIStyle();
        menu.menuItemsTex = new Texture2D[6];
        menu.menuItemsHighlightTex = new Texture2D[6];
        menu.aboutTex = menu.menuItemsTex[5] = Art("AboutButton", 60, 50);
        menu.aboutTexActive = menu.menuItemsHighlightTex[5] = Art("AboutButton_Highlighted", 60, 50);
        menu.quitNT = Art("QuitButton", 60, 60);
        menu.quitAT = Art("QuitButton_Highlighted", 60, 60);
        menu.quitPos = new Rect(0, 10, 0, 0);

        // The prompt that blinks under the splash page is added to the Splash object itself, so the
        // page's own GUITexture sits on a child.
        GameObject splashObj = new GameObject("Splash");
        Splash splash = Add<Splash>(splashObj);
        splash.splashObj = splashObj;
        splash.mainmenu = menu;
        splash.splash = Overlay("SplashPage", null, true);
        splash.splash.transform.parent = splashObj.transform;
        splash.mmbg1 = Overlay("MainMenuBack1", null, false);
        splash.mmbg2 = Overlay("MainMenuBack2", null, false);

        GUITexture back = Overlay("ContinueScreen", Art("ContinueBack", 1024, 600), true);
        back.transform.parent = menuObj.transform;
        ContinueScreen continueScreen = Add<ContinueScreen>(back.gameObject);
        continueScreen.questionPos = new Rect(0, 120, 0, 0);
        continueScreen.yesPos = new Rect(0, 300, 0, 0);
        continueScreen.noPos = new Rect(0, 300, 0, 0);
        continueScreen.detailPos = new Rect(0, 220, 0, 30);
        continueScreen.customStyle = new GUIStyle();
        continueScreen.splash = splash;
        back.gameObject.active = false;
        splash.continueObj = back.gameObject;
    }
}
