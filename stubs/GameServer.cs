/*
 * Stand-in for the game server (account, game and chat server in one), run in process. It answers
 * each action that the net client sends from its data file, GameServer.json, and from what earlier
 * requests changed, and prints every request that it handled. An error comes back as resultCode 1
 * with ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

public class GameServer
{
	public class User
	{
		public long UserId, LoginDate;
		public string Account, Password, NickName;
		public int GMLevel, GuildLevel, PvpPoint, KnightJobType, KnightLevel;
		public bool Kicked, Blocked, Push;
		public List<string> Mails = new List<string>();
	}

	public class Coupon
	{
		public string Key, Reward;
		public List<long> UsedBy = new List<long>();
	}

	public static GameServer Instance = Load();

	public List<User> Users;
	public List<Coupon> Coupons;
	public List<long> ChatClients = new List<long>();
	public List<string> Notices = new List<string>();

	public static GameServer Load()
	{
		return Instance = JsonMapper.ToObject<GameServer>( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "GameServer.json" ) ) );
	}

	public void Handle( int action, IDictionary<string, object> param, IDictionary<string, object> result )
	{
		User me = Users.Find( u => u.UserId.Equals( param["UserId"] ) );
		object nickName;
		bool named = param.TryGetValue( "friendNickName", out nickName ) || param.TryGetValue( "NickName", out nickName );
		User target = Users.Find( u => named && u.NickName == (string)nickName );
		string error = null;
		if( target == null && ( action == 2101 || action / 100 == 91 ) )
		{
			error = "Unknown nickname.";
		}
		else switch( action )
		{
			case 1001:	// register a new account or sign in
				me = Users.Find( u => u.Account == (string)param["Account"] );
				if( me == null )
				{
					me = new User { UserId = Users.Max( u => u.UserId ) + 1, Account = (string)param["Account"], Password = (string)param["Password"], NickName = (string)param["Account"] };
					Users.Add( me );
				}
				if( me.Password != (string)param["Password"] || me.Blocked )
				{
					error = me.Blocked ? "Blocked account." : "Wrong password.";
					break;
				}
				me.LoginDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				result["UserId"] = me.UserId;
				result["GMLevel"] = me.GMLevel;
				break;
			case 2101:	// user info by nickname
				result["UserId"] = target.UserId;
				result["NickName"] = target.NickName;
				result["GuildLevel"] = target.GuildLevel;
				result["PvpPoint"] = target.PvpPoint;
				result["LoginDate"] = target.LoginDate;
				result["KnightJobType"] = target.KnightJobType;
				result["KnightLevel"] = target.KnightLevel;
				break;
			case 3001:	// coupon, once a user
				Coupon coupon = Coupons.Find( c => c.Key == (string)param["CouponKey"] );
				if( coupon == null || coupon.UsedBy.Contains( me.UserId ) )
				{
					error = coupon == null ? "Unknown coupon." : "Coupon already used.";
					break;
				}
				coupon.UsedBy.Add( me.UserId );
				me.Mails.Add( coupon.Reward );
				result["Reward"] = coupon.Reward;
				break;
			case 4001:
			case 4002:	// push info kept or dropped
				me.Push = action == 4001;
				break;
			case 9101:	// GM mail
				target.Mails.Add( "type " + param["RewardType"] + " code " + param["RewardCode"] + " x" + param["RewardCount"] + " : " + param["Msg"] );
				break;
			case 9102:	// GM kick
				target.Kicked = true;
				ChatClients.Remove( target.UserId );
				break;
			case 9103:	// GM block
				target.Blocked = true;
				break;
			case 9201:	// chat notice to the connected clients
				Notices.Add( (string)param["Notice"] );
				Console.WriteLine( "[chat] notice to " + ChatClients.Count + " client(s): " + param["Notice"] );
				break;
			case 9202:
				ChatClients.Add( me.UserId );
				break;
			case 9203:
				ChatClients.Remove( me.UserId );
				break;
		}
		result["resultCode"] = error == null ? 0 : 1;
		if( error != null )
		{
			result["ErrorMsg"] = error;
		}
		Console.WriteLine( "[server] " + action + " (" + string.Join( ", ", param.Select( p => p.Key + "=" + p.Value ) ) + ") -> " + ( error ?? "ok" ) );
	}
}
