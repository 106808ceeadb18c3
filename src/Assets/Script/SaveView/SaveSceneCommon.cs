using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// メニュー選択画面の処理を記述するファイル
/// </summary>
public class SaveSceneCommon : MonoBehaviour
{
    /// <summary>
	/// 表示テキスト用オブジェクト
	/// </summary>
    public GameObject mesText;
    /// <summary>
    /// 親キャンバスオブジェクト
    /// </summary>
    public GameObject myCanvasOwner;

    /// <summary>
	/// 押下ボタン用オブジェクト
	/// </summary>
    public GameObject mesBtn1;
    /// <summary>
    /// 押下ボタン用オブジェクト
    /// </summary>
    public GameObject mesBtn2;
    /// <summary>
    /// 押下ボタン用オブジェクト
    /// </summary>
    public GameObject mesBtnBack;

    /// <summary>
	/// セーブ画面のページ状態
	/// </summary>
    private int pageStatus;

    /// <summary>
	/// テキスト表示判定（trueならテキスト表示中）
	/// </summary>
    private bool mesDispFlag;
    /// <summary>
	/// テキスト表示遅延のための制御カウンタ
	/// </summary>
    private int nextTime;
    /// <summary>
    /// テキスト表示する長さ
    /// </summary>
    private int mesLength;
    /// <summary>
    /// 表示するメッセージ
    /// </summary>
    private string dispMessage;

    /// <summary>
	/// テキスト表示用コンポーネント
	/// </summary>
    private Text mesBox;

    // Start is called before the first frame update
    void Start()
    {
        //ゲームステータスを入力完了待ちにして操作反映しないようにする
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 2;

        //変数初期化
        pageStatus = 0;
        mesDispFlag = false;
        nextTime = 0;
        mesLength = 0;

        //テキストコンポーネント取得
        mesBox = mesText.GetComponent<Text>();
        //テキスト表示無しにする
        mesBox.text = string.Empty;

        //キャンバスオブジェクトのレンダリングカメラを設定する
        //リザルト画面が起動している　かつ　表示のところに隠されているカメラでUIカメラがみえるはわかった。
        //変更しないと使っていない表示１、２のカメラでUIカメラが見えて表示されないという問題が起こる。
        //アクティブとか使っている判定がとれないので、様子見
        Canvas mainCanvas = myCanvasOwner.GetComponent<Canvas>();
        mainCanvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera>();

        //テキスト変更処理
        mesChange(0);
    }

    /// <summary>
	/// テキストの変更を行う
	/// </summary>
	/// <param name="mesNo">変更するテキスト番号</param>
    private void mesChange(int mesNo)
    {
        //テキストの番号毎に表示テキストを変更する
        if (mesNo == 0)
        {
            dispMessage = "セーブしますか？";
        }
        else if (mesNo == 1)
        {
            dispMessage = "セーブ完了しました。タイトル画面に戻りますか？";
        }
        else if (mesNo == 2)
        {
            dispMessage = "タイトル画面に戻りますか？";
        }

        mesBtn1.SetActive(false); //ボタン２種類を非表示にしておく
        mesBtn2.SetActive(false);
        mesBtnBack.SetActive(false);
        mesDispFlag = false; //テキスト表示判定もいれておく
    }

    // Update is called once per frame
    void Update()
    {
        if (!mesDispFlag)
        {
            nextTime++;
            if (nextTime == 2) //フレームのカウントが２の倍数の時に文字を追加
            {
                nextTime = 0;
                if (mesLength < dispMessage.Length)
                {
                    mesLength++;
                    mesBox.text = dispMessage.Substring(0, mesLength); //一文字単位で横長を拡張して行く
                }
                else
                {
                    mesLength = 0;
                    mesDispFlag = true;
                    mesBtn1.SetActive(true); //選択ボタンを表示する
                    mesBtn2.SetActive(true);
                    mesBtnBack.SetActive(true);
                }

            }
        }
    }

    /// <summary>
	/// メニュー選択を終了する処理（１ボタン）
	/// </summary>
    public void onBtn1()
    {
        if (!mesDispFlag)
        {
            return; //表示完了していなかったら何もしない
        }
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        myAppCommon.myAudioPlayManager.playMenuSe(1); //ボタンの音を鳴らす
        if (pageStatus == 0)
        {
            //セーブしてタイトルに戻るか確認するテキストに切り替え
            myAppCommon.eventSaveDataManager.saveData();
            mesChange(1);
            pageStatus = 1;
        }
        else if (pageStatus == 1)
        {
            //タイトル画面に戻る
            SceneManager.LoadScene("HomeScene");
        }
    }

    /// <summary>
	/// メニュー選択を終了する処理（２ボタン）
	/// </summary>
    public void onBtn2()
    {
       
        if(!mesDispFlag)
        {
            return; //表示完了していなかったら何もしない
        }
        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        myAppCommon.myAudioPlayManager.playMenuSe(1); //ボタンの音を鳴らす
        if (pageStatus == 0)
        {
            //タイトルに戻るか確認するテキストに切り替え
            mesChange(2);
            pageStatus = 1;
        }
        else if (pageStatus == 1)
        {
            //メニュー画面を消して戻る
            onCloseBtn();
        }
    }

    /// <summary>
    /// 閉じるボタンを押した時の処理
    /// </summary>
    public void onCloseBtn()
    {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0; //ゲーム共通ステータスの更新
        Destroy(gameObject); //自分自身を破壊
    }
}
