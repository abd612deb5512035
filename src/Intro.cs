/*
 * Prepares the intro scene: Awake records the device screen size, creates the Photon engine and
 * the IntroController, forces a 1920x1080 full-screen resolution and seeds default settings. The
 * Setting_* methods then find scene objects by fixed hierarchy paths and fill the resource table,
 * camera presets, character placeholders and audio clips that the other Intro members use.
 * Setting_Object depends on call order: each *_Variable method creates the objects that the
 * following *_Transform method writes into. Warning 618, which flags obsolete members such as
 * Debug.logger, is silenced for the whole file.
 */
#pragma warning disable 618
using System;
using ClientCommon;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WebCommon;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using LitJson;
using TapjoyUnity;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public partial class Intro : View
{
	#region Character_Create & Select Neccessay Variable
	private const int CharacterCreatelimitNumber = 3;
	/// <summary>
	/// Sizes the character, character-FX and select-sound arrays and bounds every loop over them
	/// here; prefab and sound names are numbered from 1, so index i loads item i + 1.
	/// </summary>
	private const int CharacterNumber = 3;
	private const int CharacterFaceNumber = 3;
	private const int SlotPerPage = 3;
	#endregion

	/// <summary>
	/// Every intro character slot gets this same position, rotation and scale in
	/// Setting_Character_Variable_Transform.
	/// </summary>
	private readonly Vector3 CharacterPosition = new Vector3(13.3f, 0.05f, 3.3f);
	private readonly Vector3 CharacterRotation = new Vector3(0.0f, 160.0f, 0.0f);
	private readonly Vector3 CharacterScale = Vector3.one;

	/// <summary>
	/// Each class has its own pet placement and scale, for example the Acrobat pet at 0.7 and the
	/// Mercenary pet at 0.95.
	/// </summary>
	private readonly Vector3 PetPosition_Mercenary = new Vector3(11.35f, 0.05f, 3.75f);
	private readonly Vector3 PetRotation_Mercenary = new Vector3(0.0f, 140.0f, 0.0f);
	private readonly Vector3 PetScale_Mercenary = new Vector3(0.95f, 0.95f, 0.95f);

	private readonly Vector3 PetPosition_Acrobat = new Vector3(11.65f, 0.05f, 3.5f);
	private readonly Vector3 PetRotation_Acrobat = new Vector3(0.0f, 130.0f, 0.0f);
	private readonly Vector3 PetScale_Acrobat = new Vector3(0.7f, 0.7f, 0.7f);

	private readonly Vector3 PetPosition_Magician = new Vector3(11.2f, 0.01f, 3.05f);
	private readonly Vector3 PetRotation_Magician = new Vector3(0.0f, 131.0f, 0.0f);
	private readonly Vector3 PetScale_Magician = new Vector3(0.85f, 0.85f, 0.85f);

	#region Variables
	[HideInInspector]
	public bool isTransform_CharacterSelect;				//	캐릭터 선택창이 화성화 되어있는지 판단하는 값

	private IntroController _controller;

	[HideInInspector]
	public string ServerAddress;

	[HideInInspector]
	public string ApplicationName;

	public ShaderVariantCollection mShaderVariantCollection;

	private EventSystem mEventSystem;

	/// <summary>
	/// Both operations start at None, before any intro step has run.
	/// </summary>
	private IntroOperation CurrentOperation = IntroOperation.None;
	private IntroOperation PreviousOperation = IntroOperation.None;

	private Text m_textNickName;
	private Text m_textDeletePanel;

	private bool m_bSDKInitialized = false;
	#endregion

	#region UI Variable
	IntroData introData;
	IntroResources introResources;

	Transform introResoucesBox;

	IntroCharacter[] introCharacters;

	[HideInInspector]
	public Camera introCamera;
	IntroTransform introCamera_MainLobby_Transform;
	IntroTransform introCamera_CharacterView_Transform;
	Vignetting introCamera_Vignetting;

	bool isMainSound;
		
	AudioSource BGMBox;

	AudioClip MainBGM;
	AudioClip IntroBGM;
	AudioClip SelectBGM;

	AudioSource mAudio;
	AudioClip CheckButtonSound;
	AudioClip BasicButtonSound;
	AudioClip[] CharacterSelectSounds;

	#region Intro UI

	Transform ui_Canvas;

	Transform ui_Grade_Panel;
	Transform ui_Logo_Panel;
	Transform ui_Agreement_Panel;
	Transform ui_MainLoding_Panel;
	Transform ui_MainLobby_Panel;
	Transform ui_Login_Panel;
	Transform ui_Server_Panel;
	Transform ui_Config_Panel;
	Transform ui_Advertising_Panel;
	Transform ui_CharacterCreate_Panel;
	Transform ui_AccessAuthority_Panel;
	[HideInInspector]
	public Transform ui_CharacterSelect_Panel;
	Transform ui_MessageLog_Panel;
	Transform ui_SimpleLoading_Panel;
	#endregion

	#region Agreement UI
	Toggle ui_Agreement_Toggle_CheckAgree1;
	Toggle ui_Agreement_Toggle_CheckAgree2;
	Button ui_Agreement_Button_Agree;
	#endregion

	#region Main Loding UI
	Material ui_Loding_Progress_Material;
	Text ui_Loding_Progress_Title;
	Text ui_Loding_Progress_Value;
	IntroBaner ui_Loading_IntroBaner;

	#endregion

	#region Main Lobby UI
	Button ui_MainLobby_Button_GameStart;
	Button ui_MainLobby_Button_ServerOpen;
	Button ui_MainLobby_Button_Login;
	Button ui_MainLobby_Button_Config;

	Text ui_MainLobby_Text_Server;
	#endregion

	#region Lobin UI
	Button ui_Login_Button_FaceBook;
	Button ui_Login_Button_Google;
	Button ui_Login_Button_Guest;
	Button ui_Login_Button_Close;

	Text ui_Login_Text_FirstLogin;
	Text ui_Login_Text_CurrLoginText;
	#endregion

	#region Server UI
	Button ui_Server_Button_Close;
	#endregion

	#region AccessAuthority UI
	Button ui_AccessAuthority_OK;

	#endregion

	#region Config UI
	Transform ui_Config_Panel_Sound;
	Transform ui_Config_Panel_Graphic;
	Button ui_Config_Button_Close;
	Toggle ui_Config_Toggle_Sound0;
	Toggle ui_Config_Toggle_Sound1;

	Toggle ui_Config_Toggle_Graphic0;
	Toggle ui_Config_Toggle_Graphic1;
	Toggle ui_Config_Toggle_Graphic2;
	Toggle ui_Config_Toggle_Graphic3;
	#endregion

	#region Advertising UI
	bool isAdvertisingView;
	#endregion

	#region Character Create UI
	Transform ui_CharacterCreate_Panel_Left;
	Transform ui_CharacterCreate_Panel_Right;

	Transform[] ui_CharacterCreate_Transform_Faces;
	Button[] ui_CharacterCreate_Button_JobsSelect;
	Button ui_CharacterCreate_Button_Back;
	Button ui_CharacterCreate_Button_Create;
	Button[] ui_CharacterCreate_Button_FacesSelect;
	Image[] ui_CharacterCreate_Image_Stets;
	Text ui_CharacterCreate_Text_Name;
	Text ui_CharacterCreate_Text_Description;
	InputField ui_CharacterCreate_InputField_Name;
	#endregion

	#region Character Select UI
	Transform ui_CharacterSelect_Panel_Right;
	Transform ui_CharacterSelect_Panel_Delete;
	Transform ui_CharacterSelect_Transform_Baner;
	InputField ui_CharacterSelect_InputField_Delete;
	Button ui_CharacterSelect_Button_Delete;
	Button[] ui_CharacterSelect_Button_OpenDeletePopup;
	Button ui_CharacterSelect_Button_CloseDeletePopup;
	Button ui_CharacterSelect_Button_Back;
	Button ui_CharacterSelect_Button_GameStart;
	Button[] ui_CharacterSelect_Button_Characters;
	Button[] ui_CharacterSelect_Button_Create;
	Image[] ui_CharacterSelect_Image_CharactersSelect;
	Transform ui_CharacterSelect_Page;
	Button ui_CharacterSelect_Button_Prev;
	Button ui_CharacterSelect_Button_Next;
	Text ui_CharacterSelect_Text_SlotLabel;
	/// <summary>
	/// Slot paging starts on page 0.
	/// </summary>
	int m_nSlotPageNum = 0;
	#endregion

	#region MessageLog UI
	Button ui_MessageLog_Button_Okey;
	#endregion
	#endregion

	#region Assets BundleVar
	int m_nDownFiles = 0;
	int m_nDowndFiles = 0;
	string m_sAssetBundleURL;
	UnityWebRequest m_webRequest;
	bool isDownloading = false;
	float downloadSpeed = 0.2f;
	#endregion

	#region DownRetryCount
	int m_nRetryCnt = 0;
	#endregion

	bool m_bSelectServer = false;
	int m_nMaxCount = 0;

	bool m_bOpenAlert = true;//Alert 중복 호출 막기
	UnityRayGunInit RaygunInit;
	PopupServiceRelocation m_popServiceRelocationCtrl;
	PopupServiceTransfer m_popServiceTransferCtrl;

	Coroutine _loading;
	Transform m_trnfCanvas2;

    /// <summary>
    /// The setter stores the value through an "as" cast, so assigning a controller that is not an
    /// IntroController leaves _controller null instead of throwing.
    /// </summary>
    public override IViewController Controller
    {
        get { return _controller; }
        protected set { _controller = value as IntroController; }
    }
	public bool SDKInitialized
	{
		get { return m_bSDKInitialized; }
		set { m_bSDKInitialized = value; }
	}

    /// <summary>
    /// Runs when Unity loads the component and sets up engine, controller, display and stored
    /// settings.
    /// </summary>
    private void Awake()
    {
        TouchScreenKeyboard.hideInput = true;

		// The size is read before Screen.SetResolution below, so Config keeps the device's native
		// size rather than 1920x1080.
		Config.instance.DeviceScreenWidth = Screen.width;
		Config.instance.DeviceScreenHeight = Screen.height;

        PhotonEngine.UseExistingOrCreateNewPhotonEngine(ServerAddress, ApplicationName);
        Controller = new IntroController(this, 1);
        Screen.SetResolution(1920, 1080, true);
		QualitySettings.SetQualityLevel(3);

		// Each default is written only when its key is missing, so values the player has already
		// saved are kept.
		if(!PlayerPrefs.HasKey("BackgroundSoundId")){
			PlayerPrefs.SetInt("BackgroundSoundId", 1);
		}
		if(!PlayerPrefs.HasKey("SfxSoundId")){
			PlayerPrefs.SetInt("SfxSoundId", 1);
		}
		if(!PlayerPrefs.HasKey("QualityLevelId")){
			PlayerPrefs.SetInt("QualityLevelId", 2);
		}
		if(!PlayerPrefs.HasKey("MaintainAutoBattleId")){
			PlayerPrefs.SetInt("MaintainAutoBattleId", 1);
		}

		// Both data files live under persistentDataPath, for example persistentDataPath +
		// "/GameData.json".
		Config.instance.FN_CLIENT_TEXTS = Application.persistentDataPath + "/ClientTexts.json";
		Config.instance.FN_GAME_DATA = Application.persistentDataPath + "/GameData.json";

		// From here on, Debug calls through the default logger print nothing, including the log
		// just below.
		Debug.logger.logEnabled = false;

        Debug.Log("[Intro] Awake() \n\n 1. PhotonEngine.UseExistingOrCreateNewPhotonEngine(ServerAddress, ApplicationName) \n 2. Controller = new IntroController(this) \n 3. InitRaygun4Unity() \n");
    }

	/// <summary>
	/// Runs only when Config enables Tapjoy: it subscribes the connect handlers, sets the FCM
	/// sender when one is configured and connects with the key for the current platform.
	/// </summary>
	public void InitTapjoy()
	{
		if(Config.instance.UseTapjoy())
		{
			TapjoyUnity.Tapjoy.OnConnectSuccess += TapjoyOnConnectSuccess;
			TapjoyUnity.Tapjoy.OnConnectFailure += TapjoyOnConnectFailure;

			// The sender id is passed on only when the key exists and its value is non-empty.
			if(Config.instance.SystemSettingList.ContainsKey("fcmSenderId")== true && string.IsNullOrEmpty(Config.instance.SystemSettingList["fcmSenderId"]) == false && Config.instance.SystemSettingList["fcmSenderId"].Length > 0) {
                TapjoyUnity.Tapjoy.SetGcmSender(Config.instance.SystemSettingList["fcmSenderId"]);
            }

            // Connect runs only when not already connected; the platform ID chooses between the
            // "tapjoy_ios" and "tapjoy_aos" settings.
            if(!TapjoyUnity.Tapjoy.IsConnected) {
                TapjoyUnity.Tapjoy.Connect(Config.instance.PlatformID == EnPlatformID.IOS ? Config.instance.SystemSettingList["tapjoy_ios"] : Config.instance.SystemSettingList["tapjoy_aos"]);
				Config.instance.SetTapjoyPlacementEvent();
			}
		}
		else
		{
			// With Tapjoy disabled, the "TapjoyUnity" scene object is destroyed when it exists.
			GameObject obj = GameObject.Find("TapjoyUnity");
			if(obj != null)
				Destroy(obj);
		}
	}

    /// <summary>
    /// Collects the prefabs under "Object/Resources" into a new IntroResources. Transform.Find
    /// returns null for a missing path, so each named child must exist or the .gameObject access
    /// throws.
    /// </summary>
    private void Setting_Resouces()
    {
        introResources = new IntroResources();

        introResoucesBox = GameObject.Find("Object/Resources").transform;

		for (int i = 0; i < CharacterNumber; i++)
        {
            // For i = 0 this loads "Characters/Player01" and "FX/FX_Character01"; the FX array
            // uses the same index as the character array.
            introResources.prefab_character[i] = introResoucesBox.Find("Characters/Player0" + (i + 1).ToString()).gameObject;
			introResources.prefab_character_fx[i] = introResoucesBox.Find("FX/FX_Character0" + (i + 1).ToString()).gameObject;
        }

		introResources.prefab_CharacterCreate_FX = introResoucesBox.Find("FX/FX_CharacterCreate").gameObject;

		// Pets are stored by EnPetOrder, whose values are the class indexes CharacterCreate reads
		// them by.
		introResources.prefab_character_pet[(int)EnPetOrder.Mercenary] = introResoucesBox.Find("Pet/Pet_3003").gameObject;
        introResources.prefab_character_pet[(int)EnPetOrder.Acrobat] = introResoucesBox.Find("Pet/Pet_3004").gameObject;
        introResources.prefab_character_pet[(int)EnPetOrder.Magician] = introResoucesBox.Find("Pet/Pet_90002").gameObject;
    }

	/// <summary>
	/// Creates introData and sets up the camera and character data. Each *_Transform call writes
	/// into objects the preceding *_Variable call creates, so swapping a pair would dereference
	/// null.
	/// </summary>
	private void Setting_Object()
	{
		mEventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

		introData = new IntroData();

		Setting_Camera_Variable();
		Setting_Camera_Variable_Transform();

		Setting_Character_Variable();
		Setting_Character_Variable_Transform();
	}

	/// <summary>
	/// ui_Canvas is assigned before the two helpers run, so it is set by the time they execute.
	/// </summary>
	private void Setting_UI()
	{
		ui_Canvas = GameObject.Find("Canvas").transform;

		Setting_UI_Variable();

		Setting_UI_Init_Event();
	}

	/// <summary>
	/// mAudio comes from this object and BGMBox from its first child, so the intro object needs at
	/// least one child that has an AudioSource.
	/// </summary>
	private void Setting_Sound()
	{
		mAudio = GetComponent<AudioSource>();
		
		BGMBox = transform.GetChild(0).GetComponent<AudioSource>();
		// Resources.Load returns null for a missing clip rather than throwing, so a wrong path
		// shows up only when the clip is played.
		MainBGM = Resources.Load<AudioClip> ("Sound/BGM_A_Intro");
		IntroBGM = Resources.Load<AudioClip> ("Sound/BGM_A_IntroMovie");
		SelectBGM = Resources.Load<AudioClip> ("Sound/BGM_S_Region_02");

		BasicButtonSound = Resources.Load<AudioClip> ("Sound/sound_gui_tab002");
		CheckButtonSound = Resources.Load<AudioClip> ("Sound/sound_gui_check");

		CharacterSelectSounds = new AudioClip[CharacterNumber];
		for(var i = 0; i < CharacterNumber; i++)
		{
			// With i = 0 this loads "Sound/sound_intro_selectedCharacter_1", so slot i plays clip
			// i + 1.
			CharacterSelectSounds[i] = Resources.Load<AudioClip> ("Sound/sound_intro_selectedCharacter_"+ (i + 1));
		}
	}

	#region Intro Object Function
	/// <summary>
	/// Finds the intro camera under "Object/Main Camera", hides it and builds both camera presets
	/// from its transform, along with its Vignetting effect.
	/// </summary>
	private void Setting_Camera_Variable()
	{
		introCamera = this.GetSafeComponent<Camera>(GameObject.Find("Object").transform.Find("Main Camera"));
		introCamera.gameObject.SetActive(false);

		introCamera_MainLobby_Transform = new IntroTransform(introCamera.transform);
		introCamera_CharacterView_Transform = new IntroTransform(introCamera.transform);
		introCamera_Vignetting = this.GetSafeComponent<Vignetting>(introCamera.transform);

	}

	/// <summary>
	/// The lobby preset puts the camera high (y = 12) and tilted 15 degrees down. The
	/// character-view preset puts it at (15.4, 2, -2.5), close to the character spot at (13.3,
	/// 0.05, 3.3), turned to 342 degrees.
	/// </summary>
	private void Setting_Camera_Variable_Transform()
	{
		introCamera_MainLobby_Transform.position.Set (0.8f, 12.0f, -5.0f);
		introCamera_MainLobby_Transform.rotation.Set (15.0f, 0.0f, 0.0f);
		introCamera_MainLobby_Transform.scale.Set (1.0f, 1.0f, 1.0f);

		introCamera_CharacterView_Transform.position.Set (15.4f, 2.0f, -2.5f);
		introCamera_CharacterView_Transform.rotation.Set (7.0f, 342.0f, 0.0f);
		introCamera_CharacterView_Transform.scale.Set (1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Fills every slot with a new IntroCharacter so Setting_Character_Variable_Transform has an
	/// object to write into at each index.
	/// </summary>
	private void Setting_Character_Variable()
	{
		introCharacters = new IntroCharacter[CharacterNumber];

		for(int i = 0; i < CharacterNumber; i++)
		{
			introCharacters[i] = new IntroCharacter ();
		}
	}

	private void Setting_Character_Variable_Transform()
	{
		// All CharacterNumber slots get the shared CharacterPosition, CharacterRotation and
		// CharacterScale, so every character occupies the same spot.
		for(int i = 0; i < CharacterNumber; i++)
		{
			introCharacters[i].transform.position = this.CharacterPosition;
			introCharacters[i].transform.rotation = this.CharacterRotation;
			introCharacters[i].transform.scale = this.CharacterScale;
		}
	}
	#endregion

}
