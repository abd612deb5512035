/*
 * Drives the guild facility page, which has a donation panel and a guild-owned buff panel.
 * EntryAction wires the buttons, shows one panel and asks the parent PopupGuildControl for that
 * panel's data. The matching Update* method then redraws from Config.instance. Counts typed into
 * the calculator stay in m_nDonationCounts until they are sent. The buff panel keeps one selected
 * buff id, and both the level-up and receive buttons act on it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 길드 시설 페이지: 기부(생명의 물 = 항목 1, 자유 금화 = 항목 2)와 길드 귀속 버프(획득, 강화).
/// 요청은 부모 PopupGuildControl 의 Send* 로 보내고, 응답이 오면 Update* 로 다시 그린다.
/// </summary>
public class PopupGuildHouseManagementControl : MonoBehaviour
{
    private const int k_nEntryWaterOfLife = 1;
    private const int k_nEntryUnOwnGold = 2;

    private PopupGuildControl m_guildControl;
    private Transform m_trnfDonation;
    private Transform m_trnfBuff;
    /// <summary>
    /// Indexed directly by entry id, so slots 1 and 2 are used and slot 0 stays empty.
    /// </summary>
    private int[] m_nDonationCounts = new int[3];
    /// <summary>
    /// The buff id that is shown and acted on. It starts at 1 and changes only through SelectBuff.
    /// </summary>
    private int m_nSelectedBuffId = 1;

    //! nToggleIndex 0: 기부, 1: 버프
    public void EntryAction(int nToggleIndex)
    {
        // Lookups are redone on every call, and each button's listeners are cleared before one is
        // added, so calling EntryAction again does not stack handlers.
        m_guildControl = transform.GetComponentInParent<PopupGuildControl>();
        m_trnfDonation = transform.Find("DisplayDonation");
        m_trnfBuff = transform.Find("DisplayBuff");

        for (int nEntryId = k_nEntryWaterOfLife; nEntryId <= k_nEntryUnOwnGold; nEntryId++)
        {
            // A for-loop variable is shared by all iterations, so without this copy both lambdas
            // would see the value 3 left after the loop; the copy gives entries 1 and 2 their own
            // ids.
            int nIndex = nEntryId;
            Transform trnfEntry = m_trnfDonation.Find("Entry" + nIndex);
            trnfEntry.Find("ButtonCount").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfEntry.Find("ButtonCount").GetComponent<Button>().onClick.AddListener(() => m_guildControl.OpenCalculatorPopup(nIndex));
            trnfEntry.Find("ButtonDonation").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfEntry.Find("ButtonDonation").GetComponent<Button>().onClick.AddListener(() => Donate(nIndex));
        }

        m_trnfBuff.Find("ButtonReceive").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBuff.Find("ButtonReceive").GetComponent<Button>().onClick.AddListener(ReceiveBuff);
        m_trnfBuff.Find("ButtonLevelUp").GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda reads m_nSelectedBuffId when the button is clicked, not when it is wired, so
        // it follows later selections.
        m_trnfBuff.Find("ButtonLevelUp").GetComponent<Button>().onClick.AddListener(() => m_guildControl.SendGuildOwnBuffLevelUp(m_nSelectedBuffId));

        m_trnfDonation.gameObject.SetActive(nToggleIndex == 0);
        m_trnfBuff.gameObject.SetActive(nToggleIndex != 0);

        if (nToggleIndex == 0)
            m_guildControl.SendGuildDonationInfo();
        else
            m_guildControl.SendGuildOwnBuffInfo();
    }

    //! 계산기로 입력한 기부 갯수 (남은 한도까지)
    public void SetDonationCount(int nSetValueIndex, int nCount)
    {
        GuildDonationEntry entry = Config.instance.GuildDonationEntryList.Find(a => a.EntryId == nSetValueIndex);
        if (entry == null)
            return;

        // Clamps to the entry's remaining allowance: with RealLimit 5, an input of 8 becomes 5 and
        // -2 becomes 0. A negative RealLimit is raised to 0 first, so the range never inverts.
        m_nDonationCounts[nSetValueIndex] = Mathf.Clamp(nCount, 0, Mathf.Max(0, entry.RealLimit));
        DisplayDonation();
    }

    private void Donate(int nEntryId)
    {
        int nCount = m_nDonationCounts[nEntryId];
        if (nCount <= 0)
            return;

        if (nEntryId == k_nEntryWaterOfLife)
            m_guildControl.SendGuildDonationWaterOfLife(nCount);
        else
            m_guildControl.SendGuildDonationUnOwnGold(nCount);
    }

    public void UpdateGuildDonationInfo()
    {
        DisplayDonation();
    }

    public void UpdateGuildDonationWaterOfLife()
    {
        // The count is cleared once the donation answer arrives, which leaves the donate button
        // disabled until a new count is chosen.
        m_nDonationCounts[k_nEntryWaterOfLife] = 0;
        DisplayDonation();
    }

    public void UpdateGuildDonationUnOwnGold()
    {
        m_nDonationCounts[k_nEntryUnOwnGold] = 0;
        DisplayDonation();
    }

    private void DisplayDonation()
    {
        Guild guild = Config.instance.SelectedPlayCharacter.Guild;
        m_trnfDonation.Find("TextGuildPoint").GetComponent<Text>().text = guild.GuildPoint.ToString("#,##0");
        m_trnfDonation.Find("TextWaterOfLife").GetComponent<Text>().text = guild.Water.ToString("#,##0");
        m_trnfDonation.Find("TextUnOwnGold").GetComponent<Text>().text = guild.Gold.ToString("#,##0");

        for (int nEntryId = k_nEntryWaterOfLife; nEntryId <= k_nEntryUnOwnGold; nEntryId++)
        {
            int nIndex = nEntryId;
            GuildDonationEntry entry = Config.instance.GuildDonationEntryList.Find(a => a.EntryId == nIndex);
            if (entry == null)
                continue;

            Transform trnfEntry = m_trnfDonation.Find("Entry" + nIndex);
            trnfEntry.Find("TextAmount").GetComponent<Text>().text = entry.Amount.ToString("#,##0");
            trnfEntry.Find("TextLimit").GetComponent<Text>().text = entry.RealLimit + "/" + entry.DailyLimit;
            trnfEntry.Find("TextGuildPoint").GetComponent<Text>().text = entry.GuildPoint.ToString();
            trnfEntry.Find("ButtonCount/Text").GetComponent<Text>().text = m_nDonationCounts[nIndex].ToString();
            // Enabled only while allowance remains and a positive count is chosen.
            trnfEntry.Find("ButtonDonation").GetComponent<Button>().interactable = entry.RealLimit > 0 && m_nDonationCounts[nIndex] > 0;
        }
    }

    public void UpdateGuildOwnBuffInfo()
    {
        Transform trnfList = m_trnfBuff.Find("List");
        for (int i = 0; i < Config.instance.GuildBuffList.Count; i++)
        {
            GuildBuff guildBuff = Config.instance.GuildBuffList[i];
            Toggle toggle = trnfList.Find("Buff" + guildBuff.BuffId).GetComponent<Toggle>();
            toggle.transform.Find("TextName").GetComponent<Text>().text = guildBuff.Name;
            toggle.transform.Find("TextLevel").GetComponent<Text>().text = guildBuff.Level.ToString();
            toggle.onValueChanged.RemoveAllListeners();
            // guildBuff is declared inside the loop, so each toggle's lambda keeps its own buff.
            // The bOn test ignores a toggle being switched off.
            toggle.onValueChanged.AddListener((bool bOn) => { if (bOn) SelectBuff(guildBuff.BuffId); });
        }
        // Redraws the detail panel for the remembered selection after names and levels are
        // refreshed.
        SelectBuff(m_nSelectedBuffId);
    }

    public void UpdateGuildOwnBuffReceive()
    {
        SelectBuff(m_nSelectedBuffId);
    }

    public void UpdateGuildOwnBuffLevelUp(int nLevel)
    {
        // The new level goes to whichever buff is selected when the answer arrives, and then the
        // whole list is redrawn.
        GuildBuff guildBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == m_nSelectedBuffId);
        if (guildBuff != null)
            guildBuff.Level = nLevel;
        UpdateGuildOwnBuffInfo();
    }

    private void ReceiveBuff()
    {
        GuildBuff guildBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == m_nSelectedBuffId);
        // A buff at level 0, or one missing from the list, sends no request.
        if (guildBuff != null && guildBuff.Level > 0)
            m_guildControl.SendGuildOwnBuffReceive(guildBuff.BuffId, guildBuff.Level);
    }

    private void SelectBuff(int nBuffId)
    {
        // The id is stored before the lookup, so an id absent from GuildBuffList still becomes the
        // selection while the panel keeps its previous text.
        m_nSelectedBuffId = nBuffId;
        GuildBuff guildBuff = Config.instance.GuildBuffList.Find(a => a.BuffId == nBuffId);
        if (guildBuff == null)
            return;

        Guild guild = Config.instance.SelectedPlayCharacter.Guild;
        GuildBuffLevel buffLevel = guildBuff.GuildBuffLevel;
        // Null when no level above the current one is listed, which keeps the level-up button
        // disabled.
        GuildBuffLevel nextLevel = guildBuff.GuildBuffLevelList.Find(a => a.Level == guildBuff.Level + 1);

        m_trnfBuff.Find("TextName").GetComponent<Text>().text = guildBuff.Name;
        m_trnfBuff.Find("TextDesc").GetComponent<Text>().text = (buffLevel != null) ? buffLevel.Description : string.Empty;
        m_trnfBuff.Find("TextConsumeGuildPoint").GetComponent<Text>().text = guildBuff.ConsumeGuildPoint.ToString("#,##0");
        m_trnfBuff.Find("ButtonReceive").GetComponent<Button>().interactable = buffLevel != null && guild.GuildPoint >= guildBuff.ConsumeGuildPoint;
        // Level-up needs a listed next level, no max flag, and guild water and gold at or above
        // that level's costs; for example, 500 water against a 600 requirement keeps the button
        // off.
        m_trnfBuff.Find("ButtonLevelUp").GetComponent<Button>().interactable = !guildBuff.IsMaxLevel && nextLevel != null
            && guild.Water >= nextLevel.RequiredWaterOfLife && guild.Gold >= nextLevel.RequiredUnOwnGold;
    }
}
