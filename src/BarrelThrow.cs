/*
 * Parabolic projectile whose empty Start and Update overrides skip break setup and all per-frame
 * movement.
 */
using UnityEngine;

// ひとまずwave3用樽投げとして放物線樽投げを作成。
// 本来であれば派生先のクラスはもっと汎用性のあるクラスにして、
// 他ボスの投げオブジェクト系も対応できれば良いのだが・・・
public class BarrelThrow : ProjectileParabola {
	public override void Start(){
	}
	public override void Update(){
	}
}
