using UnityEngine;

/// <summary>
/// 共通のアクション画像用のファイル
/// </summary>
public class MapActionSpriteCommon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
	/// １回目のアニメーション終了時の処理
	/// </summary>
    void actionEnd1()
    {
        Destroy(gameObject);
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endActionNormal(); //ゲーム共通のアクション終了時の処理
    }
    /// <summary>
	/// ２回目のアニメーション終了時の処理
	/// </summary>
    void actionEnd2()
    {
        Destroy(gameObject);
    }
}
