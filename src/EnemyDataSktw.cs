/// <summary>
/// 敵データ クラス (SKTW)		<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSktw : EnemyDataBase
{
}
