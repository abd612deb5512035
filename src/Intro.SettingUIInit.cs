/*
 * Sets up the intro scene's UI and starts its flow: it binds click and toggle handlers for the
 * agreement, lobby, login, server, character create, character select, message log and config
 * panels, and fills their labels from the string table in Config.instance.Dic. Start runs the
 * resource, object, UI and sound setup in a fixed order. In UNITY_ONLY mode it then goes straight
 * to AfterGetAuthServerInfo; otherwise it asks _controller for the authentication server info.
 * AfterGetAuthServerInfo shows either a loading screen or the logo, then waits a short delay
 * before calling _controller.InitStart. The config panel restores its toggles from PlayerPrefs
 * before it adds their listeners, so loading saved values calls none of the setter methods.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class Intro : View
{
	/// <summary>
	/// Handlers are appended with AddListener rather than replacing existing ones, except on the
	/// two agreement document buttons. Calling this method a second time would register every other
	/// handler again, so each click would run it twice.
	/// </summary>
	private void Setting_UI_Init_Event()
	{
		// The toggle's new value is ignored. Any change to either agreement toggle calls
		// Agreement_CheckAgree, which then handles the combined state.
		ui_Agreement_Toggle_CheckAgree1.onValueChanged.AddListener ((value) => 
		{
			Agreement_CheckAgree ();
		});
		ui_Agreement_Toggle_CheckAgree2.onValueChanged.AddListener ((value) => 
		{
			Agreement_CheckAgree ();
		});

		// Find returns null when the path is missing, and GetComponent returns null when there is
		// no Button. The checks let a panel without these children skip the binding instead of
		// throwing. RemoveAllListeners clears only runtime listeners, so any listeners set in the
		// Inspector still fire alongside ShowTermsOfService.
		var ui_Agreement_Agreement1 = ui_Agreement_Panel.Find("Background/Agreement1/Button");
		if (ui_Agreement_Agreement1 != null)
		{
			var btn1 = ui_Agreement_Agreement1.GetComponent<Button>();
			if (btn1 != null)
			{
				btn1.onClick.RemoveAllListeners();
				btn1.onClick.AddListener(ShowTermsOfService);
			}
		}

		// Same pattern as the first document button, but this one opens the privacy policy.
		var ui_Agreement_Agreement2 = ui_Agreement_Panel.Find("Background/Agreement2/Button");
		if (ui_Agreement_Agreement2 != null)
		{
			var btn2 = ui_Agreement_Agreement2.GetComponent<Button>();
			if (btn2 != null)
			{
				btn2.onClick.RemoveAllListeners();
				btn2.onClick.AddListener(ShowPrivacyPolicy);
			}
		}

		ui_Agreement_Button_Agree.onClick.AddListener (() => 
		{
			Agreement_Agree ();
		});

		// The click sound is registered before each button's action. UnityEvent invokes listeners
		// in the order they were added, so the sound starts before the handler runs, even if the
		// handler switches panels.
		ui_MainLobby_Button_GameStart.onClick.AddListener (Sound_Button_Play);
		ui_MainLobby_Button_ServerOpen.onClick.AddListener (Sound_Button_Play);
		ui_MainLobby_Button_Login.onClick.AddListener (Sound_Button_Play);
		ui_MainLobby_Button_Config.onClick.AddListener (Sound_Button_Play);

		ui_MainLobby_Button_GameStart.onClick.AddListener (MainLobby_GameStart);
		ui_MainLobby_Button_ServerOpen.onClick.AddListener (MainLobby_Server_Open);
		ui_MainLobby_Button_Login.onClick.AddListener (MainLobby_Login_Open);
		ui_MainLobby_Button_Config.onClick.AddListener (MainLobby_Config_Open);

		// Same pattern for the login panel: sound first, then the login or close action.
		ui_Login_Button_FaceBook.onClick.AddListener (Sound_Button_Play);
		ui_Login_Button_Google.onClick.AddListener (Sound_Button_Play);
		ui_Login_Button_Guest.onClick.AddListener (Sound_Button_Play);
		ui_Login_Button_Close.onClick.AddListener (Sound_Button_Play);

		ui_Login_Button_FaceBook.onClick.AddListener (Login_FaceBook);
		ui_Login_Button_Google.onClick.AddListener (Login_Google);
		ui_Login_Button_Guest.onClick.AddListener (Login_Guest);
        ui_Login_Button_Close.onClick.AddListener (Login_Close);
        
        // The server panel binds only its close button here.
        ui_Server_Button_Close.onClick.AddListener (Sound_Button_Play);

        ui_Server_Button_Close.onClick.AddListener (Server_Close);

		// The character create panel has 14 buttons, all with the click sound: back, create, three
		// job buttons and nine face buttons.
		ui_CharacterCreate_Button_Back.onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_Create.onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_JobsSelect[0].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_JobsSelect[1].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_JobsSelect[2].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[0].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[1].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[2].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[3].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[4].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[5].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[6].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[7].onClick.AddListener (Sound_Button_Play);
		ui_CharacterCreate_Button_FacesSelect[8].onClick.AddListener (Sound_Button_Play);

		ui_CharacterCreate_Button_Back.onClick.AddListener (CharacterCreate_Close);
		ui_CharacterCreate_Button_Create.onClick.AddListener (CharacterCreate_Create);
		// Job buttons map by index: 0 is Mercenary, 1 is Acrobat, 2 is Magician. Each passes 0f as
		// the second argument.
		ui_CharacterCreate_Button_JobsSelect[0].onClick.AddListener (() => CharacterCreate_JobSelect(GalmerelCharacter.Mercenary, 0f));
		ui_CharacterCreate_Button_JobsSelect[1].onClick.AddListener (() => CharacterCreate_JobSelect(GalmerelCharacter.Acrobat, 0f));
		ui_CharacterCreate_Button_JobsSelect[2].onClick.AddListener (() => CharacterCreate_JobSelect(GalmerelCharacter.Magician, 0f));
		// The nine face buttons come in blocks of three per job: index / 3 picks the job and index
		// % 3 picks the face. For example, button 5 gives 5 / 3 = 1 (Acrobat) and 5 % 3 = 2
		// (Face3).
		ui_CharacterCreate_Button_FacesSelect[0].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Mercenary, CharacterFaces.Face1));
		ui_CharacterCreate_Button_FacesSelect[1].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Mercenary, CharacterFaces.Face2));
		ui_CharacterCreate_Button_FacesSelect[2].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Mercenary, CharacterFaces.Face3));
		ui_CharacterCreate_Button_FacesSelect[3].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Acrobat, CharacterFaces.Face1));
		ui_CharacterCreate_Button_FacesSelect[4].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Acrobat, CharacterFaces.Face2));
		ui_CharacterCreate_Button_FacesSelect[5].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Acrobat, CharacterFaces.Face3));
		ui_CharacterCreate_Button_FacesSelect[6].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Magician, CharacterFaces.Face1));
		ui_CharacterCreate_Button_FacesSelect[7].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Magician, CharacterFaces.Face2));
		ui_CharacterCreate_Button_FacesSelect[8].onClick.AddListener (() => CharacterCreate_FaceSelect(GalmerelCharacter.Magician, CharacterFaces.Face3));

		ui_CharacterSelect_Button_GameStart.onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Back.onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_CloseDeletePopup.onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Delete.onClick.AddListener (Sound_Button_Play);

		// The three slot rows each have a character button, a create button and a delete popup
		// button, and every one of them plays the click sound.
		ui_CharacterSelect_Button_Characters[0].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Characters[1].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Characters[2].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Create[0].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Create[1].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_Create[2].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_OpenDeletePopup[0].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_OpenDeletePopup[1].onClick.AddListener (Sound_Button_Play);
		ui_CharacterSelect_Button_OpenDeletePopup[2].onClick.AddListener (Sound_Button_Play);	

		ui_CharacterSelect_Button_GameStart.onClick.AddListener (CharacterSelect_GameStart);
		ui_CharacterSelect_Button_Back.onClick.AddListener (CharacterSelect_Close);
		ui_CharacterSelect_Button_CloseDeletePopup.onClick.AddListener (CharacterSelect_DeletePopup_Close);
		ui_CharacterSelect_Button_Delete.onClick.AddListener (CharacterSelect_Delete);

		// The lambdas read m_nSlotPageNum when clicked, not when registered, so the slot index
		// always follows the page currently shown. For example, on page 1 the third button selects
		// slot 1 * 3 + 2 = 5.
		ui_CharacterSelect_Button_Characters[0].onClick.AddListener (() => CharacterSelect_SelectCharacter(m_nSlotPageNum * 3, 0f, false));
		ui_CharacterSelect_Button_Characters[1].onClick.AddListener (() => CharacterSelect_SelectCharacter(m_nSlotPageNum * 3 + 1, 0f, false));
		ui_CharacterSelect_Button_Characters[2].onClick.AddListener (() => CharacterSelect_SelectCharacter(m_nSlotPageNum * 3 + 2, 0f, false));
		// All three empty-slot create buttons call the same handler, with no slot index.
		ui_CharacterSelect_Button_Create[0].onClick.AddListener (CharacterSelect_OpenCreate);
		ui_CharacterSelect_Button_Create[1].onClick.AddListener (CharacterSelect_OpenCreate);
		ui_CharacterSelect_Button_Create[2].onClick.AddListener (CharacterSelect_OpenCreate);

		// The delete popup uses the same page-relative indexing as character selection. On page 0,
		// the buttons target slots 0, 1 and 2.
		ui_CharacterSelect_Button_OpenDeletePopup[0].onClick.AddListener (() => CharacterSelect_DeletePopup_Open(m_nSlotPageNum * 3));
		ui_CharacterSelect_Button_OpenDeletePopup[1].onClick.AddListener (() => CharacterSelect_DeletePopup_Open(m_nSlotPageNum * 3 + 1));
		ui_CharacterSelect_Button_OpenDeletePopup[2].onClick.AddListener (() => CharacterSelect_DeletePopup_Open(m_nSlotPageNum * 3 + 2));	

		// The message log confirm button closes the log without the click sound.
		ui_MessageLog_Button_Okey.onClick.AddListener (MessageLog_Close);
	}

	/// <summary>
	/// Fills static labels by looking up string keys in Config.instance.Dic. Most labels are
	/// reached through GetSafeComponent with a panel and a child path. Some keys are shared:
	/// A01_BTN_003 labels both agreement document buttons, and A01_BTN_007 labels both game start
	/// buttons.
	/// </summary>
	private void Setting_UI_Init_String()
	{
        // 개인정보 처리 방침, 이용약관
        GetSafeComponent<Text> (ui_Agreement_Panel, "Background/Agreement1/Toggle/Label").text = Config.instance.Dic["A01_TXT_002"];
		GetSafeComponent<Text> (ui_Agreement_Panel, "Background/Agreement1/Button/Text").text = Config.instance.Dic["A01_BTN_003"];
		GetSafeComponent<Text> (ui_Agreement_Panel, "Background/Agreement2/Toggle/Label").text = Config.instance.Dic["A01_TXT_004"];
		GetSafeComponent<Text> (ui_Agreement_Panel, "Background/Agreement2/Button/Text").text = Config.instance.Dic["A01_BTN_003"];
		GetSafeComponent<Text> (ui_Agreement_Panel, "Background/Button/Text").text = Config.instance.Dic["A01_BTN_004"];

		GetSafeComponent<Text> (ui_MainLobby_Panel, "GameStart/Text").text = Config.instance.Dic["A01_BTN_007"];
		GetSafeComponent<Text> (ui_MainLobby_Panel, "Server/Button/Text").text = Config.instance.Dic["A01_BTN_028"];
		GetSafeComponent<Text> (ui_MainLobby_Panel, "Config/Button/Text").text = Config.instance.Dic["A01_BTN_029"];
		GetSafeComponent<Text> (ui_MainLobby_Panel, "Login/Button/Text").text = Config.instance.Dic["A01_BTN_030"];
		GetSafeComponent<Text> (ui_MainLobby_Panel, "Copiright").text = Config.instance.Dic["A01_TXT_066"];
        GetSafeComponent<Text> (ui_MainLobby_Panel, "ServiceRelocation/Text").text = Config.instance.Dic["A02_BTN_084"];
        GetSafeComponent<Text> (ui_MainLobby_Panel, "ServiceTransfer/Text").text = Config.instance.Dic["A02_BTN_088"];
        
		GetSafeComponent<Text> (ui_Server_Panel, "Background/Titles/Title").text = Config.instance.Dic["A01_NAME_001"];
		GetSafeComponent<Text> (ui_Server_Panel, "Background/Titles/ServerListTitle").text = Config.instance.Dic["A01_TXT_070"];
		GetSafeComponent<Text> (ui_Server_Panel, "Background/Titles/RecomendServerTitle").text = Config.instance.Dic["A01_TXT_008"];
		GetSafeComponent<Text> (ui_Server_Panel, "Background/Titles/RecentServerTitle").text = Config.instance.Dic["A01_TXT_009"];

		ui_Login_Text_FirstLogin.text = Config.instance.Dic["A01_TXT_007"];
		// The current-login text joins two table entries with a line break.
		ui_Login_Text_CurrLoginText.text = Config.instance.Dic["A01_TXT_084"] + "\n" + Config.instance.Dic["A01_TXT_085"];

		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "TextNickname/Placeholder").text = Config.instance.Dic["A01_TXT_023"];
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "CreateButton/Text").text = Config.instance.Dic["A01_BTN_010"];		
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "RightPanel/Stet/Help/Int").text = Config.instance.Dic["A01_TXT_025"];		
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "RightPanel/Stet/Help/Dex").text = Config.instance.Dic["A01_TXT_026"];				
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "RightPanel/Stet/Help/Str").text = Config.instance.Dic["A01_TXT_027"];						
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "RightPanel/Stet/Help/Range").text = Config.instance.Dic["A01_TXT_028"];								
		GetSafeComponent<Text> (ui_CharacterCreate_Panel, "RightPanel/Stet/Help/HP").text = Config.instance.Dic["A01_TXT_029"];										
				
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "RightPanel/Slot/Empty1/Create/Text").text = Config.instance.Dic["A01_BTN_012"];
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "RightPanel/Slot/Empty2/Create/Text").text = Config.instance.Dic["A01_BTN_012"];
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "RightPanel/Slot/Empty3/Create/Text").text = Config.instance.Dic["A01_BTN_012"];
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "DeletePanel/Title").text = Config.instance.Dic["A01_NAME_007"];							
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "DeletePanel/Popup/ButtonConfirm/Text").text = Config.instance.Dic["A01_BTN_015"];						
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "DeletePanel/Popup/Text").text = Config.instance.Dic["A01_TXT_022"];													
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "DeletePanel/Popup/InputField/Placeholder").text = Config.instance.Dic["A01_TXT_024"];							
		GetSafeComponent<Text> (ui_CharacterSelect_Panel, "GameStartButton/Text").text = Config.instance.Dic["A01_BTN_007"];		
		
        // These banner labels use Find and GetComponent directly instead of GetSafeComponent. If a
        // child path is missing, Find returns null and the GetComponent call throws a
        // NullReferenceException. Character2 takes keys 005/006 and Character3 takes 003/004, so
        // the key order does not follow the child order.
        ui_CharacterSelect_Transform_Baner.Find("Character1/TextName").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_001"];
		ui_CharacterSelect_Transform_Baner.Find("Character1/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_002"];
		ui_CharacterSelect_Transform_Baner.Find("Character2/TextName").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_005"];
		ui_CharacterSelect_Transform_Baner.Find("Character2/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_006"];
		ui_CharacterSelect_Transform_Baner.Find("Character3/TextName").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_003"];
		ui_CharacterSelect_Transform_Baner.Find("Character3/TextDesc").GetComponent<Text>().text = Config.instance.Dic["A40_TXT_004"];
		        
		GetSafeComponent<Text> (ui_MessageLog_Panel, "Popup/Title/Text").text = Config.instance.Dic["A01_NAME_006"];
		GetSafeComponent<Text> (ui_MessageLog_Panel, "Popup/ButtonConfirm/Text").text = Config.instance.Dic["A01_BTN_017"];
	}

	/// <summary>
	/// Sets the config popup's localized labels, binds its close button, and restores the sound and
	/// graphics toggles from PlayerPrefs before adding their change listeners.
	/// </summary>
	private void Setting_UI_Config()
	{
		ui_Config_Panel.Find ("PopupBackground/ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic["A18_NAME_004"];
		ui_Config_Panel_Sound.Find ("ImageTit/Text").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_031"];
		ui_Config_Panel_Sound.Find ("Items/SoundItem0/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_032"];
		ui_Config_Panel_Sound.Find ("Items/SoundItem1/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_033"];
		ui_Config_Panel_Graphic.Find ("ImageTit/Text").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_034"];
		ui_Config_Panel_Graphic.Find ("Items/GraphicItem0/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_036"];
		ui_Config_Panel_Graphic.Find ("Items/GraphicItem1/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_052"];
		ui_Config_Panel_Graphic.Find ("Items/GraphicItem2/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_035"];
		ui_Config_Panel_Graphic.Find ("Items/GraphicItem3/Label").GetComponent<Text> ().text = Config.instance.Dic["A18_TXT_053"];

		//Button
		ui_Config_Button_Close.onClick.AddListener (Sound_Button_Play);
		// As elsewhere, the sound listener is added first, so it plays before Config_Close.
		ui_Config_Button_Close.onClick.AddListener (Config_Close);

		//Toggle
		ui_Config_Toggle_Sound0.isOn = PlayerPrefs.GetInt ("BackgroundSoundId") == 1 ? true : false;
		// PlayerPrefs.GetInt returns 0 for a missing key. Each sound toggle is on only when its
		// stored value is exactly 1, so a fresh install starts with both toggles off.
		ui_Config_Toggle_Sound1.isOn = PlayerPrefs.GetInt ("SfxSoundId") == 1 ? true : false;
		// The listeners are added after isOn is set, so restoring the saved state does not call
		// Config_SetBGMSound or Config_SetSfxSound. Moving these lines above the restore would
		// write the loaded values straight back on every open.
		ui_Config_Toggle_Sound0.onValueChanged.AddListener ((value) => 
		{			
			Config_SetBGMSound (value);
		});
		ui_Config_Toggle_Sound1.onValueChanged.AddListener ((value) => 
		{
			Config_SetSfxSound (value);
		});

		// An unsaved quality level defaults to 2. A stored value outside 0 to 3 matches no case
		// and leaves every graphics toggle as it is.
		switch (PlayerPrefs.GetInt ("QualityLevelId", 2)) 
		{
			case 0:
				ui_Config_Toggle_Graphic0.isOn = true;
			break;
			case 1:
				ui_Config_Toggle_Graphic1.isOn = true;
			break;
			case 2:
				ui_Config_Toggle_Graphic2.isOn = true;
			break;
			case 3:
				ui_Config_Toggle_Graphic3.isOn = true;
			break;
		}

		// Each toggle ignores its bool and passes its own fixed index. Turning a toggle off
		// therefore also calls Config_SetGraphicQuality with that toggle's index. As with the
		// sound toggles, these are added only after the saved level is restored.
		ui_Config_Toggle_Graphic0.onValueChanged.AddListener ((value) => 
		{
			Config_SetGraphicQuality (0);
		});
		ui_Config_Toggle_Graphic1.onValueChanged.AddListener ((value) => 
		{
			Config_SetGraphicQuality (1);
		});
		ui_Config_Toggle_Graphic2.onValueChanged.AddListener ((value) => 
		{
			Config_SetGraphicQuality (2);
		});
		ui_Config_Toggle_Graphic3.onValueChanged.AddListener ((value) => 
		{
			Config_SetGraphicQuality (3);
		});
	}

  /// <summary>
  /// Unity calls this once when the object starts. It silences any audio left from a previous
  /// scene, runs the four setup steps in order, then starts the authentication info step.
  /// </summary>
  private void Start()
    {
        Debug.Log("[Intro] Start() \n\n 1. Settings \n 2. StartCoroutine(StartGetSystemSettings(2.8f)) \n 3. _controller.InitStart() \n");

        // The sound controller is touched only once it reports itself initialized. Its background
        // music is stopped and its AudioListener is disabled.
        if (SoundController.Instance.Initialized == true)
        {
            SoundController.Instance.StopBgm(true);
            SoundController.Instance.AudioListener.enabled = false;
        }

        // Screen.sleepTimeout is a global setting, so the screen stays awake after this scene too,
        // until something changes it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Setting_Resouces();
        Setting_Object();
        Setting_UI();
        Setting_Sound();

        // In UNITY_ONLY mode the web server request is skipped and the next step runs at once,
        // within this same Start call.
        if (Config.instance.ConnectMode == EnConnectMode.UNITY_ONLY)
            AfterGetAuthServerInfo();
        else
            _controller.GetAuthServerInfo();        // Get AuthenticationServer Info in WebServer
    }

    /// <summary>
    /// There are three display cases. If a return to character select is requested, the loading
    /// overlay opens and the logo panel is hidden. Otherwise the logo coroutine runs when the
    /// service code is not PH, or when a language is already saved. For PH with no saved language,
    /// neither is shown here. In every case the system settings coroutine starts afterwards.
    /// </summary>
    public void AfterGetAuthServerInfo()
    {
        if (Config.instance.isTransform_CharacterSelect)
        {
            SimpleLoading_Open(true);
            ui_Logo_Panel.gameObject.SetActive(false);
        }
        else if (Config.instance.ServiceCode != EnServiceCode.PH || PlayerPrefs.HasKey("Language"))
        {
            StartCoroutine(ActivateLogo(true));
        }

        StartCoroutine(StartGetSystemSettings(0.1f));       // 서버에서 인트로 UI 구현에 필요한 데이터를 받아 온다.
    }

    /// <summary>
    /// Waits fSec seconds of scaled game time, then calls _controller.InitStart.
    /// AfterGetAuthServerInfo passes 0.1, so the call lands about a tenth of a second later, after
    /// the logo or loading coroutine has begun.
    /// </summary>
    IEnumerator StartGetSystemSettings(float fSec)
    {
        yield return new WaitForSeconds(fSec);

        _controller.InitStart();
    }

}
