/*
 * Picks a prefab slot of the base generator through a fixed enum whose value is the array index,
 * so Sword uses m_prefab[0]. An ID at or past Max, or an inspector array shorter than the enum,
 * yields null instead of an instance. Both overloads declared here and GenerateSword end in the
 * same checked path.
 */
using UnityEngine;

public class Boss1ThrowGenerator : ProjectileGenerator
{
	// 投げオブジェクトは決まっているので参照する段階でタイプを指定できるように
	public enum ID
	{
		// 剣
		Sword = 0,
		
		// 最大数
		Max,
	}

	// 投げオブジェクトの生成
	public GameObject Generate(ID i_id ,Transform i_transform){
		
		// Copies the transform's position, rotation and local scale; the transform itself is not
		// kept.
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

	// ボス１モデルの剣生成
	public GameObject GenerateSword(Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){	
		return Generate(ID.Sword , i_position , i_rotation , i_scale);
	}

}
