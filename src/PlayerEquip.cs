/*
 * Holds the player's equipment: up to three main guns plus a default gun, one sword and one guard.
 * Equipment is first gathered as id, durability and slot records, either from GameDataManager or
 * from built-in defaults, then turned into Gun, Sword and Guard objects by ReferItemData.
 * Initialize performs the whole sequence, and SetEquipData_ToGameDataManager writes current
 * durability back. All data fields are static, so every PlayerEquip component shares one set of
 * equipment and the selected gun index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤー装備
/// </summary>
public class PlayerEquip : MonoBehaviour
{
//public:
	//プロパティ
	/// <summary>
	/// 装備している銃の数
	/// </summary>
	public int EquipGunNum {
		get{ return m_equip_gun_num;}
	}
	
	/// <summary>
	///   メインで使う銃スロットの要素番号
	///   値は、EquipGunNum - 1.
	/// </summary>
	public int GetDefaultGunIndex ()
	{
		// The default gun always occupies the last slot; with three main guns there are four slots
		// and this returns 3. Before ReferItemData has run, the count is 0 and this returns -1.
		return m_equip_gun_num -1;
	}

	/// <summary>
	/// 装備している銃IDの参照を解除
	/// </summary>
	public void ClearEquipGunId(){
		// Only the gun records are cleared; sword and guard records keep their last values until
		// they are set again.
		m_equip_gun_data.Clear();
	}
	
	/// <summary>
	/// 装備している銃IDの保存
	/// </summary>
	public bool AddEquipGunID(string i_id,int i_durability,int i_slot){
		//銃の装備数がすでに上限を超えている場合、リターン
		if(m_equip_gun_data.Count >= MAX_GUN_EQUIP_MAIN){
			// At most three main gun records are kept; further additions return false and are
			// dropped.
			return false;
		}
		
		// An empty id is rejected, so the slot is simply left out of the built guns.
		if(i_id == string.Empty){
			return false;
		}
				
		EquipData data;
		data.id = i_id;
		data.durability = i_durability;
		data.slot = i_slot;

		m_equip_gun_data.Add(data);
		
		return true;
	}

	/// <summary>
	/// 装備している剣IDの保存
	/// </summary>
	public bool SetEquipSwordID(string i_id,int i_durability){
		// An empty id leaves the previous sword record untouched.
		if(i_id == string.Empty){
			return false;
		}
		
		m_equip_sword_data.id = i_id;
		m_equip_sword_data.durability = i_durability;

		return true;
	}

	/// <summary>
	/// 装備している盾IDの保存
	/// </summary>
	public bool SetEquipGuardID(string i_id,int i_durability){
		if(i_id == string.Empty){
			return false;
		}
		
		m_equip_guard_data.id = i_id;
		m_equip_guard_data.durability = i_durability;

		return true;	
	}

	/// <summary>
	/// 装備している銃を取得する
	/// </summary>
	public Gun GetEquipGun(int i_id){
		// Out-of-range indexes return null instead of throwing; the valid range includes the
		// default gun's slot.
		if(i_id <0 || EquipGunNum <= i_id){
			return null;
		}
		
		return m_equip_gun[i_id];
	}
	
	/// <summary>
	///   メインで使う弾丸スロットを選択する.
	/// </summary>
	public void SetActiveGun(int i_id)
	{
		if(i_id <0 || EquipGunNum <= i_id) {
			return;
		}
		// The selection is ignored when out of range and is reset to 0 by Initialize.
		m_gun = i_id;
	}
	
	/// <summary>
	/// 装備している銃をデータを使う形に変換する
	/// </summary>
	public Gun GetActiveGun(){
		// Uses the slot chosen by SetActiveGun, which is 0 after Initialize.
		return m_equip_gun[m_gun];
	}
	
	/// <summary>
	/// 装備している剣をデータを使う形に変換する
	/// </summary>
	public Sword GetActiveSrword(){
		return m_equip_sword;
	}
	
	/// <summary>
	/// 装備している盾をデータを使う形に変換する
	/// </summary>
	public Guard GetActiveGuard(){
		return m_equip_guard;
	}
	
	/// <summary>
	/// ID参照。
	/// </summary>
	public void ReferItemData()
	{	
		//id解析
		ItemDataManager item_data_manager = ItemDataManager.GetInstance();
		
		//銃のデータを作る
		int gun_data_num = m_equip_gun_data.Count;
		// Clamps to three, in line with the limit AddEquipGunID already enforces.
		if(gun_data_num > MAX_GUN_EQUIP_MAIN){
			gun_data_num = MAX_GUN_EQUIP_MAIN;
		}

		//デフォルトの銃を格納するスロット分だけ追加する規模を広げる
		m_equip_gun_num = gun_data_num +1;
		m_equip_gun = new Gun[m_equip_gun_num];
		
		//メインの銃解析
		int i = 0;
		for(i = 0	; i<gun_data_num	;i++){
			//銃のデータ作成
			m_equip_gun[i] = new Gun();
			m_equip_gun[i].Initialize();
			m_equip_gun[i].SetParam(item_data_manager,m_equip_gun_data[i].id,
					m_equip_gun_data[i].slot,m_equip_gun_data[i].durability);
		}

		//デフォルトの銃を最後のスロットに入れる。
		m_equip_gun[i] = new Gun();
		m_equip_gun[i].Initialize();
		m_equip_gun[i].SetParam(item_data_manager, m_equip_sub_gun_data.id, 
							m_equip_sub_gun_data.slot,
							m_equip_sub_gun_data.durability);

		//剣参照
		m_equip_sword = new Sword();
		// New Sword and Guard objects replace the previous ones on every call, so durability
		// changes since the last build are lost unless written back first.
		m_equip_sword.SetParam(item_data_manager,m_equip_sword_data.id,
							m_equip_sword_data.durability);
		
		//盾参照
		m_equip_guard = new Guard();
		m_equip_guard.SetParam(item_data_manager,m_equip_guard_data.id,
							m_equip_guard_data.durability);		
		
	}
	
	/// <summary>
	///   時間延長用装備データを適用する.
	/// </summary>
	/// <see cref="GameDataTableEntity"/>
	public void SetEquipData_Default()
	{
		//銃を装備
		AddEquipGunID("GUN10000",180,0);
		AddEquipGunID("GUN30000",264,1);
		AddEquipGunID("GUN50000",60,2);

		//剣を装備（耐久力を無視）
		SetEquipSwordID(ITEM_ID_DEFAULT_SWORD,-1);

		//盾を装備（耐久力を無視）
		SetEquipGuardID(ITEM_ID_DEFAULT_GUARD,-1);
	}

	/// <summary>
	/// ローカルセーブデータから装備データを適用する
	/// </summary>
	public void SetEquipData_Local()
	{
		//銃を装備
		AddEquipGunID("GUN10000",180,0);
		AddEquipGunID("GUN30000",264,1);
		AddEquipGunID("GUN50000",60,2);

		//剣を装備（耐久力を無視）
		SetEquipSwordID(ITEM_ID_DEFAULT_SWORD,-1);

		//盾を装備（耐久力を無視）
		SetEquipGuardID(ITEM_ID_DEFAULT_GUARD,-1);
	}

	/// <summary>
	/// ゲームデータマネージャーから参照する。
	/// </summary>
	public bool SetEquipData_FromGameDataManager()
	{
		//ゲームデータマネージャー取得
		GameDataManager game_data_mng = GameDataManager.GetInstance();

		//id取得
		equipData data = game_data_mng.EquipData;
		// Returning false makes Initialize fall back to the default equipment.
		if(data == null){
			return false;
		}

		//銃装備
		if(data.EquipGunId0 != string.Empty){
			// Slots with an empty id are skipped, so fewer than three main guns can be equipped.
			AddEquipGunID(data.EquipGunId0,data.GunDurability0[0],0);
		}
		if(data.EquipGunId1 != string.Empty){
			int id1 = 0;
			// Durability arrays are indexed by how often the id has already appeared in earlier
			// slots: if slots 0 and 1 hold the same gun, slot 1 reads GunDurability1[1].
			if(data.EquipGunId1 == data.EquipGunId0){
				id1 ++;
			}
			AddEquipGunID(data.EquipGunId1,data.GunDurability1[id1],1);
		}
		if(data.EquipGunId2 != string.Empty){
			int id2 = 0;
			if(data.EquipGunId2 == data.EquipGunId0){
				id2++;
			}
			// If slot 2 matches both earlier slots, it reads GunDurability2[2].
			if(data.EquipGunId2 == data.EquipGunId1){
				id2++;
			}
			AddEquipGunID(data.EquipGunId2,data.GunDurability2[id2],2);
		}

		//剣装備
		SetEquipSwordID(
			data.EquipSwordId0,
			data.SwordDurability0[0]
			);

		//盾装備
		SetEquipGuardID(
			data.EquipArmorId0,
		  	data.ArmorDurability0[0]
		 	);

		// Returns true even when some slots or the sword and guard were rejected for an empty id.
		return true;
	}


	/// <summary>
	/// ゲームデータマネージャーへ参照させる。
	/// </summary>
	public void SetEquipData_ToGameDataManager()
	{
		//ゲームデータマネージャー取得
		GameDataManager game_data_mng = GameDataManager.GetInstance();

		//id取得
		equipData data = game_data_mng.EquipData;
		if(data == null){
			return;
		}

		//銃装備
		Gun gun;
		// j stops one short of the gun count, so the default gun in the last slot is never written
		// back.
		for(int i = m_equip_gun_num - 1,j = 0 ;j<i ; j ++){
			gun = m_equip_gun[j];
			// The target slot is chosen by each gun's own slot number, not by its array position;
			// the duplicate-id indexing mirrors SetEquipData_FromGameDataManager.
			if(gun.m_slot == 0){
				data.EquipGunId0 = gun.m_id;
				// Durability is stored as ushort, so a negative durability does not stay negative
				// in the saved data.
				data.GunDurability0[0] = (ushort)gun.m_now_durability_point;
				CustomDebug.Log("player eq0: " + data.EquipGunId0);
			}
			if(gun.m_slot ==1){
				data.EquipGunId1 = gun.m_id;
				int id1 = 0;
				if(data.EquipGunId1 == data.EquipGunId0){
					id1++;
				}
				data.GunDurability1[id1] = (ushort)gun.m_now_durability_point;
				CustomDebug.Log("player eq1: " + data.EquipGunId1);
			}
			if(gun.m_slot ==2){
				data.EquipGunId2 = gun.m_id;
				int id2 = 0;
				if(data.EquipGunId2 == data.EquipGunId0){
					id2++;
				}
				if(data.EquipGunId2 == data.EquipGunId1){
					id2++;
				}
				data.GunDurability2[id2] = (ushort)gun.m_now_durability_point;
				CustomDebug.Log("player eq2: " + data.EquipGunId2);
			}
		}

		//剣装備
		data.EquipSwordId0 = m_equip_sword.m_id;
		data.SwordDurability0[0] = (ushort)m_equip_sword.m_now_durability_point;

		//盾装備
		data.EquipArmorId0 = m_equip_guard.m_id;
		data.ArmorDurability0[0] = (ushort)m_equip_guard.m_now_durability_point;

		// Assigns the same object back to the manager so the updated data is set through its
		// property.
		game_data_mng.EquipData = data;
	}
	
	/// <summary>
	///   初期化処理を行う.
	/// </summary>
	public void Initialize ()
	{
		//スロット初期化。メインを0にする
		m_gun = 0;
		
		//銃、剣、盾のIDをクリア
		ClearEquipGunId();

		//ゲームデータマネージャーから参照する
		if(!SetEquipData_FromGameDataManager()){
			//装備データを適用する。
			 SetEquipData_Default();
		}
		
		//ID参照
		ReferItemData ();
	}

	/// <summary>
	///   初期化処理.
	/// </summary>
	void Start ()
	{

	}


	/// <summary>
	///   更新処理.
	/// </summary>
	void Update ()
	{
		
	}
	
//private:
	//データ
	//装備中の銃
	private static int m_equip_gun_num;		//配列の大きさは、メインで使う銃の配列数+デフォルトで入っている銃1つ分必要。
	/// <summary>
	/// Static, so the selected gun is shared by every instance and survives until Initialize resets
	/// it.
	/// </summary>
	private static int m_gun = 0;

	//データ数
	private const int MAX_GUN_EQUIP_MAIN = 3;

	//デフォルトで装備しているアイテムID
	private const string ITEM_ID_DEFAULT_GUN = "GUN00000";
	private const string ITEM_ID_DEFAULT_SWORD = "SWD00000";
	private const string ITEM_ID_DEFAULT_GUARD = "GRD00000";
	
	//ユーザーが装備を追加するデータ
	struct EquipData
	{ 
		/// <summary>
		/// アイテムID(GUN,SWORD,ARMOR_030)
		/// </summary>
		public string id;

		/// <summary>
		/// 現在の耐久力
		/// </summary>
		public int durability;

		/// <summary>
		/// スロット番号(0~2)
		/// </summary>
		public int slot;
		
		public EquipData(string i_id,int i_durability,int i_slot)
		{
			id = i_id;
			durability = i_durability;
			slot = i_slot;
		}
	}
	//まだIDだけしかもっていない計算用装備データを格納する配列群
	private static List<EquipData> m_equip_gun_data = new List<EquipData>();	//銃は３つ
	/// <summary>
	/// The default gun record uses -1 for both durability and slot, so it never matches slots 0 to
	/// 2 when durability is written back.
	/// </summary>
	private static EquipData m_equip_sub_gun_data = new EquipData(ITEM_ID_DEFAULT_GUN,-1,-1);
	private static EquipData m_equip_sword_data = new EquipData(ITEM_ID_DEFAULT_SWORD,-1,0);//剣は１つ
	private static EquipData m_equip_guard_data = new EquipData(ITEM_ID_DEFAULT_GUARD,-1,0);//盾は１つ
	
	//ダメージ計算した装備データを格納する配列群
	private static Gun [] m_equip_gun = null;				//配列の大きさは装備している銃の本数
	/// <summary>
	/// Built by ReferItemData; null until the first Initialize.
	/// </summary>
	private static Sword m_equip_sword = null;
	private static Guard m_equip_guard = null;
}
