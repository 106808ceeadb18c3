/*
 * Forwards a mouse press on this object's collider to onCheckBtn on the shared GameCommon
 * instance.
 */
using UnityEngine;

public class CheckBtn : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnMouseDown () {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.onCheckBtn ();
   }

    private void endAnime2 () {
    }


}
