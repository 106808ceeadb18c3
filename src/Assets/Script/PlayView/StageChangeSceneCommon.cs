using UnityEngine;

/// <summary>
/// ステージクリア後の切り替え画面用のファイル
/// </summary>
public class StageChangeSceneCommon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.setNextStage(); //次のステージを開始
        Destroy(gameObject); //自分自身を破壊
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
