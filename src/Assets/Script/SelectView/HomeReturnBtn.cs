using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ホームに戻るボタン用のファイル
/// ゲーム画面で出すボタンにも利用している
/// </summary>
public class HomeReturnBtn : MonoBehaviour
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
        if (gameCommon.gameStatus != 0)
        {
            return;
        }
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        myAppCommon.myAudioPlayManager.playMenuSe(2); //カーソルボタン用音を流す
        //ホーム画面に戻る
        SceneManager.LoadScene("SelectStageScene");
    }
}
