/*
 * Instantiates a prefab chosen by index at a given position and rotation, using index 0 in the
 * overloads that take no index. It then gives the instance's ProjectileBase that position,
 * rotation and scale, so every prefab listed here needs that component.
 */
using UnityEngine;

/**
* 弾生成基礎クラス
*/
public class ProjectileGenerator : MonoBehaviour {
	
	/*------------------          変数宣言         -----------------*/
	//----- 公開変数 -----//
	// 生成オブジェクト
	public GameObject[] m_prefab;
	
	/*---------------          関数宣言          ----------------*/

	public GameObject Generate(Transform i_transform){
		return Generate(0 , i_transform.position,i_transform.rotation,i_transform.localScale);
	}

	public GameObject Generate(Vector3 i_position
		,Quaternion i_rot
		,Vector3 i_scale){
		return Generate(0,i_position,i_rot,i_scale);
	}
	
	public GameObject Generate(int i_index ,Transform i_transform){
		return Generate(i_index , i_transform.position,i_transform.rotation,i_transform.localScale);
	}

	public GameObject Generate(int i_index ,Vector3 i_position
		,Quaternion i_rot
		,Vector3 i_scale){
		
		// 例外処理
		// prefabリストの指定数があるかどうか
		if(i_index >= m_prefab.Length){
			return null;
		}

		// インスタンスの生成
		var obj = Instantiate(m_prefab[i_index],i_position,i_rot) as GameObject;
		
		// 弾生成
		var projectile = obj.GetComponent("ProjectileBase").GetComponent<ProjectileBase>();
		
		// 必要な変数のセット
		projectile.StartPos = i_position;
		projectile.Rot	= i_rot;
		// The scale is only stored here and is not applied to the instance; the transform receives
		// it when Throw or Stay runs.
		projectile.Scale = i_scale;
		
		return obj;		
	}
}
