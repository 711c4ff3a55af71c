/*
 * Operator panel that finds one player by nickname and then acts on that player. Search stores the
 * typed nickname and sends a lookup request; its callback writes the player's details into the
 * info label and marks the search as done. Supply, Kick and Block each need master GM level and a
 * finished search. Each reads the message box and opens a yes/no popup, and only the matching
 * Confirm method sends the request, using the nickname, message and reward values held in fields
 * at that point. Notice broadcasts a chat notice and does not need a search.
 */
using UnityEngine;
using EvvafenNet;
using EvvafenStd;
using EvvafenData;
using Heart;

public class UI_Master : MonoBehaviour
{
	// Use this for initialization
	
	
	string userNick = string.Empty;		// 검색한 유저의 닉네임	
	/// <summary>
	/// This and userNick are stored before the popup opens, so the Confirm methods send the values
	/// from that moment even if the input boxes are edited afterwards.
	/// </summary>
	string txt_msg = string.Empty;		// 전달 메세지.
	
	public UIInput input_nick;
	/// <summary>
	/// Gates Supply, Kick and Block; it is cleared at the start of every Search call.
	/// </summary>
	bool searchSuccess = false;			// 유저 검색 완료시.
	
	public UIInput input_gem;
	public UIInput input_gold;
	public UIInput input_coin;
	public UIInput input_item;
	public UIInput input_equip;
	public UIInput input_notice;
	public UIInput input_msg;
	
	public UILabel userInfo;
	
	/// <summary>
	/// These three are filled by Supply and read by SupplyConfirm; each Supply call resets them to
	/// zero first.
	/// </summary>
	private int rewardType;
	private int rewardCode;
	private int rewardCount;
	
	
	
	void Start ()
	{
	}
	
	// 유저 검색
	public void Search()
	{
		// Cleared before the empty check, so an empty nickname also leaves the other actions
		// blocked until a new search succeeds.
		searchSuccess = false;
		userNick = input_nick.value;
		
		if( string.IsNullOrEmpty( userNick ) )
		{
			return;
		}
		
		ActionParam myParam = new ActionParam();
		myParam["friendUserId"] = 0;
		myParam["friendNickName"] = input_nick.value;
		myParam["RequestType"] = 2;		// Nickname
		myParam["KnightDataType"] = 0;	// 상세.
		GameAction.Send( 2101, myParam, false, Search_CB );
	}
	
	/// <summary>
	/// Fills the label only when the result code is 0: one line per field, then the localized name
	/// of the main character's job type followed by its level.
	/// </summary>
	public void Search_CB( eNetReceiveType type, GameAction gameAction )
	{
		
		ActionResult response = gameAction.GetResponseData();
		int resultCode = (int)response["resultCode"];
		if( resultCode != 0 )
		{
			return;			
		}
		searchSuccess = true;
		
		string strInfo = string.Empty;
		
		strInfo += "ID : " + response["UserId"] + "\n";
		strInfo += "NickName : " + response["NickName"] + "\n";
		strInfo += "GuildLevel : " + response["GuildLevel"] + "\n";
		strInfo += "PvpPoint : " + response["PvpPoint"] + "\n";
		strInfo += "LoginDate : " + NetTimeUtil.TimeFromTimestamp( (long)response["LoginDate"] ) + "\n";
		
		// LocalString에서 Key String을 추출한다.
		strInfo += "Main Character : " + Localization.Get( "knight_name_" + response["KnightJobType"] );
		strInfo += "  ";	
		strInfo += "Lv : " + response["KnightLevel"];
		
		userInfo.text = strInfo;
		
	}
	
	// Master 서버에서 GM 기능 Open  시.
	void OnOpenMaster()
	{
	}
	
	// Master 서버에서 GM 기능 Close 시.
	void OnCloseMaster()
	{
	}		
	

