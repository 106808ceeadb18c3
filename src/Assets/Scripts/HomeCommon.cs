/*
 * Drives the home screen: Awake registers and starts an interstitial ad slot, Start takes the
 * shared audio manager, plays BGM 1 and shows the ad, and each button plays menu sound 2 before
 * loading its scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeCommon : MonoBehaviour {
	private MyAudioPlayManager myAudioPlayManager;
	public GameObject startBtn;
	public GameObject loadBtn;
	public GameObject fadeView;

	// Interstitial
	private const string IMOBILE_INTERSTITIAL_PID = "YOUR_IMOBILE_PID";
	private const string IMOBILE_INTERSTITIAL_MID = "YOUR_IMOBILE_MID";
	private const string IMOBILE_INTERSTITIAL_SID = "YOUR_IMOBILE_SID";

	// Use this for initialization
	void Awake () {
		// Interstitial インタースティシャル広告
		IMobileSdkAdsUnityPlugin.registerFullScreen (IMOBILE_INTERSTITIAL_PID, IMOBILE_INTERSTITIAL_MID, IMOBILE_INTERSTITIAL_SID);
		IMobileSdkAdsUnityPlugin.addObserver( this.gameObject.name );
		// Awake runs before Start, so the slot is registered and started before Start shows it.
		IMobileSdkAdsUnityPlugin.start (IMOBILE_INTERSTITIAL_SID);
	}

	void Start () {
		MyAppCommon instAp = MyAppCommon.m_instance;
		// The button handlers use this cached reference.
		myAudioPlayManager = instAp.myAudioPlayManager;
		// playBackMusic skips a track already playing, so returning here does not restart the
		// music.
		myAudioPlayManager.playBackMusic(1);

		// Interstitial インタースティシャル広告
		IMobileSdkAdsUnityPlugin.show (IMOBILE_INTERSTITIAL_SID);

	}

	void Update () {
	}

	// Stateボタンクリック通知
	public void onBtn1(){
		myAudioPlayManager.playMenuSe(2);
		SceneManager.LoadScene("SelectStageScene");
	}

	// Loadボタンクリック通知 //非表示中
	public void onBtn2(){

	}

	// Helpボタンクリック通知
	public void onBtn3(){
		myAudioPlayManager.playMenuSe(2);
		SceneManager.LoadScene("HelpScene");
	}
	
	// Infoボタンクリック通知
	public void onBtn4(){
		myAudioPlayManager.playMenuSe(2);
		SceneManager.LoadScene("InfoScene");
	}

	// answerボタンクリック通知
	public void onBtn5(){
		myAudioPlayManager.playMenuSe(2);
		SceneManager.LoadScene("AnswerScene");
	}

}
