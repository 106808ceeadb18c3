using UnityEngine;

/// <summary>
/// 閉じるボタン用のファイル
/// </summary>
public class HintCloseBtn : MonoBehaviour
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
    /// ボタンをおした際に作動する用のファンクション
    /// </summary>
    void OnMouseDown()
    {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0;
        GameObject myViewObj = gameObject.transform.parent.gameObject;
        Destroy(myViewObj);
    }
}
