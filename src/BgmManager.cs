/*
 * Keeps one shared AudioSource for background music through a plain C# singleton that does not
 * derive from MonoBehaviour. Initialize creates a persistent GameObject that holds the
 * AudioSource, and it does so only on the first call. StartBGM maps a name to a clip, picking the
 * "Game" track from the ScoreManager area number, and starts looped playback only when the clip
 * name changes. stopBgm, startBgm and setBgmVolume act on that static AudioSource, so Initialize
 * or StartBGM has to run before them.
 */
using UnityEngine;

/// <summary>
/// Bgmの再生管理用クラス
/// </summary>
public class BgmManager{
	/// <summary>
	/// シングルトンの実装(外部からnewさせない)
	/// </summary>
	private BgmManager(){
		
	}
	
	/// <summary>
	/// インスタンス
	/// </summary>
	private static BgmManager s_instance = new BgmManager();
	/// <summary>
	/// Static and shared by every caller; it stays null until Initialize has added the component.
	/// </summary>
	private static AudioSource m_audio = null;
	private static bool m_initflag = false;
	
	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <returns>唯一のインスタンス.</returns>
	public static BgmManager GetInstance(){
		return s_instance;
	}

	/// <summary>
	/// 音を止める
	/// </summary>
	public void stopBgm(){
		if(s_instance != null){
			m_audio.Stop();
		}
	}

	/// <summary>
	/// 音を再生する
	/// </summary>
	public void startBgm(){
		if(s_instance != null){
			m_audio.Play ();
		}
	}
	
	/// <summary>
	/// BGMのボリュームを設定する
	/// </summary>
	/// <param name="volume">Volume.</param>
	public void setBgmVolume(float volume){
		if(s_instance != null){
			m_audio.volume = volume;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// The flag makes later calls return at once, so only one ManagedBGM object and AudioSource
		// are ever created.
		if(m_initflag) {return;}
		
		GameObject object_bgm = null; 
		object_bgm = new GameObject("ManagedBGM");
		if(object_bgm == null){return;}
		// Keeps the music object alive across scene loads, so playback continues between scenes.
		GameObject.DontDestroyOnLoad(object_bgm);
		m_audio = object_bgm.AddComponent<AudioSource>();
		m_audio.clip = null;
		m_initflag = true;
	}

	/// <summary>
	/// 引数の曲名でBGMを再生する
	/// </summary>
	/// <param name="i_bgm">対象BGM</param>
	public void StartBGM(string i_bgm)
	{
		// Calling Initialize here means StartBGM works even if it is the very first call made on
		// the manager.
		Initialize();
		
		if(m_audio == null) { return; }		// 参照切れ
		
		AudioClip clip = null;
		
		// 対象BGMを参照
		if(i_bgm == "Game") 
		{
			ScoreManager score_manager = ScoreManager.GetInstance();
			int area_num = score_manager.AreaNum;
			// 最終ステージ
            if(area_num == 4)
			{
				// Area 4 gets bgm002, the same clip as "RaidBoss"; every other area number falls
				// through to bgm001.
				clip = GlobalDefine.GetInstance().GetAudioAsset("bgm002") as AudioClip;
			}
			else
			{
				clip = GlobalDefine.GetInstance().GetAudioAsset("bgm001") as AudioClip;
			}
		}
        else if (i_bgm == "RaidBoss")
        {
            clip = GlobalDefine.GetInstance().GetAudioAsset("bgm002") as AudioClip;
        }
        else
		{
			// Any name other than "Game" or "RaidBoss" loads bgm000 from Resources instead of
			// going through GlobalDefine.
			clip = Resources.Load("Common/Sound/bgm000") as AudioClip;
		}
		
		if(m_audio.clip != null) {
			// If the clip name is unchanged, nothing is touched, so calling StartBGM("Game") twice
			// in area 1 does not restart the track.
			if(m_audio.clip.name != clip.name) {
				// 現在と違うBGMだったら差し替える
				m_audio.clip = clip;
				m_audio.loop = true;
                // The saved volume is applied only when LoginCount is exactly 1; otherwise the
                // AudioSource keeps its current volume.
                if (PlayerPrefs.GetInt("LoginCount") == 1)
                {
                    m_audio.volume = PlayerPrefs.GetFloat("BgmVolume");
                }
				m_audio.Play();
			}
		}
		else {
			// No clip has been set since Initialize, so this is the first track and it is assigned
			// and played unconditionally.
			m_audio.clip = clip;
			m_audio.loop = true;
            if (PlayerPrefs.GetInt("LoginCount") == 1)
            {
                m_audio.volume = PlayerPrefs.GetFloat("BgmVolume");
            }
			m_audio.Play();
		}
	}

}
