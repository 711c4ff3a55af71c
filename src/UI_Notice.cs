/*
 * Notice popup: opening it and pressing Delete both call SetNoticeDelete, Delete also closes the
 * popup, and a tap opens the link found under the touch point.
 */
using UnityEngine;

public class UI_Notice : MonoBehaviour {
	
	void Start()
	{
		// 12시간 후에 해당 noticeID 정보를 삭제한다.		
		GameManager.Instance.SetNoticeDelete();
		
	}
	
	public void Delete()
	{
		
		GameManager.Instance.SetNoticeDelete();
		
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI( eGUISetID.Notice );
		
	}
	
	// 사이트로 바로 넘어가기.
	void OnClick()
	{
		UILabel txt_context = transform.Find("txt_context").GetComponent<UILabel>();

		if( txt_context != null)
		{
			string key = txt_context.GetUrlAtPosition( UICamera.lastHit.point );
			if( !string.IsNullOrEmpty( key ) )
			{
				Application.OpenURL( key );
			}
		}
	}
}
