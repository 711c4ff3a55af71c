/*
 * Tests the options screen, opened with OpenOptions in the House or Game scene. The UI_Option
 * handlers are called directly, as NGUI would call them. Results are checked in PlayerPrefs
 * (partly through Crypto), in the server's user record, in the loaded scene and in the console
 * output. The Screens constructor redirects the console to `output`, so logged lines such as
 * OpenURL, Application.Quit and server requests can be checked as text.
 */
using System.Linq;
using UnityEngine;
using EvvafenStd;
using EvvafenData;
using DataSerializer.Server;

public class OptionTests : Screens
{
	[Fact]
	public void NoticePopupHidesTheNoticeOpensItsLinkAndCloses()
	{
		control.StartUI( eGUISetID.Notice );
		// Opening the notice stores a hide-until key.
		Assert.True( PlayerPrefs.HasKey( "noticeHideUntil" ) );
		// RequireReceiver makes the call fail if nothing on the Notice object handles OnClick.
		GameObject.Find( "Notice" ).SendMessage( "OnClick", null, SendMessageOptions.RequireReceiver );
		Assert.Contains( "OpenURL: http://notice.studio.example/event", output.ToString() );
		// Delete is what closes the notice set.
		Object.FindObjectOfType<UI_Notice>().Delete();
		Assert.False( control.IsOpenUI( eGUISetID.Notice ) );
	}

	[Fact]
	public void OptionsLoadTheStoredSettingsAndFreezeTheGame()
	{
		// Volumes are stored through Crypto while crossHair is a plain int, and the screen reads
		// each one from its own store.
		Crypto.SetPrefsFloat( "volume_bgm", 0.2f );
		PlayerPrefs.SetInt( "crossHair", 1 );
		OpenOptions( "Game" );
		Assert.True( Find<UISlider>( "bgm/Slider" ).value == 0.2f && Find<UIToggle>( "set_stage/crossHair/Toggle" ).value );
		// The language is English because Screens resets Localization.language to null.
		Assert.Equal( "icon_English", Find<UISprite>( "language/icon_language" ).spriteName );
		option.UIOff();
		// In the Game scene opening the options sets the time scale to 0, and UIOff must set it
		// back to 1.
		Assert.Equal( 1, Time.timeScale );
		Assert.False( control.IsOpenUI( eGUISetID.OptionInfo ) );
	}

	[Theory]
	[InlineData( "House", true, false )]
	[InlineData( "Game", false, true )]
	public void HouseAndGameShowTheirOwnPanel( string scene, bool house, bool stage )
	{
		// pushOn is set so that the house panel's push toggle opens switched on.
		PlayerPrefs.SetInt( "pushOn", 1 );
		OpenOptions( scene );
		Assert.Equal( house, Shown( "set_house" ) && Find<UIToggle>( "set_house/pushAlarm/Toggle" ).value );
		Assert.Equal( stage, Shown( "set_stage" ) );
		// Only the Game scene freezes the time scale: Game gives 0, House keeps 1.
		Assert.Equal( scene == "Game" ? 0 : 1, Time.timeScale );
	}

	[Fact]
	public void SoundControlAndDamageSettingsAreStoredAndApplied()
	{
		OpenOptions( "House" );
		// Press sets the slider or toggle as the current NGUI widget, then calls the handler.
		Press( "bgm/Slider", 0.8f, option.SetVolumeBGM );
		Press( "sfx/Slider", 0.3f, option.SetVolumeSFX );
		Press( "voice/Slider", 0.6f, option.SetVolumeVoice );
		Press( "control/Slider", 0.9f, option.ControlSensitivity );
		Press( "set_stage/damage/Toggle", true, option.DamageOn );
		Sound_manager sound = GameObject.FindWithTag( "sound" ).GetComponent<Sound_manager>();
		// The values must reach the live audio sources.
		Assert.Equal( new[] { 0.8f, 0.3f, 0.6f }, new[] { GameObject.Find( "BGM" ).GetComponent<AudioSource>().volume, sound.sfxSource.volume, sound.voiceSource.volume } );
		// The same values must also be stored as encrypted prefs.
		Assert.Equal( new[] { 0.8f, 0.3f, 0.6f, 0.9f }, new[] { "volume_bgm", "volume_sfx", "volume_voice", "controlSensitivity" }.Select( k => Crypto.GetPrefsFloat( k, 0 ) ) );
		Assert.Equal( 1, Crypto.GetPrefsInt( "show_damage", 0 ) );
	}

	[Fact]
	public void PushIsSentToTheServerOnlyOnAChange()
	{
		OpenOptions( "House" );
		// The toggle is pressed true, false, then false again.
		Press( "set_house/pushAlarm/Toggle", true, option.PushToggle );
		Assert.True( User( "GameMaster" ).Push );
		Press( "set_house/pushAlarm/Toggle", false, option.PushToggle );
		Assert.False( User( "GameMaster" ).Push );
		Press( "set_house/pushAlarm/Toggle", false, option.PushToggle );
		// Across these three presses the request tag must appear in the output exactly once.
		Assert.Single( output.ToString().Split( "[server] 4002" ).Skip( 1 ) );
		// Turning push off also cancels scheduled notifications.
		Assert.True( UTNotifications.Manager.Instance.cancelled );
	}

