/// <summary>
/// 敵データ クラス (SKSLD)		<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSksld : EnemyDataBase
{
}
