/*
 * Shows the current event's hint: Start sets the shared game status to 1 and gives the hint object
 * the atlas sprite named after the event's id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HintSceneCommon : MonoBehaviour {

	public GameObject hintSprite;

	// Use this for initialization
	void Start () {
		GameCommon instGame = GameCommon.m_instance;
		instGame.gameStatus = 1;
		Sprite[] sprites1 = Resources.LoadAll<Sprite>("Sprite/HintSpriteAtlas");
		SpriteRenderer renderer = hintSprite.GetComponent<SpriteRenderer>();
		// id_no 3 looks for "hint_parts3"; with no match the sprite is left as it was.
		string hintFileName = "hint_parts" + instGame.event_data.id_no.ToString();

		Sprite selectSprite = null;
		foreach(Sprite sub in sprites1){
			if(hintFileName == sub.name){
				selectSprite = sub;
			}
		}
		if(selectSprite != null){
			renderer.sprite = selectSprite;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
