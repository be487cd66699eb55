/*
 * Picks a prefab slot of the base generator through a fixed enum whose value is the array index:
 * Barrel uses m_prefab[0] and Skeleton uses m_prefab[1]. An ID at or past Max, or an array too
 * short for the ID, returns null rather than an instance. For example, with one prefab assigned,
 * GenerateSkeleton returns null while GenerateBarrel still works.
 */
using UnityEngine;

public class Boss3ThrowGenerator : ProjectileGenerator
{
	// 投げオブジェクトは決まっているので参照する段階でタイプを指定できるように
	public enum ID
	{
		// ドラム（７話の時）
		Barrel = 0,
		// スケルトン（１０話の時）
		Skeleton,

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

	// ボス3モデルのドラム生成
	public GameObject GenerateBarrel(Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){	
		return Generate(ID.Barrel , i_position , i_rotation , i_scale);
	}
	
	// ボス3モデルのスケルトン生成
	public GameObject GenerateSkeleton(Vector3 i_position , Quaternion i_rotation , Vector3 i_scale){	
		return Generate(ID.Skeleton , i_position , i_rotation , i_scale);
	}
}
