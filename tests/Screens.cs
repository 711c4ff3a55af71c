/*
 * The screens as the game joins them: a scene with the objects the scripts look up, signed in with
 * the GM account, the GUI sets opened through UI_Control and the handlers pressed as NGUI does.
 */
using System;
using System.IO;
using UnityEngine;
using EvvafenData;
using EvvafenNet;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Base for the test classes. Each test gets a new instance, so the constructor resets all shared
/// static state and builds a fresh scene.
/// </summary>
public class Screens
{
	/// <summary>
	/// Collects everything written to the console, so tests can search it for logged calls.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();
	protected readonly UI_Control control;
	protected UI_Option option;

	public Screens()
	{
		Console.SetOut( output );
		// Scene, prefs, server data, time scale, language and SDK flag are all static. They are
		// reset because tests run one at a time, as the assembly attribute sets, and would
		// otherwise leak into each other.
		GameObject.scene.Clear();
		PlayerPrefs.DeleteAll();
		GameServer.Load();
		Time.timeScale = 1;
		Localization.language = null;
		ZSDKManager.isUser = false;
		Application.LoadLevel( "House" );
		// The scripts look these objects up by name or tag, so the names and tags must match.
		new GameObject( "Player" ) { tag = "Player" }.AddComponent<Cha_Control_House>().gameObject.AddComponent<UILabel>();
		new GameObject( "UI_House" ) { tag = "ui" }.AddComponent<UI_House>().gameObject.AddComponent<UILabel>();
		new GameObject( "Sound" ) { tag = "sound" }.AddComponent<Sound_manager>();
		new GameObject( "BulletManager" ) { tag = "bulletManager" };
		new GameObject( "BGM" ).AddComponent<AudioSource>();
		new GameObject( "GameCenter" ).AddComponent<GameCenterManager>();
		control = EvvafenStd.Singleton<UI_Control>.Instance;
		// Every test starts signed in as the GM account.
		SignIn( "gm", "gm1234" );
	}

	protected void SignIn( string account, string password )
	{
		// The link is set to EVVAFEN before authenticating.
		UserManager.Instance.m_AccountLink = (int)eSocialType.EVVAFEN;
		NetLogin.Instance.AccountRegistAuth( (int)eConnectKind.ACCOUNT, (int)eAccountType.EVVAFEN, account, password );
	}

	protected GameServer.User User( string nickName )
	{
		return GameServer.Instance.Users.Find( u => u.NickName == nickName );
	}

	protected UI_Option OpenOptions( string scene )
	{
		Application.LoadLevel( scene );
		control.StartUI( eGUISetID.OptionInfo );
		return option = UnityEngine.Object.FindObjectOfType<UI_Option>();
	}

	protected T Find<T>( string path )
	{
		return option.transform.Find( path ).GetComponent<T>();
	}

	protected bool Shown( string path )
	{
		return option.transform.Find( path ).gameObject.activeSelf;
	}

	protected void Press( string path, object value, Action handler )
	{
		// Both current widgets are set, and the one the path lacks is null. The value's type
		// chooses which widget gets the value.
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

	// The open common popup's text, or null.
	protected string Popup()
	{
		return UnityEngine.Object.FindObjectOfType<UI_CommonPopup>()?.txt_msg.text;
	}

	protected void Yes()
	{
		UnityEngine.Object.FindObjectOfType<UI_CommonPopup>().Yes();
	}
}
