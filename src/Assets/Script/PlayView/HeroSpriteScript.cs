/*
 * Drives the hero's Animator: walk and stop clips chosen by a direction code, and scripted event
 * clips with the offset applied after them. beforeMoveStat carries state between calls: startAnime
 * records the direction, endAnime plays the matching stop clip and then sets it to 9, and
 * changeCharaDir sets a direction and stops at once. Clip sets are chosen by area first (4 or 5),
 * then by cloth_no. initMyView must run first, because it is the only place the Animator is
 * fetched. startEventAnime stores the stage, event and count that endEventAnime later reads to
 * adjust heroHoseiPoint and end the action through GameCommon.
 */
using UnityEngine;

/// <summary>
/// ヒーローキャラ制御用のファイル
/// ヒーローキャラの制御はこのファイルで行う
/// </summary>
public class HeroSpriteScript : MonoBehaviour
{
	/// <summary>
	/// アニメーション用インスタンス
	/// </summary>
    private Animator animator;

    /// <summary>
	/// 前回の移動の向き（ステータスによって向きを変更）
	/// </summary>
    private int beforeMoveStat;

    /// <summary>
	/// 移動後補正
	/// 移動後にきっちりしたマスにいないと半マスずれるのを補正する座標
	/// </summary>
    public Vector2 heroHoseiPoint
    {
        // Read and written by endEventAnime, which moves it by whole steps after some event clips.
        get;
        set;
    }

    /// <summary>
    /// キャラの現在ステージ
    /// </summary>
    private int stage_no;
    /// <summary>
    /// キャラの現在イベント
    /// </summary>
    private int event_no;
    /// <summary>
    /// キャラの現在移動回数
    /// </summary>
    private int event_count;
    /// <summary>
	/// 服の番号
	/// </summary>
    public int cloth_no;

    /// <summary>
	/// ポイントライトゲームオブジェクト
	/// </summary>
    public GameObject pointLight;

    /// <summary>
    /// アニメーション変更（歩きアニメ）
    /// </summary>
    /// <param name="move_stat">移動ステータス</param>
    public void startAnime(int move_stat)
    {
        // An unchanged direction returns early, so the running walk clip is not restarted on
        // repeated calls. After endAnime the value is 9, so the next call always plays.
        if (beforeMoveStat == move_stat) { //前回の向きと同じなら何もしない
            return; //戻る
        }
        beforeMoveStat = move_stat; //向き更新
        GameCommon gameCommon = GameCommon.m_instance;
        // Area 4 or 5 takes precedence over the costume. There is no cloth_no 2 branch here, so
        // costume 2 walks with the default clips, and codes other than 0-3 are stored but play
        // nothing.
        if (gameCommon.nowAreaNo == 4 || gameCommon.nowAreaNo == 5)
        {
            //アニメ切替
            if (move_stat == 0)
            {
                animator.Play("walk_ue2");
            }
            else if (move_stat == 1)
            {
                animator.Play("walk_shita2");
            }
            else if (move_stat == 2)
            {
                animator.Play("walk_hidari2");
            }
            else if (move_stat == 3)
            {
                animator.Play("walk_migi2");
            }
        }
        else if (cloth_no == 1)
        {
            //アニメ切替
            if (move_stat == 0)
            {
                animator.Play("walk_ue3");
            }
            else if (move_stat == 1)
            {
                animator.Play("walk_shita3");
            }
            else if (move_stat == 2)
            {
                animator.Play("walk_hidari3");
            }
            else if (move_stat == 3)
            {
                animator.Play("walk_migi3");
            }
        } else {
            //アニメ切替
            if (move_stat == 0)
            {
                animator.Play("walk_ue");
            }
            else if (move_stat == 1)
            {
                animator.Play("walk_shita");
            }
            else if (move_stat == 2)
            {
                animator.Play("walk_hidari");
            }
            else if (move_stat == 3)
            {
                animator.Play("walk_migi");
            }
        }
    }

