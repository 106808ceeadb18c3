/*
 * Holds the app-wide objects that stay across scene loads. Awake publishes itself as m_instance,
 * keeps its object alive across loads, and creates and initialises the sound, save, item, event
 * and XML data managers, which other scripts then read through m_instance.
 */
using UnityEngine;

//シーン共通変数　シーンをまたいで残るアプリ全体のオブジェクト
public class MyAppCommon : MonoBehaviour {
	public static MyAppCommon m_instance { get; set; }

	//サウンド
	public MyAudioPlayManager myAudioPlayManager;
	//セーブデータ
	public EventSaveDataManager eventSaveDataManager;
	//アイテムデータ
	public ItemNewDataManager itemNewDataManager;
	//イベントデータ
	public MainEventDataManager mainEventDataManager;
	//テキスト・背景・マップ移動データ
	public XmlDataManager xmlDataManager;

	//選択中のステージ番号
	public int selectStageNo;
	//追加テキストの番号
	public int storyTextNo;
	//バッドエンドの番号
	public int badEndNo;

	void Awake () {
		// Set first, so code that reads m_instance after this component wakes finds it.
		m_instance = this;
		DontDestroyOnLoad(gameObject);

		myAudioPlayManager = new MyAudioPlayManager();
		myAudioPlayManager.initManager(gameObject);
		eventSaveDataManager = new EventSaveDataManager();
		eventSaveDataManager.initData();
		itemNewDataManager = new ItemNewDataManager();
		itemNewDataManager.initList();
		mainEventDataManager = new MainEventDataManager();
		mainEventDataManager.initList();
		xmlDataManager = new XmlDataManager();
		xmlDataManager.initList();
	}
}
