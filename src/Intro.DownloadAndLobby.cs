/*
 * Drives the intro view from start-up to the game-start button. Init either plays the intro movie
 * and then shows the agreement or login, or starts authentication straight away. Loding_Open then
 * either runs CheckVersion, which hands off to DownloadAssets and then LodingResouces, or goes
 * straight to LodingResouces; that path ends in Loding_Close, which tears down the start-up panels
 * and opens the main lobby. The download coroutines share m_webRequest, m_nDownFiles,
 * m_nDowndFiles, m_nRetryCnt and isDownloading, so only one download pass may run at a time.
 * Several steps call StopAllCoroutines, which cancels every coroutine on this component, not just
 * the download ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public partial class Intro : View
{
    /// <summary>
    /// Entry point of the intro flow. UI strings and config are set up first because both branches
    /// below show UI that depends on them.
    /// </summary>
    public void Init(bool isFirstUser)
    {
        Setting_UI_Init_String();
        Setting_UI_Config();

        //사운드 
        isMainSound = true;


        // A first user gets the intro movie; its close handler, IntroMovie_Close, continues to the
        // agreement screen or authentication. Any other user skips the movie and authenticates at
        // once.
        if (isFirstUser)
        {
            Debug.Log("[Intro] Init() \n\n 1. Setting_UI_Init_String() \n 2. FirstUser -> IntroMovie_Open() \n");

            Sound_IntroBGM_Play();
            
            IntroMovie_Open();
        }   
        else
        {
            Debug.Log("[Intro] Init() \n\n 1. Setting_UI_Init_String() \n 2. ReconnetUser -> _controller.AuthenticateUser() \n");

            // Either the global config flag or this view's own flag selects the character-select
            // music; otherwise the normal BGM plays.
            if (Config.instance.isTransform_CharacterSelect || isTransform_CharacterSelect)
            {
                Sound_SelectBGM_Play();
            }
            else
            {
                Sound_BGM_Play();
            }
            
            // The user is already known here, so there is no agreement step and authentication
            // starts immediately.
            _controller.AuthenticateUser();
        }


        // The relocation button is shown only when the system setting is exactly "Y"; any other
        // value hides it.
        SetVisibleServiceRelocation(Config.instance.SystemSettingList["serviceRelocationRequestBtnYn"] == "Y");
    }


    #region Logo ...  

    void Logo_Open()
    {
        // Recording the operation first lets other code tell which intro stage is active.
        SetOperation(IntroOperation.Logo);

        ui_Logo_Panel.gameObject.SetActive(true);

        // Started from an IEnumerator, so the sequence runs over several frames while Open returns
        // at once.
        StartCoroutine(Logo_Sync());
    }

    public void Logo_Close()
    {
        // Logo_Dispose sets the panel to null, so this guard makes a later close, such as the one
        // in Loding_Open, do nothing once the logo is gone.
        if (ui_Logo_Panel != null)
        {
            StopCoroutine("Logo_Sync");

            ui_Logo_Panel.gameObject.SetActive(false);
        }
    }

    IEnumerator Logo_Sync()
    {
        // Restarts the logo tween from its start. After 1.6 seconds the "FadeIn" child is switched
        // on and its own tween is restarted, which plays the fade over the logo.
        GetSafeComponent<DOTweenAnimation>(ui_Logo_Panel, "ObmeTix").DORestart(false);

        yield return new WaitForSeconds(1.6f);


        Transform fadeIn = GetSafeComponent<Transform>(ui_Logo_Panel, "FadeIn");
        fadeIn.gameObject.SetActive(true);
        GetSafeComponent<DOTweenAnimation>(fadeIn).DORestart(false);
    }

    public void Logo_Dispose()
    {
        if (ui_Logo_Panel != null)
        {
            // DestroyImmediate removes the panel in this frame. The field is then cleared so the
            // null checks in Logo_Close and here skip work on the destroyed object.
            DestroyImmediate(ui_Logo_Panel.gameObject);
            ui_Logo_Panel = null;
        }
    }

    IEnumerator ActivateLogo(bool isActive)
    {
        // Calraro mode takes priority over the service code: in that mode the ME check is never
        // reached. Only the Calraro branch also resizes the image to 1024x159, so the ME sprite
        // keeps the existing size.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            ui_Logo_Panel.Find("ObmeTix").GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 159);
            ui_Logo_Panel.Find("ObmeTix").GetComponent<Image>().sprite =Resources.Load<Sprite>("Intro/Calbeto_logo");
        }
        else if (Config.instance.ServiceCode == EnServiceCode.ME)
        {
            ui_Logo_Panel.Find("ObmeTix").GetComponent<Image>().sprite = Resources.Load<Sprite>("Intro/gp7logo");
        }


        // Whatever sprite was chosen, the logo image is then shown or hidden by isActive.
        ui_Logo_Panel.Find("ObmeTix").gameObject.SetActive(isActive);
        
        yield return null;
    }
    #endregion


    #region Intro Movie

    void IntroMovie_Open()
    {
        SetOperation(IntroOperation.IntroMovie);

        // The movie scene is loaded additively so this view's scene stays loaded under it and can
        // react when IntroMovie_Close unloads it.
        SceneManager.LoadScene("IntroMovie", LoadSceneMode.Additive);
    }
    
    public void IntroMovie_Close()
    {
        //Load IntroBGM는 DontDestroyWithLoad에 애사워 checkScene null체크로 인해 매번 IntroBGM를 불러옵니다.
        //Load IntroBGM를 이곳에서 호출하지 않습니다. 
        SceneManager.UnloadScene("IntroMovie");
        // The intro music is stopped before the volume-control coroutine starts, so the two tracks
        // do not overlap when the movie ends.
        Sound_IntroBGM_Stop();
        StartCoroutine(Sound_BGM_VolumeControlPlay());


        //인트로무비 쓰고 로고 무조건 꺼 -- 쓸데업슨 코루틴 재생
        Logo_Close();

        // In Calraro mode the agreement screen is skipped and authentication starts straight away.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            // The background is opened here because in this mode no agreement panel will cover the
            // screen before authentication.
            OpenBackground();
            _controller.AuthenticateUser();
        }
        else
        {
            // In other modes the agreement screen comes next, and its agree handler then opens the
            // login.
            Agreement_Open();
        }
    }
    #endregion


    #region  Panel : Background Setting...

    /// <summary>
    ///  OpenBackground() <br /> PanelBackground을 오픈!
    /// </summary>
    public void OpenBackground()
    {
        ui_Canvas.Find("PanelBackground").gameObject.SetActive(true);
    }

    /// <summary>
    ///  CloseBackground() <br /> PanelBackground을 닫음!
    /// </summary>
    public void CloseBackground()
    {
        ui_Canvas.Find("PanelBackground").gameObject.SetActive(false);
    }

    #endregion  Panel : Background Setting ...



    #region  Panel : Language  ...

    /// <summary>
    /// Builds one button per supported language in the scroll list, then shows the panel and starts
    /// cycling the title text.
    /// </summary>
    public void SelectLanguage()
    {
        Transform parent = ui_Canvas.Find("LanguageSelectBackground");
        Transform scrollContent = parent.Find("LanguageSelect/ImageBackground/Viewport/Content");
        GameObject prefab = Resources.Load<GameObject>("Intro/ImageLanguage");

        foreach (KeyValuePair<EnServerLanguage, string> item in Config.instance.SupportedLanguageList)
        {
            EnServerLanguage language = item.Key;

            // These three languages are skipped by their enum name, so they never get a slot,
            // whatever the supported list holds.
            if (item.Key.ToString().CompareTo("Arabic") == 0 || item.Key.ToString().CompareTo("ChineseSimplified") == 0 ||
                item.Key.ToString().CompareTo("Thai") == 0)
            {
                continue;
            }

            Transform slot = Instantiate<GameObject>(prefab).transform;
            slot.name = item.Key.ToString();
            // SetParent keeps world position by default, so scale and anchored position are reset
            // afterwards. Without this, the slot would carry the canvas scaling and land away from
            // the layout origin.
            slot.SetParent(scrollContent);

            // Each label is written through the embedded-text lookup with index 1 for this
            // language. Indexes 2, 3 and 4 are used for the confirm dialog.
            slot.Find("TextLanguage").GetComponent<Text>().text = Config.instance.GetSelectLanguageEmbeddedText(language, 1);

            RectTransform rt = slot.GetComponent<RectTransform>();
            rt.localScale = new Vector3(1, 1, 1);
            rt.anchoredPosition3D = new Vector3(0, 0, 0);

            Button button = slot.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // The lambda captures the local copy of the key, so each button opens the confirmation
            // for its own language.
            button.onClick.AddListener(() => { ShowConfirmSelectLanguage(language); });
        }

        parent.gameObject.SetActive(true);

        // The title text starts changing only once the panel is active.
        StartCoroutine(ChangeTextSelectLanguage());
    }

    /// <summary>
    /// Fills the shared confirmation dialog with texts for the chosen language and rewires its OK
    /// and No buttons.
    /// </summary>
    void ShowConfirmSelectLanguage(EnServerLanguage language)
    {
        Transform confirmPanel = ui_Canvas.Find("LanguageSelectBackground/LanguageSelect/ImageConfirm");

        confirmPanel.Find("ImageContent/TextContent").GetComponent<Text>().text = Config.instance.GetSelectLanguageEmbeddedText(language, 2);
        confirmPanel.Find("ImageButtonOk/TextButtonOk").GetComponent<Text>().text = Config.instance.GetSelectLanguageEmbeddedText(language, 3);
        confirmPanel.Find("ImageButtonNo/TextButtonNo").GetComponent<Text>().text = Config.instance.GetSelectLanguageEmbeddedText(language, 4);

        // The same two buttons are reused for every language. Removing the old listeners first
        // means OK acts only on the language tapped last, and not on each one tapped before it.
        confirmPanel.Find("ImageButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
        confirmPanel.Find("ImageButtonOk").GetComponent<Button>().onClick.AddListener(() =>
        {
            SwitchConfirmSelectLanguage(false);
            ui_Canvas.Find("LanguageSelectBackground/LanguageSelect").gameObject.SetActive(false);

            // The choice is stored under "Language" in the device-language form that
            // ConvertToDeviceLanguage returns, and saved at once so it is on disk before the scene
            // load starts.
            PlayerPrefs.SetString("Language", Config.instance.ConvertToDeviceLanguage(language));
            PlayerPrefs.Save();

            StopCoroutine(ChangeTextSelectLanguage());

            // Loading starts only after the preference is saved.
            StartLoadScene();
        });

        confirmPanel.Find("ImageButtonNo").GetComponent<Button>().onClick.RemoveAllListeners();
        confirmPanel.Find("ImageButtonNo").GetComponent<Button>().onClick.AddListener(() => { SwitchConfirmSelectLanguage(false); });

        SwitchConfirmSelectLanguage(true);
    }

    /// <summary>
    /// Cycles the title through the language texts every 5 seconds, with an index that goes up by
    /// one each pass: 0, 1, 2 and so on. The loop never ends by itself.
    /// </summary>
    IEnumerator ChangeTextSelectLanguage()
    {
        Text text = ui_Canvas.Find("LanguageSelectBackground/LanguageSelect/ImageTitle/TextTitle").GetComponent<Text>();

        int nCount = 0;
        while (true)
        {
            text.text = Config.instance.GetSelectLanguageText(nCount++);

            yield return new WaitForSeconds(5.0f);
        }
    }

    void SwitchConfirmSelectLanguage(bool bShow)
    {
        ui_Canvas.Find("LanguageSelectBackground/LanguageSelect/ImageConfirm").gameObject.SetActive(bShow);
    }

    #endregion  Panel : Language ...




    #region Panel : FirsUser Agreement ...
    //[UI_Panel : FirstUser]

    void Agreement_Open()
    {
        // Setting the operation before the panel is shown records which intro stage is on screen.
        SetOperation(IntroOperation.Agreement);

        // The agree button's visibility is synced with the current toggle states before the panel
        // appears, so toggles already on show the button immediately.
        Agreement_CheckAgree();
        ui_Agreement_Panel.gameObject.SetActive(true);
    }

    public void Agreement_Close()
    {
        ui_Agreement_Panel.gameObject.SetActive(false);
    }

    public void Agreement_Dispose()
    {
        // The panel is destroyed and the toggle references are cleared. Agreement_Open and
        // Agreement_CheckAgree need these fields, so they must not run after this.
        DestroyImmediate(ui_Agreement_Panel.gameObject);

        ui_Agreement_Panel = null;
        ui_Agreement_Toggle_CheckAgree1 = null;
        ui_Agreement_Toggle_CheckAgree2 = null;
    }

    void Agreement_CheckAgree()
    {
        // Both toggles must be on to show the agree button; any other combination hides it.
        if (ui_Agreement_Toggle_CheckAgree1.isOn && ui_Agreement_Toggle_CheckAgree2.isOn)
        {
            Agreement_OpenButton();
        }
        else
        {
            Agreement_CloseButton();
        }
    }

    void Agreement_OpenButton()
    {
        ui_Agreement_Button_Agree.gameObject.SetActive(true);
    }

    void Agreement_CloseButton()
    {
        ui_Agreement_Button_Agree.gameObject.SetActive(false);
    }

    void Agreement_Agree()
    {
        // The completion event is sent before the panel closes and the login opens.
        Config.instance.SendTrackEvent("terms_complete", null);
        Agreement_Close();
        Login_Open();
    }
    #endregion



    #region *Panel : Use Grade UI ...
    
    public IEnumerator ShowUseGradeScreen()
    {
        ui_Grade_Panel.gameObject.SetActive(true);
        // Config.instance.Dic["A01_TXT_097"] is the format string, and "\n" plus
        // Config.instance.Dic["A01_TXT_098"] is its single argument, so the second text is placed
        // into the first, starting on a new line.
        ui_Grade_Panel.Find("Text").GetComponent<Text>().text = String.Format(Config.instance.Dic["A01_TXT_097"], ("\n"+Config.instance.Dic["A01_TXT_098"]));

        yield return new WaitForSeconds(3.0f);

        // After the 3-second notice, loading starts with asset download on. Loding_Open hides this
        // grade panel.
        Loding_Open(true);
    }

    #endregion


    #region *Panel : Loding ...

    /// <summary>
    /// Switches from the intro screens to the loading panel. isAssetDownload picks the path: true
    /// checks and downloads bundles before preloading, false preloads only.
    /// </summary>
    public void Loding_Open(bool isAssetDownload)
    {
        ui_Grade_Panel.gameObject.SetActive(false);
        SetOperation(IntroOperation.Loding);

        Debug.Log("[Intro] Loding_Open(bool isAssetDownload) \n\n 1. isAssetDownload = true ?  StartCoroutine(CheckVersion()) -> DownloadAssets() : StartCoroutine(LodingResouces()) -> LodingResouces() \n ");
        
        Logo_Close();

        // The intro camera is switched off while loading; MainLobby_Open(Server) turns it back on.
        introCamera.gameObject.SetActive(false);

        ui_MainLoding_Panel.gameObject.SetActive(true);

        Sound_MainBGM_Play();

        // Only the download path starts the loading banner. Both paths end in LodingResouces and
        // then Loding_Close.
        if(isAssetDownload) {
            ui_Loading_IntroBaner.BasicLoadingUserStart();
            StartCoroutine(CheckVersion());
        }
        else {
            StartCoroutine(LodingResouces());
        }
    }
    
    /// <summary>
    /// Runs once when loading ends. The agreement and loading disposals have no null check, so
    /// their panels must still exist when this runs.
    /// </summary>
    private void Loding_Close()
    {   
        ui_MainLoding_Panel.gameObject.SetActive(false);
        Loading_Dispose();
        Agreement_Dispose();
        Logo_Dispose();

        // The notice list is requested and placement is created before the lobby opens.
        _controller.GetNoticeList();

        CreatePlacement();

        MainLobby_Open();
    }

    public void Loading_Dispose()
    {
        DestroyImmediate(ui_MainLoding_Panel.gameObject);
        ui_MainLoding_Panel = null;
        ui_Loding_Progress_Material = null;
        ui_Loding_Progress_Title = null;
        ui_Loding_Progress_Value = null;
        
        // Unloading runs after the panel and its progress references are cleared, so assets used
        // only by that panel can be freed.
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// First pass over the version list: counts the bundles that are not yet cached for the
    /// "downloaded/total" title, and fills the bar per entry.
    /// </summary>
    IEnumerator CheckVersion()
    {   
        m_nDownFiles = 0;
        m_sAssetBundleURL = Config.instance.SystemSettingList["assetBundleUrl"];


        ui_Loding_Progress_Material.SetFloat("_Fill", 0);
        ui_Loding_Progress_Title.text = Config.instance.Dic["A01_TXT_075"];

        for (int i = 0; i < Config.instance.VersionList.Count; i++)
        {
            // Each entry has three backtick-separated fields. The first two wrap the global bundle
            // version inside the URL, and the third is the integer cache version. For an entry
            // "p`s`5", the URL is the base URL + "p" + AssetBundleVersion + "s", at version 5.
            string[] sArr = Config.instance.VersionList[i].Split('`');
            string sUrl = m_sAssetBundleURL + sArr[0] + Config.instance.AssetBundleVersion + sArr[1];
            int nVer = Int32.Parse(sArr[2]);

            // A bundle counts toward m_nDownFiles only when this exact URL and version pair is not
            // in the cache.
            if (!Caching.IsVersionCached(sUrl, nVer))
            {
                m_nDownFiles++;
            }
            
            yield return null;
            
            // Progress here is entries checked, not bytes. With 4 entries the bar shows 25.0%,
            // 50.0%, 75.0% and 100.0%, with one entry checked per frame.
            float fCurrent = (i + 1.0f) / Config.instance.VersionList.Count;
            ui_Loding_Progress_Value.text = String.Format("{0:F1}%", fCurrent * 100);
            ui_Loding_Progress_Material.SetFloat("_Fill", fCurrent);
        }


        // Download starts only after counting, so the title can show the real total. With an empty
        // list the count stays 0 and the download loop does nothing.
        StartCoroutine(DownloadAssets());
    }

    /// <summary>
    /// Second pass: makes sure each listed bundle is loaded, either from the cache or by download.
    /// On success it continues to LodingResouces; on failure it starts again from CheckVersion.
    /// </summary>
    IEnumerator DownloadAssets()
    {
        Config.instance.SendTrackEvent("Start_Downloading_Resources", null);

        bool bError = false;

        m_nDowndFiles = 0;
        
        string Message = Config.instance.Dic["A01_TXT_037"];
        
        ui_Loding_Progress_Material.SetFloat("_Fill", 0);

        // 60×60×24×15 = 1,296,000 seconds, so cached bundles expire after 15 days without use.
        Caching.expirationDelay = 60 * 60 * 24 * 15;
        // 1024×1024×1024 bytes, so the cache may use up to 1 GiB of disk.
        Caching.maximumAvailableDiskSpace = 1024 * 1024 * 1024;

        // Cache calls are not used until Caching reports ready; the coroutine waits one frame at a
        // time until then.
        while (!Caching.ready)
        {
            yield return null;    
        }

        WaitForSeconds delay = new WaitForSeconds(0.15f);

        // if it is necessary to update
        for (int i = 0; i < Config.instance.VersionList.Count; i++)
        {
            string[] sArr = Config.instance.VersionList[i].Split('`');
            string sUrl = m_sAssetBundleURL + sArr[0] + Config.instance.AssetBundleVersion + sArr[1];
            int nVer = Int32.Parse(sArr[2]);

            // Bundles that Config already holds are skipped entirely.
            if (Config.instance.GetAssetBundle(sUrl, nVer) == null)
            {
                // A cached bundle is marked as used, which resets its expiry clock. It is still
                // requested below, but it loads from the cache and gets no progress slider.
                if (Caching.IsVersionCached(sUrl, nVer))
                {
                    Caching.MarkAsUsed(sUrl, nVer);
                    isDownloading = false;
                }
                else
                {
                    // Only real downloads advance the counter, so the title reads, for example, 2
                    // of 3 against the total from CheckVersion.
                    m_nDowndFiles++;
                    ui_Loding_Progress_Title.text = String.Format(Message, m_nDowndFiles, m_nDownFiles);
                    isDownloading = true;
                }
                
                // The URL, version and a CRC of 0 go to GetAssetBundle; the request loads the
                // cached copy when that version is present.
                m_webRequest = UnityWebRequest.GetAssetBundle(sUrl, (uint) nVer, (uint) 0);
                
                // The slider coroutine polls m_webRequest, which was just set, while Send is
                // awaited.
                if (isDownloading) StartCoroutine(DownloadAssetSliderStart());
                yield return m_webRequest.Send();

                // On error the request is disposed and cleared, so the slider stops reading it.
                // The retry count goes up and the loop stops, leaving the rest of the list for the
                // next pass.
                if (!String.IsNullOrEmpty(m_webRequest.error))
                {
                    Debug.Log(sUrl + " :: " + nVer + " :: request.error : " + m_webRequest.error + ":" + Time.time);
                    Config.instance.SendLogCalraro("AssetBundle Download Error : " + m_webRequest.error);
                    bError = true;
                    
                    //request dispose
                    m_webRequest.Dispose();
                    m_webRequest = null;
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                    
                    //retry increase.
                    m_nRetryCnt++;
                    break;
                }

                // The loaded bundle is registered under its URL followed by its version. For
                // example, URL ".../ui" at version 5 gets the key ".../ui5". A key that is already
                // present makes Add throw.
                AssetBundleRef abRef = new AssetBundleRef(sUrl, nVer);
                abRef.assetBundle = DownloadHandlerAssetBundle.GetContent(m_webRequest);

                Config.instance.AssetBundleRefList.Add(sUrl + nVer.ToString(), abRef);

                // After a real download, a 0.15-second pause lets the bar be seen at its final
                // value before the next bundle.
                if(isDownloading) {
                    isDownloading = false;
                    yield return delay;
                }

                //request dispose
                m_webRequest.Dispose();
                m_webRequest = null;
                Resources.UnloadUnusedAssets();
                GC.Collect();
                
                //retry reset.
                m_nRetryCnt = 0;
            }
            else
            {
                bError = false;
            }
        }
 
        // bError is set only by the error branch, which also ends the loop. Reaching here without
        // it means every entry was handled.
        if(!bError)
        { 
            yield return null;
            Message = null; m_webRequest = null;

            // StopAllCoroutines also stops any slider coroutines still polling. LodingResouces is
            // started afterwards, so it is not cancelled by that call.
            StopAllCoroutines();
            
            Config.instance.SendTrackEvent("Complete_Downloading_Resources", null);
            StartCoroutine(LodingResouces());
        }
        else
        {
            // On failure every coroutine here is stopped and the whole check restarts by name.
            // m_nRetryCnt goes back to 0 after each successful bundle, so the limit counts only
            // failures in a row: counting from zero, the 1001st failure in a row leaves loading
            // stopped.
            yield return new WaitForSeconds(0.2f);
            StopAllCoroutines();
            
            if (m_nRetryCnt <= 1000)
            {
                StartCoroutine("CheckVersion");    
            }
        }
    }

    /// <summary>
    /// Polls the current request every downloadSpeed seconds and mirrors its progress on the bar
    /// and the percent text. It runs until StopAllCoroutines ends it.
    /// </summary>
    IEnumerator DownloadAssetSliderStart()
    {
        while (true)
        {
            yield return new WaitForSeconds(downloadSpeed);

            if (m_webRequest != null)
            {
                // Negative progress values are shown as their absolute value, so the fill and the
                // text are never negative. For example, 0.42 becomes fill 0.42 and "42.0%".
                ui_Loding_Progress_Material.SetFloat("_Fill", m_webRequest.downloadProgress < 0 ? m_webRequest.downloadProgress * -1 : m_webRequest.downloadProgress);
                ui_Loding_Progress_Value.text = String.Format("{0:F1}%", (m_webRequest.downloadProgress < 0 ? m_webRequest.downloadProgress * -1 : m_webRequest.downloadProgress) * 100);

                // An error seen here also stops everything and restarts CheckVersion after 0.2
                // seconds.
                if (!String.IsNullOrEmpty(m_webRequest.error))
                {
                    Debug.Log("==========================================================");
                    
                    yield return new WaitForSeconds(0.2f); StopAllCoroutines(); StartCoroutine("CheckVersion");
                    
                    break;
                }
            }
        }
       
    }

    /// <summary>
    /// Shows a time-based loading bar while preloading starts in parallel. The bar follows fixed
    /// steps, not the preload's progress.
    /// </summary>
    IEnumerator LodingResouces()
    {
        float AddValue = 0.0f;

        mShaderVariantCollection.WarmUp(); // 쉐이더, 이펙트 강제 로딩 처리. 중요함.

        ui_Loding_Progress_Title.text = Config.instance.Dic["A01_TXT_036"];

        WaitForSeconds delay = new WaitForSeconds(0.03f);
        
        //0~3까지
        while (AddValue < 3.0f)
        {
            // AddValue runs on a 0–10 scale: it shows as AddValue×10 percent and fills
            // AddValue×0.1. Steps of 0.11 every 0.03 seconds take 28 ticks, about 0.84 seconds, to
            // pass 3.0.
            ui_Loding_Progress_Value.text = String.Format("{0:F1}%", AddValue * 10);
            ui_Loding_Progress_Material.SetFloat("_Fill", AddValue * 0.1f);
            yield return delay;

            AddValue += 0.11f;
        }

        AddValue = 3.0f;
        // Preloading starts at 30% and is not awaited, so the bar keeps moving whether or not the
        // pools have finished.
        StartCoroutine(PreloadingResources());
        
        //3~8까지 
        while (AddValue < 8.0f)
        {
            // From 3 to 8 takes 46 ticks, about 1.4 seconds, showing 30% to about 79.6%.
            ui_Loding_Progress_Value.text = String.Format("{0:F1}%", AddValue * 10);
            ui_Loding_Progress_Material.SetFloat("_Fill", AddValue * 0.1f);
            yield return delay;

            AddValue += 0.11f;
        }

        //8~10까지
        AddValue = 8.0f;
        // From 8 to 10 takes 19 ticks, about 0.57 seconds. The value is then set to exactly 10 so
        // the final text reads "100.0%", not the last step's value.
        while (AddValue < 10.0f)
        {
            ui_Loding_Progress_Value.text = String.Format("{0:F1}%", AddValue * 10);
            ui_Loding_Progress_Material.SetFloat("_Fill", AddValue * 0.1f);
            yield return delay;

            AddValue += 0.11f;
        }


        //3D 로딩 애니메이션 종료 후 페이드 아웃
        AddValue = 10.0f;
        ui_Loding_Progress_Value.text = String.Format("{0:F1}%", AddValue * 10);
        ui_Loding_Progress_Material.SetFloat("_Fill", AddValue * 0.1f);

        ui_MainLoding_Panel.transform.Find("FadeIn").gameObject.SetActive(true);

        // The && chain stops at the first false result. The three intro characters are disposed
        // only when all three creations return true.
        if (CharacterCreate(GalmerelCharacter.Mercenary) && CharacterCreate(GalmerelCharacter.Acrobat) && CharacterCreate(GalmerelCharacter.Magician))
        {
            for (int i = 0; i < 3; i++)
            {
                introCharacters[i].Dispose();
            }

        }
        
        // The 1.5-second wait lets the fade-in play before the panels are torn down in
        // Loding_Close.
        yield return new WaitForSeconds(1.5f);

        Config.instance.SendTrackEvent("Complete_Caching_Resources", null);
        Loding_Close();
    }

    /// <summary>
    /// Sets up object pools once. When a ResourceContainer instance already exists, nothing is
    /// added.
    /// </summary>
    IEnumerator PreloadingResources()
    {
        if (ResourceContainer.Instance == null)
        {
            GameObject containerObj = new GameObject("ResourceContainer");
            containerObj.AddComponent<ResourceContainer>();

            ResourceContainer container = ResourceContainer.Instance;

            // Five bundle tags are registered with count 1, and one resources tag with count 2.
            container.BundleLoadTagList.Add(new ResourceContainer.LoadTag("effect_1", 1));
            container.BundleLoadTagList.Add(new ResourceContainer.LoadTag("effect_2", 1));
            container.BundleLoadTagList.Add(new ResourceContainer.LoadTag("effect_3", 1));
            container.BundleLoadTagList.Add(new ResourceContainer.LoadTag("effect_common", 1));
            container.BundleLoadTagList.Add(new ResourceContainer.LoadTag("effect_mon", 1));

            container.ResourcesLoadTagList.Add(new ResourceContainer.LoadTag("DropItem", 2));

            float progressMax = container.BundleLoadTagList.Count + container.ResourcesLoadTagList.Count;

            for (int i = 0; i < container.BundleLoadTagList.Count; ++i)
            {
                // Bundle pools load as separate coroutines on this component, all started in the
                // same frame and not awaited.
                StartCoroutine(
                    container.GameObjectPoolManager.AddObjectPoolByAssetBundleAsync(container.BundleLoadTagList[i].name, container.BundleLoadTagList[i].count));
            }

            for (int i = 0; i < container.ResourcesLoadTagList.Count; ++i)
            {
                // Resource pools load one at a time, with a frame between each so the UI keeps
                // updating.
                container.GameObjectPoolManager.AddObjectPoolByResources(container.ResourcesLoadTagList[i].name, container.ResourcesLoadTagList[i].count);

                // Wait to prevent ui disconnect.
                yield return null;
            }
        }
    }
    #endregion

    #region *Panel : MainLobby...

    /// <summary>
    /// Writes the version line and the user-id line into the lobby text, each from its own format
    /// string, then hands over to the controller to open game start.
    /// </summary>
    public void MainLobby_Open()
    {
        //버전과 UID 참조
        GetSafeComponent<Text>(ui_MainLobby_Panel, "TextVersionName").text =
            String.Format(Config.instance.Dic["A01_TXT_083"], Config.instance.VersionName) +"\n"+ String.Format(Config.instance.Dic["A01_TXT_082"], Config.instance.CurrentUser.userId);

        Config.instance.InitializeFont();

        Debug.Log("[Intro] MainLobby_Open() \n\n 1. _controller.OpenGameStart() \n ");
        _controller.OpenGameStart();
    }

    /// <summary>
    /// Shows the lobby for the given server. The logo is chosen from the "gui_intro" bundle: in
    /// Calraro mode KR and TW get their own images and every other code gets the default; outside
    /// Calraro the default is always used.
    /// </summary>
    public void MainLobby_Open(Server lastServer)
    {
        Debug.Log("[Intro] MainLobby_Open(Server lastServer) \n\n 1. PhotonEngine.Instance.Disconnect() \n 2. UI Animation \n ");

        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            switch (Config.instance.ServiceCode)
            {
                case EnServiceCode.KR:
                    ui_MainLobby_Panel.Find("Logo").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_logo_kr");
                    break;
                case EnServiceCode.TW:
                    ui_MainLobby_Panel.Find("Logo").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_logo_tw");
                    break;
                default:
                    ui_MainLobby_Panel.Find("Logo").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_logo");
                    break;
            }
        }
        else
        {
            ui_MainLobby_Panel.Find("Logo").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_intro", "img_logo");
        }

        // The Photon connection is dropped when the lobby is shown.
        PhotonEngine.Instance.Disconnect();
        
        // 계정연동 버튼 처리.
        UpdateAccountLinkButton();

        Server_SetServerText(lastServer, false);

        //animation
        introCamera_MainLobby_Transform.Translate();

        // Tweens already on the camera transform are paused first, so the new 12-second move to
        // (0.8, 5, -5) is the one moving it.
        introCamera_MainLobby_Transform.transform.DOPause();
        introCamera_MainLobby_Transform.transform.DOLocalMove(new Vector3(0.8f, 5, -5), 12.0f);

        introCamera.gameObject.SetActive(true);

        // Vignetting holds for 0.5 seconds, then clears over 5 seconds.
        StartCoroutine(VignettingFade(5, 0.5f));

        ui_MainLobby_Panel.Find("FadeOut").gameObject.SetActive(true);

        ui_MainLobby_Panel.gameObject.SetActive(true);
    }

    public void UpdateAccountLinkButton()
    {
        // The login button is hidden in Calraro mode and shown in every other mode.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            ui_MainLobby_Button_Login.gameObject.SetActive(false);
        }
        else
        {
            ui_MainLobby_Button_Login.gameObject.SetActive(true);
        }

    }

    void MainLobby_Close()
    {
        ui_MainLobby_Panel.gameObject.SetActive(false);
    }

    void MainLobby_Dispose()
    {
        // The lobby panel is destroyed and its button and text references cleared, so no lobby
        // method that uses them may run afterwards.
        DestroyImmediate(ui_MainLobby_Panel.gameObject);
        ui_MainLobby_Panel = null;
        ui_MainLobby_Button_ServerOpen = null;
        ui_MainLobby_Button_Login = null;
        ui_MainLobby_Button_GameStart = null;
        ui_MainLobby_Button_Config = null;
        ui_MainLobby_Text_Server = null;
    }

    /// <summary>
    /// Starts at intensity 3 and blur 4, waits for the delay, then lowers both in a straight line
    /// to zero over the duration. For example, with duration 5 at 2.5 seconds, intensity is 1.5 and
    /// blur is 2.0.
    /// </summary>
    IEnumerator VignettingFade(float duration = 3.0f, float delay = 3.0f)
    {
        introCamera_Vignetting.intensity = 3.0f;
        introCamera_Vignetting.blur = 4.0f;
        introCamera_Vignetting.enabled = true;

        yield return new WaitForSeconds(delay);

        // With a duration of 0 or less the loop body never runs, so no division by zero happens
        // and the values drop straight to zero.
        for (float fTime = 0; fTime < duration; fTime += Time.deltaTime)
        {
            introCamera_Vignetting.intensity = 3.0f - (fTime * 3.0f / duration);
            introCamera_Vignetting.blur = 4.0f - (fTime * 4.0f / duration);
            yield return 0f;
        }

        // The values are set to exactly zero because the last frame can stop short of duration,
        // leaving a small leftover; the effect is then switched off.
        introCamera_Vignetting.intensity = 0.0f;
        introCamera_Vignetting.blur = 0.0f;

        introCamera_Vignetting.enabled = false;
    }

    #region *Panel : MainLobby.Server ...
    
    void MainLobby_Server_Open()
    {
        Server_Open();
    }

    #endregion

    #region *Panel : MainLobby.Login ...
    
    private void MainLobby_Login_Open()
    {
        // The guest button is hidden for any user type other than 1; for type 1 it is left in
        // whatever state it already had.
        if (Config.instance.CurrentUser.userType != 1)
        {
            ui_Login_Button_Guest.gameObject.SetActive(false);
        }

        ui_Login_Button_Close.gameObject.SetActive(true);

        StartCoroutine(Login_OpenAnimation());
    }

    public void CloseLoginPanel()
    {
        ui_Login_Panel.gameObject.SetActive(false);
    }
    
    #endregion
    
    #region *Panel : MainLobby.Config ...
    
    void MainLobby_Config_Open()
    {
        Config_Open();
    }

    #endregion


    /// <summary>
    /// Handles the game-start press: first-login server gate, network check, loading overlay, then
    /// controller requests.
    /// </summary>
    public void MainLobby_GameStart()
    {
        // Until "FirstLogin" is stored, the first press opens server selection instead of
        // starting. Once a server has been chosen, the key is saved so later launches skip this
        // gate.
        if (!PlayerPrefs.HasKey("FirstLogin"))
        {
            if (!m_bSelectServer)
            {
                MainLobby_Server_Open();
                return;
            }
            else
            {
                PlayerPrefs.SetInt("FirstLogin", 1);
                PlayerPrefs.Save();
            }
        }

        Config.instance.SendTrackEvent("Gamestart", null);

        Debug.Log("MainLobby_GameStart");

        Config.instance.InitializeFont();

        // With no network, the alert's only action quits the app, and nothing further runs.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Alert(Config.instance.Dic["A01_TXT_080"], Config.instance.Dic["A01_BTN_019"], () => { Application.Quit(); });
            return;
        }

        //Transform 연출의 경우 IntroCameraSetting.cs의 StartTransform()에서 처리합니다.
        if (!Config.instance.isTransform_CharacterSelect)
        {
            // The loading overlay opens only when the character-select transform is off.
            SimpleLoading_Open();
        }

        // Only Calraro mode runs the server health check and friend visibility; the free-charge
        // list is requested in every mode.
        if (Config.instance.ServiceMode == EnServiceMode.Calraro)
        {
            _controller.HealthCheckServer();
            _controller.IsVisibleFriend();
        }

        _controller.GetFreeChargeSdkList();
    }

    #region 이미지 다운로드 관련 ...

    /// <summary>
    /// Stores the total and resets the bar to zero width with "0/max" text.
    /// UpdateImageDownloadProgress reads m_nMaxCount, so this must be called first.
    /// </summary>
    public void ShowImageDownloadProgress(int max)
    {
        m_nMaxCount = max;

        Transform ProgressBar = ui_MainLobby_Panel.transform.Find("ProgressBar");
        Transform ProgressBarFill = ProgressBar.Find("Fill");
        Text TextProgress = ui_MainLobby_Panel.transform.Find("TextProgress").GetComponent<Text>();

        Vector2 ProgressBarSize = new Vector2(ProgressBar.GetComponent<RectTransform>().sizeDelta.x, ProgressBar.GetComponent<RectTransform>().sizeDelta.y);
        RectTransform ProgressBarFillRect = ProgressBarFill.GetComponent<RectTransform>();

        ProgressBar.gameObject.SetActive(true);
        TextProgress.gameObject.SetActive(true);

        TextProgress.text = "0/" + m_nMaxCount;
        // The fill keeps the bar's height and starts with zero width.
        ProgressBarFillRect.sizeDelta = new Vector2(0, ProgressBarSize.y);
    }

    /// <summary>
    /// remain is the count still left to download, so the count done is m_nMaxCount − remain.
    /// </summary>
    public void UpdateImageDownloadProgress(int remain)
    {
        Transform ProgressBar = ui_MainLobby_Panel.transform.Find("ProgressBar");
        Transform ProgressBarFill = ProgressBar.Find("Fill");
        Text TextProgress = ui_MainLobby_Panel.transform.Find("TextProgress").GetComponent<Text>();

        Vector2 ProgressBarSize = new Vector2(ProgressBar.GetComponent<RectTransform>().sizeDelta.x, ProgressBar.GetComponent<RectTransform>().sizeDelta.y);
        RectTransform ProgressBarFillRect = ProgressBarFill.GetComponent<RectTransform>();

        // When nothing remains, the bar and its text are hidden. Returning before the division
        // means a total of 0 with nothing remaining is handled.
        if (remain == 0)
        {
            ProgressBar.gameObject.SetActive(false);
            TextProgress.gameObject.SetActive(false);
            return;
        }

        TextProgress.text = (m_nMaxCount - remain) + "/" + m_nMaxCount;
        // Fill width is the bar width times the fraction done. For example, with max 10 and remain
        // 4 the text reads "6/10" and the fill is 0.6 of the bar.
        ProgressBarFillRect.sizeDelta = new Vector2(ProgressBarSize.x * ((float)(m_nMaxCount - remain) / (float)m_nMaxCount), ProgressBarSize.y);
    }
    #endregion

    #endregion
}
