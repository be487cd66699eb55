/*
 * Loads the main menu in one round trip. request sends the user, guild and paging fields to a
 * single endpoint. getResponse splits the decoded reply into one struct per sub-result, each read
 * from its own top-level key. Sections are parsed in a fixed order, with a Debug.Log marker after
 * most of them, so after a throw the last marker in the log shows how far parsing got. Nothing in
 * getResponse is caught: a non-numeric string, or an array shorter than its count, aborts the
 * whole call and returns none of the sections.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Http;

/// <summary>
/// メインメニュー
/// </summary>
public class mainMenuApi : gameAPI
{
	/// <summary>
	/// 帰ってくるデータ
	/// </summary>
	public struct responseData
	{
        public updatePlayingData updatePlayingData_;						// プレイ時間更新
		public getItemHistoryListData getItemHistoryListData_;				// 購入履歴アイテム
		public getGuildMemberDataData getGuildMemberData_;					// ギルド情報
        public achievementData[] achievementDataList;						// 実績情報
        public startMainMenuData startMainMenuData_;						// 起動初期情報
		public getValueDataData getValueData_;								// ステージ別取得秘宝情報
		public getFeverDataData getFeverData_;								// フィーバーステージ情報
        public getActiveRaidBossDataData getActiveRaidBossData_;			// 現在戦闘中のレイドボス情報
		public getUsingItemListData getUsingItemListData_;					// 使用中のアイテム（戦闘補助アイテム）一覧
		public checkTreasureMaxData checkTreasureMaxData_;					// アイテム保持上限チェック
		public getRequestGuildListData getRequestGuildListData_;			// ギルドへの加入申請リスト
		public getGreetedListData getGreetedListData_;						// ギルドメンバー一覧
		public getStageBossData getStageBossData_;							// ステージのボスのID情報
		public getNowTimeData getNowTimeData_;								// 現在のサーバー時刻
		public getNoticeArtifactListData getNoticeArtifactListData_;		// 未取得のお宝回復通知リスト
		public getAnnounceDataGuildData getAnnounceDataGuildData_;			// ギルド通知情報
	}

	/// <summary>
	/// リクエストに使用するデータ
	/// </summary>
	public struct requestData
	{
		public string userId;				// ユーザＩＤ
        public string targetUserId;         // 実績操作対象ユーザＩＤ
        public achievementData[] list;      // 実績データリスト
        public string guildId;				// ギルド
		public uint count;					// 取得必要数
		public uint page;					// 順位に対する位置
	}

    /// <summary>
    /// One achievement entry; request sends an array of these under the list key.
    /// </summary>
    public struct achievementData
    {
        public string achievementId;        // 実績ID
        public int count;                   // 値
        public int isClear;                 // クリア済み
    }

	/// <summary>
	/// 購入履歴アイテム
	/// </summary>
	[System.Serializable]
	public struct getItemHistoryListData
	{
		public uint result;
		public uint itemListCount;					// 件数
		public List<itemHistoryData> list;	// 購入リスト
	}
	/// <summary>
	/// ギルド情報
	/// </summary>
	[System.Serializable]
	public struct getGuildMemberDataData
	{
		public uint result;
		public uint guildId;					// ギルドＩＤ
		public ushort position;					// 役職
		public ushort state;					// 状態
	}
	/// <summary>
	/// 起動初期情報
	/// </summary>
	[System.Serializable]
	public struct startMainMenuData
	{
		public uint result;
		public string userName;					// ユーザ名
		public uint restTime;					// 残り時間
		public uint timeMax;					// 時間最大値
		public uint restHealTime;				// 時間回復まで秒数
		public ushort level;					// レベル
		public uint exp;						// 経験値
		public uint nextExp;					// 次の経験値
		public uint pastExp;					// 前の経験値
		public uint gm;							// ゴールド所持数
		public uint rm;							// レッド所持数
		public uint bombCharge;					// ボムチャージ
		public uint bombCount;					// ボムの所持数
        public uint timeSandCount;				// 砂時計の所持数
		public bool infoFlag;					// インフォフラグ
		public bool presentFlag;				// お知らせフラグ
		public bool raidFlag;					// レイドフラグ
	}
	/// <summary>
	/// プレイ時間更新
	/// </summary>
	[System.Serializable]
    public struct updatePlayingData
	{
		public uint result;
	}

	/// <summary>
	/// ステージ別取得秘宝情報
	/// </summary>
	[System.Serializable]
	public struct getValueDataData
	{
		public uint result;
		public valueData data;		// ステージ別取得秘宝情報
	}

	/// <summary>
	/// フィーバーステージ情報
	/// </summary>
	[System.Serializable]
	public struct getFeverDataData
	{
		public uint result;
		public feverData data;		// フィーバーステージ情報
	}

	/// <summary>
	/// 現在戦闘中のレイドボス情報
	/// </summary>
	[System.Serializable]
	public struct getActiveRaidBossDataData
	{
		public uint result;
		/// <summary>
		/// Filled by char.Parse, so the reply must hold exactly one character here; "1" becomes the
		/// character '1', not the number 1.
		/// </summary>
		public char isExist;				// 存在するか
		public uint uniqueId;				// ユニークID
		public string raidId;				// レイドID
		public uint restHP;					// 残りＨＰ
		public uint maxHP;					// 最大ＨＰ
		public uint restTime;				// 出現してからの経過時間
		public uint joinCount;				// 参加人数
		public uint noticeCount;			// 「残り○○分」のお知らせリストの数
	}

	/// <summary>
	/// 使用中のアイテム（戦闘補助アイテム）一覧
	/// </summary>
	[System.Serializable]
	public struct getUsingItemListData
	{
		public uint result;
		public uint count;					// 件数
		public List<usingItemData> list;			// 一覧
	}

	/// <summary>
	/// アイテム保持上限チェック
	/// </summary>
	[System.Serializable]
	public struct checkTreasureMaxData
	{
		public uint result;
		public ushort state;				// 0:上限到達している / 1:上限到達していない
	}

	/// <summary>
	/// ギルド加入申請一覧
	/// </summary>
	[System.Serializable]
	public struct getRequestGuildListData
	{
		public uint result;
		public uint listCount;				// 件数
		/// <summary>
		/// Always allocated from listCount, so a count of 0 gives an empty array, unlike
		/// noticeList.
		/// </summary>
		public listData[] requestList;		// 一覧
	}
	/// <summary>
	/// One join request; level is kept as the raw string and never parsed.
	/// </summary>
	public struct listData
	{
		public string userId;				// ユーザＩＤ
		public string userName;				// ユーザ名
		public string level;				// レベル
	}

	/// <summary>
	/// ギルドメンバー一覧
	/// </summary>
	[System.Serializable]
	public struct getGreetedListData
	{
		public uint result;
		public uint memberCount;			// メンバー数
		/// <summary>
		/// Holds one string per member counted by memberCount; newGreetedCount is read separately
		/// and does not drive the loop.
		/// </summary>
		public List<string> greetedList;	// 挨拶されたユーザリスト
		public uint newGreetedCount;		// 未読の数
	}

	/// <summary>
	/// ステージのボスのID情報
	/// </summary>
	[System.Serializable]
	public struct getStageBossData
	{
		public uint result;
		public bool isEnableChallenge;		// ボス挑戦可能
		public string bossId;				// ボスID
	}

	/// <summary>
	/// 現在のサーバー時刻
	/// </summary>
	[System.Serializable]
	public struct getNowTimeData
	{
		public uint result;
		/// <summary>
		/// Parsed with ulong.Parse, so the server must send a non-negative whole number as a
		/// string.
		/// </summary>
		public ulong second;					// 秒数
	}

	/// <summary>
	/// 未取得のお宝回復一覧
	/// </summary>
	[System.Serializable]
	public struct getNoticeArtifactListData
	{
		public uint result;
		public uint noticeCount;			// 件数
		/// <summary>
		/// Stays null when noticeCount is 0.
		/// </summary>
		public noticeData[] noticeList;		// 一覧
	}
	public struct noticeData
	{
		public string itemId;				// アイテムＩＤ
	}

	/// <summary>
	/// ギルド通知情報
	/// </summary>
	[System.Serializable]
	public struct getAnnounceDataGuildData
	{
		public uint result;
		public announceData data;			// お知らせ情報
	}

	public mainMenuApi() : base()
	{
	}

	/// <summary>
	/// リクエストを送る
	/// </summary>
	public void request(requestData i_Data)
	{
		// Only userId is checked; the other fields are sent as they are, so null strings and a
		// null list are sent as null values.
		if (i_Data.userId == null)
		{
			throw new System.Exception("unavailable null input");
		}

		// Assigning through the indexer replaces keys left from an earlier call on this instance,
		// where addParam would throw.
		m_Param["userId"] = i_Data.userId;
        m_Param["targetUserId"] = i_Data.targetUserId;
        m_Param["list"] = i_Data.list;
		m_Param["guildId"] = i_Data.guildId;
		m_Param["count"] = i_Data.count;
		m_Param["page"] = i_Data.page;

		string Url = getUrl("/mainMenuApi/mainMenuApi.php");
		base.request(Url, HttpMethod.GET);
	}

	public responseData getResponse()
	{
		responseData ret = new responseData();

		// 共通処理
		getJsonData();

		//  購入履歴アイテムデータの解析
		{
			// The list is created before the loop, so it is empty rather than null when
			// itemListCount is 0; each element takes only the itemId of its entry.
			ret.getItemHistoryListData_.list = new List<itemHistoryData>();

            // Logs how many top-level sections the decoded reply holds.
            Debug.Log("                                    " + m_Data.Count);
			// Example: an itemListCount of "2" reads itemList[0] and itemList[1]; the count must
			// not exceed the length of the array in the reply.
			int itemNum = int.Parse((string)m_Data["getItemHistoryList"]["itemListCount"]);
			itemHistoryData item;

			for (int i = 0; i < itemNum; i++)
			{
				item = new itemHistoryData();
				item.ItemId = (string)m_Data["getItemHistoryList"]["itemList"][i]["itemId"]; 

				// アイテムデータリストに追加
				ret.getItemHistoryListData_.list.Add(item);
			}
		}
		// 購入履歴アイテムデータの解析 終了

		//  ギルド情報の解析
		ret.getGuildMemberData_.guildId = uint.Parse((string)m_Data["getGuildMemberData"]["guildId"]);
		// position and state must fit in 0–65535, or ushort.Parse throws.
		ret.getGuildMemberData_.position = ushort.Parse((string)m_Data["getGuildMemberData"]["position"]);
		ret.getGuildMemberData_.state = ushort.Parse((string)m_Data["getGuildMemberData"]["state"]);
        Debug.Log("getGuildMemberData");

        //  起動初期情報の解析
		{
			ret.startMainMenuData_.userName = (string)m_Data["startMainMenu"]["userName"];
			ret.startMainMenuData_.restTime = uint.Parse((string)m_Data["startMainMenu"]["restTime"]);
			ret.startMainMenuData_.timeMax = uint.Parse((string)m_Data["startMainMenu"]["timeMax"]);
			ret.startMainMenuData_.restHealTime = uint.Parse((string)m_Data["startMainMenu"]["restHealTime"]);
			ret.startMainMenuData_.level = ushort.Parse((string)m_Data["startMainMenu"]["level"]);
			ret.startMainMenuData_.exp = uint.Parse((string)m_Data["startMainMenu"]["exp"]);
			ret.startMainMenuData_.nextExp = uint.Parse((string)m_Data["startMainMenu"]["nextExp"]);
			ret.startMainMenuData_.pastExp = uint.Parse((string)m_Data["startMainMenu"]["pastExp"]);
			ret.startMainMenuData_.gm = uint.Parse((string)m_Data["startMainMenu"]["gm"]);
			ret.startMainMenuData_.rm = uint.Parse((string)m_Data["startMainMenu"]["rm"]);
			ret.startMainMenuData_.bombCharge = uint.Parse((string)m_Data["startMainMenu"]["bombCharge"]);
			ret.startMainMenuData_.bombCount = uint.Parse((string)m_Data["startMainMenu"]["bombCount"]);
			ret.startMainMenuData_.timeSandCount = uint.Parse((string)m_Data["startMainMenu"]["timeSandCount"]);
			// Any value other than "0", including an empty string, reads as true, so these three
			// flags are true on unexpected text.
			ret.startMainMenuData_.infoFlag = ((string)m_Data["startMainMenu"]["infoFlag"]) == "0" ? false : true;
			ret.startMainMenuData_.presentFlag = ((string)m_Data["startMainMenu"]["presentFlag"]) == "0" ? false : true;
			ret.startMainMenuData_.raidFlag = ((string)m_Data["startMainMenu"]["raidFlag"]) == "0" ? false : true;
        }
        // 起動初期情報の解析 終了
        Debug.Log("startMainMenu");

        //  ステージ別取得秘宝情報
        {
			// valueCount is both stored and used for the loop, so it always matches the number of
			// parsed entries.
			ret.getValueData_.data = new valueData();
			ret.getValueData_.data.valueDataList = new List<valueDataList>();
			uint loopNum = uint.Parse((string)m_Data["getValueData"]["valueCount"]);
			ret.getValueData_.data.valueCount = loopNum;
			valueDataList item;

			for (int i = 0; i < loopNum; i++)
			{
				item = new valueDataList();
				item.stageId = uint.Parse((string)m_Data["getValueData"]["valueList"][i]["stageId"]);
				item.areaId = uint.Parse((string)m_Data["getValueData"]["valueList"][i]["areaId"]);
				item.level = uint.Parse((string)m_Data["getValueData"]["valueList"][i]["level"]);
				item.isClear = uint.Parse((string)m_Data["getValueData"]["valueList"][i]["isClear"]);
				item.valueId = uint.Parse((string)m_Data["getValueData"]["valueList"][i]["valueId"]);

				// アイテムデータリストに追加
				ret.getValueData_.data.valueDataList.Add(item);
			}
		}
		//  ステージ別取得秘宝情報 終了
        Debug.Log("getValueData");

        //  フィーバータイム情報
        {
			ret.getFeverData_.data = new feverData();
			// The three fever fields are parsed as signed ints, so negative values are accepted,
			// unlike the unsigned fields elsewhere.
			ret.getFeverData_.data.feverFlag = int.Parse((string)m_Data["getFeverData"]["feverFlag"]);
			ret.getFeverData_.data.feverStageId = int.Parse((string)m_Data["getFeverData"]["feverStageId"]);
			ret.getFeverData_.data.feverAreaId = int.Parse((string)m_Data["getFeverData"]["feverAreaId"]);
        }
		//  フィーバータイム情報 終了
        Debug.Log("getFeverData");

		//  現在活動中のレイドボスの情報
		{
			// char.Parse needs a string of exactly one character; an empty or longer value throws
			// here.
			ret.getActiveRaidBossData_.isExist = char.Parse((string)m_Data["getActiveRaidBossData"]["isExist"]);
			ret.getActiveRaidBossData_.uniqueId = uint.Parse((string)m_Data["getActiveRaidBossData"]["uniqueId"]);
			ret.getActiveRaidBossData_.raidId = (string)m_Data["getActiveRaidBossData"]["raidId"];
			ret.getActiveRaidBossData_.restHP = uint.Parse((string)m_Data["getActiveRaidBossData"]["restHP"]);
			ret.getActiveRaidBossData_.maxHP = uint.Parse((string)m_Data["getActiveRaidBossData"]["maxHP"]);
			ret.getActiveRaidBossData_.restTime = uint.Parse((string)m_Data["getActiveRaidBossData"]["restTime"]);
			ret.getActiveRaidBossData_.joinCount = uint.Parse((string)m_Data["getActiveRaidBossData"]["joinCount"]);
			ret.getActiveRaidBossData_.noticeCount = uint.Parse((string)m_Data["getActiveRaidBossData"]["noticeCount"]);
		}
        Debug.Log("getActiveRaidBossData");
		
		//  使用中のアイテム（戦闘補助アイテム）一覧
		{
			ret.getUsingItemListData_.list = new List<usingItemData>();
			// As with the purchase history, the list is empty rather than null when count is "0".
			int itemNum = int.Parse((string)m_Data["getUsingItemList"]["count"]);
			usingItemData item;

			for (int i = 0; i < itemNum; i++)
			{
				item = new usingItemData();
				item.ItemType = uint.Parse((string)m_Data["getUsingItemList"]["itemList"][i]["itemType"]);
				item.ItemId = (string)m_Data["getUsingItemList"]["itemList"][i]["itemId"];
				item.RestUsingSeconds = uint.Parse((string)m_Data["getUsingItemList"]["itemList"][i]["restUsingSeconds"]);
				

                // アイテムデータリストに追加
				ret.getUsingItemListData_.list.Add(item);
			}
		}
		//  使用中のアイテム（戦闘補助アイテム）一覧 終了
        Debug.Log("getUsingItemList");

		//  アイテム保持上限
		{
			ret.checkTreasureMaxData_.state = ushort.Parse((string)m_Data["checkTreasureMax"]["state"]);
		}
		//  アイテム保持上限 終了

		//  ギルドメンバー加入申請一覧
		{
			// The array is sized from listCount before the loop fills it; each element starts with
			// null strings until its entry is copied.
			ret.getRequestGuildListData_.listCount = uint.Parse((string)m_Data["getRequestGuildList"]["listCount"]);
			ret.getRequestGuildListData_.requestList = new listData[ret.getRequestGuildListData_.listCount];

			for (int i = 0; i < ret.getRequestGuildListData_.listCount; i++)
			{
				ret.getRequestGuildListData_.requestList[i].userId = (string)m_Data["getRequestGuildList"]["requestList"][i]["userId"];
				ret.getRequestGuildListData_.requestList[i].userName = (string)m_Data["getRequestGuildList"]["requestList"][i]["userName"];
				ret.getRequestGuildListData_.requestList[i].level = (string)m_Data["getRequestGuildList"]["requestList"][i]["level"];
			}
		}
        // This marker is logged after the join-request list, so seeing it means both the
        // item-limit and join-request sections were parsed.
        Debug.Log("checkTreasureMax");
        //  ギルドメンバー加入申請一覧 終了

		//  ギルドメンバー一覧
		{
			// memberCount drives the loop over greetedList; for example, a memberCount of "3" adds
			// greetedList[0] through greetedList[2].
			ret.getGreetedListData_.memberCount = uint.Parse((string)m_Data["getGreetedList"]["memberCount"]);
			ret.getGreetedListData_.greetedList = new List<string>();
			ret.getGreetedListData_.newGreetedCount = uint.Parse((string)m_Data["getGreetedList"]["newGreetedCount"]);

			for (int i = 0; i < (int)ret.getGreetedListData_.memberCount; i++)
			{
				ret.getGreetedListData_.greetedList.Add((string)m_Data["getGreetedList"]["greetedList"][i]);
			}
		}
        Debug.Log("getGreetedList");
        //  ギルドメンバー一覧 終了

		//  ステージのボスのID情報
		{
			// Only the exact string "1" enables the challenge; "0", "true" or any other text gives
			// false, the opposite default from the startMainMenu flags.
			ret.getStageBossData_.isEnableChallenge = (string)m_Data["getStageBoss"]["isEnableChallenge"] == "1";
			ret.getStageBossData_.bossId = (string)m_Data["getStageBoss"]["bossId"];
        }
		//  ステージのボスのID情報 終了
        Debug.Log("getStageBoss");


        //  現在のサーバー時刻
		{
			ret.getNowTimeData_.second = ulong.Parse((string)m_Data["getNowTime"]["second"]);
		}


        Debug.Log("getNowTime");

        //  通知未収得秘宝情報一覧
        {
			ret.getNoticeArtifactListData_.noticeCount = uint.Parse((string)m_Data["getNoticeArtifactList"]["noticeCount"]);

			// When noticeCount is 0 the array is never created and noticeList stays null, so
			// callers must check it before iterating.
			if (ret.getNoticeArtifactListData_.noticeCount != 0)
			{
				ret.getNoticeArtifactListData_.noticeList = new noticeData[ret.getNoticeArtifactListData_.noticeCount];

				for (int i=0; i< ret.getNoticeArtifactListData_.noticeCount; i++)
				{
					ret.getNoticeArtifactListData_.noticeList[i].itemId = (string)m_Data["getNoticeArtifactList"]["noticeList"][i]["itemId"];
				}
			}
		}
        //  通知未収得秘宝情報一覧 終了
        Debug.Log("getNoticeArtifactList");

        //  ギルド通知情報
        {
            ret.getAnnounceDataGuildData_.data = new announceData();
            ret.getAnnounceDataGuildData_.data.AnnounceList = new List<string>();
            // The count is read as a string first so the raw text can be logged before uint.Parse,
            // which throws on a negative or non-numeric value.
            string strAnnounceDataNum = (string)m_Data["getAnnounceDataGuild"]["count"]; 
            Debug.Log(@"           =-=-=-=-=-=-=-=-=-=-=-           string : " + strAnnounceDataNum);
            uint announceNum = uint.Parse(strAnnounceDataNum);
            ret.getAnnounceDataGuildData_.data.Count = announceNum;
            Debug.Log(@"           =-=-=-=-=-=-=-=-=-=-=-           int : " + announceNum);
            // The counter advances at the end of the body, after the entry is added, so the loop
            // covers indexes 0 to Count − 1.
            for (int i = 0; i < ret.getAnnounceDataGuildData_.data.Count; )
            {
                // Each announcement is a bare string in announceList, not an object with keys.
                string str = (string)m_Data["getAnnounceDataGuild"]["announceList"][i];
                Debug.Log(@"           =-=-=-=-=-=-=-=-=-=-=-           int : " + str);
                ret.getAnnounceDataGuildData_.data.AnnounceList.Add(str);

                ++i;
                Debug.Log(@"            =-=-=-=-=-=-=-=-=-=-=-                 announceDataNum : " + i);
            }

        }
        Debug.Log("getAnnounceDataGuild");

        
        return ret;
	}
}
