/*
 * Picks a prefab slot of the base generator through a fixed enum whose value is the array index:
 * Ballet uses m_prefab[0] and Slash uses m_prefab[1]. An ID at or past Max, or an array too short
 * for the ID, returns null. For example, with an m_prefab of length 1, GenerateSlash fails the
 * length check and returns null.
 */
using UnityEngine;

public class Boss2ThrowGenerator : ProjectileGenerator
{
	// 投げオブジェクトは決まっているので参照する段階でタイプを指定できるように
	public enum ID
	{
		// 弾
		Ballet = 0,
		Slash,

		// 最大数
		Max,
	}

	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id ,Transform i_transform){
		
		return Generate(i_id , i_transform.position , i_transform.rotation , i_transform.localScale);
	}

	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id , Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){
		
		// 存在しないIDのため、nullを返す
		if(ID.Max <= i_id){
			return null;
		}
		// enumをintにキャスト
		int id = (int)i_id;
		
		// enumの数より配列数が小さい
		if(m_prefab.Length <= id){
			return null;
		}

		var obj = base.Generate(id , i_position , i_rotation , i_scale);
		if(obj == null){
			return null;
		}
		return obj;		
	}

	// ボス2モデルの弾生成
	public GameObject GenerateBallet(Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){	
		return Generate(ID.Ballet , i_position , i_rotation , i_scale);
	}
	
	/// <summary>
	/// Shortcut for ID.Slash, so it needs at least two prefabs assigned.
	/// </summary>
	public GameObject GenerateSlash(Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){	
		return Generate(ID.Slash , i_position , i_rotation , i_scale);
	}
}
