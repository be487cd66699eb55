using System;

/// <summary>
/// ユーザーセーブデータ (UserID/pirates.dat): saved by SaveDataManager.Save.
/// </summary>
[Serializable]
public class SaveData
{
	public bool is_registed = false;		// 登録済みか
	public uint mobile_id = 0;				// モバイルID
}
