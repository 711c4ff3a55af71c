/*
 * Net client. Each request goes to the game server by its action id with the signed-in user's id
 * attached, and the callback gets the response; a non-zero resultCode is an error with ErrorMsg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvvafenStd;
using Heart;
using LitJson;

namespace EvvafenNet
{
	public enum eNetReceiveType { Success }

	public class ActionParam : Dictionary<string, object>
	{
	}

	public class ActionResult : Dictionary<string, object>
	{
	}

	public class GameAction
	{
		readonly ActionResult response = new ActionResult();

		public ActionResult GetResponseData()
		{
			return response;
		}

		public static void Send( int actionId, ActionParam param, bool showWaiting, Action<eNetReceiveType, GameAction> callback )
		{
			GameAction gameAction = new GameAction();
			param["UserId"] = UserManager.Instance.UserId;
			GameServer.Instance.Handle( actionId, param, gameAction.response );
			callback?.Invoke( eNetReceiveType.Success, gameAction );
		}

		// Shows the server's error in the common popup; true when there was one.
		public bool ShowError()
		{
			if( (int)response["resultCode"] == 0 )
			{
				return false;
			}
			GameManager.Instance.SimpleError_Direct( (string)response["ErrorMsg"] );
			return true;
		}
	}

	public class NetLogin : Singleton<NetLogin>
	{
		// Registers a new account or signs in an existing one; the name and password are kept once it succeeds.
		public void AccountRegistAuth( int connectKind, int accountType, string account, string password )
		{
			ActionParam param = new ActionParam();
			param["ConnectKind"] = connectKind;
			param["AccountType"] = accountType;
			param["Account"] = account;
			param["Password"] = password;
			GameAction.Send( 1001, param, true, ( type, gameAction ) =>
			{
				if( gameAction.ShowError() )
				{
					return;
				}
				NetChat.Instance.Disconnect();
				ActionResult response = gameAction.GetResponseData();
				UserManager user = UserManager.Instance;
				user.UserId = (long)response["UserId"];
				user.AccountType = user.m_AccountLink;
				user.m_gmLevel = (GM.GMLv)(int)response["GMLevel"];
				user.SetAccountName( account, true );
				user.SetPassword( password, true );
				NetChat.Instance.Connect();
			} );
		}

		public string GetAccountServerUrl()
		{
			return JsonMapper.ToObject( GameManager.Instance.GetResourceText( "Script/GameSetup" ) )["AccountServer"].ToString();
		}
	}

	public class NetChat : Singleton<NetChat>
	{
		bool connected;

		public void Connect()
		{
			GameAction.Send( 9202, new ActionParam(), false, null );
			connected = true;
		}

		public void Disconnect()
		{
			if( connected )
			{
				GameAction.Send( 9203, new ActionParam(), false, null );
			}
			connected = false;
		}

		public void SendNotice( string notice )
		{
			ActionParam param = new ActionParam();
			param["Notice"] = notice;
			GameAction.Send( 9201, param, false, null );
		}
	}

	public static class NetUser
	{
		public static void ReqCouponUse( string couponKey )
		{
			ActionParam param = new ActionParam();
			param["CouponKey"] = couponKey;
			GameAction.Send( 3001, param, true, ( type, gameAction ) =>
			{
				if( !gameAction.ShowError() )
				{
					GameManager.Instance.SimpleError_Direct( "Coupon reward : " + gameAction.GetResponseData()["Reward"] );
				}
			} );
		}
	}

	public static class NetTimeUtil
	{
		// Unix seconds to a UTC date.
		public static DateTime TimeFromTimestamp( long timestamp )
		{
			return DateTimeOffset.FromUnixTimeSeconds( timestamp ).UtcDateTime;
		}
	}
}
