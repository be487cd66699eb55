/*
 * Holds an enemy data row with only the inherited base fields.
 */
using UnityEngine;

public class EnemyDataChpt : EnemyDataBase {
	public EnemyDataChpt() : base()
	{
		

	}
}
