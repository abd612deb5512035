/*
 * Runs the party section of the dungeon popup in one of two modes, chosen by whether m_SkyDungeon
 * is null: the party-dungeon panel (m_trnfPartyDungeon, keyed by _selectDungeon) or the
 * sky-dungeon panel (m_trnfSkyDungeon, using m_SkyDungeon's own data). Join and recruit clicks
 * check mount, mount tier, battle power and FP before sending an enter event or opening the
 * create-party popup. The popup's keypad edits m_sInputBattlePower, which OpenPartyPopup resets on
 * each open. Leaving a party goes through UpdateLeaveState, which reads m_bClosePopup (set by the
 * exit popup's CLOSE option) to either rebuild the panel's buttons or close the whole dungeon
 * popup. UpdateDungeonNotice separately refreshes the notice marks on the four top-level toggles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupDungeonControl : MonoBehaviour
{
    #region Private
    /// <summary>
    /// Decides from partyCount alone. With 0 parties, Button0 shows its Image child and has its
    /// Button component disabled, while Button1 stays clickable. Any nonzero count, including a
    /// negative one, enables both buttons and hides both images.
    /// </summary>
    private void SetSkyDungeonPartyButtonActivation(int partyCount, int remainFp, int requiredFp, int requiredMainQuestId)
    {
        if (partyCount == 0)
        {
            m_trnfSkyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(true);
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = false;

            m_trnfSkyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(false);
            m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = true;
        }
        else
        {
            m_trnfSkyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(false);
            m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = true;

            m_trnfSkyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(false);
            m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// 파티 Panel에서 '파티가입' 버튼과 파티 '모집' 버튼 활성화 세팅
    /// </summary>
    /// <param name="Button0">파티 가입 버튼 활성화 여부</param>
    /// <param name="Button1">파티 모집 버튼 활성화 여부</param>
    private void SetPartyButtonActivation(bool Button0, bool Button1)
    {
        // The Image child is active exactly when the button is disabled, so each flag controls two
        // things: whether clicks reach the Button component and whether the image layer is shown.
        m_trnfPartyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(!Button0);
        m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = Button0;

        m_trnfPartyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(!Button1);
        m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = Button1;
    }

    /// <summary>
    /// Sky-panel counterpart of SetPartyButtonActivation with the same inverse image/enabled
    /// pattern. It shares its name with the int overload above, so which one runs depends on the
    /// argument types.
    /// </summary>
    private void SetSkyDungeonPartyButtonActivation(bool Button0, bool Button1)
    {
        m_trnfSkyDungeon.Find("Party/Buttons/Button0/Image").gameObject.SetActive(!Button0);
        m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().enabled = Button0;

        m_trnfSkyDungeon.Find("Party/Buttons/Button1/Image").gameObject.SetActive(!Button1);
        m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().enabled = Button1;
    }
    #endregion

    /// <summary>
    /// 파티 탐색 배지의 활성화 여부를 조정합니다.
    /// </summary>
    /// <param name="isActive"></param>
    public void SetPartyDungeonAdvertiseButtonActivation(bool isActive)
    {
        // The target panel is chosen by the same m_SkyDungeon null check used elsewhere. Button2
        // sits under ButtonGroup, not directly under Buttons like Button0 and Button1.
        if (m_SkyDungeon == null)
        {
            // 활성화 상태인 경우 비활성 스프라이트, 비활성화 상태일 경우 활성 스프라이트 활성화
            m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Image").gameObject.SetActive(!isActive);
            // 활성화 상태인 경우 일반 버튼, 비활성화 상태인 경우 버튼 비활성화
            m_trnfPartyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().enabled = isActive;
        }
        else
        {
            m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2/Image").gameObject.SetActive(!isActive);
            m_trnfSkyDungeon.Find("Party/Buttons/ButtonGroup/Button2").GetComponent<Button>().enabled = isActive;
        }
    }

    /// <summary>
    /// Checks run in this order, and each failure stops the click: the character has a mount
    /// (MountTier not null), no party is listed (hasParty), and the mount tier meets the dungeon's
    /// minimum. The method then joins the first party in list order that has a free slot and a
    /// RequiredBattlePower no higher than the character's BattlePower. Only one join request is
    /// sent per click.
    /// </summary>
    private void OnClickJoinParty()
    {
        // list is assigned only inside a matched case. The default case returns before list.Count
        // is read, so the normal branch never dereferences a null list.
        List<DungeonParty> list = null;
        /* 타루가 없으면 팝업을 열 수 없음 Sample_Mount.csv - MountTier */
        if (Config.instance.SelectedPlayCharacter.MountTier == null)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_106"], 0, ToastPosition.Center);
            return;
        }
        if (hasParty) // 2022.07.06 좌측 리스트에 파티가 있으면 가입불가
        {
            // Returns without any toast, so the click has no visible effect while hasParty is
            // true.
            return;
        }
        if (m_SkyDungeon == null)
        {
            // 컨텐츠 본인의 DungeonParty list에서 조건에 부합하는 파티를 찾아 입장합니다.
            EnterDelegate eventHandler = null;

            // Each case rejects the click when MountTierId is strictly below the dungeon's
            // RequiredMountTier. For example, tier 2 against a requirement of 3 shows the toast,
            // while tier 3 passes. A passing case binds the dungeon's enter event and party list.
            switch (_selectDungeon)
            {
                case DungeonType.CursedDock:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.CursedDock.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    eventHandler = CursedDockEnterEvent;
                    list = Config.instance.CursedDock.CursedDockDungeonParty;
                    break;
                case DungeonType.FallenCity:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.FallenCity.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    eventHandler = FallenCityEnterEvent;
                    list = Config.instance.FallenCity.DungeonPartyList;
                    break;
                case DungeonType.SecretChamber:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.SecretChamber.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    eventHandler = SecretChamberEnterEvent;
                    list = Config.instance.SecretChamber.DungeonPartyList;
                    break;
                default:
                    return;
            }

            // 얻어진 파티 정보가 1개 이상이면
            if (list.Count > 0)
            {
                // First match wins. For example, with BattlePower 4000 and parties [4/4 members],
                // [2/4, needs 5000], [1/4, needs 3000], the first is full, the second needs too
                // much power, and the third is joined.
                for (int i = 0; i < list.Count; i++)
                {
                    // 가입하려는 파티 인원이 최대 인원보다 적고, 캐릭터의 전투력이 입장가능 전투력보다 높을경우
                    if (list[i].MemberCount < list[i].MemberMaxCount && list[i].RequiredBattlePower <= Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        // 파티 목록 갱신 코루틴이 구동중이면 종료
                        if (m_RefreshPartyList != null)
                        {
                            // The list-refresh coroutine is stopped and its handle nulled before
                            // joining, so a later null check on m_RefreshPartyList sees no running
                            // refresh.
                            StopCoroutine(m_RefreshPartyList);
                            m_RefreshPartyList = null;
                        }

                        // PartyInstanceId is written before the request is sent, so it holds the
                        // chosen party whatever the response turns out to be.
                        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = list[i].InstanceId;

                        // 조건 부합한 파티에 가입 요청
                        eventHandler(list[i].InstanceId);

                        return;
                    }
                }
                // Reached only when no party qualified. The toast is suppressed if the character
                // is already flagged as in a dungeon party.
                if (!Config.instance.SelectedPlayCharacter.IsDungeonParty)
                {
                    m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_109"], 0, ToastPosition.Center);
                }
            }
            else
            {
                // The dungeon currently lists no parties at all.
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_085"], 0, ToastPosition.Center);
            }
        }
        else
        {
            // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
            if (Config.instance.SelectedPlayCharacter.MountTierId < m_SkyDungeon.RequiredMountTier)
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                return;
            }
            // The sky branch has no per-type switch. It reads m_SkyDungeon's list directly and
            // passes DungeonId alongside the party id to the enter event.
            list = m_SkyDungeon.DungeonPartyList;
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // 가입하려는 파티 인원이 최대 인원보다 적고, 캐릭터의 전투력이 입장가능 전투력보다 높을경우
                    if (list[i].MemberCount < list[i].MemberMaxCount && list[i].RequiredBattlePower <= Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        // 파티 목록 갱신 코루틴이 구동중이면 종료
                        if (m_RefreshPartyList != null)
                        {
                            StopCoroutine(m_RefreshPartyList);
                            m_RefreshPartyList = null;
                        }

                        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = list[i].InstanceId;

                        // 조건 부합한 파티에 가입 요청
                        SkyDungeonEnterEvent(list[i].InstanceId, m_SkyDungeon.DungeonId);

                        return;
                    }
                }
                if (!Config.instance.SelectedPlayCharacter.IsDungeonParty)
                {
                    m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_109"], 0, ToastPosition.Center);
                }
            }
            else
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_085"], 0, ToastPosition.Center);
            }
        }
    }

    /// <summary>
    /// Uses the same mount and mount-tier gates as joining. The sky branch also requires enough FP
    /// and uses a different toast key for its tier failure. Once these pass, the create-party popup
    /// opens; no party list is consulted here.
    /// </summary>
    private void OnClickRecruitParty()
    {
        /* 타루가 없으면 팝업을 열 수 없음 Sample_Mount.csv - MountTier */
        if (Config.instance.SelectedPlayCharacter.MountTier == null)
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_106"], 0, ToastPosition.Center);
            return;
        }

        if (m_SkyDungeon == null)
        {
            switch (_selectDungeon)
            {
                case DungeonType.CursedDock:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.CursedDock.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    break;
                case DungeonType.FallenCity:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.FallenCity.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    break;
                case DungeonType.SecretChamber:
                    // 타루가 해당 컨텐츠에 입장가능한 MountTier 이하가 아니면 팝업 출력
                    if (Config.instance.SelectedPlayCharacter.MountTierId < Config.instance.SecretChamber.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_137"], 0, ToastPosition.Center);
                        return;
                    }
                    break;
                default:
                    // An unrecognised _selectDungeon breaks instead of returning, so it still
                    // reaches OpenPartyPopup without any tier check.
                    break;
            }
        }
        else
        {
            if (Config.instance.SelectedPlayCharacter.MountTierId < m_SkyDungeon.RequiredMountTier)
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_142"], 0, ToastPosition.Center);
                return;
            }

            // FP equal to the requirement passes. For example, Fp 10 against RequiredConsumeFp 10
            // proceeds, while Fp 9 shows the toast.
            if (Config.instance.SelectedPlayCharacter.Fp < m_SkyDungeon.RequiredConsumeFp)
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_141"], 0, ToastPosition.Center);
                return;
            }
        }

        // 파티 생성 팝업을 노출합니다.
        OpenPartyPopup();
    }

    /// <summary>
    /// NumberKeyBoard
    /// </summary>
    /// <param name="button"></param>
    public void OnClickDialNumber(Transform button)
    {
        // The button's name minus "Button" is the key. "Button7" gives "7", "ButtonDel" gives
        // "Del" and "ButtonOk" gives "Ok". Any other remainder reaches int.Parse in the digit
        // branch and throws FormatException, so keypad buttons must follow this naming.
        string clickInput = button.name.Replace("Button", string.Empty);
        if (clickInput == "Del")
        {
            // Del removes the last digit unless the value is already "0", and an emptied string is
            // reset to "0". For example, "45" becomes "4", then "0".
            if (m_sInputBattlePower.Length > 0 && m_sInputBattlePower != "0")
            {
                m_sInputBattlePower = m_sInputBattlePower.Remove(m_sInputBattlePower.Length - 1);
            }
            if (m_sInputBattlePower == string.Empty)
            {
                m_sInputBattlePower = "0";
            }
        }
        else if (clickInput == "Ok")
        {
            // Ok copies the value, formatted with "n0" (digit grouping in the current culture, for
            // example 12345 as "12,345"), into the popup's input field, then closes the keypad.
            m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Input Field/Text").GetComponent<Text>().text = int.Parse(m_sInputBattlePower).ToString("n0");

            CloseNumberPadPopup();
        }
        else
        {
            // A lone "0" is cleared first, so pressing 5 gives "5" instead of "05".
            if (m_sInputBattlePower == "0")
            {
                m_sInputBattlePower = string.Empty;
            }
            int number = int.Parse(clickInput);
            m_sInputBattlePower += number.ToString();

            // The entry is clamped to the character's own BattlePower. With BattlePower 3000,
            // typing 3, 0, 0, 0 gives "3000", and a further 0 gives "30000", which is clamped back
            // to "3000". The string therefore never exceeds BattlePower's digit count plus one
            // before parsing.
            if (int.Parse(m_sInputBattlePower) > Config.instance.SelectedPlayCharacter.BattlePower)
            {
                m_sInputBattlePower = Config.instance.SelectedPlayCharacter.BattlePower.ToString();
            }
        }
        // The keypad's own display is refreshed after every key, including Ok, always from the
        // current m_sInputBattlePower.
        m_trnfPopupParty.Find("NumberInput/PopupBackground/ImageGoldQuantity/Text").GetComponent<Text>().text = int.Parse(m_sInputBattlePower).ToString("n0");
    }

    /// <summary>
    /// '게임시작'버튼 클릭
    /// 1. 자신의 파티 리스트의 인원이 준비 완료 상태인지 확인
    /// 2. Scene 전환
    /// </summary>
    private void StartPartyDungeon()
    {
        // readyCount starts at 1 to count child 0 without reading its Ready marker; the loop
        // checks only children 1 and up. With 4 member cards where only children 1 and 3 are
        // ready, readyCount is 3 and the toast is shown.
        int readyCount = 1;
        string sceneName = null;
        for (int i = 1; i < m_ParentMemberList.childCount; i++)
        {
            if (m_ParentMemberList.GetChild(i).Find("Ready").gameObject.activeSelf)
            {
                readyCount++;
            }
        }

        // Uses >= against the child count, so a single-member list (readyCount 1, childCount 1)
        // passes immediately.
        if (readyCount >= m_ParentMemberList.childCount)
        {
            if (m_SkyDungeon == null)
            {
                switch (_selectDungeon)
                {
                    case DungeonType.CursedDock:
                        sceneName = "CursedDock";
                        break;
                    case DungeonType.FallenCity:
                        sceneName = Config.instance.FallenCity.SceneName;
                        break;
                    case DungeonType.SecretChamber:
                        // Secret Chamber always starts from the scene of the first entry in its
                        // floor list, while Cursed Dock uses a fixed scene name.
                        sceneName = Config.instance.SecretChamber.SecretChamberFloorList[0].SceneName;
                        break;
                    default:
                        return;
                }

                // Member cards are named by AccountHeroId. Only the client whose own id matches
                // child 0's name starts the scene load; other clients pass the readiness check but
                // load nothing here.
                if (m_ParentMemberList.GetChild(0).name == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId.ToString())
                {
                    // The coroutine is started by name on m_GameUI, so it belongs to that
                    // MonoBehaviour and needs a method named LoadScene there.
                    m_GameUI.StartCoroutine("LoadScene", sceneName);
                }
            }
            else
            {
                // SkyDungeonId is recorded before the child 0 check, so it is set on every client
                // that passes the readiness check, not only the loading one.
                Config.instance.SelectedPlayCharacter.SkyDungeonId = m_SkyDungeon.DungeonId;
                sceneName = m_SkyDungeon.SceneName;

                if (m_ParentMemberList.GetChild(0).name == Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId.ToString())
                {
                    m_GameUI.StartCoroutine("LoadScene", sceneName);
                }
            }
        }
        else
        {
            m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_091"], 0, ToastPosition.Center);
        }
    }

    /// <summary>
    /// 파티 멤버 정보 카드 터치시 구동되는 이벤트 핸들러
    /// 파티원 스탯창, 강퇴하기, 방장위임, 송이버튼 에 연결
    /// </summary>
    /// <param name="type">각 버튼 Type</param>
    private void OnClickMemberCard(BUTTONTYPE type)
    {
        // All three actions act on m_nSelAccountHeroId, which must already hold the touched card's
        // id. Unlisted types do nothing here, but the card popup is still closed below.
        switch (type)
        {
            case BUTTONTYPE.INQUIRY:
                // 선택된 AccountHeroId로 스탯창 열기
                m_GameUI.InquiryCharacter(m_nSelAccountHeroId);
                break;
            case BUTTONTYPE.BANISH:
                PartyDungeonBanishMemberEvent(m_nSelAccountHeroId);
                break;
            case BUTTONTYPE.APPOINT_MASTER:
                PartyDungeonChangeMasterEvent(m_nSelAccountHeroId);
                break;
        }

        // Closes the card popup on whichever panel the current mode uses.
        if (m_SkyDungeon == null)
        {
            //팝업창 닫기
            m_trnfPartyDungeon.Find("Party/Popup").gameObject.SetActive(false);
        }
        else
        {
            //팝업창 닫기
            m_trnfSkyDungeon.Find("Party/Popup").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 파티 탐색 패널 클릭시 (파티버튼 이벤트)
    /// 파티 소속 여부에 따른 버튼 이벤트 초기화
    /// </summary>
    private void UpdatePartyButtonTextAndListener()
    {
        // Listeners are cleared up front so repeated calls never stack handlers. While in a party,
        // Button0 is left with no listener and keeps its previous label; only Button1 is
        // relabelled and wired to leave.
        m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();

        if (Config.instance.SelectedPlayCharacter.IsDungeonParty)
        {
            m_trnfPartyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_080"];

            m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.AddListener(OnClickLeaveParty);
        }
        else
        {
            // Out of a party, Button0 joins and Button1 recruits, both with fresh labels from the
            // string dictionary.
            m_trnfPartyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_075"];
            m_trnfPartyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_076"];

            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPartyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickJoinParty);

            m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfPartyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>().onClick.AddListener(OnClickRecruitParty);
        }
    }

    /// <summary>
    /// Same rewiring as UpdatePartyButtonTextAndListener for the sky panel, with cached Button
    /// references and its own label keys. When in a party, joinButton again ends up with no
    /// listener.
    /// </summary>
    private void UpdateSkyDungeonPartyButtonTextAndListener()
    {
        Button joinButton = m_trnfSkyDungeon.Find("Party/Buttons/Button0").GetComponent<Button>();
        Button createButton = m_trnfSkyDungeon.Find("Party/Buttons/Button1").GetComponent<Button>();
        joinButton.onClick.RemoveAllListeners();
        createButton.onClick.RemoveAllListeners();
        if (Config.instance.SelectedPlayCharacter.IsDungeonParty)
        {
            m_trnfSkyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_114"];
            createButton.onClick.AddListener(OnClickLeaveParty);
        }
        else
        {
            m_trnfSkyDungeon.Find("Party/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_105"];
            m_trnfSkyDungeon.Find("Party/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_106"];

            joinButton.onClick.AddListener(OnClickJoinParty);
            createButton.onClick.AddListener(OnClickRecruitParty);
        }
    }

    /// <summary>
    /// Runs after leaving a party. It clears the party flag, closes the exit popup if one was ever
    /// created, and then either restores the panel or closes the whole dungeon popup, depending on
    /// m_bClosePopup.
    /// </summary>
    private void UpdateLeaveState()
    {
        Config.instance.SelectedPlayCharacter.IsDungeonParty = false;

        // m_trnfPopupExit stays null until the exit popup has been instantiated once, so this
        // guard covers leaving without it ever being opened.
        if (m_trnfPopupExit != null)
        {
            CloseExitPopup();
        }

        if (!m_bClosePopup)
        {
            // 뒤로가기 버튼 재등록
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            // Listeners run in the order added, so the dungeon popup closes before the button
            // sound plays.
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { m_GameUI.CloseDungeonPopup(); });
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => { m_GameUI.PlayButtonSound(); });

            // In party mode the buttons are rebuilt before the list request. An unknown dungeon
            // type returns after the rebuild without requesting a list.
            if (m_SkyDungeon == null)
            {
                // 버튼 텍스트 변경
                UpdatePartyButtonTextAndListener();

                switch (_selectDungeon)
                {
                    case DungeonType.CursedDock:
                        // 파티 리스트 갱신 요청
                        CursedDockListEvent();
                        break;
                    case DungeonType.FallenCity:
                        // 파티 리스트 갱신 요청
                        FallenCityListEvent();
                        break;
                    case DungeonType.SecretChamber:
                        // 파티 리스트 갱신 요청
                        SecretChamberListEvent();
                        break;
                    default:
                        return;
                }
            }
            else
            {
                // The sky list is requested only when the selected sky dungeon is open; otherwise
                // the panel is left as it is.
                if (m_SkyDungeon.isOpen)
                {
                    SkyDungeonListEvent(m_SkyDungeon.DungeonId);
                }
            }
        }
        else
        {
            // 던전 Popup 닫기
            m_GameUI.CloseDungeonPopup();
        }
    }

    /// <summary>
    /// Clears the party flag and strips every close-button listener, leaving the close button with
    /// no action until listeners are added again.
    /// </summary>
    public void ReadyToMoveOut()
    {
        Config.instance.SelectedPlayCharacter.IsDungeonParty = false;

        // 뒤로가기 버튼 리스너 제거
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 배지 업데이트
    /// 1. 일일 플레이 가능 횟수 체크
    /// 2. 메인 퀘스트 해금 정보 체크
    /// </summary>
    public void UpdateDungeonNotice()
    {
        // A toggle's mark is shown when any of its dungeons has entries left (PlayCount <
        // EnterCount) and MainQuestId strictly above RequiredMainQuestId. With a requirement of
        // 10, MainQuestId 10 shows nothing and 11 qualifies. The loops keep scanning after a hit,
        // which changes only the time taken, not the result.
        int mainQuestLevel = Config.instance.SelectedPlayCharacter.MainQuestId;
        bool isNotice = false;

        #region 스토리 던전
        List<Continent> continent = Config.instance.ContinentList;
        for (int i = 0; i < continent.Count; i++)
        {
            List<StoryDungeon> dungeon = continent[i].StoryDungeonList;
            for (int j = 0; j < dungeon.Count; j++)
            {
                if (dungeon[j].PlayCount < dungeon[j].EnterCount && mainQuestLevel > dungeon[j].RequiredMainQuestId)
                {
                    isNotice = true;
                }
            }
        }
        m_trnfToggle.Find("Toggle0/ContentsNoticeMark").gameObject.SetActive(isNotice);
        #endregion

        #region 보물 던전
        // isNotice is reset for each toggle. Toggle1 combines the gold and exp dungeon lists into
        // one mark.
        isNotice = false;
        List<GoldDungeon> goldDungeon = Config.instance.GoldDungeonList;
        for (int i = 0; i < goldDungeon.Count; i++)
        {
            if (goldDungeon[i].PlayCount < goldDungeon[i].EnterCount && mainQuestLevel > goldDungeon[i].RequiredMainQuestId)
            {
                isNotice = true;
            }
        }

        List<ExpDungeon> expDungeon = Config.instance.ExpDungeonList;
        for (int i = 0; i < expDungeon.Count; i++)
        {
            if (expDungeon[i].PlayCount < expDungeon[i].EnterCount && mainQuestLevel > expDungeon[i].RequiredMainQuestId)
            {
                isNotice = true;
            }
        }

        m_trnfToggle.Find("Toggle1/ContentsNoticeMark").gameObject.SetActive(isNotice);
        #endregion

        #region 파티 던전
        isNotice = false;

        // The party toggle checks the three fixed party dungeons with the same remaining-entries
        // and quest rule.
        if ((Config.instance.CursedDock.PlayCount < Config.instance.CursedDock.EnterCount && mainQuestLevel > Config.instance.CursedDock.RequiredMainQuestId) ||
            (Config.instance.FallenCity.PlayCount < Config.instance.FallenCity.EnterCount && mainQuestLevel > Config.instance.FallenCity.RequiredMainQuestId) ||
            (Config.instance.SecretChamber.PlayCount < Config.instance.SecretChamber.EnterCount && mainQuestLevel > Config.instance.SecretChamber.RequiredMainQuestId))
        {
            isNotice = true;
        }
        m_trnfToggle.Find("Toggle2/ContentsNoticeMark").gameObject.SetActive(isNotice);
        #endregion

        #region 천공의 미궁
        isNotice = false;
        List<SkyDungeon> skyDungeonList = Config.instance.SkyDungeonList;
        for (int i = 0; i < skyDungeonList.Count; i++)
        {
            // Sky dungeons have no play-count test. They need a passed quest, a mount tier at
            // least RequiredMountTier, and FP at least RequiredConsumeFp, the same FP rule
            // recruiting uses.
            if (skyDungeonList[i].RequiredMainQuestId < mainQuestLevel && skyDungeonList[i].RequiredMountTier <= Config.instance.SelectedPlayCharacter.MountTierId && skyDungeonList[i].RequiredConsumeFp <= Config.instance.SelectedPlayCharacter.Fp)
            {
                isNotice = true;
            }
        }

        m_trnfToggle.Find("Toggle3/ContentsNoticeMark").gameObject.SetActive(isNotice);
        #endregion
    }

    #region Popup (Create and Exit)
    /// <summary>
    /// The popup is instantiated and its strings initialised only on first use. The lines after
    /// depend on InstantiatePopupDisplay having set m_trnfPopupParty. Every open turns both toggles
    /// on and resets the battle-power entry to the character's full BattlePower, so earlier keypad
    /// input is not kept.
    /// </summary>
    private void OpenPartyPopup()
    {
        // 팝업을 처음 연다면 팝업 instantiate
        if (m_trnfPopupParty == null)
        {
            InstantiatePopupDisplay(PopupType.PARTY);

            // 팝업 텍스트 초기화
            InitString_PopupParty();
        }

        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Toggle").GetComponent<Toggle>().isOn = true;
        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text1/Toggle").GetComponent<Toggle>().isOn = true;

        m_sInputBattlePower = Config.instance.SelectedPlayCharacter.BattlePower.ToString();

        m_trnfPopupParty.Find("PopupBackground/ImageBg/Text/Text0/Input Field/Text").GetComponent<Text>().text = int.Parse(m_sInputBattlePower).ToString("n0");

        m_trnfPopupParty.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates the popup on first use or reactivates it, then rewires both buttons for the
    /// requested type. Button0 leaves the party in every case. Button1 closes the popup, and in
    /// most cases first switches a toggle back on. Types not listed in the switch leave whatever
    /// listeners were set last.
    /// </summary>
    private void OpenExitPopup(ExitType type)
    {
        // 팝업을 처음 연다면 팝업 instantiate
        if (m_trnfPopupExit == null)
        {
            InstantiatePopupDisplay(PopupType.EXIT);

            // 팝업 텍스트 초기화
            InitString_PopupExit();
        }
        else
        {
            m_trnfPopupExit.gameObject.SetActive(true);
        }

        switch (type)
        {
            case ExitType.DUNGEON:
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickLeaveParty);

                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // m_trnfPartyDungeon 내 toggle group이 ToggleGroupNoNeedOn이 아니기 때문에 하나는 항상 on 상태가 유지됨.
                    m_ParentPartyDungeon.GetChild(System.Convert.ToInt32(_selectDungeon)).GetComponent<Toggle>().isOn = true;

                    // 마지막 활성화된 토글로 돌아가기 때문에 곧바로 팝업을 열어준다
                    CloseExitPopup();
                });
                break;
            case ExitType.MENU:
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickLeaveParty);

                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // 파티 던전 Toggle을 강제로 활성화해준다.
                    m_trnfToggle.Find("Toggle2").GetComponent<Toggle>().isOn = true;

                    // 마지막 활성화된 토글로 돌아가기 때문에 곧바로 팝업을 열어준다
                    CloseExitPopup();
                });
                break;
            case ExitType.CLOSE:
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
                // m_bClosePopup is set before leaving, so UpdateLeaveState takes its
                // close-everything branch instead of rebuilding the panel.
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // 전역 팝업 닫기 신호 추가
                    m_bClosePopup = true;

                    OnClickLeaveParty();
                });

                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
                // Plain cancel: the exit popup closes and no toggle is changed.
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseExitPopup();
                });
                break;
            case ExitType.SKYDUNGEON:
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickLeaveParty);

                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // m_trnfSkyDungeon 내 toggle이 ToggleGroupNoNeedOn이 아니기 때문에 하나는 항상 on 상태가 유지됨.
                    m_ParentSkyDungeon.GetChild(m_SkyDungeon.DungeonId - 1).GetComponent<Toggle>().isOn = true;

                    // 마지막 활성화된 토글로 돌아가기 때문에 곧바로 팝업을 열어준다
                    CloseExitPopup();
                });
                break;
            case ExitType.SKYMENU:
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(OnClickLeaveParty);

                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
                m_trnfPopupExit.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Mirrors the MENU case, but switches Toggle3 back on instead of Toggle2.
                    m_trnfToggle.Find("Toggle3").GetComponent<Toggle>().isOn = true;

                    // 마지막 활성화된 토글로 돌아가기 때문에 곧바로 팝업을 열어준다
                    CloseExitPopup();
                });
                break;
        }
    }
    #endregion
}
