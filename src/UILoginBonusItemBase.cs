/*
 * Gives the login-bonus stamp widgets seven slots and maps login day 1 to slot 0.
 */
using UnityEngine;

public class UILoginBonusItemBase : UIConsoleBase {

	protected int ChangeLoginDaysToUILoginDays( int i_login_days )
	{
		return i_login_days - 1;
	}

	//----------------------------------------------
	//定数
	//スタンプアイコンの個数
	protected const int MARK_NUM = 7;
}
