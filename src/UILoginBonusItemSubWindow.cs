/*
 * Subclass of the login-bonus base that adds no members of its own.
 */
using UnityEngine;

public class UILoginBonusItemSubWindow : UILoginBonusItemBase
{

}
