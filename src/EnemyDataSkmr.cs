/// <summary>
/// 敵データ クラス (SKMR)		<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSkmr : EnemyDataBase
{
}
