/*
 * Does the engine's part for the game's screens: makes the scene objects, signs in with the GM
 * account, opens the GUI sets through UI_Control and presses their handlers as NGUI does.
 */
using System;
using UnityEngine;
using EvvafenData;
using EvvafenNet;
using DataSerializer.Server;

static class Program
{
	static UI_Control control;
	static UI_Option option;

	static void Main()
	{
		// Each Scene call empties the scene list, so every singleton, UI set and scene object used
		// below is built fresh and the GM account is signed in again.
		Scene( "House" );
		control.StartUI( eGUISetID.Master );
		// FindObjectOfType sees active objects only, so this finds the set that StartUI has just
		// made active.
		UI_Master master = UnityEngine.Object.FindObjectOfType<UI_Master>();
		master.input_nick.value = "Hero";
		master.Search();
		Show( "userInfo", master.userInfo.text.Replace( "\n", " | " ) );
		master.input_msg.value = "Winter gift";
		master.input_gold.value = "500";
		// Yes() needs an open common popup after each action; without one, FindObjectOfType gives
		// null and Yes() fails on it.
		foreach( Action action in new Action[] { master.Supply, master.Kick, master.Block } )
		{
			action();
			Yes();
		}
		master.input_notice.value = "Maintenance at 06:00";
		master.Notice();
		// The in-process server's own record is read here to check what the three GM requests
		// changed.
		GameServer.User hero = GameServer.Instance.Users.Find( u => u.NickName == "Hero" );
		Show( "Hero", "mails [" + string.Join( "; ", hero.Mails ) + "], kicked " + hero.Kicked + ", blocked " + hero.Blocked + ", notice box '" + master.input_notice.value + "'" );

		control.StartUI( eGUISetID.Notice );
		// A default hit has its point at the origin; it is set before the click, as NGUI would
		// after a touch.
		UICamera.lastHit = new RaycastHit();
		GameObject.Find( "Notice" ).SendMessage( "OnClick", null, SendMessageOptions.RequireReceiver );
		UnityEngine.Object.FindObjectOfType<UI_Notice>().Delete();
		Show( "notice", "hidden until " + PlayerPrefs.GetString( "noticeHideUntil" ) + ", open " + control.IsOpenUI( eGUISetID.Notice ) );

		// OpenOptions also refreshes the option field, which Press and Find read.
		OpenOptions();
		Press( "bgm/Slider", 0.8f, option.SetVolumeBGM );
		Press( "sfx/Slider", 0.3f, option.SetVolumeSFX );
		Press( "voice/Slider", 0.6f, option.SetVolumeVoice );
		Press( "control/Slider", 0.9f, option.ControlSensitivity );
		Press( "set_stage/damage/Toggle", true, option.DamageOn );
		Sound_manager sound = GameObject.FindWithTag( "sound" ).GetComponent<Sound_manager>();
		Show( "volumes", "bgm " + GameObject.Find( "BGM" ).GetComponent<AudioSource>().volume + ", sfx " + sound.sfxSource.volume + ", voice " + sound.voiceSource.volume );
		Press( "set_house/pushAlarm/Toggle", true, option.PushToggle );
		Press( "set_house/pushAlarm/Toggle", false, option.PushToggle );
		option.ShowCouponUI();
		Find<UIInput>( "set_popup_coupon/inputBox" ).value = "WELCOME2026";
		option.SendCouponKey();
		// Yes() expects the coupon reply to have opened the common popup.
		Yes();
		option.ShowLanguageUI();
		// NGUI sets UIButton.current before a button's callback runs, so the handler can tell
		// which language button was pressed.
		UIButton.current = Find<UIButton>( "set_popup_language/korean" );
		option.SelectLanguage();
		Show( "language", Localization.language + ", icon " + Find<UISprite>( "language/icon_language" ).spriteName + ", name card " + GameObject.FindWithTag( "Player" ).GetComponent<UILabel>().text );
		option.AccountLink_Google();
		option.AccountLink_Evvafen();
		Find<UIInput>( "set_signUp/set_input_id/bg_input" ).value = "newbie";
		Find<UIInput>( "set_signUp/set_input_pw/bg_input" ).value = "pw2026";
		option.AccountLink_Evvafen_Confirm();
		ShowAccount();
		option.SupportMail();
		option.Term1();
		option.Term2();
		// These values are set straight on the singletons so that SupportChina and the second
		// ShowAccount run with the China server and a ZPLAY account.
		GameManager.Instance.m_server = Server.China;
		UserManager.Instance.AccountType = (int)eSocialType.ZPLAY;
		option.SupportChina();
		ShowAccount();
		option.SupportChina2();
		option.SupportMail();
		Find<UIInput>( "set_popup_contact/input" ).value = "The boss is too strong";
		option.UserFeedBackFinish();
		option.AccountLink_FaceBook();
		option.LogOut();
		Show( "signed in user", UserManager.Instance.UserId + ", chat clients " + GameServer.Instance.ChatClients.Count );

		Scene( "Game" );
		OpenOptions();
		Press( "set_stage/crossHair/Toggle", true, option.CrossHairToggle );
		StageManager.Instance.GetPlayData().isStartGame = true;
		option.ToHouse();
		Show( "stage", "cleared " + StageManager.Instance.GetPlayData().isClear + ", time scale " + Time.timeScale );
		// The option set is opened again and option looked up again before each of these calls.
		OpenOptions();
		option.ToIntro();
		OpenOptions();
		option.Quit();
	}

