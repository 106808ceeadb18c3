using UnityEngine;

public class FirstPerson7Yubi : MonoBehaviour {

    // Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Ends the panel: resets gameStatus, runs checkCommon, then destroys the parent, which takes
    /// this object with it.
    /// </summary>
    private void endAction () {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.gameStatus = 0;
        gameCommon.checkCommon ();

        GameObject mskOwn = this.gameObject.transform.parent.gameObject;

        Destroy (mskOwn);
    }
}
