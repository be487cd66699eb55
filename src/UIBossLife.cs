/*
 * Drives a boss HP gauge and a damage gauge by scaling the x axis of two UISprites that Start
 * looks up by path; callers pass the ratio directly, and SetLifeMax only stores the maximum.
 */
using UnityEngine;

public class UIBossLife : MonoBehaviour {

	private float m_life_now_num;
 	private float m_life_max_num;
 	private float m_damage_now;

	private UISprite m_life_bar;
	private UISprite m_damage_bar;

	public void SetLifeMax( float i_max_Life )
    {
		m_life_max_num = i_max_Life;
    }

	//ゲージの増減
    public void UpdateLifeBar(float i_scale)
	{
    	// ライフゲージ減少
		Vector3 scale = m_life_bar.transform.localScale;
		// The ratio is clamped to 0..1, so 1.3 draws a full bar and -0.2 an empty one, while y and
		// z keep the sprite's current scale.
		scale.x = i_scale;
		
    	//limit
		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}
    
		m_life_bar.transform.localScale = scale;
	}
	public void UpdateDamageBar(float i_scale)
	{
    	// ダメージゲージ減少
		Vector3 scale = m_damage_bar.transform.localScale;
		scale.x = i_scale;
		
    	//limit
		if (scale.x < 0.0f) {
			scale.x = 0.0f;
		} else if (1.0f < scale.x) {
			scale.x = 1.0f;
		}
    
		m_damage_bar.transform.localScale = scale;
	}

	//--------------------------------------------
    void Awake( ) {
    }

	// Use this for initialization
	void Start () 
	{
		// ゲージ取得
        m_life_bar   =  GameObject.Find("BossHP_Bar/Sprite (BossHP_Bar)")
                        .GetComponent ("UISprite") as UISprite;
        m_damage_bar = GameObject.Find("BossHP_Bar_Damage/Sprite (BossHP_Bar_Damage)")
                        .GetComponent ("UISprite") as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
