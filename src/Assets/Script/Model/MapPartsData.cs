using UnityEngine;

/// <summary>
/// ステージのタイル情報管理用クラス
/// </summary>
public class MapPartsData
{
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
    /// 床画像No
    /// </summary>
    public int yukaImgNo
    {
        get;
        set;
    }

    /// <summary>
    /// オブジェクト画像No
    /// </summary>
    public int objImgNo
    {
        get;
        set;
    }

    /// <summary>
    /// オブジェクトレイヤーNo
    /// </summary>
    public int objLayerNo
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

    public void initMydata()
    {
        mapPoint_x = 0;
        mapPoint_y = 0;
        yukaImgNo = 0;
        objImgNo = 0;
        objLayerNo = 0;
        eventImgNo = 0;
        eventLayerNo = 0;
        eventStatus = 0;
        event_No = 0;
        event_Count = 0;
    }
}
