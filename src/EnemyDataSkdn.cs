/// <summary>
/// 敵データ クラス (SKDN)			<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSkdn : EnemyDataBase
{
}
