/*
 * Does the same drag-to-offset input as CommandKey, but through the EventSystem pointer handlers
 * and in screen pixels: the key's world position is projected to the screen and subtracted from
 * the pointer position. Releasing the pointer calls endCommandKey.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CommandNewKey : MonoBehaviour,
    IPointerDownHandler, IPointerUpHandler, IDragHandler {

    public GameObject uiCamera;

    // Use this for initialization
    void Start () {
	}
	
    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Pressing already sends an offset, so a tap with no drag still updates the key; e.g. a
    /// pointer at (300,200) over a key drawn at (250,150) sends (50,50).
    /// </summary>
    public void OnPointerDown(PointerEventData ped) {
        Vector2 ck = uiCamera.GetComponent<Camera>().WorldToScreenPoint(this.gameObject.transform.position);
        Vector2 v2 = new Vector2(ped.position.x - ck.x, ped.position.y - ck.y);

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.changeCommandKey (v2);
    }

    public void OnDrag(PointerEventData ped) {
        Vector2 ck = uiCamera.GetComponent<Camera>().WorldToScreenPoint(this.gameObject.transform.position);
        Vector2 v2 = new Vector2(ped.position.x - ck.x, ped.position.y - ck.y);

        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.changeCommandKey (v2);

    }

    public void OnPointerUp(PointerEventData ped) {
        GameCommon gameCommon = GameCommon.m_instance;
        gameCommon.endCommandKey ();
    }
}
