/*
 * Runs once after a stage is cleared to move on to the next scene. Start frees the downloaded
 * asset bundle held in GlobalDefine, shows a connecting indicator, picks the next scene from the
 * score and save data, and then starts a coroutine that loads that scene asynchronously.
 */
using UnityEngine;

/// <summary>
/// ステージクリア後コントローラへ
/// </summary>
public class AfterStageController : MonoBehaviour
{
    private AsyncOperation      m_load_level_async      = null;			// 非同期ロード用
    private string              m_next_scene            = string.Empty;

	// Use this for initialization
	void Start ()
    {
        // アセットは全部解放する
        if( null != GlobalDefine.GetInstance().AssetDownload )
        {
            // Unload(true) also destroys objects already loaded from the bundle. Clearing the
            // reference afterwards lets UnloadUnusedAssets free what is left.
            if( null != GlobalDefine.GetInstance().AssetDownload.assetBundle ) GlobalDefine.GetInstance().AssetDownload.assetBundle.Unload( true );
            GlobalDefine.GetInstance().AssetDownload = null;
            Resources.UnloadUnusedAssets();
        }

        // 接続中アイコン
        GameObject connecting_res = Resources.Load( "Common/2D/Conecting/Layout/Conecting" ) as GameObject;
		GameObject connecting_obj = Instantiate( connecting_res ) as GameObject;
		connecting_obj.name = "Conecting";
		// The UIConnecting component is looked up on this controller's own object, not on the
		// indicator that was just instantiated. If none is found, the indicator still exists but
		// is not initialized or started.
		UIConnecting connect_script = GetComponent<UIConnecting>();
		if( null != connect_script )
		{
			connect_script.Initialize();
			connect_script.StartDispLoading();
		}

        ScoreManager score = ScoreManager.GetInstance();
        SaveDataManager save = SaveDataManager.GetInstance();
        //自動遷移シーンのパス読み込み
        if (score.NextRaidBoss)
        {
            // A pending raid boss takes priority over the area check below.
            m_next_scene = "BossResult";            
        }
        //サッちゃんの通常ステージならボスリザルトへ
        else if(save.ScoreData.areaId == 4u)
        {
            // Area id 4 also goes to BossResult even when no raid boss is pending.
            m_next_scene = "BossResult";
        }
        else
        {
            // Every other case falls back to the normal result scene.
            m_next_scene = "Result";
        }

		// The coroutine is started by name, so it can only be stopped by name with
		// StopCoroutine("LoadLevelAsync").
		StartCoroutine("LoadLevelAsync");
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	/// <summary>
	/// 次のレベルを読み込む(コルーチン)
	/// </summary>
	/// <returns>The level async.</returns>
	private System.Collections.IEnumerator LoadLevelAsync()
	{
		CustomDebug.Log("AfterStageController [I] AfterStageController : LoadLevelAsync() : Load start.");
		m_load_level_async = Application.LoadLevelAsync(m_next_scene);

		// This only waits; the scene switch happens by itself once the async load finishes. The
		// operation handle is kept in a field.
		while(m_load_level_async.isDone == false)
		{
			yield return null;
		}
		CustomDebug.Log("AfterStageController [I] AfterStageController : LoadLevelAsync() : Load complete.");
	}
}
