/*
 * Runs a chat popup. Received Chat objects enter through UpdateChattingMessage and are kept in
 * m_chatMessageList. CatchAndWrite or CreateAdvertisementChat draw them as width-limited rows
 * using the CheckOverflow overloads, and ChattingFilter redraws them per chat type. Outgoing text
 * sits in the input field while m_sItemNameList and m_chatItemList grow in step, one entry per
 * item link picked from the inventory panel; SendChattingMessage checks level gates, computes link
 * offsets, masks banned words and raises SendChatMessage or SendWhisperMessage. With language
 * "ar", links are "<#n>" tokens and a second Text shows the converted line. Results come back
 * through UpdateFriendList and UpdateRequestGearInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ClientCommon.PacketData;
using UnityEngine;
using RTLService;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PopupChatControl : MonoBehaviour {
	/// <summary>
	/// The type argument is passed as 0 or 1 by the calls in this class, and position is always
	/// left at its default.
	/// </summary>
	public delegate void ToastingDelegate(string Msg, int type = 0, ToastPosition position = ToastPosition.Center);
	public delegate void PlaySoundDelegate(String sSnd);
	/// <summary>
	/// chatType receives s_nChatTargetIndex, the dropdown item index chosen for a non-whisper send.
	/// </summary>
	public delegate void SendChatMessageDelegate(byte chatType, string sMessage, PDChatItem[] chatItemList);
	/// <summary>
	/// Called with the sender's own CharacterAccountId as the first argument and the stored whisper
	/// name as the second.
	/// </summary>
	public delegate void SendWhisperMessageDelegate(int nTargetAccountHeroId, string sTargetNickname, string sMessage, PDChatItem[] chatItemList);
	/// <summary>
	/// Raised for gear links sent by another account; the public UpdateRequestGearInfo and
	/// OpenUndefinedPopup can then show the gear.
	/// </summary>
	public delegate void SendAccountHeroGearInfoDelegate(int nAccountHeroId, string sAccountHeroGearId);
	/// <summary>
	/// Raised when the friend panel is first opened; UpdateFriendList is the method that fills and
	/// shows that panel.
	/// </summary>
	public delegate void SendFriendListDelegate();
	/// <summary>
	/// Every call in this class passes 2 as the first argument, with the dungeon type and instance
	/// id carried by an advertised party chat.
	/// </summary>
	public delegate void JoinPartyDelegate(int nDungeonIndex, int nDungeonTyne, long nInstanceId);
	/// <summary>
	/// Receives the sender's id when a sender name in a chat row is clicked.
	/// </summary>
	public delegate void InquiryCharacterDelegate(int nAccountHeroId);
	/// <summary>
	/// Used only when the player's account is blocked at send time, and then with a null button
	/// action.
	/// </summary>
	public delegate void AlertDelegate(string message, string buttonText, UnityAction unityAction);

	private Transform m_trnfBg;
	private Transform m_trnfChatDisplay;
	private Transform m_trnfFriend;
	private Transform m_trnfInventory;
	private Transform m_trnfNowDisplay;
	private Transform m_trnfChatTargetDropdown;
	/// <summary>
	/// True during Awake, so that restoring a whisper target applies the saved name silently;
	/// SwitchChatTarget and GoDirectWhisper clear it, so a later whisper choice shows the name
	/// popup.
	/// </summary>
	private bool m_bExistWhisperTarget;
	private Text m_txtChatTarget;
	private ScrollRect m_scrollRect;
	private InputField m_inputField;
	/// <summary>
	/// Set just before code assigns m_inputField.text, so that the onValueChanged listener skips
	/// CheckItemName for that one assignment and then clears the flag.
	/// </summary>
	private bool m_bBlockCycle;
	private GameObject m_objChatMsg;
	private GameObject m_objItemMsg;
	private GameObject m_objChatGroup;
	private GameObject m_objInvenItem;
	private GameObject m_objFriend;
	private RectTransform m_trnfChatGroup;
	private RectTransform m_trnfChatMember;
	/// <summary>
	/// m_text1 and m_text2 are set only in the "ar" path of InitComponent; a non-null m_text2 makes
	/// SendChattingMessage send its converted text instead of the field text.
	/// </summary>
	private Text m_text1;
	private Text m_text2;
	private Text m_textName;
	/// <summary>
	/// Index of the selected left filter tab: 0 shows every chat type, 7 shows a group of types,
	/// and any other value shows that one type.
	/// </summary>
	private int m_nChatFilterIndex = 0;
	/// <summary>
	/// Static, so the send target outlives this component and Awake re-selects dropdown item
	/// s_nChatTargetIndex. The values stored are 1, 2, 3, 5 and 7 from the dropdown, and 4 from
	/// ReceiveWhisperTarget for a whisper to s_sWhisperTarget.
	/// </summary>
	private static byte s_nChatTargetIndex = 1;
	private static string s_sWhisperTarget = string.Empty;
	/// <summary>
	/// Holds every received chat in arrival order, including ones hidden by the current filter, so
	/// that ChattingFilter can redraw any tab from it.
	/// </summary>
	private List<Chat> m_chatMessageList = new List<Chat>();
	/// <summary>
	/// The input text as last accepted by the change listener; CheckItemName restores or trims it
	/// when an edit would break an item link.
	/// </summary>
	private string m_sPreText = string.Empty;
	/// <summary>
	/// Reassigned by each panel setup, so after the inventory setup it refers to the inventory
	/// scroll. The page callback stays subscribed on every ScrollSnap it was added to.
	/// </summary>
	private ScrollSnap m_scrollSnap;
	private int m_nNowPage = 0;
	private bool m_bFriendOpen;
	private bool m_bInventoryOpen;
	private Transform m_trnfEquippedContent;
	private Transform m_trnfInventoryContent;
	private Transform m_trnfFriendContent;
	private Transform m_trnfPartyContent;
	/// <summary>
	/// Page-indicator group of the panel opened last. CheckPageCount and the party tab read it, so
	/// a panel must have been opened before its tabs run.
	/// </summary>
	private Transform m_trnfCircleGroup;
	private int m_nInvenDisplayIndex;
	private int m_nFriendDisplayIndex;
	/// <summary>
	/// Snapshots taken by FindItem when the inventory panel is first built; the slot click handlers
	/// index into them by slot number.
	/// </summary>
	private List<InventorySlot> m_invenSlotList = new List<InventorySlot>();
	private List<HeroGear> m_equippedGearList = new List<HeroGear>();
	private List<HeroGear> m_nowGearList = new List<HeroGear>();
	/// <summary>
	/// m_chatItemList and m_sItemNameList are index-aligned: entry n of each describes the n-th
	/// link inserted in the input. Both are cleared after a send and when the level-limit popup is
	/// dismissed.
	/// </summary>
	private List<PDChatItem> m_chatItemList = new List<PDChatItem>();
	private List<string> m_sItemNameList = new List<string>();
	/// <summary>
	/// Character offset of each link in the input, filled by AssembleStartFlag at send time and
	/// copied into PDChatItem.position.
	/// </summary>
	private List<int> m_nStartFlagList = new List<int>();
	/// <summary>
	/// Lazy-build flags: the inventory slots and the friend and party cards are instantiated once,
	/// on the first opening of each panel.
	/// </summary>
	private bool m_bCreateItem;
	private bool m_bCreateFriend;
	/// <summary>
	/// Number of friend and party name cards instantiated, which bounds the loops that fill and
	/// show them.
	/// </summary>
	private int m_nFriendCardCount;
	private int m_nPartyCardCount;
	private List<Friend> m_friendList = new List<Friend>();
	/// <summary>
	/// Each popup prefab is instantiated under this transform the first time it is needed, and
	/// these flags keep it from being built a second time.
	/// </summary>
	private bool m_bCreateWhisperPopup;
	private bool m_bCreateLimitPopup;
	private bool m_bCreateInfoPopup;
	private Transform m_trnfTextOpt;
	private bool m_bCreateUndefinedPopup;

	/// <summary>
	/// These events are raised directly, so a subscriber must be attached to each one before the UI
	/// path that raises it is reached.
	/// </summary>
	public event SendChatMessageDelegate SendChatMessage;
	public event SendWhisperMessageDelegate SendWhisperMessage;
	public event SendAccountHeroGearInfoDelegate SendAccountHeroGearInfoEvent;
	public event SendFriendListDelegate SendFriendListEvent;
	public event JoinPartyDelegate JoinPartyEvent;
	public event ToastingDelegate ToastingEvent;
	public event PlaySoundDelegate PlaySound;
	public event InquiryCharacterDelegate InquiryCharacter;
	public event AlertDelegate AlertEvent;

	/// <summary>
	/// Exposes the selected left filter tab index to callers outside the class.
	/// </summary>
	public int ChatFilterIndex {
		get {
			return m_nChatFilterIndex;
		}
	}

	/// <summary>
	/// The init steps run in this order because InitString, InitButton and InitToggle read the
	/// transforms and components cached by InitTransform and InitComponent, and rows can only be
	/// drawn after LoadResources has loaded the prefabs.
	/// </summary>
	private void Awake ()
	{
		LoadResources ();
		InitTransform ();
		InitComponent ();
		InitString ();
		InitButton ();
		InitToggle ();

		// Turning on the first left tab fires its listener, which selects filter 0, restyles the
		// label and schedules the scroll to the bottom.
		m_trnfBg.Find ("Toggles/Toggle0").GetComponent<Toggle> ().isOn = true;

		// With the flag set, restoring a stored whisper target (index 4) goes through
		// OpenWhisperPopup and applies s_sWhisperTarget without leaving the name popup open.
		m_bExistWhisperTarget = true;
		m_trnfChatTargetDropdown.Find ("Items/Item" + s_nChatTargetIndex).GetComponent<Toggle> ().isOn = true;
	}

	/// <summary>
	/// Public way to select a left filter tab, whose listener then applies the filter. InitToggle
	/// attaches no listener to Toggle5, so passing 5 only changes that toggle.
	/// </summary>
	public void SetToggle(int nChatType)
	{
		m_trnfBg.Find ("Toggles/Toggle" + nChatType).GetComponent<Toggle> ().isOn = true;
	}

	/// <summary>
	/// Loads the row, link, group, slot and name-card prefabs from the gui_chat bundle, plus the
	/// option-row prefab from gui_equipments; later code clones these templates with Instantiate.
	/// </summary>
	private void LoadResources()
	{
		m_objChatMsg = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatMsg");
		m_objItemMsg = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ItemMsg");
		m_objChatGroup = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatGroup");
		m_objInvenItem = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatInvenItem");
		m_objFriend = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatFriend");
		m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;

	}

	/// <summary>
	/// Caches the hierarchy nodes used throughout. The friend and inventory panels sit beside
	/// PopupBackground under this transform, and the later GetChild(page) calls expect each content
	/// node to hold one child per page.
	/// </summary>
	private void InitTransform ()
	{
		m_trnfBg = transform.Find ("PopupBackground");
		m_trnfChatDisplay = m_trnfBg.Find ("DisplayChat/Viewport/Content");
		m_trnfChatTargetDropdown = m_trnfBg.Find ("DropDown");
		m_trnfFriend = transform.Find ("DisplayFriend");
		m_trnfFriendContent = m_trnfFriend.Find ("Friend/Viewport/Content");
		m_trnfPartyContent = m_trnfFriend.Find ("Party/Viewport/Content");
		m_trnfInventory = transform.Find ("DisplayInventory");
		m_trnfEquippedContent = m_trnfInventory.Find ("Equipped/Viewport/Content");
		m_trnfInventoryContent = m_trnfInventory.Find ("Inventory/Viewport/Content");
	}

	private void InitComponent ()
	{
		m_txtChatTarget = m_trnfBg.Find ("ButtonChatTarget/Text").GetComponent<Text> ();
		m_scrollRect = m_trnfBg.Find ("DisplayChat").GetComponent<ScrollRect> ();
		m_inputField = m_trnfBg.Find ("InputChat").GetComponent<InputField> ();
        // For "ar", the input's own Text is duplicated. The original stays as the editing target
        // but gets a size-delta height of 1 and a transparent color. The copy ignores raycasts and
        // does not wrap, and it shows the converted line written by the listener below.
        if ( Config.instance.Language == "ar" )
        {
            Debug.Log("Language ::: " + Config.instance.Language);
            GameObject copyText = Instantiate(m_inputField.textComponent.gameObject);
            RectTransform rt = copyText.GetComponent<RectTransform>();
            rt.SetParent(m_inputField.textComponent.transform.parent);
            rt.anchoredPosition3D = new Vector3(0f, 0f, 0f);
            m_inputField.textComponent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(m_inputField.textComponent.gameObject.GetComponent<RectTransform>().sizeDelta.x, 1f);
            copyText.SetActive( true );

            m_inputField.textComponent.color = new Color( 0, 0, 0, 0 );
            m_text1 = m_inputField.textComponent;
            m_text2 = copyText.GetComponent<Text>();
            m_text2.raycastTarget = false;
            m_text2.horizontalOverflow = HorizontalWrapMode.Overflow;
        }
		// Clearing first keeps a repeated call from stacking listeners.
		m_inputField.onValueChanged.RemoveAllListeners ();
		// Runs on every change, for typing and for code assignments alike. A code assignment made
		// inside CheckItemName re-enters this listener with m_bBlockCycle set, so that inner pass
		// skips the check, records the text and clears the flag.
		m_inputField.onValueChanged.AddListener ((string value) => {
			if ( !m_bBlockCycle )
			{
				CheckItemName( value );
			}
			m_sPreText = value;
			FixMemberMessage();
			if ( m_bBlockCycle )
			{
				m_bBlockCycle = false;
			}

            if (Config.instance.Language == "ar")
            {
                // The converted line still holds the "<#n>" tokens written by EncapsulateItemName.
                // Each token is swapped for its link's ChatLinkName so the display copy shows item
                // names; for example, token <#0> is replaced by the ChatLinkName of
                // m_chatItemList[0].
                string tempConvert = RTL.Convert(value, RTL.NumberFormat.Keep, false);

                string toCompare = "<#{0}>";

                for (int i = 0; i < m_chatItemList.Count; i++)
                {
                    string itemText = string.Empty;

                    // Gear links (type 1) are looked up by account gear id among equipped gear
                    // first, then among gear inventory slots; if neither holds the gear, the token
                    // is replaced by an empty string.
                    if (m_chatItemList[i].type == 1)
                    {
                        EquippedHeroGear gear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(a => a.HeroGear.AccountHeroGearId == m_chatItemList[i].accountHeroGearId.ToString());

                        if (gear == null)
                        {
                            var inven = Config.instance.SelectedPlayCharacter.InventoryList.Find(a => a.SlotItemType == 1 && ((HeroGear)(a.SlotItem)).AccountHeroGearId == m_chatItemList[i].accountHeroGearId.ToString());
                            if (inven != null)
                            {
                                itemText = ((HeroGear)(inven.SlotItem)).ChatLinkName;
                            }
                        }
                        else
                        {
                            itemText = gear.HeroGear.ChatLinkName;
                        }
                    }
                    else
                    {
                        // Any other link type is looked up in Config.instance.ItemList by item id.
                        itemText = Config.instance.ItemList.Find(a => a.ItemId == m_chatItemList[i].itemId).ChatLinkName;
                    }
                    tempConvert = tempConvert.Replace(string.Format(toCompare, i), itemText);
                }
                m_text2.text = tempConvert;
            }

		});
	}

	/// <summary>
	/// Replaces each UTF-16 surrogate with replacementCharacter: a valid high/low pair counts once,
	/// and a lone surrogate counts once on its own. Example: "a", then an emoji pair, then "b"
	/// gives "ab" with the default empty replacement. The StringBuilder is created only at the
	/// first surrogate, and the original instance is returned when there is none.
	/// </summary>
	private string RemoveSurrogatePairs( string str, string replacementCharacter = ""  )
	{
		if (str == null)
			return null;

		StringBuilder builder = null;

		for (var i = 0; i < str.Length; i++)
		{
			var ch = str[i];

			if (char.IsSurrogate(ch))
			{
				if (builder == null)
					builder = new StringBuilder(str, 0, i, str.Length);

				builder.Append(replacementCharacter);

				// Skip the next char (as a Surrogate it's only correct when followed by its pair).
				if (i + 1 < str.Length && char.IsHighSurrogate(ch) && char.IsLowSurrogate(str[i + 1]))
					i++;
			}
			else if (builder != null)
				builder.Append(ch);
		}

		return builder == null ? str : builder.ToString();
	}

	/// <summary>
	/// Fills static labels from the localized dictionary. The tabs and dropdown items labelled here
	/// match those wired in InitToggle, and Toggle5 and Item6 are left unlabelled.
	/// </summary>
	private void InitString()
	{
		//타이틀
		m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A04_NAME_001"];
		//채팅 종류
		Transform trnfToggles = m_trnfBg.Find("Toggles");
		trnfToggles.Find ("Toggle0/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_001"];
		trnfToggles.Find ("Toggle1/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_002"];
		trnfToggles.Find ("Toggle2/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_003"];
		trnfToggles.Find ("Toggle3/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_004"];
		trnfToggles.Find ("Toggle4/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_005"];
		trnfToggles.Find ("Toggle6/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_006"];
		// Toggle7 and Item7 share the A04_TXT_026 label; InitToggle hides both when language chat
		// is disabled.
		trnfToggles.Find ("Toggle7/Label").GetComponent<Text> ().text = Config.instance.Dic ["A04_TXT_026"];
		//친구, 인벤토리
		Transform trnfIconBack = m_trnfBg.Find("ImageIconBack");
		trnfIconBack.Find("ButtonFriend/Text").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_007"];
		trnfIconBack.Find("ButtonInventory/Text").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_008"];
		//전송
		m_trnfBg.Find("ButtonSending/Text").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_009"];
		//대상 선택
		m_txtChatTarget.GetComponent<Text>().text = Config.instance.Dic["A04_BTN_010"];
		Transform trnfItems = m_trnfBg.Find("DropDown/Items");
		// Item5 reuses the key written to the target button above, so that button's default
		// caption matches item 5.
		trnfItems.Find ("Item5/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_010"];
		trnfItems.Find ("Item1/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_011"];
		trnfItems.Find ("Item7/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_TXT_026"];
		trnfItems.Find ("Item2/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_012"];
		trnfItems.Find ("Item3/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_013"];
		trnfItems.Find ("Item4/ItemLabel").GetComponent<Text> ().text = Config.instance.Dic ["A04_BTN_014"];
		//친구
		Transform trnfDisplayFriend = transform.Find ("DisplayFriend");
		trnfDisplayFriend.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_017"];
		trnfDisplayFriend.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_018"];
		trnfDisplayFriend.Find("Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_019"];
		//인벤토리
		Transform trnfDisplayInventory = transform.Find("DisplayInventory");
		trnfDisplayInventory.Find("Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_020"];
		trnfDisplayInventory.Find("Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_021"];
		//인풋필드
		m_trnfBg.Find("InputChat/Placeholder").GetComponent<Text>().text = Config.instance.Dic["A04_TXT_019"];
    }

	/// <summary>
	/// Each button first drops its listeners so its handler is registered once, and
	/// InsertSoundEvent replaces its EventTrigger entries with a single click sound.
	/// </summary>
	private void InitButton()
	{
		//전송
		m_trnfBg.Find("ButtonSending").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("ButtonSending").GetComponent<Button>().onClick.AddListener(() => {
			AllOffDisplay();
			SendChattingMessage();
		});
		InsertSoundEvent(m_trnfBg.Find("ButtonSending"), 1);
		//대상 선택
		m_trnfBg.Find("ButtonChatTarget").GetComponent<Button>().onClick.RemoveAllListeners();
		// Other panels are closed only when the dropdown is about to open; if it is already open,
		// SwitchChatTarget just hides it.
		m_trnfBg.Find("ButtonChatTarget").GetComponent<Button>().onClick.AddListener(() => {
			if ( !m_trnfChatTargetDropdown.gameObject.activeSelf )
			{
				AllOffDisplay();
			}
			SwitchChatTarget();
		});
		InsertSoundEvent(m_trnfBg.Find("ButtonChatTarget"), 1);
		//친구
		m_trnfBg.Find("ImageIconBack/ButtonFriend").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("ImageIconBack/ButtonFriend").GetComponent<Button>().onClick.AddListener(() => {
			// The friend and inventory buttons toggle their panel: a second click closes it,
			// otherwise every panel is closed before this one opens.
			if ( m_bFriendOpen )
			{
				CloseFriendDisplay();
			}
			else
			{
				AllOffDisplay();
				OpenFriendDisplay();
			}
		});
		InsertSoundEvent(m_trnfBg.Find("ImageIconBack/ButtonFriend"), 1);
		//인벤토리
		m_trnfBg.Find("ImageIconBack/ButtonInventory").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfBg.Find("ImageIconBack/ButtonInventory").GetComponent<Button>().onClick.AddListener(() => {
			if ( m_bInventoryOpen )
			{
				CloseInventoryDisplay();
			}
			else
			{
				AllOffDisplay();
				OpenInventoryDisplay();
			}
		});
		InsertSoundEvent(m_trnfBg.Find("ImageIconBack/ButtonInventory"), 1);
	}

	/// <summary>
	/// Wires the left filter tabs 0 to 7 except 5, the target dropdown items 1 to 7 except 6, and
	/// the sub-tabs of the friend and inventory panels. tmpIndex is a fresh copy on each iteration;
	/// the for variable itself is shared, so lambdas capturing i would all see its final value.
	/// </summary>
	private void InitToggle()
	{
		//하단 왼쪽 토글
		for ( int i = 0; i < 8; i++ )
		{
			int tmpIndex = i;

			if ( i == 5 )
			{
				continue;
			}

			if ( i == 7 )
			{
				// Tab 7 is shown only when language chat is enabled, and otherwise gets no
				// listener.
				m_trnfBg.Find("Toggles/Toggle" + tmpIndex).gameObject.SetActive( Config.instance.GameConfig.LanguageChatEnabled );
				if ( !Config.instance.GameConfig.LanguageChatEnabled )
				{
					continue;
				}
			}

			m_trnfBg.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			// A tab turned on closes the side panels and applies its filter; a tab turned off only
			// restyles its label.
			m_trnfBg.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((bool value) => {
				if ( value )
				{
					AllOffDisplay();
					OnChangeLeftToggleValue( tmpIndex );
				}
				else
				{
					OffChangeLeftToggleValue( tmpIndex );
				}
			});
			InsertSoundEvent(m_trnfBg.Find("Toggles/Toggle" + tmpIndex), 1);
		}
		//하단 메시지 보낼 대상
		for ( int i = 1; i <= 7; i++ )
		{
			int tmpIndex = i;

			if ( i == 6 )
			{
				continue;
			}

			if ( i == 7 )
			{
				m_trnfChatTargetDropdown.Find("Items/Item" + tmpIndex).gameObject.SetActive( Config.instance.GameConfig.LanguageChatEnabled );
				if ( !Config.instance.GameConfig.LanguageChatEnabled )
				{
					continue;
				}
			}

			m_trnfChatTargetDropdown.Find("Items/Item" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			// Only on-transitions are handled; turning an item off runs nothing.
			m_trnfChatTargetDropdown.Find("Items/Item" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((bool value) => {
				if ( value )
				{
					OnChangeBottomToggleValue( tmpIndex );
				}
			});
			InsertSoundEvent(m_trnfChatTargetDropdown.Find("Items/Item" + tmpIndex), 1);
		}
		//친구 하위 창
		for ( int i = 0; i < 3; i++ )
		{
			int tmpIndex = i;
			m_trnfFriend.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			m_trnfFriend.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((bool value) => {
				if ( value )
				{
					OnChangeFriendDisplayToggleValue( tmpIndex );
				}
				else
				{
					OffChangeFriendDisplayToggleValue( tmpIndex );
				}
			});
			InsertSoundEvent(m_trnfFriend.Find("Toggles/Toggle" + tmpIndex), 1);
		}
		//인벤토리 하위 창
		for ( int i = 0; i < 2; i++ )
		{
			int tmpIndex = i;
			m_trnfInventory.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
			m_trnfInventory.Find("Toggles/Toggle" + tmpIndex).GetComponent<Toggle>().onValueChanged.AddListener((bool value) => {
				if ( value )
				{
					OnChangeInventoryDisplayToggleValue( tmpIndex );
				}
				else
				{
					OffChangeInventoryDisplayToggleValue( tmpIndex );
				}
			});
			InsertSoundEvent(m_trnfInventory.Find("Toggles/Toggle" + tmpIndex), 1);
		}
	}

	/// <summary>
	/// Records the filter, restyles the tab, rebuilds the visible rows and scrolls to the bottom
	/// once the layout has updated.
	/// </summary>
	private void OnChangeLeftToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nIndex).GetComponent<Toggle>();

		m_nChatFilterIndex = nIndex;
		ChangeLeftToggleLabel( toggle );
		ChattingFilter( (byte)nIndex );
		StartCoroutine(IFixScrollValue());
	}

	private void OffChangeLeftToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfBg.Find("Toggles/Toggle" + nIndex).GetComponent<Toggle>();
		ChangeLeftToggleLabel(toggle);
	}

	/// <summary>
	/// A selected tab label is drawn at size 33 in a dark color with its outline on; an unselected
	/// one is drawn at 30 in a lighter color without outline. resizeTextMaxSize is kept equal to
	/// fontSize.
	/// </summary>
	private void ChangeLeftToggleLabel( Toggle toggle )
	{
		Text label = toggle.transform.Find("Label").GetComponent<Text>();

		if ( toggle.isOn )
		{
			label.fontSize = 33;
			label.resizeTextMaxSize = 33;
			label.color = new Color32(0x6D, 0x3C, 0x1E, 0xFF);

			label.transform.GetComponent<Outline>().enabled = true;
		}
		else
		{
			label.fontSize = 30;
			label.resizeTextMaxSize = 30;
			label.color = new Color32(0xDB, 0xA7, 0x71, 0xFF);

			label.transform.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Public. With no stored chat it returns before touching the display, so the current rows
	/// stay. Otherwise the displayed rows are destroyed and rebuilt from the matching stored chats
	/// in arrival order.
	/// </summary>
	public void ChattingFilter( byte chatType )
	{
		if ( m_chatMessageList.Count <= 0 )
		{
			return;
		}

		List<Chat> filteredChatList = new List<Chat>();
		filteredChatList.Clear();

		if ( chatType == 0  )
		{
			// Filter 0 uses the stored list itself rather than a copy.
			filteredChatList = m_chatMessageList;
		}
		else
		{
			for ( int i = 0; i < m_chatMessageList.Count; i++ )
			{
				// Filter 7 keeps types 2, 3, 4, 6 and 7 together.
				if ( chatType == 7 )
				{
					switch( m_chatMessageList[i].ChatType )
					{
					case 2:
					case 3:
					case 4:
					case 6:
					case 7:
						filteredChatList.Add( m_chatMessageList[i] );
						break;
					}
				}
				else if ( m_chatMessageList[i].ChatType == chatType )
				{

					filteredChatList.Add( m_chatMessageList[i] );
				}
			}
		}

		// Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
		// while this loop runs.
		for ( int i = 0; i < m_trnfChatDisplay.childCount; i++ )
		{
			Destroy( m_trnfChatDisplay.GetChild(i).gameObject );
		}

		for ( int i = 0; i < filteredChatList.Count; i++ )
		{
			// Advertisement chats use their own layout with a join button.
			if ( filteredChatList[i].PartyAdvertisement )
			{
				CreateAdvertisementChat( filteredChatList[i] );
			}
			else
			{
				CatchAndWrite( filteredChatList[i] );
			}
		}
	}

	/// <summary>
	/// Handles a dropdown item turning on. Items 1, 2, 3, 5 and 7 become the send target directly
	/// and update the target button. Item 4 opens the whisper name flow, where s_nChatTargetIndex
	/// becomes 4 in ReceiveWhisperTarget once a name is applied.
	/// </summary>
	private void OnChangeBottomToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfChatTargetDropdown.Find("Items/Item" + nIndex ).GetComponent<Toggle>();

		if ( toggle.isOn )
		{
			switch( nIndex )
			{
			case 5:
				s_nChatTargetIndex = 5;
				ChangeChatTypeText( toggle );
				break;
			case 1:
				s_nChatTargetIndex = 1;
				ChangeChatTypeText( toggle );
				break;
			case 7:
				s_nChatTargetIndex = 7;
				ChangeChatTypeText( toggle );
				break;
			case 2:
				s_nChatTargetIndex = 2;
				ChangeChatTypeText( toggle );
				break;
			case 3:
				s_nChatTargetIndex = 3;
				ChangeChatTypeText( toggle );
				break;
			case 4:
				OpenWhisperPopup();
				break;
			}
		}
	}

	/// <summary>
	/// Copies the chosen item's caption, font size and color onto the target button, then hides the
	/// dropdown.
	/// </summary>
	private void ChangeChatTypeText( Toggle toggle )
	{
		Text toggleText = toggle.transform.Find("ItemLabel").GetComponent<Text>();

		if ( s_nChatTargetIndex == 4 )
		{
			if ( toggle.isOn )
				ReceiveWhisperTarget( s_sWhisperTarget );
		}
		else if ( toggle.isOn )
		{
			m_txtChatTarget.text = toggleText.text;
		}
		m_txtChatTarget.fontSize = toggleText.fontSize;
		m_txtChatTarget.color = toggleText.color;

		m_trnfChatTargetDropdown.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clearing m_bExistWhisperTarget here means a whisper chosen from the opened dropdown shows
	/// the name popup rather than reusing the stored name.
	/// </summary>
	private void SwitchChatTarget()
	{
		m_bExistWhisperTarget = false;
		m_trnfChatTargetDropdown.gameObject.SetActive( !m_trnfChatTargetDropdown.gameObject.activeSelf );
	}

	/// <summary>
	/// Draws one chat as a group row: a clickable sender header, then the message split around its
	/// colored "[...]" link tags. Each text part and link is written through CheckOverflow, so long
	/// content wraps into extra group rows.
	/// </summary>
	private void CatchAndWrite( Chat chat )
	{
		// Matches one encoded link: a color tag with a word-character hex value, a bracketed name
		// and the closing tag, the shape EncapsulateItemName builds.
		var catchWords = "\\<color=#\\w+?\\>\\[.+?\\]\\<\\/color\\>";
		var msg = string.Empty;
		// itemIndex counts the links already paired with ChatItemList entries.
		var itemIndex = 0;
		var chatColor = chat.ChatColorType;
		// Width left on the current row; in "ar", 200 is added to the content width.
		float restWidth = ( Config.instance.Language == "ar" ) ? m_trnfChatDisplay.GetComponent<RectTransform>().rect.width + 200 : m_trnfChatDisplay.GetComponent<RectTransform>().rect.width ;

		// The header is a localized format filled with a nickname and an empty second argument;
		// type 6 leaves the header empty.
		switch ( chat.ChatType )
		{
		case 1://일반
			msg = string.Format( Config.instance.Dic["A04_TXT_002"], chat.SenderNicName, string.Empty );
			break;
		case 2://파티
			msg = string.Format( Config.instance.Dic["A04_TXT_003"], chat.SenderNicName, string.Empty );
			break;
		case 3://파티 홍보
			msg = string.Format( Config.instance.Dic["A04_TXT_004"], chat.SenderNicName, string.Empty );
			break;
		case 4://귓속말
			// For type 4, a whisper sent by this player shows the target's nickname with
			// A04_TXT_005, and a received one shows the sender's nickname with A04_TXT_020.
			if ( chat.SenderAccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId )
			{
				msg = string.Format( Config.instance.Dic["A04_TXT_005"], chat.TargetNicName, string.Empty );
			}
			else
			{
				msg = string.Format( Config.instance.Dic["A04_TXT_020"], chat.SenderNicName, string.Empty );
			}
			break;
		case 5://공지
			msg = string.Format( Config.instance.Dic["A04_TXT_001"], chat.SenderNicName, string.Empty );
			break;
		case 6://아이템
			break;
		case 7://Language
			msg = string.Format( Config.instance.Dic["A04_TXT_027"], chat.SenderNicName, string.Empty );
			break;
		}

		// In "ar" the header is rebuilt as " : ", then the converted text before the first colon,
		// a space and the text after that colon. This relies on the localized header containing a
		// colon.
		if (Config.instance.Language == "ar" && chat.ChatType != 6)
        {
            var senderSplit = msg.Split(':');
            StringBuilder sb = new StringBuilder();
            sb.Append(" : ");
            sb.Append( RTL.Convert( senderSplit[0].Trim(), RTL.NumberFormat.Keep, false ) );
            sb.Append(" ");
            sb.Append( senderSplit[1].Trim() );
            msg = sb.ToString();
        }

		var labelMatches = Regex.Matches (chat.Message, catchWords);

		// arabicTrnf keeps the sender label so that, at the end, it can be moved behind the
		// message parts of this first group.
		m_trnfChatGroup = CreateChatUnit( m_objChatGroup, m_trnfChatDisplay, "ChatGroup" );
        RectTransform arabicTrnf;
		m_trnfChatMember = arabicTrnf = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatSender" );
		m_trnfChatMember.GetComponent<Text>().color = GetColor32( chatColor );
		m_trnfChatMember.GetComponent<Text>().text = msg;
		// The header's width is taken off the row before any message part is placed.
		restWidth -= m_trnfChatMember.GetComponent<Text>().preferredWidth;
		m_trnfChatMember.GetComponent<Text>().raycastTarget = true;
		// The sender label gets a Button at runtime, so a click raises InquiryCharacter with the
		// sender's id.
		Button btn = m_trnfChatMember.gameObject.AddComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener ( 
			() => {
				InquiryCharacter(chat.SenderAccountHeroId);
			}
		);

		// With no capture groups, Regex.Split yields the text between links, one part more than
		// there are matches, so part i is drawn before link i. Example: "hi " + link + " ok" gives
		// parts "hi " and " ok" with one match, drawn as "hi ", the link, then " ok".
		string[] parts = Regex.Split(chat.Message, catchWords);

		for ( int i = 0; i < parts.Length; i++ )
		{
			// Whitespace-only parts draw nothing.
			if ( parts[i].Trim().Length > 0 )
			{
				m_trnfChatMember = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatMsg" );
				m_trnfChatMember.GetComponent<Text>().color = GetColor32( chatColor );
				restWidth = CheckOverflow( parts[i], restWidth, null, chat.SenderAccountHeroId );
			}

			if ( i < labelMatches.Count )
			{
				// Links take ChatItemList entries in order through itemIndex; a match beyond the
				// list's length is drawn as plain text.
				if (itemIndex < chat.ChatItemList.Length)
				{
					// For type 6 chats whose first item isn't type 3, links take the chat color
					// and get a click-sound trigger. Other links take the color from their own tag
					// via HaxColorToColor32 and play the sound inside the click handler.
					if (chat.ChatType == 6 && chat.ChatItemList[0] != null && chat.ChatItemList[0].type != 3)
					{
						string item = DecapsulateItemName( labelMatches[i].Value );
						m_trnfChatMember = CreateChatUnit( m_objItemMsg, m_trnfChatGroup, "ItemMsg" );
						m_trnfChatMember.GetComponent<Text>().color = GetColor32( chatColor );
						// tmpIndex freezes itemIndex for the handler, since itemIndex advances
						// before any click happens.
						int tmpIndex = itemIndex;
						m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
						m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
							() =>
							{
								OpenInfoPopup(chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId);
							}
						);
						InsertSoundEvent(m_trnfChatMember.transform, 1);
						// Passing the chat item makes any wrapped continuation of a long link name
						// a clickable ItemMsg too.
						restWidth = CheckOverflow( item, restWidth, chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId );
						itemIndex++;
					}
					else
					{
						string item = DecapsulateItemName( labelMatches[i].Value );
						var color = HaxColorToColor32( labelMatches[i].Value );
						m_trnfChatMember = CreateChatUnit( m_objItemMsg, m_trnfChatGroup, "ItemMsg" );
						m_trnfChatMember.GetComponent<Text>().color = color;
						int tmpIndex = itemIndex;
						m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
						m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
							() =>
							{
								OpenInfoPopup( chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId );
								PlaySound( "BTN" );
							}
						);
						restWidth = CheckOverflow( item, restWidth, chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId );
						itemIndex++;
					}
				}
				else
				{
					m_trnfChatMember = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatMsg" );
					m_trnfChatMember.GetComponent<Text>().color = GetColor32( chatColor );
					restWidth = CheckOverflow( labelMatches[i].Value, restWidth, null, chat.SenderAccountHeroId );
				}
			}
		}

		// The shared row fields are cleared once the chat has been drawn.
		m_trnfChatGroup = null;
		m_trnfChatMember = null;

        // SetAsLastSibling moves the sender label to the end of the first group, so in that
        // group's layout it follows the message parts.
        if(Config.instance.Language == "ar" && arabicTrnf != null)
            arabicTrnf.SetAsLastSibling();
    }

	/// <summary>
	/// Places one plain message directly under the display content with zeroed offsets, outside any
	/// group row.
	/// </summary>
	private void CreateChatUnit( string sMessage, Color32 color )
	{
		GameObject objChat = Instantiate( m_objChatMsg );
		RectTransform trnfChat = objChat.GetComponent<RectTransform>();
		trnfChat.SetParent( m_trnfChatDisplay );
		trnfChat.name = "ChatMsg";
		trnfChat.anchoredPosition3D = Vector3.zero;
		trnfChat.offsetMin = Vector2.zero;
		trnfChat.offsetMax = Vector2.zero;
		trnfChat.localScale = Vector3.one;
		trnfChat.localRotation = Quaternion.Euler(Vector3.zero);
		objChat.GetComponent<Text>().color = color;
		objChat.GetComponent<Text>().text = sMessage;
	}
	/// <summary>
	/// Draws a party advertisement: a sender row with the A04_TXT_002 header whatever the chat
	/// type, the message text, then a link unit colored with ColorUtility.GetColor32(6) that raises
	/// JoinPartyEvent. System message 34 follows it when that message exists.
	/// </summary>
	private void CreateAdvertisementChat( Chat chat )
	{
		var msg = string.Empty;
		var chatColor = chat.ChatColorType;

		msg = string.Format (Config.instance.Dic ["A04_TXT_002"], chat.SenderNicName, string.Empty);
		m_trnfChatGroup = CreateChatUnit (m_objChatGroup, m_trnfChatDisplay, "ChatGroup");
		m_trnfChatMember = CreateChatUnit (m_objChatMsg, m_trnfChatGroup, "ChatSender");
		m_trnfChatMember.GetComponent<Text> ().color = GetColor32(chatColor);
		m_trnfChatMember.GetComponent<Text> ().text = msg;

		m_trnfChatMember = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatMsg" );
		// The int and long arguments select the dungeon overload of CheckOverflow. Its width is
		// the full content width, not the width left after the header.
		CheckOverflow (chat.Message, m_trnfChatDisplay.GetComponent<RectTransform> ().rect.width, chat.DungeonType, chat.DungeonInstanceId);

		m_trnfChatMember = CreateChatUnit( m_objItemMsg, m_trnfChatGroup, "ItemMsg" );
		m_trnfChatMember.GetComponent<Text>().color = ColorUtility.GetColor32(6);
		m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfChatMember.GetComponent<Button>().onClick.AddListener (
			() => {
				JoinPartyEvent( 2, chat.DungeonType, chat.DungeonInstanceId );
			}
		);

		// The system message text is written into the join link unit created just above, so that
		// text is clickable, and any rows it wraps into are join links too.
		SystemMessage sysMsg = Config.instance.SystemMessageList.Find(id => id.MessageId == 34);

		if ( sysMsg != null )
		{
			CheckOverflow(sysMsg.Description, m_trnfChatDisplay.GetComponent<RectTransform>().rect.width, chat.DungeonType, chat.DungeonInstanceId);
		}
	}

	/// <summary>
	/// Clones a prefab under trnfParent and resets position, rotation and scale. SetParent keeps
	/// the world transform by default, so this reset is what places the clone in its new parent's
	/// local space.
	/// </summary>
	private RectTransform CreateChatUnit( GameObject objUnit, Transform trnfParent, string sName )
	{
		GameObject objUnitCopy = Instantiate( objUnit );
		RectTransform rectUnitCopy = objUnitCopy.GetComponent<RectTransform>();
		rectUnitCopy.transform.SetParent( trnfParent );
		rectUnitCopy.anchoredPosition3D = Vector3.zero;
		rectUnitCopy.name = sName;
		rectUnitCopy.rotation = Quaternion.identity;
		rectUnitCopy.localScale = Vector3.one;

		return rectUnitCopy;
	}

	/// <summary>
	/// Removes the first opening color tag and the first closing tag, along with any other copies
	/// of the same text. Example: "&lt;color=#FF0000FF&gt;[Sword]&lt;/color&gt;" gives "[Sword]".
	/// Callers pass catchWords matches, which contain both tags.
	/// </summary>
	private string DecapsulateItemName( string sCapsule )
	{
		string sColorTag1 = "<color=#\\w+?>";
		string sColorTag2 = "<\\/color>+?";
		Match m;

		m = Regex.Match(sCapsule, sColorTag1);
		sCapsule = sCapsule.Replace(m.Value, string.Empty);
		m = Regex.Match(sCapsule, sColorTag2);
		sCapsule = sCapsule.Replace(m.Value, string.Empty);

		return sCapsule;
	}

	/// <summary>
	/// Fills m_trnfChatMember one character at a time while its preferred width stays under
	/// fRestWidth minus 20. At the limit, the rest moves to a new group row in a fresh unit of the
	/// same kind, measured by a recursive call against the full content width, one level per extra
	/// row. Example: with 600 available, characters are added until the unit is 580 wide. Because
	/// the check runs before each append, the last character can pass that margin. Returns
	/// fRestWidth, which is the full width after a wrap.
	/// </summary>
	private float CheckOverflow( string sChat, float fRestWidth, int nDungeonType, long nInstanceId )
	{
		var msg = string.Empty;
		var restWidth = fRestWidth;
		Text tempText = m_trnfChatMember.GetComponent<Text>();
		tempText.text = msg;

		for ( int i = 0; i < sChat.Length; i++ )
		{
			if ( tempText.preferredWidth < fRestWidth - 20 )
			{
				msg += sChat.Substring( i, 1 );
				tempText.text = msg;
				restWidth = fRestWidth - tempText.preferredWidth;
			}
			else
			{
				string restChat = sChat.Substring( i, sChat.Length - i );
				Color oldColor = m_trnfChatMember.GetComponent<Text>().color;
				m_trnfChatGroup = CreateChatUnit( m_objChatGroup, m_trnfChatDisplay, "ChatGroup" );
				// The unit kind is chosen by name: "ChatMsg" continues as plain text, and anything
				// else continues as a join link with the same dungeon arguments.
				if ( m_trnfChatMember.name == "ChatMsg" )
				{
					m_trnfChatMember = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatMsg" );
				}
				else
				{
					m_trnfChatMember = CreateChatUnit( m_objItemMsg, m_trnfChatGroup, "ItemMsg" );
					m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
					m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
						() => {
							JoinPartyEvent( 2, nDungeonType, nInstanceId );
						}
					);
					InsertSoundEvent(m_trnfChatMember.transform, 1);
				}
				m_trnfChatMember.GetComponent<Text>().color = oldColor;
				fRestWidth = m_trnfChatDisplay.GetComponent<RectTransform>().rect.width;
				restWidth = CheckOverflow( restChat, fRestWidth, nDungeonType, nInstanceId );
				break;
			}
		}

		return fRestWidth;
	}

	/// <summary>
	/// The same filling loop with a 50-unit margin, but the break moves back to the last ASCII
	/// space or ideographic space (U+3000) in the filled text, so words stay whole when a space
	/// exists. Returns the width still free on the last row; CatchAndWrite passes it to the next
	/// part, so later parts continue on that row.
	/// </summary>
	private float CheckOverflow( string sChat, float fRestWidth, PDChatItem pdChatItem, int nSenderHeroId )
	{
		var msg = string.Empty;
		var restWidth = fRestWidth;
		Text tempText = m_trnfChatMember.GetComponent<Text>();
		tempText.text = msg;

		for ( int i = 0; i < sChat.Length; i++ )
		{
			if ( tempText.preferredWidth < fRestWidth - 50 )
			{
				msg += sChat.Substring( i, 1 );
				tempText.text = msg;
				restWidth = fRestWidth - tempText.preferredWidth;
			}
			else
			{
                bool isFound = false;

                // At this point the unit's text equals msg, the first i characters of sChat.
                // Example: with "hello wor" filled, the space at index 5 gives i = 6, msg is cut
                // to "hello", and the next row starts with "wor" at index 6. With no space, the
                // break stays at i.
                for (int j = tempText.text.Length - 1; j >= 0; j--)
                {
                    if (tempText.text[j].CompareTo(' ') == 0 ||
                        tempText.text[j].CompareTo('　') == 0)
                    {
                        isFound = true;
                        i = j + 1;
                        break;
                    }
                }
                  
                if(isFound)
                {
                    msg = msg.Substring(0, i - 1);
                    tempText.text = msg;
                }
              

				string restChat = sChat.Substring( i, sChat.Length - i );
				Color oldColor = m_trnfChatMember.GetComponent<Text>().color;
				m_trnfChatGroup = CreateChatUnit( m_objChatGroup, m_trnfChatDisplay, "ChatGroup" );
				// A null item continues as plain text; an item makes the continuation an ItemMsg
				// that opens the same info popup.
				if ( pdChatItem == null)
				{
					m_trnfChatMember = CreateChatUnit( m_objChatMsg, m_trnfChatGroup, "ChatMsg" );
				}
				else
				{
					m_trnfChatMember = CreateChatUnit( m_objItemMsg, m_trnfChatGroup, "ItemMsg" );
					m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
					m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
						() => {
							OpenInfoPopup( pdChatItem, nSenderHeroId );
						}
					);
				}
				m_trnfChatMember.GetComponent<Text>().color = oldColor;
				fRestWidth = m_trnfChatDisplay.GetComponent<RectTransform>().rect.width;
				restWidth = CheckOverflow( restChat, fRestWidth, pdChatItem, nSenderHeroId );
				break;
			}
		}

		return restWidth;
	}

	/// <summary>
	/// Appends the link text padded with spaces and records its name; a link that would push the
	/// field past characterLimit is dropped. m_bBlockCycle is set before the assignment so the
	/// change listener doesn't treat the new link as a broken one.
	/// </summary>
	private void InsertItemName( CItem citem, int nType )
	{
		string sName = EncapsulateItemName( citem, nType );

		if ( m_inputField.text.Length + sName.Length > m_inputField.characterLimit )
		{
			return;
		}

		m_bBlockCycle = true;
		m_inputField.text = m_inputField.text + " " + sName + " ";
		m_sItemNameList.Add( sName );
	}

	/// <summary>
	/// Keeps item links whole against edits. If the text got shorter, links are matched in order,
	/// and each found occurrence loses its first character in a working copy, so duplicate names
	/// each need their own occurrence; the first link not found is the one the edit hit. That
	/// link's last occurrence is cut from the previous text, its entries leave both lists, and the
	/// field is reset. Example: "a [X] b [Y]" with a backspace on the final "]" loses [Y] and gives
	/// "a [X] b ".
	/// </summary>
	private void CheckItemName( string sMessage )
	{
		int nBanIndex;
		if ( sMessage.Length < m_sPreText.Length )
		{
			nBanIndex = -1;

			for ( int i = 0; i < m_sItemNameList.Count; i++ )
			{
				if ( Config.instance.Language == "ar" )
				{
					// In "ar" the links are "<#n>" tokens, so token n is searched for instead of
					// the stored name.
					if ( sMessage.Contains( "<#" + i + ">" ) )
					{
						sMessage = sMessage.Remove( sMessage.IndexOf( "<#" + i + ">", 0 ), 1 );
					}
					else 
					{
						nBanIndex = i;
						break;
					}
				}
				else if ( sMessage.Contains( m_sItemNameList[i] ) )
				{
					sMessage = sMessage.Remove( sMessage.IndexOf( m_sItemNameList[i], 0 ), 1 );
				}
				else 
				{
					nBanIndex = i;
					break;
				}
			}

			// No link was hit, so a plain deletion is accepted.
			if ( nBanIndex == -1 )
			{
				return;
			}

			m_bBlockCycle = true;
			if ( Config.instance.Language == "ar" )
			{
				if( m_sPreText.LastIndexOf("<#" + nBanIndex + ">") > -1 )
					m_sPreText = m_sPreText.Remove( m_sPreText.LastIndexOf("<#" + nBanIndex + ">"), ("<#" + nBanIndex + ">").Length );
			}
			else
				m_sPreText = m_sPreText.Remove( m_sPreText.LastIndexOf(m_sItemNameList[nBanIndex]), m_sItemNameList[nBanIndex].Length );
			Debug.Log("m_sPreText : " + m_sPreText);
			m_sItemNameList.RemoveAt( nBanIndex );
			m_chatItemList.RemoveAt( nBanIndex );
			// Later tokens are renumbered down by one so token numbers keep matching list
			// positions. Example: with <#0>, <#1> and <#2> and <#1> removed, <#2> becomes <#1>.
			if ( Config.instance.Language == "ar" )
			{
				for ( int k = nBanIndex; k < m_sItemNameList.Count; k++ )
				{
					m_sPreText = m_sPreText.Replace( "<#" + (k + 1) + ">", "<#" + k + ">" );
					m_sItemNameList[k] = "<#" + k + ">";
				}
			}
			m_inputField.text = m_sPreText;
		}
		else
		{
			// For edits that keep or grow the length, every link must still be present. Otherwise,
			// as when a character is typed inside a link, the field is reset to the previous text.
			int nBanCount = 0;
			for ( int i = 0; i < m_sItemNameList.Count; i++ )
			{
				if ( sMessage.Contains( m_sItemNameList[i] ) )
				{
					sMessage = sMessage.Remove( sMessage.IndexOf( m_sItemNameList[i], 0 ), 1 );
					nBanCount++;
				}
			}

			if ( nBanCount == m_sItemNameList.Count )
			{
				return;
			}

			m_bBlockCycle = true;
			m_inputField.text = m_sPreText;
		}
	}

	private void FixMemberMessage()
	{
		m_sPreText = m_inputField.text;
	}

	/// <summary>
	/// Waits for the end of the frame so the layout includes the new rows before snapping; 0 is the
	/// bottom of a vertical ScrollRect.
	/// </summary>
	private IEnumerator IFixScrollValue()
	{
		yield return new WaitForEndOfFrame();
		m_scrollRect.verticalNormalizedPosition = 0f;
	}

	/// <summary>
	/// Mirrors a ScrollSnap page change onto the page-indicator toggle of m_trnfNowDisplay,
	/// ignoring a repeat of the current page.
	/// </summary>
	private void OnSettingScrollSnap( int nPage )
	{
		if ( m_nNowPage != nPage )
		{
			m_trnfNowDisplay.Find( "CircleGroup/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
			m_nNowPage = nPage;
		}
	}

	/// <summary>
	/// Hides both side panels and the dropdown and clears the open flags; unlike the Close methods,
	/// it leaves the panels' tab toggles as they were.
	/// </summary>
	private void AllOffDisplay()
	{
		m_trnfFriend.gameObject.SetActive( false );
		m_trnfInventory.gameObject.SetActive( false );
		m_bFriendOpen = false;
		m_bInventoryOpen = false;
		m_trnfChatTargetDropdown.gameObject.SetActive( false );
	}

	/// <summary>
	/// A gear counts as blessed when its five bless stats add up to more than 0.
	/// </summary>
	private bool GetIsBlessed( HeroGear heroGear )
	{
		if ( heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical > 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Wraps contents in a rich-text color tag for the listed color types; any other type returns
	/// an empty string and drops the contents. The comparison rows pass 6 or 8.
	/// </summary>
	private string CoverColorToString( int nColorType, string sContents )
	{
		string sColored = string.Empty;

		switch ( nColorType )
		{
		case 1://white
			sColored = "<color=#FFFFFFFF>" + sContents + "</color>";
			break;
		case 4://brown
			sColored = "<color=#DBA771FF>" + sContents + "</color>";
			break;
		case 5://yellow
			sColored = "<color=#FFD52CFF>" + sContents + "</color>";
			break;
		case 6://green
			sColored = "<color=#74E521FF>" + sContents + "</color>";
			break;
		case 8://red
			sColored = "<color=#FF0000FF>" + sContents + "</color>";
			break;
		case 9://blue
			sColored = "<color=#10D5FFFF>" + sContents + "</color>";
			break;
		case 10://orange
			sColored = "<color=#FF7200FF>" + sContents + "</color>";
			break;
		case 17:
			sColored = "<color=#FF64B8FF>" + sContents + "</color>";
			break;
		}

		return sColored;
	}

	/// <summary>
	/// Returns the bare hex value for color types 4, 6 and 8, and an empty string for any other
	/// type; the value fills the color slot of the A03_TXT_209 and A03_TXT_210 formats.
	/// </summary>
	private string GetHaxColor( int nColorType )
	{
		string sColor = string.Empty;

		switch ( nColorType )
		{
		case 4://brown
			sColor = "DBA771FF";
			break;
		case 6://green
			sColor = "74E521FF";
			break;
		case 8://red
			sColor = "FF0000FF";
			break;
		}

		return sColor;
	}

	/// <summary>
	/// Unlisted color types fall back to opaque white.
	/// </summary>
	private Color32 GetColor32( int nColorType )
	{
		Color32 color = new Color32(255,255,255,255);

		switch ( nColorType )
		{
		case 1://white
			color = new Color32(255,255,255,255);
			break;
		case 4://brown
			color = new Color32(219,167,113,255);
			break;
		case 5://yellow
			color = new Color32(255,213,44,255);
			break;
		case 6://green
			color = new Color32(116,229,33,255);
			break;
		case 7://pink
			color = new Color32(252,41,255,255);
			break;
		case 8://red
			color = new Color32(255,0,0,255);
			break;
		case 9://blue
			color = new Color32(16,213,255,255);
			break;
		case 10://orange
			color = new Color32(255,114,0,255);
			break;
		case 17:
			color = new Color32(255,100,184,255);
			break;
		case 18:
            color = new Color32(0, 255, 191, 255);
            break;
		}

		return color;
	}

	/// <summary>
	/// Reads the first "#" plus word characters from a link's color tag and maps known hex values,
	/// some in both 6- and 8-digit form. Example: "&lt;color=#FF7200FF&gt;[...]" gives
	/// (255,114,0,255). An unknown value leaves the default Color32, whose four channels are 0, so
	/// the link is drawn transparent.
	/// </summary>
	private Color32 HaxColorToColor32( string sCapsule )
	{
		Color32 color = new Color32();
		string colortag = "#\\w+";
		Match m;

		m = Regex.Match(sCapsule, colortag);
		switch ( m.Value )
		{
		case "#FFFFFFFF":
		case "#FFFFFF"  :
			color = new Color32(255,255,255,255);
			break;
		case "#DBA771FF":
			color = new Color32(219,167,113,255);
			break;
		case "#FFD52CFF":
			color = new Color32(255,213,44,255);
			break;
		case "#74E521FF":
		case "#74E521" :
			color = new Color32(116,229,33,255);
			break;
		case "#FC29FFFF":
		case "#FC29FF":
			color = new Color32(252,41,255,255);
			break;
		case "#FF0000FF":
			color = new Color32(255,0,0,255);
			break;
		case "#10D5FFFF":
		case "#10D5FF":
			color = new Color32(16,213,255,255);
			break;
		case "#FF7200FF":
		case "#FF7200":
			color = new Color32(255,114,0,255);
			break;
		case "#FF64B8FF":
			color = new Color32(255,100,184,255);
			break;
		}

		return color;
	}

	/// <summary>
	/// Replaces every trigger on the target's EventTrigger with one PointerClick entry, so repeated
	/// calls don't stack sounds. Type 1 plays "BTN", type 2 plays "CHK", and any other type adds an
	/// entry with no listener. The target must carry an EventTrigger component.
	/// </summary>
	private void InsertSoundEvent( Transform trnf, int nType )
	{
		EventTrigger.Entry eventEntry = new EventTrigger.Entry();
		eventEntry.callback.RemoveAllListeners();
		eventEntry.eventID = EventTriggerType.PointerClick;

		switch( nType )
		{
		case 1:
			eventEntry.callback.AddListener( PlayButtonSound );
			break;
		case 2:
			eventEntry.callback.AddListener( PlayToggleSound );
			break;
		}

		trnf.GetComponent<EventTrigger>().triggers.Clear();
		trnf.GetComponent<EventTrigger>().triggers.Add( eventEntry );
	}

	private void PlayButtonSound( BaseEventData data )
	{
		PlaySound("BTN");
	}

	private void PlayToggleSound( BaseEventData data )
	{
		PlaySound("CHK");
	}

	/// <summary>
	/// Writes a gear's tier label. A null transform is ignored, and gear missing from GearList or
	/// marked ultimate gets an empty label. Otherwise the tier text is white with an outline, which
	/// is added when absent; the settings are applied after the check so an existing outline gets
	/// the same values.
	/// </summary>
	private void SetTierTextColor(Transform trText, HeroGear heroGear)
	{
		if (trText == null)
		{
			return;
		}

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		if (gear == null || gear.IsUltimateGear)
		{
			trText.GetComponent<Text>().text = string.Empty;
			return;
		}

		Text tierText = trText.GetComponent<Text>();
		tierText.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
		tierText.color = new Color32(255,255,255,255);
		Outline outline = trText.GetComponent<Outline>();

		if ( outline == null )
		{
			outline = trText.gameObject.AddComponent<Outline>();
			outline.effectColor = new Color32(44,40,37,255);
			outline.effectDistance = new Vector2(1, -1);
			outline.useGraphicAlpha = true;
		}

		outline.effectColor = new Color32(44,40,37,255);
		outline.effectDistance = new Vector2(1, -1);
		outline.useGraphicAlpha = true;

		trText.gameObject.SetActive(true);
	}

	//친구 & 파티
	private void OpenFriendDisplay()
	{
		if ( !m_bCreateFriend )
		{
			FindFriend ( 1 );
			FindFriend ( 2 );
			m_bCreateFriend = true;
			m_scrollSnap = m_trnfFriendContent.parent.parent.GetComponent<ScrollSnap>();
			// Guarded by m_bCreateFriend, so the handler is added once.
			m_scrollSnap.onPageChange += OnSettingScrollSnap;
		}
		else
		{
			m_trnfNowDisplay = m_trnfFriend;
			m_trnfCircleGroup = m_trnfFriend.Find( "CircleGroup" );
			m_trnfFriend.gameObject.SetActive(true);
			m_trnfFriend.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
			m_bFriendOpen = true;
		}
	}
	/// <summary>
	/// SetAllTogglesOff fires the tabs' off listeners, which restyle their labels, and lets the
	/// next opening's isOn = true fire the on listener again.
	/// </summary>
	private void CloseFriendDisplay()
	{
		m_trnfFriend.gameObject.SetActive(false);
		m_trnfFriend.Find("Toggles").GetComponent<ToggleGroup>().SetAllTogglesOff();
		m_bFriendOpen = false;
	}
	//인벤토리
	private void OpenInventoryDisplay()
	{
		// The inventory snapshot and its slots are built once for this component, and both the
		// equipped and the inventory scrolls feed OnSettingScrollSnap.
		if ( !m_bCreateItem )
		{
			FindItem();
			CreateGear();
			CreateInventory( 20 );
			m_bCreateItem = true;
			m_scrollSnap = m_trnfEquippedContent.parent.parent.GetComponent<ScrollSnap>();
			m_scrollSnap.onPageChange += OnSettingScrollSnap;
			m_scrollSnap = m_trnfInventoryContent.parent.parent.GetComponent<ScrollSnap>();
			m_scrollSnap.onPageChange += OnSettingScrollSnap;
		}

		// After CloseInventoryDisplay the tabs are off, so selecting Toggle0 fires the
		// equipped-tab listener; after AllOffDisplay, a tab that is still on fires nothing here.
		m_trnfNowDisplay = m_trnfInventory;
		m_trnfCircleGroup = m_trnfInventory.Find( "CircleGroup" );
		m_trnfInventory.gameObject.SetActive(true);
		m_trnfInventory.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
		m_bInventoryOpen = true;
	}
	private void CloseInventoryDisplay()
	{
		m_trnfInventory.gameObject.SetActive(false);
		m_trnfInventory.Find("Toggles").GetComponent<ToggleGroup>().SetAllTogglesOff();
		m_bInventoryOpen = false;
	}
	//props
	public void OnChangeFriendDisplayToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfFriend.Find("Toggles/Toggle" + nIndex ).GetComponent<Toggle>();
		m_nFriendDisplayIndex = nIndex;

		ChangeBottomDisplayToggleLabel( toggle );

		switch( nIndex )
		{
		case 0:
			Transform trnfContentFriend = m_trnfFriendContent;
			CheckPageCount( m_trnfFriendContent );
			// Friend cards are laid out five per page: card i sits in page i/5 at slot i%5, so
			// card 7 is page 1, slot 2. Cards past the friend count are hidden.
			for ( int i = 0; i < m_nFriendCardCount; i++ )
			{
				if ( i < m_friendList.Count )
				{
					AssembleFriendCard( trnfContentFriend.GetChild(i/5).GetChild(i%5), m_friendList[i] );
					trnfContentFriend.GetChild(i/5).GetChild(i%5).gameObject.SetActive(true);
				}
				else
				{
					trnfContentFriend.GetChild(i/5).GetChild(i%5).gameObject.SetActive(false);
				}
			}
			m_trnfFriendContent.parent.parent.gameObject.SetActive(true);
			m_trnfPartyContent.parent.parent.gameObject.SetActive(false);
			break;
		case 1:
			Transform trnfContentParty = m_trnfPartyContent;
			// The party tab has a single page, so every page indicator is hidden.
			for ( int i = 0; i < m_trnfCircleGroup.childCount; i++ )
			{
				m_trnfCircleGroup.GetChild( i ).gameObject.SetActive( false );
			}
			int nMember = 0;
			// nMember walks the party list and skips the player's own entry, so cards hold the
			// other members in list order. Example: members A, self, B give card 0 = A and card 1
			// = B. When there was no party at panel build time, m_nPartyCardCount is 0 and MyParty
			// is not read.
			for ( int i = 0; i < m_nPartyCardCount; i++ )
			{
				while ( nMember < Config.instance.SelectedPlayCharacter.MyParty.MemberCount && Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList[nMember].AccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId )
				{
					nMember++;
				}
				if ( nMember < Config.instance.SelectedPlayCharacter.MyParty.MemberCount )
				{
					AssemblePartyMemberCard( trnfContentParty.GetChild(0).GetChild(i), Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList[nMember] );
					trnfContentParty.GetChild(0).GetChild(i).gameObject.SetActive(true);
					nMember++;
				}
				else
				{
					trnfContentParty.GetChild(0).GetChild(i).gameObject.SetActive(false);
				}
			}
			m_trnfFriendContent.parent.parent.gameObject.SetActive(false);
			m_trnfPartyContent.parent.parent.gameObject.SetActive(true);
			break;
		case 2:
			break;
		}
	}

	public void OffChangeFriendDisplayToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfFriend.Find( "Toggles/Toggle" + nIndex ).GetComponent<Toggle>();
		ChangeBottomDisplayToggleLabel( toggle );
	}

	/// <summary>
	/// Public handler for the inventory tabs: 0 shows equipped gear and 1 the inventory pages, each
	/// followed by a page-indicator refresh.
	/// </summary>
	public void OnChangeInventoryDisplayToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfInventory.Find( "Toggles/Toggle" + nIndex ).GetComponent<Toggle>();
		m_nInvenDisplayIndex = nIndex;

		ChangeBottomDisplayToggleLabel( toggle );

		switch( nIndex )
		{
		case 0:
			m_trnfEquippedContent.parent.parent.gameObject.SetActive(true);
			m_trnfInventoryContent.parent.parent.gameObject.SetActive(false);
			CheckPageCount(m_trnfEquippedContent);
			break;
		case 1:
			m_trnfEquippedContent.parent.parent.gameObject.SetActive(false);
			m_trnfInventoryContent.parent.parent.gameObject.SetActive(true);
			CheckPageCount(m_trnfInventoryContent);
			break;
		}
	}

	public void OffChangeInventoryDisplayToggleValue( int nIndex )
	{
		Toggle toggle = m_trnfInventory.Find( "Toggles/Toggle" + nIndex ).GetComponent<Toggle>();
		ChangeBottomDisplayToggleLabel( toggle );
	}

	/// <summary>
	/// Changes colors and outline only; unlike ChangeLeftToggleLabel, it leaves the font size
	/// alone.
	/// </summary>
	public void ChangeBottomDisplayToggleLabel( Toggle toggle )
	{
		Text label = toggle.transform.Find("Label").GetComponent<Text>();

		if ( toggle.isOn )
		{
			label.color = new Color32(0x6D, 0x3C, 0x1E, 0xFF);

			label.GetComponent<Outline>().enabled = true;
		}
		else
		{
			label.color = new Color32(0xDB, 0xA7, 0x71, 0xFF);

			label.GetComponent<Outline>().enabled = false;
		}
	}

	/// <summary>
	/// Shows each page that has children, then shows indicator i only when page i exists and is
	/// non-empty. Example: pages with 20, 5 and 0 children and five indicators leave indicators 0
	/// and 1 on.
	/// </summary>
	private void CheckPageCount( Transform trnfContent )
	{
		for ( int i = 0; i < trnfContent.childCount; i++ )
		{
			if ( trnfContent.GetChild( i ).childCount > 0 )
			{
				trnfContent.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				trnfContent.GetChild(i).gameObject.SetActive(false);
			}
		}

		for ( int i = 0; i < m_trnfCircleGroup.childCount; i++ )
		{
			if ( trnfContent.childCount > i )
			{
				if ( trnfContent.GetChild( i ).childCount > 0 )
				{
					m_trnfCircleGroup.GetChild( i ).gameObject.SetActive( true );
				}
				else
				{
					m_trnfCircleGroup.GetChild( i ).gameObject.SetActive( false );
				}
			}
			else
			{
				m_trnfCircleGroup.GetChild( i ).gameObject.SetActive( false );
			}
		}
	}

	//이하 인벤토리 코드
	private void FindItem()
	{
		// Copies the equipped gear and inventory slot references used by CreateGear and
		// CreateInventory.
		m_equippedGearList.Clear();
		for ( int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++ )
		{
			m_equippedGearList.Add( Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i].HeroGear );
		}

		m_invenSlotList.Clear();
		for ( int i = 0; i < Config.instance.SelectedPlayCharacter.InventoryList.Count; i++ )
		{
			m_invenSlotList.Add( Config.instance.SelectedPlayCharacter.InventoryList[i] );
		}
	}

	/// <summary>
	/// Builds one slot per equipped gear, all in the first page. A click checks the encoded length
	/// against characterLimit, adds a chat item only when the name list is at least as long as the
	/// item list, then inserts the link, which keeps the two lists index-aligned.
	/// </summary>
	private void CreateGear()
	{
		for ( int i = 0; i < m_equippedGearList.Count; i++ )
		{
			GameObject objInvenItem = Instantiate( m_objInvenItem );
			RectTransform rectInvenItem = objInvenItem.GetComponent<RectTransform>();
			rectInvenItem.SetParent( m_trnfEquippedContent.GetChild(0) );
			rectInvenItem.name = "ChatInvenItem" + i;
			rectInvenItem.anchoredPosition3D = Vector3.zero;
			rectInvenItem.offsetMin = Vector2.zero;
			rectInvenItem.offsetMax = Vector2.zero;
			rectInvenItem.localScale = Vector3.one;
			rectInvenItem.localRotation = Quaternion.Euler(Vector3.zero);

			AssembleGear( m_equippedGearList[i], rectInvenItem, true );

			int tmpIndex = i;
			objInvenItem.GetComponent<Button>().onClick.AddListener( 
				() => {
					HeroGear heroGear = m_equippedGearList[tmpIndex];
					if ( m_inputField.text.Length + EncapsulateItemName( heroGear, 1 ).Length > m_inputField.characterLimit )
					{
						return;
					}
					if ( m_sItemNameList.Count >= m_chatItemList.Count )
					{
						PDChatItem pdChatItem = new PDChatItem();
						pdChatItem = AssembleChatItem( m_equippedGearList[tmpIndex], 1 );
						m_chatItemList.Add( pdChatItem );
					}
					InsertItemName( m_equippedGearList[tmpIndex], 1 );
					PlaySound("BTN");
				}
			);
		}
	}

	/// <summary>
	/// Builds one slot per inventory entry, nMaxSlotCount per page: with 20, entry 45 lands in page
	/// 2. Slot type 1 is drawn as gear and type 2 as an item, and the page nodes must already exist
	/// under the content. Clicks follow the same length check and list rule as CreateGear.
	/// </summary>
	private void CreateInventory( int nMaxSlotCount )
	{
		for ( int i = 0; i < m_invenSlotList.Count; i++ )
		{
			GameObject objInvenItem = Instantiate( m_objInvenItem );
			RectTransform rectInvenItem = objInvenItem.GetComponent<RectTransform>();
			rectInvenItem.SetParent( m_trnfInventoryContent.GetChild(i/nMaxSlotCount) );
			rectInvenItem.name = "ChatInvenItem" + i;
			rectInvenItem.anchoredPosition3D = Vector3.zero;
			rectInvenItem.offsetMin = Vector2.zero;
			rectInvenItem.offsetMax = Vector2.zero;
			rectInvenItem.localScale = Vector3.one;
			rectInvenItem.localRotation = Quaternion.Euler(Vector3.zero);

			int tmpIndex = i;
			if ( m_invenSlotList[i].SlotItemType == 1 )
			{
				AssembleGear( (HeroGear)m_invenSlotList[i].SlotItem, rectInvenItem, false );
			}
			else if ( m_invenSlotList[i].SlotItemType == 2 )
			{
				AssembleItem( (HeroItem)m_invenSlotList[i].SlotItem, rectInvenItem, m_invenSlotList[i].Count );
			}
			objInvenItem.GetComponent<Button>().onClick.AddListener( 
				() => {
					if ( m_invenSlotList[tmpIndex].SlotItemType == 1 )
					{
						var heroGear = (m_invenSlotList[tmpIndex].SlotItem as HeroGear);
						if ( m_inputField.text.Length + EncapsulateItemName( heroGear, 1 ).Length > m_inputField.characterLimit )
						{
							return;
						}
					}
					else
					{
						var heroItem = (m_invenSlotList[tmpIndex].SlotItem as HeroItem);
						if ( m_inputField.text.Length + EncapsulateItemName( heroItem, 2 ).Length > m_inputField.characterLimit )
						{
							return;
						}
					}
					
					if ( m_sItemNameList.Count >= m_chatItemList.Count )
					{
						PDChatItem pdChatItem = new PDChatItem();
						pdChatItem = AssembleChatItem( m_invenSlotList[tmpIndex].SlotItem, m_invenSlotList[tmpIndex].SlotItemType );
						m_chatItemList.Add( pdChatItem );
					}
					InsertItemName( m_invenSlotList[tmpIndex].SlotItem, m_invenSlotList[tmpIndex].SlotItemType );
					PlaySound("BTN");
				}
			);
		}
	}

	/// <summary>
	/// Fills a slot from a gear. Unidentified gear gets the grade-01 frame, an unchecked mark and a
	/// dim overlay, with no effect or arrows. Identified gear gets its two-digit grade frame
	/// ("grd_03" for grade 3) and the bless effect. It also gets a lock frame when its character
	/// restriction fails or its level requirement exceeds the player's.
	/// </summary>
	private void AssembleGear( HeroGear heroGear, Transform trnf, bool isEquipped )
	{
		if ( !heroGear.Identified )
		{
			trnf.Find( "ImageItem" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId );
			trnf.Find( "ImageItem" ).gameObject.SetActive( true );
			trnf.Find( "ImageFrame" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01" );
			trnf.Find( "ImageEffect" ).gameObject.SetActive( false );
			trnf.Find( "ImageLockFrame" ).gameObject.SetActive( false );
			trnf.Find( "ImageUp" ).gameObject.SetActive( false );
			trnf.Find( "ImageDown" ).gameObject.SetActive( false );
			if ( heroGear.Owned )
			{
				trnf.Find( "ImageLock" ).gameObject.SetActive( true );
			}
			else
			{
				trnf.Find( "ImageLock" ).gameObject.SetActive( false );
			}
			trnf.Find( "ImageUncheck" ).gameObject.SetActive( true );
			trnf.Find( "ImageDim" ).gameObject.SetActive( true );
		}
		else
		{
			trnf.Find( "ImageItem" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId );
			trnf.Find( "ImageItem" ).gameObject.SetActive( true );
			trnf.Find( "ImageFrame" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2") );
			if ( GetIsBlessed( heroGear ) )
			{
				trnf.Find( "ImageEffect" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2") );
				trnf.Find( "ImageEffect" ).gameObject.SetActive( true );
			}
			else
			{
				trnf.Find( "ImageEffect" ).gameObject.SetActive( false );
			}
			if ( heroGear.CharacterId != 0 )
			{
				if ( !heroGear.CheckCharacterType )
				{
					trnf.Find( "ImageLockFrame" ).gameObject.SetActive( true );
				}
				else if ( heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel )
				{
					trnf.Find( "ImageLockFrame" ).gameObject.SetActive( true );
				}
				else
				{
					trnf.Find( "ImageLockFrame" ).gameObject.SetActive( false );
				}
			}
			else
			{
				if ( heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel )
				{
					trnf.Find( "ImageLockFrame" ).gameObject.SetActive( true );
				}
				else
				{
					trnf.Find( "ImageLockFrame" ).gameObject.SetActive( false );
				}
			}
			// Arrows compare an inventory gear with the gear equipped in its slot: ImageUp when
			// the equipped gear has more BattlePoint, ImageDown when it has less, and neither on a
			// tie, with no equipped gear, or for equipped slots.
			if ( !isEquipped )
			{
				if ( Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(item => ( item.SlotId == heroGear.EquippedSlotId )) != null )
				{
					HeroGear equippedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(item => ( item.SlotId == heroGear.EquippedSlotId )).HeroGear;
					if ( equippedGear.BattlePoint > heroGear.BattlePoint )
					{
						trnf.Find( "ImageUp" ).gameObject.SetActive( true );
						trnf.Find( "ImageDown" ).gameObject.SetActive( false );
					}
					else if ( equippedGear.BattlePoint < heroGear.BattlePoint )
					{
						trnf.Find( "ImageUp" ).gameObject.SetActive( false );
						trnf.Find( "ImageDown" ).gameObject.SetActive( true );
					}
					else
					{
						trnf.Find( "ImageUp" ).gameObject.SetActive( false );
						trnf.Find( "ImageDown" ).gameObject.SetActive( false );
					}
				}
				else
				{
					trnf.Find( "ImageUp" ).gameObject.SetActive( false );
					trnf.Find( "ImageDown" ).gameObject.SetActive( false );
				}
			}
			else
			{
				trnf.Find( "ImageUp" ).gameObject.SetActive( false );
				trnf.Find( "ImageDown" ).gameObject.SetActive( false );
			}

			if ( heroGear.Owned )
			{
				trnf.Find( "ImageLock" ).gameObject.SetActive( true );
			}
			else
			{
				trnf.Find( "ImageLock" ).gameObject.SetActive( false );
			}
			trnf.Find( "ImageUncheck" ).gameObject.SetActive( false );
			trnf.Find( "ImageDim" ).gameObject.SetActive( false );
		}
		trnf.Find( "TextCount" ).gameObject.SetActive( false );
	}

	/// <summary>
	/// Item type 22 uses the icon of the item id rounded down to a multiple of ten, so 12345 loads
	/// "item_12340"; other items use their own id.
	/// </summary>
	private void AssembleItem( HeroItem heroItem, Transform trnf, int nCount )
	{
		if ( heroItem.Item.ItemType == 22 )
		{
			trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + (( heroItem.ItemId / 10 ) * 10).ToString());
		}
		else
		{
			trnf.Find("ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId );
		}

		trnf.Find( "ImageItem" ).gameObject.SetActive( true );
		trnf.Find( "ImageFrame" ).GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_01" );
		trnf.Find( "ImageEffect" ).gameObject.SetActive( false );
		trnf.Find( "ImageLockFrame" ).gameObject.SetActive( false );
		trnf.Find( "ImageUp" ).gameObject.SetActive( false );
		trnf.Find( "ImageDown" ).gameObject.SetActive( false );
		trnf.Find( "ImageUncheck" ).gameObject.SetActive( false );
		if ( heroItem.Owned )
		{
			trnf.Find( "ImageLock" ).gameObject.SetActive( true );
		}
		else
		{
			trnf.Find( "ImageLock" ).gameObject.SetActive( false );
		}
		trnf.Find( "TextCount" ).GetComponent<Text>().text = nCount.ToString();
		trnf.Find( "TextCount" ).gameObject.SetActive( true );
	}

	/// <summary>
	/// Builds the text inserted for a link. In "ar" it is the token "&lt;#n&gt;", where n is the
	/// current link count and so equals this link's index. Otherwise gear becomes
	/// "&lt;color=#{color}FF&gt;[({grade}){name}]&lt;/color&gt; ", with "+level" when awakened and
	/// a bless prefix; unidentified gear uses a fixed red and a dictionary label in place of the
	/// grade. Items use white. Each result ends with a space and fits the catchWords pattern.
	/// </summary>
	private string EncapsulateItemName( CItem citem, int nType )
	{
		string sEncapsule = string.Empty;

		if ( Config.instance.Language == "ar" )
		{
			sEncapsule = "<#" + m_sItemNameList.Count + ">";
		}
		else if ( nType == 1 )
		{
			if ( !((HeroGear)citem).Identified )
			{
				string toCompare = "<color=#{0}FF>[({1}){2}]</color> ";
				sEncapsule = string.Format( toCompare, "FF0000", Config.instance.Dic["A03_TXT_182"], Config.instance.GearList.Find( item => item.GearId == ((HeroGear)citem).GearId ).Name );
			}
			else if ( ((HeroGear)citem).EnchantAwakeningLevel > 0 )
			{
				string toCompare = "<color=#{0}FF>[({1}){2}+{3}]</color> ";
				string heroGearName = (((HeroGear)citem).IsBlessed) ? Config.instance.Dic["A03_TXT_049"] + " " + Config.instance.GearList.Find( item => item.GearId == ((HeroGear)citem).GearId ).Name:Config.instance.GearList.Find( item => item.GearId == ((HeroGear)citem).GearId ).Name;
				sEncapsule = string.Format( toCompare, ((HeroGear)citem).ItemColor, ((HeroGear)citem).GradeName, heroGearName, ((HeroGear)citem).EnchantAwakeningLevel );
			}
			else
			{
				string toCompare = "<color=#{0}FF>[({1}){2}]</color> ";
				string heroGearName = (((HeroGear)citem).IsBlessed) ? Config.instance.Dic["A03_TXT_049"] + " " + Config.instance.GearList.Find( item => item.GearId == ((HeroGear)citem).GearId ).Name:Config.instance.GearList.Find( item => item.GearId == ((HeroGear)citem).GearId ).Name;
				sEncapsule = string.Format( toCompare, ((HeroGear)citem).ItemColor, ((HeroGear)citem).GradeName, heroGearName );
			}
		}
		else
		{
			string toCompare = "<color=#{0}>[{1}]</color> ";
			sEncapsule = string.Format( toCompare, "FFFFFFFF", ((HeroItem)citem).Item.Name );
		}

		return sEncapsule;
	}

	/// <summary>
	/// Packs a link for sending: gear carries its account gear id parsed into a Guid, type 1 and
	/// its bless flag, and anything else is treated as a HeroItem with its item id, owned flag and
	/// type 2. The Guid constructor throws FormatException when the id string is not a GUID.
	/// </summary>
	private PDChatItem AssembleChatItem( CItem citem, int nType )
	{
		PDChatItem pdChatItem = new PDChatItem();
		if ( nType == 1 )
		{
			Guid guid = new Guid( ((HeroGear)citem).AccountHeroGearId );
			pdChatItem.accountHeroGearId = guid;
			pdChatItem.type = 1;
			pdChatItem.isBlessed = ((HeroGear)citem).IsBlessed;
		}
		else
		{
			HeroItem heroItem = (HeroItem)citem;
			pdChatItem.itemId = heroItem.ItemId;
			pdChatItem.owned = heroItem.Owned;
			pdChatItem.type = 2;
		}

		return pdChatItem;
	}

	/// <summary>
	/// Finds each link's character offset in the input. First, each link's first character is
	/// replaced by its index in both a working copy and m_sItemNameList, which makes equal names
	/// distinct. Then characters are dropped from the copy's front one by one; the step where the
	/// copy stops containing the next name marks that name's start, and the scan jumps past it.
	/// Example: "hi " + link gives offset 3. It rewrites m_sItemNameList, which SendChattingMessage
	/// clears right afterwards.
	/// </summary>
	private void AssembleStartFlag()
	{
		string tempText = m_inputField.text;
		int checkIndex = 0;

		for ( int i = 0; i < m_sItemNameList.Count; i++ )
		{
			if ( tempText.Contains( m_sItemNameList[i] ) )
			{
				tempText = tempText.Insert( tempText.IndexOf( m_sItemNameList[i], 0 ), i.ToString() );
				tempText = tempText.Remove( tempText.IndexOf( m_sItemNameList[i], 0 ), 1 );
				m_sItemNameList[i] = m_sItemNameList[i].Remove( 0, 1 );
				m_sItemNameList[i] = m_sItemNameList[i].Insert( 0, i.ToString() );

			}
		}
		for ( int i = 0; i < m_inputField.text.Length; i++ )
		{
			tempText = tempText.Remove( 0, 1 );
			if ( !tempText.Contains( m_sItemNameList[checkIndex] ) )
			{
				m_nStartFlagList.Add( i );
				tempText = tempText.Remove( 0, m_sItemNameList[checkIndex].Length - 1 );
				i += m_sItemNameList[checkIndex].Length - 1;
				checkIndex++;
				if ( checkIndex >= m_sItemNameList.Count )
				{
					break;
				}
			}
		}
	}
	//이하 친구 & 파티 코드
	private void FindFriend( int nType )
	{
		// Type 1 asks the host for the friend list, type 2 builds the party cards at once, and
		// type 3 does nothing.
		switch ( nType )
		{
		case 1:
			SendFriendList();
			break;
		case 2:
			CreateNameCardList(2);
			break;
		case 3:
			break;
		}
	}

	/// <summary>
	/// Type 1 adds one friend card per listed friend, five per page. Type 2 adds one card on the
	/// first party page for each member other than the player, or records 0 cards when there is no
	/// party.
	/// </summary>
	private void CreateNameCardList(int nType)
	{
		switch ( nType )
		{
		case 1:
			for ( int i = 0; i < m_friendList.Count; i++ )
			{
				CreateNameCard( m_trnfFriendContent.GetChild( i / 5 ) );
			}
			m_nFriendCardCount = m_friendList.Count;
			break;
		case 2:
			if ( Config.instance.SelectedPlayCharacter.MyParty != null )
			{
				int nCardCount = 0;
				for ( int i = 0; i < Config.instance.SelectedPlayCharacter.MyParty.MemberCount; i++ )
				{
					if ( Config.instance.SelectedPlayCharacter.MyParty.PartyMemberList[i].AccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId )
					{
						CreateNameCard( m_trnfPartyContent.GetChild( 0 ) );
						nCardCount++;
					}
				}
				m_nPartyCardCount = nCardCount;
			}
			else
			{
				m_nPartyCardCount = 0;
			}
			break;
		}
	}

	private void CreateNameCard( Transform trnfParent )
	{
		RectTransform rectCard = Instantiate( m_objFriend ).GetComponent<RectTransform>();
		rectCard.transform.SetParent( trnfParent );
		rectCard.name = "NameCard";
		rectCard.anchoredPosition3D = Vector3.zero;
		rectCard.rotation = Quaternion.Euler(Vector3.zero);
		rectCard.localScale = Vector3.one;
	}
	//의미없음
	private void UpdateNameCard()
	{

	}

	//currently friend
	private void AssembleFriendCard( Transform trnfCard, Friend friend )
	{
		// The face sprite name joins the parent hero id and the face id as two digits each, for
		// example "img_face_03_12". A click opens the whisper popup with the friend's name filled
		// in.
		trnfCard.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId( friend.CharacterId ).ToString("D2") + "_" + friend.FaceId.ToString("D2"));
		trnfCard.Find("TextName").GetComponent<Text>().text = friend.Name;
		trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfCard.GetComponent<Button>().onClick.AddListener(
			() => {
				GoDirectWhisper( friend.Name );
				PlaySound( "BTN" );
			}
		);
	}

	private void AssemblePartyMemberCard( Transform trnfCard, PartyMember partyMember )
	{
		// Same card setup for a party member, whose click also starts a whisper by name.
		trnfCard.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_game", "img_face_" + Config.instance.GetParentHeroId( partyMember.CharacterId ).ToString("D2") + "_" + partyMember.FaceId.ToString("D2"));
		trnfCard.Find("TextName").GetComponent<Text>().text = partyMember.Name;
		trnfCard.GetComponent<Button>().onClick.RemoveAllListeners();
		trnfCard.GetComponent<Button>().onClick.AddListener(
			() => {
				GoDirectWhisper( partyMember.Name );
				PlaySound( "BTN" );
			}
		);
	}
	//이하 세부 창 오브젝트 활성화 코드
	private void CreateWhisperPopup()
	{
		// Instantiated under this transform and stretched to fill it; the callers check
		// m_bCreateWhisperPopup first, so only one copy is built.
		RectTransform rectPopup = Instantiate( Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupWhisper") ).GetComponent<RectTransform>();
		rectPopup.name = "PopupWhisper";
		rectPopup.SetParent( transform );
		rectPopup.localScale = Vector3.one;
        rectPopup.anchoredPosition3D = Vector3.zero;
        rectPopup.offsetMin = Vector3.zero;
        rectPopup.offsetMax = Vector3.zero;

        ArabicSwitcher.SetDummyText(this.m_textName, rectPopup.Find("PopupBackground/Display/InputNameField").GetComponent<InputField>());
        m_bCreateWhisperPopup = true;
	}

	private void InitWhisperPopupString()
	{
		Transform trnfBg = transform.Find("PopupWhisper/PopupBackground");

		trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A04_NAME_002"];
		trnfBg.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_015"];
		trnfBg.Find("Display/Text").GetComponent<Text>().text = Config.instance.Dic["A04_TXT_006"];
	}

	/// <summary>
	/// Rebinds Apply and Close on every call. With m_bExistWhisperTarget set, as during Awake, the
	/// saved name is applied without showing the popup; otherwise the popup opens for the player to
	/// type a name.
	/// </summary>
	private void OpenWhisperPopup()
	{
		if ( !m_bCreateWhisperPopup )
		{
			CreateWhisperPopup();
			InitWhisperPopupString();
		}

		Transform trnfBg = transform.Find("PopupWhisper/PopupBackground");

		trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.AddListener( ApplyWhisperPopup );
		InsertSoundEvent(trnfBg.Find("ButtonApply"), 1);
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener( ClosePopupWhisper );
		InsertSoundEvent(trnfBg.Find("ButtonClose"), 1);

		if ( m_bExistWhisperTarget )
		{
			trnfBg.Find("Display/InputNameField").GetComponent<InputField>().text = s_sWhisperTarget;
			ApplyWhisperPopup();
		}
		else
		{
			trnfBg.parent.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// An empty name re-selects the dropdown item of the stored target index, which
	/// ReceiveWhisperTarget has not yet changed; a non-empty name becomes the whisper target. The
	/// popup and the dropdown are then both hidden.
	/// </summary>
	private void ApplyWhisperPopup()
	{
		Transform trnfBg = transform.Find("PopupWhisper/PopupBackground");
		InputField input = trnfBg.Find("Display/InputNameField").GetComponent<InputField>();
		if ( input.text.Length == 0 )
		{
			m_trnfChatTargetDropdown.Find("Items/Item" + s_nChatTargetIndex).GetComponent<Toggle>().isOn = true;
		}
		else
		{
			ReceiveWhisperTarget( input.text );
		}
		trnfBg.parent.gameObject.SetActive( false );
		m_trnfChatTargetDropdown.gameObject.SetActive( false );
	}

	/// <summary>
	/// Stores the name in the static field, shows it on the target button (converted in "ar") at
	/// size 26 in (255,100,184), and makes 4 the send target.
	/// </summary>
	private void ReceiveWhisperTarget( string sTarget )
	{
		s_sWhisperTarget = sTarget;
		if ( Config.instance.Language == "ar" )
		{
			m_txtChatTarget.text = RTL.Convert( s_sWhisperTarget, RTL.NumberFormat.Keep, false );
		}
		else
		{
			m_txtChatTarget.text = s_sWhisperTarget;
		}
		m_txtChatTarget.fontSize = 26;
		m_txtChatTarget.color = new Color32( 255, 100, 184, 255 );
		s_nChatTargetIndex = 4;
	}

	/// <summary>
	/// Closing discards the typed name but leaves the send target unchanged.
	/// </summary>
	private void ClosePopupWhisper()
	{
		Transform trnfBg = transform.Find("PopupWhisper/PopupBackground");
		trnfBg.Find("Display/InputNameField").GetComponent<InputField>().text = string.Empty;
		trnfBg.parent.gameObject.SetActive( false );
	}

	/// <summary>
	/// Public entry for whispering a named player. Clearing m_bExistWhisperTarget makes the
	/// dropdown path show the popup. Invoking the target button toggles the dropdown and, when it
	/// was hidden, closes other panels; turning on Item4 runs OpenWhisperPopup. The name is then
	/// filled in, and the final SetActive shows the popup even when Item4 was already on and fired
	/// no event.
	/// </summary>
	public void GoDirectWhisper( string sName )
	{
		if ( !m_bCreateWhisperPopup )
		{
			CreateWhisperPopup();
			InitWhisperPopupString();
		}

		Transform trnfBg = transform.Find("PopupWhisper/PopupBackground");
		m_bExistWhisperTarget = false;
		m_trnfBg.Find("ButtonChatTarget").GetComponent<Button>().onClick.Invoke();
		m_trnfChatTargetDropdown.Find("Items/Item4").GetComponent<Toggle>().isOn = true;
		trnfBg.Find("Display/InputNameField").GetComponent<InputField>().text = sName;
		trnfBg.parent.gameObject.SetActive( true );
	}

	private void CreateLimitPopup()
	{
		RectTransform rectPopup = Instantiate( Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupLimit") ).GetComponent<RectTransform>();
		rectPopup.name = "PopupLimit";
		rectPopup.SetParent( transform );
		rectPopup.anchoredPosition3D = Vector3.zero;
		rectPopup.localScale = Vector3.one;
		rectPopup.offsetMin = Vector2.zero;
		rectPopup.offsetMax = Vector2.zero;
		m_bCreateLimitPopup = true;
	}

	private void InitLimitPopupString()
	{
		Transform trnfBg = transform.Find("PopupLimit/PopupBackground");
		trnfBg.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A04_BTN_022"];
	}

	/// <summary>
	/// Shows the level requirement of the current send target: 5 for index 5, 10 for 1, 15 for 2,
	/// 20 for 3 and 25 for 4, the same values SendChattingMessage gates those targets at.
	/// </summary>
	private void OpenPopupLimit()
	{
		if ( !m_bCreateLimitPopup )
		{
			CreateLimitPopup();
			InitLimitPopupString();
		}
		Transform trnfBg = transform.Find("PopupLimit/PopupBackground");

		var limitText = Config.instance.Dic["A04_TXT_008"];
		var limitLevel = 0;
		var chatType = string.Empty;
		switch (s_nChatTargetIndex)
		{
		case 5:
			limitLevel = 5;
			chatType = Config.instance.Dic["A04_TXT_009"];
			break;
		case 1:
			limitLevel = 10;
			chatType = Config.instance.Dic["A04_TXT_010"];
			break;
		case 2:
			limitLevel = 15;
			chatType = Config.instance.Dic["A04_TXT_011"];
			break;
		case 3:
			limitLevel = 20;
			chatType = Config.instance.Dic["A04_TXT_012"];
			break;
		case 4:
			limitLevel = 25;
			chatType = Config.instance.Dic["A04_TXT_013"];
			break;
		}
		trnfBg.Find("Display/Text").GetComponent<Text>().text = string.Format( limitText, chatType, limitLevel.ToString() );

		trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.AddListener( ClosePopupLimit );
		InsertSoundEvent(trnfBg.Find("ButtonApply"), 1);
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener( ClosePopupLimit );
		InsertSoundEvent(trnfBg.Find("ButtonClose"), 1);
		trnfBg.parent.gameObject.SetActive( true );
	}

	/// <summary>
	/// Dismissing the limit notice discards the pending text and all link state, so the refused
	/// message is gone.
	/// </summary>
	private void ClosePopupLimit()
	{
		Transform trnfBg = transform.Find("PopupLimit/PopupBackground");
		m_sPreText = string.Empty;
		m_chatItemList.Clear();
		m_sItemNameList.Clear();
		m_nStartFlagList.Clear();
		m_inputField.text = string.Empty;
		trnfBg.parent.gameObject.SetActive( false );
	}

	private void CreateInfoPopup()
	{
		RectTransform rectPopup = Instantiate( Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupInfo") ).GetComponent<RectTransform>();
		rectPopup.name = "PopupInfo";
		rectPopup.SetParent( transform );
		rectPopup.anchoredPosition3D = Vector3.zero;
		rectPopup.localScale = Vector3.one;
		rectPopup.offsetMin = Vector2.zero;
		rectPopup.offsetMax = Vector2.zero;

		m_bCreateInfoPopup = true;
	}

	/// <summary>
	/// Localized labels for the gear info panels, run once when the info popup is first built.
	/// </summary>
	private void InitGearPopupString()
	{
		Transform trnfBgEquip = transform.Find("PopupInfo/ImageEquipmentInfo");
		Transform trnfSection = trnfBgEquip.Find( "Sections" );

		trnfSection.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
		trnfSection.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
		trnfSection.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
		trnfSection.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
		trnfSection.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
		trnfSection.Find("DisassembleSection/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];

		Transform trnfBgOpt = transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");

		trnfBgOpt.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
		trnfBgOpt.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
		trnfBgOpt.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
		trnfBgOpt.Find("TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
		trnfBgOpt.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
	}

	/// <summary>
	/// Localized labels for the item info panel; OpenInfoPopup also reruns this before each item
	/// display.
	/// </summary>
	private void InitItemPopupString()
	{
		Transform trnfBgItem = transform.Find("PopupInfo/ImageItemInfo");
		trnfBgItem.Find( "Item/TextJob" ).GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
		trnfBgItem.Find( "Item/TextJob/Text" ).GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
		trnfBgItem.Find( "Item/TextLvl" ).GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
		trnfBgItem.Find( "SellDiv/TextSellPrice" ).GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
	}

	/// <summary>
	/// Opens details for a clicked link. Gear goes through SendAccountHeroGearInfo, which may ask
	/// the host; an item is rebuilt from its id and owned flag and shown at once.
	/// </summary>
	private void OpenInfoPopup( PDChatItem chatItem, int nSenderHeroId )
	{
		Debug.Log("OpenInfoPopup ::: " + nSenderHeroId);
		if ( !m_bCreateInfoPopup )
		{
			CreateInfoPopup();
			InitGearPopupString();
			InitItemPopupString();
		}

		if ( chatItem.type == 1 )
		{
			string sGearId = chatItem.accountHeroGearId.ToString();
			SendAccountHeroGearInfo(nSenderHeroId, sGearId);
		}
		else if ( chatItem.type == 2 )
		{
			HeroItem heroItem = new HeroItem();
			heroItem = RelieveChatItem( chatItem );
			Transform trnfBg = transform.Find("PopupInfo/ImageItemInfo");

			InitItemPopupString();

			trnfBg.Find("ItemName").GetComponent<Text>().text = heroItem.Item.Name;
			trnfBg.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId );
			trnfBg.Find("Item/ImageItem").gameObject.SetActive( true );
			trnfBg.Find("Item/ImageBelong").gameObject.SetActive( false );
			trnfBg.Find("Item/TextType").GetComponent<Text>().text = heroItem.Item.ItemTypeName;
			// The level line turns red (type 8) when the item needs a higher level than the
			// player's TotalLevel, and is white (type 1) otherwise.
			if ( heroItem.Item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel )
			{
				trnfBg.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(8);
				trnfBg.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(8);
			}
			else
			{
				trnfBg.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(1);
				trnfBg.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(1);
			}
			trnfBg.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_187"], heroItem.Item.CsRequiredHeroLevel.ToString() );
			trnfBg.Find("TextDescription").GetComponent<Text>().text = heroItem.Item.Description;
			// With only "#" placeholders, a price of 0 formats as an empty string, while 1234567
			// becomes "1,234,567".
			trnfBg.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = heroItem.Item.SellingPrice.ToString("#,###,###");
			transform.Find("PopupInfo").gameObject.SetActive( true );
			trnfBg.gameObject.SetActive( true );
			trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
			trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener( CloseItemPopup );
			InsertSoundEvent(trnfBg.Find("ButtonClose"), 1);
		}
	}

	/// <summary>
	/// Gear from another account is requested from the host through SendAccountHeroGearInfoEvent.
	/// The player's own gear is searched among equipped gear, then gear inventory slots, then gear
	/// pick products. Identified gear opens the full panel, unidentified gear opens the undefined
	/// popup, and a miss shows toast A04_TXT_021.
	/// </summary>
	private void SendAccountHeroGearInfo(int nAccountHeroId, string sAccountHeroGearId )
	{
		if ( nAccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId )
		{
			SendAccountHeroGearInfoEvent(nAccountHeroId, sAccountHeroGearId);
		}
		else
		{
			HeroGear heroGear = null;
			if ( Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find( a => a.HeroGear.AccountHeroGearId == sAccountHeroGearId ) != null )
			{
				heroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find( a => a.HeroGear.AccountHeroGearId == sAccountHeroGearId ).HeroGear;
			}

			if ( heroGear != null )
			{
				if ( heroGear.Identified )
				{
					UpdateRequestGearInfo( heroGear );
				}
				else
				{
					OpenUndefinedPopup(heroGear);
				}
			}
			else
			{
				List<InventorySlot> invenSlotList = new List<InventorySlot>();

				invenSlotList = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(slot => slot.SlotItemType == 1);

				if ( invenSlotList.Find( slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId ) != null )
				{
					heroGear = (HeroGear)invenSlotList.Find( slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId ).SlotItem;
					if ( heroGear.Identified )
					{
						UpdateRequestGearInfo( heroGear );
					}
					else
					{
						OpenUndefinedPopup(heroGear);
					}
				}
				else
				{
					invenSlotList = Config.instance.SelectedPlayCharacter.PickProductList.FindAll(pickProduct => pickProduct.SlotItemType == 1);

					if ( invenSlotList.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId) != null )
					{
						heroGear = (HeroGear)invenSlotList.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId).SlotItem;
						if ( heroGear.Identified )
						{
							UpdateRequestGearInfo( heroGear );
						}
						else
						{
							OpenUndefinedPopup(heroGear);
						}
					}
					else
					{
						ToastingEvent( Config.instance.Dic["A04_TXT_021"], 1 );
					}
				}
			}
		}
	}

	/// <summary>
	/// Public, so the host can call it with gear it fetched. Fills the gear popup section by
	/// section, then shows it: header and tier, hand and type labels, requirements, base options,
	/// comparison with equipped gear, rare options, attribute enchant, runes, bless and the two
	/// ultimate groups. Rows created here are removed by CloseGearPopup, which must run before the
	/// next fill, or rows from both fills stay.
	/// </summary>
	public void UpdateRequestGearInfo( HeroGear heroGear )
	{
		Transform trnfContent = transform.Find("PopupInfo/ImageEquipmentOptions/Scroll View/Viewport/Content");//옵션
		Transform trnfBg = transform.Find("PopupInfo/ImageEquipmentInfo");//장비
		int i = 1;
		Dictionary<Attribute, float> optionDic = new Dictionary<Attribute, float>();

		trnfBg.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

		Transform trnfSection = trnfBg.Find( "Sections/ItemSection" );
		trnfSection.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2") );
		trnfSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId );

		SetTierTextColor( trnfSection.Find("Item/TextCount"), heroGear );

		if ( GetIsBlessed( heroGear ) )
		{
			trnfSection.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2") );
			trnfSection.Find("Item/ImageOption").gameObject.SetActive( true );
		}
		else
		{
			trnfSection.Find("Item/ImageOption").gameObject.SetActive( false );
		}
		trnfSection.Find("Item/ImageEquipment").gameObject.SetActive( true );
		trnfSection.Find("Item/ImageBelong").gameObject.SetActive( heroGear.Owned );
		trnfSection.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		if ( gear != null )
		{
			// Ultimate gear shows its color and grade only; other gear also shows its tier.
			if ( gear.IsUltimateGear )
			{
				trnfSection.Find( "TextTier" ).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
			}
			else
			{
				trnfSection.Find( "TextTier" ).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName );
			}
		}

		// Gear types 100 through 199 show the one- or two-hand label, the type name and an image.
		if ( heroGear.GearType/100 == 1 )
		{
			trnfSection.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand?Config.instance.Dic["A03_TXT_206"]:Config.instance.Dic["A03_TXT_205"];
			trnfSection.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
			trnfSection.Find("TextHand").gameObject.SetActive( true );
			trnfSection.Find("TextWeapon").gameObject.SetActive( true );
			trnfSection.Find("Image").gameObject.SetActive( true );
		}
		else
		{
			trnfSection.Find("TextHand").gameObject.SetActive( false );
			trnfSection.Find("TextWeapon").gameObject.SetActive( false );
			trnfSection.Find("Image").gameObject.SetActive( false );
		}

		trnfSection = trnfBg.Find( "Sections/QualificationSection" );

		// An unmet class or level requirement is drawn in color 8, a met one in color 1.
		if ( heroGear.CheckCharacterType )
		{
			trnfSection.Find( "TextJob" ).GetComponent<Text>().color = GetColor32( 1 );
			trnfSection.Find( "TextJob/Text" ).GetComponent<Text>().color = GetColor32( 1 );
		}
		else
		{
			trnfSection.Find( "TextJob" ).GetComponent<Text>().color = GetColor32( 8 );
			trnfSection.Find( "TextJob/Text" ).GetComponent<Text>().color = GetColor32( 8 );
		}
		trnfSection.Find( "TextJob/Text" ).GetComponent<Text>().text = heroGear.CharacterName;
		if ( heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel )
		{
			trnfSection.Find( "TextLvl" ).GetComponent<Text>().color = GetColor32( 8 );
			trnfSection.Find( "TextLvl/Text" ).GetComponent<Text>().color = GetColor32( 8 );
		}
		else
		{
			trnfSection.Find( "TextLvl" ).GetComponent<Text>().color = GetColor32( 1 );
			trnfSection.Find( "TextLvl/Text" ).GetComponent<Text>().color = GetColor32( 1 );
		}
		trnfSection.Find( "TextLvl/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString() );

		// Only two requirement labels exist: the first positive requirement among strength,
		// agility, intelligence and stamina goes to TextStat1 and later ones go to TextStat2, each
		// red when the player's stat is below it.
		i = 0;
		trnfSection.Find( "TextStat1" ).gameObject.SetActive( false );
		trnfSection.Find( "TextStat2" ).gameObject.SetActive( false );
		if ( heroGear.RequiredStrength > 0 )
		{
			string sColor = "FFFFFF";
			if ( heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength )
			{
				sColor = "FF0000";
			}
			if ( i == 0 )
			{
				trnfSection.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(1) );
				trnfSection.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength );
				trnfSection.Find( "TextStat1" ).gameObject.SetActive( true );
			}
			else
			{
				trnfSection.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(1) );
				trnfSection.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength );
				trnfSection.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			i++;
		}
		if ( heroGear.RequiredAgility > 0 )
		{
			string sColor = "FFFFFF";
			if ( heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility )
			{
				sColor = "FF0000";
			}
			if ( i == 0 )
			{
				trnfSection.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2) );
				trnfSection.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility );
				trnfSection.Find( "TextStat1" ).gameObject.SetActive( true );

			}
			else
			{
				trnfSection.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(2) );
				trnfSection.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility );
				trnfSection.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			i++;
		}
		if ( heroGear.RequiredIntelligence > 0 )
		{
			string sColor = "FFFFFF";
			if ( heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence )
			{
				sColor = "FF0000";
			}
			if ( i == 0 )
			{
				trnfSection.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3) );
				trnfSection.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence );
				trnfSection.Find( "TextStat1" ).gameObject.SetActive( true );

			}
			else
			{
				trnfSection.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(3) );
				trnfSection.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence );
				trnfSection.Find( "TextStat2" ).gameObject.SetActive( true );
			}
			i++;
		}
		if ( heroGear.RequiredStamina > 0 )
		{
			string sColor = "FFFFFF";
			if ( heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina )
			{
				sColor = "FF0000";
			}
			if ( i == 0 )
			{
				trnfSection.Find( "TextStat1" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4) );
				trnfSection.Find( "TextStat1/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina );
				trnfSection.Find( "TextStat1" ).gameObject.SetActive( true );

			}
			else
			{
				trnfSection.Find( "TextStat2" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName(4) );
				trnfSection.Find( "TextStat2/Text" ).GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina );
				trnfSection.Find( "TextStat2" ).gameObject.SetActive( true );
			}
		}

		trnfSection = trnfBg.Find( "Sections/OptionSection" );

		// Base options: the first three positive values, in the dictionary's enumeration order,
		// fill TextOpt1 to TextOpt3, and the loop stops once i reaches 4.
		i = 1;
		optionDic.Clear();
		optionDic.Add( Attribute.Strength, heroGear.Strength );
		optionDic.Add( Attribute.Agility, heroGear.Agility );
		optionDic.Add( Attribute.Intelligence, heroGear.Intelligence );
		optionDic.Add( Attribute.Stamina, heroGear.Stamina );
		optionDic.Add( Attribute.MaxHp, heroGear.MaxHp );
		optionDic.Add( Attribute.MaxMp, heroGear.MaxMp );
		optionDic.Add( Attribute.PhysicalOffense, heroGear.PhysicalOffense );
		optionDic.Add( Attribute.MagicalOffense, heroGear.MagicalOffense );
		optionDic.Add( Attribute.PhysicalDefense, heroGear.PhysicalDefense );
		optionDic.Add( Attribute.MagicalDefense, heroGear.MagicalDefense );
		optionDic.Add( Attribute.Accuracy, heroGear.Accuracy );
		optionDic.Add( Attribute.Dodge, heroGear.Dodge );
		optionDic.Add( Attribute.Critical, heroGear.Critical );
		optionDic.Add( Attribute.Block, heroGear.Block );
		optionDic.Add( Attribute.AttackSpeed, heroGear.AttackSpeed );
		optionDic.Add( Attribute.MoveSpeed, heroGear.MoveSpeed );
		optionDic.Add( Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp );
		optionDic.Add( Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp );
		optionDic.Add( Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp );
		optionDic.Add( Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp );
		optionDic.Add( Attribute.HpAmp, heroGear.HpAmp );

		//상세 옵션 창을 초기화
		for ( int a = 1; a < 4; a++ )
		{
			trnfSection.Find("TextOpt" + a).gameObject.SetActive( false );
		}

		foreach( KeyValuePair<Attribute, float> item in optionDic )
		{
			if ( item.Value > 0 )
			{
				AssembleInfoOpt( trnfSection.Find("TextOpt" + i), (int)item.Key, item.Value );
				trnfSection.Find("TextOpt" + i).gameObject.SetActive(true);
				i++;

				if ( i >= 4 )
				{
					break;
				}
			}
		}

        // Ultimate gear adds its normal enchant rate to the option title.
        if (heroGear.Gear.IsUltimateGear)
        {
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        }
        else
        {
            trnfSection.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

		trnfSection = trnfBg.Find( "Sections/DisassembleSection" );
		// Unlike the price format, "#,###,##0" prints 0 as "0".
		trnfSection.Find( "TextDisassemble/Text" ).GetComponent<Text>().text = heroGear.MagicPowderCount.ToString( "#,###,##0" );

		// The comparison base is the gear equipped in the slot named by EquippedSlotId; without
		// one, the comparison block is hidden.
		HeroGear backupGear = null;
		if ( Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find( slot => slot.SlotId == heroGear.EquippedSlotId ) != null )
		{
			backupGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find( slot => slot.SlotId == heroGear.EquippedSlotId ).HeroGear;
		}

		//이하 옵션 변경 코드

		if ( backupGear != null )
		{
			optionDic.Clear();
			// Differences of total stats, with the four amplification rates multiplied by 10000
			// before formatting. A positive difference gets a green row (6), a negative one a red
			// row (8), and zero gets no row.
			optionDic.Add( Attribute.Strength, heroGear.TotalStrength - backupGear.TotalStrength );
			optionDic.Add( Attribute.Agility, heroGear.TotalAgility - backupGear.TotalAgility );
			optionDic.Add( Attribute.Intelligence, heroGear.TotalIntelligence - backupGear.TotalIntelligence );
			optionDic.Add( Attribute.Stamina, heroGear.TotalStamina - backupGear.TotalStamina );
			optionDic.Add( Attribute.MaxHp, heroGear.TotalMaxHp - backupGear.TotalMaxHp );
			optionDic.Add( Attribute.MaxMp, heroGear.TotalMaxMp - backupGear.TotalMaxMp );
			optionDic.Add( Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - backupGear.TotalPhysicalOffense );
			optionDic.Add( Attribute.MagicalOffense, heroGear.TotalMagicalOffense - backupGear.TotalMagicalOffense );
			optionDic.Add( Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - backupGear.TotalPhysicalDefense );
			optionDic.Add( Attribute.MagicalDefense, heroGear.TotalMagicalDefense - backupGear.TotalMagicalDefense );
			optionDic.Add( Attribute.Accuracy, heroGear.TotalAccuracy - backupGear.TotalAccuracy );
			optionDic.Add( Attribute.Dodge, heroGear.TotalDodge - backupGear.TotalDodge );
			optionDic.Add( Attribute.Critical, heroGear.TotalCritical - backupGear.TotalCritical );
			optionDic.Add( Attribute.Block, heroGear.TotalBlock - backupGear.TotalBlock );
			optionDic.Add( Attribute.AttackSpeed, heroGear.TotalAttackSpeed - backupGear.TotalAttackSpeed  );
			optionDic.Add( Attribute.MoveSpeed, heroGear.TotalMoveSpeed - backupGear.TotalMoveSpeed  );
			optionDic.Add( Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - backupGear.TotalPhysicalOffenseAmp) * 10000f );
			optionDic.Add( Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - backupGear.TotalMagicalOffenseAmp) * 10000f );
			optionDic.Add( Attribute.HpAmp, (heroGear.TotalHpAmp - backupGear.TotalHpAmp) * 10000f );
			optionDic.Add( Attribute.MpAmp, (heroGear.TotalMpAmp - backupGear.TotalMpAmp) * 10000f );
			optionDic.Add( Attribute.HpPerSecond, heroGear.TotalHpPerSecond - backupGear.TotalHpPerSecond );
			optionDic.Add( Attribute.MpPerSecond, heroGear.TotalMpPerSecond - backupGear.TotalMpPerSecond );
			optionDic.Add( Attribute.HpPerHit, heroGear.TotalHpPerHit - backupGear.TotalHpPerHit );
			optionDic.Add( Attribute.MpPerHit, heroGear.TotalMpPerHit - backupGear.TotalMpPerHit );
			optionDic.Add( Attribute.AddDamage, heroGear.TotalAddDamage - backupGear.TotalAddDamage );
			optionDic.Add( Attribute.DamageReduction, heroGear.TotalDamageReduction - backupGear.TotalDamageReduction );
			optionDic.Add( Attribute.DamageReflex, heroGear.TotalOptDamageReflex - backupGear.TotalOptDamageReflex );
			optionDic.Add( Attribute.AllStat, heroGear.TotalAllStat - backupGear.TotalAllStat );

			foreach( KeyValuePair<Attribute, float> item in optionDic )
			{
				if ( item.Value > 0 )
				{
					CreateInfoOpt( trnfContent.Find("TextOptionChange"), (int)item.Key, item.Value, 6 );
				}
				else if ( item.Value < 0 )
				{
					CreateInfoOpt( trnfContent.Find("TextOptionChange"), (int)item.Key, item.Value, 8 );
				}
			}
			trnfContent.Find("TextOptionChange").gameObject.SetActive( true );
			trnfContent.Find("ImageSplit1").gameObject.SetActive( true );
		}
		else
		{
			trnfContent.Find("TextOptionChange").gameObject.SetActive( false );
			trnfContent.Find("ImageSplit1").gameObject.SetActive( false );
		}

		//이하 희귀옵션 코드
		if ( heroGear.Grade > 1 )
		{
			// Rare options exist only above grade 1. Each positive one becomes a row, and TextNo
			// shows when there are none.
			i = 0;
			optionDic.Clear();
			optionDic.Add( Attribute.Strength, heroGear.OptStrength );
			optionDic.Add( Attribute.Agility, heroGear.OptAgility );
			optionDic.Add( Attribute.Intelligence, heroGear.OptIntelligence );
			optionDic.Add( Attribute.Stamina, heroGear.OptStamina );
			optionDic.Add( Attribute.MaxHp, heroGear.OptMaxHp );
			optionDic.Add( Attribute.MaxMp, heroGear.OptMaxMp );
			optionDic.Add( Attribute.PhysicalOffense, heroGear.OptPhysicalOffense );
			optionDic.Add( Attribute.MagicalOffense, heroGear.OptMagicalOffense );
			optionDic.Add( Attribute.PhysicalDefense, heroGear.OptPhysicalDefense );
			optionDic.Add( Attribute.MagicalDefense, heroGear.OptMagicalDefense );
			optionDic.Add( Attribute.Accuracy, heroGear.OptAccuracy );
			optionDic.Add( Attribute.Dodge, heroGear.OptDodge );
			optionDic.Add( Attribute.Critical, heroGear.OptCritical );
			optionDic.Add( Attribute.Block, heroGear.OptBlock );
			optionDic.Add( Attribute.AttackSpeed, heroGear.OptAttackSpeed );
			optionDic.Add( Attribute.MoveSpeed, heroGear.OptMoveSpeed );
			optionDic.Add( Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp );
			optionDic.Add( Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp );
			optionDic.Add( Attribute.HpAmp, heroGear.OptHpAmp );
			optionDic.Add( Attribute.MpAmp, heroGear.OptMpAmp );
			optionDic.Add( Attribute.HpPerSecond, heroGear.OptHpPerSecond );
			optionDic.Add( Attribute.MpPerSecond, heroGear.OptMpPerSecond );
			optionDic.Add( Attribute.HpPerHit, heroGear.OptHpPerHit );
			optionDic.Add( Attribute.MpPerHit, heroGear.OptMpPerHit );
			optionDic.Add( Attribute.AddDamage, heroGear.OptAddDamage );
			optionDic.Add( Attribute.DamageReduction, heroGear.OptDamageReduction );
			optionDic.Add( Attribute.DamageReflex, heroGear.OptDamageReflex );
			optionDic.Add( Attribute.AllStat, heroGear.OptAllStat );

			foreach( KeyValuePair<Attribute, float> item in optionDic )
			{
				if ( item.Value > 0 )
				{
					CreateInfoOpt( trnfContent.Find("TextOptionRare"), (int)item.Key, item.Value );
					i++;
				}
			}
			if ( i > 0 )
			{
				trnfContent.Find("TextOptionRare/TextNo").gameObject.SetActive( false );
			}
			else
			{
				trnfContent.Find("TextOptionRare/TextNo").gameObject.SetActive( true );
			}
		}
		else
		{
			trnfContent.Find("TextOptionRare/TextNo").gameObject.SetActive( true );
		}

		//이하 세공 옵션 코드
		Transform trnfAttrEnchant = trnfContent.Find( "TextOptionAttr" );
		// The attribute enchant maximum comes from the grade table. Level 0 shows TextNo;
		// otherwise up to two enchant attributes appear with an icon named from the gear type's
		// enchant material id modulo 100, so 1234 gives "elem_34".
		if ( heroGear.attrEnchantEnabled )
		{
			int maxGearAttrEnchantLevel = Config.instance.GradeList.Find(a => (a.GradeId == heroGear.Grade)).MaxGearAttrEnchantLevel;
			trnfAttrEnchant.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxGearAttrEnchantLevel);
			trnfAttrEnchant.gameObject.SetActive( true );
			trnfContent.Find("ImageSplit2").gameObject.SetActive( true );
			if ( heroGear.AttrEnchantLevel == 0 )//세공 레벨이 0일때
			{
				trnfAttrEnchant.Find( "TextNo" ).gameObject.SetActive( true );
				for ( int n = 0; n < 2; n++ )
				{
					trnfAttrEnchant.Find("TextAttr" + n).gameObject.SetActive( false );
				}
			}
			else//아닐때
			{
				trnfAttrEnchant.Find( "TextNo" ).gameObject.SetActive( false );
				List<GearAttrEnchantLevelAttr> gearAttrEnchantLevelAttrList = heroGear.GetGearAttrEnchantLevelAttrList();
				for ( int n = 0; n < 2; n++ )
				{
					if ( n < gearAttrEnchantLevelAttrList.Count )
					{
						Transform trnf = trnfAttrEnchant.Find("TextAttr" + n );
						trnf.gameObject.SetActive( true );
						trnf.GetComponent<Text>().text = Config.instance.GetAttrName(gearAttrEnchantLevelAttrList[n].AttrId);
						trnf.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId%100 );
						trnf.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(gearAttrEnchantLevelAttrList[n].AttrId, gearAttrEnchantLevelAttrList[n].Value));
					}
					else
					{
						trnfAttrEnchant.Find("TextAttr" + n).gameObject.SetActive( false );
					}
				}				
			}
		}
		else
		{
			trnfAttrEnchant.gameObject.SetActive( false );
			trnfContent.Find("ImageSplit2").gameObject.SetActive( false );
		}

		// 룬 인챈트 
		Transform trnfGemOption = trnfContent.Find( "TextOptionPiercing" );
		// Runes need both the gear and its grade to allow them. Each rune allowed for the gear
		// type gets a TextP{n} line: a socketed rune shows its value and an empty socket shows 0.
		// The maximum comes from the enchant setting and is replaced by A05_TXT_236 when the
		// setting is missing or its maximum is 0 or less.
		Grade grade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
		if ( heroGear.RuneEnchantEnabled && grade.RuneEnchantEnabled )
		{
			trnfGemOption.gameObject.SetActive(true);
			trnfContent.Find("ImageSplit3").gameObject.SetActive( true );
			// 타이틀
			trnfGemOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

			// 장착할수 있는 룬 리스트 
			List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

			trnfContent.Find("ImageSplit3").gameObject.SetActive( true );
			trnfGemOption.gameObject.SetActive( true );
			for ( int n = 0; n < listRune.Count; n++ )
			{
				Transform trnfAttr = trnfGemOption.Find("TextP"+n);
				trnfAttr.gameObject.SetActive(true);

				// 기어에 장착해 있는 룬 찾기 
				HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[n].RuneId );

				// 룬이 장착되어 있다면 
				if( heroGearRune != null )
				{
					trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName( heroGearRune.AttrId );

					// 세팅중인 룬 
					GearRune rune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
					trnfAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + rune.MaterialItemId%100 );
					trnfAttr.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue( heroGearRune.AttrId, heroGearRune.Value);

					GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId );

					if ( setting != null )
					{
						trnfAttr.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, setting.MaxValue));
						if ( setting.MaxValue <= 0 )
						{
							trnfAttr.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfAttr.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
				// 룬이 장착되어 있지 않다면 
				else
				{
					GearRune rune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[n].RuneId );
					trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName( rune.AttrId );
					trnfAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + rune.MaterialItemId%100 );
					trnfAttr.Find("Text").GetComponent<Text>().text = "0";

					GearRuneEnchantSetting setting = Config.instance.GearRuneEnchantSettingList.Find(a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[n].RuneId );

					if ( setting != null )
					{
						trnfAttr.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(rune.AttrId, setting.MaxValue));
						if ( setting.MaxValue <= 0 )
						{
							trnfAttr.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
						}
					}
					else
					{
						trnfAttr.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
					}
				}
			}
		}
		else
		{
			trnfGemOption.gameObject.SetActive(false);
			trnfContent.Find("ImageSplit3").gameObject.SetActive( false );
		}

		//이하 파란색 옵션 코드
		optionDic.Clear();
		// Each positive bless value is written through AssembleInfoOpt into
		// TextOptionBless/TextBless, and the section shows only for blessed gear.
		optionDic.Add( Attribute.Strength, heroGear.BlessStrength );
		optionDic.Add( Attribute.Agility, heroGear.BlessAgility );
		optionDic.Add( Attribute.Intelligence, heroGear.BlessIntelligence );
		optionDic.Add( Attribute.Stamina, heroGear.BlessStamina );
		optionDic.Add( Attribute.Critical, heroGear.BlessCritical );
		if ( GetIsBlessed( heroGear ) )
		{
			foreach( KeyValuePair<Attribute, float> item in optionDic )
			{
				if ( item.Value > 0 )
				{
					AssembleInfoOpt( trnfContent.Find("TextOptionBless/TextBless"), (int)item.Key, item.Value );
				}
			}
			trnfContent.Find("TextOptionBless").gameObject.SetActive( true );
			trnfContent.Find("ImageSplit4").gameObject.SetActive( true );
		}
		else
		{
			trnfContent.Find("TextOptionBless").gameObject.SetActive( false );
			trnfContent.Find("ImageSplit4").gameObject.SetActive( false );
		}

		//연마 옵션 불러오기
		{
			Transform trnfGemUltimate = trnfContent.Find("TextOptionUltimate");
			// Type 4 attributes for this gear at its awakening level form one ultimate group; the
			// section is hidden for non-ultimate gear or when the list is empty.
			List<UltimateAwakeLevelAttr> attrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4 );

			if ( !heroGear.Gear.IsUltimateGear || attrList == null || attrList.Count == 0 )
			{
				trnfGemUltimate.gameObject.SetActive( false );
				trnfContent.Find("ImageSplit5").gameObject.SetActive( false );
			}
			else
			{
				trnfGemUltimate.gameObject.SetActive( true );
				trnfContent.Find("ImageSplit5").gameObject.SetActive( true );
				trnfGemUltimate.Find("Button").gameObject.SetActive( false );

				if ( heroGear.AwakeningLevel > 0 )
				{
					trnfGemUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
				}
				else
				{
					trnfGemUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
				}

				// Sorted by AttrId ascending so lines keep a stable order; after every child is
				// hidden, child j shows attribute j.
				attrList.Sort((a,b) => {
					if ( a.AttrId > b.AttrId )
					{
						return 1;
					}
					else if ( a.AttrId < b.AttrId )
					{
						return -1;
					}
					return 0;
				});

				for ( int j = 0 ; j < trnfGemUltimate.childCount; j++ )
				{
					trnfGemUltimate.GetChild(j).gameObject.SetActive( false );

				}

				for ( int j = 0 ; j < attrList.Count; j++ )
				{
					Transform trnfOpt = trnfGemUltimate.GetChild(j);
					if ( trnfOpt == null )
					{
						continue;
					}
					trnfOpt.gameObject.SetActive( true );
					trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName( attrList[j].AttrId );
					trnfOpt.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName( attrList[j].AttrId );
					trnfOpt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrList[j].AttrId, heroGear.GetUltimateOption( attrList[j].AttrId ));
					trnfOpt.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(attrList[j].AttrId, attrList[j].AttrMaxValue));
				}
			}
		}

		//젬 옵션 불러오기
		{
			Transform trnfGemUltimate = trnfContent.Find("TextOptionGem");
			// Type 5 attributes form the gem group, written to TextP0, TextP1 and so on in AttrId
			// order, with the gear's gem value and the table maximum.
			List<UltimateAwakeLevelAttr> attrList = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5 );

			if ( !heroGear.Gear.IsUltimateGear || attrList == null || attrList.Count == 0 )
			{
				trnfGemUltimate.gameObject.SetActive( false );
				trnfContent.Find("ImageSplit6").gameObject.SetActive( false );
			}
			else
			{
				trnfGemUltimate.gameObject.SetActive( true );
				trnfContent.Find("ImageSplit6").gameObject.SetActive( true );
				trnfGemUltimate.Find("Button").gameObject.SetActive( false );

				if ( heroGear.AwakeningLevel > 0 )
				{
					trnfGemUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
				}
				else
				{
					trnfGemUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
				}

				attrList.Sort((a,b) => {
					if ( a.AttrId > b.AttrId )
					{
						return 1;
					}
					else if ( a.AttrId < b.AttrId )
					{
						return -1;
					}
					return 0;
				});

				for ( int j = 0 ; j < attrList.Count; j++ )
				{
					Transform trnfOpt = trnfGemUltimate.Find("TextP"+j);
					trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName( attrList[j].AttrId );
					trnfOpt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrList[j].AttrId, heroGear.GetGemOption( attrList[j].AttrId ));
					trnfOpt.Find("TextMax").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(attrList[j].AttrId, attrList[j].AttrMaxValue));
				}
			}
		}

		// The close button sits on ImageEquipmentInfo and is rebound to CloseGearPopup on every
		// fill.
		transform.Find("PopupInfo").gameObject.SetActive( true );
		transform.Find("PopupInfo/ImageEquipmentOptions").gameObject.SetActive( true );
		transform.Find("PopupInfo/ImageEquipmentInfo").gameObject.SetActive( true );
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener( CloseGearPopup );
		InsertSoundEvent(trnfBg.Find("ButtonClose"), 1);
	}

	/// <summary>
	/// Destroys the rows created under TextOptionChange and TextOptionRare, keeping the Button and
	/// TextNo children of the latter, resets the option scroll to the top and hides the gear
	/// panels.
	/// </summary>
	public void CloseGearPopup()
	{
		Transform trnfGearPopup = transform.Find("PopupInfo");
		Transform trnfContent = trnfGearPopup.Find( "ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionChange" );

		for ( int i = 0; i < trnfContent.childCount; i++ )
		{
			Destroy( trnfContent.GetChild(i).gameObject );
		}

		trnfContent = trnfGearPopup.Find("ImageEquipmentOptions/Scroll View/Viewport/Content/TextOptionRare");
		for ( int i = 0; i < trnfContent.childCount; i++ )
		{
			if ( (trnfContent.GetChild(i).name == "Button") || (trnfContent.GetChild(i).name == "TextNo") )
			{
				continue;
			}
			Destroy( trnfContent.GetChild(i).gameObject );
		}
		trnfGearPopup.Find("ImageEquipmentOptions/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

		trnfGearPopup.gameObject.SetActive( false );
		trnfGearPopup.Find("ImageEquipmentOptions").gameObject.SetActive( false );
		trnfGearPopup.Find("ImageEquipmentInfo").gameObject.SetActive( false );
	}

	public void CloseItemPopup()
	{
		Transform trnfItemPopup = transform.Find("PopupInfo");
		trnfItemPopup.gameObject.SetActive( false );
		trnfItemPopup.Find("ImageItemInfo").gameObject.SetActive( false );
	}

	//attribute gap
	private void AssembleInfoOpt( Transform trnfOpt, int nAttributeId, float nOptValue )
	{
		// Writes an attribute name and its absolute value through the A03_TXT_207 format.
		trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfOpt.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}
	//attribute gap
	private void AssembleInfoOpt( Transform trnfOpt, int nAttributeId, float nOptValue, int nColor )
	{
		// Colored variant: the name is wrapped with CoverColorToString, and the sign selects
		// A03_TXT_209 or A03_TXT_210; a value of 0 leaves the value text unchanged.
		trnfOpt.GetComponent<Text>().text = CoverColorToString( nColor, Config.instance.GetAttrName(nAttributeId) );

		if ( nOptValue > 0 )
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if ( nOptValue < 0 )
		{
			trnfOpt.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	//change value opt
	private void CreateInfoOpt( Transform trnfParent, int nAttributeId, float nOptValue )
	{
		// Clones the option-row prefab at the parent's position, names it after the attribute id
		// and writes the absolute value; CloseGearPopup removes these rows.
		Transform trnfText = UnityEngine.Object.Instantiate<Transform>( m_trnfTextOpt, trnfParent.position, Quaternion.identity);

		RectTransform rectText = trnfText.GetComponent<RectTransform>();
		rectText.SetParent( trnfParent );
		rectText.name = "TextOpt" + nAttributeId;
		rectText.anchoredPosition3D = new Vector3( 0, 0, 0 );
		rectText.offsetMax = new Vector2(0, 1);
		rectText.offsetMin = new Vector2(0, 1);
		rectText.localScale = new Vector3( 1, 1, 1 );
		rectText.localEulerAngles = new Vector3( 0, 0, 0 );

		trnfText.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
		trnfText.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
	}

	private void CreateInfoOpt( Transform trnfParent, int nAttributeId, float nOptValue, int nColor )
	{
		// Colored row used by the comparison block; the sign of nOptValue selects the format, as
		// in the colored AssembleInfoOpt.
		Transform trnfText = UnityEngine.Object.Instantiate<Transform>( m_trnfTextOpt, trnfParent.position, Quaternion.identity);

		RectTransform rectText = trnfText.GetComponent<RectTransform>();
		rectText.SetParent( trnfParent );
		rectText.name = "TextOpt" + nAttributeId;
		rectText.anchoredPosition3D = new Vector3( 0, 0, 0 );
		rectText.offsetMax = new Vector2(0, 1);
		rectText.offsetMin = new Vector2(0, 1);
		rectText.localScale = new Vector3( 1, 1, 1 );
		rectText.localEulerAngles = new Vector3( 0, 0, 0 );

		trnfText.GetComponent<Text>().text = CoverColorToString( nColor, Config.instance.GetAttrName(nAttributeId) );
		if ( nOptValue > 0 )
		{
			trnfText.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
		else if ( nOptValue < 0 )
		{
			trnfText.Find("Text").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
		}
	}

	/// <summary>
	/// Only type 2 links become a HeroItem carrying the id and owned flag; any other type logs a
	/// message and returns null.
	/// </summary>
	private HeroItem RelieveChatItem( PDChatItem chatItem )
	{
		if ( chatItem.type == 2 )
		{
			return new HeroItem { ItemId = chatItem.itemId, Owned = chatItem.owned };
		}
		Debug.Log("아이템이 아닙니다.");
		return null;
	}

	/// <summary>
	/// Returns at once when the popup already exists.
	/// </summary>
	private void CreateUndefinedPopup()
	{
		if ( m_bCreateUndefinedPopup )
		{
			return;
		}
		RectTransform rectPopup = Instantiate( Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupUndefined") ).GetComponent<RectTransform>();
		rectPopup.SetParent( transform );
		rectPopup.name = "PopupUndefined";
		rectPopup.anchoredPosition3D = Vector3.zero;
		rectPopup.localScale = Vector3.one;
		rectPopup.offsetMin = Vector2.zero;
		rectPopup.offsetMax = Vector2.zero;
		m_bCreateUndefinedPopup = true;
	}

	private void InitUndefinedPopupString()
	{
		Transform trnfBg = transform.Find("PopupUndefined/PopupBackground");

		trnfBg.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
		trnfBg.Find("ItemSection/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];
		trnfBg.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
	}

	/// <summary>
	/// Public. Shows an unidentified gear's name, picture, owned mark and tier or grade line, plus
	/// hand and type labels for types 100 through 199, and rebinds Close.
	/// </summary>
	public void OpenUndefinedPopup(HeroGear heroGear)
	{
		if ( !m_bCreateUndefinedPopup )
		{
			CreateUndefinedPopup();
			InitUndefinedPopupString();
		}

		Transform trnfBg = transform.Find("PopupUndefined/PopupBackground");
		trnfBg.Find("TextName").GetComponent<Text>().text = string.Format( Config.instance.Dic["A03_TXT_273"], heroGear.ItemName );
		Transform trnfSection = trnfBg.Find( "ItemSection" );
		trnfSection.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId );
		trnfSection.Find("Item/ImageEquipment").gameObject.SetActive( true );
		if ( heroGear.Owned )
		{
			trnfSection.Find("Item/ImageBelong").gameObject.SetActive( true );
		}
		else
		{
			trnfSection.Find("Item/ImageBelong").gameObject.SetActive( false );
		}

		Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

		if ( gear != null )
		{
			if ( gear.IsUltimateGear )
			{
				trnfSection.Find( "TextTier" ).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
			}
			else
			{
				trnfSection.Find( "TextTier" ).GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
			}
		}

		if ( heroGear.GearType/100 == 1 )
		{
			trnfSection.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand?Config.instance.Dic["A03_TXT_206"]:Config.instance.Dic["A03_TXT_205"];
			trnfSection.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
			trnfSection.Find("TextHand").gameObject.SetActive( true );
			trnfSection.Find("TextWeapon").gameObject.SetActive( true );
			trnfSection.Find("Image").gameObject.SetActive( true );
		}
		else
		{
			trnfSection.Find("TextHand").gameObject.SetActive( false );
			trnfSection.Find("TextWeapon").gameObject.SetActive( false );
			trnfSection.Find("Image").gameObject.SetActive( false );
		}

		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
		trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener( () => {
			CloseUndefinedPopup();
		});
		InsertSoundEvent(trnfBg.Find("ButtonClose"), 1);

		trnfBg.parent.gameObject.SetActive( true );
	}

	private void CloseUndefinedPopup()
	{
		Transform trnfUndefined = transform.Find("PopupUndefined");
		trnfUndefined.gameObject.SetActive( false );
	}



	/// <summary>
	/// Public send path, and its order matters. Empty text returns at once, and a level below the
	/// target's gate opens the limit popup while keeping the text. Link offsets are computed before
	/// the composing state is cleared, and banned words are then masked. The field is cleared
	/// before the size, block and chat-ban checks, so a message refused there is discarded. A
	/// message that passes loses its surrogate pairs and is raised as a whisper or a chat.
	/// </summary>
	public void SendChattingMessage()
	{
		if ( m_inputField.text.Length == 0 )
		{
			m_inputField.text = string.Empty;
			return;
		}

		// Gates per target index: 1 needs level 10, 2 needs 15, 3 needs 20, 4 needs 25, 5 needs 5
		// and 7 needs 10, and other indexes pass. Example: a level 12 player sending to index 2
		// gets the limit popup.
		switch(s_nChatTargetIndex)
		{
		case 1:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 10) {
				OpenPopupLimit();
				return;
			}
			break;
		case 2:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 15) {
				OpenPopupLimit();
				return;
			}
			break;
		case 3:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 20) {
				OpenPopupLimit();
				return;
			}
			break;
		case 4:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 25) {
				OpenPopupLimit();
				return;
			}
			break;
		case 5:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 5) {
				OpenPopupLimit();
				return;
			}
			break;
		case 7:
			if(Config.instance.SelectedPlayCharacter.TotalLevel < 10) {
				OpenPopupLimit();
				return;
			}
			break;
		default:
			break;
		}

		PDChatItem[] chatItems = new PDChatItem[m_chatItemList.Count];

        if (m_text2 == null)
            Debug.Log("m_text2 is null");

        if (m_text2 != null && m_text2.text == null)
            Debug.Log("m_text2.text is null");

		// In "ar" the converted display text is sent; otherwise the field text is.
		string message = ( m_text2 != null ) ? m_text2.text : m_inputField.text;
		if ( m_chatItemList.Count > 0 )
		{
			// Each PDChatItem gets its link's character offset from AssembleStartFlag.
			AssembleStartFlag();
			for ( int i = 0; i < m_chatItemList.Count; i++ )
			{
				chatItems[i] = m_chatItemList[i];
				chatItems[i].position = m_nStartFlagList[i];
			}
		}

		// Banned words are matched case-insensitively on a lowercase copy and replaced there by
		// one '*' per character. Each '*' position is then copied into the original message, which
		// keeps its case elsewhere. Example: banning "bad" turns "So BAD" into "So ***".
		var targetMessage = message.ToLower();
		for ( int i = 0; i < Config.instance.ChatBanWordList.Count; i++ )
		{
			if ( targetMessage.Contains( Config.instance.ChatBanWordList[i].Word.ToLower() ) )
			{
				string banWord = string.Empty;
				for ( int j = 0; j < Config.instance.ChatBanWordList[i].Word.Length; j++ )
				{
					banWord += "*";
				}
				targetMessage = targetMessage.Replace(Config.instance.ChatBanWordList[i].Word.ToLower(), banWord );
			}
		}

		for ( int i = 0; i < targetMessage.Length; i++ )
		{
			if ( targetMessage[i] == '*' )
			{
				message = message.Remove( i, 1 );
				message = message.Insert( i, "*" );
			}
		}

		// When any filter other than 0 is showing, the left tab switches to the target's type;
		// target 5 has no tab and selects tab 0 instead.
		if ( m_nChatFilterIndex != 0 )
		{
			if ( s_nChatTargetIndex == 5 )
			{
				m_trnfBg.Find("Toggles/Toggle0").GetComponent<Toggle>().isOn = true;
			}
			else
			{
				m_trnfBg.Find("Toggles/Toggle" + s_nChatTargetIndex).GetComponent<Toggle>().isOn = true;
			}
		}

		m_sPreText = string.Empty;
		m_chatItemList.Clear();
		m_sItemNameList.Clear();
		m_nStartFlagList.Clear();
		m_inputField.text = string.Empty;

		// The byte count uses Encoding.Default, so the 128-byte limit depends on that encoding; a
		// longer message shows toast A04_TXT_024.
		if ( Encoding.Default.GetByteCount(message.ToCharArray()) > 128 )
		{
			ToastingEvent( Config.instance.Dic["A04_TXT_024"], 1 );
			return;
		}

		// IsBlocked returning 1 shows an alert, and the chat ban flag in Config shows toast
		// A04_TXT_028.
		if ( Config.instance.SelectedPlayCharacter.IsBlocked() == 1 )
		{
			AlertEvent( Config.instance.Dic["A02_TXT_176"], Config.instance.Dic["A04_BTN_016"], null );
            return;
		}

		if ( !Config.instance.IsChattingAvailable )//채금 설정으로 인해 채팅을 보낼 수 없음
		{
			ToastingEvent( Config.instance.Dic["A04_TXT_028"], 0 );
			return;
		}

		// Index 4 sends a whisper to s_sWhisperTarget; any other index is passed as the chat type.
		if ( s_nChatTargetIndex == 4 )
		{
			SendWhisperMessage( Config.instance.SelectedPlayCharacter.CharacterAccountId, s_sWhisperTarget, RemoveSurrogatePairs(message, string.Empty), chatItems );
		}
		else
		{
			SendChatMessage( s_nChatTargetIndex, RemoveSurrogatePairs(message, string.Empty), chatItems );
		}
	}

	/// <summary>
	/// Public entry for a received chat. The chat is stored in every case and drawn now when it is
	/// an advertisement or matches the current filter; for filter 7, this live check accepts types
	/// 2, 3, 4 and 6.
	/// </summary>
	public void UpdateChattingMessage( Chat chat )
	{
		m_chatMessageList.Add( chat );

		if ( chat.PartyAdvertisement )
		{
			CreateAdvertisementChat( chat );
		}
		else if ( m_nChatFilterIndex == 0 || (byte)m_nChatFilterIndex == chat.ChatType || ( m_nChatFilterIndex == 7 && ( chat.ChatType == 2 || chat.ChatType == 3 || chat.ChatType == 4 || chat.ChatType == 6 ) ) )
		{
			CatchAndWrite( chat );

			// Auto-scroll happens only when the view was already at the bottom, within 0.01, so a
			// player reading older lines is not moved.
			if ( m_scrollRect.verticalNormalizedPosition <= 0.01f )
			{
				StartCoroutine( IFixScrollValue() );
			}
		}
	}
	//현재 친구 리스트
	private void SendFriendList()
	{
		SendFriendListEvent();
	}
	//이하 현재 친구리스트 정보 업데이트
	public void UpdateFriendList( Friend[] friends )
	{
		// Public reply to the friend list request: keeps entries of Type 1, sorts them by RegTime
		// from the oldest, adds their cards and shows the panel through OpenFriendDisplay. If the
		// panel was never opened, that call takes its first-time path instead.
		m_friendList.Clear();

		for ( int i = 0; i < friends.Length; i++ )
		{
			if ( friends[i].Type == 1 )
			{
				m_friendList.Add( friends[i] );
			}
		}

		m_friendList.Sort ((Friend friend1, Friend friend2) => friend1.RegTime.CompareTo(friend2.RegTime));

		CreateNameCardList( 1 );
		OpenFriendDisplay();
	}
}