	// 물품 지급.
	public void Supply()
	{

		if( UserManager.Instance.GetGMLevel() !=  GM.GMLv.Master )
		{
			return;
		}		
		
		if( !searchSuccess )
		{
			return;		
		}
		
		txt_msg = input_msg.value;
		
		if( string.IsNullOrEmpty( txt_msg ) )
		{
			GameManager.Instance.SimpleError_Direct( "Fill message please." );
			return;
		}
		
		//리워드 초기화
		rewardType = 0;
		rewardCode = 0;
		rewardCount = 0;
		
		// 입력값이 따라서 루틴 나간다.
		string title = "[" + userNick + "]  supply : ";

		// Only the first filled box in the order gem, gold, coin, item, equip is used. For
		// example, gem "0" and gold "500" give type 1, code 0, count 500. Item and equip send the
		// box value as the code with a count of 1. Convert.ToInt32 throws a FormatException on
		// text that is not numeric.
		if( !string.IsNullOrEmpty( input_gem.value ) && input_gem.value != "0" )
		{
			title += "gem = " + input_gem.value;
			rewardType = 2;
			rewardCode = 0;
			rewardCount = System.Convert.ToInt32( input_gem.value );
		}
		else if( !string.IsNullOrEmpty( input_gold.value ) && input_gold.value != "0" )
		{
			title += "gold = " + input_gold.value;
			rewardType = 1;
			rewardCode = 0;
			rewardCount = System.Convert.ToInt32( input_gold.value );
		}
		else if( !string.IsNullOrEmpty( input_coin.value ) && input_coin.value != "0" )
		{
			title += "coin = " + input_coin.value;
			rewardType = 3;
			rewardCode = 0;
			rewardCount = System.Convert.ToInt32( input_coin.value );
		}
		else if( !string.IsNullOrEmpty( input_item.value ) && input_item.value != "0" )
		{
			title += "item Code = " + input_item.value;
			rewardType = 20;
			rewardCount = 1;
			rewardCode = System.Convert.ToInt32( input_item.value );			
		}
		else if( !string.IsNullOrEmpty( input_equip.value ) && input_equip.value != "0" )
		{
			title += "equip Code = " + input_equip.value;
			rewardType = 12;
			rewardCount = 1;
			rewardCode = System.Convert.ToInt32( input_equip.value );			
		}
		else{
		 	// When every box is empty or "0", no popup opens and nothing is sent.
		 	return;	
		}
		
		title += "\n" + txt_msg;
				
		GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO , title, SupplyConfirm, null, null, 0 );
		
	}
	public void SupplyConfirm()
	{
		Debug.Log( userNick + "," + rewardType + "," + rewardCode + "," + rewardCount );
		UserManager.Instance.GMC_SendMailItem( userNick, rewardType, rewardCode, rewardCount, txt_msg );
	}
	
	// 유저 킥
	public void Kick()
	{
		if( UserManager.Instance.GetGMLevel() !=  GM.GMLv.Master )
		{
			return;
		}	

		
		if( !searchSuccess )
		{
			return;	
		}		
		
		txt_msg = input_msg.value;
		if( string.IsNullOrEmpty( txt_msg ) )
		{
			GameManager.Instance.SimpleError_Direct( "Fill message please." );
			return;
		}
		
		// The NGUI markup colors the word red, and [c] stops the label's own tint from changing
		// that color.
		string title = "[" + userNick + "]  [c][ff0000]Kick ![-][/c]\n" + txt_msg;
		
		GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO , title, KickConfirm, null, null, 0 );
		
	}
	
	public void KickConfirm()
	{
		UserManager.Instance.GMC_KickUser( userNick, txt_msg );	
	}
	
	// 유저 블락
	public void Block()
	{
		
		if( UserManager.Instance.GetGMLevel() !=  GM.GMLv.Master )
		{
			return;
		}			
		
		if( !searchSuccess )
		{
			return;	
		}
		
		txt_msg = input_msg.value;
		if( string.IsNullOrEmpty( txt_msg ) )
		{
			GameManager.Instance.SimpleError_Direct( "Fill message please." );
			return;
		}		
		
		string title = "[" + userNick + "]  [c][ff0000]Block ![-][/c]\n" + txt_msg;
		
		GameManager.Instance.CommonPopup( GameManager.eCommonPopupType.YESNO , title, BlockConfirm, null, null, 0 );

	}
	
	public void BlockConfirm()
	{
		UserManager.Instance.GMC_BlockUser( userNick, txt_msg );		
	}		
	
	// 공지사항	
	public void Notice()
	{
		
		if( UserManager.Instance.GetGMLevel() !=  GM.GMLv.Master )
		{
			return;
		}					
		
		// 공지사항 입력값이 없으면 리턴합니다.
		if( string.IsNullOrEmpty( input_notice.value ) )
		{
			return;
		}
		
		// After sending, the box is cleared and unselected so the next notice starts empty.
		if( !string.IsNullOrEmpty( input_notice.value ) )
		{
			NetChat.Instance.SendNotice( input_notice.value );
			
			// 팝업UI 텍스트 처리
			this.input_notice.value = string.Empty;
			this.input_notice.isSelected = false;
		}
	}
}
