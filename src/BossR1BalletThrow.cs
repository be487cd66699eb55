using UnityEngine;

/// <summary>
/// ボスr1がバレエの掛け声などで投げるイベントのプレファブに付ける予定
/// 直進で投げる
/// </summary>
public class BossR1BalletThrow : ProjectileStraight
{
}
