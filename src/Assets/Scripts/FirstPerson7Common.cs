/*
 * Runs the same one-button person7_parts cycle as the sixth puzzle, but with no press sound and no
 * delay. On the third press, when the counter reaches 4, it locks input, starts background music 6
 * and plays the first7Act2 animation on yubiImg. gameStatus stays 1 here and this object is not
 * destroyed; FirstPerson7Yubi.endAction is the shown code that resets gameStatus to 0, calls
 * checkCommon and destroys the yubi object's parent.
 */
using UnityEngine;

public class FirstPerson7Common : MonoBehaviour {

    private MyAppCommon myAppCommon;
    public GameObject myCanvasOwner;

    // キャラクターの設定
    private Sprite[] sprites;

    public bool waitFlag;
    public GameObject backImg;
    public GameObject yubiImg;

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
        // Once waitFlag is cleared as the animation starts, closing is refused, so the animation
        // can run to its end.
        if (waitFlag) {
            GameCommon gameCommon = GameCommon.m_instance;
            gameCommon.gameStatus = 0;

            Destroy (gameObject);
        }
    }

    /// <summary>
    /// The counter runs 2, 3, 4 from its start of 1 and wraps past 4 to 1; each name is
    /// "person7_parts" plus the counter.
    /// </summary>
    private string noCountStr (int btnNo) {
        string picStr = null;
        if (btnNo == 1) {
            btn1No++;
            if (btn1No > 4) {
                btn1No = 1;
            }

            picStr = "person7_parts" + btn1No;
        }

        return picStr;
    }

    private void onBtnCommon (int btnNo) {
        if (waitFlag) {

            string spStr = noCountStr (btnNo);
            SpriteRenderer navImg = backImg.GetComponent<SpriteRenderer> ();
            Sprite nextSp = null;
            foreach (Sprite sprite in sprites) {
                if (spStr == sprite.name) {
                    nextSp = sprite;
                }
            }
            if (nextSp != null) {
                navImg.sprite = nextSp;
            }

            if (btn1No == 4) {
                waitFlag = false;
                myAppCommon.myAudioPlayManager.playBackMusic (6);
                Animator ani = yubiImg.GetComponent<Animator> ();
                ani.Play("first7Act2");
            }

        }
    }

    public void onBtn1 () {
        onBtnCommon (1);
    }
}
