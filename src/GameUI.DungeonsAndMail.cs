/*
 * Connects the dungeon and mail popups to the server controller and shows tournament arena result
 * screens. Opening a popup instantiates its prefab under the canvas, hooks the popup's request
 * events to the Send* methods here, which pass each request to _controller, and registers its
 * close method on PopupClear. Server replies come back through the Update* methods, which forward
 * data to whichever popup is still open. Closing reverses the setup: it unregisters from
 * PopupClear, unhooks the events, destroys the popup, nulls its field so it can be opened again,
 * restores the main camera and unloads unused assets.
 */
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.PacketData;
using UnityEngine;
using UnityEngine.UI;

public partial class GameUI : MonoBehaviour
{
    // 결투장 리스트 갱신시 화면 갱신
    public void UpdateTournamentArenaTrialMember(List<TournamentArenaTrialMember> tournamentArenaTrialMemberList)
    {
        // The dungeon UI may not exist, so arena list updates that arrive without it are dropped.
        if (m_DungeonUI != null)
        {
            m_DungeonUI.UpdateTournamentArenaTrialMember(tournamentArenaTrialMemberList);
        }
    }
    // 결승전 리스트 갱신시 화면 갱신
    public void UpdateTournamentArenaFinalMember(List<TournamentArenaFinalMember> tournamentArenaFinalMemberList)
    {
        if (m_DungeonUI != null)
        {
            m_DungeonUI.UpdateTournamentArenaFinalMember(tournamentArenaFinalMemberList);
        }
    }
    // 결투장 보상 정보 UI 생성 함수
    public void OpenTournamentArenaTrialResultPopup(TournamentArenaTrialResult result)
    {
        // 팝업 UI overay 생성
        Transform trnfTournamentArenaTrialResultPopup = (Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "DisplayTournamentArenaAbandonReward")) as GameObject).transform;
        // Both arena result popups reuse the same prefab and layout; only the result type differs.
        // The popup is parented to the object found by the name "Canvas", not to m_trnfCanvas as
        // the dungeon and mail popups are.
        RectTransform rectTransform = trnfTournamentArenaTrialResultPopup.GetComponent<RectTransform>();
        rectTransform.name = "DisplayTournamentArenaAbandonReward";
        rectTransform.SetParent(GameObject.Find("Canvas").transform);
        rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
        // Zero offsets make the rect match its anchors, so a stretch-anchored prefab fills the
        // whole canvas.
        rectTransform.offsetMin = new Vector2(0f, 0f);
        rectTransform.offsetMax = new Vector2(0f, 0f);

        // 그룹 UI 트랜스폼 저장
        Transform trnfRewardList0 = trnfTournamentArenaTrialResultPopup.Find("RewardList/Content0");
        // Content0 holds the score and ranking rows, and Content1 holds the three reward rows; the
        // lookups below depend on these child names.
        Transform trnfRewardList1 = trnfTournamentArenaTrialResultPopup.Find("RewardList/Content1");

        // 텍스트 매핑
        trnfTournamentArenaTrialResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_094"];
        // Labels come from the localized dictionary, and the values are filled in separately
        // below.
        trnfRewardList0.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_035"];
        trnfRewardList0.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_001"];
        trnfRewardList1.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];
        trnfRewardList1.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];
        trnfRewardList1.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_161"];
        trnfTournamentArenaTrialResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_060"];

        // 값 매핑
        trnfRewardList0.Find("Item0/Value").GetComponent<Text>().text = result.Point.ToString("#,###,##0");
        // The "#,###,##0" format groups thousands with the current culture's separator and still
        // prints "0" for zero; for example, 1234567 becomes "1,234,567".
        trnfRewardList0.Find("Item1/Value").GetComponent<Text>().text = result.MyRanking.ToString("#,###,##0");

        trnfRewardList1.Find("Item0/Value").GetComponent<Text>().text = result.RewardExp.ToString("#,###,##0");
        trnfRewardList1.Find("Item1/Value").GetComponent<Text>().text = result.RewardAchievePoint.ToString("#,###,##0");
        trnfRewardList1.Find("Item2/Value").GetComponent<Text>().text = result.RewardFamePoint.ToString("#,###,##0");


        // UI 종료 버튼에 리스너 추가
        trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda captures this popup's transform, so each button destroys only its own popup.
        trnfTournamentArenaTrialResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(() => CloseBattleFieldResultPopup(trnfTournamentArenaTrialResultPopup.gameObject));

        // 리로드 타이머 UI 꺼주기
        trnfTournamentArenaTrialResultPopup.Find("Timer").gameObject.SetActive(false);
    }
    // 결승전 보상 정보 UI 생성 함수
    public void OpenTournamentArenaFinalResultPopup(TournamentArenaFinalResult result)
    {
        // 팝업 UI overay 생성
        Transform trnfTournamentArenaFinalResultPopup = (Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "DisplayTournamentArenaAbandonReward")) as GameObject).transform;
        RectTransform rectTransform = trnfTournamentArenaFinalResultPopup.GetComponent<RectTransform>();
        rectTransform.name = "DisplayTournamentArenaAbandonReward";
        rectTransform.SetParent(GameObject.Find("Canvas").transform);
        rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        rectTransform.offsetMax = new Vector2(0f, 0f);

        // 그룹 UI 트랜스폼 저장
        Transform trnfRewardList0 = trnfTournamentArenaFinalResultPopup.Find("RewardList/Content0");
        Transform trnfRewardList1 = trnfTournamentArenaFinalResultPopup.Find("RewardList/Content1");

        // 텍스트 매핑
        trnfTournamentArenaFinalResultPopup.transform.Find("Wim/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_094"];
        trnfRewardList0.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_035"];
        trnfRewardList0.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A14_TXT_001"];
        trnfRewardList1.Find("Item0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_159"];
        trnfRewardList1.Find("Item1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_160"];
        trnfRewardList1.Find("Item2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_161"];
        trnfTournamentArenaFinalResultPopup.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_060"];

        // 값 매핑
        trnfRewardList0.Find("Item0/Value").GetComponent<Text>().text = result.Point.ToString("#,###,##0");
        trnfRewardList0.Find("Item1/Value").GetComponent<Text>().text = result.MyRanking.ToString("#,###,##0");

        trnfRewardList1.Find("Item0/Value").GetComponent<Text>().text = result.RewardExp.ToString("#,###,##0");
        trnfRewardList1.Find("Item1/Value").GetComponent<Text>().text = result.RewardAchievePoint.ToString("#,###,##0");
        trnfRewardList1.Find("Item2/Value").GetComponent<Text>().text = result.RewardFamePoint.ToString("#,###,##0");


        // UI 종료 버튼에 리스너 추가
        trnfTournamentArenaFinalResultPopup.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfTournamentArenaFinalResultPopup.Find("Button").GetComponent<Button>().onClick.AddListener(() => CloseBattleFieldResultPopup(trnfTournamentArenaFinalResultPopup.gameObject));

        // 리로드 타이머 UI 꺼주기
        trnfTournamentArenaFinalResultPopup.Find("Timer").gameObject.SetActive(false);
    }

    /// <summary>
    /// Detaches the popup before Destroy because Destroy takes effect only at the end of the frame.
    /// This way the canvas stops listing the popup at once.
    /// </summary>
    private void CloseBattleFieldResultPopup(GameObject goResultPopup)
    {
        goResultPopup.transform.SetParent(null);
        Destroy(goResultPopup);
    }

    /// <summary>
    /// Returns early if a dungeon popup is already open, so a second call cannot create a duplicate
    /// or register the handlers twice.
    /// </summary>
    public void OpenDungeonPopup()
    {
        if (m_popDungeonCtrl != null)
        {
            return;
        }
        Debug.Log("OpenDungeonPopup");

        // 2D 카메라 활성화
        ToggleMainCamera(false);

        // 던전 UI overay 생성
        GameObject trnfDungeon = Instantiate(m_objPopDgn) as GameObject;
        RectTransform rectTransform = trnfDungeon.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupDungeon";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
        rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        // SetBackground receives the new popup's rect once the popup is placed under the canvas.
        SetBackground(rectTransform);

        // The popup's PopupDungeonControl becomes the single reference that later updates and
        // CloseDungeonPopup use.
        m_popDungeonCtrl = rectTransform.GetComponent<PopupDungeonControl>();
        
        // Each popup event is bound to a Send* wrapper that forwards to _controller.
        // CloseDungeonPopup removes these bindings again when the popup closes.
        m_popDungeonCtrl.StoryDungeonInfoEvent += SendStoryDungeonInfo;
        m_popDungeonCtrl.StoryDungeonSweepEvent += SendStoryDungeonSweep;
        m_popDungeonCtrl.ExpDungeonInfoEvent += SendExpDungeonInfo;
        m_popDungeonCtrl.GoldDungeonInfoEvent += SendGoldDungeonInfo;
        m_popDungeonCtrl.CursedDockCreateEvent += SendCursedDockCreate;
        m_popDungeonCtrl.CursedDockListEvent += SendCursedDockList;
        m_popDungeonCtrl.CursedDockEnterEvent += SendCursedDockEnter;
        m_popDungeonCtrl.CursedDockExitEvent += SendCursedDockExit;
        m_popDungeonCtrl.PartyDungeonMemberChangeReadyEvent += SendPartyDungeonMemberChangeReady;
        m_popDungeonCtrl.PartyDungeonChangeMasterEvent += SendPartyDungeonChangeMaster;
        m_popDungeonCtrl.PartyDungeonBanishMemberEvent += SendPartyDungeonBanishMember;
        m_popDungeonCtrl.FallenCityCreateEvent += SendFallenCityCreate;
        m_popDungeonCtrl.FallenCityEnterEvent += SendFallenCityEnter;
        m_popDungeonCtrl.FallenCityExitEvent += SendFallenCityExit;
        m_popDungeonCtrl.FallenCityListEvent += SendFallenCityList;
        m_popDungeonCtrl.SecretChamberCreateEvent += SendSecretChamberCreate;
        m_popDungeonCtrl.SecretChamberEnterEvent += SendSecretChamberEnter;
        m_popDungeonCtrl.SecretChamberExitEvent += SendSecretChamberExit;
        m_popDungeonCtrl.SecretChamberListEvent += SendSecretChamberList;
        m_popDungeonCtrl.SkyDungeonListEvent += SendSkyDungeonList;
        m_popDungeonCtrl.SkyDungeonEnterEvent += SendSkyDungeonEnter;
        m_popDungeonCtrl.SkyDungeonCreateEvent += SendSkyDungeonCreate;
        m_popDungeonCtrl.SkyDungeonExitEvent += SendSkyDungeonExit;

        Button btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(PlayButtonSound);
        // The close button plays the button sound and then goes through OnCloseDungeonPopup, which
        // clears extra state. A scene change uses PopupClear, which calls CloseDungeonPopup
        // directly and skips that state reset.
        btnClose.onClick.AddListener(OnCloseDungeonPopup);
        // 팝업 종료 델리게이트에 팝업 UI를 종료하는 함수 추가 (씬 변환시 팝업 종료하기 위해서)
        PopupClear += CloseDungeonPopup;

        // m_nPopup records which popup is open, and OnCloseDungeonPopup sets it back to 0.
        m_nPopup = 1100;
    }

    /// <summary>
    /// Close path for the close button: clears m_nPopup and the character's SucceededStoryDungeonId
    /// before tearing the popup down.
    /// </summary>
    public void OnCloseDungeonPopup()
    {
        m_nPopup = 0;
        Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId = 0;
        CloseDungeonPopup();
    }

    public void CloseDungeonPopup()
    {
        // Removes itself from PopupClear first so a later scene change won't call it again on a
        // popup that is already gone.
        PopupClear -= CloseDungeonPopup;
        if (Config.instance.SelectedPlayCharacter.IsDungeonParty)
        {
            // When the character is in a dungeon party, the popup gets ReadyToMoveOut before its
            // events are unhooked and it is destroyed.
            m_popDungeonCtrl.ReadyToMoveOut();
        }
        m_popDungeonCtrl.StoryDungeonInfoEvent -= SendStoryDungeonInfo;
        m_popDungeonCtrl.StoryDungeonSweepEvent -= SendStoryDungeonSweep;
        m_popDungeonCtrl.ExpDungeonInfoEvent -= SendExpDungeonInfo;
        m_popDungeonCtrl.GoldDungeonInfoEvent -= SendGoldDungeonInfo;
        m_popDungeonCtrl.CursedDockCreateEvent -= SendCursedDockCreate;
        m_popDungeonCtrl.CursedDockListEvent -= SendCursedDockList;
        m_popDungeonCtrl.CursedDockEnterEvent -= SendCursedDockEnter;
        m_popDungeonCtrl.CursedDockExitEvent -= SendCursedDockExit;
        m_popDungeonCtrl.PartyDungeonMemberChangeReadyEvent -= SendPartyDungeonMemberChangeReady;
        m_popDungeonCtrl.PartyDungeonChangeMasterEvent -= SendPartyDungeonChangeMaster;
        m_popDungeonCtrl.PartyDungeonBanishMemberEvent -= SendPartyDungeonBanishMember;
        m_popDungeonCtrl.FallenCityCreateEvent -= SendFallenCityCreate;
        m_popDungeonCtrl.FallenCityEnterEvent -= SendFallenCityEnter;
        m_popDungeonCtrl.FallenCityExitEvent -= SendFallenCityExit;
        m_popDungeonCtrl.FallenCityListEvent -= SendFallenCityList;
        m_popDungeonCtrl.SecretChamberCreateEvent -= SendSecretChamberCreate;
        m_popDungeonCtrl.SecretChamberEnterEvent -= SendSecretChamberEnter;
        m_popDungeonCtrl.SecretChamberExitEvent -= SendSecretChamberExit;
        m_popDungeonCtrl.SecretChamberListEvent -= SendSecretChamberList;
        m_popDungeonCtrl.SkyDungeonListEvent -= SendSkyDungeonList;
        m_popDungeonCtrl.SkyDungeonEnterEvent -= SendSkyDungeonEnter;
        m_popDungeonCtrl.SkyDungeonCreateEvent -= SendSkyDungeonCreate;
        // 팝업 UI를 null 처리
        m_popDungeonCtrl.transform.SetParent(null);
        Destroy(m_popDungeonCtrl.transform.gameObject);
        // Nulling the field lets the guard in OpenDungeonPopup allow the next open.
        m_popDungeonCtrl = null;
        // 2D 카메라 비활성화
        ToggleMainCamera(true);
        // 팝업 UI 종료시 사용되지 않는 에셋 unload
        UnloadUnusedAssets(false);

        // Stops the button timer coroutine when it is running, so it won't keep going after the
        // popup is gone.
        if (_buttonTimer != null)
        {
            StopCoroutine(_buttonTimer);
            _buttonTimer = null;
        }
    }

    public void SendCursedDockExit()
    {
        _controller.SendCursedDockExit();
    }

    public void SendStoryDungeonInfo(int id)
    {
        _controller.SendStoryDungeonInfo(id);
    }

    public void SendStoryDungeonSweep(int id, int difficulty)
    {
        _controller.SendStoryDungeonSweep(id, difficulty);
    }

    public void SendExpDungeonInfo()
    {
        _controller.SendExpDungeonInfo();
    }

    public void SendGoldDungeonInfo()
    {
        _controller.SendGoldDungeonInfo();
    }

    public void SendCursedDockCreate(bool autoStart, int battlePower)
    {
        _controller.SendCursedDockCreate(autoStart, battlePower);
    }

    /// <summary>
    /// Parameterless overload bound to CursedDockCreateEvent: it creates with autoStart true and
    /// the selected character's current BattlePower.
    /// </summary>
    public void SendCursedDockCreate()
    {
        _controller.SendCursedDockCreate(true, Config.instance.SelectedPlayCharacter.BattlePower);
    }

    public void SendCursedDockEnter(long id)
    {
        _controller.SendCursedDockEnter(id);
    }

    public void SendCursedDockList()
    {
        _controller.SendCursedDockList();
    }

    public void SendPartyDungeonMemberChangeReady()
    {
        _controller.SendPartyDungeonMemberChangeReady();
    }

    public void SendPartyDungeonChangeMaster(int id)
    {
        _controller.SendPartyDungeonChangeMaster(id);
    }

    public void SendPartyDungeonBanishMember(int id)
    {
        _controller.SendPartyDungeonBanishMember(id);
    }

    public void UpdateStoryDungeonInfo(StoryDungeonInfoResponseBody storyDungeonInfoResponseBody)
    {
        // Both the dungeon popup and the advance quest popup may use story dungeon info. Each
        // receives it only if it is open.
        if (m_popDungeonCtrl != null)
            m_popDungeonCtrl.UpdateStoryDungeonInfo(storyDungeonInfoResponseBody);

        // 대충의 위치를 나타내자 업데이트
        if (m_popAdvanceQuest != null)
            m_popAdvanceQuest.StoryDungeonEnter(storyDungeonInfoResponseBody);
    }

    public void UpdateStoryDungeonSweep()
    {
        // Uses m_popDungeonCtrl without a null check, as do the exp and gold info updates below.
        m_popDungeonCtrl.UpDateStoryDungeonSweep();

        // 소탕하기 보상이 열쇠인 경우 보상 팝업
        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
    }

    public void UpdateExpDungeonInfo(ExpDungeonInfoResponseBody expDungeonInfoResponseBody)
    {
        m_popDungeonCtrl.UpdateExpDungeonInfo(expDungeonInfoResponseBody);
    }

    public void UpdateGoldDungeonInfo(GoldDungeonInfoResponseBody goldDungeonInfoResponseBody)
    {
        m_popDungeonCtrl.UpdateGoldDungeonInfo(goldDungeonInfoResponseBody);
    }

    public void UpdateCursedDockCreate(long instanceid)
    {
        // 메인 퀘스트 중이면 바로 입장
        if ((Config.instance.SelectedPlayCharacter.MainQuest != null) && (Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -10))
        {
            Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.CursedDock;
            Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
            Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = instanceid;
            // StartCoroutine is called with a method name, so LoadScene must be a coroutine method
            // of this class that takes the scene name.
            StartCoroutine("LoadScene", "CursedDock");
        }
        else
        {
            // Otherwise the new instance id goes to the dungeon popup.
            m_popDungeonCtrl.UpdateCursedDockCreate(instanceid);
        }
    }

    public void UpdateCursedDockEnter()
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdateCursedDockEnter();
        }
    }

    public void UpdateCursedDockList()
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdateCursedDockList();
        }
    }

    public void UpdatePartyDungeonMemberChangeReady()
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonMemberChangeReady();
        }
    }

    /// <summary>
    /// Overload for another member's ready change: the popup receives that member's id and new
    /// ready state.
    /// </summary>
    public void UpdatePartyDungeonMemberChangeReady(int id, bool isready)
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonMemberChangeReady(id, isready);
        }
    }

    public void UpdatePartyDungeonChangeMaster()
    {
        // Clears the local ready flag and sends a ready-change request to the server, then
        // refreshes the popup and stops the button timer.
        Config.instance.SelectedPlayCharacter.SetPartyDungeonReady(false);
        _controller.SendPartyDungeonMemberChangeReady();
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonChangeMaster();
        }

        if (_buttonTimer != null)
        {
            StopCoroutine(_buttonTimer);
            _buttonTimer = null;
        }
    }

    public void UpdatePartyDungeonChangeMaster(int masterId)
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonChangeMaster(masterId);
            // For the overload that receives the new master's id, the popup is updated and its
            // party advertise button is switched off.
            m_popDungeonCtrl.SetPartyDungeonAdvertiseButtonActivation(false);
        }

        if (_buttonTimer != null)
        {
            StopCoroutine(_buttonTimer);
            _buttonTimer = null;
        }
    }

    public void UpdatePartyDungeonBanishMember(int id)
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonBanishMember(id);
        }
    }

    public void UpdatePartyDungeonCheckExistingMember(int id)
    {
        if (m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonCheckExistingMember(id);
        }
    }

    public void UpdateCursedDockExit(CursedDockExitResponseBody body= null)
    {
        // A missing body or a continentId of 0 returns to "Town". Otherwise the id is padded to at
        // least two digits: continentId 3 gives "Region_03", and 12 gives "Region_12".
        var continentName = (body == null || body.continentId == 0) ? "Town" : "Region_" + body.continentId.ToString("0#");
        StartCoroutine("LoadScene", continentName);
    }

    public void RemovePartyDungeonResultPopup()
    {
        // Finds the result panel by the name "PanelResult" directly under m_trnfCanvas, then
        // unloads assets it no longer needs.
        Destroy(m_trnfCanvas.Find("PanelResult").gameObject);
        UnloadUnusedAssets(false);
    }

    public void UpdatePartyDungeonAddMember(PDAccountHero hero)
    {
        if(m_popDungeonCtrl != null)
        {
            m_popDungeonCtrl.UpdatePartyDungeonAddMember(hero);
        }
    }

    public void OpenPostPopup()
    {
        // The same single-instance guard as the dungeon popup, based on m_popPostCtrl.
        if (m_popPostCtrl != null)
        {
            return;
        }

        // The post button is turned off while the mail popup is open. ClosePostPopup sets it again
        // from whether sealed mail remains.
        TurnPostButton(false);
        Debug.Log("OpenPostPopup");

        // 2D 카메라 활성화
        ToggleMainCamera(false);

        // 포스트 UI overay 생성
        GameObject trnfPost = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_post", "PanelPopupPost")) as GameObject;
        RectTransform rectTransform = trnfPost.transform.GetComponent<RectTransform>();
        rectTransform.name = "PanelPopupPost";
        rectTransform.SetParent(m_trnfCanvas);
        rectTransform.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
        rectTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
        SetBackground(rectTransform);

        m_popPostCtrl = rectTransform.GetComponent<PopupPostControl>();
        // Mail requests from the popup go through the wrappers below to _controller, and
        // ClosePostPopup removes these bindings.
        m_popPostCtrl.SendReceivedMailEvent += SendReceivedMail;
        m_popPostCtrl.SendDeletedMailEvent += SendDeletedMail;
        m_popPostCtrl.SendMailListEvent += SendMailList;
        m_popPostCtrl.SendMailInfoEvent += SendMailInfo;

        Button btnClose = rectTransform.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>();
        btnClose.onClick.RemoveAllListeners();
        // This close button has no button sound and does not touch m_nPopup, unlike the dungeon
        // popup.
        btnClose.onClick.AddListener(ClosePostPopup);
        // 팝업 종료 델리게이트에 팝업 UI를 종료하는 함수 추가 (씬 변환시 팝업 종료하기 위해서)
        PopupClear += ClosePostPopup;
    }

    public void ClosePostPopup()
    {
        // Reads the sealed-mail state before the popup is destroyed, because m_popPostCtrl is
        // nulled a few lines later.
        TurnPostButton(m_popPostCtrl.GetIsRemainSealedMail());
        PopupClear -= ClosePostPopup;
        m_popPostCtrl.SendReceivedMailEvent -= SendReceivedMail;
        m_popPostCtrl.SendDeletedMailEvent -= SendDeletedMail;
        m_popPostCtrl.SendMailListEvent -= SendMailList;
        m_popPostCtrl.SendMailInfoEvent -= SendMailInfo;
        m_popPostCtrl.transform.SetParent(null);
        Destroy(m_popPostCtrl.transform.gameObject);
        m_popPostCtrl = null;
        // 2D 카메라 비활성화
        ToggleMainCamera(true);
        // 팝업 UI 종료시 사용되지 않는 에셋 unload
        UnloadUnusedAssets(false);
    }

    // 포스트목록 서버 요청
    public void SendMailList()
    {
        _controller.SendMailList();
    }

    // 포스트 상세정보 요청
    public void SendMailInfo(string mailId)
    {
        _controller.SendMailInfo(mailId);
    }

    // 아이템 획득
    public void SendReceivedMail(string[] mailId)
    {
        // Forwards the whole array of mail ids in one request, so several mails can be received at
        // once.
        _controller.SendReceiveMail(mailId);
    }

    public void SendDeletedMail(string[] mailId)
    {
        _controller.SendDeleteMail(mailId);
    }

    public void UpdateMailList(List<PostMail> mailList, bool bTransition)
    {
        if (m_popPostCtrl != null)
        {
            m_popPostCtrl.UpdateMailList(mailList);
        }
        // The post button is updated from bTransition even when the mail popup is closed.
        TurnPostButton(bTransition);
    }

    public void UpdateMailInfo(PostMail mail)
    {
        if (m_popPostCtrl != null)
        {
            m_popPostCtrl.UpdateMailInfo(mail);
        }
    }
    public void UpdateMailReceived(string[] ReceivedMailId)
    {
        if (m_popPostCtrl != null)
        {
            m_popPostCtrl.UpdateReceivedMail(ReceivedMailId);
        }

        // Received mail that adds marbles to MarbleInventorySlotList opens the marble popup,
        // whether or not the mail popup is still open.
        if (MarbleInventorySlotList.Count > 0)
        {
            OpenMarblePopup();
        }
    }

    public void UpdateMailDeleted()
    {
        if (m_popPostCtrl != null)
        {
            // The popup receives no ids here, so the popup itself must track what was deleted.
            m_popPostCtrl.UpdateDeletedMail();
        }
    }
}
