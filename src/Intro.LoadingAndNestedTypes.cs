/*
 * Part of the Intro view that covers loading overlays, teardown, the back key, popups and small
 * nested data types. LoadScene drives the exit from the intro. It disposes each UI section and
 * loads the GameUI scene additively, then disposes the camera, sound and overlay, unloads the
 * scene that is still active and hands the scene name to GameUI. Update maps the Escape key to a
 * close action chosen by CurrentOperation, which SetOperation keeps together with
 * PreviousOperation. IntroCharacter, IntroTransform, IntroResources and IntroData hold a
 * character's objects, placement values, prefab references and the player's current selections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public partial class Intro : View
{
	/// <summary>
	/// Moves the operation being replaced into PreviousOperation before storing the new one, so one
	/// step of history is kept.
	/// </summary>
	private void SetOperation(IntroOperation operation)
	{
		PreviousOperation = CurrentOperation;
		CurrentOperation = operation;
	}

	/// <summary>
	/// Gets a component of type T from obj and logs an error naming the type, with obj as the log
	/// context, when the lookup finds nothing; the result is returned either way.
	/// </summary>
	private T GetSafeComponent<T>(GameObject obj)
	{
		T component = obj.GetComponent<T>();
		if (component.Equals(null))
			Debug.LogError("Expected to find component of type "
				+ typeof(T) + " but found none", obj);
		
		return component;
	}
    
	/// <summary>
	/// Transform overload; Transform.GetComponent searches the GameObject the transform belongs to.
	/// </summary>
	private T GetSafeComponent<T>(Transform obj)
	{
		T component = obj.GetComponent<T>();
		if (component.Equals(null))
			Debug.LogError("Expected to find component of type "
				+ typeof(T) + " but found none", obj);
		
		return component;
	}
    
	/// <summary>
	/// Finds the child at the path childName under obj and takes its component; the error message
	/// also names obj and the child path.
	/// </summary>
	private T GetSafeComponent<T>(Transform obj, string childName)
	{
		T component = obj.Find(childName.ToString()).GetComponent<T>();
		if (component.Equals(null))
			Debug.LogError("Expected to find component of type "
				+ typeof(T) + " but found none / " + typeof(T)+" Finding : "+ obj.name.ToString() +"/"+childName.ToString(), obj);
		
		return component;
	}

	/// <summary>
	/// Shows the loading panel over a fully transparent background and disables the EventSystem, so
	/// UI input stays blocked until SimpleLoading_Close turns it back on.
	/// </summary>
	public void SimpleLoading_Open()
	{
		mEventSystem.enabled = false;

		ui_SimpleLoading_Panel.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
		ui_SimpleLoading_Panel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Same as the parameterless overload but paints the panel opaque black (alpha 255).
	/// </summary>
	public void SimpleLoading_Open(bool isBackgroundBlack)
	{
		mEventSystem.enabled = false;

		ui_SimpleLoading_Panel.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
		ui_SimpleLoading_Panel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Undoes either SimpleLoading_Open: input is restored and the panel hidden.
	/// </summary>
	public void SimpleLoading_Close()
	{
		mEventSystem.enabled = true;
		ui_SimpleLoading_Panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// DestroyImmediate removes the panel within the current frame, and the field is cleared right
	/// after.
	/// </summary>
	private void SimpleLoading_Dispose()
	{
		DestroyImmediate(ui_SimpleLoading_Panel.gameObject);
		ui_SimpleLoading_Panel = null;
	}

	private void Camera_Dispose()
	{
		// Destroys the camera object immediately and clears every cached camera, transform and
		// vignetting reference.
		DestroyImmediate(introCamera.gameObject);
		
		introCamera = null;
		introCamera_MainLobby_Transform = null;
		introCamera_CharacterView_Transform = null;
		introCamera_Vignetting = null;
	}

	private void Sound_Dispose()
	{
		// Destroys the BGMBox object immediately, then clears the BGM, audio and button-sound
		// references.
		DestroyImmediate(BGMBox.gameObject);
		BGMBox = null;

		MainBGM = null;
		IntroBGM = null;
		SelectBGM = null;
		
		mAudio = null;
		CheckButtonSound = null;
		BasicButtonSound = null;
		CharacterSelectSounds = null;
	}

	/// <summary>
	/// introResources.Dispose destroys its scene objects before the reference is dropped; introData
	/// and introCharacters are only unreferenced here.
	/// </summary>
	private void InerClass_Dispose()
	{
		introData = null;
		
		introResources.Dispose();
		introResources = null;
		introResoucesBox = null;

		introCharacters = null;
	}

	/// <summary>
	/// Coroutine, so it must be run with StartCoroutine. sSceneName is not loaded here; it is
	/// passed to GameUI's FirstLoadScene once GameUI exists.
	/// </summary>
	public IEnumerator LoadScene(string sSceneName)
	{
		Debug.Log("Start GameUI Scene");

		EventSystem evs = FindObjectOfType<EventSystem>();
		
		Destroy(evs.gameObject);

		// UI sections and inner data go before the load starts, while the camera, sound and
		// overlay are kept until it finishes, so the intro keeps a camera and music during the
		// load.
		MainLobby_Dispose();
		Login_Dispose();
		Server_Dispose();
		Config_Dispose();
		Advertising_Dispose();
		CharacterCreate_Dispose();
		MessageLog_Dispose();

		InerClass_Dispose();

		// Additive loading does not change the active scene, so the scene active before this call
		// is the one read and unloaded after the yield.
		AsyncOperation async = SceneManager.LoadSceneAsync("GameUI", LoadSceneMode.Additive);
		yield return async;
		
		Camera_Dispose();
		Sound_Dispose();
		CharacterSelect_Dispose();
		SimpleLoading_Dispose();
		
		string sName = SceneManager.GetActiveScene().name;
		SceneManager.UnloadScene(sName);
		
		// Forces a collection, then frees assets that no longer have references now that the intro
		// objects are destroyed.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		// Starts the coroutine by name on GameUI, so it runs under GameUI's lifetime rather than
		// this object's.
		GameUI gameui = FindObjectOfType<GameUI>();
		gameui.StartCoroutine("FirstLoadScene", sSceneName);
	}
	
    private void CreatePlacement()
    {
        Debug.Log("[Intro] CreatePlacement() \n\n");
        // Creates three placements, named Splash1 to Splash3.
        for (int i = 1; i <= 3; ++i)
        {
            Config.instance.CreatePlacement("Splash" + i);
        }
    }

	public void DisplaySteps(string sMsg)
	{
	}

	/// <summary>
	/// Case-insensitive substring check: both strings are lowered, and a ban word anywhere in sWord
	/// counts. For example, "BadGuy" against ban word "bad" gives "badguy".IndexOf("bad") = 0, so
	/// the result is true. An empty list returns false.
	/// </summary>
	public bool ContainsBanWord(List<BanWord> list, string sWord)
	{
		int n = list.Count;
		for (int i = 0; i < n; ++i)
		{
		    if (sWord.ToLower().IndexOf(list[i].Word.ToLower()) > -1)
			{
				return true;
			}
		}
		return false;
	}

	// 약관 보기
	private void ShowTermsOfService()
    {
	    Application.OpenURL(Config.instance.SystemSettingList["termsOfServiceUrl"]);
    }

	// 개인정보 정책 보기
	private void ShowPrivacyPolicy()
    {
		Application.OpenURL(Config.instance.SystemSettingList["privacyPolicyUrl"]);
    }
	
	private void Update()
	{
		// Acts only on the frame Escape goes down; the action depends on which intro screen is
		// current.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			switch (CurrentOperation)
			{
				// Logo, intro movie, Advertising and Animation ignore Escape.
				case IntroOperation.None:
				case IntroOperation.Logo:
				case IntroOperation.IntroMovie:
					break;
				case IntroOperation.Agreement:
				case IntroOperation.Loding:
				case IntroOperation.MainLobby:
					// Calraro service mode with an initialized SDK leaves through the controller's
					// exit popup; every other case shows the local quit confirmation.
					if (Config.instance.ServiceMode == EnServiceMode.Calraro && SDKInitialized)
						ExitGame();
					else
					    OpenQuitGamePopup();
					break;
				// On the first visit Escape cannot dismiss the login screen.
				case IntroOperation.Login:
					if (!_controller.IsFirstVisit)
						Login_Close();
					break;
				case IntroOperation.Server:
					Server_Close();
					break;
				case IntroOperation.Config:
					Config_Close();
					break;
				case IntroOperation.Advertising:
					break;		
				case IntroOperation.CharacterCreate:
					CharacterCreate_Close();
					break;
				case IntroOperation.CharacterSelect:
					CharacterSelect_Close();
					break;
				case IntroOperation.CharacterDelete:
					CharacterSelect_DeletePopup_Close();
					break;
				case IntroOperation.Animation:
					break;		
				case IntroOperation.MessageLog:
					MessageLog_Close();
					break;
				// Operations with no case, such as AccessAuthority, ignore Escape.
				default:
					break;
			}
		}
	}

    // 게임 종료 경고창 오픈
    public void OpenQuitGamePopup()
    {
        // Texts come from the Config.instance.Dic table. The first button quits the application
        // and the second gets a null action.
        Confirm(Config.instance.Dic["A99_TXT_001"],
                Config.instance.Dic["A99_BTN_001"],
                Config.instance.Dic["A99_BTN_002"],
                QuitGame,
                null);
    }

    // 게임 종료
    private void QuitGame()
    {
        Application.Quit();
    }

	/// <summary>
	/// Packs the message, two button titles and two callbacks into ModalPanelDetails and hands them
	/// to the ModalPanel singleton's NewChoice.
	/// </summary>
	public void Confirm(string message, string buttonText1, string buttonText2, UnityEngine.Events.UnityAction unityAction1, UnityEngine.Events.UnityAction unityAction2)
	{
		ModalPanelDetails details = new ModalPanelDetails
		{
			question = message
		};
		
		details.button1Details = new EventButtonDetails
		{
			buttonTitle = buttonText1,
			action = unityAction1
		};
		
		details.button2Details = new EventButtonDetails
		{
			buttonTitle = buttonText2,
			action = unityAction2
		};

		ModalPanel.Instance().NewChoice(details);
	}
	
	private void TapjoyOnConnectSuccess()
	{
	    Debug.Log("TapjoyOnConnectSuccess");
	}

	private void TapjoyOnConnectFailure()
	{
	    Debug.Log("TapjoyOnConnectFailure");
	}

	/// <summary>
	/// LoginCalraro and ExitGame both just forward to _controller, to its Calraro login handler and
	/// its exit popup.
	/// </summary>
	public void LoginCalraro()
	{
		Debug.Log("Intro::LoginCalraro");
		_controller.CalraroLoginButton_OnClicked();
	}

	public void ExitGame()
	{
		_controller.ExitPopup();
	}

	/// <summary>
	/// Reuses a scene object named "RAYGUN" and its UnityRayGunInit when one exists. Otherwise it
	/// creates that object and adds the component, and only in this case calls UseRaygun(true).
	/// </summary>
	public void InitRaygun4Unity()
	{
		GameObject tempRaygun = GameObject.Find("RAYGUN");
		
		if (tempRaygun != null)
		{
			this.RaygunInit = tempRaygun.GetComponent<UnityRayGunInit>();
		}
		else
		{
			tempRaygun = new GameObject("RAYGUN");
			this.RaygunInit = tempRaygun.AddComponent<UnityRayGunInit>();
			this.RaygunInit.UseRaygun(true);
		}
	}
	
	/// <summary>
	/// Only logs and asks _controller for the system settings; the application is not closed here.
	/// </summary>
	public void Quit()
    {
	    Debug.Log("Quit");
	    
	    _controller.GetSystemSettings();
    }
    
    // 업데이트 URL로 이동
    public void GoUpdateURL()
    {
	    Application.OpenURL(Config.instance.SystemSettingList["updateUrl"]);
    }

	public void TryServerConn()
	{
	}

	public void OpenServiceRelocationPopup()
	{
		// Returns early while a relocation popup is open, so at most one instance exists.
		if (m_popServiceRelocationCtrl != null)
			return;
		
		Transform trnfCanvas = GameObject.Find("Canvas").transform;
						
		// The prefab is loaded from the "gui_system" bundle and parented under the scene object
		// named "Canvas".
		GameObject cloneObj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupServiceRelocation"));
		RectTransform popupRT = cloneObj.transform.GetComponent<RectTransform>();
		
		popupRT.name = "PanelPopupServiceRelocation";
		
		popupRT.SetParent(trnfCanvas);
		
		popupRT.anchoredPosition3D = new Vector3(0f, 0f, -100f);
		// Zero offsetMax and offsetMin make the rect match its anchors exactly, and scale and
		// rotation are reset after reparenting.
		popupRT.offsetMax = new Vector2(0f, 0f);
		popupRT.offsetMin = new Vector2(0f, 0f);

		popupRT.localScale = new Vector3(1f, 1f, 1f);
		popupRT.localEulerAngles = new Vector3(0f, 0f, 0f);

		this.m_popServiceRelocationCtrl = popupRT.GetComponent<PopupServiceRelocation>();
		
		Button closeButton = popupRT.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		// Drops any listener the prefab came with, so CloseServiceRelocationPopup is the button's
		// only handler.
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener(CloseServiceRelocationPopup);
	}

	public void CloseServiceRelocationPopup()
	{
		GameUI gameui = FindObjectOfType<GameUI>();
		// Detaching takes the popup out of the canvas at once, since Destroy only removes it at
		// the end of the frame. Clearing the field lets the open method build a new one.
		m_popServiceRelocationCtrl.transform.SetParent(null);
		Destroy(m_popServiceRelocationCtrl.transform.gameObject);
		m_popServiceRelocationCtrl = null;
	}

	/// <summary>
	/// Same steps as OpenServiceRelocationPopup, using the "PanelPopupServiceTransfer" prefab, its
	/// own field and its own close handler.
	/// </summary>
	public void OpenServiceTransferPopup()
	{
		if (m_popServiceTransferCtrl != null)
			return;
		
		Transform trnfCanvas = GameObject.Find("Canvas").transform;
		
		GameObject cloneObj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_system", "PanelPopupServiceTransfer"));
		RectTransform popupRT = cloneObj.transform.GetComponent<RectTransform>();
		
		popupRT.name = "PanelPopupServiceTransfer";
		
		popupRT.SetParent(trnfCanvas);

		popupRT.anchoredPosition3D = new Vector3(0f, 0f, -100f);
		popupRT.offsetMax = new Vector2(0f, 0f);
		popupRT.offsetMin = new Vector2(0f, 0f);

		popupRT.localScale = new Vector3(1f, 1f, 1f);
		popupRT.localEulerAngles = new Vector3(0f, 0f, 0f);

		this.m_popServiceTransferCtrl = popupRT.GetComponent<PopupServiceTransfer>();
		
		Button closeButton = popupRT.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
		closeButton.onClick.RemoveAllListeners();
		closeButton.onClick.AddListener(CloseServiceTransferPopup);
	}

	public void CloseServiceTransferPopup()
	{
		m_popServiceTransferCtrl.transform.SetParent(null);
		Destroy(m_popServiceTransferCtrl.transform.gameObject);
		m_popServiceTransferCtrl = null;
	}

	/// <summary>
	/// Looks up "Canvas2" on every call. A true isActive starts the spinner coroutine only when
	/// none runs, so repeated calls don't stack spinners; false stops it and forgets it. The
	/// "Loading" object is then shown or hidden to match.
	/// </summary>
	public void SetLoading(bool isActive, bool showIcon = true)
	{
		this.m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
		if (isActive)
		{
			if (this._loading == null)
			{
				// showIcon only decides whether the icon is visible; the rotation runs either way.
				this._loading = StartCoroutine(RotateLoadingIcon(this.m_trnfCanvas2.Find("Loading/Icon"), showIcon));
			}
		}
		else
		{
			if (this._loading != null)
			{
				StopCoroutine(this._loading);
				this._loading = null;
			}
		}
		
		this.m_trnfCanvas2.Find("Loading").gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Spins the icon without end at 360 degrees per second about Vector3.back, so a 0.016 s frame
	/// turns it 5.76 degrees. It stops through SetLoading(false) or when this object is disabled or
	/// destroyed.
	/// </summary>
	private IEnumerator RotateLoadingIcon(Transform icon, bool showIcon)
	{
		icon.gameObject.SetActive(showIcon);
		
		while (true)
		{
			icon.Rotate(360f * Vector3.back * Time.deltaTime);
			yield return null;
		}
	}

	private void SetVisibleServiceRelocation(bool bVisible)
	{
		// Toggles the "ServiceRelocation" child of the main lobby panel; SetVisibleServiceTransfer
		// does the same for "ServiceTransfer".
		ui_MainLobby_Panel.Find("ServiceRelocation").gameObject.SetActive(bVisible);
	}
	
	public void SetVisibleServiceTransfer(bool bVisible)
	{
		ui_MainLobby_Panel.Find("ServiceTransfer").gameObject.SetActive(bVisible);
	}

    /// <summary>
    /// Pairs a target Transform with stored position, rotation and scale, all starting at zero.
    /// Translate() writes them as world position, local Euler angles and local scale, and the
    /// overload writes the given values instead. Both log an error and return when no target is
    /// set.
    /// </summary>
    private class IntroTransform
    {
	    public Transform transform;

		public Vector3  position;
		public Vector3  rotation;
		public Vector3  scale;

		public IntroTransform()
		{
			position = new Vector3();
			rotation = new Vector3();
			scale = new Vector3();
		}

		public IntroTransform(Transform transform)
		{
			this.transform = transform;
			
			position = new Vector3();
			rotation = new Vector3();
			scale = new Vector3();
		}

		public IntroTransform(GameObject gameObject)
		{
			transform = gameObject.transform;
			
			position = new Vector3();
			rotation = new Vector3();
			scale = new Vector3();
		}
	    
	    public void Translate()
	    {
		    if (transform == null)
		    {
			    Debug.LogError("IntroTransform Translate() Error / transform null. Check Inisilize!!!");
			    return;
		    }
		    
		    this.transform.position = position;
		    this.transform.localEulerAngles = rotation;
		    this.transform.localScale = scale;
	    }
	    
	    public void Translate(Vector3 position, Vector3 rotation, Vector3 scale)
	    {
		    if (transform == null)
		    {
			    Debug.LogError("IntroTransform Translate() Error / transform null. Check Inisilize!!!");
			    return;
		    }
		    
		    this.transform.position = position;
		    this.transform.localEulerAngles = rotation;
		    this.transform.localScale = scale;
	    }
	    
	    public void ResetTranslate()
	    {
		    // Puts the target at world (0, 150, 0) and applies the stored rotation and scale.
		    this.transform.position = new Vector3(0f, 150f, 0f);
		    this.transform.localEulerAngles = rotation;
		    this.transform.localScale = scale;
	    }
	    
	    public void Dispose()
	    {
		    // Drops only the reference; the Transform's object stays alive.
		    transform = null;
	    }
    }
    
    /// <summary>
    /// Bundles one intro character's object with its pet, effect, Animator, SwitchEquipment and an
    /// IntroTransform that SetGameObject binds to the character's Transform.
    /// </summary>
    private class IntroCharacter
    {
	    public GameObject       gameObject;
	    public GameObject       pet;
	    public GameObject       fx;
	    public Animator         animator;
	    public SwitchEquipment  equipment;
	    public IntroTransform   transform;

	    public IntroCharacter()
	    {
		    transform = new IntroTransform();
	    }
	    
	    private T GetSafeComponent<T>(GameObject obj)
	    {
		    T component = obj.GetComponent<T>();
		    if (component.Equals(null))
			    Debug.LogError("Expected to find component of type "
				    + typeof(T) + " but found none", obj);
		    
		    return component;
	    }
	    
	    public void SetGameObject(GameObject obj)
	    {
		    // Caches the Animator and SwitchEquipment and points the IntroTransform at obj, so
		    // later Translate calls move this character.
		    gameObject = obj;
		    animator = GetSafeComponent<Animator>(gameObject);
		    equipment = GetSafeComponent<SwitchEquipment>(gameObject);
		    transform.transform = gameObject.transform;
	    }

	    public void AddPet(GameObject obj)
	    {
		    pet = obj;
	    }
	    
	    public void SetFx(GameObject obj)
	    {
		    fx = obj;
	    }

	    public void Dispose()
	    {
		    // Does nothing unless a character object is set. Otherwise it destroys the object with
		    // its pet and effect, clears the references and unbinds the IntroTransform.
		    if (gameObject != null)
		    {
			    Destroy(gameObject);
			    
			    if (pet != null)
			    {
				    Destroy(pet);
				    pet = null;
			    }
			    
			    if (fx != null)
			    {
				    Destroy(fx);
				    fx = null;
			    }

			    gameObject = null;
			    animator = null;
			    equipment = null;
			    transform.Dispose();
		    }
	    }
    }

    /// <summary>
    /// Mercenary, Acrobat and Magician take 0 to 2 and Max is 3, the same size as the prefab arrays
    /// in IntroResources; None (-1) marks no choice.
    /// </summary>
    private enum GalmerelCharacter
	{
		None = -1,
        Mercenary,
        Acrobat,
        Magician,
        Max,
    }

	/// <summary>
	/// Face1 to Face3 take 0 to 2, Max is 3, and None (-1) means no face is chosen.
	/// </summary>
	private enum CharacterFaces
	{
		None = -1,
		Face1,
		Face2,
		Face3,
		Max,
	}

    private class IntroResources
	{
		public GameObject[] prefab_character;
        public GameObject[] prefab_character_fx;
        public GameObject[] prefab_character_pet;
        public GameObject prefab_CharacterCreate_FX;
        public GameObject prefab_characterSelect_Fx;

        public IntroResources()
        {
            // One slot per character class, indexed by GalmerelCharacter.
            prefab_character = new GameObject[3];
            prefab_character_fx = new GameObject[3];
            prefab_character_pet = new GameObject[3];
        }

		public void Dispose()
		{
			// Immediately destroys the "FX" and "Image" children of the scene object at
			// "Object/Resources", then drops all prefab references.
			GameObject Object = GameObject.Find("Object/Resources");
			
			DestroyImmediate(Object.transform.Find("FX").gameObject);
			DestroyImmediate(Object.transform.Find("Image").gameObject);

			prefab_character = null;
			prefab_character_fx = null;
			prefab_character_pet = null;
			prefab_CharacterCreate_FX = null;
			prefab_characterSelect_Fx = null;
		}
	}

    /// <summary>
    /// Logo is 0 and Max is 14; AccessAuthority is declared after Max, so its value is 15.
    /// </summary>
    private enum IntroOperation
    {
        None = -1,
        
        Logo,
        IntroMovie,
        Agreement,
        Loding,
        MainLobby,
        Login,
        Server,
        Config,
        Advertising,
        CharacterCreate,
        CharacterSelect,
        CharacterDelete,
        MessageLog,
        Animation,
        Max,
		AccessAuthority,
    }

    /// <summary>
    /// Holds the player's picks on the create and select screens; -1 and None mean nothing is
    /// picked, and Reset puts every field back to those values.
    /// </summary>
    private class IntroData
    {
        public GalmerelCharacter CharacterCreate_SelectNumber_Character = GalmerelCharacter.None;
        public CharacterFaces CharacterCreate_SelectNumber_Face = CharacterFaces.None;
        public string CharacterCreate_SelectNumber_Name;

        public int CharacterSelect_SelectNumber_Character = -1;
        public int CharacterSelect_SelectDeleteNumber_Character = -1;

        public IntroData()
        {
        }

        public void Reset()
        {
            CharacterCreate_SelectNumber_Character = GalmerelCharacter.None;
            CharacterCreate_SelectNumber_Face = CharacterFaces.None;
            CharacterCreate_SelectNumber_Name = null;

            CharacterSelect_SelectNumber_Character = -1;
            CharacterSelect_SelectDeleteNumber_Character = -1;
        }
    }
}
