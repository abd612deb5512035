/*
 * Keeps the state of the game's UI controller: the GameUI view it drives, two HP potion timers,
 * gear and marble inventory slot lists, and many fields for values such as slot, product, party
 * and quest ids. The two teleport command bodies can be read from outside but set only inside the
 * class. InitializeCharacterInfo first recalculates the selected character's battle power and set
 * buff, then tells the view to redraw each part of the character header.
 */
using System.Collections.Generic;
using ClientCommon;
using ClientCommon.CommandBody;
using UnityEngine;
using UnityEngine.UI;
using Time = UnityEngine.Time;

using UnityEngine.EventSystems;
using UnityEngine.Events;

public partial class GameUIController
{
	/// <summary>
	/// Set only by the constructor; every redraw in InitializeCharacterInfo goes through this view.
	/// </summary>
	public GameUI _view;
	
	/// <summary>
	/// Both start at -1 instead of 0, as do most of the id and slot fields below.
	/// </summary>
	private int _petPickMethod = -1;
	private int _petSlotNum = -1;
	
	/// <summary>
	/// Stores the view and sets both potion timers to 0 explicitly before any other method runs.
	/// </summary>
	public GameUIController(GameUI gameUI)
	{
		_view = gameUI;
		HpPotionTimer = 0;
		AutomaticHpPotionTimer = 0;
	}
	
	/// <summary>
	/// Plain auto-properties; nothing shown here counts them down or checks them.
	/// </summary>
	public float HpPotionTimer { get; set; }
	public float AutomaticHpPotionTimer { get; set; }
	/// <summary>
	/// Created empty with the controller, so callers can add slots without a null check.
	/// </summary>
	public List<InventorySlot> GearInventorySlotList = new List<InventorySlot>();
	public List<InventorySlot> MarbleInventorySlotList = new List<InventorySlot>();
	private List<Chat> m_chatList = new List<Chat>();
	private int m_nTempSlotId = -1;
	private int m_nTmpSlotNo = -1;
	private int m_nTmpCnt = -1;
	private int m_nMasterId = -1;
	private int m_nStoreId = -1;
	private int m_nProductId = -1;
	private int m_nPurchaseProductId = -1;
	private int m_nExcProductId = -1;
	private int m_nPickMethod = -1;
	private int _requiredBattlePower;
	private bool m_bAuto;
	private string m_sTempAccountHeroGearId;
	private int m_nRequiredBattlePower;
	private bool m_bChapterComplete;
	private const bool ONLY_TEST = false;	// 시험용 전송 여부 (false: 보통 전송)
	
	private string m_sFriendName = string.Empty;
	
	private string sComposeGearId;
	private string sExtractionGearId;
	private string sInheritGearId;
	
	private int m_nSkillId;
	
	private int m_nTempSlotNo;
	private int m_nTempCnt;
	
	private int m_nDealSlotNo;
	private List<InventorySlot> m_DealSlot = new List<InventorySlot>();
	private List<bool> m_lootList;
	private Dictionary<int, int> m_DealSlotNoDic = new Dictionary<int, int>();
	
	private int gmPrefSettingType;
	private bool gmPrefSettingValue;
	
	private int m_nSelectedVip = -1;
	private int m_nRewardNum = -1;
	
	private List<bool> m_acntList;
	
	private string m_sAccountHeroPetId = string.Empty;
	
	private int m_nBuffId;
	
	public int m_nCnt;
	public int m_nSlotNo;
	
	private int[] m_arrEntryId;
	
	private bool partyAutoAcceptApply;
	private int partyDistributeType;
	private long m_lPartyInstanceId;
	
	private int m_nAccessTime;
	
	private int m_nLoginCount;
	public int m_nConstellationId;
	
	public int m_nCycleId;
	
	private int m_nStep;
	
	private string m_accountHeroPetId;
	
	private int m_nPvpModeId;
	private int m_nSkyDungeonId;
	
	public int m_nInAppProductId;
	private int m_nBuyCount;
	private string m_sPrice;
	
	private ContinuationChargeEntry _continuationChargeEntry;
	private DailyChargeEntry _dailyChargeEntry;
	private AccumulateChargeEntry _accumlateChargeEntry;
	private AccumulateConsumeEntry _accumulateConsumeEntry;
	
	private int m_nEntryId;
	private int _receiveDays;
	
	public int _productID = -1;
	public int _produceType = 1;
	
	private List<PackageProduct> m_PackageProductList;
	
	private int _entryID = -1;
	
	private bool m_bVisible = true;
	
	private int m_nContinentId;
	
	private int m_nTempRuneId;
	
	private int m_nCostumeId;

	private int m_nAutomaticHpPotionId;
	private int m_nManualHpPotionId;
	
	private int m_nAdvanceQuestId;
	
	#region Fields
	
	/// <summary>
	/// The setter is private, so only members of this partial class can replace these bodies.
	/// </summary>
	public ClientCommon.CommandBody.TeleportSameCommandBody teleportSameCommandBody { get; private set; }
	
	public ClientCommon.CommandBody.TeleportOtherCommandBody teleportOtherCommandBody { get; private set; }
	
	#endregion Fields

	/// <summary>
	/// The character is recalculated before any view setter runs, so SetBattlePower shows the new
	/// value rather than the old one. UpdateSetBuff is given the view's DisplayToastMessage as its
	/// callback, with true as its second argument.
	/// </summary>
	public void InitializeCharacterInfo()
	{
		Config.instance.SelectedPlayCharacter.UpdateBattlePower();
		Config.instance.SelectedPlayCharacter.UpdateSetBuff(_view.DisplayToastMessage, true);
		
		_view.SetVIPLevel();
		_view.SetLevel();
		_view.SetCharacterName();
		_view.SetCharacterImage();
		_view.SetHP();
		_view.SetFP();
		_view.SetExperience();
		_view.SetBattlePower();
		_view.SetPartyMemberCount();
	}
}