	[Fact]
	public void CrossHairIsStored()
	{
		OpenOptions( "Game" );
		Press( "set_stage/crossHair/Toggle", true, option.CrossHairToggle );
		Assert.Equal( 1, PlayerPrefs.GetInt( "crossHair" ) );
	}

	[Fact]
	public void LogOutSignsOutAndGoesToTheLogInScene()
	{
		OpenOptions( "House" );
		option.LogOut();
		// Logging out clears the user id, the chat client, the Game Center sign-in and the scene.
		Assert.Equal( 0, UserManager.Instance.UserId );
		Assert.Empty( GameServer.Instance.ChatClients );
		Assert.False( GameCenterManager.GetObject().signedIn );
		Assert.Equal( "LogIn", Application.loadedLevelName );
	}

	[Fact]
	public void AccountLinkSignsUpWithTheFormOrMovesOn()
	{
		OpenOptions( "House" );
		// The Google link sets m_AccountLink to 1 and signs in to Game Center.
		option.AccountLink_Google();
		Assert.True( UserManager.Instance.m_AccountLink == 1 && GameCenterManager.GetObject().signedIn );
		option.AccountLink_Evvafen();
		// The in-house link shows the sign-up form instead of linking at once.
		Assert.True( Shown( "set_signUp" ) );
		Find<UIInput>( "set_signUp/set_input_id/bg_input" ).value = "newbie";
		// With only an id filled in, confirming creates no account.
		option.AccountLink_Evvafen_Confirm();
		Assert.Null( User( "newbie" ) );
		Find<UIInput>( "set_signUp/set_input_pw/bg_input" ).value = "pw";
		// Once a password is given, the new account is created, becomes the current user and has
		// the EVVAFEN account type.
		option.AccountLink_Evvafen_Confirm();
		Assert.Equal( User( "newbie" ).UserId, UserManager.Instance.UserId );
		Assert.Equal( (int)eSocialType.EVVAFEN, UserManager.Instance.AccountType );
		option.AccountLink_FaceBook();
		// The Facebook link expects the scene named "Login".
		Assert.Equal( "Login", Application.loadedLevelName );
	}

	[Fact]
	public void WrongPasswordIsShownAndKeepsTheUser()
	{
		SignIn( "hero", "nope" );
		Assert.Equal( "Wrong password.", Popup() );
		// The GM user, id 1001 from the base sign-in, stays signed in.
		Assert.Equal( 1001, UserManager.Instance.UserId );
	}

	[Theory]
	[InlineData( Server.Korea, eSocialType.EVVAFEN, true, false, "Current account : gm" )]
	[InlineData( Server.Global, eSocialType.FACEBOOK, false, false, "Current account : Facebook" )]
	[InlineData( Server.Global, eSocialType.GOOGLE, false, false, "Google" )]
	[InlineData( Server.Global, eSocialType.GAMECENTER, false, false, "GameCenter" )]
	[InlineData( Server.Global, eSocialType.APPLE, false, true, "" )]
	[InlineData( Server.China, eSocialType.ZPLAY, false, true, "" )]
	[InlineData( Server.China, eSocialType.ZPLAY, false, false, "1001" )]
	public void AccountInfoFollowsServerAndAccountType( Server server, eSocialType type, bool terms, bool link, string current )
	{
		OpenOptions( "House" );
		GameManager.Instance.m_server = server;
		UserManager.Instance.AccountType = (int)type;
		// The SDK flag is set to user only for the row that expects the id as its current text.
		// The other China row stays a visitor and gets the link panel.
		ZSDKManager.isUser = current == "1001";
		option.ShowAccountUI();
		Assert.Equal( "1001", Find<UILabel>( "set_popup_account/user Info/bt_userNum/num" ).text );
		Assert.Equal( "1.0.0", Find<UILabel>( "set_popup_account/user Info/num_version" ).text );
		// Only Korea shows the second terms button.
		Assert.Equal( terms, Shown( "set_popup_account/bt_terms2" ) );
		// The link panel appears only for Apple accounts and for China visitors.
		Assert.Equal( link, Shown( "set_popup_account/set_link" ) );
		Assert.Equal( server == Server.China, Shown( "set_popup_account/set_link/bt_zplay" ) && !Shown( "set_popup_account/set_link/bt_evvafen" ) );
		Assert.Equal( current, Find<UILabel>( "set_popup_account/set_logOut/txt_currentInfo" ).text );
	}

