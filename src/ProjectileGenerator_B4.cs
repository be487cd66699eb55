/*
 * Boss4ThrowGeneratePoint marks child spawn points with the hands allowed to use them, and
 * Boss4ThrowGenerator sorts those points by hand in Start, so Start must run before any Generate
 * call. Each ID can have at most one live object at a time, tracked by a use flag and the last
 * place used, while rocks take slots from a pool of m_max_rock_num. Generating marks the slot as
 * used and passes this generator plus the ID or slot number to the spawned component. SetUnuse and
 * SetRockUnuse free slots again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss4ThrowGeneratePoint : MonoBehaviour
{
	public Boss4ThrowGenerator.HandBit m_enable_generate_hand;
	
	// 座標
	public Vector3 Position{
		get{ return transform.position; }
	}
	public Quaternion Rotation{
		get{ return transform.rotation; }
	}
	
	public Boss4ThrowGenerator.HandBit EnableGenerateHand{
		get{ return m_enable_generate_hand; }
	}
}

public class Boss4ThrowGenerator : ProjectileGenerator
{
	// 投げオブジェクトは決まっているので参照する段階でタイプを指定できるように
	public enum ID
	{
		Hand_L = 0,
		Hand_R,
		Rock,
		
		// 最大数
		Max,
	}
	
	/// <summary>
	/// This is a bit mask in which Both equals L|R, so a point marked Both joins both hand lists.
	/// </summary>
	public enum HandBit
	{
		None	= 0,
		
		L		= 1 ,
		R		= 2 ,
		Both	= 3 ,
	}
	
	/// <summary>
	/// Per-ID state: use blocks another Generate for that ID until SetUnuse, and last_place stays
	/// -1 until the first successful Generate.
	/// </summary>
	private struct GenerateInfo{
		public bool use;
		public int last_place;
	}
	
	private List<Boss4ThrowGeneratePoint>[] m_gen_point_list;
	private GenerateInfo[] m_gen_info;
	
	// 岩投げる数は指定する
	public int m_max_rock_num = 1;
	private bool[] m_b_rock_use;
	
	private void Start(){
		int id_num = (int)ID.Max;
		// 子オブジェクトの検索
		Boss4ThrowGeneratePoint[] points = gameObject.GetComponentsInChildren<Boss4ThrowGeneratePoint>();
		if(points != null && points.Length>0){
			int id_l = 0;
			int id_r = ((int)ID.Hand_R);
			
			// Every ID gets a list but only the two hand lists are filled, so Rock always falls
			// back to the generator's own transform in GetPointTransform.
			m_gen_point_list = new List<Boss4ThrowGeneratePoint>[id_num];
			for(int i=0;i<id_num;i++){
				m_gen_point_list[i] = new List<Boss4ThrowGeneratePoint>();
			}
			
			foreach(Boss4ThrowGeneratePoint point in points){
				// 左
				if((point.EnableGenerateHand & HandBit.L)==HandBit.L){
					m_gen_point_list[id_l].Add(point);
				}
				
				// 右
				if((point.EnableGenerateHand & HandBit.R)==HandBit.R){
					m_gen_point_list[id_r].Add(point);
				}
			}
		}

		m_gen_info = new GenerateInfo[id_num];
		
		for(int i=0;i<id_num;i++){
			m_gen_info[i].use = false;
			m_gen_info[i].last_place = -1;
		}
		
		// A zero or negative limit leaves the pool null, so GenerateRock always fails and
		// IsAllRockUse reports true.
		if(m_max_rock_num > 0){
			m_b_rock_use = new bool[m_max_rock_num];
			for(int i=0;i<m_max_rock_num;i++){
				m_b_rock_use[i] = false;
			}
		}
	}
	
	/// <summary>
	/// Falls back to the generator's transform when no lists exist or the ID has no points, and
	/// clamps an out-of-range place to 0. For example, with 3 points, place 5 or -1 returns point
	/// 0, while GetLastPlace still reports the unclamped value passed in.
	/// </summary>
	public Transform GetPointTransform(ID i_id , int i_place){
		int id = (int)i_id;
		var res = transform;
		
		if(m_gen_point_list != null){
			int num = m_gen_point_list[id].Count;
			if(num > 0){
				// 例外対策
				if(i_place < 0 || num <= i_place){
					i_place = 0;
				}
				res = m_gen_point_list[id][i_place].transform;
			}
		}
		return res;
	}

	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id , int i_place){
		// enumをintにキャスト
		int id = (int)i_id;
		// The early check skips the point lookup when the ID is already busy; the full overload
		// checks again.
		if(m_gen_info[id].use){
			return null;
		}
		
		var point = GetPointTransform(i_id,i_place);
		// Uses the point's local scale, not its world scale.
		return Generate(i_id, i_place, point.position ,point.rotation , point.localScale);
	}
	
	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id , int i_place , Quaternion i_rotate , Vector3 i_scale){
		// enumをintにキャスト
		int id = (int)i_id;
		if(m_gen_info[id].use){
			return null;
		}
		
		var point = GetPointTransform(i_id,i_place);
		return Generate(i_id, i_place, point.position ,i_rotate , i_scale);
	}

	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id , int i_place , Vector3 i_position , Quaternion i_rotate , Vector3 i_scale){
	
		// enumをintにキャスト
		int id = (int)i_id;
		if(m_gen_info[id].use){
			return null;
		}

		// The slot is claimed only after instantiation succeeds, so a missing prefab leaves the ID
		// free.
		var obj = base.Generate(id , i_position , i_rotate , i_scale);
		if(obj == null){
			return null;
		}
		
		m_gen_info[id].use = true;
		m_gen_info[id].last_place = i_place;
		
		// Any prefab generated here must carry Boss4HandThrow; SetParam receives this generator
		// and the ID, and the Scale copied by the base generator is then multiplied by
		// BaseScaleRate.
		var pt = obj.GetComponent<Boss4HandThrow>();
		pt.SetParam(this,i_id);
		pt.Scale *= pt.BaseScaleRate;
		
		return obj;
	}
	
	public GameObject GenerateRock(Vector3 i_position , Quaternion i_rotate , Vector3 i_scale){
		if(m_b_rock_use == null){ return null; }
		
		// 空ナンバー確認
		int rock_id = -1;
		// Takes the first free slot. For example, with a limit of 2 and slot 0 busy it picks 1;
		// with both busy the loop ends at 2 and null is returned.
		for(rock_id=0;rock_id<m_max_rock_num;rock_id++){
			if(!m_b_rock_use[rock_id]){ break; }
		}
		if(rock_id >= m_max_rock_num){
			return null;
		}
		
		// Generate
		var obj = base.Generate((int)ID.Rock , i_position,i_rotate,i_scale);
		if(obj == null){
			return null;
		}
		
		m_b_rock_use[rock_id] = true;
		
		// The rock prefab must carry Boss4RockThrow, which receives the slot number that
		// SetRockUnuse later frees.
		var pt = obj.GetComponent<Boss4RockThrow>();
		pt.SetParam(this,rock_id);
		pt.Scale *= pt.BaseScaleRate;
		
		return obj;
	}
	
	// 情報
	public int GetLastPlace(ID i_id){
		// -1 also means that this ID has no successful Generate yet.
		if(ID.Max <= i_id)return -1;
		return m_gen_info[(int)i_id].last_place;
	}
	
	public int GetPlaceNum(ID i_id){
		if(ID.Max <= i_id)return 0;
		if(m_gen_point_list == null)return 0;
		return m_gen_point_list[(int)i_id].Count;
	}
	
	public bool IsUse(ID i_id){
		if(ID.Max <= i_id)return false;
		return m_gen_info[(int)i_id].use;
	}
	
	public void SetUnuse(ID i_id){
		if(ID.Max <= i_id)return ;
		m_gen_info[(int)i_id].use = false;
	}
	
	public bool IsRockUse(int i_id){
		if(m_b_rock_use == null){ return false; }
		if(i_id < 0){ return false; }
		if(i_id >= m_max_rock_num){ return false; }
		return m_b_rock_use[i_id];
	}
	
	public bool IsRockUse(){
		if(m_b_rock_use == null){ return false; }
		
		bool cond = false;
		for(int i=0;i<m_max_rock_num;i++){
			if(m_b_rock_use[i]){ cond = true; break; }
		}
		
		return cond;
	}
	
	public bool IsAllRockUse(){
		// A missing pool counts as all in use.
		if(m_b_rock_use == null){ return true; }
		
		bool cond = true;
		for(int i=0;i<m_max_rock_num;i++){
			if(!m_b_rock_use[i]){ cond = false; break; }
		}
		
		return cond;
	}
	
	public void SetRockUnuse(int i_id){
		if(m_b_rock_use == null){ return; }
		if(i_id < 0){ return; }
		if(i_id >= m_max_rock_num){ return; }
		
		m_b_rock_use[i_id] = false;
	}
}
