/*
 * Runs a one-button puzzle that cycles a SpriteRenderer through numbered person6_parts sprites.
 * Start sets gameStatus to 1, binds the canvas to the UI camera, loads the atlas and starts the
 * counter at 1. Each press plays a sound, advances the counter and shows the matching sprite. On
 * reaching 4, it locks input, stops background music, waits two seconds, resets gameStatus to 0,
 * calls checkCommon and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class FirstPerson6Common : MonoBehaviour {

    private MyAppCommon myAppCommon;
    public GameObject myCanvasOwner;

    // キャラクターの設定
    private Sprite[] sprites;

    public bool waitFlag;
    public GameObject backImg;

    private int btn1No;

    // Use this for initialization
    private void Start () {

        myAppCommon = MyAppCommon.m_instance;

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 1;
        Canvas canvas = myCanvasOwner.GetComponent<Canvas>();
        canvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera> ();
        waitFlag = true;

        sprites = Resources.LoadAll<Sprite> ("Sprite/FirstPerson1SpriteAtlas");

        btn1No = 1;

    }

    // Update is called once per frame
    private void Update () {
    }

    // クリックボタン
    public void onCloseBtn () {
        if (waitFlag) {
            GameCommon gameCommon = GameCommon.m_instance;
            gameCommon.gameStatus = 0;

            Destroy (gameObject);
        }
    }

    /// <summary>
    /// Steps the counter 1, 2, 3, 4, wrapping past 4 to 1, and builds the sprite name from it; e.g.
    /// counter 3 gives "person6_parts3". Any other btnNo returns null without changing the counter.
    /// </summary>
    private string noCountStr (int btnNo) {
        string picStr = null;
        if (btnNo == 1) {
            btn1No++;
            if (btn1No > 4) {
                btn1No = 1;
            }

            picStr = "person6_parts" + btn1No;
        }

        return picStr;
    }

    public IEnumerator onBtnCommon (int btnNo) {
        if (waitFlag) {
            myAppCommon.myAudioPlayManager.playSe (24);

            string spStr = noCountStr (btnNo);
            SpriteRenderer navImg = backImg.GetComponent<SpriteRenderer> ();
            Sprite nextSp = null;
            foreach (Sprite sprite in sprites) {
                if (spStr == sprite.name) {
                    nextSp = sprite;
                }
            }
            // A missing sprite keeps the current image instead of blanking it.
            if (nextSp != null) {
                navImg.sprite = nextSp;
            }

            // Reached on the third press, because the counter starts at 1.
            if (btn1No == 4) {
                GameCommon gameCommon = GameCommon.m_instance;
                waitFlag = false;
                myAppCommon.myAudioPlayManager.stopBackMusic ();
                yield return new WaitForSeconds (2f);
                gameCommon.gameStatus = 0;
                gameCommon.checkCommon ();
                Destroy (this.gameObject);
            }

        }
    }

    public void onBtn1 () {
        StartCoroutine (onBtnCommon (1));
    }
}
