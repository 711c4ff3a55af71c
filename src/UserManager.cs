/*
 * The signed-in user: id, account type, GM level and the GM requests on other users.
 */
using UnityEngine;
using EvvafenStd;
using EvvafenNet;
using Heart;

public class UserManager : Singleton<UserManager>
{
	public long UserId;
	public int AccountType;
	public int m_AccountLink;		// the link type asked for; it becomes AccountType once signed in
	public GM.GMLv m_gmLevel;
	public string AccountName { get; private set; }
	string m_password;

	public GM.GMLv GetGMLevel()
	{
		return m_gmLevel;
	}

	// Kept here; stored in prefs too when save is set.
	public void SetAccountName( string accountName, bool save )
	{
		AccountName = accountName;
		if( save )
		{
			PlayerPrefs.SetString( "accountName", accountName );
		}
	}

	public void SetPassword( string password, bool save )
	{
		m_password = password;
		if( save )
		{
			PlayerPrefs.SetString( "password", password );
		}
	}

	public void GMC_SendMailItem( string nickName, int rewardType, int rewardCode, int rewardCount, string msg )
	{
		ActionParam param = GMC_Param( nickName, msg );
		param["RewardType"] = rewardType;
		param["RewardCode"] = rewardCode;
		param["RewardCount"] = rewardCount;
		GameAction.Send( 9101, param, true, GMC_CB );
	}

	public void GMC_KickUser( string nickName, string msg )
	{
		GameAction.Send( 9102, GMC_Param( nickName, msg ), true, GMC_CB );
	}

	public void GMC_BlockUser( string nickName, string msg )
	{
		GameAction.Send( 9103, GMC_Param( nickName, msg ), true, GMC_CB );
	}

	ActionParam GMC_Param( string nickName, string msg )
	{
		ActionParam param = new ActionParam();
		param["NickName"] = nickName;
		param["Msg"] = msg;
		return param;
	}

	void GMC_CB( eNetReceiveType type, GameAction gameAction )
	{
		gameAction.ShowError();
	}
}
