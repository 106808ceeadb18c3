using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 操作説明画面用のファイル
/// </summary>
public class HelpCommon : MonoBehaviour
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
	/// 戻るボタンを押した際の処理
	/// </summary>
    public void onBtn1()
    {
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        myAppCommon.myAudioPlayManager.playMenuSe(2); //カーソルボタン用音を流す
        //ホーム画面に戻る
        SceneManager.LoadScene("HomeScene");
    }
}
