/*
 * Shows or hides three attention marks on the main menu, one for each eAttention value. Initialize
 * finds each mark by its path and hides it. SetVisible then starts or stops the mark's child
 * animations, turns its sprites on or off, and records the flag that GetVisible returns. Each
 * public method ignores indexes outside 0 to NUM minus 1.
 */
using UnityEngine;

public class UIAttention : MonoBehaviour
{
	private bool m_is_initialize = false;
	
	public enum eAttention
	{
		INFO = 0,
		SHOP,
		GUILD,
		NUM
	}
	
	/// <summary>
	/// The order here must match eAttention, because both are indexed by the same integer.
	/// </summary>
	private string[] OBJECT_NAME = new string[]{
		"Attention_Mark", "Attention_Mark_Shop", "Attention_Mark_Guild" 
	};
	
	private GameObject[] m_mark;
	private bool[] m_visible_flag;

	public void Initialize()
	{
		if( m_is_initialize ){
			return;
		}
		
		m_is_initialize = true;

		int num = (int)eAttention.NUM;
		m_mark = new GameObject[num];
		m_visible_flag = new bool[num];

		for( int i = 0; i < num; i++ )
		{
			m_mark[i] = GameObject.Find( "mainmenu_Attention/Attention_Anchor/" + OBJECT_NAME[i] );
			SetVisible( i, false );
		}
	}
	
	public void SetVisible( int i_index, bool i_visible )
	{
		// An out-of-range index is silently ignored.
		if( i_index < 0 || (int)eAttention.NUM <= i_index ) return;
			
		Animation[] list_anim = m_mark[i_index].GetComponentsInChildren<Animation>();
		UISprite[] list_sprite = m_mark[i_index].GetComponentsInChildren<UISprite>();

		if( i_visible )
		{
			foreach( Animation a in list_anim ){
				a.Play();
			}
			foreach( UISprite s in list_sprite ){
				s.enabled = true;
			}
		}else{
			foreach( Animation a in list_anim ){
				a.Stop();
			}
			foreach( UISprite s in list_sprite ){
				s.enabled = false;
			}
		}
		
		m_visible_flag[i_index] = i_visible;
	}
	
	public bool GetVisible( int i_index )
	{
		if( i_index < 0 || (int)eAttention.NUM <= i_index ) return false;
		return m_visible_flag[i_index];
	}

	public void SetPosition( int i_index, float i_move_x )
	{
		if( i_index < 0 || (int)eAttention.NUM <= i_index ) return;

		Vector3 t_pos = m_mark[i_index].transform.localPosition;
		// The move is relative, so repeated calls add up: two calls with 10 move the mark 20 to
		// the right.
		t_pos.x += i_move_x;
		m_mark[i_index].transform.localPosition = t_pos;
	}
}
