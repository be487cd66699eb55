// Plain stand-in for NGUI's UIPopupList: a list of items and the chosen one; choosing sends
// functionName to eventReceiver with the item. There is no popup to open.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	/// <summary>
	/// The chosen item. A new choice is sent to eventReceiver (this object when none is set).
	/// </summary>
	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (string.IsNullOrEmpty(functionName)) return;
			GameObject go = (eventReceiver != null) ? eventReceiver : gameObject;
			go.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
		}
	}
}