	[Fact]
	public void LanguageChangesTheIconAndTheHouseLabels()
	{
		OpenOptions( "House" );
		option.ShowLanguageUI();
		// The chinese1 choice is disabled through its collider.
		Assert.False( Find<Collider>( "set_popup_language/chinese1" ).enabled );
		// SelectLanguage reads UIButton.current to learn which language was pressed, so the test
		// sets it as NGUI would.
		UIButton.current = Find<UIButton>( "set_popup_language/korean" );
		option.SelectLanguage();
		Assert.Equal( "icon_Korean", Find<UISprite>( "language/icon_language" ).spriteName );
		// The house labels on the Player- and ui-tagged objects are localized again at once.
		Assert.Equal( "기사", GameObject.FindWithTag( "Player" ).GetComponent<UILabel>().text );
		Assert.Equal( "대장간", GameObject.FindWithTag( "ui" ).GetComponent<UILabel>().text );
		Assert.False( Shown( "set_popup_language" ) );
	}

	[Theory]
	[InlineData( "WELCOME2026", "Coupon reward : gem x100", "Coupon already used." )]
	[InlineData( "", "Unknown coupon.", "Unknown coupon." )]
	[InlineData( "NOPE", "Unknown coupon.", "Unknown coupon." )]
	public void CouponIsUsedOncePerUser( string key, string first, string second )
	{
		OpenOptions( "House" );
		option.ShowCouponUI();
		Find<UIInput>( "set_popup_coupon/inputBox" ).value = key;
		// A valid key rewards on the first send and reports it as used on the second. Empty or
		// unknown keys give the same message both times.
		option.SendCouponKey();
		Assert.Equal( first, Popup() );
		// Yes closes the popup so the second send's popup can be read.
		Yes();
		option.SendCouponKey();
		Assert.Equal( second, Popup() );
	}

	[Fact]
	public void ChinaSupportSendsFeedbackFromTheContactPopup()
	{
		OpenOptions( "House" );
		GameManager.Instance.m_server = Server.China;
		// On the China server, support opens the contact popup and a back button instead of a
		// page.
		option.SupportMail();
		Assert.True( Shown( "set_popup_contact" ) && Shown( "bt_back" ) );
		// Empty feedback keeps the popup open.
		option.UserFeedBackFinish();
		Assert.True( Shown( "set_popup_contact" ) );
		Find<UIInput>( "set_popup_contact/input" ).value = "lag";
		// Text is sent with the title "Feedback" and closes both the popup and the back button.
		option.UserFeedBackFinish();
		Assert.Contains( "feedback [Feedback] lag", output.ToString() );
		Assert.False( Shown( "set_popup_contact" ) || Shown( "bt_back" ) );
		// SupportChina2 opens the SDK user center.
		option.SupportChina2();
		Assert.Contains( "user center", output.ToString() );
	}

	[Theory]
	[InlineData( Server.Korea, "OpenURL: http://www.studio.example/#!contact/c24vq" )]
	[InlineData( Server.Philippines, "OpenURL: http://helpdesk.publisher.example" )]
	[InlineData( Server.Global, null )]
	public void SupportMailOpensThePageOfTheServer( Server server, string opened )
	{
		OpenOptions( "House" );
		GameManager.Instance.m_server = server;
		option.SupportMail();
		// Takes the first OpenURL line, or null when the server opens no page, as on Global.
		Assert.Equal( opened, output.ToString().Split( '\n' ).FirstOrDefault( l => l.StartsWith( "OpenURL" ) ) );
	}

	[Theory]
	[InlineData( 1, "Reward" )]
	[InlineData( 3, "House" )]
	public void ToHouseEndsTheStageAndGoesByGameMode( int gameMode, string scene )
	{
		OpenOptions( "Game" );
		// The stage is marked as started so the test can check that ToHouse clears it.
		StageManager.Instance.GetPlayData().isStartGame = true;
		// Game mode 1 leads to Reward, and mode 3 leads to House.
		StageManager.Instance.m_gameMode = gameMode;
		option.ToHouse();
		Assert.False( StageManager.Instance.GetPlayData().isStartGame || StageManager.Instance.GetPlayData().isClear );
		Assert.Equal( scene, Application.loadedLevelName );
		// Leaving the stage restores the time scale to 1.
		Assert.Equal( 1, Time.timeScale );
	}

	[Fact]
	public void ToIntroAndQuitCloseTheOptionsFirst()
	{
		OpenOptions( "Game" );
		// ToIntro goes to the LogIn scene.
		option.ToIntro();
		Assert.Equal( "LogIn", Application.loadedLevelName );
		OpenOptions( "Game" );
		// Quit must close the options before Application.Quit is logged.
		option.Quit();
		Assert.False( control.IsOpenUI( eGUISetID.OptionInfo ) );
		Assert.Contains( "Application.Quit", output.ToString() );
	}

	[Fact]
	public void TermsOpenTheAccountServerPage()
	{
		OpenOptions( "House" );
		option.Term1();
		option.Term2();
		// Both terms buttons open the same account-server page, so its address appears twice.
		Assert.Equal( 2, output.ToString().Split( "OpenURL: http://localhost:8080/Html/evvafen/terms/terms.html" ).Length - 1 );
	}
}
