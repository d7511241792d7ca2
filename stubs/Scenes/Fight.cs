// Stand-in for the fight scene "test", the sixteen character scenes No1_1..No8_2 and the prefabs the fight
// loads from Resources: only the objects and inspector references the code reads, with blank
// placeholder art. Sizes are plain values in the game's units: fighters stand 40 apart, walk 12 a
// second, step a little forward with each strike and reach about 13 with it.
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] fighters = { "No1", "No2", "No3", "No4", "No5", "No6", "No7", "No8" };

    static void RegisterFight()
    {
        Host.scenes["test"] = Fight;
        foreach (string id in fighters)
            for (int side = 1; side <= 2; side++)
            {
                string name = id + "_" + side;
                Host.scenes[name] = () => Fighter(name);
            }
        for (int stage = 1; stage <= 4; stage++)
            Host.prefabs["Stages/Stage" + stage] = StagePrefab;
        Host.prefabs["Prefabs/HUD"] = HUDObject;
        Host.prefabs["UIResPack/HighScoreResPack"] = HighScorePack;
        foreach (string vfx in new[] { "HurtVFX1", "HurtVFX2", "Sparks" })
        {
            string name = vfx;
            Host.prefabs[name] = () => new GameObject(name);
        }
    }

    static GameObject Place(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    /// <summary>A GUITexture at a fraction of the screen, its art centred on that point.</summary>
    static GUITexture Mark(string name, float x, float y, Texture2D art, Transform parent)
    {
        GUITexture mark = Overlay(name, art, true);
        mark.transform.parent = parent;
        mark.transform.localPosition = new Vector3(x, y, 0);
        return mark;
    }

    static AudioSource Sound(GameObject go)
    {
        return Add<AudioSource>(go);
    }

    /// <summary>The fight: GameManager and its menus, the HUD, the touch controls, the camera and the named places.</summary>
    static void Fight()
    {
        GameObject managerObj = new GameObject("GameManager");
        GameManager manager = Add<GameManager>(managerObj);
        manager.bgmAudio = Sound(managerObj);
        manager.fightMarkSound = Sound(managerObj);
        manager.powerUpAudios = new[] { Sound(managerObj), Sound(managerObj) };
        manager.hitCountStyle = new GUIStyle();
        manager.survivalWinStyle = new GUIStyle();
        manager.tipStyle = new GUIStyle();
        manager.powerUpLabel = Art("PowerUpLabel", 200, 41);
        manager.circleTex = Art("Circle", 32, 32);
        manager.whiteLine = Art("LoadScreenLine", 600, 4);
        manager.whiteLine2 = Art("LoadScreenLine2", 600, 4);
        manager.blackScreen = Overlay("BlackScreen", Art("Black", 4, 4), false);
        string[] marks = System.Enum.GetNames(typeof(FightMark));
        manager.fightMarkObjs = new GameObject[(int)FightMark.Count];
        for (int i = 0; i < manager.fightMarkObjs.Length; i++)
        {
            manager.fightMarkObjs[i] = Overlay("Mark_" + marks[i], Art(marks[i], 256, 128), true).gameObject;
            manager.fightMarkObjs[i].active = false;
        }

        GameObject menus = new GameObject("Menus");
        manager.pauseMenu = Add<PauseMenu>(menus);
        manager.pauseMenu.customStyle = new GUIStyle();
        manager.pauseMenu.buttonLine = Art("ButtonLine", 800, 4);
        manager.pauseMenu.customSkin = new GUISkin();
        manager.pauseMenu.enabled = false;
        manager.endMenu = Add<FightEndMenu>(menus);
        manager.endMenu.customStyle = new GUIStyle();
        manager.endMenu.survivalRecordStyle = new GUIStyle();
        manager.endMenu.survivalScoreStyle = new GUIStyle();
        GameObject highscoreObj = new GameObject("HighScore");
        manager.highscore = Add<HighScore>(highscoreObj);
        manager.highscore.customStyle = new GUIStyle();
        HighScorePanel(manager.highscore);
        highscoreObj.active = false;

        manager.hudObj = HUDObject();
        Controls();
        Add<CameraControl>(Place("Main Camera", new Vector3(0, 12, -27)));
        Place("BattleFieldCenter", Vector3.zero);
        Place("P1InitPos", new Vector3(-20, 0, 0)).transform.eulerAngles = new Vector3(0, 90, 0);
        Place("P2InitPos", new Vector3(20, 0, 0)).transform.eulerAngles = new Vector3(0, 270, 0);
        foreach (string voice in new[] { "P1Voice", "P2Voice" })
        {
            GameObject go = new GameObject(voice);
            CharacterVoice characterVoice = Add<CharacterVoice>(go);
            characterVoice.characterSoundEffect = Sound(go);
            characterVoice.pkSoundEffect = Sound(go);
        }
    }

    /// <summary>The HUD object, in the scene and as the Resources prefab Prefabs/HUD.</summary>
    static GameObject HUDObject()
    {
        GameObject hudObj = new GameObject("HUD");
        HUD hud = Add<HUD>(hudObj);
        hud.countDown = Add<GUIText>(hudObj);
        hud.winCountTex = Art("WinCount", 16, 16);
        hud.roundCountTex = Art("RoundCount", 16, 16);
        hud.portrait1 = Mark("Portrait1", 0.05f, 0.85f, null, hudObj.transform);
        hud.portrait2 = Mark("Portrait2", 0.95f, 0.85f, null, hudObj.transform);
        foreach (string side in new[] { "Left", "Right" })
        {
            GameObject barObj = new GameObject("LifeBar" + side);
            barObj.transform.parent = hudObj.transform;
            LifeBar bar = Add<LifeBar>(barObj);
            bar.lifebarTex_B = Art("LifeBar" + side + "_Back", 370, 30);
            bar.lifebarTex_F = Art("LifeBar" + side + "_Silver", 365, 20);
            bar.lifebarTex_H = Art("LifeBar" + side + "_Red", 365, 20);
            if (side == "Left")
                hud.lifebar1 = bar;
            else
                hud.lifebar2 = bar;
        }
        return hudObj;
    }

    static ActionButton Button(string name, GameKey key, float x, float y, float size, Transform parent, InputManager input)
    {
        GUITexture texture = Mark(name, x, y, Art(name, (int)size, (int)size), parent);
        texture.pixelInset = new Rect(-size / 2, y >= 1 ? -size - 8 : -size / 2, size, size);
        ActionButton button = Add<ActionButton>(texture.gameObject);
        button.keyID = key;
        button.normalTex = texture.texture;
        button.activeTex = Art(name + "_Active", (int)size, (int)size);
        button.inputMgr = input;
        return button;
    }

    static JoyStick Stick(string name, InputManager input, Transform parent)
    {
        GUITexture frame = Mark(name, 0.15f, 0.18f, Art(name + "Frame", 150, 150), parent);
        JoyStick stick = Add<JoyStick>(frame.gameObject);
        stick.frameObj = frame.gameObject;
        stick.frameTex = frame;
        stick.inputMgr = input;
        stick.highlightMark = new GameObject[4];
        string[] directions = { "Left", "Right", "Up", "Down" };
        for (int i = 0; i < 4; i++)
        {
            stick.highlightMark[i] = Mark(name + "_" + directions[i], 0, 0, Art(name + "_" + directions[i], 150, 150), frame.transform).gameObject;
            stick.highlightMark[i].active = false;
        }
        GUITexture knob = Mark(name + "Knob", 0, 0, Art(name + "Knob", 64, 64), frame.transform);
        stick.stickObj = knob.gameObject;
        return stick;
    }

    /// <summary>The touch controls: the stick and the d-pad (both JoySticks), and the five action buttons.</summary>
    static void Controls()
    {
        GameObject inputObj = new GameObject("InputManager");
        InputManager input = Add<InputManager>(inputObj);
        input._joyStick = Stick("JoyStick", input, inputObj.transform);
        input._dpad = Stick("DPad", input, inputObj.transform);
        input.actionButton = new GameObject("ActionButtons");
        input.actionButton.transform.parent = inputObj.transform;
        input.pButton = Button("PunchButton", GameKey.GK_P, 0.7f, 0.25f, 64, input.actionButton.transform, input);
        input.kButton = Button("KickButton", GameKey.GK_K, 0.82f, 0.3f, 64, input.actionButton.transform, input);
        input.gButton = Button("GuardButton", GameKey.GK_G, 0.76f, 0.1f, 64, input.actionButton.transform, input);
        input.pauseButton = Button("PauseButton", GameKey.GK_Pause, 0.5f, 1, 48, inputObj.transform, input);
        input.sskButton = Button("SSKButton", GameKey.GK_SSK, 0.6f, 1, 64, inputObj.transform, input);
    }

    static GameObject StagePrefab()
    {
        GameObject stageObj = new GameObject("Stage");
        Stage stage = Add<Stage>(stageObj);
        stage.chLightsRootObj = new GameObject("CharacterLights");
        stage.chLightsRootObj.transform.parent = stageObj.transform;
        stage.stageLights = new Light[2];
        for (int i = 0; i < stage.stageLights.Length; i++)
        {
            GameObject lightObj = new GameObject("Light" + i);
            lightObj.transform.parent = stageObj.transform;
            stage.stageLights[i] = Add<Light>(lightObj);
            stage.stageLights[i].intensity = 1;
        }
        return stageObj;
    }

    /// <summary>The leaderboard panel as laid out for 800x480: the page buttons in a row along the top,
    /// eight 30-pixel rows below them, Change Name at the bottom right; Awake moves them for 1024x600.</summary>
    static void HighScorePanel(HighScore panel)
    {
        panel.bgTex = Art("HighScores_Background", 1024, 600);
        panel.preButtonPos = new Rect(250, 30, 0, 0);
        panel.moreScorePos = new Rect(320, 30, 0, 0);
        panel.nextButtonPos = new Rect(490, 30, 0, 0);
        panel.findButtonPos = new Rect(560, 30, 0, 0);
        panel.topButtonPos = new Rect(630, 30, 0, 0);
        panel.backButtonPos = new Rect(10, 10, 0, 0);
        panel.changeButtonPos = new Rect(620, 420, 0, 0);
        panel.namePos = new Rect(250, 150, 300, 30);
        panel.submitPos = new Rect(250, 200, 140, 40);
        panel.canclePos = new Rect(410, 200, 140, 40);
        panel.scoreStartPos = new Vector2(280, 100);
        for (int i = 0; i < panel.scoreData.Length; i++)
            panel.scoreData[i] = new HighScoreData();
    }

    static GameObject HighScorePack()
    {
        GameObject packObj = new GameObject("HighScoreResPack");
        HighScoreResPack pack = Add<HighScoreResPack>(packObj);
        pack.characterPortrait = new Texture2D[fighters.Length];
        pack.characterUndeadPortrait = new Texture2D[fighters.Length];
        for (int i = 0; i < fighters.Length; i++)
        {
            pack.characterPortrait[i] = Art("Highscore_Portrait_" + fighters[i], 48, 48);
            pack.characterUndeadPortrait[i] = Art("Highscore_Portrait_" + fighters[i] + "_Undead", 48, 48);
        }
        pack.prePageTex = Art("HighScores_PreviousPage", 60, 40);
        pack.nextPageTex = Art("HighScores_NextPage", 60, 40);
        pack.changeNameTex = Art("HighScores_ChangeUserName", 160, 40);
        pack.changeNameActiveTex = Art("HighScores_ChangeUserName_Highlighted", 160, 40);
        pack.moreScoreTex = Art("HighScores_MoreScores", 160, 40);
        pack.lineTex = Art("HighScores_Line", 600, 40);
        pack.topScoreTex = Art("HighScores_Top", 60, 40);
        pack.findTex = Art("HighScores_FindMe", 60, 40);
        pack.backButtonTex = Art("HighScores_Back", 100, 40);
        pack.backButtonTexActive = Art("HighScores_Back_Highlighted", 100, 40);
        pack.highlightLineTex = Art("HighScores_HighlightedLine", 500, 44);
        return packObj;
    }

    /// <summary>Where each body zone sits on the hips (forward is +z) and how big it is, in ADZoneName order.</summary>
    static readonly float[,] zones = {
        { 0, 6, 0, 2 }, { 0, 0, 0, 3 },
        { -1.5f, 3, 2, 1.5f }, { -1.5f, 3, 4, 1.5f }, { -1.5f, 3, 6, 1.5f },
        { 1.5f, 3, 2, 1.5f }, { 1.5f, 3, 4, 1.5f }, { 1.5f, 3, 6, 1.5f },
        { -1.5f, -3, 2, 1.5f }, { -1.5f, -3, 4.5f, 1.5f }, { -1.5f, -3, 7, 1.5f },
        { 1.5f, -3, 2, 1.5f }, { 1.5f, -3, 4.5f, 1.5f }, { 1.5f, -3, 7, 1.5f } };

    /// <summary>Clip lengths in seconds; the moves carry the hips (root motion) by the given distance per loop.</summary>
    static float ClipLength(string clip)
    {
        switch (clip)
        {
            case "SK": case "SK2": case "SSK": case "Idle": case "Exhausted": case "Death": return 2.5f;
            case "Fall": return 1.5f;
            case "MF": case "MB": case "ML": case "MR": return 1;
            case "Run": case "K1": case "K2": case "K3": case "K4": case "K5": return 0.6f;
            case "DefenseStart": case "DefenseStop": return 0.3f;
            // Any clip name not listed above, including a misspelt one, gets this fixed 0.5 s
            // here; in Unity a clip's length comes from its own keyframes, not from its name.
            default: return 0.5f;
        }
    }

    static Vector3 ClipMotion(string clip)
    {
        switch (clip)
        {
            case "MF": return new Vector3(0, 0, 12);
            case "MB": return new Vector3(0, 0, -10);
            case "ML": return new Vector3(-10, 0, 0);
            case "MR": return new Vector3(10, 0, 0);
            case "Run": return new Vector3(0, 0, 18);
            case "P1": case "P2": case "P3": case "P4": return new Vector3(0, 0, 3);
            case "K1": case "K2": case "K3": case "K4": case "K5": return new Vector3(0, 0, 4);
            case "SK": case "SK2": case "SSK": return new Vector3(0, 0, 8);
            // Every clip not listed above leaves the hips where they are, so those moves stay on
            // the spot here; in Unity a clip moves a bone only as its own curves say.
            default: return Vector3.zero;
        }
    }

    /// <summary>A character scene: the root named as its scene, with Character, CharacterAnim, the clips and the body zones on the hips.</summary>
    static void Fighter(string name)
    {
        string id = name.Substring(0, 3);
        GameObject root = new GameObject(name);
        Animation animation = Add<Animation>(root);
        GameObject hips = new GameObject("Hips");
        hips.transform.parent = root.transform;
        hips.transform.localPosition = new Vector3(0, 10, 0);
        foreach (string clip in CharacterAnim.basicAnimationName)
            Host.AddClip(animation, clip, ClipLength(clip), hips.transform, ClipMotion(clip));
        Host.AddClip(animation, "SK2", ClipLength("SK2"), hips.transform, ClipMotion("SK2"));

        Character character = Add<Character>(root);
        character.characterAnim = Add<CharacterAnim>(root);
        character.forcusPoint = hips.transform;
        character.characterSoundEffect = Sound(root);
        character.pkSoundEffect = Sound(root);
        character.adZones = new ADZone[zones.GetLength(0)];
        for (int i = 0; i < character.adZones.Length; i++)
        {
            ADZoneName zoneName = (ADZoneName)i;
            GameObject zoneObj = new GameObject(zoneName.ToString());
            zoneObj.transform.parent = hips.transform;
            zoneObj.transform.localPosition = new Vector3(zones[i, 0], zones[i, 1], zones[i, 2]);
            Host.AddTrigger(zoneObj, zones[i, 3]);
            character.adZones[i] = Add<ADZone>(zoneObj);
            character.adZones[i].curZoneName = zoneName;
        }
        Texture2D skin = Art(id + "_0", 256, 256);
        character.matsForInjured = new[] { new Material { mainTexture = skin } };
        character.oriTexForInjured = new Texture[] { skin };
        character.matsForZombie = character.matsForInjured;
        character.oriTexForZombie = character.oriTexForInjured;
    }
}
