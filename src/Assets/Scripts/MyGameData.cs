/*
 * Holds the game's data models and their loaders. EventSaveDataManager keeps 26 per-stage flags as
 * one JSON string in PlayerPrefs: each starts at 0 (stage 1 at 1), the appear update raises it to
 * 1 and the clear update to 2, which the appear update never lowers. ItemNewDataManager and
 * MainEventDataManager each parse an XML resource once in initList, turning every array element's
 * string cells into one object, and answer lookups by linear search that returns the first match
 * or null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;//XmlDataPath

//セーブデータ
public class EventSaveData{
	/// <summary>
	/// The property names become the JSON keys of the save, so a renamed property is not filled
	/// from an existing save.
	/// </summary>
	public int stageFlag1{get; set;}
	public int stageFlag2{get; set;}
	public int stageFlag3{get; set;}
	public int stageFlag4{get; set;}
	public int stageFlag5{get; set;}
	public int stageFlag6{get; set;}
	public int stageFlag7{get; set;}
	public int stageFlag8{get; set;}
	public int stageFlag9{get; set;}
	public int stageFlag10{get; set;}
	public int stageFlag11{get; set;}
	public int stageFlag12{get; set;}
	public int stageFlag13{get; set;}
	public int stageFlag14{get; set;}
	public int stageFlag15{get; set;}
	public int stageFlag16{get; set;}
	public int stageFlag17{get; set;}
	public int stageFlag18{get; set;}
	public int stageFlag19{get; set;}
	public int stageFlag20{get; set;}
	public int stageFlag21{get; set;}
	public int stageFlag22{get; set;}
	public int stageFlag23{get; set;}
	public int stageFlag24{get; set;}
	public int stageFlag25{get; set;}
	public int stageFlag26{get; set;}
}

//セーブデータマネージャー
public class EventSaveDataManager{
	// SharedPreference's key
	public string prefKey;
	
	//イベントセーブデータ
	public EventSaveData eventSaveData{get; set;}

	//初期化
	public void initData(){
		// loadData and saveData both read prefKey, so initData must run before either; it loads at
		// once, leaving eventSaveData set on return.
		prefKey = "eventSaveData";
		loadData();
	}

	//データ読み込み
	public void loadData(){
		// With no saved key, defaults are built in memory only; nothing is written until saveData
		// runs.
		if (!PlayerPrefs.HasKey(prefKey)) {
			eventSaveData = new EventSaveData();
			initSavedata();
		} else {
			string json = PlayerPrefs.GetString (prefKey);
			// A stored JSON object missing a flag leaves that flag at the int default 0.
			eventSaveData = JsonMapper.ToObject<EventSaveData> (json);
		}
	}
	
	//データ保存
	public void saveData(){
		// Serializes every flag through the JsonMapper wrapper and flushes PlayerPrefs to disk at
		// once.
		string str= JsonMapper.ToJson (eventSaveData);
		PlayerPrefs.SetString (prefKey, str);
		PlayerPrefs.Save ();
	}

	//セーブデータ初期化
	private void initSavedata(){
	
		// 全部クリアしていないステージはフラグ0に
		eventSaveData.stageFlag1 = 1;
		// Only stage 1 starts at 1, so a fresh save has exactly one stage at 1; stages 2 to 26
		// start at 0.
		eventSaveData.stageFlag2 = 0;
		eventSaveData.stageFlag3 = 0;
		eventSaveData.stageFlag4 = 0;
		eventSaveData.stageFlag5 = 0;
		eventSaveData.stageFlag6 = 0;
		eventSaveData.stageFlag7 = 0;
		eventSaveData.stageFlag8 = 0;
		eventSaveData.stageFlag9 = 0;
		eventSaveData.stageFlag10 = 0;
		eventSaveData.stageFlag11 = 0;
		eventSaveData.stageFlag12 = 0;
		eventSaveData.stageFlag13 = 0;
		eventSaveData.stageFlag14 = 0;
		eventSaveData.stageFlag15 = 0;
		eventSaveData.stageFlag16 = 0;
		eventSaveData.stageFlag17 = 0;
		eventSaveData.stageFlag18 = 0;
		eventSaveData.stageFlag19 = 0;
		eventSaveData.stageFlag20 = 0;
		eventSaveData.stageFlag21 = 0;
		eventSaveData.stageFlag22 = 0;
		eventSaveData.stageFlag23 = 0;
		eventSaveData.stageFlag24 = 0;
		eventSaveData.stageFlag25 = 0;
		eventSaveData.stageFlag26 = 0;
	}

	//指定ステージクリアフラグの更新
	public void modStageClearFlag(int stage_no){
	
		// Sets the stage to 2 whatever its value; numbers outside 1 to 26 change nothing, and the
		// change stays in memory until saveData.
		switch(stage_no){
		case 1:
			eventSaveData.stageFlag1 = 2;
			break;
		case 2:
			eventSaveData.stageFlag2 = 2;
			break;
		case 3:
			eventSaveData.stageFlag3 = 2;
			break;
		case 4:
			eventSaveData.stageFlag4 = 2;
			break;
		case 5:
			eventSaveData.stageFlag5 = 2;
			break;
		case 6:
			eventSaveData.stageFlag6 = 2;
			break;
		case 7:
			eventSaveData.stageFlag7 = 2;
			break;
		case 8:
			eventSaveData.stageFlag8 = 2;
			break;
		case 9:
			eventSaveData.stageFlag9 = 2;
			break;
		case 10:
			eventSaveData.stageFlag10 = 2;
			break;
		case 11:
			eventSaveData.stageFlag11 = 2;
			break;
		case 12:
			eventSaveData.stageFlag12 = 2;
			break;
		case 13:
			eventSaveData.stageFlag13 = 2;
			break;
		case 14:
			eventSaveData.stageFlag14 = 2;
			break;
		case 15:
			eventSaveData.stageFlag15 = 2;
			break;
		case 16:
			eventSaveData.stageFlag16 = 2;
			break;
		case 17:
			eventSaveData.stageFlag17 = 2;
			break;
		case 18:
			eventSaveData.stageFlag18 = 2;
			break;
		case 19:
			eventSaveData.stageFlag19 = 2;
			break;
		case 20:
			eventSaveData.stageFlag20 = 2;
			break;
		case 21:
			eventSaveData.stageFlag21 = 2;
			break;
		case 22:
			eventSaveData.stageFlag22 = 2;
			break;
		case 23:
			eventSaveData.stageFlag23 = 2;
			break;
		case 24:
			eventSaveData.stageFlag24 = 2;
			break;
		case 25:
			eventSaveData.stageFlag25 = 2;
			break;
		case 26:
			eventSaveData.stageFlag26 = 2;
			break;
		default:
			break;
		}
	}
	
	//指定ステージ出現フラグの更新
	public void modStageAppearFlag(int stage_no){
		
		// A stage at 2 is never lowered: 0 becomes 1, 1 stays 1, 2 stays 2. Numbers outside 1 to
		// 26 are ignored.
		switch(stage_no){
		case 1:
			if(eventSaveData.stageFlag1 != 2){eventSaveData.stageFlag1 = 1;}
			break;
		case 2:
			if(eventSaveData.stageFlag2 != 2){eventSaveData.stageFlag2 = 1;}
			break;
		case 3:
			if(eventSaveData.stageFlag3 != 2){eventSaveData.stageFlag3 = 1;}
			break;
		case 4:
			if(eventSaveData.stageFlag4 != 2){eventSaveData.stageFlag4 = 1;}
			break;
		case 5:
			if(eventSaveData.stageFlag5 != 2){eventSaveData.stageFlag5 = 1;}
			break;
		case 6:
			if(eventSaveData.stageFlag6 != 2){eventSaveData.stageFlag6 = 1;}
			break;
		case 7:
			if(eventSaveData.stageFlag7 != 2){eventSaveData.stageFlag7 = 1;}
			break;
		case 8:
			if(eventSaveData.stageFlag8 != 2){eventSaveData.stageFlag8 = 1;}
			break;
		case 9:
			if(eventSaveData.stageFlag9 != 2){eventSaveData.stageFlag9 = 1;}
			break;
		case 10:
			if(eventSaveData.stageFlag10 != 2){eventSaveData.stageFlag10 = 1;}
			break;
		case 11:
			if(eventSaveData.stageFlag11 != 2){eventSaveData.stageFlag11 = 1;}
			break;
		case 12:
			if(eventSaveData.stageFlag12 != 2){eventSaveData.stageFlag12 = 1;}
			break;
		case 13:
			if(eventSaveData.stageFlag13 != 2){eventSaveData.stageFlag13 = 1;}
			break;
		case 14:
			if(eventSaveData.stageFlag14 != 2){eventSaveData.stageFlag14 = 1;}
			break;
		case 15:
			if(eventSaveData.stageFlag15 != 2){eventSaveData.stageFlag15 = 1;}
			break;
		case 16:
			if(eventSaveData.stageFlag16 != 2){eventSaveData.stageFlag16 = 1;}
			break;
		case 17:
			if(eventSaveData.stageFlag17 != 2){eventSaveData.stageFlag17 = 1;}
			break;
		case 18:
			if(eventSaveData.stageFlag18 != 2){eventSaveData.stageFlag18 = 1;}
			break;
		case 19:
			if(eventSaveData.stageFlag19 != 2){eventSaveData.stageFlag19 = 1;}
			break;
		case 20:
			if(eventSaveData.stageFlag20 != 2){eventSaveData.stageFlag20 = 1;}
			break;
		case 21:
			if(eventSaveData.stageFlag21 != 2){eventSaveData.stageFlag21 = 1;}
			break;
		case 22:
			if(eventSaveData.stageFlag22 != 2){eventSaveData.stageFlag22 = 1;}
			break;
		case 23:
			if(eventSaveData.stageFlag23 != 2){eventSaveData.stageFlag23 = 1;}
			break;
		case 24:
			if(eventSaveData.stageFlag24 != 2){eventSaveData.stageFlag24 = 1;}
			break;
		case 25:
			if(eventSaveData.stageFlag25 != 2){eventSaveData.stageFlag25 = 1;}
			break;
		case 26:
			if(eventSaveData.stageFlag26 != 2){eventSaveData.stageFlag26 = 1;}
			break;
		default:
			break;
		}
	}
	
	//指定ステージフラグの取得
	public int getStageFlag(int stage_no){
		// 0 is returned for any stage number without a flag, the same value as an untouched stage.
		int retVal = 0;
		
		// The flags are copied in stage order, so list index i holds stage i+1.
		List<int> stageFlags = new List<int> {
			eventSaveData.stageFlag1,
			eventSaveData.stageFlag2,
			eventSaveData.stageFlag3,
			eventSaveData.stageFlag4,
			eventSaveData.stageFlag5,
			eventSaveData.stageFlag6,
			eventSaveData.stageFlag7,
			eventSaveData.stageFlag8,
			eventSaveData.stageFlag9,
			eventSaveData.stageFlag10,
			eventSaveData.stageFlag11,
			eventSaveData.stageFlag12,
			eventSaveData.stageFlag13,
			eventSaveData.stageFlag14,
			eventSaveData.stageFlag15,
			eventSaveData.stageFlag16,
			eventSaveData.stageFlag17,
			eventSaveData.stageFlag18,
			eventSaveData.stageFlag19,
			eventSaveData.stageFlag20,
			eventSaveData.stageFlag21,
			eventSaveData.stageFlag22,
			eventSaveData.stageFlag23,
			eventSaveData.stageFlag24,
			eventSaveData.stageFlag25,
			eventSaveData.stageFlag26
		};
		
		// Stage 5 matches index 4 and returns stageFlag5; 0, negative numbers or anything above 26
		// match no index and leave 0.
		for(int i = 0; i < stageFlags.Count; i++){
			if(i == stage_no - 1){
				retVal = stageFlags[i];
			}
		}
		
		return retVal;
	}

	//隠しステージ全クリア判定
	public bool judgeSecretStageAllClear(){
		bool retVal = false;

		// Only stages 3, 6, 9, 12, 15 and 18 are checked, and all six must be at 2; any one at 0
		// or 1 gives false.
		if(eventSaveData.stageFlag3 == 2
		   && eventSaveData.stageFlag6 == 2
		   && eventSaveData.stageFlag9 == 2
		   && eventSaveData.stageFlag12 == 2
		   && eventSaveData.stageFlag15 == 2
		   && eventSaveData.stageFlag18 == 2){
			retVal = true;
		}

		return retVal;
	}

}

//アイテムデータ　新システム用
public class ItemNewData
{
	/// <summary>
	/// Each property is filled from one string cell of an item row, cells 0 to 4 in this order.
	/// </summary>
	public int stage_no{get; set;}
	public int id_no{get; set;}
	public int image_no{get; set;}
	public int use_no{get; set;}
	public string name{get; set;}
	
	/// <summary>
	/// Called before parsing; every parsed row overwrites all five fields.
	/// </summary>
	public void initMydata(){
		this.stage_no = 0;
		this.id_no = 0;
		this.image_no = 0;
		this.use_no = 0;
		this.name = null;
	}
}

//アイテムデータリスト　新システム用
public class ItemNewDataManager
{
	/// <summary>
	/// Null until initList runs, so lookups need initList first.
	/// </summary>
	private List<ItemNewData> item_list;
	
	public void initList(){
		// A fresh list replaces any earlier one, so calling initList again reloads instead of
		// adding duplicates.
		item_list = new List<ItemNewData>();
		createList();
	}
	
	private void createList(){
		
		//XMLデータパス
		const string XML_DATA_PATH = "XmlFile/ItemNewDataList";
		
		//テキストのロード
		TextAsset textAsset = (TextAsset)Resources.Load(XML_DATA_PATH);
		// Resources.Load gives null for a missing asset, and reading its text would then throw.
		XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(textAsset.text));
		// With no resolver, external resources referenced by the XML text are not fetched.
		reader.XmlResolver = null;
		
		//XMLドキュメントオブジェクト生成、ファイル読み込み
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.Load(reader);
		// The root element's name is not checked; only its direct array children are read.
		XmlElement rootElement = xmldoc.DocumentElement;
		
		//rootから順番に読み出し
		XmlNodeList node_list = rootElement.SelectNodes("array");
		// Each array child of the root becomes one item; a row with fewer than five string cells
		// yields a null node and throws, as does a non-numeric cell in int.Parse, which stops the
		// whole load.
		foreach(XmlNode node in node_list){
			//データ格納クラスのインスタンス生成
			XmlNodeList item_node_list = node.SelectNodes("string");
			ItemNewData item_data = new ItemNewData();
			item_data.initMydata();
			
			//各ステータスに代入
			//ステージNo
			item_data.stage_no = int.Parse(item_node_list.Item(0).InnerText);
			//アイテムNo id
			item_data.id_no = int.Parse(item_node_list.Item(1).InnerText);
			//画像番号
			item_data.image_no = int.Parse(item_node_list.Item(2).InnerText);
			//効果番号
			item_data.use_no = int.Parse(item_node_list.Item(3).InnerText);
			//アイテム名称
			item_data.name = item_node_list.Item(4).InnerText;
			
			//リストに追加
			item_list.Add(item_data);
		}
	}

	//指定のステージの指定のアイテムを取得　新システム
	public ItemNewData getItemDataId(int stageNo, int idNo){
		// First match on both stage and id wins, so a later duplicate in the XML is never
		// returned; null when nothing matches.
		foreach(ItemNewData data in item_list){
			if(data.stage_no == stageNo && data.id_no == idNo){
				return data;
			}
		}
		return null;
	}

}

//イベントデータ
public class MainEventData
{
	/// <summary>
	/// Each property maps one string cell of an event row, cells 0 to 23 in declaration order; ints
	/// go through int.Parse, bools through bool.Parse.
	/// </summary>
	public int stage_no{get; set;}
	public int event_status{get; set;}
	public int event_no{get; set;}
	public int event_count{get; set;}
	
	public int id_no{get; set;}
	public int id2_no{get; set;}
	public int check_dir{get; set;}
	/// <summary>
	/// bool.Parse takes "True" or "false" in any letter case; a cell such as "1" throws during
	/// loading.
	/// </summary>
	public bool humanFlag{get; set;}
	public bool animeFlag{get; set;}
	public int animeImgNo{get; set;}
	
	public bool actionEventFlag{get; set;}
	public bool afterFlag{get; set;}
	public int afterImgNo{get; set;}
	public int afterLayerNo{get; set;}
	public int afterCountNo{get; set;}
	
	public bool changeFlag{get; set;}
	/// <summary>
	/// Built by splitting one cell on '-': "3-5" gives {"3","5"}, and an empty cell gives one empty
	/// string, not an empty array.
	/// </summary>
	public string[] changeEventArray{get; set;}
	public string[] changeCountArray{get; set;}
	public bool changeActionFlag{get; set;}
	
	public bool nextEventFlag{get; set;}
	public bool clearEventFlag{get; set;}
	public int nextAppearStageNo{get; set;}
	public int onSe{get; set;}
	public int noSe{get; set;}
	
	/// <summary>
	/// Called before parsing; createList then overwrites every field, including the two arrays that
	/// start null.
	/// </summary>
	public void initMydata(){
		this.stage_no = 0;
		this.event_status = 0;
		this.event_no = 0;
		this.event_count = 0;
		
		this.id_no = 0;
		this.id2_no = 0;
		this.check_dir = 0;
		this.humanFlag = false;
		this.animeFlag = false;
		this.animeImgNo = 0;
		
		this.actionEventFlag = false;
		this.afterFlag = false;
		this.afterImgNo = 0;
		this.afterLayerNo = 0;
		this.afterCountNo = 0;
		
		this.changeFlag = false;
		this.changeEventArray = null;
		this.changeCountArray = null;
		this.changeActionFlag = false;
		
		this.nextEventFlag = false;
		this.clearEventFlag = false;
		this.nextAppearStageNo = 0;
		this.onSe = 0;
		this.noSe = 0;
	}
}

//イベントデータリスト
public class MainEventDataManager
{
	/// <summary>
	/// Null until initList runs; built once from the XML resource.
	/// </summary>
	private List<MainEventData> event_list;
	
	public void initList(){
		// Replaces any earlier list, so a second initList reloads rather than duplicating rows.
		event_list = new List<MainEventData>();
		createList();
	}
	
	private void createList(){
		
		//XMLデータパス
		const string XML_DATA_PATH = "XmlFile/EventDataList";
		
		//テキストのロード
		TextAsset textAsset = (TextAsset)Resources.Load(XML_DATA_PATH);
		XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(textAsset.text));
		// Reads the same way as the item loader, through a reader that fetches no external
		// resources.
		reader.XmlResolver = null;
		
		//XMLドキュメントオブジェクト生成、ファイル読み込み
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.Load(reader);
		XmlElement rootElement = xmldoc.DocumentElement;
		
		//rootから順番に読み出し
		XmlNodeList node_list = rootElement.SelectNodes("array");
		// Every array child becomes one event and needs 24 string cells; a short row, a bad number
		// or a bad bool throws and ends the load.
		foreach(XmlNode node in node_list){
			//データ格納クラスのインスタンス生成
			XmlNodeList store_node_list = node.SelectNodes("string");
			// A fresh object per row, so rows share no arrays or values.
			MainEventData event_data = new MainEventData();
			event_data.initMydata();
			
			//各ステータスに代入
			//ステージNo
			event_data.stage_no = int.Parse(store_node_list.Item(0).InnerText);
			//ステージ進行
			event_data.event_status = int.Parse(store_node_list.Item(1).InnerText);
			//イベント番号
			event_data.event_no = int.Parse(store_node_list.Item(2).InnerText);
			//イベントカウント
			event_data.event_count = int.Parse(store_node_list.Item(3).InnerText);
			
			//調べるアイテムID
			event_data.id_no = int.Parse(store_node_list.Item(4).InnerText);
			//調べるアイテムID2
			event_data.id2_no = int.Parse(store_node_list.Item(5).InnerText);
			//調べる方向
			event_data.check_dir = int.Parse(store_node_list.Item(6).InnerText);
			//人演出Flag
			event_data.humanFlag = bool.Parse(store_node_list.Item(7).InnerText);
			//アニメ演出Flag
			event_data.animeFlag = bool.Parse(store_node_list.Item(8).InnerText);
			//アニメ演出指定スプライト
			event_data.animeImgNo = int.Parse(store_node_list.Item(9).InnerText);
			
			//アクション演出フラグ
			event_data.actionEventFlag = bool.Parse(store_node_list.Item(10).InnerText);
			//Afterフラグ
			event_data.afterFlag = bool.Parse(store_node_list.Item(11).InnerText);
			//Afterスプライト
			event_data.afterImgNo = int.Parse(store_node_list.Item(12).InnerText);
			//Afterレイヤー
			event_data.afterLayerNo = int.Parse(store_node_list.Item(13).InnerText);
			//Afterイベントカウント
			event_data.afterCountNo = int.Parse(store_node_list.Item(14).InnerText);
			
			//changeフラグ
			event_data.changeFlag = bool.Parse(store_node_list.Item(15).InnerText);
			//changeイベント番号
			event_data.changeEventArray = store_node_list.Item(16).InnerText.Split('-');
			//changeイベントカウント
			event_data.changeCountArray = store_node_list.Item(17).InnerText.Split('-');
			//changeアクション演出フラグ
			event_data.changeActionFlag = bool.Parse(store_node_list.Item(18).InnerText);
			
			//次いベントフラグ
			event_data.nextEventFlag = bool.Parse(store_node_list.Item(19).InnerText);
			//クリアイベントフラグ
			event_data.clearEventFlag = bool.Parse(store_node_list.Item(20).InnerText);
			//出現ステージ番号
			event_data.nextAppearStageNo = int.Parse(store_node_list.Item(21).InnerText);
			//鳴るSE
			event_data.onSe = int.Parse(store_node_list.Item(22).InnerText);
			//鳴らないSE
			event_data.noSe = int.Parse(store_node_list.Item(23).InnerText);

			//リストに追加
			event_list.Add(event_data);
		}
	}
	
	//指定のステージの指定のイベントデータを1件検索　直アクション用
	public MainEventData getDataId(int stageNo, int eventNo, int eventCount){
		// Direction is ignored here; the first row matching stage, event number and count is
		// returned, so XML row order settles duplicates, and null means none.
		foreach(MainEventData data in event_list){
			if(data.stage_no == stageNo && data.event_no == eventNo && data.event_count == eventCount){
				return data;
			}
		}
		return null;
	}

	//指定のステージの指定のイベントデータを1件検索　主人公の向きを考慮して　アイテム用
	public MainEventData getDirDataId(int stageNo, int eventNo, int eventCount, int heroDir){
		foreach(MainEventData data in event_list){
			if(data.stage_no == stageNo && data.event_no == eventNo && data.event_count == eventCount){
				// check_dir 4 matches any facing, otherwise it must equal heroDir; with same-key
				// rows at dir 2 then 4, heroDir 2 gets the dir 2 row and heroDir 1 the dir 4 row.
				if(data.check_dir == 4 || data.check_dir == heroDir){
					return data;
				}
			}
		}
		// Null when no row fits both the keys and the facing.
		return null;
	}
}
