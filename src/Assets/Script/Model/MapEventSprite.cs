/*
 * Holds the grid position and event numbers of one placed event sprite and handles its animation
 * events. Awake caches the shared app object and this object's GameObject. actionEnd1 tells
 * GameCommon the action is over. actionSe plays a sound, and for one map event it also turns the
 * hero and spawns a second animated sprite above it.
 */
using UnityEngine;

/// <summary>
/// ステージのタイル情報管理用クラス
/// </summary>
public class MapEventSprite : MonoBehaviour
{
    /// <summary>
	/// ゲームオブジェクト
	/// </summary>
    public GameObject myGameObject;
    /// <summary>
    /// シーン共通変数
    /// </summary>
    private MyAppCommon myAppCommon;
    
    /// <summary>
	/// x座標
	/// </summary>
    public int mapPoint_x
    {
        get;
        set;
    }

    /// <summary>
    /// y座標
    /// </summary>
    public int mapPoint_y
    {
        get;
        set;
    }

    /// <summary>
    /// イベント画像No
    /// </summary>
    public int eventImgNo
    {
        get;
        set;
    }

    /// <summary>
    /// イベントレイヤーNo
    /// </summary>
    public int eventLayerNo
    {
        get;
        set;
    }

    /// <summary>
    /// イベント配置状態
    /// </summary>
    public int eventStatus
    {
        get;
        set;
    }

    /// <summary>
    /// イベントNo
    /// </summary>
    public int event_No
    {
        get;
        set;
    }

    /// <summary>
    /// イベント回数
    /// </summary>
    public int event_Count
    {
        get;
        set;
    }

    /// <summary>
    /// Awake runs before Start and before any animation event, so myAppCommon is already set when
    /// actionSe uses it.
    /// </summary>
    void Awake()
    {
        //シーン共通変数
        myAppCommon = MyAppCommon.m_instance;

        myGameObject = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// アクションが終了した時の処理
    /// </summary>
    void actionEnd1()
    {

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endActionNormal(); //ゲーム共通のアクション終了時の処理
    }

    /// <summary>
    /// アクション時の音処理
    /// </summary>
    void actionSe()
    {
        // Only two cases do anything: map 1 event 2 at count 0, and map 100 event 2 at count 0,
        // which reads change_event_data instead of event_data.
        GameCommon gameCommon = GameCommon.m_instance;
        //木の実イベントは森３２Pの木イベント
        if (gameCommon.nowMapNo == 1 && gameCommon.event_data.event_no == 2 && gameCommon.event_data.event_count == 0)
        {
            myAppCommon.myAudioPlayManager.playSe(1); //木の実音

            HeroSpriteScript heroSpriteScript = gameCommon.heroSprite.GetComponent<HeroSpriteScript>();
            heroSpriteScript.changeCharaDir(0); //上を見るように向きを変える
            //木の上のアニメ再生はここで再生する。
            // インスタンスを生成
            GameObject myActObj = Instantiate(gameCommon.mapActionOwner);

            //Orderを合わせる
            SpriteRenderer actObjSpriteDer = myActObj.GetComponent<SpriteRenderer>();

            SpriteRenderer heroSpriteRender = gameCommon.heroSprite.GetComponent<SpriteRenderer>();

            // Copying the hero's sortingOrder puts the spawned sprite in the hero's draw order.
            actObjSpriteDer.sortingOrder = heroSpriteRender.sortingOrder;

            Vector2 uePlayerPoint = gameCommon.heroSprite.transform.position;
            // The spawned object goes 96 world units above the hero: a hero at (320, 200) gives
            // (320, 296).
            uePlayerPoint.y = uePlayerPoint.y + 96;

            myActObj.transform.position = uePlayerPoint;
            //ペットボトルのアニメーションを再生
            Animator petApple = myActObj.GetComponent<Animator>();
            petApple.Play("act1");
        }
        else if (gameCommon.nowMapNo == 100 && gameCommon.change_event_data.event_no == 2 && gameCommon.change_event_data.event_count == 0)
        {
            // In this case only the sound plays, with no spawned sprite and no change to the
            // hero's facing.
            myAppCommon.myAudioPlayManager.playSe(1); //木の実音
        }
    }

}
