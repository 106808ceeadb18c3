/*
 * Shows a panel whose one button flips a SpriteRenderer between two person9_parts sprites, playing
 * a clock02 sound on every press. It has no solved state and no waitFlag, so onCloseBtn always
 * resets gameStatus to 0 and destroys the panel.
 */
using UnityEngine;

public class FirstPerson9Common : MonoBehaviour {

    private MyAppCommon myAppCommon;
    public GameObject myCanvasOwner;

    private Sprite[] sprites;

    public GameObject backImg;

    private int btn1No;

    // Use this for initialization
    private void Start () {
        myAppCommon = MyAppCommon.m_instance;

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 1;
        Canvas canvas = myCanvasOwner.GetComponent<Canvas>();
        canvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera> ();

        sprites = Resources.LoadAll<Sprite> ("Sprite/FirstPerson1SpriteAtlas");

        btn1No = 1;
    }

    // Update is called once per frame
    private void Update () {
    }

    // クリックボタン
    public void onCloseBtn () {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0;
        Destroy (gameObject);
    }

    /// <summary>
    /// The counter starts at 1, so the first press shows person9_parts2 and the next wraps past 2
    /// back to person9_parts1.
    /// </summary>
    private string noCountStr () {
        string picStr = null;
        btn1No++;
        if (btn1No > 2) {
            btn1No = 1;
        }

        picStr = "person9_parts" + btn1No;

        return picStr;
    }

    public void onBtn1 () {
        myAppCommon.myAudioPlayManager.playNameSe ("clock02");
        string spStr = noCountStr();
        SpriteRenderer navImg = backImg.GetComponent<SpriteRenderer> ();
        Sprite nextSp = null;
        foreach (Sprite sprite in sprites) {
            if (spStr == sprite.name) {
                nextSp = sprite;
            }
        }
        // An unmatched name leaves the current sprite shown.
        if (nextSp != null) {
            navImg.sprite = nextSp;
        }
    }
}
