using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ開始のカウント画面用のファイル
/// カウントが終わったらゲームを開始する
/// </summary>
public class StartCountSceneCommon : MonoBehaviour
{
    /// <summary>
	/// カウント表示テキスト用オブジェクト
	/// </summary>
    public GameObject countText;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(countDown());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
	/// ３からカウントして、終わったら開始の処理を呼ぶ
	/// </summary>
    private IEnumerator countDown()
    {
        Text countBox = countText.GetComponent<Text>();
        for (int i = 3; i > 0; i--)
        {
            countBox.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.startCountProcess(); //ゲーム開始
        Destroy(gameObject); //自分自身を破壊
    }
}
