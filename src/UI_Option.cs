/*
 * Options screen. Awake loads the stored settings into the sliders and toggles, then shows the
 * house panel or the stage panel depending on the current scene. The public handlers are NGUI
 * callbacks that read UIProgressBar.current, UIToggle.current or UIButton.current, so they are
 * only valid while such a callback is running; each handler writes its setting back to prefs and
 * passes it to the live object. The language, account, coupon, sign-up and contact popups share
 * the back button and are all hidden together by CloseSubUI. In the game scene, opening the
 * options sets the time scale to 0 and closing sets it back to 1.
 */
using UnityEngine;
using EvvafenStd;
using EvvafenData;
using EvvafenNet;
using DataSerializer.Server;
using LitJson;

public class UI_Option : MonoBehaviour
{
    #region Field

    private Transform myTransform;

    #endregion

	// Use this for initialization
	void Awake ()
    {
        myTransform = transform;

        // Volumes and sensitivity default to 0.5 and the damage toggle to off when nothing has
        // been stored yet.
        float bgmVolume = Crypto.GetPrefsFloat("volume_bgm", 0.5f);
		float sfxVolume = Crypto.GetPrefsFloat("volume_sfx", 0.5f);
		float voiceVolume = Crypto.GetPrefsFloat("volume_voice", 0.5f);	// voiceVolume 초기값.
		float controlSensitivity = Crypto.GetPrefsFloat("controlSensitivity", 0.5f);	// 컨트롤 초기값.	
		int showDamage = Crypto.GetPrefsInt("show_damage", 0);			// 공격데미지 표시여부
        
		// 바인드
		myTransform.Find("bgm/Slider").GetComponent<UISlider>().value = bgmVolume;
		myTransform.Find("sfx/Slider").GetComponent<UISlider>().value = sfxVolume;
		myTransform.Find("voice/Slider").GetComponent<UISlider>().value = voiceVolume;
		myTransform.Find("control/Slider").GetComponent<UISlider>().value = controlSensitivity;
		myTransform.Find("set_stage/damage/Toggle").GetComponent<UIToggle>().value = (showDamage > 0);
		
	
		// Crosshair and push settings come from plain PlayerPrefs with a default of 0, so both
		// start off until they are toggled.
		int crossHairOn = UnityEngine.PlayerPrefs.GetInt( "crossHair" );

        Transform setHouse = myTransform.Find("set_house");
        Transform setStage = myTransform.Find("set_stage");

        // If the scene is neither house nor game, both panels keep whatever state they had in the
        // prefab.
        if (SceneManager.Instance.IsHouse())
        {
            setHouse.gameObject.SetActive(true);
            setStage.gameObject.SetActive(false);
            setHouse.Find("pushAlarm").gameObject.SetActive(true);
            int pushOn = UnityEngine.PlayerPrefs.GetInt("pushOn");

            setHouse.Find("bt_coupon").gameObject.SetActive(true);
            setHouse.Find("bt_userInfo").localPosition = new Vector3(-125, 120, 0);
            
            setHouse.Find("pushAlarm/Toggle").GetComponent<UIToggle>().value = (pushOn > 0);
        }
        else if (SceneManager.Instance.IsGame())
        {
            setStage.gameObject.SetActive(true);
            setHouse.gameObject.SetActive(false);
            myTransform.Find("set_stage/crossHair/Toggle").GetComponent<UIToggle>().value = (crossHairOn > 0);
        }

		string languageKey = GameManager.Instance.RefreshLanguageIcon();

		myTransform.Find("language/icon_language").GetComponent<UISprite>().spriteName = languageKey;	
		
	}
	
	// 옵션창 오픈
	public void StartUI() 
	{
		EvvafenStd.Singleton<UI_Control>.Instance.StartUI( eGUISetID.OptionInfo );
	}

