/*
 * The common popup: a message with a yes button and, for YESNO, a no button.
 */
using System;
using UnityEngine;

public class UI_CommonPopup : MonoBehaviour
{
	public UILabel txt_msg;
	public UIButton bt_no;
	public Action yesFunc;
	public Action noFunc;

	// Closed first, so the method that runs may open the popup again.
	public void Yes()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI( eGUISetID.CommonPopup );
		yesFunc?.Invoke();
	}

	public void No()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI( eGUISetID.CommonPopup );
		noFunc?.Invoke();
	}
}
