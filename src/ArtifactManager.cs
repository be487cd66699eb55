/// <summary>
/// Effects of the artifacts (treasure items TRS00000 to TRS00005) that are in use. StageInitialize
/// sets them from getUsingItemList, UIProfileTreasure when one is used; the game reads the rates.
/// An artifact that is not in use keeps rate 1, so its rate changes nothing.
/// </summary>
public class ArtifactManager
{
	/// <summary>
	/// Order of the item ids TRS00000 to TRS00005.
	/// </summary>
	public enum eArtifact
	{
		SKULL = 0,
		CHALICE,
		COMPASS,
		CROWN,
		AUBE,
		CORAL,
		NUM
	}

	/// <summary>
	/// One artifact's effect. SetArtifactEffect stores a copy, so a caller may reuse one instance.
	/// </summary>
	public class artifactEffect
	{
		public float rate = 1.0f;	// 効果倍率
		public bool valid = false;	// 効果中
		public uint time = 0;		// 残り時間(秒)
	}

	// 効果倍率 (the rates StageInitialize sets for the same items)
	private static readonly float[] EFFECT_RATE = new float[]{ 1.5f, 0.9f, 1.0f, 1.2f, 1.2f, 1.2f };

	private static ArtifactManager s_instance = new ArtifactManager();

	private artifactEffect[] m_effect;
	private System.DateTime[] m_set_time;	// 効果を設定した時刻 (time counts from here)

	private ArtifactManager()
	{
		m_effect = new artifactEffect[(int)eArtifact.NUM];
		m_set_time = new System.DateTime[(int)eArtifact.NUM];
		for( int i = 0; i < (int)eArtifact.NUM; i++ )
		{
			m_effect[i] = new artifactEffect();
		}
	}

	public static ArtifactManager GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// An effect whose time has run out since it was set is over: it goes back to rate 1.
	/// </summary>
	public artifactEffect GetArtifactEffect(eArtifact i_artifact)
	{
		artifactEffect eff = m_effect[(int)i_artifact];
		if( eff.valid && eff.time <= (System.DateTime.UtcNow - m_set_time[(int)i_artifact]).TotalSeconds )
		{
			eff = new artifactEffect();
			m_effect[(int)i_artifact] = eff;
		}
		return eff;
	}

	public void SetArtifactEffect(eArtifact i_artifact, artifactEffect i_effect)
	{
		artifactEffect eff = new artifactEffect();
		eff.rate = i_effect.rate;
		eff.valid = i_effect.valid;
		eff.time = i_effect.time;
		m_effect[(int)i_artifact] = eff;
		m_set_time[(int)i_artifact] = System.DateTime.UtcNow;
	}

	/// <summary>
	/// Marks the artifact of the item id (TRS0000n) as in use for its full effect time.
	/// </summary>
	public void SetArtifactEffectUsing(string i_item_id)
	{
		ItemDataTrs item = ItemDataManager.GetInstance().GetItemListEntity((int)ItemDataManager.EItemDataTable.eTRS, i_item_id) as ItemDataTrs;
		int index = int.Parse(i_item_id.Substring(3));
		if( item == null || index < 0 || (int)eArtifact.NUM <= index )
		{
			return;
		}

		artifactEffect eff = new artifactEffect();
		eff.rate = EFFECT_RATE[index];
		eff.valid = true;
		eff.time = (uint)(item.m_effect_time * 60);		// 効果時間(分)を秒に
		SetArtifactEffect((eArtifact)index, eff);
	}
}