	// A new scene with the objects that the scripts look up, signed in with the GM account.
	static void Scene( string name )
	{
		Console.WriteLine( "== " + name );
		// Clearing the list also drops the singletons, so each Singleton Instance getter below
		// makes a new object.
		GameObject.scene.Clear();
		// Only the loaded level's name changes; SceneManager.IsHouse and IsGame read it.
		Application.LoadLevel( name );
		// The UILabel is needed because RefreshNameCard writes its text through
		// GetComponent<UILabel>.
		new GameObject( "Player" ) { tag = "Player" }.AddComponent<Cha_Control_House>().gameObject.AddComponent<UILabel>();
		new GameObject( "UI_House" ) { tag = "ui" }.AddComponent<UI_House>().gameObject.AddComponent<UILabel>();
		// Sound_manager's Awake runs inside AddComponent because the object is active, so its two
		// AudioSources exist at once.
		new GameObject( "Sound" ) { tag = "sound" }.AddComponent<Sound_manager>();
		new GameObject( "BulletManager" ) { tag = "bulletManager" };
		new GameObject( "BGM" ).AddComponent<AudioSource>();
		new GameObject( "GameCenter" ).AddComponent<GameCenterManager>();
		control = EvvafenStd.Singleton<UI_Control>.Instance;
		// This is set before signing in because the sign-in callback copies m_AccountLink into
		// AccountType.
		UserManager.Instance.m_AccountLink = (int)eSocialType.EVVAFEN;
		// Send runs synchronously, so the gm account is signed in, or an error popup is open, when
		// this returns; an unknown account name is registered with this password.
		NetLogin.Instance.AccountRegistAuth( (int)eConnectKind.ACCOUNT, (int)eAccountType.EVVAFEN, "gm", "gm1234" );
	}

	static void OpenOptions()
	{
		control.StartUI( eGUISetID.OptionInfo );
		option = UnityEngine.Object.FindObjectOfType<UI_Option>();
		Show( "options", "house panel " + option.transform.Find( "set_house" ).gameObject.activeSelf + ", time scale " + Time.timeScale );
	}

	static void ShowAccount()
	{
		option.ShowAccountUI();
		Show( "account", "user " + Find<UILabel>( "set_popup_account/user Info/bt_userNum/num" ).text + ", logout '" + Find<UILabel>( "set_popup_account/set_logOut/txt_currentInfo" ).text + "'" );
	}

	/// <summary>
	/// The path must lead to a slider for a float value and to a toggle for a bool; any other value
	/// type fails the bool cast.
	/// </summary>
	static void Press( string path, object value, Action handler )
	{
		// Both statics are set from one path; the widget that is absent there gives null.
		UIProgressBar.current = Find<UISlider>( path );
		UIToggle.current = Find<UIToggle>( path );
		if( value is float volume )
		{
			UIProgressBar.current.value = volume;
		}
		else
		{
			UIToggle.current.value = (bool)value;
		}
		handler();
	}

	// Shows the common popup's text and presses its yes button.
	static void Yes()
	{
		UI_CommonPopup popup = UnityEngine.Object.FindObjectOfType<UI_CommonPopup>();
		Show( "popup", popup.txt_msg.text.Replace( "\n", " | " ) );
		popup.Yes();
	}

	static T Find<T>( string path )
	{
		// Transform.Find also finds inactive children; a path that does not exist gives null, and
		// GetComponent then fails.
		return option.transform.Find( path ).GetComponent<T>();
	}

	static void Show( string what, object value )
	{
		Console.WriteLine( "  " + what + " = " + value );
	}
}
