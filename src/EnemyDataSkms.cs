/// <summary>
/// 敵データ クラス (SKMS)		<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSkms : EnemyDataBase
{
}
