/*
 * Runs the party-dungeon and sky-dungeon tabs of the dungeon popup: listing open parties, joining,
 * creating and leaving one. Click handlers check conditions on the client first, then raise the
 * matching command event. Server responses come back through the Update* methods, which rebuild
 * the list or switch the tab into party-member mode. The state these methods share is
 * _selectDungeon (the chosen party dungeon), m_SkyDungeon (non-null means the sky tab is active),
 * hasParty (once set, list refreshes are ignored) and the m_RefreshPartyList coroutine. A Create
 * response records the new party and then reuses the Enter path with a null body.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using RTLService;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PopupDungeonControl : MonoBehaviour
{
    /// <summary>
    /// Signatures that match the command events raised below. Create events carry the auto-start
    /// flag and a required battle power, which is 0 when the filter is off; the sky variants also
    /// carry the dungeon id.
    /// </summary>
    public delegate void CursedDockCreateDelegate(bool autostart, int battlepower);
    public delegate void CursedDockExitDelegate();
    public delegate void CursedDockListDelegate();
    public delegate void FallenCityCreateDelegate(bool autoStart, int requiredBattlePower);
    public delegate void FallenCityExitDelegate();
    public delegate void FallenCityListDelegate();
    public delegate void SecretChamberCreateDelegate(bool autoStart, int requiredBattlePower);
    public delegate void SecretChamberExitDelegate();
    public delegate void SecretChamberListDelegate();
    public delegate void SkyDungeonCreateDelegate(bool autoStart, int requiredBattlePower, int dungeonId);
    public delegate void SkyDungeonExitDelegate();
    public delegate void SkyDungeonListDelegate(int nDungeonId);
    public delegate void EnterDelegate(long instanceId);
    public delegate void EnterSkyDelegate(long instanceId, int nDungeonId);
    public delegate void ExpDungeonInfoDelegate();
    public delegate void GoldDungeonInfoDelegate();
    public delegate void PartyDungeonBanishMemberDelegate(int id);
    public delegate void PartyDungeonChangeMasterDelegate(int id);
    public delegate void PartyDungeonMemberChangeReadyDelegate();
    public delegate void StoryDungeonInfoDelegate(int id);
    public delegate void StoryDungeonSweepDelegate(int id, int difficulty);

    private enum BUTTONTYPE
    {
        INQUIRY,
        BANISH,
        APPOINT_MASTER
    }

    /// <summary>
    /// Joins the clicked party. Each check that fails shows its own toast or returns silently, so
    /// nothing is sent unless every check passes.
    /// </summary>
    private void OnClickPatryList(DungeonParty party)
    {
        // A null m_SkyDungeon means the party-dungeon tab is active; otherwise the sky-dungeon
        // rules below apply.
        if(m_SkyDungeon==null)
        {
            EnterDelegate enterEvent = null;
            int playCount = 0;
            int enterCount = 0;
            int requiredMountTierId = 0;
            // Picks the enter event and the entry limits for the selected dungeon; any other type
            // returns without sending anything.
            switch (_selectDungeon)
            {
                case DungeonType.CursedDock:
                    enterEvent = CursedDockEnterEvent;
                    playCount = Config.instance.CursedDock.PlayCount;
                    enterCount = Config.instance.CursedDock.EnterCount;
                    requiredMountTierId = Config.instance.CursedDock.RequiredMountTier;
                    break;
                case DungeonType.FallenCity:
                    enterEvent = FallenCityEnterEvent;
                    playCount = Config.instance.FallenCity.PlayCount;
                    enterCount = Config.instance.FallenCity.EnterCount;
                    requiredMountTierId = Config.instance.FallenCity.RequiredMountTier;
                    break;
                case DungeonType.SecretChamber:
                    enterEvent = SecretChamberEnterEvent;
                    playCount = Config.instance.SecretChamber.PlayCount;
                    enterCount = Config.instance.SecretChamber.EnterCount;
                    requiredMountTierId = Config.instance.SecretChamber.RequiredMountTier;
                    break;
                default:
                    return;
            }
            // Entries remain only while PlayCount is below EnterCount. For example, EnterCount 3
            // with PlayCount 3 shows the A07_TXT_127 toast.
            if (playCount < enterCount)
            {
                // A party with 5 members counts as full.
                if (party.MemberCount < 5)
                {
                    if (party.RequiredBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_109"], 0f, ToastPosition.Center);
                        return;
                    }

                    if (Config.instance.SelectedPlayCharacter.MountTierId < requiredMountTierId)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_161"], 0f, ToastPosition.Center);
                        return;
                    }

                    // Returns if an enter command of this kind is already in ListSendedCommands,
                    // so a second click cannot send a duplicate while a response is pending.
                    switch (_selectDungeon)
                    {
                        case DungeonType.CursedDock:
                            if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.CursedDockEnter))
                            {
                                return;
                            }
                            break;
                        case DungeonType.FallenCity:
                            if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.FallenCityEnter))
                            {
                                return;
                            }
                            break;
                        case DungeonType.SecretChamber:
                            if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.SecretChamberEnter))
                            {
                                return;
                            }
                            break;
                    }                    

                    // Stops the periodic list refresh so the list is not rebuilt while the join is
                    // in flight.
                    if (m_RefreshPartyList != null)
                    {
                        StopCoroutine(m_RefreshPartyList);
                        m_RefreshPartyList = null;
                    }

                    // The party id is stored before the event fires, so it is already set when the
                    // enter response is handled.
                    Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = party.InstanceId;
                    enterEvent(party.InstanceId);

                }                
                else
                {
                    m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_086"], 0f, ToastPosition.Center);
                }
            }
            else
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_127"], 0f, ToastPosition.Center);
            }
        }
        else
        {
            // In sky mode, the character's Fp must cover RequiredConsumeFp; this check replaces
            // the entry-count check.
            if (Config.instance.SelectedPlayCharacter.Fp >= m_SkyDungeon.RequiredConsumeFp)
            {
                if (party.MemberCount < 5)
                {
                    if (party.RequiredBattlePower > Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_143"], 0f, ToastPosition.Center);
                        return;
                    }

                    if (Config.instance.SelectedPlayCharacter.MountTierId < m_SkyDungeon.RequiredMountTier)
                    {
                        m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_161"], 0f, ToastPosition.Center);
                        return;
                    }

                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.SkyDungeonEnter))
                    {
                        return;
                    }

                    if (m_RefreshPartyList != null)
                    {
                        StopCoroutine(m_RefreshPartyList);
                        m_RefreshPartyList = null;
                    }

                    Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = party.InstanceId;
                    SkyDungeonEnterEvent(party.InstanceId, m_SkyDungeon.DungeonId);
                }
                else
                {
                    m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_145"], 0f, ToastPosition.Center);
                }
            }
            else
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_144"], 0f, ToastPosition.Center);
            }
        }
    }

    private void OnClickCreateParty()
    {
        // Cleared here; the Enter handlers set it back to true once a party view is built.
        _isCreate = false;
        // A character already in a party cannot create another one.
        if (hasParty)
        {
            return;
        }

        if (m_SkyDungeon == null)
        {
            switch (_selectDungeon)
            {
                case DungeonType.CursedDock:
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.CursedDockCreate))
                    {
                        return;
                    }
                    // Required power is parsed from m_sInputBattlePower only when
                    // m_bGetBattlePower is set (e.g. "1500" gives 1500). int.Parse throws on empty
                    // or non-numeric text.
                    CursedDockCreateEvent(
                        m_bGetAutoStart,
                        m_bGetBattlePower ? int.Parse(m_sInputBattlePower) : 0);
                    break;
                case DungeonType.FallenCity:
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.FallenCityCreate))
                    {
                        return;
                    }
                    FallenCityCreateEvent(
                        m_bGetAutoStart,
                        m_bGetBattlePower ? int.Parse(m_sInputBattlePower) : 0);
                    break;
                case DungeonType.SecretChamber:
                    if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.SecretChamberCreate))
                    {
                        return;
                    }
                    SecretChamberCreateEvent(
                        m_bGetAutoStart,
                        m_bGetBattlePower ? int.Parse(m_sInputBattlePower) : 0);
                    break;
                default:
                    return;
            }
        }
        else
        {
            if (Config.instance.ListSendedCommands.Contains((short)ClientCommandName.SkyDungeonCreate))
            {
                return;
            }
            SkyDungeonCreateEvent(
                m_bGetAutoStart,
                m_bGetBattlePower ? int.Parse(m_sInputBattlePower) : 0,
                m_SkyDungeon.DungeonId);
        }
    }

    /// <summary>
    /// Raises the exit event for the current mode; an unknown dungeon type raises nothing.
    /// </summary>
    private void OnClickLeaveParty()
    {
        if (m_SkyDungeon == null)
        {
            switch (_selectDungeon)
            {
                case DungeonType.CursedDock:
                    CursedDockExitEvent();
                    break;
                case DungeonType.FallenCity:
                    FallenCityExitEvent();
                    break;
                case DungeonType.SecretChamber:
                    SecretChamberExitEvent();
                    break;
                default:
                    return;
            }
        }
        else
        {
            SkyDungeonExitEvent();
        }
    }

    /// <summary>
    /// Maps 1, 2 and 3 to the toggles named CursedDock, FallenCity and SecretChamber; other values
    /// do nothing. In Unity, setting isOn fires the toggle's onValueChanged listeners when the
    /// value changes.
    /// </summary>
    public void SelectPartDungeon(int nDungeonType)
    {
        switch (nDungeonType)
        {
            case 1:
                m_ParentPartyDungeon.Find("CursedDock").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                m_ParentPartyDungeon.Find("FallenCity").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                m_ParentPartyDungeon.Find("SecretChamber").GetComponent<Toggle>().isOn = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Toggle handler for the party-dungeon tabs. The quest requirement is looked up first and
    /// stays 0 for unknown types, so those pass the check.
    /// </summary>
    private void OnValueChanged(DungeonType dungeonType, bool isOn)
    {
        int requiredMainQuestId = 0;
        switch (dungeonType)
        {
            case DungeonType.CursedDock:
                requiredMainQuestId = Config.instance.CursedDock.RequiredMainQuestId;
                break;
            case DungeonType.FallenCity:
                requiredMainQuestId = Config.instance.FallenCity.RequiredMainQuestId;
                break;
            case DungeonType.SecretChamber:
                requiredMainQuestId = Config.instance.SecretChamber.RequiredMainQuestId;
                break;
            default:
                break;
        }

        // Toggle groups also fire for the toggle being switched off; only the newly selected one
        // is handled.
        if (!isOn)
        {
            return;
        }

        //던전 진입 레벨 제한 검사
        if (Config.instance.SelectedPlayCharacter.MainQuestId < requiredMainQuestId)
        {
            // The chosen dungeon is locked, so the first child, in hierarchy order, whose
            // requirement is strictly below the character's MainQuestId is switched on instead. If
            // no child qualifies, nothing is switched on.
            for (int index = 0; index < m_ParentPartyDungeon.childCount; index++)
            {
                if (m_ParentPartyDungeon.GetChild(index).name == "CursedDock")
                {
                    if (Config.instance.SelectedPlayCharacter.MainQuestId > Config.instance.CursedDock.RequiredMainQuestId)
                    {
                        m_ParentPartyDungeon.GetChild(index).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
                else if (m_ParentPartyDungeon.GetChild(index).name == "FallenCity")
                {
                    if (Config.instance.SelectedPlayCharacter.MainQuestId > Config.instance.FallenCity.RequiredMainQuestId)
                    {
                        m_ParentPartyDungeon.GetChild(index).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
                else if (m_ParentPartyDungeon.GetChild(index).name == "SecretChamber")
                {
                    if (Config.instance.SelectedPlayCharacter.MainQuestId > Config.instance.SecretChamber.RequiredMainQuestId)
                    {
                        m_ParentPartyDungeon.GetChild(index).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
            }

            return;
        }
        else if (Config.instance.SelectedPlayCharacter.IsDungeonParty)
        {
            OpenExitPopup(ExitType.DUNGEON);
            return;
        }

        // The selection is stored before the list request, so the list response and later clicks
        // use this type.
        _selectDungeon = dungeonType;
        switch (_selectDungeon)
        {
            case DungeonType.CursedDock:
                CursedDockListEvent();
                break;
            case DungeonType.FallenCity:
                FallenCityListEvent();
                break;
            case DungeonType.SecretChamber:
                // Resets SecretChamberFloor to -1 before requesting the Secret Chamber list.
                Config.instance.SelectedPlayCharacter.SecretChamberFloor = -1;
                SecretChamberListEvent();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Toggle handler for the sky-dungeon tabs; the off event is ignored.
    /// </summary>
    private void OnValueChangedSkyDungeon(SkyDungeon dungeon, bool isOn)
    {
        if (!isOn)
        {
            return;
        }

        if (Config.instance.SelectedPlayCharacter.MainQuestId < dungeon.RequiredMainQuestId)
        {
            // A locked dungeon falls back to child 1 when nothing was chosen yet. Otherwise it
            // falls back to child DungeonId - 1, so children must be ordered by DungeonId starting
            // at 1; DungeonId 3, for example, maps to child index 2.
            if (m_SkyDungeon == null)
            {
                m_ParentSkyDungeon.GetChild(1).GetComponent<Toggle>().isOn = true;
            }
            else
            {
                m_ParentSkyDungeon.GetChild(m_SkyDungeon.DungeonId - 1).GetComponent<Toggle>().isOn = true;
            }

            return;
        }
        else if (Config.instance.SelectedPlayCharacter.IsDungeonParty)
        {
            OpenExitPopup(ExitType.SKYDUNGEON);
            return;
        }

        // Stored before the list request, because UpdateSkyDungeonList keeps an already-set
        // m_SkyDungeon.
        m_SkyDungeon = dungeon;
        SkyDungeonListEvent(m_SkyDungeon.DungeonId);
    }

    /// <summary>
    /// Create response: records the new party's location and instance id, closes the party popup,
    /// then builds the member view through the Enter handler with a null body.
    /// </summary>
    public void UpdateFallenCityCreate(FallenCityCreateResponseBody body, int returnCode)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;
        ClosePartyPopup();
        UpdateFallenCityEnter(null, 0);
    }

    /// <summary>
    /// Enter response; body is not read, which lets the Create handler pass null.
    /// </summary>
    public void UpdateFallenCityEnter(FallenCityEnterResponseBody body, int returnCode)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.IsDungeonParty = true;
        // Replaces all close-button listeners, so while in a party, closing opens the exit popup
        // instead of closing directly.
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenExitPopup(ExitType.CLOSE);
        });
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_GameUI.PlayButtonSound();
        });

        // Hides the empty-list texts, because the member view replaces the list.
        m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);

        UpdatePartyButtonTextAndListener();
        SetPartyButtonActivation(true, true);

        CreatePartyMemberList();

        _isCreate = true;
    }

    /// <summary>
    /// List response. It is ignored while in a party, and it reads the party list from
    /// Config.instance.FallenCity rather than from body.
    /// </summary>
    public void UpdateFallenCityList(FallenCityListResponseBody body, int returnCode)
    {
        if (hasParty)
        {
            return;
        }

        FallenCity fallenCity = Config.instance.FallenCity;
        SetPartyButtonActivation(fallenCity.EnterCount, fallenCity.DungeonPartyList.Count, fallenCity.PlayCount, fallenCity.RequiredMainQuestId);
        UpdatePartyButtonTextAndListener();
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(false);

        // body may be null; it is used here only to show the abnormal-play reward toast.
        if (body != null)
        {
            if (body.abnormalPlayRewarded)
            {
                m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_116"], 0f, ToastPosition.Center);
            }
        }

        // Unity's Destroy takes effect at the end of the frame, so childCount and the indices stay
        // stable while this loop runs.
        for (int index = 0; index < m_ParentPartyList.childCount; index++)
        {
            Destroy(m_ParentPartyList.GetChild(index).gameObject);
        }

        // With no parties, Text0 and Text1 are shown in place of list rows.
        if (Config.instance.FallenCity.DungeonPartyList.Count == 0)
        {
            m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(true);
            m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(true);

        }
        else
        {
            m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
            m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);

            for (int index = 0; index < Config.instance.FallenCity.DungeonPartyList.Count; index++)
            {
                CreatePartyList(Config.instance.FallenCity.DungeonPartyList[index]);
            }
        }
    }

    /// <summary>
    /// Create response for the Secret Chamber; the same sequence as the Fallen City one, then it
    /// enters with a null body.
    /// </summary>
    public void UpdateSecretChamberCreate(SecretChamberCreateResponseBody body, int returnCode)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;
        ClosePartyPopup();
        UpdateSecretChamberEnter(null, 0);
    }

    /// <summary>
    /// Enter response for the Secret Chamber; body is not read, so a null from the Create handler
    /// is fine.
    /// </summary>
    public void UpdateSecretChamberEnter(SecretChamberEnterResponseBody body, int returnCode)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.IsDungeonParty = true;
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenExitPopup(ExitType.CLOSE);
        });
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_GameUI.PlayButtonSound();
        });

        m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);

        UpdatePartyButtonTextAndListener();
        SetPartyButtonActivation(true, true);

        CreatePartyMemberList();

        _isCreate = true;
    }

    /// <summary>
    /// List response for the Secret Chamber. Unlike the Fallen City handler, body is never read.
    /// </summary>
    public void UpdateSecretChamberList(SecretChamberListResponseBody body, int returnCode)
    {
        if (hasParty)
        {
            return;
        }

        SecretChamber secretChamber = Config.instance.SecretChamber;
        SetPartyButtonActivation(secretChamber.EnterCount, secretChamber.DungeonPartyList.Count, secretChamber.PlayCount, secretChamber.RequiredMainQuestId);
        UpdatePartyButtonTextAndListener();
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(false);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(true);
        m_trnfPartyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(false);

        for (int index = 0; index < m_ParentPartyList.childCount; index++)
        {
            Destroy(m_ParentPartyList.GetChild(index).gameObject);
        }

        if (Config.instance.SecretChamber.DungeonPartyList.Count == 0)
        {
            m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(true);
            m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(true);
        }
        else
        {
            m_trnfPartyDungeon.Find("Party/Text0").gameObject.SetActive(false);
            m_trnfPartyDungeon.Find("Party/Text1").gameObject.SetActive(false);

            for (int index = 0; index < Config.instance.SecretChamber.DungeonPartyList.Count; index++)
            {
                CreatePartyList(Config.instance.SecretChamber.DungeonPartyList[index]);
            }
        }
    }

    /// <summary>
    /// Sky list refresh. The dungeon argument is used only when nothing is selected yet; otherwise
    /// the stored m_SkyDungeon is redrawn.
    /// </summary>
    public void UpdateSkyDungeonList(SkyDungeon dungeon)
    {
        if (hasParty)
        {
            return;
        }

        if (m_SkyDungeon == null)
        {
            m_SkyDungeon = dungeon;
        }

        // Button state for the sky tab depends on the party count, the character's Fp,
        // RequiredConsumeFp and the quest requirement.
        SetSkyDungeonPartyButtonActivation(m_SkyDungeon.DungeonPartyList.Count,
            Config.instance.SelectedPlayCharacter.Fp,
            m_SkyDungeon.RequiredConsumeFp,
            m_SkyDungeon.RequiredMainQuestId);

        UpdateSkyDungeonPartyButtonTextAndListener();
        m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View0").gameObject.SetActive(true);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scroll View1").gameObject.SetActive(false);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scrollbar0").gameObject.SetActive(true);
        m_trnfSkyDungeon.Find("Party/ImageBg/Scrollbar1").gameObject.SetActive(false);

        // Rows are cleared from m_ParentPartyList, the same parent the party-dungeon lists use.
        for (int index = 0; index < m_ParentPartyList.childCount; index++)
        {
            Destroy(m_ParentPartyList.GetChild(index).gameObject);
        }

        if (m_SkyDungeon.DungeonPartyList.Count == 0)
        {
            m_trnfSkyDungeon.Find("Party/Text0").gameObject.SetActive(true);
            m_trnfSkyDungeon.Find("Party/Text1").gameObject.SetActive(true);
        }
        else
        {
            m_trnfSkyDungeon.Find("Party/Text0").gameObject.SetActive(false);
            m_trnfSkyDungeon.Find("Party/Text1").gameObject.SetActive(false);

            for (int index = 0; index < m_SkyDungeon.DungeonPartyList.Count; index++)
            {
                CreatePartyList(m_SkyDungeon.DungeonPartyList[index]);
            }
        }
    }

    /// <summary>
    /// Sky enter response. It needs m_SkyDungeon set, because its DungeonId is copied to
    /// SkyDungeonId.
    /// </summary>
    public void UpdateSkyDungeonEnter(SkyDungeonEnterResponseBody body)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.IsDungeonParty = true;
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            OpenExitPopup(ExitType.CLOSE);
        });
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            m_GameUI.PlayButtonSound();
        });

        m_trnfSkyDungeon.Find("Party/Text0").gameObject.SetActive(false);
        m_trnfSkyDungeon.Find("Party/Text1").gameObject.SetActive(false);

        UpdateSkyDungeonPartyButtonTextAndListener();
        SetSkyDungeonPartyButtonActivation(true, true);

        CreateSkyPartyMemberList();

        Config.instance.SelectedPlayCharacter.SkyDungeonId = m_SkyDungeon.DungeonId;
        _isCreate = true;
    }

    /// <summary>
    /// Sky create response; it records the party, closes the popup, then enters with a null body.
    /// </summary>
    public void UpdateSkyDungeonCreate(SkyDungeonCreateResponseBody body)
    {
        hasParty = true;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.DungeonId = 1;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.Location = PlayerLocation.PartyDungeon;
        Config.instance.SelectedPlayCharacter.InDungeonInfo.PartyInstanceId = body.instanceId;
        ClosePartyPopup();
        UpdateSkyDungeonEnter(null);
    }

    /// <summary>
    /// Values here do not line up with SelectPartDungeon's numbers: FallenCity is 0 here, while
    /// SelectPartDungeon uses 2 for it and finds the toggle by name.
    /// </summary>
    private enum DungeonType
    {
        FallenCity,
        CursedDock,
        SecretChamber
    }

    private enum PopupType
    {
        STORY,
        DAILY,
        PARTY ,
        EXIT,
        INFO,
        SKY
    }

    /// <summary>
    /// Passed to OpenExitPopup to say which action prompted the exit popup.
    /// </summary>
    private enum ExitType
    {
        DUNGEON,
        MENU,
        CLOSE,
        SKYDUNGEON,
        SKYMENU
    }
}
