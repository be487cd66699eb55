/*
 * Spawns treasure boxes and keys when a stage starts. Every object tagged "treasurebox" is a slot
 * whose kind (gold, silver or bronze) comes from its name, and the first slot of each kind is also
 * the template that gets cloned. Start records the slots in m_box_setting, then does one of three
 * things: places one bronze box for the Intro tutorial, places nothing for the Equip tutorial, or
 * places the GameDataManager counts at random, hides keys in "barrel" objects and handles the
 * "stone" map object. AddNoEntryBoxSetting builds each step's candidate list, so later kinds only
 * get the slots that earlier kinds left free.
 */
using UnityEngine;

/// <summary>
/// 全宝箱スクリプト
/// </summary>
public class OsoManager : MonoBehaviour
{
    /// <summary>
    /// One record per tagged slot, at the same index as the array found in Start: type is the slot
    /// kind taken from the object's name, box_type is the kind actually placed there (NONE until
    /// then), is_set marks the slot as used by a box or by the map object, and game_obj holds that
    /// placed object.
    /// </summary>
    public struct TreasureBoxSetting
    {
        public TreasureBox.eType type;
        public TreasureBox.eType box_type;
        public bool is_set;
        public GameObject game_obj;
    };

    /// <summary>
    /// Filled in Start and left null when no tagged slot exists; AddNoEntryBoxSetting reads it to
    /// find free slots.
    /// </summary>
    private TreasureBoxSetting[] m_box_setting;

    /// <summary>
    /// One record per barrel, indexed like the barrel array: key_type is the key hidden there and
    /// is_set says whether any key was placed.
    /// </summary>
    public struct KeySetting
    {
        public TreasureBox.eType key_type;
        public bool is_set;
    };

