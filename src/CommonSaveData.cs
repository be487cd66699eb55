using System;

/// <summary>
/// 共通セーブデータ (pirates_cmn.dat): saved by SaveDataManager.SaveCommon for every user of the device.
/// </summary>
[Serializable]
public class CommonSaveData
{
	public string asset_bundle_version = string.Empty;	// アセットバンドルのバージョン
	public bool is_first_reqisted = false;				// 会員登録済みか
}
