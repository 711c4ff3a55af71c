/*
 * Tests the game-master screen. The constructor opens the Master GUI set through the shared
 * UI_Control, takes its UI_Master and fills in a default message. Each test types a nickname with
 * Search, then presses Supply, Kick, Block or Notice. Those actions open a common popup, and its
 * Yes carries the action out against the server's user records. The base class signs in with the
 * GM account, so actions are allowed unless a test signs in as another account.
 */
using UnityEngine;
using EvvafenNet;

public class MasterTests : Screens
{
	readonly UI_Master master;

	public MasterTests()
	{
		control.StartUI( eGUISetID.Master );
		master = Object.FindObjectOfType<UI_Master>();
		// A default message is filled in because Block and Kick with an empty message only show
		// "Fill message please.", as the last test shows.
		master.input_msg.value = "gift";
	}

	/// <summary>
	/// Sets the nickname box, then calls Search the way a button press would.
	/// </summary>
	void Search( string nickName )
	{
		master.input_nick.value = nickName;
		master.Search();
	}

	[Fact]
	public void SearchFillsTheInfoLabel()
	{
		Search( "Hero" );
		// The login date is formatted through NetTimeUtil.TimeFromTimestamp, so the expected text
		// follows the screen's own date format.
		Assert.Equal( "ID : 1002\nNickName : Hero\nGuildLevel : 3\nPvpPoint : 1520\nLoginDate : " + NetTimeUtil.TimeFromTimestamp( 1766361600 ) + "\nMain Character : Archer  Lv : 27", master.userInfo.text );
	}

	[Fact]
	public void SupplyMailsTheFirstFilledBoxOnYes()
	{
		Search( "Hero" );
		// A gem value of "0" counts as empty, so gold is the first filled box and the item box is
		// ignored.
		master.input_gem.value = "0";
		master.input_gold.value = "500";
		master.input_item.value = "33";
		master.Supply();
		Assert.Equal( "[Hero]  supply : gold = 500\ngift", Popup() );
		// Nothing is mailed until Yes is pressed.
		Assert.Empty( User( "Hero" ).Mails );
		// The message is edited after the popup opens, yet the mail still carries "gift", so the
		// text is taken when Supply is pressed.
		master.input_msg.value = "edited";
		Yes();
		Assert.Equal( new[] { "type 1 code 0 x500 : gift" }, User( "Hero" ).Mails );
	}

	[Fact]
	public void SupplyOfItemSendsItsCodeOnceAndNothingWhenAllEmpty()
	{
		Search( "Hero" );
		// With every supply box empty, no popup opens.
		master.Supply();
		Assert.Null( Popup() );
		master.input_item.value = "33";
		master.Supply();
		Yes();
		// An item is mailed as type 20 with its code and a count of 1.
		Assert.Equal( new[] { "type 20 code 33 x1 : gift" }, User( "Hero" ).Mails );
	}

	[Fact]
	public void KickAndBlockActOnYes()
	{
		Search( "Mage" );
		master.Kick();
		Assert.Contains( "Kick !", Popup() );
		Yes();
		master.Block();
		Yes();
		Assert.True( User( "Mage" ).Kicked && User( "Mage" ).Blocked );
		// A blocked account is refused at sign-in with a popup.
		SignIn( "mage", "mage1" );
		Assert.Equal( "Blocked account.", Popup() );
	}

	[Fact]
	public void NoticeGoesToTheChatAndClearsTheBox()
	{
		master.input_notice.value = "Maintenance";
		master.input_notice.isSelected = true;
		master.Notice();
		Assert.Equal( new[] { "Maintenance" }, GameServer.Instance.Notices );
		Assert.True( master.input_notice.value == "" && !master.input_notice.isSelected );
	}

	[Fact]
	public void ActionsNeedMasterLevelAndAFinishedSearch()
	{
		// Kick before any search, and Block after an empty search, must open nothing.
		master.Kick();
		Search( "" );
		master.Block();
		Assert.Null( Popup() );
		// Signing in as an account without master level makes every later action do nothing.
		SignIn( "hero", "hero1" );
		Search( "Mage" );
		master.input_gem.value = "5";
		master.Supply();
		master.Kick();
		master.input_notice.value = "hi";
		master.Notice();
		Assert.Null( Popup() );
		Assert.Empty( GameServer.Instance.Notices );
	}

	[Fact]
	public void EmptyMessageIsShownAndUnknownNicknameBlocksActions()
	{
		Search( "Hero" );
		master.input_msg.value = "";
		master.Block();
		Assert.Equal( "Fill message please.", Popup() );
		Yes();
		// An unknown nickname leaves the search unfinished, so Kick shows no popup.
		Search( "Nobody" );
		master.input_msg.value = "bye";
		master.Kick();
		Assert.Null( Popup() );
	}
}
