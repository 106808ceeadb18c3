/*
 * Shows a panel whose only action is closing. Start sets GameCommon.gameStatus to 1 and binds the
 * canvas to the shared UI camera. onCloseBtn sets gameStatus back to 0 and destroys the panel
 * without any wait check.
 */
using UnityEngine;

public class FirstPerson8Common : MonoBehaviour {

    private MyAppCommon myAppCommon;
    public GameObject myCanvasOwner;

    // Use this for initialization
	void Start () {

        myAppCommon = MyAppCommon.m_instance;

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 1;

        Canvas canvas = myCanvasOwner.GetComponent<Canvas>();
        canvas.worldCamera = gameCommon.uiCamera.GetComponent<Camera> ();
	}

    // Update is called once per frame
    void Update () {
	}

    // クリックボタン
    public void onCloseBtn () {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0;

        Destroy (gameObject);
    }
}