    private KeySetting[] m_key_setting;

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start()
    {
        GameObject[] treasurebox = GameObject.FindGameObjectsWithTag("treasurebox");
        // With no slots the method ends here, before any key or map handling.
        if (treasurebox.Length == 0)
        {
            CustomDebug.Log("[W] OsoManager: not found treasure box.");
            return;
        }
		GameObject setGoldBox   = null;
		GameObject setSilverBox = null;
		GameObject setBronzeBox = null;

        m_box_setting = new TreasureBoxSetting[treasurebox.Length];
        for (int i = 0; i < treasurebox.Length; i++)
        {
            // Names are matched by substring and gold is tested first, so a name holding both
            // "gold" and "silver" counts as gold, and any name with neither becomes a bronze slot.
            if (treasurebox[i].name.IndexOf("gold") >= 0)
            {
                m_box_setting[i].type = TreasureBox.eType.GOLD;
                // The first slot found of each kind becomes the template that later placements
                // clone.
                if (setGoldBox == null)
                {
                    setGoldBox = treasurebox[i];
                }
            }
            else if (treasurebox[i].name.IndexOf("silver") >= 0)
            {
                m_box_setting[i].type = TreasureBox.eType.SILVER;
                if (setSilverBox == null)
                {
                    setSilverBox = treasurebox[i];
                }
            }
            else
            {
                m_box_setting[i].type = TreasureBox.eType.BRONZE;
                if (setBronzeBox == null)
                {
                    setBronzeBox = treasurebox[i];
                }
            }

            // Every slot starts free and empty; the placement steps below fill box_type, is_set
            // and game_obj.
            m_box_setting[i].box_type = TreasureBox.eType.NONE;
            m_box_setting[i].is_set   = false;
            m_box_setting[i].game_obj = null;
        }
        // All three templates are required because any placement step may clone any kind;
        // returning here also skips the final loop, so the tagged source objects stay in the
        // scene.
        if(setGoldBox == null ||
		   setSilverBox == null ||
		   setBronzeBox == null)
        {
            CustomDebug.Log("[W] OsoManager: not found some treasure box.");
            return;
        }

        ScoreManager score_mng = ScoreManager.GetInstance();
        // A missing ScoreManager makes both tutorial flags false, which leads to normal random
        // placement; Intro is tested first, so it wins when both states are set.
        bool tutorial01 = (score_mng == null) ? 
							false : 
        				  	(score_mng.CheckTutorialStateAdvance(
							 ScoreManager.eTutorialStateAdvance.Intro)) ;
        bool tutorial02 = (score_mng == null) ?
							false :
							(score_mng.CheckTutorialStateAdvance(
							 ScoreManager.eTutorialStateAdvance.Equip)) ;
        // Intro tutorial: exactly one bronze box goes to the first free bronze slot in array
        // order, because pos is fixed at 0; a stage with no bronze slot only logs. When only the
        // Equip state is set, the following branch places nothing, and neither tutorial branch
        // hides keys or handles the map object.
        if ( tutorial01 ) 
        {
            uint use_num = 1;
            System.Collections.Generic.List<int> setting_list =
                                        new System.Collections.Generic.List<int>(treasurebox.Length);
            setting_list.Clear();
            AddNoEntryBoxSetting( setting_list, TreasureBox.eType.BRONZE );

            for (int i = 0; i < use_num; i++)
            {
                // 設定リストが空の場合
                if (setting_list.Count == 0)
                {
                    CustomDebug.Log("[W] OsoManager: setting list over.");
                    break;
                }

				// 最初の候補位置に銅宝箱を配置
                int pos = 0;
    
                m_box_setting[setting_list[pos]].box_type = TreasureBox.eType.BRONZE;
                m_box_setting[setting_list[pos]].is_set = true;
                // The clone takes the slot's position and rotation, and its TreasureBox component
                // is given the placed kind.
                m_box_setting[setting_list[pos]].game_obj = Instantiate(setBronzeBox) as GameObject;
                m_box_setting[setting_list[pos]].game_obj.transform.position = treasurebox[setting_list[pos]].transform.position;
                m_box_setting[setting_list[pos]].game_obj.transform.rotation = treasurebox[setting_list[pos]].transform.rotation;
                TreasureBox box = m_box_setting[setting_list[pos]].game_obj.GetComponent<TreasureBox>();
                if (box != null)
                {
                    box.Type = m_box_setting[setting_list[pos]].box_type;
                }
                else
                {
                    CustomDebug.Log("[W] not found treasure box script.");
                }


                // 宝箱の設定下記なので、設定済は除去
                setting_list.RemoveAt(pos);
            }
        }
        else if( tutorial02 ) {
        }
        else 
        {
			// 宝箱を設定
	        uint use_gold_num   = GameDataManager.GetInstance().TreasureGoldNum;
	        // The counts are uint, and each loop below stops with a log once its candidate list is
	        // empty, so a count larger than the free slots just fills every candidate.
	        uint use_silver_num = GameDataManager.GetInstance().TreasureSilverNum;
	        uint use_bronze_num = GameDataManager.GetInstance().TreasureBronzeNum;
	        System.Collections.Generic.List<int> setting_list_gold   = new System.Collections.Generic.List<int>(treasurebox.Length);
	        setting_list_gold.Clear();

	        // 未設定の金宝箱位置を候補にする
			AddNoEntryBoxSetting( setting_list_gold, TreasureBox.eType.GOLD );
			
	        // Each pass picks a random candidate and then removes it, so no slot gets two boxes.
	        for (int i = 0; i < use_gold_num; i++)
	        {
	            // 設定リストが空の場合
	            if (setting_list_gold.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: setting list over.");
	                break;
	            }

	            // Random.Range with int arguments excludes the upper bound, so with 3 candidates
	            // pos is 0, 1 or 2.
	            int pos = Random.Range(0, setting_list_gold.Count);

	            m_box_setting[setting_list_gold [pos]].box_type = TreasureBox.eType.GOLD;
	            m_box_setting[setting_list_gold [pos]].is_set = true;
	            m_box_setting[setting_list_gold [pos]].game_obj = Instantiate(setGoldBox) as GameObject;
	            m_box_setting[setting_list_gold [pos]].game_obj.transform.position = treasurebox[setting_list_gold [pos]].transform.position;
	            m_box_setting[setting_list_gold [pos]].game_obj.transform.rotation = treasurebox[setting_list_gold [pos]].transform.rotation;
	            TreasureBox box = m_box_setting[setting_list_gold [pos]].game_obj.GetComponent<TreasureBox>();
	            if (box != null)
	            {
	                box.Type = m_box_setting[setting_list_gold [pos]].box_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found treasure box script.");
	            }

	            // 宝箱の設定が下記なので、設定済は除去
	            setting_list_gold.RemoveAt(pos);
	        }

	        System.Collections.Generic.List<int> setting_list_silver = new System.Collections.Generic.List<int>(treasurebox.Length);
			setting_list_silver.Clear();

	        // 未設定の金・銀宝箱位置を候補にする
			AddNoEntryBoxSetting( setting_list_silver, TreasureBox.eType.GOLD   );
			// Silver boxes may take gold slots that the gold pass left free, as well as silver
			// slots. Example: 3 gold slots, 2 silver slots and TreasureGoldNum 2 leave 1 + 2 = 3
			// silver candidates.
			AddNoEntryBoxSetting( setting_list_silver, TreasureBox.eType.SILVER );
			
	        for (int i = 0; i < use_silver_num; i++)
	        {
	            // 設定リストが空の場合
	            if (setting_list_silver.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: setting list over.");
	                break;
	            }

	            int pos = Random.Range(0, setting_list_silver.Count);

	            m_box_setting[setting_list_silver[pos]].box_type = TreasureBox.eType.SILVER;
	            m_box_setting[setting_list_silver[pos]].is_set = true;
	            m_box_setting[setting_list_silver[pos]].game_obj = Instantiate(setSilverBox) as GameObject;
	            m_box_setting[setting_list_silver[pos]].game_obj.transform.position = treasurebox[setting_list_silver[pos]].transform.position;
	            m_box_setting[setting_list_silver[pos]].game_obj.transform.rotation = treasurebox[setting_list_silver[pos]].transform.rotation;
	            TreasureBox box = m_box_setting[setting_list_silver[pos]].game_obj.GetComponent<TreasureBox>();
	            if (box != null)
	            {
	                box.Type = m_box_setting[setting_list_silver[pos]].box_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found treasure box script.");
	            }

	            // 宝箱の設定が下記なので、設定済は除去
	            setting_list_silver.RemoveAt(pos);
	        }

	        System.Collections.Generic.List<int> setting_list_bronze = new System.Collections.Generic.List<int>(treasurebox.Length);
			setting_list_bronze.Clear();

	        // 未設定の金・銀・銅宝箱位置を候補にする
			AddNoEntryBoxSetting( setting_list_bronze, TreasureBox.eType.GOLD );
			AddNoEntryBoxSetting( setting_list_bronze, TreasureBox.eType.SILVER );
			// Bronze boxes may take any slot that is still free, whatever its kind.
			AddNoEntryBoxSetting( setting_list_bronze, TreasureBox.eType.BRONZE );
			
	        for (int i = 0; i < use_bronze_num; i++)
	        {
	            // 設定リストが空の場合
	            if (setting_list_bronze.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: setting list over.");
	                break;
	            }

	            int pos = Random.Range(0, setting_list_bronze.Count);

	            m_box_setting[setting_list_bronze[pos]].box_type = TreasureBox.eType.BRONZE;
	            m_box_setting[setting_list_bronze[pos]].is_set = true;
	            m_box_setting[setting_list_bronze[pos]].game_obj = Instantiate(setBronzeBox) as GameObject;
	            m_box_setting[setting_list_bronze[pos]].game_obj.transform.position = treasurebox[setting_list_bronze[pos]].transform.position;
	            m_box_setting[setting_list_bronze[pos]].game_obj.transform.rotation = treasurebox[setting_list_bronze[pos]].transform.rotation;
	            TreasureBox box = m_box_setting[setting_list_bronze[pos]].game_obj.GetComponent<TreasureBox>();
	            if (box != null)
	            {
	                box.Type = m_box_setting[setting_list_bronze[pos]].box_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found treasure box script.");
	            }

	            // 宝箱の設定が下記なので、設定済は除去
	            setting_list_bronze.RemoveAt(pos);
	        }

			// 鍵の設定
	        GameObject[] barrel = GameObject.FindGameObjectsWithTag("barrel");
	        // Without barrels the method returns here, which skips the map step and the removal of
	        // the tagged source objects.
	        if (barrel.Length == 0)
	        {
	            CustomDebug.Log("[W] OsoManager: not found barrel.");
	            return;
	        }

	        // Every barrel starts with no key.
	        m_key_setting = new KeySetting[barrel.Length];
	        for (int i = 0; i < m_key_setting.Length; i++)
	        {
	            m_key_setting[i].key_type = TreasureBox.eType.NONE;
	            m_key_setting[i].is_set = false;
	        }

	        uint use_gold_key_num   = GameDataManager.GetInstance().KeyGoldNum;
	        uint use_silver_key_num = GameDataManager.GetInstance().KeySilverNum;
	        uint use_bronze_key_num = GameDataManager.GetInstance().KeyBronzeNum;

	        System.Collections.Generic.List<int> setting_key_list = new System.Collections.Generic.List<int>(barrel.Length);

	        // 鍵を設置できる樽の情報リストを作成
	        for (int i = 0; i < m_key_setting.Length; i++)
	        {
	            // The candidates are barrel indexes. Keys are handed out gold first, then silver,
	            // then bronze, so when there are fewer barrels than keys, the later kinds are the
	            // ones left out.
	            setting_key_list.Add(i);
	        }

	        // 金鍵の設定
	        for (int i = 0; i < use_gold_key_num; i++)
	        {
	            if (setting_key_list.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: key setting list over.");
	                break;
	            }

	            // 鍵の設定リストからランダムで取得
	            int pos = Random.Range(0, setting_key_list.Count);

	            // 鍵の種類を設定する
	            m_key_setting[setting_key_list[pos]].key_type = TreasureBox.eType.GOLD;
	            m_key_setting[setting_key_list[pos]].is_set = true;

	            // 樽に鍵の種類を反映する
	            Barrel key = barrel[setting_key_list[pos]].GetComponent<Barrel>();
	            // The chosen barrel's Barrel component receives the key kind; if the component is
	            // missing, only the record in m_key_setting changes.
	            if (key != null)
	            {
	                key.Type = m_key_setting[setting_key_list[pos]].key_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found barrel script.");
	            }

	            // Removing the used index keeps each barrel to at most one key.
	            setting_key_list.RemoveAt(pos);
	        }

	        // 銀鍵の設定
	        for (int i = 0; i < use_silver_key_num; i++)
	        {
	            if (setting_key_list.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: key setting list over.");
	                break;
	            }

	            // 鍵の設定リストからランダムで取得
	            int pos = Random.Range(0, setting_key_list.Count);

	            // 鍵の種類を設定する
	            m_key_setting[setting_key_list[pos]].key_type = TreasureBox.eType.SILVER;
	            m_key_setting[setting_key_list[pos]].is_set = true;

	            // 樽に鍵の種類を反映する
	            Barrel key = barrel[setting_key_list[pos]].GetComponent<Barrel>();
	            if (key != null)
	            {
	                key.Type = m_key_setting[setting_key_list[pos]].key_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found barrel script.");
	            }

	            setting_key_list.RemoveAt(pos);
	        }

	        // 銅鍵の設定
	        for (int i = 0; i < use_bronze_key_num; i++)
	        {
	            if (setting_key_list.Count == 0)
	            {
	                CustomDebug.Log("[W] OsoManager: key setting list over.");
	                break;
	            }

	            // 鍵の設定リストからランダムで取得
	            int pos = Random.Range(0, setting_key_list.Count);

	            // 鍵の種類を設定する
	            m_key_setting[setting_key_list[pos]].key_type = TreasureBox.eType.BRONZE;
	            m_key_setting[setting_key_list[pos]].is_set = true;

	            // 樽に鍵の種類を反映する
	            Barrel key = barrel[setting_key_list[pos]].GetComponent<Barrel>();
	            if (key != null)
	            {
	                key.Type = m_key_setting[setting_key_list[pos]].key_type;
	            }
	            else
	            {
	                CustomDebug.Log("[W] not found barrel script.");
	            }

	            setting_key_list.RemoveAt(pos);
	        }

	        // 地図を取っていたら
	        bool mapFlag = GameDataManager.GetInstance().MapFlag;
	        // When the map flag is set, the map object goes to a free slot of any kind; the gold
	        // list is cleared and reused as the candidate list for this step.
	        if (mapFlag)
	        {
	            // 未配置の宝箱位置からランダムで1つ選び、地図オブジェクトを置く
				setting_list_gold.Clear();
				AddNoEntryBoxSetting( setting_list_gold, TreasureBox.eType.GOLD   );
				AddNoEntryBoxSetting( setting_list_gold, TreasureBox.eType.SILVER );
				AddNoEntryBoxSetting( setting_list_gold, TreasureBox.eType.BRONZE );
				
	            // 配置可能な宝箱位置が存在する
	            if (setting_list_gold.Count > 0)
	            {
	                // Marking the slot as set keeps any later AddNoEntryBoxSetting call from
	                // offering it again.
	                int targetPos = Random.Range(0, setting_list_gold.Count);

	                // 配置位置を除外させる
	                m_box_setting[setting_list_gold[targetPos]].is_set = true;

	                // 地図に当てはまるオブジェクトを宝箱の場所にセットする
	                m_box_setting[setting_list_gold[targetPos]].game_obj = GameObject.Find("stone");
	                // If no object named "stone" exists, the slot is still marked used but nothing
	                // is moved.
	                if (m_box_setting[setting_list_gold[targetPos]].game_obj != null)
	                {
	                    m_box_setting[setting_list_gold[targetPos]].game_obj.transform.position = treasurebox[setting_list_gold[targetPos]].transform.position;
	                    // The stone takes the slot's position but only its yaw, so its x and z
	                    // rotation become zero.
	                    m_box_setting[setting_list_gold[targetPos]].game_obj.transform.eulerAngles = new Vector3(0.0f, treasurebox[setting_list_gold[targetPos]].transform.eulerAngles.y, 0.0f);
	                }
	            }
	            else
	            {
	                // When no slot is free, the first placed bronze box in array order is
	                // destroyed and its slot goes to the stone; if no bronze box was placed,
	                // nothing is replaced.
	                for (int i = 0; i < m_box_setting.Length; i++)
	                {
	                    if (m_box_setting[i].box_type == TreasureBox.eType.BRONZE)
	                    {
	                        // 配置オブジェクトを破壊する
	                        Destroy(m_box_setting[i].game_obj);

	                        // 再度配置しないように壊したオブジェクト情報をクリア
	                        m_box_setting[i].box_type = TreasureBox.eType.NONE;
	                        // box_type becomes NONE while is_set stays true, so the slot counts as
	                        // held by the map object rather than by a box.
	                        m_box_setting[i].is_set = true;

	                        // 地図に当てはまるオブジェクトを宝箱の場所にセットする
	                        m_box_setting[i].game_obj = GameObject.Find("stone");
	                        if (m_box_setting[i].game_obj != null)
	                        {
	                            m_box_setting[i].game_obj.transform.position = treasurebox[i].transform.position;
	                            m_box_setting[i].game_obj.transform.eulerAngles = new Vector3(0.0f, treasurebox[i].transform.eulerAngles.y, 0.0f);
	                        }

	                        break;
	                    }
	                }

	                // This warning is logged whenever the fallback runs, whether or not a bronze
	                // box was replaced.
	                CustomDebug.Log("[W] OsoManager: not found map setting point.");
	            }
	        }
	        else
	        {
	            // 地図を取っていないので、地図オブジェクトをここで破壊しておく
	            GameObject stone = GameObject.Find("stone");
	            // Without the map flag the scene's stone object is removed so it does not stay in
	            // the stage.
	            if(stone != null)
	            {
					Destroy(stone);
				}
	        }
		}

        // 配置元の宝箱オブジェクトのタグを外して破壊する
        for (int i = 0; i < treasurebox.Length; i++)
        {
            // Destroy takes effect after the current frame's update, so clearing the tag first
            // keeps the source objects out of tag searches made before they are gone; the clones
            // made above are not touched by this loop.
            treasurebox[i].tag = string.Empty;
            Destroy(treasurebox[i]);
        }
    }
   
    /// <summary>
    /// Appends, in ascending index order, every slot that is still free and whose name-derived kind
    /// equals i_type. The list is not cleared first, so successive calls with different kinds build
    /// one combined candidate list without duplicates.
    /// </summary>
    private void AddNoEntryBoxSetting( System.Collections.Generic.List<int> o_list,TreasureBox.eType i_type )
    {
		for (int i = 0; i < m_box_setting.Length; i++)
    	{
    	    if(!m_box_setting[i].is_set && m_box_setting[i].type == i_type)
    	    {
    	        o_list.Add(i);
    	    }
    	}
    }
}
