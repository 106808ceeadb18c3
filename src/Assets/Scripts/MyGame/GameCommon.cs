/*
 * Runs one tile-map stage. It loads the grid and area rectangles from XML resources, draws floor,
 * object and event sprites for the current area on a 64-unit grid, moves the hero one tile per
 * stick push, and handles checked event tiles by their status code. Awake calls setNextStage, then
 * initStartStage and createMapData, and createMapCommon builds the sprites. Each frame Update
 * reads the stick and calls checkMapPoint, which either starts a step or arms the check button.
 * onCheckBtn resolves the entry for checkEventSprite, checkCommon applies it, and startAction or
 * nextCommon follows. gameStatus (0 idle, 1 action, 2 transition) gates input. mapDataList keeps
 * event state that survives area rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCommon : MonoBehaviour
{
    /// <summary>
    /// Check button. checkMapPoint shows it when the faced tile needs a deliberate check.
    /// checkMapPoint, onCheckBtn and Update hide it; Update hides it on every frame in which
    /// gameStatus is not 0.
    /// </summary>
    public GameObject checkBtn;

    public GameObject itemBarView;
    /// <summary>
    /// Taken from itemBarView in Awake. It answers the ownership questions for status 8, 9 and 17
    /// events and receives items picked up by status 7 events.
    /// </summary>
    public ItemNewBar itemBar;

    /// <summary>
    /// Prefabs cloned once per drawn grid cell by createMapYuka, createMapObj and createMapEvent.
    /// Code here reads a SpriteRenderer from all three. The event prefab must also carry a
    /// MapEventSprite and an Animator.
    /// </summary>
    public GameObject mapYukaSpritePrefab;
    public GameObject mapObjSpritePrefab;
    public GameObject mapEventSpritePrefab;

    /// <summary>
    /// These views are only toggled or animated here. fadeView's Animator plays named fade clips,
    /// and its GameFadeView component receives nextStatus and moveAfterStat values.
    /// </summary>
    public GameObject timeView;
    public GameObject tutoView;
    public GameObject heroSprite;

    public GameObject fadeView;

    /// <summary>
    /// Prefab cloned by startAction. Its Animator plays act or wait clips, either on the hero or 96
    /// units above the hero.
    /// </summary>
    public GameObject mapActionOwner;

    public GameObject uiCamera;

    /// <summary>
    /// Background layers configured by createMapCommon from the back-image table for the area's
    /// status 22 cell.
    /// </summary>
    public GameObject backColorView;
    public GameObject backImgView;
    public GameObject backImgView2;

    public GameObject particleEff;

    /// <summary>
    /// Scene lights switched per map and area by createMapCommon. dLight's Animator is also started
    /// by toClear on map 21.
    /// </summary>
    public GameObject dLight;
    public GameObject sLight1;
    public GameObject sLight2;

    /// <summary>
    /// Digits from status 13 events, appended one id_no at a time. On maps 12 and 19 it is trimmed
    /// to its last five characters and compared with a fixed code. initStartStage resets it to
    /// empty.
    /// </summary>
    private string countEventStr;

    /// <summary>
    /// Sprites for the current area only, one inner list per area row. An inner list holds only the
    /// cells that produced a sprite, so its indices do not match x. Lookups therefore go through
    /// MapEventSprite.mapPoint_x and mapPoint_y, not list positions.
    /// </summary>
    public List<List<GameObject>> yukaSpriteList;
    public List<List<GameObject>> mapObjSpriteList;
    public List<List<GameObject>> mapEventSpriteList;
    /// <summary>
    /// Whole map parsed from XML and indexed [y][x] over every area. Event fields in it are
    /// rewritten from sprites or change events, so that a rebuilt area shows the state it had
    /// earlier.
    /// </summary>
    public List<List<MapPartsData>> mapDataList;
    /// <summary>
    /// Area rectangles with inclusive start and end bounds on both axes. Each lookup loops over
    /// every entry and keeps the last one whose areaNo matches nowAreaNo.
    /// </summary>
    private List<MapAreaData> mapAreaList;
    /// <summary>
    /// The event tile that the next onCheckBtn resolves. checkMapPoint, moveMapArea,
    /// startCountProcess and the status 13 code paths set it.
    /// </summary>
    private MapEventSprite checkEventSprite;

    /// <summary>
    /// Entry resolved by the latest onCheckBtn. checkCommon, startAction, endActionNormal,
    /// nextCommon and toClear all read this one shared value, so a nested onCheckBtn call replaces
    /// it for the calls that follow.
    /// </summary>
    public MainEventData event_data;
    /// <summary>
    /// Holds the entry passed to the most recent startChangeAction.
    /// </summary>
    public MainEventData change_event_data;

    /// <summary>
    /// Sprite atlas loaded in Awake. Image numbers from the map data and from event entries index
    /// straight into this array.
    /// </summary>
    private Sprite[] mapSprites;

    /// <summary>
    /// Checked values: 0 lets Update take stick input, 1 is set while a scripted action or fade
    /// runs, and 2 is set by initStartStage and toClear during stage transitions. endActionNormal
    /// and startCountProcess set it back to 0.
    /// </summary>
    public int gameStatus;
    /// <summary>
    /// Stage number. It selects the map and area XML resources and the hard-coded per-stage
    /// branches throughout this class.
    /// </summary>
    public int nowMapNo;
    public int nowAreaNo;
    /// <summary>
    /// Direction last tested by checkMapPoint: 0 up, 1 down, 2 left, 3 right. getDirDataId receives
    /// it so that one tile can react differently by approach side. createMapEvent and createMapData
    /// pass 4 instead.
    /// </summary>
    public int checkStat;

    /// <summary>
    /// Destination stage. Status 23 events set it, or toClear takes it from
    /// event_data.nextAppearStageNo while it is 0. setNextStage copies it into nowMapNo and clears
    /// it.
    /// </summary>
    public int nextMapNo;

    /// <summary>
    /// moveFlag marks a step in progress. keyFlag latches input so one stick push starts at most
    /// one checkMapPoint. It is cleared when a step ends or a move is refused, which lets a held
    /// stick retry on the next frame.
    /// </summary>
    private bool moveFlag;
    private bool keyFlag;
    /// <summary>
    /// moveStat is the step's direction code. moveCnt counts down the 64 units left in that step.
    /// </summary>
    private int moveStat;
    private float moveCnt;
    /// <summary>
    /// Latest stick vector from changeCommandKey. It is zero whenever input is disallowed or
    /// released.
    /// </summary>
    private Vector2 key_input_point;
    /// <summary>
    /// Set when the hero steps onto a status 0 event tile. Update then calls onCheckBtn as soon as
    /// the step ends.
    /// </summary>
    private bool moveAfterCheckFlag;

    private MyAppCommon myAppCommon;
    private EventSaveDataManager eventSaveDataManager;
    private ItemNewDataManager itemDataManager;
    private MainEventDataManager mainEventDataManager;
    private XmlDataManager xmlDataManager;
    private MyAudioPlayManager myAudioPlayManager;

    /// <summary>
    /// Assigned in Awake, so it is only valid after this component has awoken.
    /// </summary>
    public static GameCommon m_instance { get; set; }

    void Start()
    {
    }

    /// <summary>
    /// Writes the live event sprites back into mapDataList before the area is rebuilt, so changes
    /// made during play persist. First it wipes the event fields of every cell inside the current
    /// area rectangle. Then it copies each sprite's fields into the cell named by the sprite's own
    /// mapPoint. The wipe matters because startAction and startChangeAction can shift a sprite's
    /// mapPoint: without it, the old cell would keep a copy of the event as well. If no area
    /// matches nowAreaNo, mad stays null and the loop throws.
    /// </summary>
    public void eventSpriteToData()
    {
        MapAreaData mad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                mad = md;
            }
        }
        for (int y = 0; y < mapDataList.Count; y++)
        {
            if (y >= mad.start_y && y <= mad.end_y)
            {
                List<MapPartsData> lst = mapDataList[y];
                for (int x = 0; x < lst.Count; x++)
                {
                    if (x >= mad.start_x && x <= mad.end_x)
                    {
                        MapPartsData mpd = lst[x];
                        // Only cells carrying an event number are reset. mapPoint_x and mapPoint_y
                        // stay as parsed.
                        if (mpd.event_No != 0)
                        {
                            mpd.eventImgNo = 0;
                            mpd.eventLayerNo = 0;
                            mpd.eventStatus = 0;
                            mpd.event_No = 0;
                            mpd.event_Count = 0;
                        }
                    }
                }
            }
        }

        foreach (List<GameObject> lo in mapEventSpriteList)
        {
            foreach (GameObject go in lo)
            {
                // The target cell comes from the sprite's coordinates, not from its list position.
                // A sprite shifted outside the grid would make the row or column index throw.
                MapEventSprite mes = go.GetComponent<MapEventSprite>();
                int map_x = mes.mapPoint_x;
                int map_y = mes.mapPoint_y;
                List<MapPartsData> lst = mapDataList[map_y];
                MapPartsData mpd = lst[map_x];
                mpd.eventImgNo = mes.eventImgNo;
                mpd.eventLayerNo = mes.eventLayerNo;
                mpd.eventStatus = mes.eventStatus;
                mpd.event_No = mes.event_No;
                mpd.event_Count = mes.event_Count;
            }
        }
    }

    /// <summary>
    /// Finishes a stage. It saves the clear flag and chooses the next stage; a value set earlier by
    /// a status 23 event wins over the entry's nextAppearStageNo. It then either loads BadEndScene
    /// or starts a fade clip with a nextStatus code for the fade view. In every branch it saves and
    /// sets gameStatus 2, which stops stick input.
    /// </summary>
    private void toClear()
    {
        keyFlag = false;
        eventSaveDataManager.modStageClearFlag(nowMapNo);
        if (nextMapNo == 0)
        {
            nextMapNo = event_data.nextAppearStageNo;
        }

        // On map 20 the chosen destination picks the bad ending: 201 or 203 gives badEndNo 1, and
        // 102 gives badEndNo 2.
        if (nowMapNo == 20 && nextMapNo == 201)
        {
            myAppCommon.badEndNo = 1;
            SceneManager.LoadScene("BadEndScene");
        }
        else if (nowMapNo == 20 && nextMapNo == 203)
        {
            myAppCommon.badEndNo = 1;
            SceneManager.LoadScene("BadEndScene");
        }
        else if (nowMapNo == 20 && nextMapNo == 102)
        {
            myAppCommon.badEndNo = 2;
            SceneManager.LoadScene("BadEndScene");
        }
        else if (nowMapNo == 190 || (nowMapNo == 200 && nextMapNo == 200))
        {
            fadeView.SetActive(true);
            GameFadeView gfv = fadeView.GetComponent<GameFadeView>();
            gfv.nextStatus = 1;
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeOut");
        }
        else if (nowMapNo == 20 && nextMapNo == 21)
        {
            fadeView.SetActive(true);
            GameFadeView gfv = fadeView.GetComponent<GameFadeView>();
            gfv.nextStatus = 2;
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeOut");
        }
        else if (nowMapNo == 21)
        {
            myAppCommon.myAudioPlayManager.playBackMusic(10);
            fadeView.SetActive(true);
            GameFadeView gfv = fadeView.GetComponent<GameFadeView>();
            gfv.nextStatus = 3;
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct8");
            Animator animeDLight = dLight.GetComponent<Animator>();
            animeDLight.enabled = true;
            animeDLight.Play("dLightAct1");
            Animator animeCamera = Camera.main.GetComponent<Animator>();
            animeCamera.Play("CameraAct1");
        }
        else
        {
            // Only this default path records nextMapNo as an appeared stage before the fade with
            // nextStatus 0.
            eventSaveDataManager.modStageAppearFlag(nextMapNo);
            fadeView.SetActive(true);
            GameFadeView gfv = fadeView.GetComponent<GameFadeView>();
            gfv.nextStatus = 0;
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeOut");
        }
        // Runs after the branch on every path, so the clear flag and any appear flag are saved
        // together. SceneManager.LoadScene finishes the load on a later frame, so this call still
        // runs.
        eventSaveDataManager.saveData();
        gameStatus = 2;
    }

    /// <summary>
    /// Finds the event sprite standing on a grid cell. Float coordinates are truncated to ints,
    /// every sprite is scanned in order, and the first one whose mapPoint matches is returned. If
    /// no sprite matches, the result is null, which checkMapPoint treats as a plain map cell.
    /// </summary>
    private GameObject getEventMapChipPoint(Vector2 target_point)
    {
        int tx = (int)target_point.x;
        int ty = (int)target_point.y;
        foreach (List<GameObject> lo in mapEventSpriteList)
        {
            foreach (GameObject go in lo)
            {
                MapEventSprite mes = go.GetComponent<MapEventSprite>();
                int map_x = mes.mapPoint_x;
                int map_y = mes.mapPoint_y;
                if (tx == map_x && ty == map_y)
                {
                    return go;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Continues after an event step. The hero's sorting order is refreshed first, because scripted
    /// steps may have moved the hero. When clearEventFlag is set the stage is cleared. When
    /// nextEventFlag is set, onCheckBtn runs again on the same checkEventSprite, whose event_Count
    /// checkCommon may have just advanced, so the next link of a chain runs. Both can fire in one
    /// call, and toClear then runs first.
    /// </summary>
    public void nextCommon()
    {
        heroLayerSetting();

        if (event_data.clearEventFlag)
        {
            toClear();
        }
        if (event_data.nextEventFlag)
        {
            onCheckBtn();
        }
    }

    /// <summary>
    /// Common end point of scripted actions; it is public, and startAction calls it directly. A few
    /// map, event and count triples first turn the hero to face up (direction 0) or play a sound.
    /// Then gameStatus returns to 0 and nextCommon decides whether to clear the stage or chain the
    /// next event.
    /// </summary>
    public void endActionNormal()
    {
        if (nowMapNo == 7 && event_data.event_no == 2 && event_data.event_count == 0)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
        }
        else if (nowMapNo == 7 && event_data.event_no == 2 && event_data.event_count == 3)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
        }
        else if (nowMapNo == 19 && event_data.event_no == 109 && event_data.event_count == 4)
        {
            myAudioPlayManager.playSe(15);
        }

        gameStatus = 0;
        nextCommon();
    }

    /// <summary>
    /// Starts the animation of a sprite that another event changed through changeEventArray. Some
    /// branches also move the sprite's mapPoint to where the animation ends, so collision and
    /// lookups by coordinate follow the drawn position. For example, on map 20 with event 2 and
    /// count 1, a sprite at (5,8) becomes (6,6) with sortingOrder 12, which is the row order
    /// createMapEvent would give row 6.
    /// </summary>
    private void startChangeAction(MainEventData c_event_data, GameObject c_view)
    {
        SpriteRenderer c_ms = null;
        change_event_data = c_event_data;
        MapEventSprite c_es = null;

        if(c_view != null)
        {
            c_ms = c_view.GetComponent<SpriteRenderer>();
            c_es = c_view.GetComponent<MapEventSprite>();
        }

        if(nowMapNo == 17 && c_event_data.event_no == 7 && c_event_data.event_count == 2)
        {
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct2");
        }
        else if (nowMapNo == 18 && c_event_data.event_no == 5 && c_event_data.event_count == 1)
        {
            c_es.mapPoint_y = c_es.mapPoint_y + 1;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct3_1");
        }
        else if (nowMapNo == 170 && c_event_data.event_no == 7 && c_event_data.event_count == 2)
        {
            c_es.mapPoint_y = c_es.mapPoint_y + 2;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct1");
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 2 && c_event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            c_es.mapPoint_x = c_es.mapPoint_x + 1;
            c_es.mapPoint_y = c_es.mapPoint_y - 2;
            c_ms.sortingOrder = c_es.mapPoint_y * 2;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct6");
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 8 && c_event_data.event_count == 1)
        {
            // Only the world position moves here, up by 72 units, before mapAct7 plays. The
            // sprite's mapPoint stays unchanged.
            Vector2 posi = c_view.transform.position;
            posi.y = c_view.transform.position.y + 64 + 8;
            c_view.transform.position = posi;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct7");
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 8 && c_event_data.event_count == 2)
        {
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct8");
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 10 && c_event_data.event_count == 1)
        {
            Vector2 posi = c_view.transform.position;
            posi.x = c_view.transform.position.x + 64;
            posi.y = c_view.transform.position.y + 64;
            c_view.transform.position = posi;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct9");
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 16 && c_event_data.event_count == 1)
        {
            Vector2 posi = c_view.transform.position;
            posi.y = c_view.transform.position.y + 64;
            c_view.transform.position = posi;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct11");
        }
        else if (nowMapNo == 20 && c_event_data.event_no == 16 && c_event_data.event_count == 2)
        {
            // Adding 2 lifts the sprite from order 2y to 2y+2. That draws it above a hero standing
            // on row y (order 2y+1), as heroLayerSetting computes.
            c_ms.sortingOrder = c_ms.sortingOrder + 2;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct12");
        }
        else if (nowMapNo == 21 && c_event_data.event_no == 2 && c_event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            c_es.mapPoint_x = c_es.mapPoint_x + 1;
            c_es.mapPoint_y = c_es.mapPoint_y - 2;
            c_ms.sortingOrder = c_es.mapPoint_y * 2;
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct6");
        }
        else if(nowMapNo == 120 && c_event_data.event_no == 10)
        {
            Animator anime = c_view.GetComponent<Animator>();
            anime.enabled = true;
            anime.Play("mapAct3_1");
        }
    }

    /// <summary>
    /// Runs the scripted part of event_data, chosen by the exact map, event number and count.
    /// gameStatus becomes 1 at once, which blocks input. Most branches start a clip (fade, hero,
    /// camera, the checked sprite, or a mapActionOwner clone) and leave gameStatus at 1. Branches
    /// that call endActionNormal finish synchronously instead, so gameStatus returns to 0 and
    /// nextCommon continues within this same call. If no branch matches, gameStatus is the only
    /// thing changed.
    /// </summary>
    private void startAction()
    {
        gameStatus = 1;
        // The checked sprite's own GameObject and renderer, used by the branches that animate or
        // move the tile itself.
        GameObject tgo = checkEventSprite.myGameObject;
        SpriteRenderer mss = tgo.GetComponent<SpriteRenderer>();
        if (nowMapNo == 1 && event_data.event_no == 2 && event_data.event_count == 0)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            Animator anime = tgo.GetComponent<Animator>();
            // Gives the tile a fresh instance of the MapEventSprite animator controller loaded
            // from Resources before mapAct1 plays on it.
            anime.runtimeAnimatorController = Instantiate(Resources.Load("AnimeClip/MapEventAnime/MapEventSprite")) as RuntimeAnimatorController;
            anime.enabled = true;
            anime.Play("mapAct1");
            // The tile's grid point moves right 1 and up 2 to match where mapAct1 leaves it, and
            // its order is recomputed from the new row. For example, (4,10) becomes (5,8) with
            // order 16.
            checkEventSprite.mapPoint_x = checkEventSprite.mapPoint_x + 1;
            checkEventSprite.mapPoint_y = checkEventSprite.mapPoint_y - 2;
            mss.sortingOrder = checkEventSprite.mapPoint_y * 2;
        }
        else if (nowMapNo == 1 && event_data.event_no == 2 && event_data.event_count == 3)
        {
            // Repeated pattern: a mapActionOwner clone shares the hero's sorting order, sits 96
            // units (one and a half tiles) above the hero, and plays act2.
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 1 && event_data.event_no == 2 && event_data.event_count == 5)
        {
            // Repeated pattern: a clone placed exactly on the hero plays a wait clip instead of
            // act2.
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 2 && event_data.event_no == 4 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(3);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 3 && event_data.event_no == 3 && event_data.event_count == 3)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(4);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 4 && event_data.event_no == 4 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(1);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 5 && event_data.event_no == 1 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Hands this step to the hero script, together with the map, event and count that
            // identify it.
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 5 && event_data.event_no == 3 && event_data.event_count == 1)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 5 && event_data.event_no == 3 && event_data.event_count == 2)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(1);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct2");
        }
        else if (nowMapNo == 5 && event_data.event_no == 106 && event_data.event_count == 2)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 5 && event_data.event_no == 10 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(6);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 6 && event_data.event_no == 2 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(8);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 7 && event_data.event_no == 2 && event_data.event_count == 0)
        {
            myAudioPlayManager.playSe(9);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 7 && event_data.event_no == 2 && event_data.event_count == 3)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(10);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 8 && event_data.event_no == 6 && event_data.event_count == 0)
        {
            // Changes the hero's clothing number and facing, then ends the step at once through
            // endActionNormal.
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.cloth_no = 1;
            heroController.changeCharaDir(0);
            endActionNormal();
        }
        else if (nowMapNo == 8 && event_data.event_no == 3 && event_data.event_count == 5)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct9");
        }
        else if (nowMapNo == 8 && event_data.event_no == 8 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.playBackMusic(3);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 9 && event_data.event_no == 8 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 9 && event_data.event_no == 8 && event_data.event_count == 2)
        {
            Animator camAnime = Camera.main.GetComponent<Animator>();
            camAnime.Play("CameraEventAct1");
            myAudioPlayManager.playSe(11);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait6");
        }
        else if (nowMapNo == 9 && event_data.event_no == 110 && event_data.event_count == 1)
        {
            myAudioPlayManager.playSe(11);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait2");
        }
        else if (nowMapNo == 10 && event_data.event_no == 5 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(12);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 11 && event_data.event_no == 3 && event_data.event_count == 2)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 11 && event_data.event_no == 3 && event_data.event_count == 3)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // The hero is moved relative to the side the tile was entered from. Entering upward
            // (checkStat 0) moves it two rows up, and entering leftward (checkStat 2) moves it one
            // left and one up. Other directions keep the tile.
            if (checkStat == 0)
            {
                heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x, heroController.heroHoseiPoint.y - 2);
            }else if(checkStat == 2)
            {
                heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x - 1, heroController.heroHoseiPoint.y - 1);
            }
            Vector2 posi = heroSprite.transform.position;
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            posi.x = heroController.heroHoseiPoint.x * 64;
            // Grid to world conversion used throughout: x is column*64, and y is -row*64 lifted by
            // half the sprite's extra height, so a tall sprite still stands on its tile. For
            // example, tile (3,5) with a 96-unit sprite gives (192, -304).
            posi.y = -heroController.heroHoseiPoint.y * 64 + (hss.bounds.size.y - 64) / 2;
            heroSprite.transform.position = posi;
            // The hero's draw order follows its new row. The fade then covers the jump and the
            // clothing change.
            heroLayerSetting();
            heroController.cloth_no = 2;
            heroController.changeCharaDir(0);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct10");
        }
        else if (nowMapNo == 11 && event_data.event_no == 3 && event_data.event_count == 4)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(14);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 12 && event_data.event_no == 8 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(15);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 13 && event_data.event_no == 1 && event_data.event_count == 0)
        {
            myAudioPlayManager.playSe(16);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait2");
        }
        else if (nowMapNo == 13 && event_data.event_no == 1 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            endActionNormal();
        }
        else if (nowMapNo == 13 && event_data.event_no == 109 && event_data.event_count == 0)
        {
            myAudioPlayManager.playBackMusic(5);
            particleEff.SetActive(true);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 14 && event_data.event_no == 109 && event_data.event_count == 1)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 14 && event_data.event_no == 109 && event_data.event_count == 2)
        {
            myAudioPlayManager.stopBackMusic();
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 14 && event_data.event_no == 109 && event_data.event_count == 3)
        {
            Animator camAnime = Camera.main.GetComponent<Animator>();
            camAnime.Play("CameraEventAct1");
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait6");
        }
        else if (nowMapNo == 14 && event_data.event_no == 1 && event_data.event_count == 3)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            endActionNormal();
        }
        else if (nowMapNo == 15 && event_data.event_no == 3 && event_data.event_count == 2)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 16 && event_data.event_no == 1 && event_data.event_count == 1)
        {
            myAudioPlayManager.playSe(18);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if ((nowMapNo == 16 && event_data.event_no == 2 && event_data.event_count == 1) || (nowMapNo == 16 && event_data.event_no == 3 && event_data.event_count == 1) || (nowMapNo == 16 && event_data.event_no == 3 && event_data.event_count == 4))
        {
            myAudioPlayManager.playSe(18);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 16 && event_data.event_no == 108 && event_data.event_count == 0)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 16 && event_data.event_no == 108 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Teleports the hero one tile left. The camera is snapped explicitly, because Update
            // moves the camera only during steps. A z of -10 keeps the camera in front of the
            // sprites.
            heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x - 1, heroController.heroHoseiPoint.y);
            Vector2 posi = heroSprite.transform.position;
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            posi.x = heroController.heroHoseiPoint.x * 64;
            posi.y = -heroController.heroHoseiPoint.y * 64 + (hss.bounds.size.y - 64) / 2;
            heroSprite.transform.position = posi;
            heroLayerSetting();
            Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);
            heroController.changeCharaDir(1);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct2");

        }
        else if (nowMapNo == 16 && event_data.event_no == 109 && event_data.event_count == 0)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 16 && event_data.event_no == 109 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            endActionNormal();
        }
        else if (nowMapNo == 16 && event_data.event_no == 5 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(10);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 17 && event_data.event_no == 1 && event_data.event_count == 1)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(19);
            // Switches the shared sprite material to the diffuse shader so scene lights affect the
            // map, as createMapCommon does for lit areas.
            changeMaterialForLight(2);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 17 && event_data.event_no == 2 && event_data.event_count == 0)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Turns on the hero's pointLight, then ends the step at once.
            heroController.pointLight.SetActive(true);
            endActionNormal();
        }
        else if (nowMapNo == 17 && event_data.event_no == 4 && event_data.event_count == 0)
        {
            myAudioPlayManager.playSe(19);
            endActionNormal();
        }
        else if (nowMapNo == 17 && event_data.event_no == 4 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 1)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 2)
        {
            myAudioPlayManager.playSe(19);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Turns the hero's light off and returns to the default unlit shader before act2
            // plays.
            heroController.pointLight.SetActive(false);
            changeMaterialForLight(1);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 3)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 4)
        {
            myAppCommon.myAudioPlayManager.playBackMusic(6);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait2");
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 5)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 17 && event_data.event_no == 6 && event_data.event_count == 6)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Moves the hero 5 left and 3 down, snaps the camera and turns the hero to direction 4
            // under the fadeAct2 clip.
            heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x - 5, heroController.heroHoseiPoint.y + 3);
            Vector2 posi = heroSprite.transform.position;
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            posi.x = heroController.heroHoseiPoint.x * 64;
            posi.y = -heroController.heroHoseiPoint.y * 64 + (hss.bounds.size.y - 64) / 2;
            heroSprite.transform.position = posi;
            heroLayerSetting();
            Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);
            heroController.changeCharaDir(4);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct2");

        }
        else if (nowMapNo == 17 && event_data.event_no == 2 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            endActionNormal();
        }
        else if (nowMapNo == 18 && event_data.event_no == 3 && event_data.event_count == 0)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.pointLight.SetActive(true);
            endActionNormal();
        }
        else if (nowMapNo == 18 && event_data.event_no == 4 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            myAudioPlayManager.playSe(5);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 18 && event_data.event_no == 4 && event_data.event_count == 3)
        {
            // Slides the checked tile one tile left, both in world units and in mapPoint_x, so
            // lookups by coordinate find it at its new cell. The row is unchanged, so the
            // recomputed order stays the same.
            Vector2 posi = tgo.transform.position;
            posi.x = tgo.transform.position.x - 64;
            tgo.transform.position = posi;
            checkEventSprite.mapPoint_x = checkEventSprite.mapPoint_x - 1;
            mss.sortingOrder = checkEventSprite.mapPoint_y * 2;
            endActionNormal();
        }
        else if (nowMapNo == 18 && event_data.event_no == 5 && event_data.event_count == 2)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 18 && event_data.event_no == 5 && event_data.event_count == 3)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 18 && event_data.event_no == 5 && event_data.event_count == 4)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.pointLight.SetActive(false);
            changeMaterialForLight(1);
            // Moves the hero 4 left and 5 down, and returns the light and material to unlit before
            // the fade.
            heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x - 4, heroController.heroHoseiPoint.y + 5);
            Vector2 posi = heroSprite.transform.position;
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            posi.x = heroController.heroHoseiPoint.x * 64;
            posi.y = -heroController.heroHoseiPoint.y * 64 + (hss.bounds.size.y - 64) / 2;
            heroSprite.transform.position = posi;
            heroLayerSetting();
            Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);
            heroController.changeCharaDir(4);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct2");
        }
        else if (nowMapNo == 18 && event_data.event_no == 3 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            endActionNormal();
        }
        else if (nowMapNo == 19 && event_data.event_no == 5 && event_data.event_count == 1)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct9");
        }
        else if (nowMapNo == 19 && event_data.event_no == 109 && event_data.event_count == 1)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 19 && event_data.event_no == 109 && event_data.event_count == 2)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 19 && event_data.event_no == 7 && event_data.event_count == 1)
        {
            myAudioPlayManager.playSe(17);
            Animator anime = tgo.GetComponent<Animator>();
            anime.runtimeAnimatorController = Instantiate(Resources.Load("AnimeClip/MapEventAnime/MapEventSprite")) as RuntimeAnimatorController;
            anime.enabled = true;
            anime.Play("mapAct4");
            // The grid point moves one tile left to match where mapAct4 ends.
            checkEventSprite.mapPoint_x = checkEventSprite.mapPoint_x - 1;
            mss.sortingOrder = checkEventSprite.mapPoint_y * 2;
        }
        else if (nowMapNo == 19 && event_data.event_no == 8 && event_data.event_count == 1)
        {
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct1");
        }
        else if (nowMapNo == 19 && event_data.event_no == 8 && event_data.event_count == 2)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            // Moves the hero six tiles right and faces it left (direction 2) while fadeAct2 plays.
            heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x + 6, heroController.heroHoseiPoint.y);
            Vector2 posi = heroSprite.transform.position;
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            posi.x = heroController.heroHoseiPoint.x * 64;
            posi.y = -heroController.heroHoseiPoint.y * 64 + (hss.bounds.size.y - 64) / 2;
            heroSprite.transform.position = posi;
            heroLayerSetting();
            Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);

            heroController.changeCharaDir(2);
            fadeView.SetActive(true);
            Animator anime = fadeView.GetComponent<Animator>();
            anime.Play("fadeAct2");

        }
        else if (nowMapNo == 19 && event_data.event_no == 109 && event_data.event_count == 4)
        {
            myAudioPlayManager.playSe(17);
            Animator anime = tgo.GetComponent<Animator>();
            anime.runtimeAnimatorController = Instantiate(Resources.Load("AnimeClip/MapEventAnime/MapEventSprite")) as RuntimeAnimatorController;
            anime.enabled = true;
            anime.Play("mapAct5");
        }
        else if (nowMapNo == 20 && event_data.event_no == 1 && event_data.event_count == 2)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait15");
        }
        else if (nowMapNo == 20 && event_data.event_no == 1 && event_data.event_count == 3)
        {
            myAudioPlayManager.playSe(1);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 20 && event_data.event_no == 2 && event_data.event_count == 2)
        {
            myAudioPlayManager.playBackMusic(8);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 20 && event_data.event_no == 3 && event_data.event_count == 1)
        {
            myAudioPlayManager.playSe(17);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 20 && event_data.event_no == 109 && event_data.event_count == 0)
        {
            // Only stops the music. The status set above stays at 1 here.
            myAudioPlayManager.stopBackMusic();
        }
        else if (nowMapNo == 20 && event_data.event_no == 6 && event_data.event_count == 0)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait2");

        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 1)
        {
            myAudioPlayManager.playSe(10);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait05");
        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 2)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(3);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 3)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 4)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);

        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 6)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);

        }
        else if (nowMapNo == 20 && event_data.event_no == 7 && event_data.event_count == 7)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait05");

        }
        else if (nowMapNo == 21 && event_data.event_no == 1 && event_data.event_count == 2)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait15");
        }
        else if (nowMapNo == 21 && event_data.event_no == 1 && event_data.event_count == 3)
        {
            myAudioPlayManager.playSe(1);
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(0);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if ((nowMapNo == 20 && event_data.event_no == 9 && event_data.event_count == 0) || (nowMapNo == 20 && event_data.event_no == 9 && event_data.event_count == 4))
        {
            myAudioPlayManager.playSe(10);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait05");
        }
        else if ((nowMapNo == 20 && event_data.event_no == 9 && event_data.event_count == 1) || (nowMapNo == 20 && event_data.event_no == 9 && event_data.event_count == 5))
        {
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait05");
        }
        else if (nowMapNo == 20 && event_data.event_no == 10 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.startEventAnime(nowMapNo, event_data.event_no, event_data.event_count);
        }
        else if (nowMapNo == 20 && event_data.event_no == 10 && event_data.event_count == 2)
        {
            Animator anime = tgo.GetComponent<Animator>();
            anime.runtimeAnimatorController = Instantiate(Resources.Load("AnimeClip/MapEventAnime/MapEventSprite")) as RuntimeAnimatorController;
            anime.enabled = true;
            anime.Play("mapAct10");
        }
        else if(nowMapNo == 20 && event_data.event_no == 14 && event_data.event_count == 0)
        {
            myAudioPlayManager.playSe(10);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait05");
        }
        else if (nowMapNo == 20 && event_data.event_no == 14 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(2);
            endActionNormal();
        }
        else if (nowMapNo == 20 && event_data.event_no == 17 && event_data.event_count == 1)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            heroController.changeCharaDir(2);
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            SpriteRenderer hss = heroSprite.GetComponent<SpriteRenderer>();
            srend.sortingOrder = hss.sortingOrder;
            Vector2 posi = heroSprite.transform.position;
            posi.y = posi.y + 96;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
        else if (nowMapNo == 20 && event_data.event_no == 17 && event_data.event_count == 2)
        {
            myAudioPlayManager.playSe(21);
            GameObject gobj = Instantiate(mapActionOwner);
            gobj.transform.position = heroSprite.transform.position;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("wait1");
        }
        else if (nowMapNo == 400 && event_data.event_no == 6)
        {
            GameObject gobj = Instantiate(mapActionOwner);
            SpriteRenderer srend = gobj.GetComponent<SpriteRenderer>();
            srend.sortingOrder = mss.sortingOrder;
            srend.sortingLayerName = "mapmain";
            Vector2 posi = tgo.transform.position;
            gobj.transform.position = posi;
            Animator anime = gobj.GetComponent<Animator>();
            anime.Play("act2");
        }
    }

    /// <summary>
    /// Makes a sprite show an event entry. Status, count, image and layer number are copied from
    /// the entry. The sorting layer is set from the layer number, the animation is toggled, and the
    /// image is swapped. The sprite is then raised by half of its change in height, so its bottom
    /// edge stays on the tile. For example, going from a 64-unit to a 128-unit image adds 32 to y.
    /// The old height must be read before the swap for this to work.
    /// </summary>
    private void changeMapEventSprite(MainEventData e_data, MapEventSprite e_sprite)
    {
        e_sprite.eventStatus = e_data.event_status;
        e_sprite.event_Count = e_data.event_count;
        e_sprite.eventImgNo = e_data.afterImgNo;
        e_sprite.eventLayerNo = e_data.afterLayerNo;
        GameObject tgo = e_sprite.myGameObject;
        SpriteRenderer mss = tgo.GetComponent<SpriteRenderer>();
        // Layer number 0 draws behind the hero, 1 and 3 in the main layer, and 2 and 4 in front.
        // Any other value keeps the current sorting layer.
        if (e_data.afterLayerNo == 0)
        {
            mss.sortingLayerName = "mapheroback";
        }
        else if (e_data.afterLayerNo == 1 || e_data.afterLayerNo == 3)
        {
            mss.sortingLayerName = "mapmain";
        }
        else if (e_data.afterLayerNo == 2 || e_data.afterLayerNo == 4)
        {
            mss.sortingLayerName = "mapover";
        }
        float sizeY = mss.bounds.size.y;
        Animator anime = tgo.GetComponent<Animator>();
        if (e_data != null)
        {
            if (e_data.animeFlag)
            {
                anime.enabled = true;
                // The clip name comes from the stage and the entry's anime image number: map 5
                // with image 3 plays mapAnime5_3. The clip must exist in the sprite's animator
                // controller.
                string anime_name = "mapAnime" + nowMapNo + "_" + e_data.animeImgNo;
                anime.Play(anime_name);
            }
            else
            {
                anime.enabled = false;
            }
        }
        else
        {
            anime.enabled = false;
        }
        // afterImgNo indexes the atlas directly. Index 0 is used as it is, as in createMapEvent.
        Sprite targetSprite = mapSprites[e_data.afterImgNo];
        mss.sprite = targetSprite;

        Vector2 posiObj = tgo.transform.position;
        posiObj.y = posiObj.y + (mss.bounds.size.y - sizeY) / 2;
        tgo.transform.position = posiObj;

    }

    /// <summary>
    /// Applies event_data in a fixed order. With afterFlag, the checked sprite takes the entry at
    /// afterCountNo for the current direction. With changeFlag, every other listed event is set to
    /// its listed count. Then startAction runs if actionEventFlag is set, else nextCommon. Updating
    /// sprites before the action matters, because startAction and nextCommon read the refreshed
    /// counts and positions.
    /// </summary>
    public void checkCommon()
    {
        if (event_data.afterFlag)
        {
            MainEventData med = mainEventDataManager.getDirDataId(nowMapNo, event_data.event_no, event_data.afterCountNo, checkStat);
            changeMapEventSprite(med, checkEventSprite);
        }
        if (event_data.changeFlag)
        {
            // changeEventArray and changeCountArray are parallel string arrays read by the same
            // index, so they must be the same length. int.Parse throws on any entry that is not
            // numeric.
            for (int i = 0; i < event_data.changeEventArray.Length; i++)
            {
                int change_no = int.Parse(event_data.changeEventArray[i]);
                int change_count = int.Parse(event_data.changeCountArray[i]);
                foreach (List<GameObject> lo in mapEventSpriteList)
                {
                    foreach (GameObject go in lo)
                    {
                        MapEventSprite mes = go.GetComponent<MapEventSprite>();
                        if (mes.event_No == change_no)
                        {
                            // A non-directional lookup, because a remotely changed event has no
                            // approach side. Every sprite with this number is updated, and
                            // startChangeAction runs for each one whose entry asks for it.
                            MainEventData med = mainEventDataManager.getDataId(nowMapNo, change_no, change_count);
                            changeMapEventSprite(med, mes);
                            if (med.changeActionFlag)
                            {
                                startChangeAction(med, go);
                            }
                        }
                    }
                }

                // The map data is updated across the whole map, not just the visible area, so
                // cells in other areas show the change when they are rebuilt.
                foreach (List<MapPartsData> lst in mapDataList)
                {
                    foreach (MapPartsData mpd in lst)
                    {
                        if (mpd.event_No == change_no)
                        {
                            MainEventData med = mainEventDataManager.getDataId(nowMapNo, change_no, change_count);
                            mpd.eventStatus = med.event_status;
                            mpd.eventImgNo = med.afterImgNo;
                            mpd.eventLayerNo = med.afterLayerNo;
                            mpd.event_Count = med.event_count;
                        }
                    }
                }
            }

        }
        if (event_data.actionEventFlag)
        {
            startAction();
        }
        else
        {
            nextCommon();
        }
    }

    /// <summary>
    /// Resolves and runs the event on checkEventSprite, using its number, its count and checkStat.
    /// The outcome is decided by event_status. Item-gated statuses 8, 9 and 17 consult itemBar.
    /// Statuses 10, 11, 12, 16, 3 and 21 load additive scenes. Status 13 collects code digits,
    /// status 4 changes area, and status 23 sets the next stage. Several of these end in
    /// checkCommon. Statuses not handled here, including 14 and 15, do nothing beyond hiding the
    /// check button.
    /// </summary>
    public void onCheckBtn()
    {
        checkBtn.SetActive(false);

        // Tutorial overlay handling for specific events on maps 1 and 2. It runs before the event
        // itself.
        if (nowMapNo == 1 && checkEventSprite.event_No == 2)
        {
            tutoView.SetActive(false);
        }
        else if (nowMapNo == 2 && checkEventSprite.event_No == 2)
        {
            Animator anime = tutoView.GetComponent<Animator>();
            anime.Play("tutoAction3");
        }
        else if (nowMapNo == 2 && checkEventSprite.event_No == 3)
        {
            tutoView.SetActive(false);
        }

        // Replaces the shared event_data, which the rest of the chain reads. The direction
        // argument lets the same tile give a different entry depending on the side it is
        // approached from.
        event_data = mainEventDataManager.getDirDataId(nowMapNo, checkEventSprite.event_No, checkEventSprite.event_Count, checkStat);
        if (event_data.event_status == 8)
        {
            // With id2_no 0 or 2 the item only has to be owned; with 1 it must be owned but not
            // equipped. If the test fails nothing happens, and no sound plays.
            if (event_data.id2_no == 0 || event_data.id2_no == 2)
            {
                if (itemBar.itemOwnJudge(event_data.id_no))
                {
                    myAudioPlayManager.playSe(event_data.onSe);
                    checkCommon();
                }
            }
            else if (event_data.id2_no == 1)
            {
                if (itemBar.itemOwnNoEquipJudge(event_data.id_no))
                {
                    myAudioPlayManager.playSe(event_data.onSe);
                    checkCommon();
                }
            }
        }
        else if (event_data.event_status == 9)
        {
            if (itemBar.itemOwnJudge(event_data.id_no))
            {
                myAudioPlayManager.playSe(event_data.onSe);
                checkCommon();
            }
            else
            {
                myAudioPlayManager.playSe(event_data.noSe);
                SceneManager.LoadScene("MessageScene", LoadSceneMode.Additive);
            }
        }
        else if (event_data.event_status == 17)
        {
            if (itemBar.itemOwnJudge(event_data.id_no))
            {
                myAudioPlayManager.playSe(event_data.onSe);
                checkCommon();
            }
            else
            {
                myAudioPlayManager.playSe(event_data.noSe);
                // Without the item, the event named by id2_no runs from count 0 instead. That
                // entry is resolved with the same direction and replaces event_data before
                // checkCommon.
                event_data = mainEventDataManager.getDirDataId(nowMapNo, event_data.id2_no, 0, checkStat);
                checkCommon();
            }
        }
        else if (event_data.event_status == 14)
        {
        }
        else if (event_data.event_status == 7)
        {
            // An onSe of 1 is played as menu sound 3 instead of a normal sound effect.
            if (event_data.onSe == 1)
            {
                myAudioPlayManager.playMenuSe(3);
            }
            else
            {
                myAudioPlayManager.playSe(event_data.onSe);
            }
            // The item comes from the current map's item table by id_no. It is added to the bar
            // before checkCommon runs the event's after-effects.
            ItemNewData itemData = itemDataManager.getItemDataId(nowMapNo, event_data.id_no);
            itemBar.itemGet(itemData);
            checkCommon();
        }
        else if (event_data.event_status == 10)
        {
            myAudioPlayManager.playSe(event_data.onSe);
            SceneManager.LoadScene("MessageScene", LoadSceneMode.Additive);
        }
        else if (event_data.event_status == 0 || event_data.event_status == 6 || event_data.event_status == 19)
        {
            myAudioPlayManager.playSe(event_data.onSe);
            checkCommon();
        }
        else if (event_data.event_status == 2 || event_data.event_status == 22 || event_data.event_status == 18)
        {
            checkCommon();
        }
        else if (event_data.event_status == 11)
        {
            // id_no 0 to 5 maps to PuzzleScene1 to PuzzleScene6, loaded on top of this scene.
            // Other values load nothing.
            if (event_data.id_no == 0)
            {
                SceneManager.LoadScene("PuzzleScene1", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 1)
            {
                SceneManager.LoadScene("PuzzleScene2", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 2)
            {
                SceneManager.LoadScene("PuzzleScene3", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 3)
            {
                SceneManager.LoadScene("PuzzleScene4", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 4)
            {
                SceneManager.LoadScene("PuzzleScene5", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 5)
            {
                SceneManager.LoadScene("PuzzleScene6", LoadSceneMode.Additive);
            }
        }
        else if (event_data.event_status == 12)
        {
            myAudioPlayManager.playSe(event_data.onSe);
            SceneManager.LoadScene("HintScene", LoadSceneMode.Additive);
        }
        else if (event_data.event_status == 16)
        {
            // id_no 1 to 11 maps to FirstPersonScene1 to FirstPersonScene11. Other values load
            // nothing.
            if (event_data.id_no == 1)
            {
                SceneManager.LoadScene("FirstPersonScene1", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 2)
            {
                SceneManager.LoadScene("FirstPersonScene2", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 3)
            {
                SceneManager.LoadScene("FirstPersonScene3", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 4)
            {
                SceneManager.LoadScene("FirstPersonScene4", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 5)
            {
                SceneManager.LoadScene("FirstPersonScene5", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 6)
            {
                SceneManager.LoadScene("FirstPersonScene6", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 7)
            {
                SceneManager.LoadScene("FirstPersonScene7", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 8)
            {
                SceneManager.LoadScene("FirstPersonScene8", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 9)
            {
                SceneManager.LoadScene("FirstPersonScene9", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 10)
            {
                SceneManager.LoadScene("FirstPersonScene10", LoadSceneMode.Additive);
            }
            else if (event_data.id_no == 11)
            {
                SceneManager.LoadScene("FirstPersonScene11", LoadSceneMode.Additive);
            }
        }
        else if (event_data.event_status == 13)
        {
            myAudioPlayManager.playSe(event_data.onSe);
            
            // Each press appends its id_no. On maps 12 and 19, checkCommon runs first, and only
            // then is the string trimmed and compared. Remove(0,1) drops one character, so the
            // window holds the last five when each id_no is a single digit. Presses 1,1,2,3,4,5 on
            // map 12 give 112345, which is trimmed to 12345 and matches. On other maps the string
            // only grows and is never compared.
            string add_str = event_data.id_no.ToString();
            countEventStr = countEventStr + add_str;
            if (nowMapNo == 12)
            {
                checkCommon();
                if (countEventStr.Length > 5)
                {
                    countEventStr = countEventStr.Remove(0, 1);
                }
                if (countEventStr == "12345")
                {
                    foreach (List<GameObject> lo in mapEventSpriteList)
                    {
                        foreach (GameObject go in lo)
                        {
                            MapEventSprite mes = go.GetComponent<MapEventSprite>();
                            if (mes.event_No == 220)
                            {
                                // On a match, the sprite with event 220 (the last one found)
                                // becomes the checked tile, and onCheckBtn is re-entered to run
                                // its event. Map 19 does the same with code 12312 and event 16.
                                checkEventSprite = mes;
                            }
                        }
                    }
                    onCheckBtn();
                }
            }
            else if (nowMapNo == 19)
            {
                checkCommon();
                if (countEventStr.Length > 5)
                {
                    countEventStr = countEventStr.Remove(0, 1);
                }
                if (countEventStr == "12312")
                {
                    foreach (List<GameObject> lo in mapEventSpriteList)
                    {
                        foreach (GameObject go in lo)
                        {
                            MapEventSprite mes = go.GetComponent<MapEventSprite>();
                            if (mes.event_No == 16)
                            {
                                checkEventSprite = mes;
                            }
                        }
                    }
                    onCheckBtn();
                }
            }
        }
        else if (event_data.event_status == 15)
        {
        }
        else if (event_data.event_status == 3)
        {
            SceneManager.LoadScene("SaveScene", LoadSceneMode.Additive);
        }
        else if (event_data.event_status == 21)
        {
            SceneManager.LoadScene("ChoicesScene", LoadSceneMode.Additive);
        }
        else if (event_data.event_status == 23)
        {
            // Stored so that toClear uses this stage instead of the entry's nextAppearStageNo.
            nextMapNo = event_data.id_no;
            checkCommon();
        }
        else if (event_data.event_status == 4)
        {
            myAudioPlayManager.playSe(event_data.onSe);
            // id_no 1 and 2 block input and play fadeMove or fadeMove2, handing id2_no to the fade
            // view as moveAfterStat. Any other id_no moves area at once through moveMapArea.
            if (event_data.id_no == 1)
            {
                gameStatus = 1;
                fadeView.SetActive(true);
                GameFadeView gfv2 = fadeView.GetComponent<GameFadeView>();
                gfv2.moveAfterStat = event_data.id2_no;
                Animator anime = fadeView.GetComponent<Animator>();
                anime.Play("fadeMove");
            }
            else if (event_data.id_no == 2)
            {
                gameStatus = 1;
                fadeView.SetActive(true);
                GameFadeView gfv2 = fadeView.GetComponent<GameFadeView>();
                gfv2.moveAfterStat = event_data.id2_no;
                Animator anime = fadeView.GetComponent<Animator>();
                anime.Play("fadeMove2");
            }
            else
            {
                moveMapArea();
            }
        }
        else if (event_data.event_status == 80)
        {
            // This event on map 20 runs only once eventSaveDataManager reports every secret stage
            // cleared. Otherwise nothing happens.
            if(nowMapNo == 20 && event_data.event_no == 3)
            {
                if (eventSaveDataManager.judgeSecretStageAllClear())
                {
                    checkCommon();
                }
            }
        }
    }

    /// <summary>
    /// Starts a 64-unit step in direction dir, which Update then carries out. When moving up, the
    /// hero's order is set to the target row at once: (y-1)*2+1, so y=6 gives 11 instead of 13.
    /// Sprites on the row being entered then layer correctly during the step. Other directions keep
    /// the current order until heroLayerSetting runs at the step's end.
    /// </summary>
    private void setMoveHero(int dir)
    {
        if (dir == 0)
        {
            HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
            SpriteRenderer mss = heroSprite.GetComponent<SpriteRenderer>();
            mss.sortingOrder = ((int)heroController.heroHoseiPoint.y - 1) * 2 + 1;
        }
        else if (dir == 1)
        {
        }
        else if (dir == 2)
        {

        }
        else if (dir == 3)
        {

        }
        moveStat = dir;
        moveCnt = 64;
        moveFlag = true;
    }
    /// <summary>
    /// Decides what a push in direction dir does. It returns true only when a step was started, and
    /// Update then plays the walk animation; false just turns the hero. Targets outside the area,
    /// solid cells, statuses 1 and 19, and unknown entries refuse the move. Statuses that need a
    /// deliberate check refuse it too but show checkBtn. Status 4 on the sprite fires the event at
    /// once. Refusals clear keyFlag, so a held stick retries on the next frame.
    /// </summary>
    private bool checkMapPoint(int dir)
    {
        bool setFlag = false;
        checkBtn.SetActive(false);
        moveAfterCheckFlag = false;
        Vector2 target_point = new Vector2(0,0);
        HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
        // Row numbers grow downward, because world y is -row*64. Up (0) therefore subtracts 1 from
        // y.
        if (dir == 0)
        {
            target_point = new Vector2(heroController.heroHoseiPoint.x, heroController.heroHoseiPoint.y - 1);
        }
        else if (dir == 1)
        {
            target_point = new Vector2(heroController.heroHoseiPoint.x, heroController.heroHoseiPoint.y + 1);
        }
        else if (dir == 2)
        {
            target_point = new Vector2(heroController.heroHoseiPoint.x - 1, heroController.heroHoseiPoint.y);
        }
        else if (dir == 3)
        {
            target_point = new Vector2(heroController.heroHoseiPoint.x + 1, heroController.heroHoseiPoint.y);
        }

        // Recorded before any early return, so a later onCheckBtn uses the side that was faced,
        // even when the move is refused.
        checkStat = dir;

        int tx = (int)target_point.x;
        int ty = (int)target_point.y;

        MapAreaData cMad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                cMad = md;
            }
        }

        // Bounds are inclusive on both ends. A target one past end_x or end_y, or one before
        // start_x or start_y, is refused.
        if (tx < cMad.start_x || ty < cMad.start_y || tx > cMad.end_x || ty > cMad.end_y)
        {
            keyFlag = false;
            return setFlag;

        }

        GameObject mapEventTile = getEventMapChipPoint(target_point);
        if (mapEventTile == null)
        {
            // With no event sprite there, the cell's object layer decides. Layers 1 and 4 block,
            // and every other layer, including 0, 2 and 3, can be walked through.
            List<MapPartsData> lst = mapDataList[ty];
            MapPartsData mpd = lst[tx];
            if(mpd.objLayerNo == 1 || mpd.objLayerNo == 4)
            {
                keyFlag = false;
                return setFlag;
            }
            setMoveHero(dir);
            return true;
        }
        
        MapEventSprite mes = mapEventTile.GetComponent<MapEventSprite>();
        MainEventData med = mainEventDataManager.getDirDataId(nowMapNo, mes.event_No, mes.event_Count, checkStat);
        if (med == null)
        {
            keyFlag = false;
            return setFlag;
        }
        // Status 0 is walked onto. The tile is remembered, and moveAfterCheckFlag makes Update run
        // onCheckBtn once the step finishes.
        if (med.event_status == 0)
        {
            setMoveHero(dir);
            if(med != null)
            {
                checkEventSprite = mes;
                moveAfterCheckFlag = true;
            }
            setFlag = true;
        }
        else if (med.event_status == 2 || med.event_status == 22 || med.event_status == 18 || med.event_status == 23)
        {
            setMoveHero(dir);
            setFlag = true;
        }
        else if (med.event_status == 1 || med.event_status == 19)
        {
            keyFlag = false;
        }
        else if (med.event_status == 6 || med.event_status == 21 || med.event_status == 3 || med.event_status == 7 || med.event_status == 10 || med.event_status == 11|| med.event_status == 9 || med.event_status == 12 || med.event_status == 13 || med.event_status == 14 || med.event_status == 15 || med.event_status == 16 || med.event_status == 17)
        {
            keyFlag = false;
            checkBtn.SetActive(true);
            checkEventSprite = mes;
        }
        else if (med.event_status == 8)
        {
            // An item-gated tile arms the check button only when itemBar's ownership check passes.
            // If that fails, id2_no 2 lets the hero walk over it, and any other value refuses.
            if ((med.id2_no == 0 || med.id2_no == 2) && itemBar.itemOwnCheck(med.id_no))
            {
                keyFlag = false;
                checkBtn.SetActive(true);
                checkEventSprite = mes;
            }
            else if (med.id2_no == 1 && itemBar.itemOwnNoEquipCheck(med.id_no))
            {
                keyFlag = false;
                checkBtn.SetActive(true);
                checkEventSprite = mes;
            }
            else if(med.id2_no == 2)
            {
                setMoveHero(dir);
                setFlag = true;
            }
            else
            {
                keyFlag = false;
            }
        }
        else if (mes.eventStatus == 4)
        {
            checkEventSprite = mes;
            onCheckBtn();
            keyFlag = false;
        }
        else if (med.event_status == 80)
        {
            if(nowMapNo == 20 && med.event_no == 3)
            {
                keyFlag = false;
            }
        }


        return setFlag;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame this advances an active step, or reads stick input when gameStatus is 0. A
        // step moves the hero and camera 4 units a frame, so a tile takes 16 frames (64 / 4). When
        // the count reaches zero, the tile coordinate is updated, the order recomputed and the
        // flags cleared. If moveAfterCheckFlag is set, the tile's event runs and the frame ends
        // there, skipping input.
        HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
        if(moveFlag)
        {
            float speed = 4;
            moveCnt = moveCnt - speed;
            if (moveStat == 0)
            {
                heroSprite.transform.position = new Vector2(heroSprite.transform.position.x, heroSprite.transform.position.y + speed);
            }
            else if (moveStat == 1)
            {
                heroSprite.transform.position = new Vector2(heroSprite.transform.position.x, heroSprite.transform.position.y - speed);
            }
            else if (moveStat == 2)
            {
                heroSprite.transform.position = new Vector2(heroSprite.transform.position.x - speed, heroSprite.transform.position.y);
            }
            else if (moveStat == 3)
            {
                heroSprite.transform.position = new Vector2(heroSprite.transform.position.x + speed, heroSprite.transform.position.y);
            }
            Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);
            if (moveCnt <= 0)
            {
                if (moveStat == 0)
                {
                    heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x, heroController.heroHoseiPoint.y - 1);
                }
                else if (moveStat == 1)
                {
                    heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x, heroController.heroHoseiPoint.y + 1);
                }
                else if (moveStat == 2)
                {
                    heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x - 1, heroController.heroHoseiPoint.y);
                }
                else if (moveStat == 3)
                {
                    heroController.heroHoseiPoint = new Vector2(heroController.heroHoseiPoint.x + 1, heroController.heroHoseiPoint.y);
                }
                heroLayerSetting();
                moveFlag = false;
                keyFlag = false;
                if(moveAfterCheckFlag)
                {
                    heroController.endAnime();
                    onCheckBtn();
                    return;
                }
            }
        }else
        {
            // Ends the hero's walk animation whenever it is idle with input allowed.
            if(gameStatus == 0)
            {
                heroController.endAnime();
            }
        }
        if(gameStatus != 0)
        {
            checkBtn.SetActive(false);
        }else
        {
            // The dominant axis picks the direction. fa - fb == 0 covers both an idle stick and an
            // exact diagonal, and neither starts anything. Positive y means up (0), negative y
            // down (1), positive x right (3) and negative x left (2).
            float fa = Math.Abs(key_input_point.x);
            float fb = Math.Abs(key_input_point.y);
            if (fa - fb != 0)
            {
                if (keyFlag == false)
                {
                    keyFlag = true;
                    if (fa > fb)
                    {
                        if (key_input_point.x > 0)
                        {
                            if (checkMapPoint(3))
                            {
                                heroController.startAnime(3);
                            }
                            else
                            {
                                heroController.changeCharaDir(3);
                            }
                        }
                        else
                        {
                            if (checkMapPoint(2))
                            {
                                heroController.startAnime(2);
                            }
                            else
                            {
                                heroController.changeCharaDir(2);
                            }
                        }
                    }
                    else
                    {
                        if (key_input_point.y > 0)
                        {
                            if (checkMapPoint(0))
                            {
                                heroController.startAnime(0);
                            }
                            else
                            {
                                heroController.changeCharaDir(0);
                            }
                        }
                        else
                        {
                            if (checkMapPoint(1))
                            {
                                heroController.startAnime(1);
                            }
                            else
                            {
                                heroController.changeCharaDir(1);
                            }
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// Takes stick input only while gameStatus is 0; otherwise it stores zero, so nothing queued
    /// fires when input is allowed again.
    /// </summary>
    public void changeCommandKey(Vector2 j_point)
    {
        if(gameStatus != 0)
        {
            key_input_point = new Vector2(0,0);
        }else
        {
            key_input_point = j_point;
        }
    }
    /// <summary>
    /// A zero vector makes fa - fb zero, so Update starts no new checks until input returns.
    /// </summary>
    public void endCommandKey()
    {
        key_input_point = new Vector2(0, 0);
    }

    /// <summary>
    /// Puts the hero's order at row*2+1, between its own row's tiles (row*2) and the next row's
    /// (row*2+2). For example, row 4 gives 9, above order 8 and below order 10.
    /// </summary>
    public void heroLayerSetting()
    {
        HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
        SpriteRenderer mss = heroSprite.GetComponent<SpriteRenderer>();
        mss.sortingOrder = ((int)heroController.heroHoseiPoint.y) * 2 + 1;
    }

    /// <summary>
    /// Rebuilds the floor sprites for the current area. Old sprites are destroyed and the list
    /// cleared, then one sprite is made for each cell inside the area rectangle with a nonzero
    /// floor image. The sprite uses row order y*2 and the shared grid-to-world placement. Each area
    /// row adds one inner list, even an empty one. The area lookup throws if nowAreaNo has no
    /// rectangle.
    /// </summary>
    private void createMapYuka()
    {
        if (yukaSpriteList != null)
        {
            foreach (List<GameObject> lst in yukaSpriteList)
            {
                foreach (GameObject go in lst)
                {
                    // Unity's Destroy takes effect at the end of the frame, while Clear drops the
                    // references at once.
                    Destroy(go);
                }
            }
            yukaSpriteList.Clear();
        }
        else
        {
            yukaSpriteList = new List<List<GameObject>>();
        }
        MapAreaData cMad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                cMad = md;
            }
        }
        for (int y = 0; y < mapDataList.Count; y++)
        {
            if (y >= cMad.start_y && y <= cMad.end_y)
            {
                List<GameObject> wlst = new List<GameObject>();
                List<MapPartsData> lst = mapDataList[y];
                for (int x = 0; x < lst.Count; x++)
                {
                    if (x >= cMad.start_x && x <= cMad.end_x)
                    {
                        MapPartsData mpd = lst[x];
                        if (mpd.yukaImgNo != 0)
                        {
                            GameObject gobj = Instantiate(mapYukaSpritePrefab);
                            SpriteRenderer mss = gobj.GetComponent<SpriteRenderer>();
                            mss.sortingOrder = y * 2;
                            Sprite targetSprite = mapSprites[mpd.yukaImgNo];
                            mss.sprite = targetSprite;
                            Vector2 posiObj = gobj.transform.position;
                            posiObj.y = -y * 64 + (mss.bounds.size.y - 64) / 2;
                            posiObj.x = x * 64;
                            gobj.transform.position = posiObj;
                            wlst.Add(gobj);
                        }
                    }
                }
                yukaSpriteList.Add(wlst);
            }

        }
    }

    /// <summary>
    /// Rebuilds the object sprites for the current area in the same way as the floor. It also sets
    /// the sorting layer from objLayerNo: 0 behind the hero, 1 and 3 main, 2 and 4 in front.
    /// checkMapPoint reads the same objLayerNo, through mapDataList, to decide what blocks
    /// movement.
    /// </summary>
    private void createMapObj()
    {
        if (mapObjSpriteList != null)
        {
            foreach (List<GameObject> lst in mapObjSpriteList)
            {
                foreach (GameObject go in lst)
                {
                    Destroy(go);
                }
            }
            mapObjSpriteList.Clear();
        }
        else
        {
            mapObjSpriteList = new List<List<GameObject>>();
        }
        MapAreaData cMad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                cMad = md;
            }
        }
        for (int y = 0; y < mapDataList.Count; y++)
        {
            if (y >= cMad.start_y && y <= cMad.end_y)
            {
                List<GameObject> wlst = new List<GameObject>();
                List<MapPartsData> lst = mapDataList[y];
                for (int x = 0; x < lst.Count; x++)
                {
                    if (x >= cMad.start_x && x <= cMad.end_x)
                    {
                        MapPartsData mpd = lst[x];
                        if (mpd.objImgNo != 0)
                        {
                            GameObject gobj = Instantiate(mapObjSpritePrefab);
                            SpriteRenderer mss = gobj.GetComponent<SpriteRenderer>();
                            mss.sortingOrder = y * 2;
                            if (mpd.objLayerNo == 0)
                            {
                                mss.sortingLayerName = "mapheroback";
                            }
                            else if (mpd.objLayerNo == 1 || mpd.objLayerNo == 3)
                            {
                                mss.sortingLayerName = "mapmain";
                            }
                            else if (mpd.objLayerNo == 2 || mpd.objLayerNo == 4)
                            {
                                mss.sortingLayerName = "mapover";
                            }
                            Sprite targetSprite = mapSprites[mpd.objImgNo];
                            mss.sprite = targetSprite;
                            Vector2 posiObj = gobj.transform.position;
                            posiObj.y = -y * 64 + (mss.bounds.size.y - 64) / 2;
                            posiObj.x = x * 64;
                            gobj.transform.position = posiObj;
                            wlst.Add(gobj);
                        }
                    }
                }
                mapObjSpriteList.Add(wlst);
            }

        }
    }

    /// <summary>
    /// Rebuilds the event sprites for the current area from mapDataList. Each sprite gets its grid
    /// point, status, number, count, image and layer copied onto its MapEventSprite, so later
    /// lookups and eventSpriteToData can work from the sprites alone. A cell gets a sprite when
    /// either its event image or its event number is nonzero. A numbered event with image 0
    /// therefore still gets a sprite, showing atlas entry 0.
    /// </summary>
    private void createMapEvent()
    {
        if (mapEventSpriteList != null)
        {
            foreach (List<GameObject> lst in mapEventSpriteList)
            {
                foreach (GameObject go in lst)
                {
                    Destroy(go);
                }
            }
            mapEventSpriteList.Clear();
        }
        else
        {
            mapEventSpriteList = new List<List<GameObject>>();
        }
        MapAreaData cMad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                cMad = md;
            }
        }
        for (int y = 0; y < mapDataList.Count; y++)
        {
            if (y >= cMad.start_y && y <= cMad.end_y)
            {
                List<GameObject> wlst = new List<GameObject>();
                List<MapPartsData> lst = mapDataList[y];
                for (int x = 0; x < lst.Count; x++)
                {
                    if (x >= cMad.start_x && x <= cMad.end_x)
                    {
                        MapPartsData mpd = lst[x];
                        if (mpd.eventImgNo != 0 || mpd.event_No != 0)
                        {
                            GameObject gobj = Instantiate(mapEventSpritePrefab);
                            SpriteRenderer mss = gobj.GetComponent<SpriteRenderer>();
                            mss.sortingOrder = y * 2;

                            if (mpd.eventLayerNo == 0)
                            {
                                mss.sortingLayerName = "mapheroback";
                            }
                            else if (mpd.eventLayerNo == 1 || mpd.eventLayerNo == 3)
                            {
                                mss.sortingLayerName = "mapmain";
                            }
                            else if (mpd.eventLayerNo == 2 || mpd.eventLayerNo == 4)
                            {
                                mss.sortingLayerName = "mapover";
                            }
                            MapEventSprite mes = gobj.GetComponent<MapEventSprite>();
                            mes.mapPoint_x = mpd.mapPoint_x;
                            mes.mapPoint_y = mpd.mapPoint_y;
                            mes.eventStatus = mpd.eventStatus;
                            mes.event_No = mpd.event_No;
                            mes.event_Count = mpd.event_Count;
                            mes.eventImgNo = mpd.eventImgNo;
                            mes.eventLayerNo = mpd.eventLayerNo;
                            // Direction 4 resolves the entry used for the idle animation. A
                            // missing entry, or one without animeFlag, disables the Animator.
                            // Otherwise the map-specific clip plays, and the Animator's enabled
                            // state is left as the prefab has it.
                            MainEventData med = mainEventDataManager.getDirDataId(nowMapNo, mes.event_No, mes.event_Count, 4);
                            Animator anime = gobj.GetComponent<Animator>();
                            if (med != null)
                            {
                                if (med.animeFlag)
                                {
                                    string anime_name = "mapAnime" + nowMapNo + "_" + med.animeImgNo;
                                    anime.Play(anime_name);
                                }
                                else
                                {
                                    anime.enabled = false;
                                }
                            }
                            else
                            {
                                anime.enabled = false;
                            }
                            Sprite targetSprite = mapSprites[mpd.eventImgNo];
                            mss.sprite = targetSprite;
                            Vector2 posiObj = gobj.transform.position;
                            posiObj.y = -y * 64 + (mss.bounds.size.y - 64) / 2;
                            posiObj.x = x * 64;
                            gobj.transform.position = posiObj;
                            wlst.Add(gobj);
                        }
                    }
                }
                mapEventSpriteList.Add(wlst);
            }

        }
    }

    /// <summary>
    /// Returns the first cell inside the current area whose eventStatus is 22, scanning rows top to
    /// bottom and then columns; if none exists, it returns null. createMapCommon reads event_No
    /// from the result without a check, so each area needs one such cell.
    /// </summary>
    private MapPartsData getBackImgData()
    {
        MapAreaData cMad = null;
        foreach (MapAreaData md in mapAreaList)
        {
            if (md.areaNo == nowAreaNo)
            {
                cMad = md;
            }
        }
        for (int y = 0; y < mapDataList.Count; y++)
        {
            if (y >= cMad.start_y && y <= cMad.end_y)
            {
                List<MapPartsData> lst = mapDataList[y];
                for (int x = 0; x < lst.Count; x++)
                {
                    if (x >= cMad.start_x && x <= cMad.end_x)
                    {
                        MapPartsData mpd = lst[x];
                        if (mpd.eventStatus == 22)
                        {
                            return mpd;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Converts 0-255 channel values to Unity's 0-1 floats, with alpha left at 1. For example,
    /// rgb(220,227,237) gives about (0.863, 0.890, 0.929).
    /// </summary>
    public static Color rgb(int red, int green, int blue)
    {
        return new Color(red / 255f, green / 255f, blue / 255f);
    }
    /// <summary>
    /// Sets up the area's background, lights and sprites. In back_img_list each row is [eventNo,
    /// backNo], and rows matching the area's status 22 cell are applied. backNo 0 hides all
    /// background views. Any other number loads floorback plus the number and places it so its
    /// top-left corner lines up with the top-left of the marker tile. Lighting and material follow
    /// the map and area. The floor, object and event sprites are then rebuilt in that order, and
    /// the camera is snapped to the hero.
    /// </summary>
    private void createMapCommon()
    {
        MapPartsData mpd = getBackImgData();
        List<List<int>> lli = xmlDataManager.back_img_list;
        for (int i = 0; i < lli.Count; i++)
        {
            List<int> l1 = lli[i];
            int eventNo = l1[0];
            int backNo = l1[1];
            if (eventNo == mpd.event_No)
            {
                if (backNo == 0)
                {
                    backImgView.SetActive(false);
                    backImgView2.SetActive(false);
                    backColorView.SetActive(false);
                }
                else
                {
                    backImgView.SetActive(true);
                    string backImg = "Sprite/MapParts/floorback" + backNo.ToString();
                    Sprite backSprite = Resources.Load<Sprite>(backImg);
                    SpriteRenderer backSR = backImgView.GetComponent<SpriteRenderer>();
                    backSR.sprite = backSprite;
                    // A tile's centre is at column*64, so its left edge is at column*64-32; adding
                    // half the image width centres the image with its left edge there. For
                    // example, a marker at (2,3) with a 640 by 448 image gives (416, -384).
                    Vector2 posi = new Vector2(mpd.mapPoint_x * 64 + (backSR.bounds.size.x / 2 - 32), -(mpd.mapPoint_y * 64 + (backSR.bounds.size.y / 2 - 32)));
                    backSR.transform.position = posi;
                    // Backgrounds 4 and 5 also show a second layer at the same position, with
                    // fixed sorting orders of 32 and 30.
                    if (backNo == 4 || backNo == 5)
                    {
                        backImgView2.SetActive(true);
                        string backImg2 = "Sprite/MapParts/floorback" + backNo.ToString() + "_2";
                        Sprite backSprite2 = Resources.Load<Sprite>(backImg2);
                        SpriteRenderer backSR2 = backImgView2.GetComponent<SpriteRenderer>();
                        backSR2.sprite = backSprite2;
                        if (backNo == 4)
                        {
                            backSR2.sortingOrder = 32;
                        }
                        else if (backNo == 5)
                        {
                            backSR2.sortingOrder = 30;
                        }
                        backSR2.transform.position = posi;
                    }
                    else
                    {
                        backImgView2.SetActive(false);
                    }
                    // Backgrounds 4, 5 and 6 add a solid colour view scaled to the background
                    // sprite's size. Maps 9, 13, 16 and 19 use a pale blue; other maps use black.
                    if (backNo == 4 || backNo == 5 || backNo == 6)
                    {
                        backColorView.SetActive(true);
                        SpriteRenderer backColorSR = backColorView.GetComponent<SpriteRenderer>();
                        if (nowMapNo == 9 || nowMapNo == 13 || nowMapNo == 16 || nowMapNo == 19)
                            {
                                backColorSR.color = rgb(220,227,237);
                            }
                        else
                        {
                            backColorSR.color = rgb(0, 0, 0);
                        }
                        backColorView.transform.localScale = backSR.sprite.bounds.size;
                        backColorSR.transform.position = posi;
                    }
                    else
                    {
                        backColorView.SetActive(false);
                    }
                }
            }
        }

        // On maps 9, 13, 16, 17, 18 and 19 all lights go off and the material is left as it was.
        // Map 21 uses the directional light at intensity 1.5 with the diffuse shader. Areas 4 and
        // 5 use the directional light plus one spot light each. Everything else is unlit, with the
        // default shader.
        if (nowMapNo == 9 || nowMapNo == 13 || nowMapNo == 16 || nowMapNo == 17 || nowMapNo == 18 || nowMapNo == 19)
        {
            dLight.SetActive(false);
            sLight1.SetActive(false);
            sLight2.SetActive(false);
        }
        else if (nowMapNo == 21)
        {
            dLight.SetActive(true);
            sLight1.SetActive(false);
            sLight2.SetActive(false);
            changeMaterialForLight(2);
            Light dL = dLight.GetComponent<Light>();
            dL.intensity = 1.5f;
        }
        else if (nowAreaNo == 4 || nowAreaNo == 5)
        {
            dLight.SetActive(true);
            changeMaterialForLight(2);
            if (nowAreaNo == 4)
            {
                sLight1.SetActive(true);
                sLight2.SetActive(false);
            }else if (nowAreaNo == 5)
            {
                sLight1.SetActive(false);
                sLight2.SetActive(true);
            }

        }
        else
        {
            dLight.SetActive(false);
            changeMaterialForLight(1);
            sLight1.SetActive(false);
            sLight2.SetActive(false);
        }
            createMapYuka();
        createMapObj();
        createMapEvent();

        Camera.main.transform.position = new Vector3(heroSprite.transform.position.x, heroSprite.transform.position.y, -10);
    }

    /// <summary>
    /// Moves the hero to another area of the same map. It first stores sprite state, while
    /// nowAreaNo still names the old area; eventSpriteToData wipes that area's cells. move_map_list
    /// rows are [fromPointNo, areaNo, toPointNo], and the last row matching the checked tile wins.
    /// The hero is then placed on the status 18 cell with the target number and the area is
    /// rebuilt. Finally that arrival sprite is checked, so its event runs.
    /// </summary>
    public void moveMapArea()
    {
        eventSpriteToData();
        int movePointNo = checkEventSprite.event_No;
        int afterMovePointNo = 0;
        List<List<int>> lli = xmlDataManager.move_map_list;
        for (int i = 0; i < lli.Count; i++)
        {
            List<int> l1 = lli[i];
            int checkPointNo = l1[0];
            if (checkPointNo == movePointNo)
            {
                nowAreaNo = l1[1];
                afterMovePointNo = l1[2];
            }
        }
        foreach (List<MapPartsData> lst in mapDataList)
        {
            foreach (MapPartsData mpd in lst)
            {
                // The whole map is scanned, not just the new area. If several cells match, the
                // hero ends on the last one.
                if(mpd.eventStatus == 18 && mpd.event_No == afterMovePointNo)
                {
                    HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
                    heroController.heroHoseiPoint = new Vector2(mpd.mapPoint_x, mpd.mapPoint_y);
                    Vector2 posi = heroSprite.transform.position;
                    SpriteRenderer mss = heroSprite.GetComponent<SpriteRenderer>();
                    posi.x = heroController.heroHoseiPoint.x * 64;
                    posi.y = -heroController.heroHoseiPoint.y * 64 + (mss.bounds.size.y - 64) / 2;
                    heroSprite.transform.position = posi;
                    heroLayerSetting();
                }
            }
        }
        createMapCommon();
        foreach (List<GameObject> lo in mapEventSpriteList)
        {
            foreach (GameObject go in lo)
            {
                MapEventSprite mes = go.GetComponent<MapEventSprite>();
                if(mes.eventStatus == 18 && mes.event_No == afterMovePointNo)
                {
                    checkEventSprite = mes;
                }
            }
        }
        onCheckBtn();
    }

    /// <summary>
    /// Loads the stage from XML resources. In the map file each ArrayOfArrayOfString is a row, and
    /// each ArrayOfString is a cell of seven strings read by position: floor image, object image,
    /// object layer, event image, event layer, status and event number. The area file lists the
    /// area number, then start_y, start_x, end_y and end_x, with y before x. The hero is then put
    /// on the status 2 start cell, and createMapCommon draws the area.
    /// </summary>
    private void createMapData()
    {
        if (mapDataList != null)
        {
            mapDataList.Clear();
        }
        string input_file = "XmlFile/mapFile/map" + nowMapNo;
        TextAsset resh = (TextAsset)Resources.Load(input_file);
        // Resources.Load returns null for a missing resource, so a stage without a map file fails
        // at .text.
        XmlTextReader reader = new XmlTextReader(new StringReader(resh.text));
        XmlDocument xdoc = new XmlDocument();
        xdoc.Load(reader);
        mapDataList = new List<List<MapPartsData>>();
        XmlElement xroot = xdoc.DocumentElement;
        XmlNodeList mapNList = xroot.SelectNodes("ArrayOfArrayOfString");
        int yNo = 0;
        foreach (XmlNode yn in mapNList)
        {
            XmlNodeList mapNList2 = yn.SelectNodes("ArrayOfString");
            List<MapPartsData> mapDataList2 = new List<MapPartsData>();
            int xNo = 0;
            foreach (XmlNode xn in mapNList2)
            {
                XmlNodeList mapNList3 = xn.SelectNodes("string");
                MapPartsData mpd = new MapPartsData();
                mpd.initMydata();
                mpd.yukaImgNo = int.Parse(mapNList3.Item(0).InnerText);
                mpd.objImgNo = int.Parse(mapNList3.Item(1).InnerText);
                mpd.objLayerNo = int.Parse(mapNList3.Item(2).InnerText);
                mpd.eventImgNo = int.Parse(mapNList3.Item(3).InnerText);
                mpd.eventLayerNo = int.Parse(mapNList3.Item(4).InnerText);
                mpd.eventStatus = int.Parse(mapNList3.Item(5).InnerText);
                mpd.event_No = int.Parse(mapNList3.Item(6).InnerText);
                // Grid coordinates come from element order, not from the file, so every row must
                // list its cells left to right.
                mpd.mapPoint_x = xNo;
                mpd.mapPoint_y = yNo;
                mapDataList2.Add(mpd);
                xNo = xNo + 1;
            }
            mapDataList.Add(mapDataList2);
            yNo = yNo + 1;
        }
        if (mapAreaList != null)
        {
            mapAreaList.Clear();
        }
        string input_file2 = "XmlFile/mapFile/areaData" + nowMapNo;
        TextAsset resh2 = (TextAsset)Resources.Load(input_file2);
        XmlTextReader reader2 = new XmlTextReader(new StringReader(resh2.text));
        XmlDocument xdoc2 = new XmlDocument();
        xdoc2.Load(reader2);
        mapAreaList = new List<MapAreaData>();
        XmlElement xroot2 = xdoc2.DocumentElement;
        XmlNodeList mapNList2_1 = xroot2.SelectNodes("ArrayOfString");
        foreach (XmlNode xn in mapNList2_1)
        {
            XmlNodeList mapNList2_2 = xn.SelectNodes("string");
            MapAreaData mad = new MapAreaData();
            mad.initMydata();
            mad.areaNo = int.Parse(mapNList2_2.Item(0).InnerText);
            mad.start_y = int.Parse(mapNList2_2.Item(1).InnerText);
            mad.start_x = int.Parse(mapNList2_2.Item(2).InnerText);
            mad.end_y = int.Parse(mapNList2_2.Item(3).InnerText);
            mad.end_x = int.Parse(mapNList2_2.Item(4).InnerText);
            mapAreaList.Add(mad);
        }
        foreach (List<MapPartsData> lst in mapDataList)
        {
            foreach (MapPartsData mpd in lst)
            {
                // The start cell resets the hero's clothing to 0. It takes the facing direction
                // from the start entry's id2_no, resolved with direction 4 at count 0. If several
                // cells have status 2, the last one decides.
                if(mpd.eventStatus == 2)
                {
                    HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
                    heroController.heroHoseiPoint = new Vector2(mpd.mapPoint_x, mpd.mapPoint_y);
                    heroController.cloth_no = 0;
                    Vector2 posi = heroSprite.transform.position;
                    SpriteRenderer mss = heroSprite.GetComponent<SpriteRenderer>();
                    posi.x = heroController.heroHoseiPoint.x * 64;
                    posi.y = -heroController.heroHoseiPoint.y * 64 + (mss.bounds.size.y - 64) / 2;
                    heroSprite.transform.position = posi;
                    heroLayerSetting();
                    MainEventData med = mainEventDataManager.getDirDataId(nowMapNo, mpd.event_No, 0, 4);
                    heroController.changeCharaDir(med.id2_no);
                }
            }
        }
        createMapCommon();
    }

    /// <summary>
    /// Public hand-off once the stage's intro has run. It hides the fade, selects the start tile
    /// (status 2, the last one found), opens input with gameStatus 0, and runs that tile's event
    /// through onCheckBtn, which for status 2 goes straight to checkCommon.
    /// </summary>
    public void startCountProcess()
    {
        fadeView.SetActive(false);
        foreach (List<GameObject> lo in mapEventSpriteList)
        {
            foreach (GameObject go in lo)
            {
                MapEventSprite mes = go.GetComponent<MapEventSprite>();
                if (mes.eventStatus == 2)
                {
                    checkEventSprite = mes;
                }
            }
        }
        gameStatus = 0;
        onCheckBtn();
    }

    /// <summary>
    /// Rather than changing each renderer, this swaps the shader on the shared SpriteCustom
    /// material loaded from Resources, so every renderer using that material changes together. 1
    /// selects the default sprite shader, and 2 the diffuse one that reacts to lights. Any other
    /// value leaves rMat null, and the shader copy then throws.
    /// </summary>
    private void changeMaterialForLight(int cMat)
    {
        Material rMat = null;
        if(cMat == 1)
        {
            rMat = Resources.Load<Material>("Material/SpriteDefault");
        }else if(cMat == 2)
        {
            rMat = Resources.Load<Material>("Material/SpriteDiffuse");
        }
        Material cMat2 = Resources.Load<Material>("Material/SpriteCustom");
        cMat2.shader = rMat.shader;
    }

    /// <summary>
    /// Prepares the current nowMapNo for play. gameStatus 2 keeps input off until
    /// startCountProcess. The starting area is fixed per map: map 7 uses area 5, maps 11 and 13
    /// area 3, map 12 area 6, maps 14 and 15 area 4, and others area 1. The shader is chosen before
    /// createMapData, because createMapCommon may change it again. StartCountScene is then loaded
    /// additively under a fadeIn.
    /// </summary>
    public void initStartStage()
    {
        Resources.UnloadUnusedAssets();
        tutoView.SetActive(false);
        itemBar.stageInit();
        checkBtn.SetActive(false);
        gameStatus = 2;
        if (nowMapNo == 7)
        {
            nowAreaNo = 5;
        }
        else if (nowMapNo == 11 || nowMapNo == 13)
        {
            nowAreaNo = 3;
        }
        else if (nowMapNo == 12)
        {
            nowAreaNo = 6;
        }
        else if (nowMapNo == 14 || nowMapNo == 15)
        {
            nowAreaNo = 4;
        }
        else
        {
            nowAreaNo = 1;
        }
        HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
        heroController.pointLight.SetActive(false);
        if (nowMapNo == 18)
        {
            changeMaterialForLight(2);
        }else
        {
            changeMaterialForLight(1);
        }
        particleEff.SetActive(false);
        createMapData();
        heroSprite.SetActive(true);
        countEventStr = string.Empty;

        if (nowMapNo == 180)
        {
            myAppCommon.myAudioPlayManager.stopBackMusic();
        }
        else if (nowMapNo == 9)
        {
            myAppCommon.myAudioPlayManager.playBackMusic(4);
        }else if(nowMapNo == 18)
        {
            myAppCommon.myAudioPlayManager.playBackMusic(7);
        }
        else
        {
            myAppCommon.myAudioPlayManager.playBackMusic(2);
        }
        SceneManager.LoadScene("StartCountScene", LoadSceneMode.Additive);

        fadeView.SetActive(true);
        Animator anime = fadeView.GetComponent<Animator>();
        anime.Play("fadeIn");
    }

    /// <summary>
    /// Clearing nextMapNo makes toClear fall back to the entry's nextAppearStageNo, unless a status
    /// 23 event sets a value first.
    /// </summary>
    public void setNextStage()
    {
        nowMapNo = nextMapNo;
        nextMapNo = 0;
        initStartStage();
    }

    void Awake()
    {
        // Caches the shared managers from MyAppCommon.m_instance, which must already be set when
        // this Awake runs. nextMapNo starts equal to the selected stage, so the setNextStage call
        // at the end loads that stage. The atlas and hero view are set up before it, because
        // building sprites indexes mapSprites.
        m_instance = this;
        myAppCommon = MyAppCommon.m_instance;
        eventSaveDataManager = myAppCommon.eventSaveDataManager;
        itemDataManager = myAppCommon.itemNewDataManager;
        mainEventDataManager = myAppCommon.mainEventDataManager;
        myAudioPlayManager = myAppCommon.myAudioPlayManager;
        xmlDataManager = myAppCommon.xmlDataManager;
        moveFlag = false;
        keyFlag = false;
        moveStat = 0;
        moveCnt = 0;
        key_input_point = new Vector2(0, 0);
        moveAfterCheckFlag = false;
        nowMapNo = myAppCommon.selectStageNo;
        nextMapNo = nowMapNo;

        checkBtn.SetActive(false);

        itemBar = itemBarView.GetComponent<ItemNewBar>();
        itemBar.initMyView();

        fadeView.SetActive(false);

        mapSprites = Resources.LoadAll<Sprite>("Sprite/MapSpriteAtlas");

        HeroSpriteScript heroController = heroSprite.GetComponent<HeroSpriteScript>();
        heroController.initMyView();

        setNextStage();
    }
}