    /// <summary>
    /// アニメーション変更（止まるアニメ）
    /// </summary>
    public void endAnime()
    {
        // 9 means a stop clip was already played, so a second endAnime does nothing.
        if (beforeMoveStat == 9)
        {
            return;
        }
        GameCommon gameCommon = GameCommon.m_instance;
        if (gameCommon.nowAreaNo == 4 || gameCommon.nowAreaNo == 5)
        {
            //アニメ切替
            if (beforeMoveStat == 0)
            {
                animator.Play("stop_ue2");
            }
            else if (beforeMoveStat == 1)
            {
                animator.Play("stop_shita2");
            }
            else if (beforeMoveStat == 2)
            {
                animator.Play("stop_hidari2");
            }
            else if (beforeMoveStat == 3)
            {
                animator.Play("stop_migi2");
            }
            else if (beforeMoveStat == 4)
            {
            }
        }
        else if (cloth_no == 1)
        {
            //アニメ切替
            if (beforeMoveStat == 0)
            {
                animator.Play("stop_ue3");
            }
            else if (beforeMoveStat == 1)
            {
                animator.Play("stop_shita3");
            }
            else if (beforeMoveStat == 2)
            {
                animator.Play("stop_hidari3");
            }
            else if (beforeMoveStat == 3)
            {
                animator.Play("stop_migi3");
            }
            else if (beforeMoveStat == 4)
            {
                //程なし
            }
        }
        else if (cloth_no == 2)
        {
            //アニメ切替
            if (beforeMoveStat == 0)
            {
                animator.Play("stop_ue4");
            }
            else if (beforeMoveStat == 1)
            {
                animator.Play("stop_shita4");
            }
            else if (beforeMoveStat == 2)
            {
                animator.Play("stop_hidari4");
            }
            else if (beforeMoveStat == 3)
            {
                animator.Play("stop_migi4");
            }
            else if (beforeMoveStat == 4)
            {
                //なし
            }
        } else {
            //アニメ切替
            if (beforeMoveStat == 0)
            {
                // Only this default set has clips for codes 4 and 5; the other sets play nothing
                // for them but still reach the reset below.
                animator.Play("stop_ue");
            }
            else if (beforeMoveStat == 1)
            {
                animator.Play("stop_shita");
            }
            else if (beforeMoveStat == 2)
            {
                animator.Play("stop_hidari");
            }
            else if (beforeMoveStat == 3)
            {
                animator.Play("stop_migi");
            }
            else if (beforeMoveStat == 4)
            {
                //自由落下で落ちたら
                animator.Play("stop_over");
            }
            else if (beforeMoveStat == 5)
            {
                //バネで落ちたら
                animator.Play("stop_other1");
            }
        }
        // Marks the hero as stopped even when no branch matched, in which case the animator keeps
        // its last clip.
        beforeMoveStat = 9;
    }

    /// <summary>
	/// 進む方向の初期化アニメーション
	/// </summary>
    public void changeCharaDir(int move_stat)
    {
        //移動方向を設定
        beforeMoveStat = move_stat;
        // Example: changeCharaDir(3) with the default costume plays stop_migi and leaves
        // beforeMoveStat at 9.
        endAnime(); //停止アニメーションを再生
    }

