/*
 * Plays all game sound through two AudioSources added to an owner object, a looping one for
 * background music and one for one-shot effects. initManager must run before any other call, since
 * it creates the sources and preloads ten numbered BGM clips. Track numbers, the current track and
 * a shared on/off volume state live here, while effect clips are loaded by built path on every
 * play.
 */
using UnityEngine;

public class MyAudioPlayManager{
	
	//サウンド再生用
	private AudioSource BGMsource;//BGM
	private AudioSource SEsource;//効果音
	
	//サウンドリソース仮置き場
	private AudioClip bgmClip1;
	private AudioClip bgmClip2;
	private AudioClip bgmClip3;
	private AudioClip bgmClip4;
	private AudioClip bgmClip5;
	private AudioClip bgmClip6;
	private AudioClip bgmClip7;
	private AudioClip bgmClip8;
	private AudioClip bgmClip9;
	private AudioClip bgmClip10;
	
	//再生中BGM #1~
	private int playBgmNo;
	
	//ボリューム
	private float bgmVolume;
	private float seVolume;
	/// <summary>
	/// One flag governs both BGM and effect volume.
	/// </summary>
	private bool bgmFlag;//trueなら音が鳴っている状態
	
	//初期化
	public void initManager(GameObject owner){
		//初期設定
		//サウンド初期化
		BGMsource = owner.AddComponent<AudioSource>();
		BGMsource.loop = true;
		SEsource = owner.AddComponent<AudioSource>();
		SEsource.loop = false;
		
		//生成時に読み込んでおく
		//タイトル           #1
		bgmClip1 = Resources.Load<AudioClip>("MusicFile/BGM/mybgm3");
		//ホーム             #2
		bgmClip2 = Resources.Load<AudioClip>("MusicFile/BGM/mybgm1");
		//ステージ選択       #3
		bgmClip3 = Resources.Load<AudioClip>("MusicFile/BGM/wm1");
		//ゲーム             #4
		bgmClip4 = Resources.Load<AudioClip>("MusicFile/BGM/mezamasi");
		//ゲーム             #5
		bgmClip5 = Resources.Load<AudioClip>("MusicFile/BGM/rain_loop");
		//ゲーム             #6
		bgmClip6 = Resources.Load<AudioClip>("MusicFile/BGM/phone_vib");
		//アイテム使用時     #7
		bgmClip7 = Resources.Load<AudioClip>("MusicFile/BGM/15noize");
		//noclearエリア      #8
		bgmClip8 = Resources.Load<AudioClip>("MusicFile/BGM/8_knock");
		//一枚絵             #9
		bgmClip9 = Resources.Load<AudioClip>("MusicFile/BGM/mybgm2");
		//ゲーム13           #10
		bgmClip10 = Resources.Load<AudioClip>("MusicFile/BGM/mybgm4");
		
		//初期値
		playBgmNo = 0;
		bgmVolume = 1.0f;
		seVolume = 1.0f;
		bgmFlag = true;
	}
	
	//指定BGM再生
	public void playBackMusic(int b_No){
		// A request for the track already playing returns at once, so scenes can call this on
		// every entry without restarting it.
		if(playBgmNo == b_No){
			return;
		}
		
		//ループ動作を行いつつbgmを再生する
		playBgmNo = b_No;
		BGMsource.Stop();
		// A number outside 1 to 10 keeps the previous clip, which is restarted and recorded under
		// the new number.
		switch(playBgmNo){
			//タイトル
			case 1:
				BGMsource.clip = bgmClip1;
				break;
			//ホーム
			case 2:
				BGMsource.clip = bgmClip2;
				break;
			//ステージ選択
			case 3:
				BGMsource.clip = bgmClip3;
				break;
			//ゲーム1
			case 4:
				BGMsource.clip = bgmClip4;
				break;
			//ゲーム2
			case 5:
				BGMsource.clip = bgmClip5;
				break;
			//ゲーム3
			case 6:
				BGMsource.clip = bgmClip6;
				break;
			//ゲーム4
			case 7:
				BGMsource.clip = bgmClip7;
				break;
			//ゲーム5
			case 8:
				BGMsource.clip = bgmClip8;
				break;
			//ゲーム6
			case 9:
				BGMsource.clip = bgmClip9;
				break;
			//ゲーム7
			case 10:
				BGMsource.clip = bgmClip10;
				break;
			default:
				break;
		}

		// Reapplying the stored volume carries a muted state over to the new track.
		BGMsource.volume = bgmVolume;
		BGMsource.Play();
	}
	
	//BGM停止
	public void stopBackMusic(){
		BGMsource.Stop();
		playBgmNo = 0;
	}
	
	//ボリュームボタンが押されたときに呼ばれる
	public void volOnOffChange(){
		//現在の音が鳴った状態
		if(bgmFlag){
			//現在の状態から音が鳴ってない状態へ
			bgmFlag = false;
			//bgm
			bgmVolume = 0.0f;
			//se
			seVolume = 0.0f;
			// Only the BGM source changes now; effect volume is set on each play call.
			BGMsource.volume = bgmVolume;
		}else{
			//現在の状態から音が鳴ってる状態へ
			bgmFlag = true;
			//bgm
			bgmVolume = 1.0f;
			//se
			seVolume = 1.0f;
			BGMsource.volume = bgmVolume;
		}
	}
	
	//指定の効果音を再生 イベント音用
	public void playSe(int s_No){
		// 0 plays nothing; 5 loads "MusicFile/EventSe/e_se5".
		if(s_No != 0){
			string soundName = "MusicFile/EventSe/e_se" + s_No.ToString();
			AudioClip seClip = Resources.Load<AudioClip>(soundName);
			SEsource.volume = seVolume;
			SEsource.PlayOneShot(seClip);//再生
		}
	}
	
	//指定の効果音を再生 メニュー音用
	public void playMenuSe(int s_No){
		if(s_No != 0){
			string soundName = "MusicFile/MenuSe/menu" + s_No.ToString();
			AudioClip seClip = Resources.Load<AudioClip>(soundName);
			SEsource.volume = seVolume;
			SEsource.PlayOneShot(seClip);//再生
		}
	}
	
	//指定の効果音を再生 メニュー音用2
	public void playNameSe(string s_str){
		// The string is appended unchanged and the clip is loaded again on each call.
		string soundName = "MusicFile/MenuSe/" + s_str;
		AudioClip seClip = Resources.Load<AudioClip>(soundName);
		SEsource.volume = seVolume;
		SEsource.PlayOneShot(seClip);//再生
	}
}
