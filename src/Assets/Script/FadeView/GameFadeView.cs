using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// フェードビューでのアニメーションが終了した後の処理を記述するファイル
/// </summary>
public class GameFadeView : MonoBehaviour
{
	/// <summary>
	/// 次のステータス判定
	/// </summary>
    public int nextStatus;
    /// <summary>
	/// 移動後のステータス判定
	/// </summary>
    public int moveAfterStat;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
	/// フェードアウトして終了した時の処理
	/// </summary>
    void endFadeOut() {
        System.GC.Collect(); //一応使っていないメモリをかたす
        MyAppCommon myAppCommon = MyAppCommon.m_instance;
        if(nextStatus == 0) { //プレイ画面へ
            //シーン移動
            SceneManager.LoadScene("StageChangeScene", LoadSceneMode.Additive);
        } else if (nextStatus == 1) { //追加テキストシーン１へ移動
                                      //追加テキストに使うテキストの引数を入れる
            myAppCommon.storyTextNo = 2;
            SceneManager.LoadScene("StoryTextScene");
        } else if (nextStatus == 2) { //追加テキストシーン１へ移動
                                      //追加テキストに使うテキストの引数を入れる
            myAppCommon.storyTextNo = 3;
            SceneManager.LoadScene("StoryTextScene");
        } else if (nextStatus == 3) { //エンディング２専用のシーン
            SceneManager.LoadScene("TrueEndScene");
        } else if (nextStatus == 4) {
        }
        nextStatus = 0;
	}

    /// <summary>
	/// フェードインして終了した時の処理
	/// </summary>
	void endFadeIn()
    {

    }

    /// <summary>
	/// 背景画像移動エフェクトの前半終了した時の処理
	/// </summary>
    void endFadeEvent1()
    {
        gameObject.SetActive(false); //オブジェクトを非表示にする
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endActionNormal();//移動後のアニメーションを再生
    }
    /// <summary>
	/// 背景画像移動エフェクトの後半終了した時の処理
	/// </summary>
    void endFadeEvent2()
    {
        Animator animator = gameObject.GetComponent<Animator>();
        animator.Play("fadeWait"); //アニメーションしながらだと動くのに時間がかかるため
        //再生中のアニメーションをwaitにすることで大丈夫
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endActionNormal(); //移動後アニメーション再生
    }

    /// <summary>
	/// マップ移動（画面端移動）の処理
	/// </summary>
    void endFadeOutMove() {
        GameCommon gameCommon = GameCommon.m_instance;
        //マップを移動させて、進む方向に移動する
        gameCommon.moveMapArea();
        if (moveAfterStat != 0) {
            HeroSpriteScript heroSpriteScript = gameCommon.heroSprite.GetComponent<HeroSpriteScript>();
            heroSpriteScript.changeCharaDir(moveAfterStat); //移動方向初期化
        }
    }
    /// <summary>
	/// 画面端からフェードインして終了した時の処理
	/// </summary>
    void endFadeInMove()
    {
        gameObject.SetActive(false);
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0; //ステータスを戻す
    }
    /// <summary>
	/// マップ移動なしで画面端からフェードインして終了した時の処理
	/// </summary>
    void endFadeInMove2()
    {
        gameObject.SetActive(false);
    }
}
