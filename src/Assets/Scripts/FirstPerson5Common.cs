/*
 * Runs a six-button toggle puzzle on its own canvas. Start sets GameCommon.gameStatus to 1, points
 * the canvas at the shared UI camera and loads the sprite atlas. Each onBtnN starts onBtnCommon,
 * which plays a sound, flips that button's 0/1 counter through noCountStr and swaps the button
 * image to the returned sprite. When the six counters read 1,0,1,0,1,0, the puzzle locks input,
 * waits two seconds, sets gameStatus back to 0, calls checkCommon and destroys itself; onCloseBtn
 * ends it early the same way while input is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FirstPerson5Common : MonoBehaviour {

    private MyAppCommon myAppCommon;

    public GameObject myCanvasOwner;

    // キャラクターの設定
    private Sprite[] sprites;

    /// <summary>
    /// Gates both the buttons and closing; it is cleared once the puzzle is solved, so nothing can
    /// interrupt the two-second wait.
    /// </summary>
    public bool waitFlag;

    public GameObject image1;
    public GameObject image2;
    public GameObject image3;
    public GameObject image4;
    public GameObject image5;
    public GameObject image6;

    /// <summary>
    /// Per-button state, 0 or 1 after Start; 0 shows the button's own sprite and 1 shows p5_7.
    /// </summary>
    private int btn1No;
    private int btn2No;
    private int btn3No;
    private int btn4No;
    private int btn5No;
    private int btn6No;

    // Use this for initialization
    private void Start () {
        myAppCommon = MyAppCommon.m_instance;

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 1;

        Canvas canvas = myCanvasOwner.GetComponent<Canvas>();
        canvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera> ();

        waitFlag = true;

        sprites = Resources.LoadAll<Sprite> ("Sprite/FirstPerson1SpriteAtlas");

        btn1No = 0;
        btn2No = 0;
        btn3No = 0;
        btn4No = 0;
        btn5No = 0;
        btn6No = 0;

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
    /// Advances one counter and names its sprite: 0 goes to 1 and gives "p5_7", while 1 goes past 1
    /// and wraps to 0, giving "p5_N" for button N. A btnNo outside 1 to 6 changes nothing and
    /// returns null.
    /// </summary>
    private string noCountStr (int btnNo) {
        string picStr = null;
        if (btnNo == 1) {
            btn1No++;
            if (btn1No > 1) {
                btn1No = 0;
            }

            if (btn1No == 0) {
                picStr = "p5_1";
            } else {
                picStr = "p5_7";
            }
        } else if (btnNo == 2) {
            btn2No++;
            if (btn2No > 1) {
                btn2No = 0;
            }

            if (btn2No == 0) {
                picStr = "p5_2";
            } else {
                picStr = "p5_7";
            }
        } else if (btnNo == 3) {
            btn3No++;
            if (btn3No > 1) {
                btn3No = 0;
            }

            if (btn3No == 0) {
                picStr = "p5_3";
            } else {
                picStr = "p5_7";
            }
        } else if (btnNo == 4) {
            btn4No++;
            if (btn4No > 1) {
                btn4No = 0;
            }

            if (btn4No == 0) {
                picStr = "p5_4";
            } else {
                picStr = "p5_7";
            }
        } else if (btnNo == 5) {
            btn5No++;
            if (btn5No > 1) {
                btn5No = 0;
            }

            if (btn5No == 0) {
                picStr = "p5_5";
            } else {
                picStr = "p5_7";
            }
        } else if (btnNo == 6) {
            btn6No++;
            if (btn6No > 1) {
                btn6No = 0;
            }

            if (btn6No == 0) {
                picStr = "p5_6";
            } else {
                picStr = "p5_7";
            }
        }

        return picStr;
    }

    public IEnumerator onBtnCommon (int btnNo, GameObject numBtn) {
        if (waitFlag) {

            myAppCommon.myAudioPlayManager.playSe (24);

            string spStr = noCountStr (btnNo);
            Image img = numBtn.GetComponent<Image> ();
            Sprite nextSp = null;
            // Linear search by name with no break, so if names repeat, the last match wins.
            foreach (Sprite sprite in sprites) {
                if (spStr == sprite.name) {
                    nextSp = sprite;
                }
            }
            img.sprite = nextSp;

            // Checked after every press, so only the final states matter, not the order of
            // presses; e.g. from all zeros, pressing buttons 1, 3 and 5 once each solves it.
            if (btn1No == 1 && btn2No == 0 && btn3No == 1 && btn4No == 0 && btn5No == 1 && btn6No == 0) {
                GameCommon gameCommon = GameCommon.m_instance;
                // Cleared before the yield, so presses made during the wait start coroutines that
                // return at once.
                waitFlag = false;
                yield return new WaitForSeconds (2f);
                gameCommon.gameStatus = 0;
                gameCommon.checkCommon ();
                Destroy (this.gameObject);
            }

        }
    }

    public void onBtn1 () {
        StartCoroutine (onBtnCommon (1, image1));
    }

    public void onBtn2 () {
        StartCoroutine (onBtnCommon (2, image2));
    }
    public void onBtn3 () {
        StartCoroutine (onBtnCommon (3, image3));
    }

    public void onBtn4 () {
        StartCoroutine (onBtnCommon (4, image4));
    }

    public void onBtn5 () {
        StartCoroutine (onBtnCommon (5, image5));
    }

    public void onBtn6 () {
        StartCoroutine (onBtnCommon (6, image6));
    }
}