	// 옵션창 닫기
	public void CloseUI()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI( eGUISetID.OptionInfo );
	}
		
	// 옵션 오픈시 호출된다.	
	void OnStartOptionUI()
	{			
		
		// Time is frozen only in the game scene, and OnCloseOptionUI sets it back to 1. CloseSubUI
		// makes each opening start with no sub popup showing.
		if(SceneManager.Instance.IsGame())
		{
			Time.timeScale = 0;
		}
			
		CloseSubUI();	
	
	}
    
	// 옵션 닫을 시 호출된다.	
	void OnCloseOptionUI()
	{
		if(SceneManager.Instance.IsGame())
		{
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Writes the value to both the Crypto prefs and plain PlayerPrefs, while Awake reads only the
	/// Crypto value.
	/// </summary>
	public void SetVolumeBGM()
	{
		float bgmVolume = UIProgressBar.current.value;
		GameObject.Find("BGM").GetComponent<AudioSource>().volume = UIProgressBar.current.value;
		Crypto.SetPrefsFloat("volume_bgm", bgmVolume);
		PlayerPrefs.SetFloat("volume_bgm", bgmVolume);		
	}
	public void SetVolumeSFX()
	{
		float sfxVolume = UIProgressBar.current.value;
		GameObject.FindWithTag("sound").GetComponent<Sound_manager>().SetVolume( UIProgressBar.current.value );	
		Crypto.SetPrefsFloat("volume_sfx", sfxVolume);
		PlayerPrefs.SetFloat("volume_sfx", sfxVolume);
	}		
	public void SetVolumeVoice()
	{
		float voiceVolume = UIProgressBar.current.value;
		GameObject.FindWithTag("sound").GetComponent<Sound_manager>().SetVoiceVolume( UIProgressBar.current.value );	// voiceVolume 값 조정.
		Crypto.SetPrefsFloat("volume_voice", voiceVolume);
		PlayerPrefs.SetFloat("volume_voice", voiceVolume);		
	}
	/// <summary>
	/// This value is stored only through Crypto and sent to the object tagged Player.
	/// DontRequireReceiver means a Player with no SetControlSensitivity method causes no error.
	/// </summary>
	public void ControlSensitivity()
	{
		float controlSensitivity = UIProgressBar.current.value;
		Crypto.SetPrefsFloat("controlSensitivity", controlSensitivity);		
		GameObject.FindWithTag("Player").SendMessage( "SetControlSensitivity", controlSensitivity, SendMessageOptions.DontRequireReceiver );	// 값 조정.		
	}	
	/// <summary>
	/// Stored as 1 or 0 because the prefs hold an int, and Awake treats any value above 0 as on.
	/// </summary>
	public void DamageOn()
	{
		bool damageOn = UIToggle.current.value;
		int on = 0;
		if(damageOn == true)
		{
			on = 1;			
		}

		Crypto.SetPrefsInt("show_damage", on);
		GameObject.FindWithTag("ui").SendMessage( "ShowDamageTxt", damageOn, SendMessageOptions.DontRequireReceiver );
	}	

	/// <summary>
	/// Order of steps: clear the continue flag, sign out of the social account if a game center
	/// object exists, drop the chat connection, clear the clan chat text, and finally hand off to
	/// GameManager.LogOut.
	/// </summary>
	public void LogOut()
	{
		UnityEngine.PlayerPrefs.SetInt( "isContinue", 0);
		
		GameCenterManager gameCenter = GameCenterManager.GetObject();
		if( gameCenter != null)
		{
			gameCenter.SocialSignOut();
		}
	
		// 로그아웃을 하면 연결을 끊는다.
		NetChat.Instance.Disconnect();
	
		// 채팅중인 클랜정보를 초기화 시킨다.
		GameManager.Instance.ClearClanChatString();
		
		// 게임메니저로 넘긴다.
		GameManager.Instance.LogOut();
    }

	/// <summary>
	/// Sets link mode 1 and starts a social sign-in with true. When no game center object exists,
	/// only the flag changes.
	/// </summary>
	public void AccountLink_Google()
	{
		Debug.Log("google link   !!!!!!!!!!!");	
		
		UserManager.Instance.m_AccountLink = 1;
		
		GameCenterManager gameCenter = GameCenterManager.GetObject();
		if( gameCenter != null)
		{
			gameCenter.SocialSignIn( true );
		}
	}
	
	public void AccountLink_FaceBook()
	{
		Debug.Log("facebook   !!!!!!!!!!!");
		
		
		// 씬을 변경한다.
		GameManager.Instance.MoveScene("Login");
		
	}
	
	/// <summary>
	/// Replaces the account popup with the sign-up form; AccountLink_Evvafen_Confirm reads that
	/// form.
	/// </summary>
	public void AccountLink_Evvafen()
	{
		
		myTransform.Find("set_popup_account").gameObject.SetActive(false);
		myTransform.Find("set_signUp").gameObject.SetActive(true);
		
	}	
	public void AccountLink_Evvafen_Confirm()
	{
		
		Transform trh_signUpBox = myTransform.Find("set_signUp");
		
		// 여기서부터 입력값들 처리한다.	
		string account = trh_signUpBox.Find("set_input_id/bg_input").GetComponent<UIInput>().value;
		string password = trh_signUpBox.Find("set_input_pw/bg_input").GetComponent<UIInput>().value;
		
		// Nothing happens unless both fields are filled. The name and password are saved locally,
		// the link type is set, and then the register request is sent.
		if( !string.IsNullOrEmpty( account ) && !string.IsNullOrEmpty( password ) )
		{
			UserManager.Instance.SetAccountName( account , false );
			UserManager.Instance.SetPassword( password, false );			
			UserManager.Instance.m_AccountLink = (int)eSocialType.EVVAFEN;			
			NetLogin.Instance.AccountRegistAuth( (int)eConnectKind.ACCOUNT, (int)eAccountType.EVVAFEN, account, password );
		}
		
	}
	
	/// <summary>
	/// Shows the user number and the version from the "Version" key of the Script/GameSetup JSON
	/// resource, then changes the terms and link buttons by server. Last, it chooses between the
	/// link panel and the logout panel by account type.
	/// </summary>
	public void ShowAccountUI() 
	{

		Transform popup_account = myTransform.Find("set_popup_account");
		Transform set_link = popup_account.Find("set_link");
		Transform set_logout = popup_account.Find("set_logOut");
	
		string userNo = UserManager.Instance.UserId.ToString();		
		
		popup_account.Find("bt_contactCS2").gameObject.SetActive( false );
		popup_account.Find("bt_LogOut").gameObject.SetActive( true );
		popup_account.Find("user Info/bt_userNum/num").GetComponent<UILabel>().text = userNo;
		
		string strSetup = GameManager.Instance.GetResourceText( "Script/GameSetup" );
		JsonData jsonSetup = JsonMapper.ToObject( strSetup );
		string version = jsonSetup["Version"].ToString();
		popup_account.Find("user Info/num_version").GetComponent<UILabel>().text = version;

		// On the China server, every link button except bt_zplay is hidden. Korea shows both terms
		// buttons, and every other server hides them.
		switch( GameManager.Instance.GetServer() )
		{
			case Server.China:
				popup_account.Find("bt_terms1").gameObject.SetActive(true);
				popup_account.Find("bt_terms1").localPosition = Vector3.up * -224;
				popup_account.Find("bt_terms1").gameObject.SetActive(false);
				popup_account.Find("bt_terms2").gameObject.SetActive(false);
				Transform bt_zplaySDK = set_link.Find("bt_zplay");
				bt_zplaySDK.gameObject.SetActive(true);
				set_link.Find("bt_evvafen").gameObject.SetActive(false);
				set_link.Find("bt_gamecenter").gameObject.SetActive(false);
				set_link.Find("bt_google").gameObject.SetActive(false);
				break;
			case Server.Korea:
				popup_account.Find("bt_terms1").gameObject.SetActive(true);
				popup_account.Find("bt_terms2").gameObject.SetActive(true);
				break;
			default:			
				popup_account.Find("bt_terms1").gameObject.SetActive(false);
				popup_account.Find("bt_terms2").gameObject.SetActive(false);
				break;
		}
		
		myTransform.Find("bt_back").gameObject.SetActive( true );
		
		popup_account.gameObject.SetActive( true );	
		
		switch( UserManager.Instance.AccountType )
		{
			// 10:        // zplay sdk
			case (int)eSocialType.ZPLAY:
				string zvalue = ZSDKManager.ZPlaySDK_IsVisitorOrUser();
				Debug.Log( "ZPLAY User Type : " + zvalue );
				// A visitor account still sees the link panel. Any other value shows the logout
				// panel with the user number.
				if(zvalue == "visitor")
				{				
					set_link.gameObject.SetActive( true );
					set_logout.gameObject.SetActive( false );
				}
				else
				{
		
					set_link.gameObject.SetActive( false );	// link버튼 비활성.
					set_logout.gameObject.SetActive( true );	// 로그아웃 Panel활성		
					set_logout.Find("txt_currentInfo").GetComponent<UILabel>().text = userNo;
				}
				
				set_link.Find("bt_gamecenter").gameObject.SetActive(false);
				set_link.Find("bt_google").gameObject.SetActive(false);
				break;
			case (int)eSocialType.GOOGLE:
				set_link.gameObject.SetActive( false );	// link버튼 비활성.
				set_logout.gameObject.SetActive( true );	// 로그아웃 Panel활성						
				set_logout.Find("txt_currentInfo").GetComponent<UILabel>().text = "Google";
				break;
			case (int)eSocialType.GAMECENTER:
				set_link.gameObject.SetActive( false );	// link버튼 비활성.
				set_logout.gameObject.SetActive( true );	// 로그아웃 Panel활성						
				set_logout.Find("txt_currentInfo").GetComponent<UILabel>().text = "GameCenter";
				break;
			case (int)eSocialType.FACEBOOK:
				set_link.gameObject.SetActive( false );	// link버튼 비활성.
				set_logout.gameObject.SetActive( true );	// 로그아웃 Panel활성								
				set_logout.Find("txt_currentInfo").GetComponent<UILabel>().text = string.Format( Localization.Get("Current Account" ), "Facebook" );
				break;
			case (int)eSocialType.EVVAFEN:
				set_link.gameObject.SetActive( false );	// link버튼 비활성.
				set_logout.gameObject.SetActive( true );	// 로그아웃 Panel활성								
				set_logout.Find("txt_currentInfo").GetComponent<UILabel>().text = string.Format( Localization.Get("Current Account" ), UserManager.Instance.AccountName );
				break;
			case (int)eSocialType.APPLE:
				set_link.gameObject.SetActive( true );
				set_link.Find("bt_gamecenter").gameObject.SetActive( false );
				set_link.Find("bt_google").gameObject.SetActive( true );
				set_logout.gameObject.SetActive( false );
				break;
			// For this type, and for any type not listed, both panels keep their previous state.
			case (int)eSocialType.FALSE:
				break;					
		}
		
	}
	
	
	
	public void ShowLanguageUI() 
	{
				
		myTransform.Find("bt_back").gameObject.SetActive( true );
		Transform set_popup = myTransform.Find("set_popup_language");
		
		// These two colliders are switched off so the two chinese entries cannot be tapped.
		set_popup.Find("chinese1").collider.enabled = false;
		set_popup.Find("chinese2").collider.enabled = false;

		set_popup.gameObject.SetActive( true );
		
		
	
	}
	
	public void ShowCouponUI()
	{
		
		// The box is cleared every time the popup opens, so an old key is never resent by mistake.
		myTransform.Find("set_popup_coupon/inputBox").GetComponent<UIInput>().value = string.Empty;
		myTransform.Find("bt_back").gameObject.SetActive( true );
		myTransform.Find("set_popup_coupon").gameObject.SetActive( true );
		
		
	}
	
	public void SendCouponKey()
	{
		string couponKey = myTransform.Find("set_popup_coupon/inputBox").GetComponent<UIInput>().value;

		// The key is sent exactly as typed, including an empty string.
		NetUser.ReqCouponUse( couponKey );
		

	}	
	
	/// <summary>
	/// Hides the back button and all six sub popups; the other Show methods turn on only their own
	/// popup.
	/// </summary>
	public void CloseSubUI()
	{
		
		myTransform.Find("bt_back").gameObject.SetActive( false );
		myTransform.Find("set_popup_language").gameObject.SetActive( false );
		myTransform.Find("set_popup_account").gameObject.SetActive( false );
		myTransform.Find("set_popup_coupon").gameObject.SetActive( false );
		myTransform.Find("set_signUp").gameObject.SetActive( false );
		myTransform.Find("set_popup_contact").gameObject.SetActive( false );
	}

	
	public void SupportChina()
	{
		ZSDKManager.ZPlaySDK_Conversion();
		CloseSubUI();
	}		
	public void SupportChina2()
	{	
		ZSDKManager.ZPlaySDK_UserCenterWDJ();	
		CloseSubUI();
	}
	public void SupportMail()
	{
		
		string url = string.Empty;
		// The China server opens the in-game feedback popup and returns. Korea, Singapore and the
		// Philippines open a fixed support page, and any other server leaves url empty, so nothing
		// opens.
		switch( GameManager.Instance.GetServer() )
		{
			case Server.Korea:									
				url = "http://www.studio.example/#!contact/c24vq";			
				break;
			case Server.China:
				UserFeedBack();
				return;
			case Server.Singapore:
			case Server.Philippines:
				url = "http://helpdesk.publisher.example";			
				break;
		}
		
		if( url != string.Empty )
		{
			Application.OpenURL( url );	
		}
	}
	
	void UserFeedBack()
	{
		
		// Other sub popups are hidden first so only the contact popup is visible over the options.
		CloseSubUI();
		myTransform.Find("bt_back").gameObject.SetActive( true );
		myTransform.Find("set_popup_contact").gameObject.SetActive( true );
		
		Transform set_popup_contact = myTransform.Find("set_popup_contact");
		set_popup_contact.Find("txt_url").gameObject.SetActive( true );
		
	}
		
	public void UserFeedBackFinish()
	{
		// The first child of the contact popup must carry the UIInput. When the feedback is empty,
		// the popup stays open and nothing is sent.
		string feedback = myTransform.Find("set_popup_contact").GetChild(0).GetComponent<UIInput>().value;
		if(!string.IsNullOrEmpty(feedback))
		{
			ZSDKManager.UserFeedBack(Localization.Get ("ROGUELIFE "), feedback);
			CloseSubUI();
		}
	}

	public void SelectLanguage()
	{
		// The language index comes from the ButtonHelper on the pressed button.
		int index = UIButton.current.transform.GetComponent<ButtonHelper>().index;
		
		// 입력한 인덱스 값에 따라 textTable을 변경처리한다.
		GameManager.Instance.SetLanguage( index );
		
		// 언어별 아이콘을 변경시킨다.	
		string languageKey = GameManager.Instance.RefreshLanguageIcon();

		myTransform.Find("language/icon_language").GetComponent<UISprite>().spriteName = languageKey;	

        // popup을 꺼준다.
        CloseSubUI();

		// In the house scene, the name card and build icon names are shown on screen, so they are
		// refreshed to use the new language.
		if( SceneManager.Instance.IsHouse() )
		{		
			// 하우스에서 버튼이 나오는 경우 아이콘을 다시 초기화 해줍니다.
			GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RefreshNameCard();
			GameObject.FindWithTag("ui").GetComponent<UI_House>().RefreshBuildIconName();
		}
							
	}
	
	public void ToHouse()
	{
		// A stage that has already started is recorded as not cleared before leaving.
		if( StageManager.Instance.GetPlayData().isStartGame )
		{
			StageManager.Instance.SetStageResult( false );
		}
		
		UIOff();
		
		// Game mode 3 goes straight to the house; every other mode goes to the reward scene.
		if( StageManager.Instance.m_gameMode != 3 )
		{
			GameManager.Instance.MoveScene("Reward");	
		}
		else
		{
			GameManager.Instance.MoveScene("House");
		}
	}
	
	public void ToIntro()
	{
		UIOff();
		GameManager.Instance.MoveScene("LogIn");
	}

	public void Quit()
	{
        UIOff();
		GameManager.Instance.ApplicationQuit();
	}
	
	/// <summary>
	/// Closes the options set only when it is open, before any scene change or quit.
	/// </summary>
	public void UIOff()
	{
		// 나갈 시 옵션 닫아준다.
		if( EvvafenStd.Singleton<UI_Control>.Instance.IsOpenUI( eGUISetID.OptionInfo ) )
		{
			// 닫기
			CloseUI();
		}
	}
    
	public void PushToggle()
	{
		
		bool pushToggle = UIToggle.current.value;
		int on = ( pushToggle == true ) ? 1 : 0;
        
		// The old value is read before it is overwritten so that a server request is sent only on
		// a real change.
		int curPushOn = UnityEngine.PlayerPrefs.GetInt( "pushOn" );
		
		UnityEngine.PlayerPrefs.SetInt( "pushOn", on);

		
		// For example, stored 1 and toggled off: local notifications are cancelled and the server
		// push info is removed. Stored 0 and toggled off again: only the local cancel runs.
		if( pushToggle == false )
		{
			
			Debug.Log("pushOff");
						
			UTNotifications.Manager.Instance.CancelAllNotifications();
		
			// 기존 서버에 보관중인 푸쉬정보를 지운다.
			if( curPushOn != on)
			{
				GameManager.Instance.SendRemovePushInfo();
			}
		}
		else
		{
			if( curPushOn != on)
			{
				GameManager.Instance.SendPushInfo();
			}
		}
	}	
	
	public void CrossHairToggle()
	{
		
		bool crossHairToggle = UIToggle.current.value;
		int on = ( crossHairToggle == true ) ? 1 : 0;

		// Awake reads this key to set the stage crosshair toggle, and the bullet manager receives
		// the same on/off value.
		UnityEngine.PlayerPrefs.SetInt( "crossHair", on);

		GameObject.FindWithTag("bulletManager").SendMessage( "BulletShadowOn", crossHairToggle, SendMessageOptions.DontRequireReceiver );
	}		

	/// <summary>
	/// The terms page address is the account server base plus a fixed path; Term2 opens the same
	/// address.
	/// </summary>
	public void Term1()
	{
        
		string url = NetLogin.Instance.GetAccountServerUrl() + "/Html/evvafen/terms/terms.html";

		Application.OpenURL( url );
		
	}
	public void Term2()
	{
		string url = NetLogin.Instance.GetAccountServerUrl() + "/Html/evvafen/terms/terms.html";

		Application.OpenURL( url );
		
	}
}
