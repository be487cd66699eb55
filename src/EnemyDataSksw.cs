/// <summary>
/// 敵データ クラス (SKSW)			<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSksw : EnemyDataBase
{
}