    /// <summary>
    /// アニメーション変更（イベント）
    /// </summary>
    /// <param name="stageNo">修業ステージ</param>
    /// <param name="eventNo">修業イベント</param>
    /// <param name="eventCount">移動回数</param>
    public void startEventAnime(int stageNo, int eventNo, int eventCount)
    {
        GameCommon gameCommon = GameCommon.m_instance;
        // Stored because endEventAnime takes no parameters and branches on these values when the
        // event clip finishes.
        stage_no = stageNo; //情報を保存しておく
        event_no = eventNo;
        event_count = eventCount;
        // Making the main camera a child of the hero makes it follow the hero while the event clip
        // moves it; endEventAnime detaches it.
        Camera.main.transform.parent = gameObject.transform; //キャラの子オブジェクトにする
        // Combinations not listed play no clip, but the camera is still attached.
        if (stage_no == 5 && event_no == 1) //肩車かな？
        {
            //歩くアニメ
            animator.Play("heroAct1");
        }
        else if (stage_no == 5 && event_no == 106) //足をかける
        {
            //歩くアニメ
            animator.Play("heroAct2");
        }
        else if (stage_no == 9 && event_no == 8) //すごすぎ
        {
            //歩くアニメ
            animator.Play("heroAct3");
        }        else if (stage_no == 17 && event_no == 6) //こしょこしょ
        {
            //歩くアニメ
            animator.Play("heroAct4");
        }
        else if (stage_no == 20 && event_no == 7 && event_count == 3) //運んで
        {
            //歩くアニメ
            animator.Play("heroAct3");
        }
        else if (stage_no == 20 && event_no == 7 && event_count == 4) //落ちる
        {
            //歩くアニメ
            animator.Play("heroAct5_1");
        }
        else if (stage_no == 20 && event_no == 7 && event_count == 6) //運ぶ２回目
        {
            //歩くアニメ
            animator.Play("heroAct6");
        }
        else if (stage_no == 20 && event_no == 10 && event_count == 1) //クラゲからかわいいって言われる
        {
            //歩くアニメ
            animator.Play("heroAct7");
        }
    }
    /// <summary>
    /// アニメーション変更（イベント終了）
    /// </summary>
    public void endEventAnime()
    {
        GameCommon gameCommon = GameCommon.m_instance;
        // Undoes the parenting done in startEventAnime, leaving the camera where it is.
        Camera.main.transform.parent = null; //親子関係を解除する
        //アニメが終了した時点でのステータス
        if (stage_no == 5 && event_no == 1) //肩車は右側に下ろすから向きを変える
        {
            // Example: heroHoseiPoint (3, 5) becomes (4, 3), then the hero is stopped facing code
            // 0.
            heroHoseiPoint = new Vector2(heroHoseiPoint.x + 1, heroHoseiPoint.y - 2);
            changeCharaDir(0);
        }
        else if (stage_no == 5 && event_no == 106) //足をかけるは下だから
        {
            heroHoseiPoint = new Vector2(heroHoseiPoint.x, heroHoseiPoint.y - 1);
            changeCharaDir(0);
        }
        else if (stage_no == 9 && event_no == 8) //すごすぎは水路上にあがっていたから
        {
            heroHoseiPoint = new Vector2(heroHoseiPoint.x + 1, heroHoseiPoint.y);
            changeCharaDir(3);
        }
        else if (stage_no == 17 && event_no == 6) //こしょこしょ
        {
            // Only the facing changes here; the offset is kept.
            changeCharaDir(2);
        }
        else if (stage_no == 20 && event_no == 7 && event_count == 3) //運んでもらって足場に乗せてもらう
        {
            heroHoseiPoint = new Vector2(heroHoseiPoint.x + 1, heroHoseiPoint.y);
            changeCharaDir(3);
        }
        else if (stage_no == 20 && event_no == 7 && event_count == 5) //運んでもらって落ちて終わる
        {
            // This branch matches count 5 and moves x back by one; counts 4 and 6 take no branch
            // here.
            heroHoseiPoint = new Vector2(heroHoseiPoint.x - 1, heroHoseiPoint.y);
            changeCharaDir(3);
        }
        // Runs for every event, including pairs with no offset branch above.
        gameCommon.heroLayerSetting(); //レイヤーセットしてから
        gameCommon.endActionNormal(); //アクションを終了させる
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void initMyView()
    {
        // The Animator is fetched only here, so startAnime, endAnime and the event methods need
        // this call first.
        animator = gameObject.GetComponent<Animator>();
        // Starting at 1 means a first startAnime(1) returns early without playing a clip, and
        // cloth 0 selects the default clip set.
        beforeMoveStat = 1;
        cloth_no = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void awake()
    {

    }
}
