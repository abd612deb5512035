/*
 * Drives a character popup whose child panels cover stat reset and recommended stat allocation,
 * gear and item details, gear disassembly confirm and results, inventory slot extension, buff
 * lists, the tradition result and constellation buffs. Most Open methods switch this object on
 * together with one child panel and fill that panel from Config.instance tables and localized Dic
 * strings; the matching Close methods hide them again. Buttons that act on the game do not change
 * state here: they raise one of the public events with a slot number or gear id taken from
 * SelectedInventorySlot or SelectedEquippedHeroGear, which the Open methods set. Awake must
 * resolve the child panels before InitString and any Open call, and while bTimer is set Update
 * redraws the extend-slot cost every frame.
 */
using ClientCommon.PacketData;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All sub-panels are children of this object. Opening one panel does not hide the others, but most
/// Close methods also deactivate this object, which hides every child panel along with it.
/// </summary>
public class PopupCharacterPopupControl : MonoBehaviour
{
    /// <summary>
    /// Receives the four point amounts stored by OpenRecommendStat, in the order strength, agility,
    /// stamina, intelligence.
    /// </summary>
    public delegate void ChangeStatsDelegate(int nStr, int nAgl, int nStm, int nIntl);

    /// <summary>
    /// Raised by OnSellHeroItem for item type 50, in place of a sale, with the slot number and the
    /// stepper amount.
    /// </summary>
    public delegate void DisassembleCostumeTicketDelegate(int nSlotNo, int nCnt);

    /// <summary>
    /// Carries the AccountHeroGearId, Grade and EnchantAwakeningLevel of the bag gear selected in
    /// OnDisassembleGear.
    /// </summary>
    public delegate void DisassembleGearDelegate(string sAccountHeroGearId, int nGrade, int enchantLevel);

    /// <summary>
    /// Carries m_nSlotNo, the furthest locked slot the player picked in OpenExtendSlot.
    /// </summary>
    public delegate void ExtendSlotsDelegate(int nSlotNo);

    /// <summary>
    /// nDv is passed through unchanged from the button that calls OnGoRefinery; the id is that of
    /// the selected bag gear or worn gear.
    /// </summary>
    public delegate void GoRefineryDelegate(int nDv, string sAccountHeroGearId);

    /// <summary>
    /// The ultimate and gem option buttons built in DisplayHeroGearInfo pass 22 and 23 as nDv.
    /// </summary>
    public delegate void GoUltimateRefineryDelegate(int nDv, string sAccountHeroGearId);

    /// <summary>
    /// Carries the inventory slot number of the unidentified gear shown in ImageUndefinedItem.
    /// </summary>
    public delegate void IdentifyGearDelegate(int nSlot);

    public delegate void InitiateStatsDelegate();

    /// <summary>
    /// OnPlaySound forwards any key; PlayButtonSound always passes "BTN".
    /// </summary>
    public delegate void PlaySoundDelegate(string sSnd);

    /// <summary>
    /// nSlotId is the slot chosen in OnPutOnGear, which for gear of slot 2 or 4 can be one higher
    /// than the gear's own EquippedSlotId.
    /// </summary>
    public delegate void PutOnGearDelegate(int nSlotId, string sAccountHeroGearId);

    public delegate void SellHeroItemDelegate(int nSlotNo, int nCnt);

    public delegate void SplitHeroItemDelegate(int nSlotNo, int nCnt);

    /// <summary>
    /// Carries the SlotId of SelectedEquippedHeroGear.
    /// </summary>
    public delegate void TakeOffGearDelegate(int nSlotId);

    /// <summary>
    /// Raised by CloseTraditionResult once the result panel is hidden.
    /// </summary>
    public delegate void UpdateMenuActivationByLevelDelegate();

    /// <summary>
    /// nCnt is the stepper amount for items usable in bulk and 1 for single-use items.
    /// </summary>
    public delegate void UseHeroItemDelegate(int nSlotNo, int nCnt);

    /// <summary>
    /// The panel transforms below are found by child path in Awake; if a child is renamed in the
    /// prefab, Find returns null and the first access through the field throws.
    /// </summary>
    private Transform m_trnfInitStat;

    private Transform m_trnfRcmdStat;

    private Transform m_trnfExtSlot;

    /// <summary>
    /// Points at ImageBg inside ImageDisassembleConfirm; the open and close methods toggle its
    /// parent, which is the whole confirm overlay.
    /// </summary>
    private Transform m_trnfDisassembleConfirm;

    private Transform m_trnfEqmtInfo;

    private Transform m_trnfDisassembleAcqList;

    private Transform m_trnfBuffInfo;

    private Transform m_trnfActive;

    /// <summary>
    /// Row prefab with a label Text and a child named Text, cloned by MakeTextOptRare for option
    /// and comparison rows.
    /// </summary>
    private Transform m_trnfOptPref;

    /// <summary>
    /// Row prefabs cloned by OpenBuffInfo (TextBuff) and OpenBuffInfo2 (TextBuff2); they are only
    /// ever passed to Instantiate.
    /// </summary>
    private Transform m_trnfBuffPref;

    private Transform m_trnfBuffPref2;

    /// <summary>
    /// Point amounts proposed by OpenRecommendStat; OnChangeState sends them only if together they
    /// equal the character's unspent StatPoint.
    /// </summary>
    private int nStrength;

    private int nAgility;

    private int nStemina;

    private int nIntelligence;

    /// <summary>
    /// The gear and item Open methods set one of these two selections and null the other; action
    /// handlers read whichever is set, and the gear and item Close methods clear both.
    /// </summary>
    private EquippedHeroGear SelectedEquippedHeroGear;

    private InventorySlot SelectedInventorySlot;

    /// <summary>
    /// m_nExtCnt counts the slots from the current InventorySlotCount up to m_nSlotNo inclusive;
    /// m_nSlotNo is the slot the player clicked.
    /// </summary>
    private int m_nExtCnt;

    private int m_nSlotNo;

    /// <summary>
    /// While true, Update recomputes the extension cost every frame; OpenExtendSlot sets it and
    /// CloseExtendSlot clears it.
    /// </summary>
    private bool bTimer;

    /// <summary>
    /// Written from the confirm toggle by OnChangeValueConfirm; this class only stores it.
    /// </summary>
    public bool DisassembleCheck { get; set; }

    /// <summary>
    /// When true, the enchant button is shown for gear of slot 12, which otherwise hides it.
    /// </summary>
    public bool IsTutorial { get; set; }

    /// <summary>
    /// Events are raised without a null check, so each event a button can reach must have a
    /// subscriber or the handler throws NullReferenceException.
    /// </summary>
    public event InitiateStatsDelegate InitiateStats;

    public event ChangeStatsDelegate ChangeStats;

    public event PutOnGearDelegate PutOnGear;

    public event TakeOffGearDelegate TakeOffGear;

    public event DisassembleGearDelegate DisassembleGear;

    public event GoRefineryDelegate GoRefinery;

    public event GoUltimateRefineryDelegate GoUltimateRefinery;

    public event UseHeroItemDelegate UseHeroItem;

    public event SellHeroItemDelegate SellHeroItem;

    public event SplitHeroItemDelegate SplitHeroItem;

    public event ExtendSlotsDelegate ExtendSlots;

    public event IdentifyGearDelegate IdentifyGear;

    public event PlaySoundDelegate PlaySound;

    public event DisassembleCostumeTicketDelegate DisassembleCostumeTicket;

    public event UpdateMenuActivationByLevelDelegate UpdateMenuActivationByLevelEvent;

