using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ選択画面用のファイル
/// </summary>
public class SelectStageCommon : MonoBehaviour
{
    /// <summary>
	/// フェード用オブジェクト（フェード終了時にゲーム画面へ）
	/// </summary>
    public GameObject fadeView;
    /// <summary>
    /// ステージボタンのオブジェクト（１番目がステージ１）
    /// </summary>
    public GameObject[] stageBtnList;

    // Start is called before the first frame update
    void Start()
    {
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        myAppCommon.myAudioPlayManager.playBackMusic(3); //ステージ選択のBGM

        //ステージボタンの表示（出現していないステージは？？？）
        for (int i = 0; i < stageBtnList.Length; i++)
        {
            int stageFlag = myAppCommon.eventSaveDataManager.getStageFlag(i + 1);
            Text btnText = stageBtnList[i].GetComponent<Text>();
            if (stageFlag == 0)
            {
                btnText.text = "？？？";
            }
            else if (stageFlag == 2)
            {
                btnText.text = "ステージ" + (i + 1) + " クリア";
            }
            else
            {
                btnText.text = "ステージ" + (i + 1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
	/// ステージボタンを押した際の処理
	/// </summary>
	/// <param name="stage_no">ステージ番号</param>
    public void onStageBtn(int stage_no)
    {
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        //出現していないステージは選べない
        if (myAppCommon.eventSaveDataManager.getStageFlag(stage_no) == 0)
        {
            return;
        }
        myAppCommon.myAudioPlayManager.playMenuSe(2); //カーソルボタン用音を流す
        myAppCommon.selectStageNo = stage_no;
        //フェード終了時にゲーム画面へ移動する
        fadeView.SetActive(true);
        Animator anime = fadeView.GetComponent<Animator>();
        anime.Play("fadeIn");
    }
}
