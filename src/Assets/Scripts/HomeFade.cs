using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeFade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void endFadeIn(){
		SceneManager.LoadScene("GameScene");
	}
}