    /// <summary>
    /// Resolves the panels first because InitString writes into them. The three row prefabs come
    /// from asset bundles and are cloned later by the row-building methods.
    /// </summary>
    private void Awake()
    {
        // Paths are relative to this object; ImageResult is not cached and is looked up again
        // wherever it is used.
        m_trnfInitStat              = this.transform.Find("ImageInit");
        m_trnfRcmdStat              = this.transform.Find("ImageRcmdStat");
        m_trnfExtSlot               = this.transform.Find("ImageExtendSlot");
        m_trnfDisassembleConfirm    = this.transform.Find("ImageDisassembleConfirm/ImageBg");
        m_trnfEqmtInfo              = this.transform.Find("EquipmentInfo");
        m_trnfDisassembleAcqList    = this.transform.Find("ImageDisassembleAcqList");
        m_trnfBuffInfo              = this.transform.Find("ImageBuffInfo");
        m_trnfActive                = this.transform.Find("ImageActive");
        m_trnfOptPref               = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;
        m_trnfBuffPref              = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "TextBuff").transform;
        m_trnfBuffPref2             = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "TextBuff2").transform;

        InitString();
    }

    /// <summary>
    /// Writes every fixed label from Config.instance.Dic once; text that depends on a particular
    /// gear, item or buff is written by the Display and Open methods each time instead.
    /// </summary>
    private void InitString()
    {
        Transform Background;

        Background  = m_trnfRcmdStat.Find("ImageBackground");
        Background.Find("ImageStrength/Text").GetComponent<Text>().text         = Config.instance.Dic["A03_TXT_021"];
        Background.Find("ImageAgility/Text").GetComponent<Text>().text          = Config.instance.Dic["A03_TXT_022"];
        Background.Find("ImageStemina/Text").GetComponent<Text>().text          = Config.instance.Dic["A03_TXT_023"];
        Background.Find("ImageIntelligence/Text").GetComponent<Text>().text     = Config.instance.Dic["A03_TXT_024"];
        m_trnfRcmdStat.Find("ButtonApply/Text").GetComponent<Text>().text       = Config.instance.Dic["A03_BTN_013"];
        m_trnfRcmdStat.Find("ButtonCancel/Text").GetComponent<Text>().text      = Config.instance.Dic["A03_BTN_014"];

        Background  = m_trnfInitStat.Find("ImageBackground");
        Background.Find("TextPt").GetComponent<Text>().text                     = Config.instance.Dic["A03_TXT_026"];
        Background.Find("TextDia").GetComponent<Text>().text                    = Config.instance.Dic["A03_TXT_027"];
        m_trnfInitStat.Find("ButtonInit/Text").GetComponent<Text>().text        = Config.instance.Dic["A03_BTN_015"];
        m_trnfInitStat.Find("ButtonCancel/Text").GetComponent<Text>().text      = Config.instance.Dic["A03_BTN_016"];

        Background  = m_trnfExtSlot.Find("ImageBackground");
        Background.Find("TextExtSlot").GetComponent<Text>().text                = Config.instance.Dic["A03_TXT_031"];
        Background.Find("TextDia").GetComponent<Text>().text                    = Config.instance.Dic["A03_TXT_032"];
        Background.Find("TextTime").GetComponent<Text>().text                   = Config.instance.Dic["A03_TXT_033"];
        m_trnfExtSlot.Find("ButtonExtend/Text").GetComponent<Text>().text       = Config.instance.Dic["A03_BTN_028"];
        m_trnfExtSlot.Find("ButtonCancel/Text").GetComponent<Text>().text       = Config.instance.Dic["A03_BTN_029"];

        // The confirm title and buttons hang under ImageBg, the transform cached in
        // m_trnfDisassembleConfirm.
        Background = m_trnfDisassembleConfirm.Find("ImageTitle");
        Background.Find("Text").GetComponent<Text>().text                   = Config.instance.Dic["A03_NAME_005"];
        m_trnfDisassembleConfirm.Find("ButtonConfirm/Text").GetComponent<Text>().text   = Config.instance.Dic["A03_BTN_034"];
        m_trnfDisassembleConfirm.Find("ButtonCancel/Text").GetComponent<Text>().text    = Config.instance.Dic["A03_BTN_035"];

        Background = m_trnfDisassembleConfirm.Find("ImageBackground");
        Background.Find("Text1").GetComponent<Text>().text                      = Config.instance.Dic["A03_TXT_042"];
        Background.Find("Toggle/Label").GetComponent<Text>().text               = Config.instance.Dic["A03_TXT_043"];

        Background = m_trnfDisassembleAcqList.Find("ImageTitle");
        Background.Find("Text").GetComponent<Text>().text                       = Config.instance.Dic["A03_NAME_006"];
        m_trnfDisassembleAcqList.Find("ButtonConfirm/Text").GetComponent<Text>().text   = Config.instance.Dic["A03_BTN_036"];

        Background = m_trnfEqmtInfo.Find("ImageEquipmentInfo/Item");
        Background.Find("TextBattlePower").GetComponent<Text>().text            = Config.instance.Dic["A03_TXT_050"];
        Background = m_trnfEqmtInfo.Find("ImageEquipmentInfo/TextOptionCnd");
        Background.GetComponent<Text>().text                                    = Config.instance.Dic["A03_TXT_279"];
        Background = m_trnfEqmtInfo.Find("ImageEquipmentInfo/TextOption");
        Background.GetComponent<Text>().text                                    = Config.instance.Dic["A03_TXT_056"];
        m_trnfEqmtInfo.Find("ImageEquipmentInfo/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];

        Background = m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons");
        Background.Find("ButtonEnch/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_037"];
        Background.Find("ButtonWear/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_038"];
        Background.Find("ButtonOff/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_060"];
        Background.Find("ButtonDisasmb/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_039"];

        Background = m_trnfEqmtInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");
        // The same button label A03_BTN_042 is reused for all five option sections of the scroll
        // content.
        Background.Find("TextOptionRare").GetComponent<Text>().text                             = Config.instance.Dic["A03_TXT_109"];
        Background.Find("TextOptionRare/TextNo").GetComponent<Text>().text                      = Config.instance.Dic["A03_TXT_178"];
        Background.Find("TextOptionRare/Button/Text").GetComponent<Text>().text                 = Config.instance.Dic["A03_BTN_042"];
        Background.Find("TextOptionAttr/TextNo/Text").GetComponent<Text>().text                 = Config.instance.Dic["A03_TXT_179"];
        Background.Find("TextOptionAttr/Button/Text").GetComponent<Text>().text                 = Config.instance.Dic["A03_BTN_042"];
        Background.Find("TextOptionPiercing/Button/Text").GetComponent<Text>().text             = Config.instance.Dic["A03_BTN_042"];
        Background.Find("TextOptionUltimate/Button/Text").GetComponent<Text>().text             = Config.instance.Dic["A03_BTN_042"];
        Background.Find("TextOptionGem/Button/Text").GetComponent<Text>().text                  = Config.instance.Dic["A03_BTN_042"];
        Background.Find("TextOptionBless").GetComponent<Text>().text                            = Config.instance.Dic["A03_TXT_173"];


        Background = m_trnfEqmtInfo.Find("ImageQuestItemInfo/Item");
        Background.Find("Text1").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_045"];
        Background.Find("Text2").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_046"];
        Background.Find("TextType").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_047"];

        Background = m_trnfEqmtInfo.Find("ImageUndefinedItem");
        Background.Find("TextDescription").GetComponent<Text>().text                            = Config.instance.Dic["A03_TXT_184"];
        Background.Find("Item/TextBattlePower").GetComponent<Text>().text                       = Config.instance.Dic["A03_TXT_181"];
        Background.Find("Item/TextBattlePower/Text").GetComponent<Text>().text                  = Config.instance.Dic["A03_TXT_182"];
        Background.Find("ButtonValuation/Text").GetComponent<Text>().text                       = Config.instance.Dic["A03_BTN_043"];
        Button buttonValuation = Background.Find("ButtonValuation").GetComponent<Button>();
        // Listeners are cleared before adding so a click runs OnIdentifyGear once, whatever the
        // prefab had wired.
        buttonValuation.onClick.RemoveAllListeners();
        buttonValuation.onClick.AddListener(() => OnIdentifyGear());

        Background = this.transform.Find("ImageResult");
        Background.Find("Image/Text1").GetComponent<Text>().text    = Config.instance.Dic["A03_TXT_230"];
        Background.Find("Image/Text2").GetComponent<Text>().text    = Config.instance.Dic["A03_TXT_231"];
        Background.Find("ButtonClose/Text").GetComponent<Text>().text    = Config.instance.Dic["A03_BTN_099"];

        Background = m_trnfActive.Find("ActiveInfo1");
        Background.Find("TextTit/TextDes").GetComponent<Text>().text                            = Config.instance.Dic["A03_TXT_306"];

        Background = m_trnfActive.Find("ActiveInfo2");
        Background.Find("TextTit/TextDes").GetComponent<Text>().text                            = Config.instance.Dic["A03_TXT_306"];

        // The constellation close button plays the button sound first and then hides the panel;
        // listeners run in the order added.
        Button buttonClose = m_trnfActive.Find("ButtonClose").GetComponent<Button>();
        buttonClose.onClick.RemoveAllListeners();
        buttonClose.onClick.AddListener(() => PlayButtonSound());
        buttonClose.onClick.AddListener(() => CloseConstellationBuff());
    }

    void Start () {
		
	}
	
	/// <summary>
	/// Only does work while the extend-slot panel is open. Unity does not call Update on an
	/// inactive object, so the countdown freezes whenever the popup is hidden.
	/// </summary>
	void Update () {
        if(bTimer)
            DisplayExtendsReq();
	}

    /// <summary>
    /// Shows the reset panel with the points currently spent on the four stats and the diamond cost
    /// stored on the character's current Tradition row.
    /// </summary>
    public void OpenInitStat()
    {
        Character playChar = Config.instance.SelectedPlayCharacter;

        // Sum of the four allocated stats; 40 + 30 + 20 + 10 shows "100".
        int nPt = (playChar.StatStrength + playChar.StatAgility + playChar.StatStamina + playChar.StatIntelligence);
        this.gameObject.SetActive(true);
        m_trnfInitStat.gameObject.SetActive(true);
        // The "#,##0" format adds group separators, so 12345 shows as "12,345".
        m_trnfInitStat.Find("ImageBackground/TextPt/Image/Text").GetComponent<Text>().text 
            = nPt.ToString("#,##0");

        // A TraditionList row must exist for the character's Tradition id, since its
        // StatPointResetUnOwnDia is read without a null check.
        Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);
        m_trnfInitStat.Find("ImageBackground/TextDia/Image/Text").GetComponent<Text>().text 
            = tradition.StatPointResetUnOwnDia.ToString();
    }

    /// <summary>
    /// Raises InitiateStats and closes straight away without waiting for any reply.
    /// </summary>
    public void OnInitiateStat()
    {
        this.InitiateStats();

        CloseInitStat();
    }

    public void CloseInitStat()
    {
        m_trnfInitStat.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sums StatPoint over tradition rows 0 through the character's Tradition inclusive, weighting
    /// the row at Tradition - 1 by the current Level and every other row by 100. With Tradition 1
    /// and Level 40, row 0 adds 40 × its StatPoint and row 1 adds 100 × its StatPoint.
    /// </summary>
    public int GetInitStatPoint()
    {
        int nLevel = Config.instance.SelectedPlayCharacter.Level;
        int nInitStatPoint = 0;
        for (int nCurTradition = 0; nCurTradition < Config.instance.SelectedPlayCharacter.Tradition + 1; nCurTradition++)
        {
            // Find runs the lambda while the loop variable still holds this pass's value, so each
            // pass reads its own row.
            Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == nCurTradition);
            if (nCurTradition == Config.instance.SelectedPlayCharacter.Tradition - 1)
                nInitStatPoint += nLevel * tradition.StatPoint;
            else
                nInitStatPoint += 100 * tradition.StatPoint;
        }

        return nInitStatPoint;
    }

    /// <summary>
    /// Works out how the unspent StatPoint could be split so that the hero's totals follow the
    /// default character's ratio, keeps the split in the four fields for OnChangeState, and shows
    /// current totals with the proposed additions.
    /// </summary>
    public void OpenRecommendStat()
    {
        // The panel is switched on before the maths, so it is visible even if the values are all
        // 0.
        this.gameObject.SetActive(true);
        m_trnfRcmdStat.gameObject.SetActive(true);

        int nStatMaxValue = 0;
        float nMinStatRatioValue = 0f;
        // nStatPoint is the budget that the draw-down below spends.
        int nStatPoint = Config.instance.SelectedPlayCharacter.StatPoint;
        // A DefaultCharacterList row for the character id is required; it supplies only the ratio
        // between the three stats.
        DefaultCharacter defaultCharacter = Config.instance.DefaultCharacterList.Find(a => a.CharacterId == Config.instance.SelectedPlayCharacter.CharacterId);
        // Heroes 1 and 2 split into strength, agility and stamina. Hero 3 splits into
        // intelligence, agility and stamina. Any other id leaves all four fields at 0.
        nStrength = nAgility = nStemina = nIntelligence = 0;
        switch(Config.instance.SelectedPlayCharacter.ParentHeroId)
        {
            case 1:
            case 2:
                //룬펠드, 아스드루발
                nStatMaxValue = Config.instance.SelectedPlayCharacter.StatPoint + Config.instance.SelectedPlayCharacter.StatStrength + Config.instance.SelectedPlayCharacter.StatAgility + Config.instance.SelectedPlayCharacter.StatStamina;
                // The target above counts every point the hero could hold in the three stats: the
                // unspent points plus what is already spent on them; intelligence is left out for
                // these heroes. The ratio sum is a float, so the divisions below give fractions
                // rather than integer quotients.
                nMinStatRatioValue = defaultCharacter.StatStrength + defaultCharacter.StatAgility + defaultCharacter.StatHealth;
                // Each share is truncated toward zero. With a target of 50 and default stats 5, 3
                // and 2, the shares are 25, 15 and 10.
                nStrength = (int)(nStatMaxValue * (defaultCharacter.StatStrength / nMinStatRatioValue));
                nAgility = (int)(nStatMaxValue * (defaultCharacter.StatAgility / nMinStatRatioValue));
                nStemina = (int)(nStatMaxValue * (defaultCharacter.StatHealth / nMinStatRatioValue));
                // Points lost to truncation all go to strength. With equal ratios and a target of
                // 10, the shares are 3, 3 and 3 and strength becomes 4.
                nStrength += nStatMaxValue - (nStrength + nAgility + nStemina);

                // Turns each target into what still has to be added; a stat already above its
                // target becomes negative and is set to 0 below.
                nStrength -= Config.instance.SelectedPlayCharacter.StatStrength;
                nAgility -= Config.instance.SelectedPlayCharacter.StatAgility;
                nStemina -= Config.instance.SelectedPlayCharacter.StatStamina;
                //추천값을 넘은 값이 있으면 추천값을 강제 삭감한다. 
                //나머지를 비율에 따라 사용객체가 지정한 우선비율 순서대로 지급한다. 
                //남은 포인트가 없을 경우 지급멈춘다. 

                if (nStrength > 0 && nStatPoint > 0)
                {
                    // Strength is filled first, then agility, then stamina, each taking what it
                    // needs until the budget is spent. With current 20/10/10, 10 unspent and
                    // shares 25/15/10, the needs are 5, 5 and 0: strength takes 5, agility takes
                    // the remaining 5 and stamina gets 0.
                    if (nStrength >= nStatPoint)
                    {
                        nStrength = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nStrength;
                    }
                }
                else
                {
                    // A negative need or an empty budget both give 0, so no stat is proposed below
                    // its current value.
                    nStrength = 0;
                }

                if (nAgility > 0 && nStatPoint > 0)
                {
                    if (nAgility >= nStatPoint)
                    {
                        nAgility = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nAgility;
                    }
                }
                else
                {
                    nAgility = 0;
                }

                if (nStemina > 0 && nStatPoint > 0)
                {
                    if (nStemina >= nStatPoint)
                    {
                        nStemina = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nStemina;
                    }
                }
                else
                {
                    nStemina = 0;
                }
                break;
            case 3:
                //아르딘
                nStatMaxValue = Config.instance.SelectedPlayCharacter.StatPoint + Config.instance.SelectedPlayCharacter.StatAgility + Config.instance.SelectedPlayCharacter.StatStamina + Config.instance.SelectedPlayCharacter.StatIntelligence;
                // Same scheme as above with intelligence in place of strength: the target adds
                // unspent points to spent intelligence, agility and stamina, and intelligence
                // absorbs the truncation remainder.
                nMinStatRatioValue = defaultCharacter.StatIntelligence + defaultCharacter.StatAgility + defaultCharacter.StatHealth;
                nIntelligence = (int)(nStatMaxValue * (defaultCharacter.StatIntelligence / nMinStatRatioValue));
                nAgility = (int)(nStatMaxValue * (defaultCharacter.StatAgility / nMinStatRatioValue));
                nStemina = (int)(nStatMaxValue * (defaultCharacter.StatHealth / nMinStatRatioValue));
                nIntelligence += nStatMaxValue - (nIntelligence + nAgility + nStemina);

                // Strength is not touched in this branch and stays 0.
                nIntelligence -= Config.instance.SelectedPlayCharacter.StatIntelligence;
                nAgility -= Config.instance.SelectedPlayCharacter.StatAgility;
                nStemina -= Config.instance.SelectedPlayCharacter.StatStamina;
                //추천값을 넘은 값이 있으면 추천값을 강제 삭감한다. 
                //나머지를 비율에 따라 사용객체가 지정한 우선비율 순서대로 지급한다. 
                //남은 포인트가 없을 경우 지급멈춘다. 

                if (nIntelligence > 0 && nStatPoint > 0)
                {
                    // Draw-down order here is intelligence, agility, stamina.
                    if (nIntelligence >= nStatPoint)
                    {
                        nIntelligence = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nIntelligence;
                    }
                }
                else
                {
                    nIntelligence = 0;
                }

                if (nAgility > 0 && nStatPoint > 0)
                {
                    if (nAgility >= nStatPoint)
                    {
                        nAgility = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nAgility;
                    }
                }
                else
                {
                    nAgility = 0;
                }

                if (nStemina > 0 && nStatPoint > 0)
                {
                    if (nStemina >= nStatPoint)
                    {
                        nStemina = nStatPoint;
                        nStatPoint = 0;
                    }
                    else
                    {
                        nStatPoint -= nStemina;
                    }
                }
                else
                {
                    nStemina = 0;
                }

                break;
        }

        Transform Background;

        Background = m_trnfRcmdStat.Find("ImageBackground/ImageStrength");
        // TextCurStat shows CharacterStrength, a different property from the StatStrength used in
        // the maths above.
        Background.Find("TextCurStat").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.CharacterStrength.ToString("#,##0");
        // A03_TXT_025 wraps the proposed addition; for a ParentHeroId other than 1, 2 or 3 all
        // four additions show 0.
        Background.Find("TextAddedStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_025"], nStrength.ToString("#,##0"));

        Background = m_trnfRcmdStat.Find("ImageBackground/ImageAgility");
        Background.Find("TextCurStat").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.CharacterAgility.ToString("#,##0");
        Background.Find("TextAddedStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_025"], nAgility.ToString("#,##0"));

        Background = m_trnfRcmdStat.Find("ImageBackground/ImageStemina");
        Background.Find("TextCurStat").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.CharacterStamina.ToString("#,##0");
        Background.Find("TextAddedStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_025"], nStemina.ToString("#,##0"));

        Background = m_trnfRcmdStat.Find("ImageBackground/ImageIntelligence");
        Background.Find("TextCurStat").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.CharacterIntelligence.ToString("#,##0");
        Background.Find("TextAddedStat").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_025"], nIntelligence.ToString("#,##0"));
    }

    /// <summary>
    /// Sends the proposal only when the four amounts use the whole unspent StatPoint exactly;
    /// otherwise it returns and the panel stays open. In the example above 5 + 5 + 0 + 0 = 10
    /// matches 10 unspent; if every stat were already above its target the sum would be 0 and
    /// nothing would be sent.
    /// </summary>
    public void OnChangeState()
    {
        if (nStrength + nAgility + nStemina + nIntelligence != Config.instance.SelectedPlayCharacter.StatPoint)
            return;

        ChangeStats(nStrength, nAgility, nStemina, nIntelligence);

        CloseRecommendStat();
    }

    public void CloseRecommendStat()
    {
        // Only the panel lookup is null-checked; the popup itself is always switched off.
        if (m_trnfRcmdStat != null)
        {
            m_trnfRcmdStat.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);
    }

    public void UpdateHeroGearInfo()
    {
        if(SelectedEquippedHeroGear != null && SelectedEquippedHeroGear.HeroGear.EquippedSlotId == 6)
        {
            Debug.Log("11111111111111111111111");
        }
    }

    /// <summary>
    /// Opens the detail panel for worn gear: only the take-off button is offered, and
    /// DisplayHeroGearInfo runs with bInven false, so no up/down arrow and no comparison rows are
    /// built.
    /// </summary>
    public void OpenEquippedHeroGearInfo(EquippedHeroGear equippedHeroGear)
    {
        SelectedEquippedHeroGear = equippedHeroGear;
        SelectedInventorySlot = null;

        this.gameObject.SetActive(true);
        m_trnfEqmtInfo.gameObject.SetActive(true);

        // Button visibility is set before DisplayHeroGearInfo, which then sets the enchant button
        // itself.
        m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonWear").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonOff").gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonDisasmb").gameObject.SetActive(false);
        DisplayHeroGearInfo(equippedHeroGear.HeroGear, false);
    }

    /// <summary>
    /// Picks one of two panels by item type: type 14 uses ImageQuestItemInfo, where no buttons are
    /// set, and every other type uses ImageItemInfo with price, stepper and action buttons. The
    /// slot must hold a HeroItem, since the as cast gives null otherwise and the next access
    /// throws.
    /// </summary>
    public void OpenInventoryHeroItemInfo(InventorySlot inventorySlot)
    {
        SelectedInventorySlot = inventorySlot;
        SelectedEquippedHeroGear = null;

        HeroItem heroItem = inventorySlot.SlotItem as HeroItem;

        this.gameObject.SetActive(true);
        m_trnfEqmtInfo.gameObject.SetActive(true);

        //아이템 타입이 퀘스트면 
        if (heroItem.Item.ItemType == 14)
        {
            // The five sub-panels are switched explicitly in both branches so nothing from a
            // previously shown gear or item stays visible.
            m_trnfEqmtInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageItemInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageUndefinedItem").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageQuestItemInfo").gameObject.SetActive(true);
            DisplayQuestHeroItemInfo(heroItem, inventorySlot.Count, heroItem.Owned);
        }
        else
        {
            m_trnfEqmtInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageItemInfo").gameObject.SetActive(true);
            m_trnfEqmtInfo.Find("ImageUndefinedItem").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageQuestItemInfo").gameObject.SetActive(false);
            DisplayHeroItemInfo(heroItem, inventorySlot.Count, heroItem.Owned);
        }
    }

    public void CloseInventoryHeroItemInfo()
    {
        SelectedEquippedHeroGear    = null;
        SelectedInventorySlot       = null;

        m_trnfEqmtInfo.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses the ImageQuestItemInfo panel for the character's pattern and returns without opening
    /// anything when PatternId is 0 or below or has no PatternList row. It hides the type and two
    /// text rows that DisplayQuestHeroItemInfo turns on, and clears TextCount.
    /// </summary>
    public void OpenPatternInfo()
    {
        if (Config.instance.SelectedPlayCharacter.PatternId <= 0)
            return;

        Pattern pattern = Config.instance.PatternList.Find(a => a.PatternId == Config.instance.SelectedPlayCharacter.PatternId);
        if (pattern == null)
            return;

        this.gameObject.SetActive(true);
        m_trnfEqmtInfo.gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageItemInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageUndefinedItem").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageQuestItemInfo").gameObject.SetActive(true);
        Transform patternInfo = m_trnfEqmtInfo.Find("ImageQuestItemInfo");
        patternInfo.Find("ItemName").GetComponent<Text>().text = pattern.Name;
        Transform item = patternInfo.Find("Item");
        item.Find("TextType").gameObject.SetActive(false);
        item.Find("Text1").gameObject.SetActive(false);
        item.Find("Text2").gameObject.SetActive(false);

        item.Find("ImageEquipment").gameObject.SetActive(true);
        // The id is padded to four digits, so pattern 7 loads "pattern_0007"; grade 3 loads frame
        // "grd_03" on the next line.
        item.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "pattern_" + Config.instance.SelectedPlayCharacter.PatternId.ToString("0000"));
        item.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + pattern.Grade.ToString("00"));
        item.Find("ImageBelong").gameObject.SetActive(false);
        item.Find("TextCount").GetComponent<Text>().text = string.Empty;
        
        patternInfo.Find("TextDescription").GetComponent<Text>().text = pattern.Description;
    }

    /// <summary>
    /// Wired to ButtonValuation in InitString. It needs SelectedInventorySlot, which
    /// OpenInventoryHeroGearInfo sets on the only path that shows the undefined-item panel.
    /// </summary>
    public void OnIdentifyGear()
    {
        // 감정하기..
        Debug.Log("OnIdentifyGear : " + SelectedInventorySlot.SlotNo);
        IdentifyGear(SelectedInventorySlot.SlotNo);
    }

    /// <summary>
    /// Fills the quest panel and turns its type and text rows back on, since OpenPatternInfo hides
    /// them on the same panel.
    /// </summary>
    private void DisplayQuestHeroItemInfo(HeroItem heroItem, int nCount, bool bOwn)
    {
        //itemInfo
        Transform trnfItemInfo = m_trnfEqmtInfo.Find("ImageQuestItemInfo");

        Item item = heroItem.Item;
        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;
        Transform trnfSlot;
        trnfSlot = trnfItemInfo.Find("Item");
        trnfSlot.Find("TextType").gameObject.SetActive(true);
        trnfSlot.Find("TextType").GetComponent<Text>().text = item.ItemTypeName;
        trnfSlot.Find("Text1").gameObject.SetActive(true);
        trnfSlot.Find("Text2").gameObject.SetActive(true);
        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
        // The icon name is "item_" plus the raw ItemId; the frame uses the item's grade padded to
        // two digits.
        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("00"));
        // ImageBelong follows the Owned flag; the count shown is the raw slot count.
        if (bOwn)
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        }
        trnfSlot.Find("TextCount").GetComponent<Text>().text = nCount.ToString();

        trnfItemInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
    }

    /// <summary>
    /// Fills ImageItemInfo for a non-quest item: level requirement, icon, description, the sell or
    /// exchange price for the stepper amount, and which of the split, use and sell buttons appear.
    /// The stepper starts at the full stack, so the first price shown is for the whole stack.
    /// </summary>
    private void DisplayHeroItemInfo(HeroItem heroItem, int nCount, bool bOwn)
    {
        Transform trnfItemInfo = m_trnfEqmtInfo.Find("ImageItemInfo");

        Item item = heroItem.Item;
        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = item.Name;

        Transform trnfSlot = m_trnfEqmtInfo.Find("ImageItemInfo/Item");
        // These two labels are fixed text from Dic, not taken from the item.
        trnfSlot.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"]; 
        trnfSlot.Find("TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];

        string sColor = string.Empty;
        // A missing level requirement counts as met for the lock and colour. TotalLevel 30 against
        // a requirement of 35 turns the label red (FF0000) and shows the lock.
        if (item.CsRequiredHeroLevel != null && Config.instance.SelectedPlayCharacter.TotalLevel < (int)item.CsRequiredHeroLevel)
        {
            sColor = "FF0000";
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
        }
        else
        {
            sColor = "FFFFFF";
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
        }
        trnfSlot.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, Config.instance.Dic["A03_TXT_186"]);
        // With a null requirement the inner format receives null, which string.Format renders as
        // empty text.
        trnfSlot.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));

        trnfSlot.Find("TextType").GetComponent<Text>().text = item.ItemTypeName;
        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);

        // nCount can still be changed below for some item types before it is used for the price
        // and stepper.
        trnfSlot.Find("TextCount").GetComponent<Text>().text = nCount.ToString(); // 수량표시 하기. 

        // 영웅 의상 
        if (heroItem.Item.ItemType == 22)
        {
            // Type 22 splits the id: the digits above the last one pick the icon and the last
            // digit picks the frame. ItemId 40127 loads "item_40120" and frame "grd_07".
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId / 10 * 10);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + (heroItem.ItemId % 10).ToString("00"));
        }
        else
        {
            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroItem.Item.Grade.ToString("00"));
        }


        // The owned mark also picks the gold icon further down.
        if (bOwn)
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        }

        m_trnfEqmtInfo.Find("ImageItemInfo/TextDescription").GetComponent<Text>().text = item.Description;

        // Types 16, 33 and 39 are priced and stepped as one unit whatever the stack size; this
        // also hides the split button, because nCount is then 1.
        if (item.ItemType == 16 || item.ItemType == 33 || item.ItemType == 39)
            nCount = 1;

        // Type 50 shows Value3 per unit in place of SellingPrice, with its own label and icon;
        // Value3 of 20 for 4 units shows "80".
        if (item.ItemType == 50)
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_409"];
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (item.Value3 * nCount).ToString("#,##0");
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_fabric_01");
        }
        else
        {
            // The sell price is SellingPrice times the count, e.g. 150 × 3 shows "450".
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (item.SellingPrice * nCount).ToString("#,##0");
            // For the other types the gold icon depends on Owned: ico_gold_02 when owned,
            // ico_gold_01 otherwise.
            if (bOwn)
                m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_gold_02");
            else
                m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "ico_gold_01");
        }

        m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_193"];
        // The split button is shown only for more than one unit.
        if (nCount > 1)
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonDiv/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_046"];
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonDiv").gameObject.SetActive(true);
        }
        else
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonDiv").gameObject.SetActive(false);
        }

        //사용가능 
        if (item.Usable)
        {
            // The use button needs a level requirement that is both set and met; a usable item
            // whose CsRequiredHeroLevel is null gets no use button.
            if (item.CsRequiredHeroLevel != null && Config.instance.SelectedPlayCharacter.TotalLevel >= (int)item.CsRequiredHeroLevel)
            {
                m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonUse").gameObject.SetActive(true);
                // The label appends A03_TXT_215 for bulk use and A03_TXT_214 for single use;
                // OnUseHeroItem follows the same MultipleUsable split.
                if (item.MultipleUsable)
                {
                    m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonUse/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_047"] + Config.instance.Dic["A03_TXT_215"];
                }
                else
                {
                    m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonUse/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_047"] + Config.instance.Dic["A03_TXT_214"];
                }
            }
            else
            {
                m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonUse").gameObject.SetActive(false);
            }
        }
        else
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonUse").gameObject.SetActive(false);
        }

        // Type 50 always gets the sell button, even when Saleable is false, relabelled
        // A03_BTN_104; OnSellHeroItem sends it to DisassembleCostumeTicket.
        if (item.Saleable || item.ItemType == 50)
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonSell").gameObject.SetActive(true);
            if (item.ItemType == 50)
            {
                m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonSell/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_104"];
            }
            else
            {
                m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonSell/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_048"];
            }
        }
        else
        {
            m_trnfEqmtInfo.Find("ImageItemInfo/Buttons/ButtonSell").gameObject.SetActive(false);
        }

        Button buttonPlus = m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/ButtonPlus").GetComponent<Button>();
        Button buttonMinus = m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/ButtonMinus").GetComponent<Button>();
        // The stepper text is the amount that OnUseHeroItem, OnSellHeroItem and OnSplitHeroItem
        // parse later.
        m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>().text = nCount.ToString();
    }

    /// <summary>
    /// Raises the stepper by one up to the slot Count and reprices. With Count 5, "5" stays "5";
    /// "3" becomes "4" and a SellingPrice of 150 then shows "600". The price is refreshed even when
    /// the value did not move.
    /// </summary>
    public void StepperPlus(Text text)
    {
        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;
        int nCount = SelectedInventorySlot.Count;
        int nValue = int.Parse(text.text);
        if (nValue < nCount)
        {
            nValue++;
            text.text = nValue.ToString();
        }
        // Type 50 is priced by Value3, all others by SellingPrice, as in DisplayHeroItemInfo.
        if (heroItem.Item.ItemType == 50)
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.Value3 * nValue).ToString("#,##0");
        else
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.SellingPrice * nValue).ToString("#,##0");
    }

    /// <summary>
    /// Lowers the stepper by one but never below 1; "1" stays "1". The price is recomputed from the
    /// resulting value.
    /// </summary>
    public void StepperMinus(Text text)
    {
        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;
        int nCount = SelectedInventorySlot.Count;
        int nValue = int.Parse(text.text);

        if (nValue > 1)
        {
            nValue--;
            text.text = nValue.ToString();
        }
        if (heroItem.Item.ItemType == 50)
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.Value3 * nValue).ToString("#,##0");
        else
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.SellingPrice * nValue).ToString("#,##0");
    }

    /// <summary>
    /// Edits the amount like a keypad: a digit 0–9 is appended, -1 removes the last digit, and any
    /// other value leaves the number as it is. The result is clamped to 0 through the slot Count
    /// and written to both the keypad display and the stepper, then the price is refreshed. With
    /// Count 50, "12" then 3 gives 123, clamped to 50; "12" then -1 gives 1.
    /// </summary>
    public void OnClickNumber(int value, Text calculatorText, HeroItem heroItem, Text text)
    {
        int resultismyhistory = int.Parse(text.text);

        if (value >= 0 && value <= 9)
        {
            resultismyhistory *= 10;
            resultismyhistory += value;
        }
        else if (value == -1)
        {
            // Removing a digit multiplies by 0.1f and floors: 123 becomes 12.3 and then 12; 0
            // stays 0.
            resultismyhistory = Mathf.FloorToInt(resultismyhistory * 0.1f);
        }
        // The lower bound here is 0, while StepperMinus stops at 1.
        resultismyhistory = Mathf.Clamp(resultismyhistory, 0, SelectedInventorySlot.Count);

        // Both texts get the same value, so closing the keypad leaves the stepper holding the
        // chosen amount.
        calculatorText.text = text.text = resultismyhistory.ToString();

        if (heroItem.Item.ItemType == 50)
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.Value3 * resultismyhistory).ToString("#,##0");
        else
            m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextSellPrice/Text").GetComponent<Text>().text = (heroItem.Item.SellingPrice * resultismyhistory).ToString("#,##0");
    }

    /// <summary>
    /// Builds a keypad popup from a bundle prefab under the object named "Canvas2", stretched over
    /// it and seeded with the stepper's current value. Every key calls OnClickNumber with the
    /// stepper Text, so each press updates the stepper at once; OK and close only destroy the
    /// popup.
    /// </summary>
    public void OpenCalculatorPopup(Text text)
    {
        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;
        int nCount = SelectedInventorySlot.Count;
        int nValue = int.Parse(text.text);

        Transform trnfCalculatorPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "PopupCalculator")).transform;
        trnfCalculatorPopup.name = "PopupCalculator";
        // GameObject.Find only finds an active object named Canvas2; if none exists it returns
        // null and this line throws.
        trnfCalculatorPopup.SetParent(GameObject.Find("Canvas2").transform);
        trnfCalculatorPopup.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        trnfCalculatorPopup.GetComponent<RectTransform>().localScale = Vector3.one;
        // With zero offsetMin and offsetMax the popup's edges sit exactly on its anchors.
        trnfCalculatorPopup.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        trnfCalculatorPopup.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        Transform calculatorBG = trnfCalculatorPopup.Find("PopupBackground");
        Transform btnsTransfrom = calculatorBG.Find("NumberList");
        calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>().text = nValue.ToString();
        calculatorBG.Find("TextTitle").GetComponent<Text>().text = Config.instance.Dic["A24_TXT_026"];
        calculatorBG.Find("NumberList/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_011"];

        // The popup is a separate object that this class does not track; these two listeners are
        // the only places that destroy it.
        calculatorBG.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(trnfCalculatorPopup.gameObject);
        });

        btnsTransfrom.Find("ButtonOk").GetComponent<Button>().onClick.AddListener(() => 
        {
            Destroy(trnfCalculatorPopup.gameObject);
        });

        btnsTransfrom.Find("ButtonDel").GetComponent<Button>().onClick.AddListener(() => 
        {
            OnClickNumber(-1, calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>(), heroItem, text);
        });

        for(int i = 0; i < 10; i++)
        {
            // number copies i for each pass. The lambdas would otherwise all capture the one loop
            // variable, and every key would send 10, its value after the loop ends.
            int number = i;
            btnsTransfrom.Find("Button" + i).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickNumber(number, calculatorBG.Find("ImageQuantity/Text").GetComponent<Text>(), heroItem, text);
            });
        }
    }


    /// <summary>
    /// Opens gear from the bag. Identified gear gets the full detail panels with wear, disassemble
    /// and enchant buttons; unidentified gear gets only ImageUndefinedItem with name, icon, tier
    /// and weapon rows, whose button is the identify action wired in InitString. All five
    /// sub-panels are hidden first so each branch only shows its own.
    /// </summary>
    public void OpenInventoryHeroGearInfo(InventorySlot inventorySlot)
    {
        SelectedInventorySlot = inventorySlot;
        SelectedEquippedHeroGear = null;

        HeroGear heroGear = inventorySlot.SlotItem as HeroGear;
       
        this.gameObject.SetActive(true);
        m_trnfEqmtInfo.gameObject.SetActive(true);

        m_trnfEqmtInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageItemInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageUndefinedItem").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageQuestItemInfo").gameObject.SetActive(false);

        if (heroGear.Identified == true)
        {
            m_trnfEqmtInfo.Find("ImageEquipmentInfo").gameObject.SetActive(true);
            m_trnfEqmtInfo.Find("ImageEquipmentOptions").gameObject.SetActive(true);

            // The wear button is shown only if the selected character can wear this gear.
            if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear) == false)
                m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonWear").gameObject.SetActive(false);
            else
                m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonWear").gameObject.SetActive(true);

            // Bag gear can be disassembled but not taken off.
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonOff").gameObject.SetActive(false);
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonDisasmb").gameObject.SetActive(true);

            // Enchanting needs IsEnchantable, and gear of slot 12 offers it only while IsTutorial
            // is true.
            if (heroGear.IsEnchantable == false)
                m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonEnch").gameObject.SetActive(false);
            else
            {
                //귀속무기
                if (heroGear.EquippedSlotId == 12 && !IsTutorial)
                    m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonEnch").gameObject.SetActive(false);
                else
                    m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonEnch").gameObject.SetActive(true);
            }

            // bInven true makes DisplayHeroGearInfo add the battle-power arrow and the comparison
            // with worn gear.
            DisplayHeroGearInfo(heroGear, true);
        }
        else
        {
            Transform trnfUndefined = m_trnfEqmtInfo.Find("ImageUndefinedItem");
            trnfUndefined.gameObject.SetActive(true);
            // A03_TXT_273 wraps the gear name for unidentified gear.
            trnfUndefined.Find("ItemName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);
            Transform trnfSlot = trnfUndefined.Find("Item");

            trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
            if (heroGear.Owned)
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
            }
            else
            {
                trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
            }
            // The frame is fixed at grd_01 whatever the gear's Grade.
            trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01");
            // Ultimate gear shows its grade name with A03_TXT_447, other gear its tier with
            // A03_TXT_183; with no GearList row the tier text keeps whatever it showed before.
            Gear equipedGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
            if (equipedGear != null)
            {
                if (equipedGear.IsUltimateGear)
                    trnfSlot.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
                else
                    trnfSlot.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
            }

            // GearType below 200 shows the hand and weapon-type rows; any higher type hides those
            // three rows.
            if (heroGear.GearType < 200)
            {
                trnfSlot.Find("TextHand").gameObject.SetActive(true);
                trnfSlot.Find("Image").gameObject.SetActive(true);
                trnfSlot.Find("TextWeapon").gameObject.SetActive(true);
                if(heroGear.TwoHand)
                {
                    // A03_TXT_206 is used when TwoHand is set, A03_TXT_205 otherwise.
                    trnfSlot.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
                }
                else
                {
                    trnfSlot.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
                }
                trnfSlot.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
            }
            else
            {
                trnfSlot.Find("TextHand").gameObject.SetActive(false);
                trnfSlot.Find("Image").gameObject.SetActive(false);
                trnfSlot.Find("TextWeapon").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills both gear panels for identified gear in this order: header and icon, requirements,
    /// base stats, the comparison with worn gear, rare options, attribute enchant, runes, blessing,
    /// ultimate and gem options. bInven true means the gear is in the bag, so the icon gets the
    /// battle-power arrow and the comparison list is built. Each section toggles or rebuilds its
    /// rows on every call, so no rows from the previous gear remain.
    /// </summary>
    private void DisplayHeroGearInfo(HeroGear heroGear, bool bInven)
    {
        // Both gear panels are shown and the three item panels hidden, so the method works from
        // any earlier panel state.
        Transform trnfoption = m_trnfEqmtInfo.Find("ImageEquipmentOptions");
        trnfoption.gameObject.SetActive(true);
        Transform trnfItemInfo = m_trnfEqmtInfo.Find("ImageEquipmentInfo");
        trnfItemInfo.gameObject.SetActive(true);
        m_trnfEqmtInfo.Find("ImageItemInfo").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageUndefinedItem").gameObject.SetActive(false);
        m_trnfEqmtInfo.Find("ImageQuestItemInfo").gameObject.SetActive(false);

        trnfItemInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;
        Transform trnfSlot = trnfItemInfo.Find("Item");
        if (bInven)
        {
            DisplayHeroGearImage(trnfSlot, heroGear);
        }
        else
        {
            // Worn gear passes false, which hides the up/down arrow.
            DisplayHeroGearImage(trnfSlot, heroGear, false);
        }

        //battle파워
        trnfSlot.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");

        //혼석강화
        Gear equipedGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (equipedGear != null)
        {
            // Ultimate gear formats colour and grade name with A03_TXT_448; other gear also shows
            // its tier through A03_TXT_051.
            if (equipedGear.IsUltimateGear)
                trnfSlot.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            else
                trnfSlot.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
        }

        // The awakening line appears only when the level is above 0.
        if (heroGear.EnchantAwakeningLevel > 0)
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(true);
            trnfSlot.Find("TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_131"], heroGear.EnchantAwakeningLevel);
        }
        else
        {
            trnfSlot.Find("TextValue").gameObject.SetActive(false);
        }

        // Same hand and weapon rows as in the unidentified view, using the 200 threshold on
        // GearType.
        if (heroGear.GearType < 200)
        {
            trnfSlot.Find("TextHand").gameObject.SetActive(true);
            trnfSlot.Find("Image").gameObject.SetActive(true);
            trnfSlot.Find("TextWeapon").gameObject.SetActive(true);
            if (heroGear.TwoHand)
            {
                trnfSlot.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
            }
            else
            {
                trnfSlot.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];
            }
            trnfSlot.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
        }
        else
        {
            trnfSlot.Find("TextHand").gameObject.SetActive(false);
            trnfSlot.Find("Image").gameObject.SetActive(false);
            trnfSlot.Find("TextWeapon").gameObject.SetActive(false);
        }

        //귀속무기
        if (heroGear.EquippedSlotId == 12 && !IsTutorial)
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonEnch").gameObject.SetActive(false);
        else
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/Buttons/ButtonEnch").gameObject.SetActive(true);

        // Unmet requirements are wrapped in A03_TXT_211 with red; met ones keep the plain text.
        string sColor = "FF0000";
        Transform trnfOption;
        trnfOption = trnfItemInfo.Find("TextOptionCnd");
        // CheckCharacterType false paints the character requirement red.
        if (heroGear.CheckCharacterType)
        {
            trnfOption.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
            trnfOption.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
        }
        else
        {
            trnfOption.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, Config.instance.Dic["A03_TXT_057"]);
            trnfOption.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.CharacterName);
        }

        // A required level of 50 against TotalLevel 48 turns both level texts red; equal levels
        // count as met.
        if (heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfOption.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
            trnfOption.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
        }
        else
        {
            trnfOption.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, Config.instance.Dic["A03_TXT_058"]);
            trnfOption.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
        }

        // Only two requirement rows exist. The first positive requirement, in the order strength,
        // agility, intelligence, stamina, takes TextStat1 and every later one writes TextStat2, so
        // with three requirements the last one ends up in the second row.
        trnfOption.Find("TextStat1").gameObject.SetActive(false);
        trnfOption.Find("TextStat2").gameObject.SetActive(false);
        int nCnt = 0;
        if (heroGear.RequiredStrength > 0)
        {
            string sColor2 = "FFFFFF";
            // Red when the character's total stat is below the requirement; an equal value counts
            // as met.
            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                sColor2 = "FF0000";
            }

            if (nCnt == 0)
            {
                trnfOption.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Strength));
                trnfOption.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredStrength);
                trnfOption.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfOption.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Strength));
                trnfOption.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredStrength);
                trnfOption.Find("TextStat2").gameObject.SetActive(true);
            }
            nCnt++;
        }

        if (heroGear.RequiredAgility > 0)
        {
            string sColor2 = "FFFFFF";
            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                sColor2 = "FF0000";
            }

            if (nCnt == 0)
            {
                trnfOption.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Agility));
                trnfOption.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredAgility);
                trnfOption.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfOption.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Agility));
                trnfOption.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredAgility);
                trnfOption.Find("TextStat2").gameObject.SetActive(true);
            }
            nCnt++;
        }

        if (heroGear.RequiredIntelligence > 0)
        {
            string sColor2 = "FFFFFF";
            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                sColor2 = "FF0000";
            }

            if (nCnt == 0)
            {
                trnfOption.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnfOption.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredIntelligence);
                trnfOption.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfOption.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trnfOption.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredIntelligence);
                trnfOption.Find("TextStat2").gameObject.SetActive(true);
            }
            nCnt++;
        }

        if (heroGear.RequiredStamina > 0)
        {
            string sColor2 = "FFFFFF";
            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                sColor2 = "FF0000";
            }

            if (nCnt == 0)
            {
                trnfOption.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnfOption.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredStamina);
                trnfOption.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trnfOption.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor2, Config.instance.GetAttrName((int)Attribute.Stamina));
                trnfOption.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, heroGear.RequiredStamina);
                trnfOption.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        // From here trnfOption points at the base stat list, no longer at the requirement block.
        trnfOption = trnfItemInfo.Find("TextOption");

        //무기 숙련도!!
        if(heroGear.EquippedSlotId == 6)
        {
            // Gear of slot 6 gets a skill-degree row with its step and a progress slider.
            // SkillDegree 30 against a MaxSkillDegree of 120 sets the slider to 0.25 and shows
            // "25%".
            Transform trnfOpt0 = trnfOption.Find("TextOpt0");
            trnfOpt0.gameObject.SetActive(true);

            int skillDegreestep = heroGear.GetSkillDegreeStep();
            trnfOpt0.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_389"], skillDegreestep);
            // The 1.0f factor makes the division floating point.
            float rateProgress = heroGear.SkillDegree * 1.0f / heroGear.GetGearGrade().MaxSkillDegree;
            Slider slider = trnfOpt0.Find("Slider").GetComponent<Slider>();
            slider.value = rateProgress;
            slider.transform.Find("Text").GetComponent<Text>().text = (rateProgress * 100).ToString("0") + "%";
        }
        else
        {
            trnfOption.Find("TextOpt0").gameObject.SetActive(false);
        }

        // Every TextOptN row from TextOpt1 up is reset before refilling. Each positive stat below claims
        // the next row number, so the prefab needs one TextOptN row per positive stat the gear can
        // carry.
        for (int nI = 0; trnfOption.Find("TextOpt" + (nI + 1)) != null; nI++)
        {
            trnfOption.Find("TextOpt" + (nI + 1)).gameObject.SetActive(false);
        }

        // Rows are numbered from 1 and each positive base stat takes the next one in the order
        // below, so a stat of 0 leaves no gap.
        nCnt = 1;
        if (heroGear.Strength > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Strength);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Strength, heroGear.Strength));
            nCnt++;
        }

        if (heroGear.Agility > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Agility);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Agility, heroGear.Agility));
            nCnt++;
        }

        if (heroGear.Stamina > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Stamina);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Stamina, heroGear.Stamina));
            nCnt++;
        }

        if (heroGear.Intelligence > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Intelligence);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Intelligence, heroGear.Intelligence));
            nCnt++;
        }

        if (heroGear.MaxHp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MaxHp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MaxHp, heroGear.MaxHp));
            nCnt++;
        }

        if (heroGear.MaxMp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MaxMp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MaxMp, heroGear.MaxMp));
            nCnt++;
        }

        if (heroGear.PhysicalOffense > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalOffense);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.PhysicalOffense, heroGear.PhysicalOffense));
            nCnt++;
        }

        if (heroGear.MagicalOffense > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalOffense);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MagicalOffense, heroGear.MagicalOffense));
            nCnt++;
        }

        if (heroGear.PhysicalDefense > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalDefense);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.PhysicalDefense, heroGear.PhysicalDefense));
            nCnt++;
        }

        if (heroGear.MagicalDefense > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalDefense);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MagicalDefense, heroGear.MagicalDefense));
            nCnt++;
        }

        if (heroGear.Accuracy > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Accuracy);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Accuracy, heroGear.Accuracy));
            nCnt++;
        }

        if (heroGear.Dodge > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Dodge);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Dodge, heroGear.Dodge));
            nCnt++;
        }

        if (heroGear.Critical > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Critical);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Critical, heroGear.Critical));
            nCnt++;
        }

        if (heroGear.Block > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Block);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Block, heroGear.Block));
            nCnt++;
        }

        if (heroGear.AttackSpeed > 0)
        {
            Debug.Log(heroGear.AttackSpeed);
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.AttackSpeed);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.AttackSpeed, heroGear.AttackSpeed));
            nCnt++;
        }

        if (heroGear.MoveSpeed > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MoveSpeed);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MoveSpeed, heroGear.MoveSpeed));
            nCnt++;
        }

        if (heroGear.PhysicalOffenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalOffenseAmp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp));
            nCnt++;
        }

        if (heroGear.MagicalOffenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalOffenseAmp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp));
            nCnt++;
        }

        if (heroGear.PhysicalDefenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalDefenseAmp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp));
            nCnt++;
        }

        if (heroGear.MagicalDefenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalDefenseAmp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp));
            nCnt++;
        }

        if (heroGear.HpAmp > 0)
        {
            trnfOption.Find("TextOpt" + nCnt).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + nCnt).GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.HpAmp);
            trnfOption.Find("TextOpt" + nCnt + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.HpAmp, heroGear.HpAmp));
            nCnt++;
        }

        // Ultimate gear appends its normal enchant rate to the option heading with A03_TXT_496.
        if (heroGear.Gear.IsUltimateGear)
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        else
            m_trnfEqmtInfo.Find("ImageEquipmentInfo/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];

        // The disassembly yield is shown with group separators, e.g. 1500 as "1,500".
        trnfItemInfo.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,##0"); //magicpowder

        Transform trnfContent = m_trnfEqmtInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");
        // Moves the option list back to its origin so it does not keep the scroll position of the
        // previous gear.
        trnfContent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        Transform trnfRef = trnfContent.Find("TextOptionChange");
        trnfRef.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];

        // Removes the previous comparison rows. DestroyImmediate detaches the child at once, so
        // taking child 0 nCurCount times empties the list, where a rising index would skip every
        // other row.
        int nCurCount = trnfRef.childCount;
        
        for (int nJ = 0; nJ < nCurCount; nJ++)
        {
            DestroyImmediate(trnfRef.GetChild(0).gameObject);
        }

        // The comparison against worn gear is built only for bag gear; for worn gear no rows are
        // added and the heading's active state is left as it was.
        if (bInven)
        {
            trnfRef.gameObject.SetActive(true);
            int nEquipType = heroGear.EquippedSlotId;
            // Gear of a slot with nothing worn leaves the target null, and no comparison rows are
            // made.
            HeroGear heroEquipedGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nEquipType);
            HeroGear heroEquipedGear2 = null;

            // 반지와 귀걸이 체크
            if (nEquipType == 2 || nEquipType == 4)
            {
                // For slots 2 and 4 the target moves to the next slot (3 or 5) only when slot n is
                // filled and either the next slot is empty or weaker; if the next slot is empty
                // the target becomes null and no rows are made. Slot 2 at 500 and slot 3 at 300
                // compares with slot 3; slot 2 at 300 and slot 3 at 500 compares with slot 2.
                heroEquipedGear2 = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nEquipType + 1);
                if (heroEquipedGear != null)
                {
                    if (heroEquipedGear2 == null || heroEquipedGear.BattlePoint > heroEquipedGear2.BattlePoint)
                    {
                        heroEquipedGear = heroEquipedGear2;
                    }
                }
            }

            if (heroEquipedGear != null)
            {
                // Gains use green 74E521 and losses red FF0000, each with its own sign format in
                // MakeTextOptRare.
                string sColor1 = "74E521";
                string sColor2 = "FF0000";

                float nValue;
                // Each stat makes a row only when the bag gear differs from the worn gear in it.
                nValue = heroGear.TotalStrength - heroEquipedGear.TotalStrength;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Strength, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalAgility - heroEquipedGear.TotalAgility;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Agility, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalIntelligence - heroEquipedGear.TotalIntelligence;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Intelligence, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalStamina - heroEquipedGear.TotalStamina;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Stamina, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalMaxHp - heroEquipedGear.TotalMaxHp;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MaxHp, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalMaxMp - heroEquipedGear.TotalMaxMp;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MaxMp, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalPhysicalOffense - heroEquipedGear.TotalPhysicalOffense;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.PhysicalOffense, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalMagicalOffense - heroEquipedGear.TotalMagicalOffense;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MagicalOffense, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalPhysicalDefense - heroEquipedGear.TotalPhysicalDefense;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.PhysicalDefense, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalMagicalDefense - heroEquipedGear.TotalMagicalDefense;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MagicalDefense, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalAccuracy - heroEquipedGear.TotalAccuracy;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Accuracy, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalDodge - heroEquipedGear.TotalDodge;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Dodge, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalCritical - heroEquipedGear.TotalCritical;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Critical, nValue, sColor1, sColor2);
                }

                nValue = heroGear.TotalBlock - heroEquipedGear.TotalBlock;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.Block, nValue, sColor1, sColor2);
                }
                nValue = heroGear.TotalAttackSpeed - heroEquipedGear.TotalAttackSpeed;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.AttackSpeed, nValue, sColor1, sColor2);
                }
                nValue = heroGear.TotalMoveSpeed - heroEquipedGear.TotalMoveSpeed;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MoveSpeed, nValue, sColor1, sColor2);
                }

                // Amp totals are multiplied by 10000 before formatting, so a difference of 0.0125
                // is passed as 125.
                nValue = (heroGear.TotalPhysicalOffenseAmp - heroEquipedGear.TotalPhysicalOffenseAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.PhysicalOffenseAmp, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalMagicalOffenseAmp - heroEquipedGear.TotalMagicalOffenseAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MagicalOffenseAmp, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalHpAmp - heroEquipedGear.TotalHpAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.HpAmp, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalMpAmp - heroEquipedGear.TotalMpAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MpAmp, nValue, sColor1, sColor2);
                }

                // Per-second, per-hit, damage and all-stat differences are passed without scaling.
                nValue = (heroGear.TotalHpPerSecond - heroEquipedGear.TotalHpPerSecond);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.HpPerSecond, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalMpPerSecond - heroEquipedGear.TotalMpPerSecond);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MpPerSecond, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalHpPerHit - heroEquipedGear.TotalHpPerHit);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.HpPerHit, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalMpPerHit - heroEquipedGear.TotalMpPerHit);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MpPerHit, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalAddDamage - heroEquipedGear.TotalAddDamage);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.AddDamage, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalDamageReduction - heroEquipedGear.TotalDamageReduction);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.DamageReduction, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalOptDamageReflex - heroEquipedGear.TotalOptDamageReflex);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.DamageReflex, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalAllStat - heroEquipedGear.TotalAllStat);
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.AllStat, nValue, sColor1, sColor2);
                }

                // Defense amps are scaled by 10000 like the offense amps above.
                nValue = (heroGear.TotalPhysicalDefenseAmp - heroEquipedGear.TotalPhysicalDefenseAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.PhysicalDefenseAmp, nValue, sColor1, sColor2);
                }

                nValue = (heroGear.TotalMagicalDefenseAmp - heroEquipedGear.TotalMagicalDefenseAmp) * 10000;
                if (nValue != 0)
                {
                    MakeTextOptRare(trnfRef, (int)Attribute.MagicalDefenseAmp, nValue, sColor1, sColor2);
                }
            }            
        }

        //강화옵션초기화
        Transform trneqmtOption;
        trneqmtOption = trnfContent.Find("TextOptionRare"); 
        // Clears the rows added for the previous gear, walking backwards because each
        // DestroyImmediate shifts later children down. Children at index 0 and 1 and any child
        // named Button are kept.
        int nChildCnt = trneqmtOption.childCount;
        
        for (int i = nChildCnt - 1; i > 1; i--)
        {
            Transform trnfOptTmp = trneqmtOption.GetChild(i);
            if (trnfOptTmp.name == "Button")
                continue;

            DestroyImmediate(trnfOptTmp.gameObject);
        }

        // TextNo starts hidden and is shown again at the end only when no option row was added.
        trneqmtOption.Find("TextNo").gameObject.SetActive(false);
        // Grade 5 and above hides the rare option button.
        if (heroGear.Grade >= 5)
            trnfContent.Find("TextOptionRare/Button").gameObject.SetActive(false);
        else
            trnfContent.Find("TextOptionRare/Button").gameObject.SetActive(true);

        // Each positive rare option gets a white row; since the value is positive, MakeTextOptRare
        // always uses the A03_TXT_209 format here.
        if (heroGear.OptStrength > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Strength, heroGear.OptStrength, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptAgility > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Agility, heroGear.OptAgility, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptIntelligence > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Intelligence, heroGear.OptIntelligence, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptStamina > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Stamina, heroGear.OptStamina, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMaxHp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MaxHp, heroGear.OptMaxHp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMaxMp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MaxMp, heroGear.OptMaxMp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptPhysicalOffense > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.PhysicalOffense, heroGear.OptPhysicalOffense, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMagicalOffense > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MagicalOffense, heroGear.OptMagicalOffense, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptPhysicalDefense > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.PhysicalDefense, heroGear.OptPhysicalDefense, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMagicalDefense > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MagicalDefense, heroGear.OptMagicalDefense, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptAccuracy > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Accuracy, heroGear.OptAccuracy, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptDodge > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Dodge, heroGear.OptDodge, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptCritical > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Critical, heroGear.OptCritical, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptBlock > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.Block, heroGear.OptBlock, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptAttackSpeed > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.AttackSpeed, heroGear.OptAttackSpeed, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMoveSpeed > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MoveSpeed, heroGear.OptMoveSpeed, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptPhysicalOffenseAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMagicalOffenseAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptHpAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.HpAmp, heroGear.OptHpAmp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMpAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MpAmp, heroGear.OptMpAmp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptHpPerSecond > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.HpPerSecond, heroGear.OptHpPerSecond, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMpPerSecond > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MpPerSecond, heroGear.OptMpPerSecond, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptHpPerHit > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.HpPerHit, heroGear.OptHpPerHit, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMpPerHit > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MpPerHit, heroGear.OptMpPerHit, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptAddDamage > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.AddDamage, heroGear.OptAddDamage, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptDamageReduction > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.DamageReduction, heroGear.OptDamageReduction, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptDamageReflex > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.DamageReflex, heroGear.OptDamageReflex, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptAllStat > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.AllStat, heroGear.OptAllStat, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptPhysicalDefenseAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.PhysicalDefenseAmp, heroGear.OptPhysicalDefenseAmp, "FFFFFF", "FFFFFF");
        }

        if (heroGear.OptMagicalDefenseAmp > 0)
        {
            MakeTextOptRare(trneqmtOption, (int)Attribute.MagicalDefenseAmp, heroGear.OptMagicalDefenseAmp, "FFFFFF", "FFFFFF");
        }

        // With the two children kept above, a count below 3 means no option row was added.
        if (trneqmtOption.childCount < 3)
            trneqmtOption.Find("TextNo").gameObject.SetActive(true);

        Transform trnfattrOption;
        trnfattrOption = trnfContent.Find("TextOptionAttr");
        if (heroGear.attrEnchantEnabled)
        {
            // The maximum level comes from the gear's GradeList row; the heading shows current and
            // maximum, e.g. 2 and 5.
            int nMaxAttrEnchantLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfattrOption.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxAttrEnchantLevel);
            trnfattrOption.gameObject.SetActive(true);
            trnfContent.Find("ImageSplit2").gameObject.SetActive(true);
            // At level 0 only the TextNo placeholder is shown and both attribute rows are hidden.
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfattrOption.Find("TextNo").gameObject.SetActive(true);
                for (int i = 0; i < 2; i++)
                {
                    trnfattrOption.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfattrOption.Find("TextNo").gameObject.SetActive(false);
                List<GearAttrEnchantLevelAttr> gearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
                // Only TextAttr0 and TextAttr1 exist, so list entries after the second are not
                // shown.
                for (int i = 0; i < 2; i++)
                {
                    if (i < gearAttrEnchantLevelAttrList.Count)
                    {
                        Transform trnfTmp = trnfattrOption.Find("TextAttr" + i);
                        trnfTmp.gameObject.SetActive(true);
                        trnfTmp.GetComponent<Text>().text = Config.instance.GetAttrName(gearAttrEnchantLevelAttrList[i].AttrId);
                        // The element icon uses the last two digits of the gear type's
                        // AttrEnchantMaterialItemId: 1234 % 100 loads "elem_34".
                        trnfTmp.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfTmp.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(gearAttrEnchantLevelAttrList[i].AttrId, gearAttrEnchantLevelAttrList[i].Value));
                    }
                    else
                    {
                        trnfattrOption.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }

            // The attribute enchant button disappears once the maximum level is reached.
            if (heroGear.AttrEnchantLevel >= nMaxAttrEnchantLevel)
            {
                trnfattrOption.Find("Button").gameObject.SetActive(false);
            }
            else
            {
                trnfattrOption.Find("Button").gameObject.SetActive(true);
            }
        }
        else
        {
            trnfattrOption.gameObject.SetActive(false);
            trnfContent.Find("ImageSplit2").gameObject.SetActive(false);
        }

        Transform trnfPierce;
        // Runes are shown only when both the gear and its grade allow rune enchanting.
        Grade grade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);

        trnfPierce = trnfContent.Find("TextOptionPiercing");

        //등급에따른 옵션 텍스트 출력
        if (heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled)
        {
            trnfPierce.gameObject.SetActive(true);
            trnfContent.Find("ImageSplit3").gameObject.SetActive(true);
            trnfPierce.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

            // One row per GearTypeRune entry for this gear type, from TextP0 up. Rows from
            // listRune.Count on are hidden until Find stops finding them, so the prefab needs at
            // least as many TextP rows as the longest rune list.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);
            trnfContent.Find("ImageSplit3").gameObject.SetActive(true);
            trnfPierce.gameObject.SetActive(true);
            for (int i = listRune.Count; trnfPierce.Find("TextP" + i) != null; i++)
            {
                trnfPierce.Find("TextP" + i).gameObject.SetActive(false);
            }
            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnfRunOpt = trnfPierce.Find("TextP" + i);
                trnfRunOpt.gameObject.SetActive(true);
                
                // A rune present on the gear shows its own attribute and value; a missing one
                // shows the catalogue attribute with the value "0".
                HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                if (heroGearRune != null)
                {//장착상태
                    trnfRunOpt.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);

                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                    Debug.Log("gearRune.MaterialItemId : " + gearRune.MaterialItemId);
                    // The socket icon uses the last two digits of the rune's MaterialItemId, as
                    // with the element icon.
                    trnfRunOpt.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);

                    //추출된 옵션값!
                    trnfRunOpt.Find("Text").GetComponent<Text>().text = (Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value));
                    // The maximum comes from the setting matching gear, grade and rune; no
                    // setting, or a MaxValue of 0 or less, shows A05_TXT_236 instead.
                    GearRuneEnchantSetting gearRuneEnchantSetting
                        = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId
                                && a.Grade == heroGear.Grade
                                && a.RuneId == heroGearRune.RuneId);
                    if (gearRuneEnchantSetting != null)
                    {
                        trnfRunOpt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                        if (gearRuneEnchantSetting.MaxValue <= 0)
                            trnfRunOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                    else
                    {
                        trnfRunOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {//미장착.

                    // The unfitted branch reads the rune's attribute from GearRuneList since the
                    // gear holds no value for it.
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnfRunOpt.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                    trnfRunOpt.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
    
                    trnfRunOpt.Find("Text").GetComponent<Text>().text = "0";
                    GearRuneEnchantSetting gearRuneEnchantSetting
                        = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId
                                && a.Grade == heroGear.Grade
                                && a.RuneId == listRune[i].RuneId);

                    if (gearRuneEnchantSetting != null)
                    {
                        trnfRunOpt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                        if (gearRuneEnchantSetting.MaxValue <= 0)
                            trnfRunOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                    else
                    {
                        trnfRunOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfPierce.gameObject.SetActive(false);
            trnfContent.Find("ImageSplit3").gameObject.SetActive(false);
        }

        //축복의 무릎 표시.
        Transform trnfBless = trnfContent.Find("TextOptionBless");
        // The blessing section hides when all five bless stats sum to 0.
        if ((heroGear.BlessAgility
            + heroGear.BlessIntelligence
            + heroGear.BlessStamina
            + heroGear.BlessStrength
            + heroGear.BlessCritical) == 0)
        {
            trnfBless.gameObject.SetActive(false);
            trnfContent.Find("ImageSplit4").gameObject.SetActive(false);
        }
        else
        {
            trnfBless.gameObject.SetActive(true);
            trnfContent.Find("ImageSplit4").gameObject.SetActive(true);

            // Only one blessing row exists, so only the first positive stat in the order strength,
            // agility, stamina, intelligence, critical is shown.
            if (heroGear.BlessStrength > 0)
            {
                trnfBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Strength);
                trnfBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Strength, heroGear.BlessStrength));
            }
            else if (heroGear.BlessAgility > 0)
            {
                trnfBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Agility);
                trnfBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Agility, heroGear.BlessAgility));
            }
            else if (heroGear.BlessStamina > 0)
            {
                trnfBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Stamina);
                trnfBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Stamina, heroGear.BlessStamina));
            }
            else if (heroGear.BlessIntelligence > 0)
            {
                trnfBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Intelligence);
                trnfBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Intelligence, heroGear.BlessIntelligence));
            }
            else if (heroGear.BlessCritical > 0)
            {
                trnfBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Critical);
                trnfBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue((int)Attribute.Critical, heroGear.BlessCritical));
            }
        }

        // Ultimate option rows list the type 4 awake-level attributes for this gear at its current
        // AwakeningLevel. Old listeners are cleared so the button opens the ultimate refinery with
        // nDv 22 once per click.
        Transform transUltimate = trnfContent.Find("TextOptionUltimate");
        transUltimate.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        transUltimate.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            OnGoUltimateRefinery(22));
        List<UltimateAwakeLevelAttr> listAwakeLevel = Config.instance.UltimateAwakeLevelAttrList.FindAll(
            level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);

        // Hidden for non-ultimate gear or when the table has no type 4 rows for this level.
        if (heroGear.Gear.IsUltimateGear == false || listAwakeLevel == null || listAwakeLevel.Count == 0)
        {
            transUltimate.gameObject.SetActive(false);
            trnfContent.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            transUltimate.gameObject.SetActive(true);
            trnfContent.Find("ImageSplit5").gameObject.SetActive(true);

            // Above awakening level 0 the heading is prefixed with the level through A03_TXT_449.
            if (heroGear.AwakeningLevel > 0)
                transUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            else
                transUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];

            // Sorted by ascending AttrId so the rows appear in the same order whatever the table
            // order.
            listAwakeLevel.Sort((a, b) => 
                {
                    if (a.AttrId > b.AttrId) return 1; 
                    if (a.AttrId < b.AttrId) return -1; 
                    return 0;
                });

            // Every child is hidden and then Button alone is turned back on, before the rows are
            // reused by child index.
            for (int i = 0; i < transUltimate.childCount; i++)
                transUltimate.GetChild(i).gameObject.SetActive(false);
            transUltimate.Find("Button").gameObject.SetActive(true);

            for (int i = 0; i < listAwakeLevel.Count; i++)
            {
                // Rows are taken by position, so the child order in the prefab decides which row
                // shows the i-th sorted attribute.
                Transform trnfUltimateOpt = transUltimate.GetChild(i);
                if (trnfUltimateOpt == null)
                    continue;
                trnfUltimateOpt.gameObject.SetActive(true);
                
                trnfUltimateOpt.GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevel[i].AttrId);
                trnfUltimateOpt.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevel[i].AttrId);

                // Shows the current value from GetUltimateOption, then the table maximum through
                // A03_TXT_398.
                trnfUltimateOpt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAwakeLevel[i].AttrId, heroGear.GetUltimateOption(listAwakeLevel[i].AttrId));
                trnfUltimateOpt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAwakeLevel[i].AttrId, listAwakeLevel[i].AttrMaxValue));
            }
        }

        // Gem rows follow the same scheme with type 5 rows and nDv 23, but rows are found by name
        // from TextP0 up and values come from GetGemOption.
        Transform transGem = trnfContent.Find("TextOptionGem");
        transGem.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        transGem.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
            OnGoUltimateRefinery(23));
        listAwakeLevel = Config.instance.UltimateAwakeLevelAttrList.FindAll(
            level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);

        if (heroGear.Gear.IsUltimateGear == false || listAwakeLevel == null || listAwakeLevel.Count == 0)
        {
            transGem.gameObject.SetActive(false);
            trnfContent.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            transGem.gameObject.SetActive(true);
            trnfContent.Find("ImageSplit6").gameObject.SetActive(true);

            if (heroGear.AwakeningLevel > 0)
                transGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            else
                transGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];

            listAwakeLevel.Sort((a, b) => 
                {
                    if (a.AttrId > b.AttrId) return 1; 
                    if (a.AttrId < b.AttrId) return -1; 
                    return 0;
                });

            // Gem rows are neither hidden nor re-enabled here, so their visibility is whatever the
            // prefab holds.
            for (int i = 0; i < listAwakeLevel.Count; i++)
            {
                Transform trnfGemOpt = transGem.Find("TextP" + i);
                trnfGemOpt.GetComponent<Text>().text = Config.instance.GetAttrName(listAwakeLevel[i].AttrId);
                trnfGemOpt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(listAwakeLevel[i].AttrId, GetGemOption(heroGear, listAwakeLevel[i].AttrId));
                trnfGemOpt.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(listAwakeLevel[i].AttrId, listAwakeLevel[i].AttrMaxValue));
            }
        }
    }

    /// <summary>
    /// Maps an attribute id to the matching Gem field on the gear; eight attributes are covered and
    /// any other id gives 0.
    /// </summary>
    private int GetGemOption(HeroGear heroGear, int attrId)
    {
        switch (attrId)
        {
            case (int)Attribute.MaxHp:
                return heroGear.GemMaxHp;
            case (int)Attribute.Accuracy:
                return heroGear.GemAccuracy;
            case (int)Attribute.AddDamage:
                return heroGear.GemAddDamage;
            case (int)Attribute.Block:
                return heroGear.GemBlock;
            case (int)Attribute.DamageReduction:
                return heroGear.GemDamageReduction;
            case (int)Attribute.DamageReflex:
                return heroGear.GemDamageReflex;
            case (int)Attribute.Dodge:
                return heroGear.GemDodge;
            case (int)Attribute.HpPerHit:
                return heroGear.GemHpPerHit;
        }
        return 0;
    }

    /// <summary>
    /// Clones the row prefab under the given parent and writes the attribute name and value. Zero
    /// or positive values use sColor1 with A03_TXT_209; negative values use sColor2 with
    /// A03_TXT_210 and the absolute value, so -12 is shown as 12 in the loss format.
    /// </summary>
    private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue, string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
    {
        Transform trnfOpt;
        trnfOpt = Instantiate(m_trnfOptPref, trnfParant.position, Quaternion.identity);

        RectTransform rt = trnfOpt.GetComponent<RectTransform>();
        // SetParent keeps the world position by default, so position, offsets, scale and rotation
        // are reset afterwards to place the row within the parent's layout.
        rt.SetParent(trnfParant);
        rt.anchoredPosition3D = new Vector3(0, 0, 0);
        rt.offsetMax = new Vector2(0, 1);
        rt.offsetMin = new Vector2(0, 1);
        rt.localScale = new Vector3(1, 1, 1);
        rt.localEulerAngles = new Vector3(0, 0, 0);
        
        if (nValue >= 0)
        {
            trnfOpt.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
        }
        else
        {
            trnfOpt.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
        }
    }

    public void CloseHeroGearInfo()
    {
        SelectedEquippedHeroGear = null;
        SelectedInventorySlot = null;

        m_trnfEqmtInfo.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Draws the icon cell: blessing badge, icon, owned mark, battle-power arrow, lock, tier text
    /// and frame. bBattlePoint false hides the arrow entirely.
    /// </summary>
    private void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
    {
        if ((heroGear.BlessAgility
            + heroGear.BlessIntelligence
            + heroGear.BlessStamina
            + heroGear.BlessStrength
            + heroGear.BlessCritical) > 0)
        {
            // The badge sprite is chosen by grade, e.g. grade 4 loads "opt_04".
            trnfSlot.Find("ImageOption").gameObject.SetActive(true);
            trnfSlot.Find("ImageOption").GetComponent<Image>().sprite
                = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
        }
        else
        {
            trnfSlot.Find("ImageOption").gameObject.SetActive(false);
        }

        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
        if (heroGear.Owned)
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);
        }

        if(bBattlePoint)
        {
            // No arrow when the gear has a CharacterId and CheckCharacterType is false.
            if(heroGear.CharacterId != 0 && heroGear.CheckCharacterType == false)
            {
                trnfSlot.Find("UpDown").gameObject.SetActive(false);
            }
            else
            {

                // The pairing of slots 2/3 and 4/5 matches DisplayHeroGearInfo: if the next slot
                // of the pair is empty the target ends up null.
                int nEquipType = heroGear.EquippedSlotId;
                HeroGear heroEquipedGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nEquipType);
                HeroGear heroEquipedGear2 = null;

                // 반지와 귀걸이 체크
                if (nEquipType == 2 || nEquipType == 4)
                {
                    heroEquipedGear2 = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nEquipType + 1);
                    if (heroEquipedGear != null)
                    {
                        if (heroEquipedGear2 == null || heroEquipedGear.BattlePoint > heroEquipedGear2.BattlePoint)
                        {
                            heroEquipedGear = heroEquipedGear2;
                        }
                    }
                }

                // A null target counts as an upgrade and shows the up arrow, except for gear of
                // slot 7, which always goes through the battle-power estimate.
                if (heroEquipedGear == null && heroGear.EquippedSlotId != 7)
                {
                    trnfSlot.Find("UpDown").gameObject.SetActive(true);
                    trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                    trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                }
                else
                {
                    // Compares the estimated battle power with this gear against the current one:
                    // higher shows the up arrow, lower the down arrow, and equal hides both.
                    int expectedPower = Config.instance.SelectedPlayCharacter.GetExpectBattlePower(heroGear);
                    if (expectedPower > Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(false);
                    }
                    else if (expectedPower < Config.instance.SelectedPlayCharacter.BattlePower)
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(true);
                        trnfSlot.Find("UpDown/ImageUp").gameObject.SetActive(false);
                        trnfSlot.Find("UpDown/ImageDown").gameObject.SetActive(true);
                    }
                    else
                    {
                        trnfSlot.Find("UpDown").gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfSlot.Find("UpDown").gameObject.SetActive(false);
        }

        // The lock mirrors the wear check used for the wear button.
        if (Config.instance.SelectedPlayCharacter.IsWearable(heroGear) == false)
        {
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);
        }
        else
        {
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
        }
        // The tier label goes into the TextCount child.
        SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
    }

    /// <summary>
    /// Equips the selected bag gear. For slots 2 and 4 the target is slot n+1 when slot n is filled
    /// and n+1 is empty or weaker, otherwise slot n. Slot 4 empty gives 4; slot 4 filled and 5
    /// empty gives 5; slot 4 at 800 and 5 at 600 gives 5; slot 4 at 600 and 5 at 800 gives 4.
    /// </summary>
    public void OnPutOnGear()
    {
        int nSlotId;

        HeroGear heroGear = SelectedInventorySlot.SlotItem as HeroGear;
        nSlotId = heroGear.EquippedSlotId;

        // 반지와 귀걸이 체크
        if (nSlotId == 2 || nSlotId == 4)
        {
            HeroGear heroEquipedGear1 = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nSlotId);
            HeroGear heroEquipedGear2 = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(nSlotId + 1);
            if (nSlotId == 2 || nSlotId == 4)
            {
                if (heroEquipedGear1 != null)
                {
                    if (heroEquipedGear2 == null)
                    {
                        nSlotId++;
                    }
                    else if (heroEquipedGear1.BattlePoint > heroEquipedGear2.BattlePoint)
                    {
                        nSlotId++;
                    }
                }
            }
        }

        PutOnGear(nSlotId, heroGear.AccountHeroGearId);
    }

    /// <summary>
    /// Needs the selection from OpenEquippedHeroGearInfo; after a bag selection
    /// SelectedEquippedHeroGear is null.
    /// </summary>
    public void OnTakeOffGear()
    {
        TakeOffGear(SelectedEquippedHeroGear.SlotId);
    }

    /// <summary>
    /// Acts only on bag gear; with worn gear selected it does nothing.
    /// </summary>
    public void OnDisassembleGear()
    {
        if(SelectedInventorySlot != null)
        {
            DisassembleGear((SelectedInventorySlot.SlotItem as HeroGear).AccountHeroGearId
                    , (SelectedInventorySlot.SlotItem as HeroGear).Grade
                    , (SelectedInventorySlot.SlotItem as HeroGear).EnchantAwakeningLevel);
        }
        else
        {
        }
    }

    /// <summary>
    /// Shows the confirm overlay and binds its two buttons to the given actions, clearing earlier
    /// listeners so previous callbacks do not fire again. This object is only switched on if it was
    /// off, so any panel already open stays as it is.
    /// </summary>
    public void OpenDisassembleCoinfirm(UnityEngine.Events.UnityAction actionConfirm, UnityEngine.Events.UnityAction actionCancel)
    {
        if (this.gameObject.activeSelf == false)
        {
            this.gameObject.gameObject.SetActive(true);
        }

        m_trnfDisassembleConfirm.parent.gameObject.SetActive(true);
        Button btnConfirm, btnCancel;
        btnConfirm = m_trnfDisassembleConfirm.Find("ButtonConfirm").GetComponent<Button>();
        btnConfirm.onClick.RemoveAllListeners();
        btnConfirm.onClick.AddListener(actionConfirm);
        btnCancel = m_trnfDisassembleConfirm.Find("ButtonCancel").GetComponent<Button>();
        btnCancel.onClick.RemoveAllListeners();
        btnCancel.onClick.AddListener(actionCancel);
    }

    /// <summary>
    /// Hides the overlay together with the whole popup.
    /// </summary>
    public void CloseDisassembleConfirmWithPopup()
    {
        m_trnfDisassembleConfirm.parent.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides only the overlay and leaves the popup and its other panels open.
    /// </summary>
    public void CloseDisassembleConfirm()
    {
        m_trnfDisassembleConfirm.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lists the disassembly rewards. Item0 shows the magic count; the rows Item10/Item11 through
    /// Item40/Item41 are hidden and then shown per reward. The row name is (itemId - 8000) × 10
    /// plus 1 when owned, so item 8003 owned goes to Item31 and unowned to Item30.
    /// </summary>
    public void OpenDisassembleGearResult(int nMagicCnt, PDGearDisassembleResultItem[] items)
    {
        this.gameObject.SetActive(true);
        m_trnfDisassembleAcqList.gameObject.SetActive(true);
        Transform trnfContent;
        trnfContent = m_trnfDisassembleAcqList.Find("ImageBackground/Scroll View/Viewport/Content");

        for (int i = 0; i < 5; i++)
        {
            if (i == 0)
            {
                trnfContent.Find("Item" + i + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_044"], nMagicCnt);
            }
            else
            {
                for (int j = 0; j < 2; j++)
                {
                    trnfContent.Find("Item" + (i * 10 + j)).gameObject.SetActive(false);
                }
            }
        }
        
        string format = string.Empty;
        for(int i = 0; i < items.Length; i++)
        {
            int temp = (items[i].itemId - 8000) * 10;
            if (items[i].owned)
                ++temp;

            // Ids 8001 to 8004 each have their own format; any other id keeps the format from the
            // previous reward, or the empty starting value for the first.
            switch (items[i].itemId)
            {
                case 8001:
                    format = Config.instance.Dic["A03_TXT_045"];
                    break;
                case 8002:
                    format = Config.instance.Dic["A03_TXT_046"];
                    break;
                case 8003:
                    format = Config.instance.Dic["A03_TXT_047"];
                    break;
                case 8004:
                    format = Config.instance.Dic["A03_TXT_048"];
                    break;
            }
            trnfContent.Find("Item" + temp).gameObject.SetActive(true);
            trnfContent.Find("Item" + temp + "/Text").GetComponent<Text>().text = string.Format(format, items[i].count);
        }

        Button btnConfirm = m_trnfDisassembleAcqList.Find("ButtonConfirm").GetComponent<Button>();
        btnConfirm.onClick.RemoveAllListeners();
        // Confirm clears earlier listeners and then closes this list together with the popup.
        btnConfirm.onClick.AddListener(CloseOpenDisassembleGearResult);
    }

    public void CloseOpenDisassembleGearResult()
    {
        m_trnfDisassembleAcqList.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void UpdateDisassembleGear(PDInventorySlot[] invenSlots)
    {
    }

    /// <summary>
    /// Uses the bag gear when SelectedInventorySlot is set, otherwise the worn gear.
    /// </summary>
    public void OnGoRefinery(int nDv)
    {
        if (SelectedInventorySlot != null)
            GoRefinery(nDv, (SelectedInventorySlot.SlotItem as HeroGear).AccountHeroGearId);
        else
            GoRefinery(nDv, SelectedEquippedHeroGear.HeroGear.AccountHeroGearId);
    }

    public void OnGoUltimateRefinery(int nDv)
    {
        if (SelectedInventorySlot != null)
            GoUltimateRefinery(nDv, (SelectedInventorySlot.SlotItem as HeroGear).AccountHeroGearId);
        else
            GoUltimateRefinery(nDv, SelectedEquippedHeroGear.HeroGear.AccountHeroGearId);
    }

    /// <summary>
    /// Reads the stepper amount. Items usable in bulk send it if it does not exceed the stack;
    /// single-use items always send 1 whatever the stepper shows; items that are not usable send
    /// nothing.
    /// </summary>
    public void OnUseHeroItem()
    {
        Text inputtext = m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;

        if (heroItem.Item.Usable)
        {
            int nCount = SelectedInventorySlot.Count;
            int nValue = int.Parse(inputtext.text);
            if (heroItem.Item.MultipleUsable)
            {
                if (nValue <= nCount)
                    UseHeroItem(SelectedInventorySlot.SlotNo, nValue);
            }
            else
            {
                UseHeroItem(SelectedInventorySlot.SlotNo, 1);
            }
        }
    }

    /// <summary>
    /// Type 50 goes to DisassembleCostumeTicket with the stepper amount and no stack check; other
    /// types are sold only if Saleable and the amount is within the stack.
    /// </summary>
    public void OnSellHeroItem()
    {
        Text inputtext = m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;

        int nCount = SelectedInventorySlot.Count;
        int nValue = int.Parse(inputtext.text);

        if (heroItem.Item.ItemType == 50)
        {
            DisassembleCostumeTicket(SelectedInventorySlot.SlotNo, nValue);
        }
        else if (heroItem.Item.Saleable && nValue <= nCount)
        {
            SellHeroItem(SelectedInventorySlot.SlotNo, nValue);
        }
    }

    /// <summary>
    /// Sends the stepper amount to SplitHeroItem without checking it against the stack here.
    /// </summary>
    public void OnSplitHeroItem()
    {
        Text inputtext = m_trnfEqmtInfo.Find("ImageItemInfo/SellDiv/TextCount/Stepper/Text").GetComponent<Text>();

        HeroItem heroItem = SelectedInventorySlot.SlotItem as HeroItem;

        int nCount = SelectedInventorySlot.Count;
        int nValue = int.Parse(inputtext.text);

        SplitHeroItem(SelectedInventorySlot.SlotNo, nValue);
    }

    /// <summary>
    /// Opens only for a slot at or past the current InventorySlotCount, that is, a locked slot.
    /// With 50 slots and slot 54 clicked, m_nExtCnt is 5. The cost is drawn at once and then every
    /// frame while bTimer is set.
    /// </summary>
    public void OpenExtendSlot(int nSlotNo)
    {
        if (Config.instance.SelectedPlayCharacter.InventorySlotCount <= nSlotNo)
        {
            this.gameObject.SetActive(true);
            m_trnfExtSlot.gameObject.SetActive(true);
            m_nSlotNo = nSlotNo;
            m_nExtCnt = (nSlotNo - Config.instance.SelectedPlayCharacter.InventorySlotCount + 1);
            m_trnfExtSlot.Find("ImageBackground/TextExtSlot/Image/Text").GetComponent<Text>().text = m_nExtCnt.ToString();
            DisplayExtendsReq();
            bTimer = true;
        }
    }

    /// <summary>
    /// Computes the time left and the diamond price for the next locked slot and adds the cost of
    /// any further slots up to m_nSlotNo. Recipe rows are found by SlotNo, and their RequiredTime
    /// and UnOwnDia are used as running totals: the next slot's own figures are its row minus the
    /// previous row, except at 50 slots where the row is used as is.
    /// </summary>
    private void DisplayExtendsReq()
    {
        //sec
        int nSecUsed = (int)(Config.instance.SelectedPlayCharacter.InventoryExtendLoginDuration + (Time.realtimeSinceStartup - Config.instance.SelectedPlayCharacter.RealtimeSinceStartup));

        // nSecUsed above is InventoryExtendLoginDuration plus the real seconds since the
        // character's RealtimeSinceStartup, so it grows while the panel is open.
        int nDia = 0;
        int nRequiredTime = 0;
        int nUnOwnDia = 0;

        // The next slot's recipe has SlotNo equal to the current count, matching the index test in
        // OpenExtendSlot.
        InventorySlotExtendRecipe recipe = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == Config.instance.SelectedPlayCharacter.InventorySlotCount);
        if(Config.instance.SelectedPlayCharacter.InventorySlotCount == 50)
        {
            nRequiredTime = recipe.RequiredTime;
            nUnOwnDia = recipe.UnOwnDia;
        }
        else
        {
            InventorySlotExtendRecipe recipeTmp = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == (Config.instance.SelectedPlayCharacter.InventorySlotCount - 1));
            // Rows 50 and 51 with RequiredTime 3600 and 9000 give 5400 seconds for slot 51 when
            // the count is 51.
            nRequiredTime = recipe.RequiredTime - recipeTmp.RequiredTime;
            nUnOwnDia = recipe.UnOwnDia - recipeTmp.UnOwnDia;
        }

        // 5개 단위 
        int nUnitTime = nRequiredTime / nUnOwnDia * 5;
        // nUnitTime above is the seconds covered by 5 diamonds, with integer division: 5400
        // seconds for 90 diamonds gives 60 per diamond and 300 per unit. s is the time still to
        // wait.
        int s = nRequiredTime - nSecUsed;
        int h = 0;
        int m = 0;
        int ss = 0;

        if ( s > 0)
        {
            // ss receives whole minutes and m the leftover seconds, and the format prints h, ss, m
            // as hours:minutes:seconds; 3725 seconds gives "01:02:05".
            h = s / 3600;
            m = s % 3600;
            ss = m / 60;
            m = m % 60;
            
            // 최초 5개 칸 예고
            nDia = Mathf.CeilToInt(s * 1.0f / nUnitTime) * 5;
            // The price set above rounds the remaining time up to whole units of 5 diamonds: 1000
            // seconds left at 300 per unit gives 4 units, 20 diamonds.
            m_trnfExtSlot.Find("ImageBackground/TextTime/Image/Text").GetComponent<Text>().text
                = string.Format("{0}:{1}:{2}", h.ToString("00"), ss.ToString("00"), m.ToString("00"));
        }
        else
        {
            // Once the wait is over, the next slot costs nothing and A03_TXT_269 replaces the
            // timer.
            nDia = 0;
            m_trnfExtSlot.Find("ImageBackground/TextTime/Image/Text").GetComponent<Text>().text
                = Config.instance.Dic["A03_TXT_269"];
        }

        // Slots past the next one add the cumulative UnOwnDia difference between the target row
        // and the next slot's row. With count 50, target 54 and UnOwnDia 0 and 120 on those rows,
        // 120 is added.
        if(m_nSlotNo - Config.instance.SelectedPlayCharacter.InventorySlotCount >= 1)
        {
            InventorySlotExtendRecipe recipe2 = Config.instance.InventorySlotExtendRecipeList.Find(a => a.SlotNo == m_nSlotNo);
            nDia += (recipe2.UnOwnDia - recipe.UnOwnDia);
        }

        m_trnfExtSlot.Find("ImageBackground/TextDia/Image/Text").GetComponent<Text>().text = nDia.ToString();
    }

    /// <summary>
    /// Stops the per-frame refresh and resets the count; m_nSlotNo keeps its last value.
    /// </summary>
    public void CloseExtendSlot()
    {
        bTimer = false;
        m_trnfExtSlot.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        m_nExtCnt = 0;
    }


    /// <summary>
    /// Sends the target slot; the panel stays open until CloseExtendSlot runs.
    /// </summary>
    public void OnExtendSlots()
    {
        ExtendSlots(m_nSlotNo);
    }

    public void OnChangeValueConfirm(Toggle toggle)
    {
        DisassembleCheck = toggle.isOn;
    }

    public void OnPlaySound(string sSnd)
    {
        PlaySound(sSnd);
    }

    public void PlayButtonSound()
    {
        OnPlaySound("BTN");
    }


    /// <summary>
    /// Spawns the effect prefab inside ImageResult and starts DestroyEffect on it. StartCoroutine
    /// gets the method name as a string, so renaming DestroyEffect stops the cleanup without a
    /// compile error.
    /// </summary>
    private void ShowEffectTradition()
    {
        Transform trnfParent = this.transform.Find("ImageResult");
        if (trnfParent == null)
            return;

        GameObject effectPref = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "fx_magiccircle");
        Transform trnfEffect = GameObject.Instantiate(effectPref).transform;
        trnfEffect.SetParent(trnfParent);
        RectTransform rect = trnfEffect.GetComponent<RectTransform>();
        rect.localScale = new Vector3(1, 1, 1);
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        base.StartCoroutine("DestroyEffect", trnfEffect);
    }

    /// <summary>
    /// Waits until every particle system in the effect has stopped or sits on an inactive object,
    /// checking once per frame, then destroys the effect. An effect without particle systems passes
    /// the first check.
    /// </summary>
    private IEnumerator DestroyEffect(Transform trEffect)
    {
        ParticleSystem[] particles = trEffect.GetComponentsInChildren<ParticleSystem>();
        yield return new WaitUntil(() =>
        {
            bool result = true;
            int nCount = 0;
            foreach (ParticleSystem ps in particles)
            {
                if (ps.isPlaying && ps.gameObject.activeSelf)
                {
                    result = false;
                }
                else
                {
                    nCount++;
                }
            }
            return result;
        });

        GameObject.Destroy(trEffect.gameObject);
        yield break;
    }

    /// <summary>
    /// Shows ImageResult with its mflyff_traditionUP child hidden and plays the spawned effect
    /// there.
    /// </summary>
    public void OpenTraditionResult()
    {
        this.gameObject.SetActive(true);
        this.transform.Find("ImageResult").gameObject.SetActive(true);

        Transform trnfRef = this.transform.Find("ImageResult/mflyff_traditionUP");
        trnfRef.gameObject.SetActive(false);
        ShowEffectTradition();
    }

    /// <summary>
    /// Raises UpdateMenuActivationByLevelEvent after hiding the result, so a subscriber is
    /// required.
    /// </summary>
    public void CloseTraditionResult()
    {
        this.transform.Find("ImageResult").gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        UpdateMenuActivationByLevelEvent();

    }

    /// <summary>
    /// Shows a titled list of buffs in the narrow layout, 652 wide, with one cloned row per entry.
    /// Rows are appended, not replaced, so CloseBuffInfo must run between two opens to clear them.
    /// </summary>
    public void OpenBuffInfo(string sBuffTitle, List<BaseBuff> buffList)
    {
        this.gameObject.SetActive(true);

        m_trnfBuffInfo.Find("TextBuffName").GetComponent<Text>().text = sBuffTitle;

        Transform trnfContent = m_trnfBuffInfo.Find("Buffs/ViewPort/Content");

        // The sizes set here and in OpenBuffInfo2 switch the same panel between a 652-wide and a
        // 952-wide layout.
        m_trnfBuffInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(652, 503);
        m_trnfBuffInfo.Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(620, 24);

        m_trnfBuffInfo.Find("Buffs/ViewPort").GetComponent<RectTransform>().sizeDelta = new Vector2(551, 367);
        m_trnfBuffInfo.Find("Buffs").GetComponent<RectTransform>().sizeDelta = new Vector2(551, 367);
        

        for (int i = 0; i < buffList.Count; i++)
        {
            Transform trnfAttr;
            trnfAttr = Instantiate(m_trnfBuffPref, trnfContent.position, Quaternion.identity);

            RectTransform rt = trnfAttr.GetComponent<RectTransform>();
            rt.SetParent(trnfContent);
            rt.anchoredPosition3D = new Vector3(0, 0, 0);
            rt.offsetMax = new Vector2(0, 1);
            rt.offsetMin = new Vector2(0, 1);
            rt.localScale = new Vector3(1, 1, 1);
            rt.localEulerAngles = new Vector3(0, 0, 0);

            trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName(buffList[i].AttrId);
            trnfAttr.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(buffList[i].AttrId, buffList[i].Value);
        }

        m_trnfBuffInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the wide layout, 952, and lists every enchant set when nDv is 1 and every grade set
    /// otherwise. The character's active set is tinted green; each line reads the first two buffs
    /// of its set, so every set needs at least two, and divides their values by 100, e.g. 250 shows
    /// as 2.5.
    /// </summary>
    public void OpenBuffInfo2(int nDv)
    {
        this.gameObject.SetActive(true);

        m_trnfBuffInfo.GetComponent<RectTransform>().sizeDelta = new Vector2(952, 503);
        m_trnfBuffInfo.Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(899, 24);

        m_trnfBuffInfo.Find("Buffs/ViewPort").GetComponent<RectTransform>().sizeDelta = new Vector2(839, 367);
        m_trnfBuffInfo.Find("Buffs").GetComponent<RectTransform>().sizeDelta = new Vector2(839, 367);

        Transform trnfContent = m_trnfBuffInfo.Find("Buffs/ViewPort/Content");
        // Rows are appended as in OpenBuffInfo and are only removed by CloseBuffInfo.
        if(nDv == 1)// 강화
        {
            m_trnfBuffInfo.Find("TextBuffName").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_274"];
            for(int i = 0; i < Config.instance.EquippedGearEnchantSetList.Count; i++)
            {
                EquippedGearEnchantSet equippedGearEnchantSet = Config.instance.EquippedGearEnchantSetList[i];
                Transform trnfAttr;
                trnfAttr = Instantiate(m_trnfBuffPref2, trnfContent.position, Quaternion.identity);

                RectTransform rt = trnfAttr.GetComponent<RectTransform>();
                rt.SetParent(trnfContent);
                rt.anchoredPosition3D = new Vector3(0, 0, 0);
                rt.offsetMax = new Vector2(0, 1);
                rt.offsetMin = new Vector2(0, 1);
                rt.localScale = new Vector3(1, 1, 1);
                rt.localEulerAngles = new Vector3(0, 0, 0);

                if(Config.instance.SelectedPlayCharacter.EnchantBuffID == equippedGearEnchantSet.SetId)
                {
                    trnfAttr.GetComponent<Text>().color = new Color32(0x74, 0xE5, 0x21, 0xFF);
                }
                trnfAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_275"],
                    equippedGearEnchantSet.EnchantLevel, equippedGearEnchantSet.Count,
                    equippedGearEnchantSet.EquippedGearEnchantSetBuffList[0].Name, equippedGearEnchantSet.EquippedGearEnchantSetBuffList[0].Value / 100.0f,
                    equippedGearEnchantSet.EquippedGearEnchantSetBuffList[1].Name, equippedGearEnchantSet.EquippedGearEnchantSetBuffList[1].Value / 100.0f);
            }
        }
        else// 세트 
        {
            m_trnfBuffInfo.Find("TextBuffName").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_276"];
            for (int i = 0; i < Config.instance.EquippedGearGradeSetList.Count; i++)
            {
                EquippedGearGradeSet equippedGearGradeSet = Config.instance.EquippedGearGradeSetList[i];
                Transform trnfAttr;
                trnfAttr = Instantiate(m_trnfBuffPref2, trnfContent.position, Quaternion.identity);

                RectTransform rt = trnfAttr.GetComponent<RectTransform>();
                rt.SetParent(trnfContent);
                rt.anchoredPosition3D = new Vector3(0, 0, 0);
                rt.offsetMax = new Vector2(0, 1);
                rt.offsetMin = new Vector2(0, 1);
                rt.localScale = new Vector3(1, 1, 1);
                rt.localEulerAngles = new Vector3(0, 0, 0);
                
                if(Config.instance.SelectedPlayCharacter.GradeBuffID == equippedGearGradeSet.SetId)
                {
                    trnfAttr.GetComponent<Text>().color = new Color32(0x74, 0xE5, 0x21, 0xFF);
                }
                
                // Blessed sets use A03_TXT_436, other sets of grade 5 or more A03_TXT_497, and the
                // rest A03_TXT_277.
                if (equippedGearGradeSet.Blessed)
                    trnfAttr.GetComponent<Text>().text
                        = string.Format(Config.instance.Dic["A03_TXT_436"],
                        Config.instance.GetGradeName(equippedGearGradeSet.Grade), equippedGearGradeSet.Count,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Value / 100.0f,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Value / 100.0f);
                else if (equippedGearGradeSet.Grade >= 5)
                {
                    Debug.Log("equippedGearGradeSet.Grade ::: " + equippedGearGradeSet.Grade);
                    trnfAttr.GetComponent<Text>().text
                        = string.Format(Config.instance.Dic["A03_TXT_497"],
                        Config.instance.GetGradeName(equippedGearGradeSet.Grade), equippedGearGradeSet.Count,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Value / 100.0f,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Value / 100.0f);
                }
                else
                    trnfAttr.GetComponent<Text>().text
                        = string.Format(Config.instance.Dic["A03_TXT_277"],
                        Config.instance.GetGradeName(equippedGearGradeSet.Grade), equippedGearGradeSet.Count,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[0].Value / 100.0f,
                        equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Name, equippedGearGradeSet.EquippedGearGradeSetBuffList[1].Value / 100.0f);
            }
        }

        m_trnfBuffInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the panel and destroys every row in it, taking child 0 each time because
    /// DestroyImmediate removes it at once.
    /// </summary>
    public void CloseBuffInfo()
    {
        if (m_trnfBuffInfo != null)
        {
            m_trnfBuffInfo.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(false);
        Transform trnfContent = m_trnfBuffInfo.Find("Buffs/ViewPort/Content");

        for (int i = trnfContent.childCount, j = 0; j < i; ++j)
        {
            DestroyImmediate(trnfContent.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Shows one or two constellation cycles for the given step, each titled in the sFormat colour
    /// tag with either A03_TXT_304 in #74E521 or A03_TXT_305 in #DBA771.
    /// </summary>
    public void OpenConstellationBuff(Constellation constellation, int nStep)
    {
        // Rich-text colour tag; {0} takes the hex colour and {1} the title.
        string sFormat = "<color={0}>{1}</color>";

        this.gameObject.SetActive(true);
        m_trnfActive.gameObject.SetActive(true);

        Transform trnfInfo1 = m_trnfActive.Find("ActiveInfo1");
        Transform trnfInfo2 = m_trnfActive.Find("ActiveInfo2");
       
        ConstellationStep constellationStep = constellation.GetConstellationStep(nStep);
        // MaxCycle 1 with MaxEntryId below 12 shows cycle 1 and cycle 2, both in the A03_TXT_305
        // style.
        if (constellationStep.MaxCycle == 1 && constellationStep.MaxEntryId < 12)
        {
            trnfInfo1.Find("TextTit").GetComponent<Text>().text
                = string.Format(sFormat, "#DBA771", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle, Config.instance.Dic["A03_TXT_305"]));
            DisplayBuffs(trnfInfo1, constellationStep.GetConstellationCycle(constellationStep.MaxCycle));
            trnfInfo2.Find("TextTit").GetComponent<Text>().text
                = string.Format(sFormat, "#DBA771", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle + 1, Config.instance.Dic["A03_TXT_305"]));
            DisplayBuffs(trnfInfo2, constellationStep.GetConstellationCycle(constellationStep.MaxCycle + 1));
            trnfInfo2.gameObject.SetActive(true);
        }
        else if (constellationStep.MaxCycle == 3 && constellationStep.MaxEntryId == 12)
        {
            // MaxCycle 3 with MaxEntryId 12 shows only cycle 3 in the A03_TXT_304 style and hides
            // the second box.
            trnfInfo1.Find("TextTit").GetComponent<Text>().text
                = string.Format(sFormat, "#74E521", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle, Config.instance.Dic["A03_TXT_304"]));
            DisplayBuffs(trnfInfo1, constellationStep.GetConstellationCycle(constellationStep.MaxCycle));
            trnfInfo2.gameObject.SetActive(false);
        }
        else
        {
            // Any other step: at MaxEntryId 12 the current cycle is titled with A03_TXT_304 and
            // the next with A03_TXT_305; otherwise the previous cycle with A03_TXT_304 and the
            // current with A03_TXT_305. MaxCycle 2 with MaxEntryId 7 shows cycle 1 and cycle 2.
            if (constellationStep.MaxEntryId == 12)
            {
                trnfInfo1.Find("TextTit").GetComponent<Text>().text
                    = string.Format(sFormat, "#74E521", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle, Config.instance.Dic["A03_TXT_304"]));
                DisplayBuffs(trnfInfo1, constellationStep.GetConstellationCycle(constellationStep.MaxCycle));
                trnfInfo2.Find("TextTit").GetComponent<Text>().text
                    = string.Format(sFormat, "#DBA771", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle + 1, Config.instance.Dic["A03_TXT_305"]));
                DisplayBuffs(trnfInfo2, constellationStep.GetConstellationCycle(constellationStep.MaxCycle + 1));
            }
            else
            {
                trnfInfo1.Find("TextTit").GetComponent<Text>().text
                    = string.Format(sFormat, "#74E521", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name
                    , constellationStep.MaxCycle - 1, Config.instance.Dic["A03_TXT_304"]));
                DisplayBuffs(trnfInfo1, constellationStep.GetConstellationCycle(constellationStep.MaxCycle - 1));

                trnfInfo2.Find("TextTit").GetComponent<Text>().text
                    = string.Format(sFormat, "#DBA771", string.Format(Config.instance.Dic["A03_TXT_303"], constellation.Name, constellationStep.MaxCycle, Config.instance.Dic["A03_TXT_305"]));
                DisplayBuffs(trnfInfo2, constellationStep.GetConstellationCycle(constellationStep.MaxCycle));
            }
            trnfInfo2.gameObject.SetActive(true);
        }
    }

    public void CloseConstellationBuff()
    {
        this.gameObject.SetActive(false);
        m_trnfActive.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes seven fixed attributes, in this order, into TextAttr0 to TextAttr6 of the box, with
    /// values taken from the cycle.
    /// </summary>
    public void DisplayBuffs(Transform trnf, ConstellationCycle constellationCycle)
    {
        trnf.Find("TextAttr0").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalOffense);
        trnf.Find("TextAttr0/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.PhysicalOffense, constellationCycle.GetCycleBuffAttrValue((int)Attribute.PhysicalOffense));

        trnf.Find("TextAttr1").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalOffense);
        trnf.Find("TextAttr1/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.MagicalOffense, constellationCycle.GetCycleBuffAttrValue((int)Attribute.MagicalOffense));

        trnf.Find("TextAttr2").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.PhysicalDefense);
        trnf.Find("TextAttr2/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.PhysicalDefense, constellationCycle.GetCycleBuffAttrValue((int)Attribute.PhysicalDefense));

        trnf.Find("TextAttr3").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MagicalDefense);
        trnf.Find("TextAttr3/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.MagicalDefense, constellationCycle.GetCycleBuffAttrValue((int)Attribute.MagicalDefense));

        trnf.Find("TextAttr4").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Accuracy);
        trnf.Find("TextAttr4/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.Accuracy, constellationCycle.GetCycleBuffAttrValue((int)Attribute.Accuracy));

        trnf.Find("TextAttr5").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.Dodge);
        trnf.Find("TextAttr5/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.Dodge, constellationCycle.GetCycleBuffAttrValue((int)Attribute.Dodge));

        trnf.Find("TextAttr6").GetComponent<Text>().text = Config.instance.GetAttrName((int)Attribute.MaxHp);
        trnf.Find("TextAttr6/Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)Attribute.MaxHp, constellationCycle.GetCycleBuffAttrValue((int)Attribute.MaxHp));
    }

    /// <summary>
    /// Writes the tier label into the slot's count text. Ultimate gear, or gear without a GearList
    /// row, gets an empty label instead. The Outline is added on first use and its colour, offset
    /// and alpha setting are assigned again on every call.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
            return;

        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear == null || gear.IsUltimateGear)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        // White text with a dark outline offset one pixel right and one pixel down.
        text.color = new Color32(255, 255, 255, 255);
        Outline outline = trText.GetComponent<Outline>();
        if (outline == null)
        {
            outline = trText.gameObject.AddComponent<Outline>();
            outline.effectColor = new Color32(44, 40, 37, 255);

            outline.effectDistance = new Vector2(1, -1);
            outline.useGraphicAlpha = true;
        }

        outline.effectColor = new Color32(44, 40, 37, 255);

        outline.effectDistance = new Vector2(1, -1);
        outline.useGraphicAlpha = true;

        trText.gameObject.SetActive(true);
    }
}
