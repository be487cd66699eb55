/// <summary>
/// 敵データ クラス (SKGN)		<br />
/// Inherited from EnemyDataBase	<br />
/// </summary>
public class EnemyDataSkgn : EnemyDataBase
{
}
