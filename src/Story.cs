/*
 * Holds the story panels for the four stages and toggles their visibility by stage.
 */
using UnityEngine;


/// <summary>
/// ストーリー表示系
/// </summary>
public class Story : MonoBehaviour
{
    /// <summary>
    /// NUM is the count of stage entries and sizes the lookup array.
    /// </summary>
    public enum eType
    {
        STAGE1 = 0,
        STAGE2,
        STAGE3,
        STAGE4,

		NUM,
    }

    GameObject[]                    m_game_obj                      = null;

    public void Initialize()
    {
        m_game_obj = new GameObject[(int)eType.NUM];

        for( int i = 0; i < (int)eType.NUM; i++ )
        {
            // Stage i is looked up at path "story_Anchor/Stage" + (i+1), so STAGE1 maps to Stage1.
            // A path that is not found leaves a null entry.
            m_game_obj[i]       = GameObject.Find( "story_Anchor/Stage" + (i+1).ToString() );
            if( null != m_game_obj[i] ) m_game_obj[i].SetActiveRecursively( false );
        }
    }

    /// <summary>
    /// 表示非表示制御
    /// </summary>
    /// <param name="i_type">表示非表示がしたいステージ情報</param>
    /// <param name="i_visible">true：表示　false：非表示</param>
    public void SetVisible( eType i_type, bool i_visible )
    {
        // Null entries are skipped quietly. Initialize must run first, because before that the
        // array itself is null.
        if( null != m_game_obj[(int)i_type] )
        {
            m_game_obj[(int)i_type].SetActiveRecursively( i_visible );
        }
    }
}
