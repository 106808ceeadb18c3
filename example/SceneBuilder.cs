/*
 * Builds the game objects for a named scene when asked. Each builder attaches that scene's script
 * component, fills the public fields the script reads, and gives UiButton objects handlers that
 * call the script's methods. The helpers obj, button, text, sprite and canvas each create one
 * named object under an optional parent and add a single component. animationEvents lists, for
 * each animator state, the method names sent when its clip ends; Player.boot copies this table
 * into EngineLoop. build returns false for a name it has no case for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity のシーンの代わり：各シーンのオブジェクトと部品を作り、スクリプトのフィールドとボタンを結びつける
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// 状態名 → クリップの終わりに送るメソッド名（アニメーションのイベント）
    /// </summary>
    public static readonly Dictionary<string, string[]> animationEvents = new Dictionary<string, string[]>
    {
        { "fadeIn", new[] { "endFadeIn" } },
        { "fadeOut", new[] { "endFadeOut" } },
        { "fadeMove", new[] { "endFadeOutMove", "endFadeInMove" } },
        { "fadeMove2", new[] { "endFadeOutMove", "endFadeInMove" } },
        { "fadeAct1", new[] { "endFadeEvent1" } },
        { "fadeAct2", new[] { "endFadeEvent2" } },
        { "act1", new[] { "actionEnd2" } },
        { "act2", new[] { "actionEnd1" } },
        { "wait05", new[] { "actionEnd1" } },
        { "wait1", new[] { "actionEnd1" } },
        { "wait15", new[] { "actionEnd1" } },
        { "wait2", new[] { "actionEnd1" } },
        { "wait6", new[] { "actionEnd1" } },
        { "mapAct1", new[] { "actionSe", "actionEnd1" } },
        { "mapAct4", new[] { "actionEnd1" } },
        { "mapAct5", new[] { "actionEnd1" } },
        { "mapAct10", new[] { "actionEnd1" } },
        { "heroAct1", new[] { "endEventAnime" } },
        { "heroAct2", new[] { "endEventAnime" } },
        { "heroAct3", new[] { "endEventAnime" } },
        { "heroAct4", new[] { "endEventAnime" } },
        { "heroAct5_1", new[] { "endEventAnime" } },
        { "heroAct6", new[] { "endEventAnime" } },
        { "heroAct7", new[] { "endEventAnime" } },
        { "CameraEventAct1", new[] { "actionEnd1" } },
        { "first7Act2", new[] { "endAction" } },
    };

    /// <summary>
    /// シーンを組み立てる。スクリプトの無いシーンなら false
    /// </summary>
    public static bool build(string sceneName)
    {
        // Any name without a case, such as a scene with no script, falls through to false.
        switch (sceneName)
        {
            case "HomeScene": home(); return true;
            case "HelpScene": help(); return true;
            case "InfoScene": info(); return true;
            case "SelectStageScene": selectStage(); return true;
            case "GameScene": game(); return true;
            case "StartCountScene": startCount(); return true;
            // Only the component is needed, because its Start calls setNextStage and destroys its
            // own object.
            case "StageChangeScene": obj("stageChange").AddComponent<StageChangeSceneCommon>(); return true;
            case "MessageScene": message(); return true;
            case "HintScene": hint(); return true;
            case "SaveScene": save(); return true;
            case "ChoicesScene": choices(); return true;
            case "ItemWatchScene": itemWatch(); return true;
            case "FirstPersonScene5": firstPerson5(); return true;
            case "FirstPersonScene6": firstPerson6(); return true;
            case "FirstPersonScene7": firstPerson7(); return true;
            case "FirstPersonScene8": firstPerson8(); return true;
            case "FirstPersonScene9": firstPerson9(); return true;
        }
        return false;
    }

    /// <summary>
    /// Parent is set before SetActive, so an object built with active false, like loadBtn or a
    /// fadeView, stays hidden under its parent until a script shows it.
    /// </summary>
    private static GameObject obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The handler is a delegate bound to the script instance, so the component must be added
    /// before its buttons are built, as each builder does.
    /// </summary>
    private static GameObject button(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject go = obj(name, parent, active);
        go.AddComponent<UiButton>().onClick = onClick;
        return go;
    }

    private static GameObject text(string name, GameObject parent, string s = "")
    {
        GameObject go = obj(name, parent);
        go.AddComponent<Text>().text = s;
        return go;
    }

    /// <summary>
    /// With an atlas, every sprite in it is loaded and one is picked by name, and First throws if
    /// the name is absent; without one the sprite stays null for scripts to set.
    /// </summary>
    private static GameObject sprite(string name, GameObject parent, string atlas = null, string spriteName = null)
    {
        GameObject go = obj(name, parent);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        if (atlas != null)
        {
            sr.sprite = Resources.LoadAll<Sprite>(atlas).First(s => s.name == spriteName);
        }
        return go;
    }

    private static GameObject canvas(string name, GameObject parent)
    {
        GameObject go = obj(name, parent);
        go.AddComponent<Canvas>();
        return go;
    }

    private static void home()
    {
        GameObject root = obj("HomeCommon");
        HomeCommon hc = root.AddComponent<HomeCommon>();
        // startBtn and loadBtn are kept in fields for HomeCommon to use, while help, info and
        // answer are reached only by tapping.
        hc.startBtn = button("startBtn", root, hc.onBtn1);
        // loadBtn starts hidden.
        hc.loadBtn = button("loadBtn", root, hc.onBtn2, false);
        button("helpBtn", root, hc.onBtn3);
        button("infoBtn", root, hc.onBtn4);
        button("answerBtn", root, hc.onBtn5);
        hc.fadeView = obj("fadeView", root, false);
    }

    private static void help()
    {
        GameObject root = obj("HelpCommon");
        HelpCommon hc = root.AddComponent<HelpCommon>();
        text("helpText", root, "パッドで歩き、調べるボタンで調べる。アイテムは下のバーで選んでから使う。");
        button("backBtn", root, hc.onBtn1);
    }

    private static void info()
    {
        GameObject root = obj("InfoCommon");
        InfoCommon ic = root.AddComponent<InfoCommon>();
        button("backBtn", root, ic.onBtn1);
        button("mailBtn", root, ic.onInfoBtn1);
        button("reviewBtn", root, ic.onInfoBtn2);
        button("soundBtn", root, ic.onInfoBtn3);
        button("blogBtn", root, ic.onInfoBtn4);
        button("otherAppBtn1", root, ic.onAnyAppBtn1);
        button("otherAppBtn2", root, ic.onAnyAppBtn2);
        Action[] credits = { ic.onCreditsBtn1, ic.onCreditsBtn2, ic.onCreditsBtn3, ic.onCreditsBtn4, ic.onCreditsBtn5, ic.onCreditsBtn6 };
        for (int i = 0; i < credits.Length; i++)
        {
            // Credit buttons are numbered from 1, so creditBtn1 calls onCreditsBtn1.
            button("creditBtn" + (i + 1), root, credits[i]);
        }
    }

    private static void selectStage()
    {
        GameObject root = obj("SelectStageCommon");
        SelectStageCommon sc = root.AddComponent<SelectStageCommon>();
        // Twenty-six buttons; index 0 is stage 1.
        sc.stageBtnList = new GameObject[26];
        for (int i = 0; i < sc.stageBtnList.Length; i++)
        {
            // stageNo is copied inside the loop because a for loop's variable is shared across
            // iterations; a lambda capturing i would see its value after the loop ends, not 1 to
            // 26.
            int stageNo = i + 1;
            sc.stageBtnList[i] = button("stage" + stageNo, root, () => sc.onStageBtn(stageNo));
            // SelectStageCommon.Start writes each button's label into this Text, as ？？？, the stage
            // name, or the stage name with "クリア".
            sc.stageBtnList[i].AddComponent<Text>();
        }
        sc.fadeView = obj("fadeView", root, false);
        // onStageBtn shows fadeView and plays "fadeIn" on this Animator, so both components must
        // be present.
        sc.fadeView.AddComponent<Animator>();
        sc.fadeView.AddComponent<HomeFade>();
    }

    /// <summary>
    /// Builds the play screen: two cameras, the check and home buttons, both pads, the five-slot
    /// item bar, the map prefabs, the hero, and the fade, tutorial, background and light objects
    /// that GameCommon's fields point to.
    /// </summary>
    private static void game()
    {
        GameObject root = obj("GameCommon");
        GameCommon gc = root.AddComponent<GameCommon>();
        GameObject uiCamera = obj("UI Camera");
        uiCamera.AddComponent<Camera>();
        gc.uiCamera = uiCamera;
        GameObject mainCamera = obj("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<Animator>();
        mainCamera.AddComponent<MyMainCamera>();

        // UI controls are children of "UI Camera", and Player uses this camera to turn pad
        // positions into screen points.
        gc.checkBtn = obj("checkBtn", uiCamera);
        gc.checkBtn.AddComponent<CheckBtn>();
        obj("homeReturnBtn", uiCamera).AddComponent<HomeReturnBtn>();
        GameObject padNew = obj("padNew", uiCamera);
        // Both pads sit at the same point; Player presses padNew through CommandNewKey and drags
        // pad through CommandKey.
        padNew.transform.position = new Vector3(-300, -200, 0);
        padNew.AddComponent<CommandNewKey>().uiCamera = uiCamera;
        GameObject pad = obj("pad", uiCamera);
        pad.transform.position = new Vector3(-300, -200, 0);
        pad.AddComponent<CommandKey>().uiCamera = uiCamera;

        gc.itemBarView = obj("itemBar", uiCamera);
        ItemNewBar bar = gc.itemBarView.AddComponent<ItemNewBar>();
        GameObject[] items = new GameObject[5];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = sprite("item" + (i + 1), gc.itemBarView);
            // Slots run left to right 64 units apart: item1 at x=-128, item5 at x=128, all at
            // y=-280. Player marks a slot as selected when itemWaku's x equals the slot's x.
            items[i].transform.position = new Vector3(-128 + i * 64, -280, 0);
            items[i].AddComponent<ItemBarNewItem>();
        }
        bar.item1 = items[0];
        bar.item2 = items[1];
        bar.item3 = items[2];
        bar.item4 = items[3];
        bar.item5 = items[4];
        bar.l_arrow = obj("l_arrow", gc.itemBarView);
        bar.l_arrow.AddComponent<ItemBarArrow>();
        bar.r_arrow = obj("r_arrow", gc.itemBarView);
        bar.r_arrow.AddComponent<ItemBarArrow>();
        bar.itemWaku = sprite("itemWaku", gc.itemBarView);

        // Templates made through newPrefab; the event prefab carries the MapEventSprite and
        // Animator that Player reads from the map's event objects.
        gc.mapYukaSpritePrefab = EngineLoop.newPrefab("yuka");
        gc.mapYukaSpritePrefab.AddComponent<SpriteRenderer>();
        gc.mapObjSpritePrefab = EngineLoop.newPrefab("mapObj");
        gc.mapObjSpritePrefab.AddComponent<SpriteRenderer>();
        gc.mapEventSpritePrefab = EngineLoop.newPrefab("mapEvent");
        gc.mapEventSpritePrefab.AddComponent<SpriteRenderer>();
        gc.mapEventSpritePrefab.AddComponent<MapEventSprite>();
        gc.mapEventSpritePrefab.AddComponent<Animator>();
        gc.mapActionOwner = EngineLoop.newPrefab("mapActionOwner");
        gc.mapActionOwner.AddComponent<SpriteRenderer>();
        gc.mapActionOwner.AddComponent<Animator>();
        gc.mapActionOwner.AddComponent<MapActionSpriteCommon>();

        // The hero has no parent and sits at the root; Player reads its Animator state and its
        // HeroSpriteScript grid point.
        gc.heroSprite = sprite("hero", null);
        gc.heroSprite.AddComponent<Animator>();
        HeroSpriteScript hero = gc.heroSprite.AddComponent<HeroSpriteScript>();
        hero.pointLight = obj("pointLight", gc.heroSprite);
        hero.pointLight.AddComponent<Light>();

        gc.fadeView = sprite("fadeView", uiCamera);
        gc.fadeView.AddComponent<Animator>();
        gc.fadeView.AddComponent<GameFadeView>();
        gc.tutoView = obj("tutoView", uiCamera);
        gc.tutoView.AddComponent<Animator>();
        gc.timeView = obj("timeView", uiCamera);
        gc.backColorView = sprite("backColorView", null);
        gc.backImgView = sprite("backImgView", null);
        gc.backImgView2 = sprite("backImgView2", null);
        gc.particleEff = obj("particleEff");
        gc.dLight = obj("dLight");
        gc.dLight.AddComponent<Light>();
        gc.dLight.AddComponent<Animator>();
        gc.sLight1 = obj("sLight1");
        gc.sLight1.AddComponent<Light>();
        gc.sLight2 = obj("sLight2");
        gc.sLight2.AddComponent<Light>();
    }

    private static void startCount()
    {
        GameObject root = obj("startCount");
        // StartCountSceneCommon's countdown writes 3, 2, 1 into this Text a second apart before
        // starting the game.
        root.AddComponent<StartCountSceneCommon>().countText = text("countText", root);
    }

    private static void message()
    {
        GameObject root = obj("messageView");
        MessageSceneNewCommon mc = root.AddComponent<MessageSceneNewCommon>();
        mc.myCanvasOwner = canvas("messageCanvas", root);
        mc.mesText = text("mesText", root);
        // The next-message button calls onTouchBack.
        button("messageNext", root, mc.onTouchBack);
    }

    private static void hint()
    {
        GameObject root = obj("hintView");
        HintSceneCommon hc = root.AddComponent<HintSceneCommon>();
        hc.hintSprite = sprite("hintSprite", root);
        // This close button has no UiButton, so it shows as tappable only if HintCloseBtn's type
        // has OnMouseDown.
        obj("hintCloseBtn", root).AddComponent<HintCloseBtn>();
    }

    private static void save()
    {
        GameObject root = obj("saveView");
        SaveSceneCommon sc = root.AddComponent<SaveSceneCommon>();
        sc.myCanvasOwner = canvas("saveCanvas", root);
        sc.mesText = text("saveText", root);
        sc.mesBtn1 = button("saveYesBtn", root, sc.onBtn1);
        sc.mesBtn2 = button("saveNoBtn", root, sc.onBtn2);
        sc.mesBtnBack = button("saveCloseBtn", root, sc.onCloseBtn);
    }

    private static void choices()
    {
        GameObject root = obj("choicesView");
        ChoicesSceneCommon cc = root.AddComponent<ChoicesSceneCommon>();
        cc.myCanvasOwner = canvas("choicesCanvas", root);
        cc.mesText = text("choicesText", root);
        cc.mesBtn1 = button("choice1Btn", root, cc.onBtn1);
        cc.mesBtn2 = button("choice2Btn", root, cc.onBtn2);
        cc.mesBtnBack = button("choicesCloseBtn", root, cc.onCloseBtn);
    }

    private static void itemWatch()
    {
        GameObject root = obj("itemWatchView");
        ItemWatchSceneCommon ic = root.AddComponent<ItemWatchSceneCommon>();
        ic.myCanvasOwner = canvas("itemWatchCanvas", root);
        ic.itemSprite = sprite("itemSprite", root);
        // The item picture is made tappable with a UiButton whose click passes a new BaseEventData
        // to onItemClickDown.
        ic.itemSprite.AddComponent<UiButton>().onClick = () => ic.onItemClickDown(new BaseEventData());
        button("itemWatchCloseBtn", root, ic.onCloseBtn);
    }

    private const string FIRST_PERSON_ATLAS = "Sprite/FirstPerson1SpriteAtlas";

    private static void firstPerson5()
    {
        GameObject root = obj("firstPerson5");
        FirstPerson5Common fc = root.AddComponent<FirstPerson5Common>();
        fc.myCanvasOwner = canvas("fp5Canvas", root);
        Action[] handlers = { fc.onBtn1, fc.onBtn2, fc.onBtn3, fc.onBtn4, fc.onBtn5, fc.onBtn6 };
        GameObject[] images = new GameObject[6];
        // The atlas is loaded once for all six buttons; the First lambda captures i, but First
        // runs inside the same iteration, so image i gets sprite p5_(i+1).
        Sprite[] sprites = Resources.LoadAll<Sprite>(FIRST_PERSON_ATLAS);
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = button("fp5Btn" + (i + 1), root, handlers[i]);
            images[i].AddComponent<Image>().sprite = sprites.First(s => s.name == "p5_" + (i + 1));
        }
        fc.image1 = images[0];
        fc.image2 = images[1];
        fc.image3 = images[2];
        fc.image4 = images[3];
        fc.image5 = images[4];
        fc.image6 = images[5];
        button("fp5CloseBtn", root, fc.onCloseBtn);
    }

    private static void firstPerson6()
    {
        GameObject root = obj("firstPerson6");
        FirstPerson6Common fc = root.AddComponent<FirstPerson6Common>();
        fc.myCanvasOwner = canvas("fp6Canvas", root);
        // Each first-person view loads its own background sprite by name from the shared atlas.
        fc.backImg = sprite("fp6Back", root, FIRST_PERSON_ATLAS, "person6_parts1");
        button("fp6Btn", root, fc.onBtn1);
        button("fp6CloseBtn", root, fc.onCloseBtn);
    }

    private static void firstPerson7()
    {
        GameObject root = obj("firstPerson7");
        FirstPerson7Common fc = root.AddComponent<FirstPerson7Common>();
        fc.myCanvasOwner = canvas("fp7Canvas", root);
        fc.backImg = sprite("fp7Back", root, FIRST_PERSON_ATLAS, "person7_parts1");
        // The finger object gets an Animator and its own script.
        fc.yubiImg = obj("fp7Yubi", root);
        fc.yubiImg.AddComponent<Animator>();
        fc.yubiImg.AddComponent<FirstPerson7Yubi>();
        button("fp7Btn", root, fc.onBtn1);
        button("fp7CloseBtn", root, fc.onCloseBtn);
    }

    private static void firstPerson8()
    {
        GameObject root = obj("firstPerson8");
        FirstPerson8Common fc = root.AddComponent<FirstPerson8Common>();
        fc.myCanvasOwner = canvas("fp8Canvas", root);
        // This view gets only a canvas and a close button.
        button("fp8CloseBtn", root, fc.onCloseBtn);
    }

    private static void firstPerson9()
    {
        GameObject root = obj("firstPerson9");
        FirstPerson9Common fc = root.AddComponent<FirstPerson9Common>();
        fc.myCanvasOwner = canvas("fp9Canvas", root);
        fc.backImg = sprite("fp9Back", root, FIRST_PERSON_ATLAS, "person9_parts1");
        button("fp9Btn", root, fc.onBtn1);
        button("fp9CloseBtn", root, fc.onCloseBtn);
    }
}
