using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings and shared downloads of the whole game.
/// </summary>
public class GlobalDefine
{
	/// <summary>
	/// 役職 (getGuildMemberData.position): 0 marks the leader, as GuildNetworkManager reads it.
	/// </summary>
	public enum eGuildMemberPosition
	{
		LEADER = 0,
	}

	/// <summary>
	/// 状態 (getGuildMemberData.state): 1 is the one state the guild scene reports on entry.
	/// </summary>
	public enum eStateType
	{
		HOLIDAY = 1,
	}

	/// <summary>
	/// checkTreasureMax.state: 2 means the treasure boxes are at their limit.
	/// </summary>
	public enum eTreasureState
	{
		MAX = 2,
	}

	private static GlobalDefine s_instance = null;

	private Dictionary<string, Object> m_audio_asset = new Dictionary<string, Object>();
	private Dictionary<string, TextAsset> m_text_asset = new Dictionary<string, TextAsset>();

	/// <summary>
	/// Stage bundle being downloaded (StageInitialize), unloaded by AfterStage.
	/// </summary>
	public WWW AssetDownload;

	/// <summary>
	/// Bundle of the text and audio assets (InitialDownload).
	/// </summary>
	public WWW AssetTextDownload;

	private GlobalDefine()
	{
	}

	public static GlobalDefine GetInstance()
	{
		if (s_instance == null)
		{
			s_instance = new GlobalDefine();
		}
		return s_instance;
	}

	/// <summary>
	/// The address of the game server, a setting (GAME_SERVER_ADDRESS) read on each use; the API
	/// paths start with "/", so no trailing "/" is kept.
	/// </summary>
	public string ServerAddress
	{
		get
		{
			string address = System.Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
			if (string.IsNullOrEmpty(address))
			{
				address = "http://localhost:8080";
			}
			return address.TrimEnd('/');
		}
	}

	/// <summary>
	/// This client's version; getReleaseVersion answers the latest one, compared part by part as numbers.
	/// </summary>
	public string Version
	{
		get { return "1.0.0"; }
	}

	/// <summary>
	/// Whether the latest version is read from the Android field of getReleaseVersion.
	/// </summary>
	public bool DevelopAndroid
	{
		get
		{
#if UNITY_ANDROID
			return true;
#else
			return false;
#endif
		}
	}

	public void SetAudioAsset(string i_name, Object i_asset)
	{
		m_audio_asset[i_name] = i_asset;
	}

	public Object GetAudioAsset(string i_name)
	{
		Object asset;
		m_audio_asset.TryGetValue(i_name, out asset);
		return asset;
	}

	public void SetTextAsset(string i_name, TextAsset i_asset)
	{
		m_text_asset[i_name] = i_asset;
	}
}
