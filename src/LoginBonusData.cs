/*
 * Holds one row of the login bonus table. WriteData fills it from a parsed CSV row whose first
 * five cells are strings in a fixed order, and Parse throws if a numeric cell is not a number.
 */
using System.Collections;
		
public class LoginBonusData {
	
	public
		LoginBonusData() {
		m_playing_days = 0;
		m_item_type = 0;
		m_item_id = string.Empty;
		m_item_num = 0;
		m_icon = string.Empty;
	}
	
	public void WriteData( ArrayList i_list ) {
		m_playing_days = ushort.Parse( (string)i_list[ 0 ] );
		m_item_type = uint.Parse( ( string )i_list[ 1 ] );
		m_item_id =  ( string )i_list[ 2 ];
		m_item_num =  uint.Parse( ( string )i_list[ 3 ] );
		m_icon = ( string )i_list[ 4 ];
	}
	
	public ushort m_playing_days;
	public uint m_item_type;
	public string m_item_id;
	public uint m_item_num;
	public string m_icon;
}
