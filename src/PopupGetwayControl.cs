/*
 * Shows a popup that lists where the player can get a missing resource, and sends the player to
 * the chosen source. DisplayGetWay takes a ShortageItem, sets the title from the
 * Config.instance.Dic strings, hides every pre-built row under Content, then fills and shows the
 * rows for that item through AssembleGetWayItem. Each filled row gets a click listener that calls
 * one of the four OpenGetway overloads with a target callback field. On click, the overload checks
 * that the target menu is unlocked. If it is, it closes the popup that opened this one through
 * CloseCallPopup, runs the callback, and then presses this popup's own close button. If not, it
 * raises a toast. The caller must assign the public callback fields and the IsMenuActivateEvent
 * and ToastingEvent handlers, and may register the opener with SetCallPopup or SetCloseAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Values from OwnGold to WindStone have the same names as the ShortageItem cases that
/// DisplayGetWay handles. AssembleGetWayItem has no case for them, so passing one leaves a row with
/// its old icon and text and no listener.
/// </summary>
public enum GetWay
{
    OwnGold,
    Gold,
    TotalGold,
    OwnDia,
    Dia,
    MagicPowder,
    Orichalcum,
    ProtectScroll,
    Card,
    Rune,
    ShiningOrichalcum,
    Jewel,
    JewelPiece,
    MoonStone,
    StarEssense,
    Heart,
    Crystal,
    DoubtPiece,
    MarblePiece,
    BeadPowder,
    ShiningCrystal,
    FreeGachaPet,
    FreeGachaEquipment,
    Gem,
    GemPeice,
    BrilliantOrichalcum,
    Seed,
    CostumeCollectionShuffleItem,
    CostumeCollectionActivationItem,
    PetCollectionActivationItem,
    AwakeningBoard,
    BrilliantCrystal,
    HonorSymbol,
    MagicParchment,
    WindStone,

    /// <summary>
    /// Every value from ChargeDia to FieldMonster has a case in AssembleGetWayItem, which sets the
    /// icon, the label and the click target for a row.
    /// </summary>
    ChargeDia,
    Achievement,
    ExchangeEssence,
    UltimateRefineryGem,
    DailyExchange,
    MagicPowderExchange,
    Disassemble,
    StroyDungeon,
    GoldDungeon,
    PartyDungeon,
    MadrigalGift,
    CoralIsland,
    SpecialTraining,
    Auction,
    DailyQuest,
    SuppressionQuest,
    PetDisassemble,
    GuildPoint,
    LuxuryDiaShop,
    SecretRoom,
    Field,
    SkyDungeon,
    UltimateRefineryGemPeice,
    GouthanMine,
    FieldOfHonor,
    AbyssTower,
    FieldBoss,
    AnkouTomb,
    TradeShip,
    FieldMonster
}

/// <summary>
/// Keeps no per-item state between calls except the opener reference and close action set from
/// outside. Each DisplayGetWay call rebuilds the visible rows from scratch.
/// </summary>
public class PopupGetWayControl : MonoBehaviour {
	/// <summary>
	/// Cached in Awake from the child "PopupBackground". The title text and the ButtonClose lookups
	/// in every OpenGetway overload go through it.
	/// </summary>
	private Transform m_trnfBg;
	/// <summary>
	/// Parent of the reusable rows. DisplayGetWay reaches them by index 0 to 3, so the prefab needs
	/// at least four children, or GetChild throws.
	/// </summary>
	private Transform m_trnfContent;

	/// <summary>
	/// Set by SetCallPopup and passed to ClosePopupEvent when no close action is set. It stays in
	/// place across DisplayGetWay calls until replaced.
	/// </summary>
	private Transform m_trnfCallPopup;

    /// <summary>
    /// If set, takes the place of the ClosePopupEvent path in CloseCallPopup.
    /// </summary>
    private UnityAction m_Action;

    /// <summary>
    /// Handlers receive the Transform registered by SetCallPopup and close that popup.
    /// </summary>
    public delegate void ClosePopupDelegate(Transform trnfCallPopup);
    public event ClosePopupDelegate ClosePopupEvent;
    public delegate bool CheckPopupControlDelegate(GetWay getway);
	public event CheckPopupControlDelegate CheckPopupControlEvent;
    /// <summary>
    /// These callback fields are plain fields, not events. The row lambdas read them when the
    /// button is clicked, not when the row is assembled, so a field assigned after DisplayGetWay is
    /// still the one that gets called. The int passed to each is a fixed number chosen per row in
    /// AssembleGetWayItem.
    /// </summary>
    public UnityAction<int> ChargeDiaEvent;
    public UnityAction<int> CharacterEvent;
    public UnityAction<int> ExchangeEvent;
    public UnityAction<int> QuestEvent;
    /// <summary>
    /// Asked by three of the OpenGetway overloads whenever the activation number is not 0. A true
    /// result lets navigation go ahead.
    /// </summary>
    public delegate bool IsMenuActivate(int nActivationNo);
    public event IsMenuActivate IsMenuActivateEvent;
    /// <summary>
    /// Used to show the "menu locked" or "not advanced" message. Every call here passes type 0 and
    /// ToastPosition.Center.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;
    public UnityAction<int> DungeonEvent;
    public UnityAction<int> TrainingEvent;
    public UnityAction AchieveEvent;
    public UnityAction AuctionEvent;
    public UnityAction AbyssTowerEvent;
    public UnityAction PetEvent;
    public UnityAction GuildPointEvent;
    public UnityAction<int> LuxuryMarketEvent;
    public UnityAction ItemExchangeEvent;
    public UnityAction<int> PointChangeEvent;
    public UnityAction<bool> MapPopupEvent;
    public UnityAction ExchangeEssenceEvent;
    public UnityAction<int> UltimateRefineryEvent;

	/// <summary>
	/// Caches the transforms before any other call, so DisplayGetWay must not run on an object that
	/// has never been active.
	/// </summary>
	void Awake(){
		InitTransform();
	}

	/// <summary>
	/// Uses fixed hierarchy paths. A renamed child gives a null Transform, and the later Find on it
	/// throws.
	/// </summary>
	void InitTransform(){
		m_trnfBg = transform.Find("PopupBackground");
		m_trnfContent = m_trnfBg.Find("ScrollRect/Viewport/Content");
	}

	/// <summary>
	/// For example, Heart hides all rows, formats the title with A26_NAME_016, fills row 0 with
	/// PetDisassemble and row 1 with GuildPoint, and leaves the rest hidden. A ShortageItem with no
	/// case here keeps the title from the previous call and shows no rows.
	/// </summary>
	public void DisplayGetWay(ShortageItem type){
        // Moving to the first sibling puts this popup first in its parent's draw order, so Unity
        // UI draws later siblings over it.
        transform.SetAsFirstSibling();

		Config con = Config.instance;
		int length = m_trnfContent.childCount;
		// Hiding every row first is what makes the list exact. Only the rows that
		// AssembleGetWayItem touches below are turned back on, so rows from an earlier item never
		// stay visible.
		for (int i = 0; i < length; i++) m_trnfContent.GetChild(i).gameObject.SetActive(false);

        // Template that each case formats with the item's own name string to build the title.
        string strBase = con.Dic["A26_NAME_001"];
        switch (type)
        {
            // Each case chooses the row index, which fixes the on-screen order. A row index used
            // by no call stays hidden.
            case ShortageItem.OwnGold:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_002"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.GoldDungeon);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.DailyExchange);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.GouthanMine);
                AssembleGetWayItem (m_trnfContent.GetChild (3), GetWay.SpecialTraining);
                break;
            case ShortageItem.Gold:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_003"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.Auction);
                break;
            case ShortageItem.TotalGold:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_004"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.GoldDungeon);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.DailyExchange);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.GouthanMine);
                AssembleGetWayItem (m_trnfContent.GetChild (3), GetWay.CoralIsland);
                break;
            case ShortageItem.OwnDia:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_005"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.SuppressionQuest);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.GouthanMine);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.Achievement);
                break;
            case ShortageItem.Dia:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_006"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.ChargeDia);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.Auction);
                break;
            case ShortageItem.MagicPowder:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_007"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.Disassemble);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.GouthanMine);
                break;
            case ShortageItem.Orichalcum:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_008"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.StroyDungeon);
                break;
            case ShortageItem.ProtectScroll:
                // ProtectScroll, Jewel and MoonStone set only the title, so the list is shown
                // empty.
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_009"]);
                break;
            case ShortageItem.Card:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_010"]);
                // Only row 3 is activated here, and rows 0 to 2 stay hidden from the loop above.
                // Rune does the same with row 2.
                AssembleGetWayItem (m_trnfContent.GetChild (3), GetWay.SkyDungeon);
                break;
            case ShortageItem.Rune:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_022"]);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.SkyDungeon);
                break;
            case ShortageItem.ShiningOrichalcum:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_011"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.StroyDungeon);
                break;
            case ShortageItem.Jewel:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_012"]);
                break;
            case ShortageItem.JewelPiece:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_013"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.StroyDungeon);
                break;
            case ShortageItem.MoonStone:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_014"]);
                break;
            case ShortageItem.StarEssense:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_015"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AbyssTower);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.MadrigalGift);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.DailyQuest);
                break;
            case ShortageItem.Heart:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_016"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.PetDisassemble);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.GuildPoint);
                break;
            case ShortageItem.Crystal:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_017"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.LuxuryDiaShop);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.AbyssTower);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.MagicPowderExchange);
                AssembleGetWayItem (m_trnfContent.GetChild (3), GetWay.GuildPoint);
                break;
            case ShortageItem.DoubtPiece:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_018"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.DailyQuest);
                break;
            case ShortageItem.MarblePiece:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_019"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.SpecialTraining);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.StroyDungeon);
                break;
            case ShortageItem.BeadPowder:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_020"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.LuxuryDiaShop);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.SecretRoom);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.GuildPoint);
                break;
            case ShortageItem.ShiningCrystal:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_021"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.LuxuryDiaShop);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.AbyssTower);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.MagicPowderExchange);
                AssembleGetWayItem (m_trnfContent.GetChild (3), GetWay.GuildPoint);
                break;
            case ShortageItem.FreeGachaPet:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_023"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.ExchangeEssence);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.SpecialTraining);
                break;
            case ShortageItem.FreeGachaEquipment:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_024"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.ExchangeEssence);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.LuxuryDiaShop);
                break;
            case ShortageItem.Gem:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_012"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.UltimateRefineryGem);
                break;
            case ShortageItem.GemPeice:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_013"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.UltimateRefineryGemPeice);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.TradeShip);
                break;
            case ShortageItem.BrilliantOrichalcum:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_025"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.TradeShip);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                break;
            case ShortageItem.Seed:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_026"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.StroyDungeon);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.FieldBoss);
                break;
            case ShortageItem.CostumeCollectionShuffleItem:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_027"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                break;
            case ShortageItem.CostumeCollectionActivationItem:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_028"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                break;
            case ShortageItem.PetCollectionActivationItem:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_029"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                break;
            case ShortageItem.AwakeningBoard:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_030"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldBoss);
                break;
            case ShortageItem.BrilliantCrystal:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_031"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AbyssTower);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.TradeShip);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.FieldMonster);
                break;
            case ShortageItem.HonorSymbol:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_032"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.TradeShip);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.FieldMonster);
                break;
            case ShortageItem.MagicParchment:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_033"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.TradeShip);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.FieldMonster);
                break;
            case ShortageItem.WindStone:
                m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = string.Format (strBase, con.Dic ["A26_NAME_034"]);
                AssembleGetWayItem (m_trnfContent.GetChild (0), GetWay.AnkouTomb);
                AssembleGetWayItem (m_trnfContent.GetChild (1), GetWay.TradeShip);
                AssembleGetWayItem (m_trnfContent.GetChild (2), GetWay.FieldMonster);
                break;
        }
	}

	/// <summary>
	/// Fills one reused row. It sets the icon from the "gui_getway" bundle and the label from
	/// Config.instance.Dic, attaches the click target, then resizes the icon and shows the row. The
	/// GetWay value alone decides which OpenGetway overload and which numbers the click will use.
	/// </summary>
	void AssembleGetWayItem(Transform trnfPath, GetWay getWay){
		// Rows are reused across DisplayGetWay calls. Without clearing the listeners first, one
		// click would also fire every target the row had before.
		trnfPath.GetComponent<Button>().onClick.RemoveAllListeners();
		switch (getWay)
		{
			// Activation number 0 skips the IsMenuActivateEvent check, so this path always
			// navigates.
			case GetWay.Achievement:
				trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_01");
				trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_001"];
				trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, AchieveEvent); });
				break;
            case GetWay.ChargeDia:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_02");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_002"];
                // Same callback as LuxuryDiaShop, but with event number 8 instead of 1, so both
                // rows open the same target with a different argument.
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, LuxuryMarketEvent, 8); });
                break;
            case GetWay.DailyExchange:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_03");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_022"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(5, ExchangeEvent, 0); });
                break;
            case GetWay.MagicPowderExchange:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_03");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_003"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(5, ExchangeEvent, 1); });
                break;
            case GetWay.Disassemble:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_04");
				trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_004"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, CharacterEvent, 1);  });
				break;
			case GetWay.StroyDungeon:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_12");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_011"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(1, DungeonEvent, 0); });
				break;
            case GetWay.GoldDungeon:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_05");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_005"];
                // Goes through IsMenuActivateEvent(25). If that returns false, the click shows a
                // toast titled from the MenuActivationList entry with ActivationNo 25 instead of
                // calling DungeonEvent(1).
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(25, DungeonEvent, 1); });
                break;
            case GetWay.PartyDungeon:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_12");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_020"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(26, DungeonEvent, 2); });
                break;
            case GetWay.MadrigalGift:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_06");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_013"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, TrainingEvent, 0); });
                break;
            case GetWay.CoralIsland:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_06");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_019"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(23, TrainingEvent, 1); });
                break;
            case GetWay.SpecialTraining:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_06");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_007"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(13, TrainingEvent, 2); });
                break;
            case GetWay.GouthanMine:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_06");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_006"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(22, TrainingEvent, 3); });
                break;
			case GetWay.FieldOfHonor:
				trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_13");
				trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_021"];
				trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(8, TrainingEvent, 4); });
				break;
            case GetWay.AbyssTower:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_11");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_014"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(29, TrainingEvent, 5); });
                break;
            case GetWay.Auction:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_07");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_008"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(7, AuctionEvent); });
                break;
            case GetWay.DailyQuest:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_08");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_012"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(15, QuestEvent, 1); });
                break;
            case GetWay.SuppressionQuest:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_08");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_009"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(16, QuestEvent, 2); });
                break;
            case GetWay.PetDisassemble:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_09");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_015"];
                // Activation number 35 is the one case where the UnityAction overload leaves the
                // calling popup open after the check passes.
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(35, PetEvent); });
                break;
            case GetWay.GuildPoint:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_10");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_016"];
                // Activation number 3 also triggers the gacha close-button rewiring and the
                // guild-point flag in the UnityAction overload.
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(3, GuildPointEvent); });
                break;
            case GetWay.LuxuryDiaShop:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_02");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_017"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, LuxuryMarketEvent, 1); });
                break;
            case GetWay.SecretRoom:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_12");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_020"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(26, DungeonEvent, 2); });
                break;
            case GetWay.Field:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_14");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_023"];
                Debug.Log("!!");
                // Field and FieldMonster share MapPopupEvent and differ only in the bool, false
                // here and true for FieldMonster.
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, MapPopupEvent, false); });
                break;
            case GetWay.SkyDungeon:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_12");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_024"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(1, DungeonEvent, 3); });
                break;
            case GetWay.ExchangeEssence:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway","ico_getway_19");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_030"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(51, ExchangeEssenceEvent); });
                break;
            case GetWay.UltimateRefineryGem:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway","ico_getway_17");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_028"];
                // This overload's gate is the selected character's IsAdvanced flag instead of a
                // menu activation number. AnkouTomb and TradeShip use it too, and both pass 2 to
                // TrainingEvent.
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(UltimateRefineryEvent, 32); });
                break;
            case GetWay.UltimateRefineryGemPeice:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway","ico_getway_18");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_029"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(UltimateRefineryEvent, 31); });
                break;
                
            case GetWay.FieldBoss:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_14");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_031"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, TrainingEvent, 6); });
                break;
            case GetWay.AnkouTomb:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_16");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_026"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(TrainingEvent, 2); });
                break;
            case GetWay.TradeShip:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_15");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_025"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(TrainingEvent, 2); });
                break;
            case GetWay.FieldMonster:
                trnfPath.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_getway", "ico_getway_20");
                trnfPath.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A26_BTN_027"];
                trnfPath.GetComponent<Button>().onClick.AddListener(()=>{ OpenGetway(0, MapPopupEvent, true); });
                break;
		}
		// Runs after the switch because each case may assign a sprite of a different size. Without
		// it the new icon would be stretched into the previous icon's rect.
		trnfPath.Find("Image").GetComponent<Image>().SetNativeSize();
		// Activated last, so the row only appears once its icon, label and listener are all set.
		trnfPath.gameObject.SetActive(true);
	}

	/// <summary>
	/// Registers the popup that opened this one, so that navigating away can close it through
	/// ClosePopupEvent.
	/// </summary>
	public void SetCallPopup(Transform trnfCallPopup){
		m_trnfCallPopup = trnfCallPopup;
	}

    /// <summary>
    /// Once set, this action replaces the ClosePopupEvent path for every later CloseCallPopup call
    /// on this instance.
    /// </summary>
    public void SetCloseAction(UnityAction action)
    {
        m_Action = action; 
    }

	/// <summary>
	/// Chooses exactly one way to close the opener: m_Action if set, otherwise ClosePopupEvent with
	/// m_trnfCallPopup. When neither is set it does nothing.
	/// </summary>
	public void CloseCallPopup(){
		if (m_Action != null)
		{
			m_Action();
		} else {
			// A null opener skips the event, so a popup opened without SetCallPopup still
			// navigates normally.
			if (m_trnfCallPopup != null) {
                ClosePopupEvent(m_trnfCallPopup);
			} 
		}
	}

    /// <summary>
    /// Version for callbacks that take no argument. Unlike the other overloads, it also does guild
    /// and gacha work when the activation number is 3. For example, GuildPoint calls OpenGetway(3,
    /// GuildPointEvent): the gacha close button is rewired if that panel exists, the GameUI flag is
    /// set, and then the unlock check runs as usual.
    /// </summary>
    public void OpenGetway(int nMenuActivationNo, UnityAction callBack)
    {
        // Both lookups run on every call, whatever the activation number. The gacha panel may be
        // absent, and that is checked below.
        GameUI _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        GameObject _gachaPopup = GameObject.Find("PanelPopupGachaShop");

        // Replaces every listener on the gacha panel's close button with one that calls
        // OnCloseGachaMarketPopup on GameUI. The change lasts after this popup closes.
        if(nMenuActivationNo == 3 && _gachaPopup != null && _gameUI != null) // 가챠샵 일때
        {
            _gachaPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            _gachaPopup.transform.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(() => {
                _gameUI.OnCloseGachaMarketPopup();
                });
        }
        

        // The flag is set before the unlock check, so it stays set even when the check fails and a
        // toast is shown.
        if (nMenuActivationNo == 3) { // 용병단(길드) 포인트 일경우
            _gameUI.m_bOpenGuildPointPopup = true;
        }

        // The same three steps run in every overload and in this order. The opener closes first,
        // then the callback opens the target, then this popup's close button is invoked, which
        // runs whatever listeners it has as if it had been clicked.
        if (nMenuActivationNo == 0) {
            CloseCallPopup();
            callBack();
            // Closing through the button's onClick, and not by deactivating this object, means any
            // close handling wired to that button also runs.
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
        } else {
            // With activation 7 (Auction), true leads to AuctionEvent and false leads to a toast
            // built from A02_TXT_097 and the matching MenuActivationList title.
            if (IsMenuActivateEvent(nMenuActivationNo)) {
                // With activation number 35 the opener is left open, and only this popup closes
                // after PetEvent runs.
                if (nMenuActivationNo != 35) CloseCallPopup();
                callBack();
                m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
            } else {
                // The title is taken from the first MenuActivationList entry whose ActivationNo
                // matches, and it is inserted into the A02_TXT_097 template.
                ToastingEvent (string.Format (Config.instance.Dic["A02_TXT_097"], 
                    Config.instance.MenuActivationList.Find (ma => ma.ActivationNo == nMenuActivationNo).Title),
                    0, 
                    ToastPosition.Center);
            }
        }
	}
	/// <summary>
	/// Same flow as the UnityAction overload but without the activation-3 and 35 special cases.
	/// nEventNo is passed unchanged to the callback. For example, DailyQuest gives
	/// IsMenuActivateEvent(15), and then QuestEvent(1) when it returns true.
	/// </summary>
	public void OpenGetway(int nMenuActivationNo, UnityAction<int> callBack, int nEventNo){
        if (nMenuActivationNo == 0) {
            CloseCallPopup ();
            callBack (nEventNo);
            m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.Invoke ();
        } else {
            if (IsMenuActivateEvent (nMenuActivationNo)) {
                CloseCallPopup ();
                callBack (nEventNo);
                m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.Invoke ();
            } else {
                ToastingEvent (string.Format (Config.instance.Dic ["A02_TXT_097"],
                    Config.instance.MenuActivationList.Find (ma => ma.ActivationNo == nMenuActivationNo).Title),
                    0,
                    ToastPosition.Center);
            }
        }
	}

    /// <summary>
    /// Flow matches the int overload, with a bool forwarded. Field and FieldMonster both pass
    /// activation number 0, so they always go straight to MapPopupEvent.
    /// </summary>
    public void OpenGetway(int nMenuActivationNo, UnityAction<bool> callBack, bool isTrue)
    {
        if (nMenuActivationNo == 0)
        {
            CloseCallPopup();
            callBack(isTrue);
            m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
        }
        else
        {
            if (IsMenuActivateEvent(nMenuActivationNo))
            {
                CloseCallPopup();
                callBack(isTrue);
                m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
            }
            else
            {
                ToastingEvent(string.Format(Config.instance.Dic["A02_TXT_097"],
                    Config.instance.MenuActivationList.Find(ma => ma.ActivationNo == nMenuActivationNo).Title),
                    0,
                    ToastPosition.Center);
            }
        }
    }

    /// <summary>
    /// Has no activation number. Navigation is allowed only when
    /// Config.instance.SelectedPlayCharacter.IsAdvanced is true, and then it follows the same
    /// close, callback, close order as the other overloads.
    /// </summary>
    public void OpenGetway(UnityAction<int> callBack, int nEventNo){
        if (Config.instance.SelectedPlayCharacter.IsAdvanced) {
            CloseCallPopup ();
            callBack (nEventNo);
            m_trnfBg.Find ("ButtonClose").GetComponent<Button> ().onClick.Invoke ();
        } else {
            // The message uses A26_TXT_001 as is, with no format arguments, unlike the locked-menu
            // toast in the other overloads.
            ToastingEvent (Config.instance.Dic ["A26_TXT_001"], 0, ToastPosition.Center);
        }
    }
}
