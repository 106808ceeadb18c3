/*
 * Displays an item close-up: Start sets the shared game status to 3, aims the canvas at the UI
 * camera and registers with the item bar; the close button sets the status back to 0 and destroys
 * this view.
 */
using UnityEngine;
using UnityEngine.EventSystems; 
using UnityEngine.SceneManagement;//SceneManager

public class ItemWatchSceneCommon : MonoBehaviour {
	
	private MyAppCommon myAppCommon;
	public GameObject myCanvasOwner;
	public GameObject itemSprite;
	
	private ItemNewData myItemData;
	private int watchStatus;
	private bool changeFlag;

	// Use this for initialization
	void Start () {
		myAppCommon = MyAppCommon.m_instance;
		GameCommon instGame = GameCommon.m_instance;
		instGame.gameStatus = 3;
		
		Canvas canvas = myCanvasOwner.GetComponent<Canvas>();
		canvas.worldCamera = instGame.uiCamera.GetComponent<Camera>();
		watchStatus = -1;
		changeFlag = false;
		
		initMyScene();
	}

	public void initMyScene(){
		GameCommon instGame = GameCommon.m_instance;
		// Registers this view on the shared item bar and copies the bar's watchItemData, whatever
		// it holds at this moment.
		instGame.itemBar.itemWatchView = this.gameObject;
		myItemData = instGame.itemBar.watchItemData;
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void onCloseBtn(){
		GameCommon instGame = GameCommon.m_instance;
		instGame.gameStatus = 0;
		Destroy(this.gameObject);
	}
	
	public void onItemClickDown(BaseEventData data){
		
	}
}
