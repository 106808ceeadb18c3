using UnityEngine;

/// <summary>
/// ステージのタイル情報管理用クラス
/// </summary>
public class MapAreaData
{
	/// <summary>
	/// エリアNo
	/// </summary>
    public int areaNo
    {
        get;
        set;
    }
	/// <summary>
    /// 開始位置y
    /// </summary>
    public int start_y
    {
        get;
        set;
    }

    /// <summary>
    /// 開始位置x
    /// </summary>
    public int start_x
    {
        get;
        set;
    }
    /// <summary>
	/// 終了位置y
	/// </summary>
    public int end_y
    {
        get;
        set;
    }

    /// <summary>
    /// 終了位置x
    /// </summary>
    public int end_x
    {
        get;
        set;
    }

    public void initMydata()
    {
        areaNo = 0;
        start_y = 0;
        start_x = 0;
        end_y = 0;
        end_x = 0;
    }
}
