using UnityEngine;

/// <summary>
/// manager権限で生成場合で、配下の全パーティクルの再生が終了したら自動でInstanceを削除する
/// </summary>
public class AutoDestructParticleSystemObject : MonoBehaviour {

	// Update is called once per frame
	void LateUpdate () {
		bool b_finish = true;

		// Checked every frame. With no ParticleSystem under it, the object is destroyed on its
		// first LateUpdate.
		ParticleSystem[] ps_arr = GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem ps in ps_arr ) {
			if( ps.IsAlive() ) {
				b_finish = false;		// 配下はすべて再生終了しないと削除を実行しない
			}
		}

		if( b_finish ) {
			Destroy(gameObject);
		}
	}
}
