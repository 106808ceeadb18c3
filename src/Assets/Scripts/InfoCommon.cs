/*
 * Button handlers for an info screen. Each public method is meant to be bound to a UI button and
 * does one of three things: plays a menu sound and returns to the home scene, calls the audio
 * manager on the shared MyAppCommon instance, or passes a mailto or web link to
 * Application.OpenURL. The audio handlers need MyAppCommon.m_instance to be set before any click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InfoCommon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// ホームへ戻るボタンクリック通知
	public void onBtn1(){
		MyAppCommon instAp = MyAppCommon.m_instance;
		instAp.myAudioPlayManager.playMenuSe(2);
		SceneManager.LoadScene("HomeScene");
	}
	
	// Reviewボタンクリック通知
	public void onInfoBtn1(){
		// The subject goes into a mailto query string, so it is URL-escaped; its non-ASCII and
		// reserved characters must be percent-encoded there.
		string subject = WWW.EscapeURL("いちぢくAndroid");
		string email_address = "support@gamestudio.example";
		string body = string.Empty;
		Application.OpenURL("mailto:"+email_address+"?subject="+subject+"&body="+body);
	}
	
	public void onInfoBtn2(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleGameStudio&hl=ja");
	}
	
	public void onInfoBtn3(){
		MyAppCommon instAp = MyAppCommon.m_instance;
		// Any volume state lives in the shared audio manager, so this screen keeps none of its
		// own.
		instAp.myAudioPlayManager.volOnOffChange();
	}
	
	public void onInfoBtn4(){
		Application.OpenURL("http://blog.gamestudio.example/blog-entry-75.html");
	}
	
	public void onAnyAppBtn1(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.gamestudio.escapehorrorroom1");
	}
	
	public void onAnyAppBtn2(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.gamestudio.escapetoilet1");
	}
	
	public void onCreditsBtn1(){
		Application.OpenURL("http://www.material-site-one.example/sozai1.htm");
	}
	
	public void onCreditsBtn2(){
		Application.OpenURL("http://www.material-site-two.example/ssse/");
	}
	
	public void onCreditsBtn3(){
		Application.OpenURL("http://material-site-three.example");
	}
	
	public void onCreditsBtn4(){
		Application.OpenURL(string.Empty);
	}
	
	public void onCreditsBtn5(){
		Application.OpenURL(string.Empty);
	}
	
	public void onCreditsBtn6(){
		Application.OpenURL(string.Empty);
	}
}
