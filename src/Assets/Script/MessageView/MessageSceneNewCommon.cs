/*
 * Shows a list of dialogue lines one character at a time and moves to the next line on touch.
 * Start pauses the game by setting gameStatus to 1, takes the shared text table and shows the
 * first line. Update then adds one character every second frame until the line is complete, and
 * sets mesDispFlag. onTouchBack acts only once mesDispFlag is true: it moves mesIndex on and calls
 * mesChange, which picks the line by map and event id and sets its colour from a four-character
 * header. When mesChange finds no more lines, the game resumes, any map-specific follow-up runs
 * and the object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// テキスト画面の処理を記述するファイル
/// スクリプト作成時にはキャラ目線のテキストしか無かったので
/// ほかキャラの喋る文章はテキストファイルでスラッシュ開始で用意する。
/// </summary>
public class MessageSceneNewCommon : MonoBehaviour
{

    //親むーブジェクト
    public GameObject myCanvasOwner;

    //何文目のテキストかわかるもの
    private int mesIndex;

    //テキスト表示判定（trueならテキスト表示中）
    private bool mesDispFlag;
    //テキスト表示遅延のための制御カウンタ
    private int nextTime;
    //テキスト表示する長さ
    private int mesLength;
    //表示するメッセージ
    private string dispMessage;

    //テキスト表示用コンポーネント
    private Text mesBox;

    //テキスト情報格納変数
    private List<List<List<string>>> speak_text_list;

    //テキスト表示用オブジェクト
    public GameObject mesText;

    // Start is called before the first frame update
    void Start()
    {

        //シーン共通変数
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        //テキスト格納用の変数を変数に格納
        speak_text_list = myAppCommon.xmlDataManager.speak_text_list;

        //ゲナムステータスの変更
        GameCommon gameCommon = GameCommon.m_instance;
        // Status 1 is set before any text appears, and onTouchBack puts it back to 0 only after
        // the last line is passed.
        gameCommon.gameStatus = 1;

        //キャンバスオブジェクトのレンダリングカメラを設定する
        //リザルト画面が起動している　かつ　表示のところに隠されているカメラでUIカメラがみえるはわかった。
        //変更しないと使っていない表示１、２のカメラでUIカメラが見えて表示されないという問題が起こる。
        //アクティブとか使っている判定がとれないので、様子見
        Canvas mainCanvas = myCanvasOwner.GetComponent<Canvas>();
        mainCanvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera>();

        //変数初期化
        mesIndex = 0;
        // Starting with the flag false lets Update begin revealing as soon as mesChange has set
        // dispMessage.
        mesDispFlag = false;
        nextTime = 0;
        mesLength = 0;

        //テキストコンポーネント取得
        mesBox = mesText.GetComponent<Text>();
        //テキスト表示無しにする
        mesBox.text = string.Empty;

        //初めのテキスト表示
        mesChange();
    }

    // Update is called once per frame
    void Update()
    {
        if (!mesDispFlag)
        {
            // Example: a 10-character line gains one character every 2 frames, so it is complete
            // after 20 frames, and mesDispFlag turns true on the next tick at frame 22.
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
                    // Resetting the length lets the next line start from empty, and the flag stops
                    // the counting and unlocks onTouchBack.
                    mesLength = 0;
                    mesDispFlag = true;
                }
            }
        }
    }

    /// <summary>
    /// 色指定用メソッド
    /// </summary>
    /// <returns>The rgb.</returns>
    /// <param name="red">Red.</param>
    /// <param name="green">Green.</param>
    /// <param name="blue">Blue.</param>
    public static Color rgb(int red, int green, int blue)
    {
        // Unity colours take 0-1 floats, so each 0-255 channel is scaled: (0, 230, 255) becomes
        // about (0, 0.902, 1.0), with alpha 1.
        return new Color((red / 255.0f), (green / 255.0f), (blue / 255.0f));
    }
    /// <summary>
	/// テキスト数値を変更する
	/// </summary>
	/// <returns>同時にテキストを変更し、テキストの有効無効を返す。</returns>
    private bool mesChange()
    {
        // The table is indexed from zero while nowMapNo and the id numbers start at 1, hence the
        // -1 on both lookups: map 3 with id 2 reads speak_text_list[2][1].
        GameCommon gameCommon = GameCommon.m_instance;
        //テキストの一文を取得、id_noで主にキャラ特定
        //読み込んだテキスト内容のマップ分のリストを取得
        List<List<string>> saveEventsList = speak_text_list[gameCommon.nowMapNo-1];
        //idを参照
        List<string> getText;
        // Event status 9 reads its lines through id2_no instead of id_no.
        if (gameCommon.event_data.event_status != 9)
        {
            //id_noからidを取得
            getText = saveEventsList[gameCommon.event_data.id_no - 1];
        }
        else
        {
            //id_noからid2を取得
            getText = saveEventsList[gameCommon.event_data.id2_no - 1];
        }
        //テキストを更新
        if (getText.Count > mesIndex)
        {
            dispMessage = getText[mesIndex];

            // Lines shorter than four characters skip the header check and keep the colour already
            // set on mesBox.
            if(dispMessage.Length >= 4) //テキスト内に書かれているTIPSやTEKIといった特定のヘッダがあったら判定して色をかえる
            {
                string judgeTextTop = dispMessage.Substring(0, 4);

                // TIPS only recolours and stays in the shown text, while TEKI and JIKI are also
                // removed from it.
                if (judgeTextTop == "TIPS")
                {
                    mesBox.color = rgb(0, 230, 255); //水色
                }
                else if (judgeTextTop == "TEKI")
                {
                    mesBox.color = rgb(204, 0, 0); //赤
                    dispMessage = dispMessage.Remove(0, 4);
                }
                else if (judgeTextTop == "JIKI")
                {
                    mesBox.color = rgb(255, 255, 255); //白
                    dispMessage = dispMessage.Remove(0, 4); //先頭の４文字消してから
                }
            }
            // Clearing the flag makes Update start revealing the new line.
            mesDispFlag = false;
            return true;
        }
        // False means mesIndex has passed the last line for this id, and onTouchBack treats that
        // as the end of the dialogue.
        return false;
    }

    /// <summary>
	/// テキストを終了する
	/// </summary>
    public void onTouchBack()
    {
        //テキストがここまで表示されていたら次に行く。
        if(mesDispFlag)
        {
            // Reached only once the current line is fully shown, so touches during the reveal do
            // nothing.
            mesIndex++; //次のテキスト番号に移動

            //次テキスト判定、trueならまだテキストがあるので処理を抜ける。
            bool changeFlag = mesChange();
            //テキストの表示が終わっている場合は、テキストを終了する
            if (!changeFlag)
            {
                // With no lines left, control goes back to the game before the map-specific
                // follow-ups.
                GameCommon gameCommon = GameCommon.m_instance;
                gameCommon.gameStatus = 0; //ゲーム動く

                //操作説明表示（最初に出る動画再生と共に遅れて登場する）
                if (gameCommon.nowMapNo == 1 && gameCommon.event_data.event_no == 1)
                {
                    //チュートリアル画面の表示
                    gameCommon.tutoView.SetActive(true);
                    Animator tutoAnimator = gameCommon.tutoView.GetComponent<Animator>();
                    tutoAnimator.Play("tutoAction1");
                }
                else if (gameCommon.nowMapNo == 2 && gameCommon.event_data.event_no == 1)
                {
                    //チュートリアル画面の表示
                    gameCommon.tutoView.SetActive(true);
                    Animator tutoAnimator = gameCommon.tutoView.GetComponent<Animator>();
                    tutoAnimator.Play("tutoAction1");
                }
                //シーン共通変数
                MyAppCommon myAppCommon = MyAppCommon.m_instance;
                // Sound 17 plays only for map 14, event 1, on its first count.
                if (gameCommon.nowMapNo == 14 && gameCommon.event_data.event_no == 1 && gameCommon.event_data.event_count == 1)
                {
                    //マムと服をもらうほうで音を出している。
                    myAppCommon.myAudioPlayManager.playSe(17);
                }

                //イベが起動している時の処理でここを通るとeventCommon取得処理が再起する。
                if(gameCommon.event_data.event_status != 9)
                {
                    // Status 9 events skip checkCommon.
                    gameCommon.checkCommon();
                }
                
                // Destroying this object ends the dialogue, so no further touches reach it.
                Destroy(gameObject); //自分自身を破壊
            }
        }
    }
}
