/*
 * Game-wide services: the common popup, language, setup data, scenes and push info.
 */
using System;
using UnityEngine;
using EvvafenStd;
using EvvafenNet;
using DataSerializer.Server;
using LitJson;

/// <summary>
/// Each method works on the scene's single instance, reached through Singleton Instance.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public enum eCommonPopupType { OK, YESNO }

	public Server m_server;
	public string m_clanChatString = string.Empty;

	void Awake()
	{
		// The Server name in the Script/GameSetup JSON must match an enum member exactly; for
		// example "China" gives Server.China, and any other spelling makes Enum.Parse throw.
		m_server = (Server)Enum.Parse( typeof( Server ), JsonMapper.ToObject( GetResourceText( "Script/GameSetup" ) )["Server"].ToString() );
		if( PlayerPrefs.HasKey( "language" ) )
		{
			// The saved index selects a column of the language header row; with the header
			// "key,ko,en", index 1 gives "en".
			Localization.language = Localization.knownLanguages[PlayerPrefs.GetInt( "language" )];
		}
	}

	public void SimpleError_Direct( string msg )
	{
		CommonPopup( eCommonPopupType.OK, msg, null, null, null, 0 );
	}

	// Shows msg; the yes button runs yesFunc and the no button (YESNO only) runs noFunc, each after closing.
	public void CommonPopup( eCommonPopupType type, string msg, Action yesFunc, Action noFunc, object userData, int popupId )
	{
		// There is one common popup set, so a second call before Yes or No replaces the first
		// message and its callbacks.
		Singleton<UI_Control>.Instance.StartUI( eGUISetID.CommonPopup );
		UI_CommonPopup popup = FindObjectOfType<UI_CommonPopup>();
		popup.txt_msg.text = msg;
		popup.yesFunc = yesFunc;
		popup.noFunc = noFunc;
		popup.bt_no.gameObject.SetActive( type == eCommonPopupType.YESNO );
	}

	// The notice stays hidden for 12 hours.
	public void SetNoticeDelete()
	{
		// The "o" format keeps the UTC time in a form that can be parsed back.
		PlayerPrefs.SetString( "noticeHideUntil", DateTime.UtcNow.AddHours( 12 ).ToString( "o" ) );
	}

	public string RefreshLanguageIcon()
	{
		// For example, the language "en" gives "icon_en".
		return "icon_" + Localization.language;
	}

	public void SetLanguage( int index )
	{
		Localization.language = Localization.knownLanguages[index];
		// Awake reads this index back when GameManager starts.
		PlayerPrefs.SetInt( "language", index );
	}

	public string GetResourceText( string path )
	{
		return ((TextAsset)Resources.Load( path )).text;
	}

	public Server GetServer()
	{
		return m_server;
	}

	public void MoveScene( string sceneName )
	{
		Application.LoadLevel( sceneName );
	}

	public void LogOut()
	{
		// The user fields are cleared before the LogIn scene loads.
		UserManager.Instance.UserId = 0;
		UserManager.Instance.AccountType = 0;
		UserManager.Instance.m_gmLevel = Heart.GM.GMLv.None;
		MoveScene( "LogIn" );
	}

	public void ApplicationQuit()
	{
		Application.Quit();
	}

	public void ClearClanChatString()
	{
		m_clanChatString = string.Empty;
	}

	public void SendPushInfo()
	{
		GameAction.Send( 4001, new ActionParam(), false, null );
	}

	public void SendRemovePushInfo()
	{
		GameAction.Send( 4002, new ActionParam(), false, null );
	}
}
