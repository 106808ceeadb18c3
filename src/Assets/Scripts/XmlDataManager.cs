/*
 * Loads three XML text assets from Resources into nested lists: talk lines grouped by map and text
 * id, and two integer tables for background images and map moves. Each file's root element holds
 * array elements, and each string child becomes one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;//XmlDataPath

//テキスト・背景画像・マップ移動のデータマネージャー
public class XmlDataManager{
	//会話テキスト　[マップNo-1][テキストid-1][行]
	public List<List<List<string>>> speak_text_list;
	//背景画像　[背景イベントNo, 背景画像No]
	public List<List<int>> back_img_list;
	//マップ移動　[移動イベントNo, 移動後エリアNo, 到着イベントNo]
	public List<List<int>> move_map_list;

	public void initList(){
		speak_text_list = new List<List<List<string>>>();
		foreach(XmlNode map_node in loadRootArrays("XmlFile/SpeakTextList")){
			List<List<string>> text_list = new List<List<string>>();
			foreach(XmlNode text_node in map_node.SelectNodes("array")){
				List<string> line_list = new List<string>();
				foreach(XmlNode line_node in text_node.SelectNodes("string")){
					line_list.Add(line_node.InnerText);
				}
				text_list.Add(line_list);
			}
			speak_text_list.Add(text_list);
		}
		back_img_list = createIntList("XmlFile/BackImgList");
		move_map_list = createIntList("XmlFile/MoveMapList");
	}

	//数値の行のリストを作る
	private List<List<int>> createIntList(string path){
		List<List<int>> list = new List<List<int>>();
		foreach(XmlNode node in loadRootArrays(path)){
			List<int> row = new List<int>();
			foreach(XmlNode item_node in node.SelectNodes("string")){
				// int.Parse throws on a non-numeric entry, so one bad value stops the whole load.
				row.Add(int.Parse(item_node.InnerText));
			}
			list.Add(row);
		}
		return list;
	}

	//rootのarrayを読み出す
	private XmlNodeList loadRootArrays(string path){
		//テキストのロード
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(textAsset.text));
		// With no resolver the reader does not fetch external DTDs or entities.
		reader.XmlResolver = null;

		//XMLドキュメントオブジェクト生成、ファイル読み込み
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.Load(reader);
		return xmldoc.DocumentElement.SelectNodes("array");
	}
}
