/*
 * Turns a mouse drag on this object into an offset from its own position, in uiCamera world units
 * with z dropped, and sends it to GameCommon.changeCommandKey; releasing the mouse calls
 * endCommandKey.
 */
using UnityEngine;

public class CommandKey : MonoBehaviour {

    public GameObject uiCamera;

    // Use this for initialization
	void Start () {
    	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnMouseDrag() {

        Vector2 ck = uiCamera.GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);
        Vector2 v = new Vector2 (ck.x - transform.position.x, ck.y - transform.position.y);

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.changeCommandKey (v);
        
    }

    void OnMouseUp() {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endCommandKey ();
    }
}
