/*
 * Reads one command per line, turns it into taps, pad presses, drags, raw frame waits or additive
 * scene loads, and prints a text view of what is on screen. run hands each command to tap, pad or
 * drag, which find a shown object carrying the right component and deliver the input through
 * EngineLoop. settle then steps frames until the printed screen and the hero's position stop
 * changing while the engine is not busy. screen lists shown texts, pictures and tappable names,
 * and when the game's GameCommon is shown it adds a grid map, event legend and item bar through
 * gameScreen. Program calls boot once, then run for each input line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// プレイヤーの操作：コマンドを1行ずつ受けて、タップ・パッド・ドラッグを渡し、画面が落ち着くまでフレームを進めて画面を表示する
/// </summary>
public class Player
{
    /// <summary>
    /// Upper bound on frames one settle call will step, so it still returns when the screen keeps
    /// changing, for example under a looping animation.
    /// </summary>
    private const int MAX_FRAMES = 6000;
    /// <summary>
    /// Number of consecutive unchanged, not-busy frames settle needs before it treats the screen as
    /// steady.
    /// </summary>
    private const int STABLE_FRAMES = 10;

    /// <summary>
    /// Offsets in screen pixels from the pad's centre; "up" presses at the centre plus (0,100),
    /// "left" at the centre plus (-100,0).
    /// </summary>
    private static readonly Dictionary<string, Vector2> padDirs = new Dictionary<string, Vector2>
    {
        { "up", new Vector2(0, 100) }, { "down", new Vector2(0, -100) }, { "left", new Vector2(-100, 0) }, { "right", new Vector2(100, 0) },
    };

    /// <summary>
    /// Readable names for MapEventSprite.eventStatus in the map legend; codes not listed here, such
    /// as 5 or 11, print as plain numbers, and 9 and 17 both print as "give".
    /// </summary>
    private static readonly Dictionary<int, string> statusNames = new Dictionary<int, string>
    {
        { 0, "step" }, { 1, "blocked" }, { 2, "floor" }, { 3, "save" }, { 4, "exit" }, { 6, "examine" }, { 7, "item" }, { 8, "door" },
        { 9, "give" }, { 10, "talk" }, { 12, "hint" }, { 13, "switch" }, { 16, "view" }, { 17, "give" }, { 18, "arrival" },
        { 21, "choices" }, { 22, "background" }, { 23, "next stage" },
    };

    /// <summary>
    /// アプリ共通オブジェクトを作ってタイトル画面を開く
    /// </summary>
    public void boot()
    {
        // Gives the engine SceneBuilder.build as its scene builder, so LoadScene calls build with
        // the scene name.
        EngineLoop.sceneBuilder = SceneBuilder.build;
        // Indexer assignment rather than Add, so keys already in the engine's table are replaced
        // instead of throwing.
        foreach (KeyValuePair<string, string[]> e in SceneBuilder.animationEvents)
        {
            EngineLoop.animationEvents[e.Key] = e.Value;
        }
        // An earlier MyAppCommon is destroyed so a repeated boot does not leave two; the new
        // component's Awake sets m_instance to itself.
        if (MyAppCommon.m_instance != null)
        {
            UnityEngine.Object.Destroy(MyAppCommon.m_instance.gameObject);
        }
        new GameObject("MyAppCommon").AddComponent<MyAppCommon>();
        SceneManager.LoadScene("HomeScene");
        // Runs HomeScene's start-up frames before the first screen is printed.
        settle();
        Console.WriteLine(screen());
    }

    /// <summary>
    /// コマンド1行を実行する。quit なら false
    /// </summary>
    public bool run(string line)
    {
        // Empty entries are dropped, so "up   3" splits into ["up","3"]; blank lines and lines
        // starting with # return at once with no echo, settle or print.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return true;
        }
        Console.WriteLine("> " + line.Trim());
        int count;
        float dx, dy;
        if (w[0] == "quit")
        {
            return false;
        }
        else if (w[0] == "tap" && w.Length == 2)
        {
            tap(w[1]);
        }
        else if (padDirs.ContainsKey(w[0]))
        {
            // Repeat count: "down 3" presses three times, a missing or non-numeric count presses
            // once, and zero or a negative count presses not at all; each pad call settles by
            // itself.
            for (int i = w.Length > 1 && int.TryParse(w[1], out count) ? count : 1; i > 0; i--)
            {
                pad(padDirs[w[0]]);
            }
        }
        else if (w[0] == "drag" && w.Length == 3 && float.TryParse(w[1], out dx) && float.TryParse(w[2], out dy))
        {
            drag(new Vector2(dx, dy));
        }
        else if (w[0] == "wait")
        {
            // Steps raw frames without checking the screen; a missing or bad count means zero,
            // though settle below still runs.
            for (int i = w.Length > 1 && int.TryParse(w[1], out count) ? count : 0; i > 0; i--)
            {
                EngineLoop.step();
            }
        }
        else if (w[0] == "load" && w.Length == 2)
        {
            // Additive, so the scenes already open stay loaded underneath the new one.
            SceneManager.LoadScene(w[1], LoadSceneMode.Additive);
        }
        else if (w[0] != "look")
        {
            Console.WriteLine("unknown command; commands: tap NAME | up/down/left/right [N] | drag DX DY | wait [FRAMES] | load SCENE | look | quit");
        }
        // Every command except quit ends here, even an unknown one, so the screen is always
        // printed after it settles.
        settle();
        Console.WriteLine(screen());
        return true;
    }

    /// <summary>
    /// 画面が落ち着く（待ちが無く、表示が変わらない）までフレームを進める
    /// </summary>
    public void settle()
    {
        string last = null;
        int stable = 0;
        // Stops after MAX_FRAMES frames or once stable reaches STABLE_FRAMES, whichever comes
        // first.
        for (int i = 0; i < MAX_FRAMES && stable < STABLE_FRAMES; i++)
        {
            EngineLoop.step();
            GameCommon gc = game();
            // The hero's transform position is added because the map prints only its grid point,
            // so a walk between tiles that has not yet changed the printed text still counts as a
            // change.
            string now = screen() + (gc == null ? "" : gc.heroSprite.transform.position.x + "," + gc.heroSprite.transform.position.y);
            // Any change or busy frame resets the count, so ten identical strings in a row are
            // needed; on the first pass last is null, so stable starts at 0.
            stable = !EngineLoop.busy && now == last ? stable + 1 : 0;
            last = now;
        }
    }

    public void tap(string name)
    {
        // Only currently tappable objects are searched, and if several share the name the first in
        // shown order wins.
        GameObject go = tappables().FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            Console.WriteLine("nothing to tap called " + name + " here");
        }
        else if (go.GetComponent<UiButton>() != null)
        {
            // A UiButton's handler is called through safeCall; any other tappable object receives
            // the OnMouseDown message instead.
            EngineLoop.safeCall(go.GetComponent<UiButton>().onClick);
        }
        else
        {
            go.SendMessage("OnMouseDown");
        }
    }

    /// <summary>
    /// First shown object that has a component of type T, or null when none is shown.
    /// </summary>
    private GameObject shown<T>()
    {
        return EngineLoop.shownObjects.FirstOrDefault(o => o.GetComponent<T>() != null);
    }

    private void pad(Vector2 dir)
    {
        GameObject go = shown<CommandNewKey>();
        if (go == null)
        {
            Console.WriteLine("no pad here");
            return;
        }
        // The pad's own UI camera converts its world position to a screen point, and the direction
        // offset is added to that point.
        Camera ui = go.GetComponent<CommandNewKey>().uiCamera.GetComponent<Camera>();
        Vector3 at = ui.WorldToScreenPoint(go.transform.position);
        PointerEventData ped = new PointerEventData { position = new Vector2(at.x + dir.x, at.y + dir.y) };
        // Pointer down, one frame, then pointer up at the same point, so the handler sees the
        // press held across a frame before settle runs.
        EngineLoop.safeCall(() => go.GetComponent<IPointerDownHandler>().OnPointerDown(ped));
        EngineLoop.step();
        EngineLoop.safeCall(() => go.GetComponent<IPointerUpHandler>().OnPointerUp(ped));
        settle();
    }

    /// <summary>
    /// Unlike pad, the offset is added in world units before conversion, and there is no settle
    /// here; run settles after the drag.
    /// </summary>
    private void drag(Vector2 by)
    {
        GameObject go = shown<CommandKey>();
        if (go == null)
        {
            Console.WriteLine("no pad here");
            return;
        }
        Camera ui = go.GetComponent<CommandKey>().uiCamera.GetComponent<Camera>();
        // The mouse position is set before the messages are sent, so the drag and release handlers
        // see the dragged point.
        Input.mousePosition = ui.WorldToScreenPoint(new Vector3(go.transform.position.x + by.x, go.transform.position.y + by.y, 0));
        go.SendMessage("OnMouseDrag");
        EngineLoop.step();
        go.SendMessage("OnMouseUp");
    }

    /// <summary>
    /// An object is tappable if it has a UiButton, or if the type of its first MonoBehaviour has an
    /// OnMouseDown method; other MonoBehaviours on the same object are not checked.
    /// </summary>
    private static List<GameObject> tappables()
    {
        return EngineLoop.shownObjects.Where(o => o.GetComponent<UiButton>() != null
            || o.GetComponent<MonoBehaviour>() != null && EngineLoop.findMethod(o.GetComponent<MonoBehaviour>().GetType(), "OnMouseDown") != null).ToList();
    }

    /// <summary>
    /// Returns null unless the game object is shown, so screen and settle leave the map out on
    /// other screens.
    /// </summary>
    private static GameCommon game()
    {
        GameCommon gc = GameCommon.m_instance;
        return gc != null && EngineLoop.isShown(gc.gameObject) ? gc : null;
    }

    /// <summary>
    /// 今の画面を文字で表す
    /// </summary>
    public string screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scenes: " + string.Join(", ", EngineLoop.openScenes));
        foreach (GameObject o in EngineLoop.shownObjects)
        {
            Text t = o.GetComponent<Text>();
            // Button texts are skipped here because the tap line shows them in brackets; white
            // text prints bare, and other colours print as 0–255, e.g. (1, 0.5, 0) gives "colour
            // 255,128,0".
            if (t != null && t.text != string.Empty && o.GetComponent<UiButton>() == null)
            {
                Color c = t.color;
                sb.AppendLine("text " + o.name + ": " + t.text + (c.r == 1 && c.g == 1 && c.b == 1 ? "" : "  (colour " + (int)Math.Round(c.r * 255) + "," + (int)Math.Round(c.g * 255) + "," + (int)Math.Round(c.b * 255) + ")"));
            }
            Sprite s = o.GetComponent<Image>() != null ? o.GetComponent<Image>().sprite : null;
            // An Image sprite takes priority; SpriteRenderer sprites are listed only outside
            // GameScene, which is drawn as the grid map instead.
            if (s == null && o.GetComponent<SpriteRenderer>() != null && EngineLoop.sceneOf(o) != "GameScene")
            {
                s = o.GetComponent<SpriteRenderer>().sprite;
            }
            if (s != null)
            {
                sb.AppendLine("picture " + o.name + ": " + s.name);
            }
        }
        GameCommon gc = game();
        if (gc != null)
        {
            gameScreen(gc, sb);
        }
        // Each tappable prints as its name, or as name[label] when it carries a Text.
        sb.Append("tap: " + string.Join(" ", tappables().Select(o => o.GetComponent<Text>() == null ? o.name : o.name + "[" + o.GetComponent<Text>().text + "]")));
        return sb.ToString();
    }

    private static void gameScreen(GameCommon gc, StringBuilder sb)
    {
        HeroSpriteScript hero = gc.heroSprite.GetComponent<HeroSpriteScript>();
        string state = EngineLoop.stateOf(gc.heroSprite.GetComponent<Animator>()) ?? "";
        // Facing comes from a direction word in the animator state name; if none matches, the raw
        // state name is shown, or nothing when there is no state.
        string facing = state.Contains("_ue") ? "up" : state.Contains("_shita") ? "down" : state.Contains("_hidari") ? "left" : state.Contains("_migi") ? "right" : state;
        sb.AppendLine("stage " + gc.nowMapNo + " area " + gc.nowAreaNo + "  hero (" + hero.heroHoseiPoint.x + "," + hero.heroHoseiPoint.y + ") facing " + facing
            + "  check button: " + (EngineLoop.isShown(gc.checkBtn) ? "shown" : "-"));
        if (EngineLoop.isShown(gc.tutoView))
        {
            sb.AppendLine("tutorial: " + EngineLoop.stateOf(gc.tutoView.GetComponent<Animator>()));
        }
        // Map events keyed by grid point "x,y"; eventImgNo 0 is skipped, and a later event at the
        // same point replaces an earlier one.
        Dictionary<string, MapEventSprite> events = new Dictionary<string, MapEventSprite>();
        foreach (List<GameObject> row in gc.mapEventSpriteList)
        {
            foreach (GameObject go in row)
            {
                MapEventSprite mes = go.GetComponent<MapEventSprite>();
                if (mes.eventImgNo != 0)
                {
                    events[mes.mapPoint_x + "," + mes.mapPoint_y] = mes;
                }
            }
        }
        List<string> legend = new List<string>();
        // Grid points covered by floor sprites: world position divided by the 64-unit tile with y
        // negated, so a tile at (128,-192) gives "2,3". Only map cells in this set are drawn.
        HashSet<string> area = new HashSet<string>(gc.yukaSpriteList.SelectMany(r => r).Select(y => (int)Math.Round(y.transform.position.x / 64) + "," + (int)Math.Round(-y.transform.position.y / 64)));
        foreach (List<MapPartsData> row in gc.mapDataList)
        {
            StringBuilder line = new StringBuilder();
            foreach (MapPartsData mpd in row)
            {
                MapEventSprite mes;
                if (!area.Contains(mpd.mapPoint_x + "," + mpd.mapPoint_y))
                {
                    continue;
                }
                // The hero's @ is drawn over any event on the same cell.
                if (hero.heroHoseiPoint.x == mpd.mapPoint_x && hero.heroHoseiPoint.y == mpd.mapPoint_y)
                {
                    line.Append(" @");
                }
                else if (events.TryGetValue(mpd.mapPoint_x + "," + mpd.mapPoint_y, out mes))
                {
                    // Letters go a, b, c in row-by-row reading order, one per event cell shown.
                    char c = (char)('a' + legend.Count);
                    string name;
                    // Legend entry reads letter=event number#count then the status name, e.g.
                    // "a=3#1 door".
                    legend.Add(c + "=" + mes.event_No + "#" + mes.event_Count + " " + (statusNames.TryGetValue(mes.eventStatus, out name) ? name : mes.eventStatus.ToString()));
                    line.Append(" " + c);
                }
                else
                {
                    // Object layer 1 or 4 draws as # and any other as a dot.
                    line.Append(mpd.objLayerNo == 1 || mpd.objLayerNo == 4 ? " #" : " .");
                }
            }
            // Rows with no cell inside the current area leave an empty line, which is dropped.
            if (line.Length > 0)
            {
                sb.AppendLine(" " + line);
            }
        }
        sb.AppendLine("  " + string.Join("  ", legend));
        ItemNewBar bar = gc.itemBar;
        List<string> slots = new List<string>();
        // Only shown slots are listed; the item is found by matching the slot's sprite name to
        // "item" plus image_no, and "?" prints when none matches.
        foreach (GameObject slot in new[] { bar.item1, bar.item2, bar.item3, bar.item4, bar.item5 }.Where(EngineLoop.isShown))
        {
            Sprite s = slot.GetComponent<SpriteRenderer>().sprite;
            ItemNewData item = bar.getItemList.FirstOrDefault(d => s != null && "item" + d.image_no == s.name);
            // A slot counts as selected when the selection frame is shown at the same x as the
            // slot.
            bool selected = EngineLoop.isShown(bar.itemWaku) && bar.itemWaku.transform.position.x == slot.transform.position.x;
            slots.Add(slot.name + (selected ? "[*" : "[") + (item == null ? "?" : item.name) + "]");
        }
        // Arrows print only while shown, marking that more items lie to that side.
        sb.AppendLine("items: " + (EngineLoop.isShown(bar.l_arrow) ? "< " : "") + string.Join(" ", slots) + (EngineLoop.isShown(bar.r_arrow) ? " >" : "")
            + "  selected: " + (bar.watchItemData == null ? "-" : bar.watchItemData.name));
    }
}
