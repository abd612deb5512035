/*
 * Drives an in-game mailbox window. It asks for the mail list through events, builds one row per
 * mail, shows the opened mail's text, currency and attachments, and lets the player claim or
 * delete mail one at a time or by selection. Requests leave through the four events, and the
 * public Update methods apply the results back onto m_lMailList and onto the row objects, which
 * are found by their "Mail"+nId names. Selection lives in each PostMail's bSelected and is
 * mirrored by the row checkboxes and a select-all toggle, with two flags stopping them from
 * re-entering each other. Clicking an attachment slot opens an item-detail popup, created on first
 * use, that draws gear stats, rare options, runes, bless and ultimate bonuses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupPostControl : MonoBehaviour
{
	
	/// <summary>
	/// RECOMMAND and ALERT share the single message popup instance and differ only in their texts
	/// and in what the first button does. ITEMINFO is the separate item-detail popup.
	/// </summary>
	private enum PopupType
	{
		RECOMMAND,
		ALERT,
		ITEMINFO
	}

	#region variables

	/// <summary>
	/// Root of the mail window. The three display areas below are found under it in Awake.
	/// </summary>
	private Transform m_trnfBg;
	private Transform m_trnfPopup;

	private Transform m_trnfPostList;
	private Transform m_trnfPostContents;
	private Transform m_trnfPostAttachItem;
	/// <summary>
	/// The message popup and the item-info popup are created on first use by InstantiatePopup and
	/// stay null until then. Both are parented under m_trnfPopup.
	/// </summary>
	private Transform m_trnfPopupMessage;
    private Transform m_trnfPopupItemInfo;

	/// <summary>
	/// Row prefab, loaded once in Awake and cloned for each mail by InstantiateMail.
	/// </summary>
	private GameObject gmObjMailPref;

	private GameUI m_GameUI;

	/// <summary>
	/// Current mail list as last handed to UpdateMailList. Row names, selection counts and lookups
	/// by sMailId or nId all read this list.
	/// </summary>
	private List< PostMail > m_lMailList;
	/// <summary>
	/// Reusable buffer of mails about to be claimed. It is cleared and refilled before each claim
	/// request.
	/// </summary>
	private List< PostMail > m_lReceivedMailList;
	/// <summary>
	/// Mail ids sent with the last delete request. UpdateDeletedMailUI reads it to see whether the
	/// open mail was deleted, then clears it.
	/// </summary>
	private List< string > m_lDeletedMailList;
	/// <summary>
	/// Mail whose row was last toggled. It is taken from m_lMailList, so it is the same object the
	/// Update methods change. It is null when nothing is open and after a delete.
	/// </summary>
	private PostMail m_nMail = null;

	/// <summary>
	/// Three localized toast texts filled in Awake. Index 0 is shown whenever there is nothing to
	/// claim, 1 when a claim result comes back empty, and 2 when a claim succeeds.
	/// </summary>
	private string[] announceMsg = new string[ 3 ];

	/// <summary>
	/// Set when the single-mail claim button starts a claim. UpdateReceivedMailUI then opens the
	/// RECOMMAND popup once and clears the flag.
	/// </summary>
	private bool m_bReceiveOneOnly = false;
	private int m_nReceivedMailCount = 0;
	private int m_nUpdateType = 0;
	/// <summary>
	/// While m_bClickEvent is false, row checkbox changes only record bSelected and do not re-check
	/// the header toggle. While m_bAllClickEvent is false, header changes only move the header
	/// toggle silently. OnValueChangedSelectAll and OnValueChangedSelect each lower one flag around
	/// their own toggle writes.
	/// </summary>
	private bool m_bClickEvent = false;
	private bool m_bAllClickEvent = false;

	#endregion


	#region event handler

	/// <summary>
	/// Requests the mail list. It is raised from Start and after each delete, and is invoked
	/// without a null check, so a subscriber must be attached before those points.
	/// </summary>
	public delegate void SendMailListDelegate();
	public event SendMailListDelegate SendMailListEvent;

	/// <summary>
	/// Requests the contents of one mail, by its sMailId, when its row is switched on.
	/// </summary>
	public delegate void SendMailInfoDelegate( string id );
	public event SendMailInfoDelegate SendMailInfoEvent;

	/// <summary>
	/// Requests claiming the given mail ids. SendReceivedMail raises it only with a non-empty
	/// array.
	/// </summary>
	public delegate void SendReceivedMailDelegate( string[] id );
	public event SendReceivedMailDelegate SendReceivedMailEvent;

	/// <summary>
	/// Requests deleting the given mail ids.
	/// </summary>
	public delegate void SendDeletedMailDelegate( string[] id );
	public event SendDeletedMailDelegate SendDeletedMailEvent;
	
	#endregion


	/// <summary>
	/// The order matters here. The display transforms must be found before InitString, InitButton
	/// and ResetPostInfo use them, and the lists must exist before any button can fire.
	/// GameObject.Find needs an active object named "GameUI" in the scene.
	/// </summary>
	private void Awake()
	{
		announceMsg[ 0 ] = Config.instance.Dic[ "A11_TXT_008" ];
		announceMsg[ 1 ] = Config.instance.Dic[ "A11_TXT_009" ];
		announceMsg[ 2 ] = Config.instance.Dic[ "A11_TXT_010" ];

		m_trnfBg = transform.Find( "PopupBackground" );
		m_trnfPopup = transform.Find( "Popup" );
		m_GameUI = GameObject.Find( "GameUI" ).GetComponent< GameUI >();
		m_trnfPostList = m_trnfBg.Find( "Display0" );
		m_trnfPostContents = m_trnfBg.Find( "Display1" );
		m_trnfPostAttachItem = m_trnfBg.Find( "Display2" );

		gmObjMailPref = Config.instance.LoadBundleAsset< GameObject >( "gui_post", "Post0" );

		InitParameter();
		InitString();
		InitButton();

		ResetPostInfo( true );
	}

	/// <summary>
	/// Asking for the list in Start rather than Awake gives other components their own Awake to
	/// subscribe to SendMailListEvent first.
	/// </summary>
	private void Start()
	{
		SendMailListEvent();
	}

	/// <summary>
	/// Both guard flags start true, so user clicks on either kind of toggle are handled normally.
	/// </summary>
	private void InitParameter()
	{
		m_lMailList = new List< PostMail >();
		m_lReceivedMailList = new List< PostMail >();
		m_lDeletedMailList = new List< string >();
		m_nReceivedMailCount = 0;
		m_bClickEvent = true;
		m_bAllClickEvent = true;
		m_nMail = null;
	}

	/// <summary>
	/// The sender and title value fields start empty; UpdateMailInfoUI fills them.
	/// </summary>
	private void InitString()
	{
		m_trnfBg.Find( "Title/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_NAME_001" ];
		m_trnfPostList.Find( "Title/TextAll" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_001" ];
		m_trnfPostList.Find( "Title/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_002" ];
		m_trnfBg.Find( "Buttons/Button0/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_BTN_001" ];
		m_trnfBg.Find( "Buttons/Button1/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_BTN_002" ];
		m_trnfBg.Find( "Button/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_BTN_003" ];
		m_trnfPostContents.Find( "TextSender/Text0" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_003" ];
		m_trnfPostContents.Find( "TextSender/Text1" ).GetComponent< Text >().text = string.Empty;
		m_trnfPostContents.Find( "TextTitle/Text0" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_004" ];
		m_trnfPostContents.Find( "TextTitle/Text1" ).GetComponent< Text >().text = string.Empty;
		m_trnfPostAttachItem.Find( "ImageTitle/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_005" ];
	}

    /// <summary>
    /// Called only once, right after the item-info popup is first created, because these labels
    /// never change.
    /// </summary>
    private void InitGearPopupString()
    {
        Transform trParant = null;

        trParant = m_trnfPopupItemInfo.Find("ImageEquipmentInfo");
        trParant.Find("Item/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
        trParant.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        trParant.Find("TextOption/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
        trParant.Find("TextOption/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];

        trParant = m_trnfPopupItemInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");
        trParant.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
        trParant.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
        trParant.Find("TextOptionAttr").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_138"];
        trParant.Find("TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
    }

	/// <summary>
	/// The "Button" handler claims only the mail that is currently open. It looks that mail up
	/// again in m_lMailList by nId and sends it as a one-element list through ReceiveMail, which
	/// rejects it with a toast if it is already claimed.
	/// </summary>
	private void InitButton()
	{
		m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().onValueChanged.AddListener( ( bool value ) =>
		{
			OnValueChangedSelectAll( value );
		} );

		m_trnfBg.Find( "Buttons/Button0" ).GetComponent< Button >().onClick.AddListener( () =>
		{
			ReceiveSelectedMail();
		} );

		m_trnfBg.Find( "Buttons/Button1" ).GetComponent< Button >().onClick.AddListener( () =>
		{
			DeleteSelectedMail( false );
		} );

		m_trnfBg.Find( "Button" ).GetComponent< Button >().onClick.AddListener( () =>
		{
			m_bReceiveOneOnly = true;

			if( m_nMail == null )
			{
				m_GameUI.DisplayToastMessage( announceMsg[ 0 ], 1, ToastPosition.Center );
			}
			else
			{
				PostMail mail = m_lMailList.Find( ( PostMail a ) => { return a.nId == m_nMail.nId; } );

				m_lReceivedMailList.Clear();
				m_lReceivedMailList.Add( mail );
				ReceiveMail( m_lReceivedMailList );
			}
		} );
	}

    /// <summary>
    /// Adds one rare-option line under trnfParant by cloning the "TextOpt" prefab. The sign of
    /// nValue picks the color and the format key. For example, nValue -5 uses sColor2, key
    /// A03_TXT_210 and the value 5 through Mathf.Abs, while nValue 5 uses sColor1 and A03_TXT_209.
    /// The name line always uses A03_TXT_211 with the same color. Every caller in this class passes
    /// only positive values.
    /// </summary>
    private void MakeTextOptRare(Transform trnfParant, int attrid, float nValue
                                , string sColor1 = "FFFFFF", string sColor2 = "FFFFFF")
    {
        Transform trnfList = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform, trnfParant.position, Quaternion.identity);
        Text Text;
        RectTransform rectTr = trnfList.GetComponent<RectTransform>();

        // Reparenting after Instantiate, then zeroing position, offsets and rotation and setting
        // scale to 1, makes the clone fit the parent's layout wherever it was spawned.
        rectTr.SetParent(trnfParant);
        rectTr.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
        rectTr.offsetMax = new Vector2(0.0f, 1.0f);
        rectTr.offsetMin = new Vector2(0.0f, 1.0f);
        rectTr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rectTr.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

        if (nValue >= 0.0f)
        {
            Text = trnfList.GetComponent<Text>();
            Text.text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor1, Config.instance.GetAttrName(attrid));

            Text = trnfList.Find("Text").GetComponent<Text>();
            Text.text = string.Format(Config.instance.Dic["A03_TXT_209"], sColor1, Config.instance.FormatAttributeValue(attrid, nValue));
        }
        else
        {
            Text = trnfList.GetComponent<Text>();
            Text.text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor2, Config.instance.GetAttrName(attrid));

            Text = trnfList.Find("Text").GetComponent<Text>();
            Text.text = string.Format(Config.instance.Dic["A03_TXT_210"], sColor2, Config.instance.FormatAttributeValue(attrid, Mathf.Abs(nValue)));
        }
    }

    /// <summary>
    /// Builds one list row for a mail. The row's name, "Mail"+nId, is the key that
    /// OnValueChangedSelectAll, OnValueChangedSelect and UpdateReceivedMailUI later use to find its
    /// toggles and images, so nId must be unique across the list.
    /// </summary>
    private void InstantiateMail( PostMail mail )
	{
		GameObject ogjMail = (GameObject)Instantiate( gmObjMailPref );
		RectTransform trnfMail = ogjMail.GetComponent< RectTransform >();

		trnfMail.name = "Mail" + mail.nId;
		trnfMail.SetParent( m_trnfPostList.Find( "ImageView/List" ) );
		trnfMail.anchoredPosition3D = new Vector3( 0.0f, 0.0f, 0.0f );
		trnfMail.offsetMax = new Vector2( 0.0f, 0.0f );
		trnfMail.offsetMin = new Vector2( 0.0f, 0.0f );
		trnfMail.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		trnfMail.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );

		// All "ImagePost" toggles share the list's ToggleGroup, so opening one mail switches the
		// previously opened one off, which runs its false branch below.
		trnfMail.Find( "ImagePost" ).GetComponent< Toggle >().group = m_trnfPostList.Find( "ImageView" ).GetComponent< ToggleGroup >();
		trnfMail.Find( "ImagePost" ).GetComponent< Toggle >().onValueChanged.AddListener( ( bool value ) =>
		{
			// m_nMail is assigned on both the on and the off events, so it follows whichever row
			// fired last.
			m_nMail = m_lMailList.Find( ( PostMail a ) => { return a.sMailId == mail.sMailId; } );

			// Turning a row on requests its contents, and UpdateMailInfo later merges the reply
			// into m_lMailList. Turning an opened row off shows its read mark.
			if( value == true )
			{
				m_nUpdateType = 0;
				SendMailInfoEvent( mail.sMailId );
			}
			else if( value == false && mail.bOpened == true )
			{
				trnfMail.Find( "ImageRead" ).GetComponent< Image >().enabled = true;
			}
		} );
		// The separate "Toggle" is the multi-select checkbox and only feeds bSelected through
		// OnValueChangedSelect.
		trnfMail.Find( "Toggle" ).GetComponent< Toggle >().onValueChanged.AddListener( ( bool value ) =>
		{
			OnValueChangedSelect( value, mail );
		} );

		// nRemainTime is in seconds and is split into days, hours, minutes and seconds for the
		// format. For example, 90061 seconds gives 1, 1, 1 and 1.
		TimeSpan remainTime = TimeSpan.FromSeconds( mail.nRemainTime );
		trnfMail.Find( "ImagePost/ImageLine0/Text" ).GetComponent< Text >().text = Config.instance.Dic[ "A11_TXT_014" ] + " " + mail.sTitle;
		trnfMail.Find( "ImagePost/ImageLine1/Text" ).GetComponent< Text >().text =
			string.Format( Config.instance.Dic[ "A11_TXT_015" ], remainTime.Days, remainTime.Hours, remainTime.Minutes, remainTime.Seconds );

		if( mail.bOpened == true )
		{
			trnfMail.Find( "ImageRead" ).GetComponent< Image >().enabled = true;
		}

		// Mail that is already claimed gets the gift sprite; UpdateReceivedMailUI sets the same
		// sprite when a claim completes.
		if( mail.bReceived == true )
		{
			trnfMail.Find( "ImagePost/ImageGoods/Image" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_post", "img_gift_02" );
		}
	}

    /// <summary>
    /// Creates the popup for the given type under m_trnfPopup and stores it in the matching field.
    /// RECOMMAND and ALERT both produce the "PopupMessage" instance and ITEMINFO produces
    /// "PopupInfo". Any other value returns before the reparenting step, so rectTr is never used
    /// while null.
    /// </summary>
    private void InstantiatePopup(PopupType type)
    {
        RectTransform rectTr = null;

        switch (type)
        {
            case PopupType.RECOMMAND:
            case PopupType.ALERT:
                {
                    GameObject gmObjMsgPopup = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_post", "PopupMessage"));
                    m_trnfPopupMessage = gmObjMsgPopup.transform;
                    rectTr = m_trnfPopupMessage.GetComponent<RectTransform>();

                    rectTr.name = "PopupMessage";
                }
                break;
            case PopupType.ITEMINFO:
                {
                    GameObject gmObjPopupInfo = (GameObject)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_post", "PopupInfo"));
                    m_trnfPopupItemInfo = gmObjPopupInfo.transform;
                    rectTr = m_trnfPopupItemInfo.GetComponent<RectTransform>();

                    rectTr.name = "PopupInfo";
                }
                break;
            default:
                return;
        }

        // Same reparent-and-reset sequence as the row and option clones, stretching the popup over
        // its parent with zero offsets.
        rectTr.SetParent(m_trnfPopup);
		rectTr.anchoredPosition3D = new Vector3( 0.0f, 0.0f, 0.0f );
		rectTr.offsetMin = new Vector2( 0.0f, 0.0f );
		rectTr.offsetMax = new Vector2( 0.0f, 0.0f );
		rectTr.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		rectTr.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
	}

	/// <summary>
	/// First button of the RECOMMAND popup. It deletes only the open mail, found again in
	/// m_lMailList by nId, so m_nMail must still be set. The popup closes right after the request,
	/// before the delete result arrives.
	/// </summary>
	public void DeleteAccept()
	{
		PostMail mail = m_lMailList.Find( ( PostMail a ) => { return a.nId == m_nMail.nId; } );

		m_lDeletedMailList.Clear();
		m_lDeletedMailList.Add( mail.sMailId );
		SendDeletedMailEvent( m_lDeletedMailList.ToArray() );

		CloseMessagePopup();
	}

	/// <summary>
	/// First button of the ALERT popup. The player has confirmed deleting selected mail that still
	/// holds unclaimed contents, so passing true skips that check in DeleteSelectedMail.
	/// </summary>
	public void DeleteAllAccept()
	{
		DeleteSelectedMail( true );
		CloseMessagePopup();
	}

	/// <summary>
	/// Spreads row creation over frames, one row per frame, so a long list does not stall a single
	/// frame. UpdateMailList starts this coroutine by its string name, so renaming the method
	/// breaks that call.
	/// </summary>
	private IEnumerator Coroutine_InstantiateMail()
	{
		List< PostMail > mailList = m_lMailList;

		for( int i = 0; i < m_lMailList.Count; i++ )
		{
			InstantiateMail( mailList[ i ] );
			yield return null;
		}
	}

	/// <summary>
	/// Collects selected mail that is not yet claimed into m_lReceivedMailList. With no selection
	/// it resets all toggles and shows a toast. A selection made only of claimed mail shows
	/// announceMsg[0]. Otherwise the claim goes out; for example, with three mails selected of
	/// which one is unclaimed, only that one is sent. It clears m_bReceiveOneOnly, so a batch claim
	/// never opens the RECOMMAND popup.
	/// </summary>
	public void ReceiveSelectedMail()
	{
		bool selected = false, received = false;

		m_lReceivedMailList.Clear();
		m_bReceiveOneOnly = false;
		for( int i = 0; i < m_lMailList.Count; i++ )
		{
			if( m_lMailList[ i ].bSelected == true )
			{
				selected = true;

				if( m_lMailList[ i ].bReceived == false )
				{
					received = true;
					m_lReceivedMailList.Add( m_lMailList[ i ] );
				}
			}
		}

		if( selected == false )
		{
			ResetAllToggleOff();
			m_GameUI.DisplayToastMessage( Config.instance.Dic[ "A11_TXT_012" ], 0, ToastPosition.Center );
		}
        else if( received == false )
		{
			m_GameUI.DisplayToastMessage( announceMsg[ 0 ], 1, ToastPosition.Center );
		}
		else
		{
			m_nReceivedMailCount = 0;
			GetReceivingMailInfo( m_nReceivedMailCount );
		}
	}

	/// <summary>
	/// With CheckedItem false, it scans the selection. On the first selected mail that is still
	/// unclaimed, it opens the ALERT popup and stops without sending anything; the popup's confirm
	/// button comes back here with true. With true the scan is skipped and every selected mail id
	/// is sent. With nothing selected under false, it resets the toggles and shows a toast.
	/// </summary>
	public void DeleteSelectedMail( bool CheckedItem )
	{
		bool selected = false, check = true;

		m_lDeletedMailList.Clear();
		if( CheckedItem == false )
		{
			for( int i = 0; i < m_lMailList.Count; i++ )
			{
				if( m_lMailList[ i ].bSelected == true )
				{
					selected = true;
					if( m_lMailList[ i ].bReceived == false )
					{
						OpenMessagePopup( PopupType.ALERT );
						check = false;
						break;
					}
				}
			}
		}
        else
		{
			selected = true;
			check = true;
		}

		if( selected == false )
		{
			ResetAllToggleOff();
			m_GameUI.DisplayToastMessage( Config.instance.Dic[ "A11_TXT_012" ], 0, ToastPosition.Center );
		}
        else if( check == true )
		{
			for( int i = 0; i < m_lMailList.Count; i++ )
			{
				if( m_lMailList[ i ].bSelected == true )
				{
					m_lDeletedMailList.Add( m_lMailList[ i ].sMailId );
				}
			}

			SendDeletedMailEvent( m_lDeletedMailList.ToArray() );
		}
	}

	/// <summary>
	/// Sends the ids of the given mails. If any of them is already claimed, the whole batch is
	/// dropped with the announceMsg[0] toast and nothing is sent. An empty list reaches
	/// SendReceivedMail as an empty array, which ends in the same toast.
	/// </summary>
	public void ReceiveMail( List< PostMail > mail )
	{
		List< string > id = new List<string>();

		for( int i = 0; i < mail.Count; i++ )
		{
			if( mail[ i ].bReceived == true )
			{
				m_GameUI.DisplayToastMessage( announceMsg[ 0 ], 1, ToastPosition.Center );
				return;
			}

			id.Add( mail[ i ].sMailId );
		}

		SendReceivedMail( id.ToArray() );
	}

	/// <summary>
	/// Clears the detail area. With DeleteAllData true, the sender, title and body texts are
	/// emptied too; with false, only the currency badges and attachment slots are reset. Exactly
	/// five slots, Item0 to Item4, are reset. Each goes back to the default frame with its click
	/// listeners removed, so a later UpdateMailInfoUI does not stack handlers on the same button.
	/// </summary>
	private void ResetPostInfo( bool DeleteAllData )
	{
		if( DeleteAllData == true )
		{
			m_trnfPostContents.Find( "TextSender/Text1" ).GetComponent< Text >().text = null;
			m_trnfPostContents.Find( "TextTitle/Text1" ).GetComponent< Text >().text = null;
			m_trnfPostContents.Find( "TextContent/List/Text" ).GetComponent< Text >().text = null;
		}

		m_trnfPostAttachItem.Find( "Wealth/ImageOwnGold" ).gameObject.SetActive( false );
		m_trnfPostAttachItem.Find( "Wealth/ImageDia" ).gameObject.SetActive( false );
		m_trnfPostAttachItem.Find( "Wealth/ImageOwnDia" ).gameObject.SetActive( false );

		for( int i = 0; i < 5; i++ )
		{
			Transform trnf = m_trnfPostAttachItem.Find( "List/Item" + i );
			trnf.Find( "ImageOption" ).gameObject.SetActive( false );
			trnf.Find( "ImageEquipment" ).gameObject.SetActive( false );
			trnf.Find( "ImageBelong" ).gameObject.SetActive( false );
			trnf.Find( "ImageItemLock" ).gameObject.SetActive( false );
			trnf.Find( "TextCount" ).gameObject.SetActive( false );
			trnf.Find( "ImageFrame" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_post", "frm_eqmout_01" );
			trnf.GetComponent< Button >().onClick.RemoveAllListeners();
		}
	}

	/// <summary>
	/// Turns every row checkbox off. If the header toggle is on, switching it off fires its
	/// listener, which runs OnValueChangedSelectAll(false). If it is already off no event fires, so
	/// the method is called directly. m_bAllClickEvent is forced true first so that call takes the
	/// branch that changes the rows.
	/// </summary>
	public void ResetAllToggleOff()
	{
		m_bAllClickEvent = true;
		if( m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().isOn == true )
			m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().isOn = false;
		else
			OnValueChangedSelectAll( false );
	}

    /// <summary>
    /// Sends the mails that ReceiveSelectedMail gathered through ReceiveMail, then clears every
    /// selection checkbox, so the claim request goes out before the toggles reset.
    /// </summary>
    public void GetReceivingMailInfo(int startListIndex)
    {
        ReceiveMail(m_lReceivedMailList);
        ResetAllToggleOff();
    }

    /// <summary>
    /// Fills the shared message popup for the given type and shows it. Listeners are added on every
    /// open and removed only by CloseMessagePopup, so each open must be matched by a close, or a
    /// button would run its action more than once. RECOMMAND's first button deletes the open mail,
    /// and ALERT's first button deletes the selection without the unclaimed check. The close button
    /// and the second button just close.
    /// </summary>
    private void OpenMessagePopup(PopupType type)
    {
        // The popup is created on the first open only; after that the same instance is reused for
        // both types.
        if (m_trnfPopupMessage == null)
        {
            InstantiatePopup(type);
        }

        switch (type)
        {
            case PopupType.RECOMMAND:
                m_trnfPopupMessage.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A11_NAME_002"];
                m_trnfPopupMessage.Find("PopupBackground/ImageBackground/Text").GetComponent<Text>().text = Config.instance.Dic["A11_TXT_006"];
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A11_BTN_004"];
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A11_BTN_005"];

                m_trnfPopupMessage.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseMessagePopup();
                });
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
                {
                    DeleteAccept();
                });
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseMessagePopup();
                });
                break;
            case PopupType.ALERT:
                m_trnfPopupMessage.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A11_NAME_003"];
                m_trnfPopupMessage.Find("PopupBackground/ImageBackground/Text").GetComponent<Text>().text = Config.instance.Dic["A11_TXT_007"];
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button0/Text").GetComponent<Text>().text = Config.instance.Dic["A11_BTN_006"];
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A11_BTN_007"];

                m_trnfPopupMessage.Find("PopupBackground/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseMessagePopup();
                });
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
                {
                    DeleteAllAccept();
                });
                m_trnfPopupMessage.Find("PopupBackground/Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
                {
                    CloseMessagePopup();
                });
                break;
        }

		m_trnfPopupMessage.gameObject.SetActive( true );
	}

	/// <summary>
	/// Removing all three buttons' listeners here is what lets OpenMessagePopup add fresh ones next
	/// time. Do not call this before the popup exists, since m_trnfPopupMessage is dereferenced.
	/// </summary>
	private void CloseMessagePopup()
	{
		m_trnfPopupMessage.Find( "PopupBackground/ButtonClose" ).GetComponent< Button >().onClick.RemoveAllListeners();
		m_trnfPopupMessage.Find( "PopupBackground/Buttons/Button0" ).GetComponent< Button >().onClick.RemoveAllListeners();
		m_trnfPopupMessage.Find( "PopupBackground/Buttons/Button1" ).GetComponent< Button >().onClick.RemoveAllListeners();
		m_trnfPopupMessage.gameObject.SetActive( false );
	}

    /// <summary>
    /// The close-button listeners are added only when the popup is created, and CloseItemPopup does
    /// not remove them, so they are never duplicated. A reopened popup is moved to the last sibling
    /// so it draws above its siblings under m_trnfPopup.
    /// </summary>
    private void OpenItemInfoPopup()
    {
        if (m_trnfPopupItemInfo == null)
        {
            InstantiatePopup(PopupType.ITEMINFO);
            InitGearPopupString();
            m_trnfPopupItemInfo.Find("ImageEquipmentInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseItemPopup();
            });
            m_trnfPopupItemInfo.Find("ImageItemInfo/ButtonClose").GetComponent<Button>().onClick.AddListener(() =>
            {
                CloseItemPopup();
            });
        }
        else
        {
            m_trnfPopupItemInfo.SetAsLastSibling();
            m_trnfPopupItemInfo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides every child section and then the root. The two Display methods switch back on only the
    /// sections they use.
    /// </summary>
    private void CloseItemPopup()
    {
        for (int i = 0; i < m_trnfPopupItemInfo.childCount; i++)
            m_trnfPopupItemInfo.GetChild(i).gameObject.SetActive(false);

        m_trnfPopupItemInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Draws a gear into an item slot. It shows an option badge when any bless stat is above zero,
    /// plus the gear icon, an ownership mark, a lock mark when CheckCharacterType is false, and the
    /// tier label. The frame sprite ends up with a two-digit grade, so Grade 3 loads "grd_03" and
    /// the badge "opt_03".
    /// </summary>
    private void DisplayHeroGearImage(Transform trnfSlot, HeroGear heroGear, bool bBattlePoint = true)
    {
        if ((heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical) > 0)
        {
            trnfSlot.Find("ImageOption").gameObject.SetActive(true);
            trnfSlot.Find("ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("00"));
        }
        else
            trnfSlot.Find("ImageOption").gameObject.SetActive(false);
            
        trnfSlot.Find("ImageEquipment").gameObject.SetActive(true);
        trnfSlot.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade);

        if (heroGear.Owned == true)
            trnfSlot.Find("ImageBelong").gameObject.SetActive(true);
        else
            trnfSlot.Find("ImageBelong").gameObject.SetActive(false);

        if (bBattlePoint == true)
        {
            int slotID = heroGear.EquippedSlotId;
            HeroGear pHeroGear = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(slotID);
            HeroGear pHeroGear2 = null;

            if (slotID == 2 || slotID == 4)
            {
                pHeroGear2 = Config.instance.SelectedPlayCharacter.GetEquippedHeroGear(slotID + 1);

                if (pHeroGear != null)
                {
                    if (pHeroGear2 == null)
                        pHeroGear = pHeroGear2;
                    else if (pHeroGear.BattlePoint > pHeroGear2.BattlePoint)
                        pHeroGear = pHeroGear2;
                }
            }
        }

        if (heroGear.CheckCharacterType == true)
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(false);
        else
            trnfSlot.Find("ImageItemLock").gameObject.SetActive(true);

        SetTierTextColor(trnfSlot.Find("TextCount"), heroGear);
        trnfSlot.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("00"));
    }

    /// <summary>
    /// Fills the item-info popup for a gear. The header gets the name, icon, battle point and tier;
    /// then come the base stat list and the scroll list with rare options, attribute enchant,
    /// runes, bless and the ultimate sections. Each section, together with its ImageSplit
    /// separator, is shown only when the gear has data for it. bInven is passed on as the
    /// bBattlePoint flag of DisplayHeroGearImage.
    /// </summary>
    private void DisplayHeroGearInfo( HeroGear heroGear ,bool bInven)
    {
        OpenItemInfoPopup();
        m_trnfPopupItemInfo.Find("ImageEquipmentOptions").gameObject.SetActive(true);
        m_trnfPopupItemInfo.Find("ImageEquipmentInfo").gameObject.SetActive(true);
        m_trnfPopupItemInfo.Find("ImageItemInfo").gameObject.SetActive(false);

        Transform trnfListContent = m_trnfPopupItemInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform trnfInfo = m_trnfPopupItemInfo.Find("ImageEquipmentInfo");

        trnfInfo.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        Transform trnfEquip = trnfInfo.Find("Item");

        if (bInven == true)
        {
            DisplayHeroGearImage(trnfEquip, heroGear, true);
        }
        else
        {
            DisplayHeroGearImage(trnfEquip, heroGear, false);
        }

        // "#,##0" groups thousands, so 1234567 shows as "1,234,567" under a culture that uses
        // commas.
        trnfEquip.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString("#,##0");
        // The tier line needs the Gear definition; when no definition matches, TextTier keeps
        // whatever text it had before. For ultimate gear the format leaves out the tier number.
        Gear pGear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (pGear != null)
        {
            if (pGear.IsUltimateGear)
            {
                trnfEquip.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            }
            else
            {
                trnfEquip.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
            }
        }
        // "D2" pads to two digits just as "00" does in DisplayHeroGearImage, so grade 7 loads
        // "grd_07" in both places.
        trnfEquip.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));

        // Only GearType values below 200 show the hand label, separator image and weapon-type
        // label. The one-hand or two-hand text follows TwoHand.
        if (heroGear.GearType < 200)
        {
            trnfEquip.Find("TextHand").gameObject.SetActive(true);
            trnfEquip.Find("Image").gameObject.SetActive(true);
            trnfEquip.Find("TextWeapon").gameObject.SetActive(true);

            if (heroGear.TwoHand == true)
                trnfEquip.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_206"];
            else
                trnfEquip.Find("TextHand").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_205"];

            trnfEquip.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;
        }
        else
        {
            trnfEquip.Find("TextHand").gameObject.SetActive(false);
            trnfEquip.Find("Image").gameObject.SetActive(false);
            trnfEquip.Find("TextWeapon").gameObject.SetActive(false);
        }

        // Option
        string textRedColor = "FF0000";
        // The class and level requirement lines turn red, through the A03_TXT_211 color format,
        // when the current character does not meet them. The level check compares
        // RequiredHeroLevel with SelectedPlayCharacter.TotalLevel and passes when they are equal.
        Transform trnfOption = trnfInfo.Find("TextOption");
        if (heroGear.CheckCharacterType == true)
        {
            trnfOption.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
            trnfOption.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;
        }
        else
        {
            trnfOption.Find("TextJob").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, Config.instance.Dic["A03_TXT_057"]);
            trnfOption.Find("TextJob/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, heroGear.CharacterName);
        }

        if (heroGear.RequiredHeroLevel <= Config.instance.SelectedPlayCharacter.TotalLevel)
        {
            trnfOption.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
            trnfOption.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel);
        }
        else
        {
            trnfOption.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, Config.instance.Dic["A03_TXT_058"]);
            trnfOption.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, string.Format(Config.instance.Dic["A03_TXT_059"], heroGear.RequiredHeroLevel));
        }

        // Every TextOptN label from TextOpt1 up is reset. count continues past 3 when more stats
        // are positive, so the popup prefab needs at least that many TextOpt children.
        for (int i = 0; trnfOption.Find("TextOpt" + (i + 1)) != null; i++)
        {
            trnfOption.Find("TextOpt" + (i + 1)).gameObject.SetActive(false);
        }
        // count is the next free TextOpt slot. Each positive stat takes the next slot in the fixed
        // order below, so no gaps appear. For example, Strength 10, Agility 0 and Stamina 5 put
        // Strength in TextOpt1 and Stamina in TextOpt2. This order puts Stamina, attribute id 4,
        // before Intelligence, attribute id 3.
        int count = 1;

        if (heroGear.Strength > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(1);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.Strength));
            count++;
        }
        if (heroGear.Agility > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(2);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.Agility));
            count++;
        }

        if (heroGear.Stamina > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(4);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.Stamina));
            count++;
        }

        if (heroGear.Intelligence > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(3);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.Intelligence));
            count++;
        }

        if (heroGear.MaxHp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(5);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(5, heroGear.MaxHp));
            count++;
        }

        if (heroGear.MaxMp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(6);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(6, heroGear.MaxMp));
            count++;
        }

        if (heroGear.PhysicalOffense > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(7);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(7, heroGear.PhysicalOffense));
            count++;
        }

        if (heroGear.MagicalOffense > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(8);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(8, heroGear.MagicalOffense));
            count++;
        }

        if (heroGear.PhysicalDefense > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(9);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(9, heroGear.PhysicalDefense));
            count++;
        }

        if (heroGear.MagicalDefense > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(10);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(10, heroGear.MagicalDefense));
            count++;
        }

        if (heroGear.Accuracy > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(11);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(11, heroGear.Accuracy));
            count++;
        }

        if (heroGear.Dodge > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(12);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(12, heroGear.Dodge));
            count++;
        }

        if (heroGear.Critical > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(13);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.Critical));
            count++;
        }

        if (heroGear.Block > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(14);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(14, heroGear.Block));
            count++;
        }

        // AttackSpeed and MoveSpeed are compared against 0.0f. Every stat in this list follows the
        // same pattern with its own attribute id.
        if (heroGear.AttackSpeed > 0.0f)
        {
            Debug.Log(heroGear.AttackSpeed);
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(15);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(15, heroGear.AttackSpeed));
            count++;
        }
        if (heroGear.MoveSpeed > 0.0f)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(16);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(16, heroGear.MoveSpeed));
            count++;
        }

        if (heroGear.PhysicalOffenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(17);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(17, heroGear.PhysicalOffenseAmp));
            count++;
        }

        if (heroGear.MagicalOffenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(18);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(18, heroGear.MagicalOffenseAmp));
            count++;
        }

        if (heroGear.PhysicalDefenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(29);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(29, heroGear.PhysicalDefenseAmp));
            count++;
        }

        if (heroGear.MagicalDefenseAmp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(30);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(30, heroGear.MagicalDefenseAmp));
            count++;
        }

        if (heroGear.HpAmp > 0)
        {
            trnfOption.Find("TextOpt" + count).gameObject.SetActive(true);
            trnfOption.Find("TextOpt" + count).GetComponent<Text>().text = Config.instance.GetAttrName(19);
            trnfOption.Find("TextOpt" + count + "/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(19, heroGear.HpAmp));
            count++;
        }

        // 궁극기는 일반 부여 수치가 모두 높아 졌다는 문구가 표시 되어저야 한다
        if (heroGear.Gear.IsUltimateGear)
        {
            trnfOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate());
        }
        else
        {
            trnfOption.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

        // Rare Option
        Transform trnfListRareOpt = trnfListContent.Find("TextOptionRare");

        // Resets the scroll content to its origin so a new gear is shown from the start of the
        // list.
        trnfListContent.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        int nCount = trnfListRareOpt.childCount;

        // Walks from the last child down to index 1, so removals do not shift the children still
        // to visit. DestroyImmediate is needed instead of Destroy because childCount is checked
        // again after the rare lines are added, and Destroy would leave the old children in place
        // until the end of the frame.
        for (int i = nCount - 1; i > 0; i--)
        {
            Transform trnfTemp = trnfListRareOpt.GetChild(i);
            DestroyImmediate(trnfTemp.gameObject);
        }

        trnfListRareOpt.Find("TextNo").gameObject.SetActive(false);

        // Each positive rare stat adds one cloned line with its own attribute id. Here the ids run
        // from 1 to 30 in order, unlike the base list above.
        if (heroGear.OptStrength > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 1, heroGear.OptStrength);
        }
        if (heroGear.OptAgility > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 2, heroGear.OptAgility);
        }
        if (heroGear.OptIntelligence > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 3, heroGear.OptIntelligence);
        }
        if (heroGear.OptStamina > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 4, heroGear.OptStamina);
        }
        if (heroGear.OptMaxHp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 5, heroGear.OptMaxHp);
        }
        if (heroGear.OptMaxMp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 6, heroGear.OptMaxMp);
        }
        if (heroGear.OptPhysicalOffense > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 7, heroGear.OptPhysicalOffense);
        }
        if (heroGear.OptMagicalOffense > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 8, heroGear.OptMagicalOffense);
        }
        if (heroGear.OptPhysicalDefense > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 9, heroGear.OptPhysicalDefense);
        }
        if (heroGear.OptMagicalDefense > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 10, heroGear.OptMagicalDefense);
        }
        if (heroGear.OptAccuracy > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 11, heroGear.OptAccuracy);
        }
        if (heroGear.OptDodge > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 12, heroGear.OptDodge);
        }
        if (heroGear.OptCritical > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 13, heroGear.OptCritical);
        }
        if (heroGear.OptBlock > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 14, heroGear.OptBlock);
        }
        if (heroGear.OptAttackSpeed > 0.0f)
        {
            MakeTextOptRare(trnfListRareOpt, 15, heroGear.OptAttackSpeed);
        }
        if (heroGear.OptMoveSpeed > 0.0f)
        {
            MakeTextOptRare(trnfListRareOpt, 16, heroGear.OptMoveSpeed);
        }
        if (heroGear.OptPhysicalOffenseAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 17, heroGear.OptPhysicalOffenseAmp);
        }
        if (heroGear.OptMagicalOffenseAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 18, heroGear.OptMagicalOffenseAmp);
        }
        if (heroGear.OptHpAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 19, heroGear.OptHpAmp);
        }
        if (heroGear.OptMpAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 20, heroGear.OptMpAmp);
        }
        if (heroGear.OptHpPerSecond > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 21, heroGear.OptHpPerSecond);
        }
        if (heroGear.OptMpPerSecond > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 22, heroGear.OptMpPerSecond);
        }
        if (heroGear.OptHpPerHit > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 23, heroGear.OptHpPerHit);
        }
        if (heroGear.OptMpPerHit > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 24, heroGear.OptMpPerHit);
        }
        if (heroGear.OptAddDamage > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 25, heroGear.OptAddDamage);
        }
        if (heroGear.OptDamageReduction > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 26, heroGear.OptDamageReduction);
        }
        if (heroGear.OptDamageReflex > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 27, heroGear.OptDamageReflex);
        }
        if (heroGear.OptAllStat > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 28, heroGear.OptAllStat);
        }
        if (heroGear.OptPhysicalDefenseAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 29, heroGear.OptPhysicalDefenseAmp);
        }
        if (heroGear.OptMagicalDefenseAmp > 0)
        {
            MakeTextOptRare(trnfListRareOpt, 30, heroGear.OptMagicalDefenseAmp);
        }


        // The heading keeps only TextNo after cleanup. Fewer than 2 children means no rare line
        // was added before this point.
        if (trnfListRareOpt.childCount < 2)
        {
            trnfListRareOpt.Find("TextNo").gameObject.SetActive(true);
        }

        // 속성 부여 수치
        Transform trnfListAttributeOpt = trnfListContent.Find("TextOptionAttr");
        // This block shows only for gear with attribute enchant enabled. The heading shows the
        // current level over the MaxGearAttrEnchantLevel of the gear's grade, so GradeList must
        // contain that grade. Level 0 shows TextNo. Otherwise up to two attributes fill TextAttr0
        // and TextAttr1, and any beyond two are not shown.
        if (heroGear.attrEnchantEnabled == true)
        {
            int maxLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfListAttributeOpt.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, maxLevel);
            trnfListAttributeOpt.gameObject.SetActive(true);
            trnfListContent.Find("ImageSplit2").gameObject.SetActive(true);

            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfListAttributeOpt.Find("TextNo").gameObject.SetActive(true);
                for (int i = 0; i < 2; i++)
                {
                    trnfListAttributeOpt.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfListAttributeOpt.Find("TextNo").gameObject.SetActive(false);
                List<GearAttrEnchantLevelAttr> attrList = heroGear.GetGearAttrEnchantLevelAttrList();

                for (int i = 0; i < 2; i++)
                {
                    if (i < attrList.Count)
                    {
                        Transform trnfAttr = trnfListAttributeOpt.Find("TextAttr" + i);
                        trnfAttr.gameObject.SetActive(true);
                        trnfAttr.GetComponent<Text>().text = Config.instance.GetAttrName(attrList[i].AttrId);
                        // The element icon name uses the gear type's material item id modulo 100;
                        // for example, an id of 1203 loads "elem_3".
                        trnfAttr.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                            "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);
                        trnfAttr.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(attrList[i].AttrId, attrList[i].Value));
                    }
                    else
                    {
                        trnfListAttributeOpt.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfListAttributeOpt.gameObject.SetActive(false);
            trnfListContent.Find("ImageSplit2").gameObject.SetActive(false);
        }

        #region 천공석 보석 세팅
        Transform trnfListRune = trnfListContent.Find("TextOptionPiercing");
        Grade pGrade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);
        // The rune block needs both the gear and its grade to allow rune enchant. pGrade is
        // dereferenced, so the grade must exist in GradeList.
        if (heroGear.RuneEnchantEnabled == true && pGrade.RuneEnchantEnabled == true)
        {
            trnfListRune.gameObject.SetActive(true);
            trnfListContent.Find("ImageSplit3").gameObject.SetActive(true);

            trnfListRune.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];
            // There is one TextP slot per rune defined for the gear type. Slots from
            // listRune.Count upward are hidden until a name is missing, and slots 0 to Count-1 are
            // filled, so the prefab must hold a TextP child for each defined rune.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);
            trnfListContent.Find("ImageSplit3").gameObject.SetActive(true);
            trnfListRune.gameObject.SetActive(true);

            for (int i = listRune.Count; trnfListRune.Find("TextP" + i) != null; i++)
            {
                trnfListRune.Find("TextP" + i).gameObject.SetActive(false);
            }
            for (int i = 0; i < listRune.Count; i++)
            {
                Transform trnfRune = trnfListRune.Find("TextP" + i);
                trnfRune.gameObject.SetActive(true);
                HeroGearRune pHeroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);

                // A rune the gear holds shows its own value; a rune not yet set shows its
                // definition's attribute and a value of "0". In both cases the max text comes from
                // the matching enchant setting. A missing setting, or a MaxValue of zero or less,
                // shows the A05_TXT_236 text instead.
                if (pHeroGearRune != null)
                {
                    trnfRune.GetComponent<Text>().text = Config.instance.GetAttrName(pHeroGearRune.AttrId);

                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == pHeroGearRune.RuneId);
                    // Socket icons take the rune's material item id modulo 100, the same way as
                    // the element icon above.
                    trnfRune.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                        "socket_" + gearRune.MaterialItemId % 100);
                    trnfRune.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(pHeroGearRune.AttrId, pHeroGearRune.Value);

                    GearRuneEnchantSetting runeEnchant = Config.instance.GearRuneEnchantSettingList.Find(
                        a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == pHeroGearRune.RuneId);
                    if (runeEnchant != null)
                    {
                        trnfRune.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(pHeroGearRune.AttrId, runeEnchant.MaxValue));
                        if (runeEnchant.MaxValue <= 0)
                        {
                            trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
                else
                {
                    GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    trnfRune.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                    trnfRune.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments",
                        "socket_" + gearRune.MaterialItemId % 100);
                    trnfRune.Find("Text").GetComponent<Text>().text = "0";

                    GearRuneEnchantSetting runeEnchant = Config.instance.GearRuneEnchantSettingList.Find(
                        a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);
                    if (runeEnchant != null)
                    {
                        trnfRune.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, runeEnchant.MaxValue));
                        if (runeEnchant.MaxValue <= 0)
                        {
                            trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else
                    {
                        trnfRune.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                    }
                }
            }
        }
        else
        {
            trnfListRune.gameObject.SetActive(false);
            trnfListContent.Find("ImageSplit3").gameObject.SetActive(false);
        }
        #endregion

        #region 축복의 부여
        Transform trnfListBless = trnfListContent.Find("TextOptionBless");
        trnfListBless.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];

        // The bless block appears only when the five bless stats sum above zero. It then shows a
        // single line, for the first positive stat in the order Strength, Agility, Stamina,
        // Intelligence, Critical. For example, BlessAgility 3 with BlessCritical 2 shows only
        // Agility.
        if ((heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStamina + heroGear.BlessStrength + heroGear.BlessCritical) == 0)
        {
            trnfListBless.gameObject.SetActive(false);
            trnfListContent.Find("ImageSplit4").gameObject.SetActive(false);
        }
        else
        {
            trnfListBless.gameObject.SetActive(true);
            trnfListContent.Find("ImageSplit4").gameObject.SetActive(true);
            if (heroGear.BlessStrength > 0)
            {
                trnfListBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(1);
                trnfListBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(1, heroGear.BlessStrength));
            }
            else if (heroGear.BlessAgility > 0)
            {
                trnfListBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(2);
                trnfListBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(2, heroGear.BlessAgility));
            }
            else if (heroGear.BlessStamina > 0)
            {
                trnfListBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(4);
                trnfListBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(4, heroGear.BlessStamina));
            }
            else if (heroGear.BlessIntelligence > 0)
            {
                trnfListBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(3);
                trnfListBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(3, heroGear.BlessIntelligence));
            }
            else if (heroGear.BlessCritical > 0)
            {
                trnfListBless.Find("TextBless").GetComponent<Text>().text = Config.instance.GetAttrName(13);
                trnfListBless.Find("TextBless/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(13, heroGear.BlessCritical));
            }
        }
        #endregion

        #region 궁극기 부여 수치
        Transform trnfListUltimate = trnfListContent.Find("TextOptionUltimate");
        // Type 4 rows for this gear at its current AwakeningLevel feed the ultimate block. The gem
        // block below reads type 5 rows the same way.
        List<UltimateAwakeLevelAttr> attrList2 = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId
            && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4);
        if (heroGear.Gear.IsUltimateGear && attrList2 != null && attrList2.Count > 0)
        {
            trnfListUltimate.gameObject.SetActive(true);
            trnfListContent.Find("ImageSplit5").gameObject.SetActive(true);
            trnfListUltimate.Find("Button").gameObject.SetActive(false);
            // With AwakeningLevel above zero, the level prefix from A03_TXT_449 goes in front of
            // the heading.
            if (heroGear.AwakeningLevel > 0)
            {
                trnfListUltimate.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_450"];
            }
            else
            {
                trnfListUltimate.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_450"];
            }

            // Sorting by ascending AttrId gives a fixed display order whatever order the rows came
            // in.
            attrList2.Sort(delegate(UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
                if (a.AttrId > b.AttrId) return 1;
                else if (a.AttrId < b.AttrId) return -1;

                return 0;
            });

            // All children, including the Button hidden above, are switched off. The first
            // attrList2.Count children are then reused in order as value lines, so the heading
            // needs at least that many children.
            for (int i = 0; i < trnfListUltimate.childCount; i++)
            {
                trnfListUltimate.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < attrList2.Count; i++)
            {
                Transform trnfTextP = trnfListUltimate.GetChild(i);
                if (trnfTextP == null)
                {
                    continue;
                }
                trnfTextP.gameObject.SetActive(true);
                trnfTextP.GetComponent<Text>().text = Config.instance.GetAttrName(attrList2[i].AttrId);
                trnfTextP.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(attrList2[i].AttrId);
                // The value shown is the gear's own ultimate option for that attribute, and the
                // row's AttrMaxValue gives the cap text.
                trnfTextP.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrList2[i].AttrId, heroGear.GetUltimateOption(attrList2[i].AttrId));
                trnfTextP.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"],
                         Config.instance.FormatAttributeValue(attrList2[i].AttrId, attrList2[i].AttrMaxValue));
            }
        }
        else
        {
            trnfListUltimate.gameObject.SetActive(false);
            trnfListContent.Find("ImageSplit5").gameObject.SetActive(false);
        }
        #endregion

        #region 궁극 보석 부여 수치
        Transform trnfListUltimateGem = trnfListContent.Find("TextOptionGem");
        attrList2 = Config.instance.UltimateAwakeLevelAttrList.FindAll(level => level.GearId == heroGear.GearId
            && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5);
        if (heroGear.Gear.IsUltimateGear == true && attrList2 != null && attrList2.Count > 0)
        {
            trnfListUltimateGem.gameObject.SetActive(true);
            trnfListContent.Find("ImageSplit6").gameObject.SetActive(true);
            trnfListUltimateGem.Find("Button").gameObject.SetActive(false);
            if (heroGear.AwakeningLevel > 0)
            {
                trnfListUltimateGem.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel) + Config.instance.Dic["A03_TXT_451"];
            }
            else
            {
                trnfListUltimateGem.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_451"];
            }
            attrList2.Sort(delegate (UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) {
                if (a.AttrId > b.AttrId) return 1;
                else if (a.AttrId < b.AttrId) return -1;

                return 0;
            });
            // Gem lines are looked up by name, TextP0, TextP1 and so on, so a TextP child must
            // exist for each row in attrList2.
            for (int i = 0; i < attrList2.Count; i++)
            {
                Transform trnfP = trnfListUltimateGem.Find("TextP" + i);

                trnfP.GetComponent<Text>().text = Config.instance.GetAttrName(attrList2[i].AttrId);
                trnfP.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(attrList2[i].AttrId, heroGear.GetGemOption(attrList2[i].AttrId));
                trnfP.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"],
                          Config.instance.FormatAttributeValue(attrList2[i].AttrId, attrList2[i].AttrMaxValue));
            }
        }
        else
        {
            trnfListUltimateGem.gameObject.SetActive(false);
            trnfListContent.Find("ImageSplit6").gameObject.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// Shows a non-gear item in the same popup by switching in the ImageItemInfo section. bOwn only
    /// controls the ownership mark.
    /// </summary>
    private void DisplayHeroItemInfo(HeroItem heroItem, bool bOwn)
    {
        OpenItemInfoPopup();

        m_trnfPopupItemInfo.Find("ImageEquipmentOptions").gameObject.SetActive(false);
        m_trnfPopupItemInfo.Find("ImageEquipmentInfo").gameObject.SetActive(false);
        m_trnfPopupItemInfo.Find("ImageItemInfo").gameObject.SetActive(true);

        Transform trnfInfo = m_trnfPopupItemInfo.Find("ImageItemInfo");
        trnfInfo.gameObject.SetActive(true);

        Item item = heroItem.Item;

        trnfInfo.Find("ItemName").GetComponent<Text>().text = item.Name;

        Transform trnfItem = trnfInfo.Find("Item");

        trnfItem.Find("TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        trnfItem.Find("TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        trnfItem.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + item.Grade.ToString("D2"));

        // CsRequiredHeroLevel is checked for null first. A level requirement above the character's
        // TotalLevel is drawn in red; anything else, including no requirement, uses the normal
        // color.
        if (item.CsRequiredHeroLevel != null && Config.instance.SelectedPlayCharacter.TotalLevel < item.CsRequiredHeroLevel)
        {
            string textRedColor = "FF0000";

            trnfItem.Find("TextLvl").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, Config.instance.Dic["A03_TXT_186"]);
            trnfItem.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], textRedColor, string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel));
        }
        else
        {
            trnfItem.Find("TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
            trnfItem.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_059"], item.CsRequiredHeroLevel);
        }

        trnfItem.Find("TextType").GetComponent<Text>().text = item.ItemTypeName;
        trnfItem.Find("ImageEquipment").gameObject.SetActive(true);
        // The icon name is "item_"+ItemId from the gui_items bundle, as in the attachment slot.
        trnfItem.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + heroItem.ItemId);

        if (bOwn == true)
            trnfItem.Find("ImageBelong").gameObject.SetActive(true);
        else
            trnfItem.Find("ImageBelong").gameObject.SetActive(false);

        trnfInfo.Find("TextDescription").GetComponent<Text>().text = item.Description;
    }

    /// <summary>
    /// Header toggle handler. In normal mode it sets each row checkbox whose bSelected differs from
    /// isOn, with m_bClickEvent off, so those row events only record bSelected. When
    /// m_bAllClickEvent is false, the call came from OnValueChangedSelect, so it only moves the
    /// header toggle. It removes and re-adds the header listener around that write so the change
    /// does not loop back here.
    /// </summary>
    private void OnValueChangedSelectAll( bool isOn )
	{
		if( m_bAllClickEvent == true )
		{
			m_bClickEvent = false;
			m_lMailList.ForEach( ( PostMail a ) =>
			{
				if( a.bSelected != isOn )
				{
					m_trnfPostList.Find( "ImageView/List/Mail" + a.nId + "/Toggle" ).GetComponent< Toggle >().isOn = isOn;
				}
			} );
			m_bClickEvent = true;
		}
		else
		{
			m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().onValueChanged.RemoveAllListeners();
			m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().isOn = isOn;
			m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().onValueChanged.AddListener( ( bool value ) =>
			{
				OnValueChangedSelectAll( value );
			} );
		}
	}

	/// <summary>
	/// Row checkbox handler; bSelected is recorded first in every case. On a user click it counts
	/// the selected mails: when all are selected it raises the header toggle, and when some are not
	/// while the header is on, it lowers it. For example, with 3 mails, checking the third turns
	/// the header on. When m_bClickEvent is false the change came from the header, and the row
	/// toggle is rewritten with its listeners removed and then re-added.
	/// </summary>
	private void OnValueChangedSelect( bool isOn, PostMail mail )
	{
		mail.bSelected = isOn;
		if( m_bClickEvent == true )
		{
			m_bAllClickEvent = false;
			int ActiveCount = 0;
			m_lMailList.ForEach( ( PostMail a ) =>
			{
				if( a.bSelected == true )
					ActiveCount++;
			} );

			if( ActiveCount == m_lMailList.Count )
			{
				OnValueChangedSelectAll( true );
			}
			else if( ActiveCount < m_lMailList.Count && m_trnfPostList.Find( "Title/Image" ).GetComponent< Toggle >().isOn == true )
			{
				OnValueChangedSelectAll( false );
			}
			m_bAllClickEvent = true;
		}
		else
		{
			m_trnfPostList.Find( "ImageView/List/Mail" + mail.nId + "/Toggle" ).GetComponent< Toggle >().onValueChanged.RemoveAllListeners();
			m_trnfPostList.Find( "ImageView/List/Mail" + mail.nId + "/Toggle" ).GetComponent< Toggle >().isOn = isOn;
			m_trnfPostList.Find( "ImageView/List/Mail" + mail.nId + "/Toggle" ).GetComponent< Toggle >().onValueChanged.AddListener( ( bool value ) =>
			{
				OnValueChangedSelect( value, mail );
			} );
		}

	}

	/// <summary>
	/// Returns true when at least one mail is neither claimed nor opened; an empty list gives
	/// false.
	/// </summary>
	public bool GetIsRemainSealedMail()
	{
		bool a = false;

        for (int i = 0; i < m_lMailList.Count; i++)
        {
            if (m_lMailList[i].bReceived == false && m_lMailList[i].bOpened == false)
                a = true;
        }

        return a;
	}

    /// <summary>
    /// Writes the tier label into a slot's count text. A null transform is ignored, and missing or
    /// ultimate gear gets an empty label. Otherwise the text is white with an outline. The Outline
    /// component is added on first use, and its settings are reapplied on every call.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
        {
            return;
        }

        Gear gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear == null || gear.IsUltimateGear == true)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        text.color = new Color32(255, 255, 255, 255);
        UnityEngine.UI.Outline outline = trText.GetComponent<UnityEngine.UI.Outline>();
        if (outline == null)
        {
            outline = trText.gameObject.AddComponent<UnityEngine.UI.Outline>();

            outline.effectColor = new Color32(44, 40, 37, 255);
            outline.effectDistance = new Vector2(1.0f, -1.0f);
            outline.useGraphicAlpha = true;
        }

        outline.effectColor = new Color32(44, 40, 37, 255);
        outline.effectDistance = new Vector2(1.0f, -1.0f);
        outline.useGraphicAlpha = true;
        trText.gameObject.SetActive(true);
    }

    /// <summary>
    /// An empty id array never raises the event; the player gets the announceMsg[0] toast instead.
    /// </summary>
    public void SendReceivedMail( string[] mailId )
	{
		if( mailId.Length > 0 )
		{
			SendReceivedMailEvent( mailId );
		}
		else
		{
			m_GameUI.DisplayToastMessage( announceMsg[ 0 ], 1, ToastPosition.Center );
		}
	}

	/// <summary>
	/// The previous list object is emptied and then replaced by the caller's list, which is kept by
	/// reference, so later changes to bSelected and bReceived show in the caller's list too. Old
	/// rows are not removed here; UpdateDeletedMailUI destroys them before asking for a new list.
	/// An empty list creates no rows.
	/// </summary>
	public void UpdateMailList( List< PostMail > mailList )
	{
		m_lMailList.Clear();

		m_lMailList = mailList;

		m_trnfPostList.Find( "Scrollbar" ).GetComponent< Scrollbar >().value = 1.0f;
		if( m_lMailList.Count > 0 )
		{
			StartCoroutine( "Coroutine_InstantiateMail" );
		}
	}

	/// <summary>
	/// Merges a fetched mail into the list. It copies nId and bSelected from m_nMail, so m_nMail
	/// must be the row that made the request. It then hands the mail to setValue on the list entry
	/// with the same sMailId before redrawing. ResetPostInfo(false) leaves the text fields alone,
	/// and UpdateMailInfoUI overwrites them.
	/// </summary>
	public void UpdateMailInfo( PostMail mail )
	{
		mail.bOpened = true;

		ResetPostInfo( false );
		mail.SetMailId( m_nMail.nId );
		mail.bSelected = m_nMail.bSelected;
		m_lMailList.Find( a => a.sMailId == mail.sMailId ).setValue( mail );

		UpdateMailInfoUI( mail );
	}

	public void UpdateReceivedMail( string[] ReceivedMailId )
	{
		UpdateReceivedMailUI( ReceivedMailId );
	}

	public void UpdateDeletedMail()
	{
		UpdateDeletedMailUI();
	}

	/// <summary>
	/// Runs after a delete request succeeds. It shows a toast, destroys every row, clears the
	/// detail panel if the open mail was among the deleted ids, resets the selection, forgets the
	/// open mail and asks for a fresh list. Enumerating the children while destroying them works
	/// because Destroy takes effect only after the current frame's update.
	/// </summary>
	private void UpdateDeletedMailUI()
	{
		m_GameUI.DisplayToastMessage( Config.instance.Dic[ "A11_TXT_013" ], 0, ToastPosition.Center );

		foreach( Transform trnf in m_trnfPostList.Find( "ImageView/List" ) )
		{
			Destroy( trnf.gameObject );
		}

		m_lDeletedMailList.ForEach( ( string a ) =>
		{
			if( m_nMail != null && a == m_nMail.sMailId )
				ResetPostInfo( true );
		} );

		ResetAllToggleOff();

		m_lDeletedMailList.Clear();
		m_nMail = null;
		SendMailListEvent();
	}

	/// <summary>
	/// For a non-empty result it shows the announceMsg[2] toast and opens the RECOMMAND popup if
	/// the claim came from the single-mail button. Then, for each id, it marks the mail claimed,
	/// toasts each gear or item attachment and each currency amount, and updates the mail's row.
	/// Each id must match a mail in m_lMailList. An empty result only shows announceMsg[1].
	/// </summary>
	private void UpdateReceivedMailUI( string[] ReceivedMailId )
	{
		if( ReceivedMailId.Length > 0 )
		{
			m_GameUI.DisplayToastMessage( announceMsg[ 2 ], 1, ToastPosition.Center );

			if( m_bReceiveOneOnly == true )
			{
				OpenMessagePopup( PopupType.RECOMMAND );
				m_bReceiveOneOnly = false;
			}

			for( int i = 0; i < ReceivedMailId.Length; i++ )
			{
				PostMail mail = m_lMailList.Find( a => a.sMailId == ReceivedMailId[ i ] );
				
				mail.bReceived = true;

				if( mail.lMailAttachments.Count > 0 )
				{
					foreach( MailAttach attach in mail.lMailAttachments )
					{
						if( attach.ItemType == 1 )
						{
							HeroGear heroGear = attach.AttachItem as HeroGear;
							m_GameUI.DisplayToastMessage( string.Format( Config.instance.Dic[ "A11_TXT_011" ], heroGear.ItemName, attach.Count ), 1, ToastPosition.Center );
						}
						else if( attach.ItemType == 2 )
						{
							HeroItem heroItem = attach.AttachItem as HeroItem;
							m_GameUI.DisplayToastMessage( string.Format( Config.instance.Dic[ "A11_TXT_011" ], heroItem.Item.Name, attach.Count ), 1, ToastPosition.Center );
						}
					}
				}
				if( mail.nOwnGold > 0 || mail.nOwnDia > 0 || mail.nBonusDia > 0 )
				{
                // "n0" formats with group separators and no decimals; for example, 1500 becomes
                // "1,500" under en-US.
                if ( mail.nOwnGold > 0)
						m_GameUI.DisplayToastMessage( string.Format( Config.instance.Dic[ "A11_TXT_011" ], Config.instance.Dic[ "A11_TXT_019" ], mail.nOwnGold.ToString( "n0" ) ), 1, ToastPosition.Center );
                    if (mail.nOwnDia > 0)
						m_GameUI.DisplayToastMessage( string.Format( Config.instance.Dic[ "A11_TXT_011" ], Config.instance.Dic[ "A11_TXT_018" ], mail.nOwnDia.ToString( "n0" ) ), 1, ToastPosition.Center );
                    if (mail.nBonusDia > 0)
						m_GameUI.DisplayToastMessage( string.Format( Config.instance.Dic[ "A11_TXT_011" ], Config.instance.Dic[ "A11_TXT_020" ], mail.nBonusDia.ToString( "n0" ) ), 1, ToastPosition.Center );
				}

				m_trnfPostList.Find( "ImageView/List/Mail" + mail.nId + "/ImageRead" ).GetComponent< Image >().enabled = mail.bOpened;
				m_trnfPostList.Find( "ImageView/List/Mail" + mail.nId + "/ImagePost/ImageGoods/Image" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >(
					"gui_post", "img_gift_02" );
			}

			// m_nMail is the same object as its list entry, so if it was just claimed its
			// bReceived is now true, and UpdateMailInfoUI clears its attachment area.
			if( m_nMail != null )
			{
				UpdateMailInfoUI( m_nMail );
			}
		}
		else
		{
			m_GameUI.DisplayToastMessage( announceMsg[ 1 ], 1, ToastPosition.Center );
		}
	}

	
	/// <summary>
	/// Shows the sender, title and body, then a currency badge for each amount above zero, then the
	/// attachment slots. Unclaimed mail fills slots from Item0 onward, one per attachment. Claimed
	/// mail runs ResetPostInfo(false), which hides the currency badges just set and empties the
	/// slots, so only the text remains. ResetPostInfo resets five slots, so attachments beyond
	/// Item4 need matching children to exist.
	/// </summary>
	private void UpdateMailInfoUI( PostMail mail )
	{
		m_trnfPostContents.Find( "TextSender/Text1" ).GetComponent< Text >().text = mail.sSenderName;
		m_trnfPostContents.Find( "TextTitle/Text1" ).GetComponent< Text >().text = mail.sTitle;
		m_trnfPostContents.Find( "TextContent/List/Text" ).GetComponent< Text >().text = mail.sContent;


		if( mail.nOwnGold > 0 )
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnGold/Text" ).GetComponent< Text >().text = mail.nOwnGold.ToString( "n0" );
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnGold" ).gameObject.SetActive( true );
		}
		else
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnGold" ).gameObject.SetActive( false );
		}

		if( mail.nOwnDia > 0 )
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnDia/Text" ).GetComponent< Text >().text = mail.nOwnDia.ToString( "n0" );
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnDia" ).gameObject.SetActive( true );
		}
		else
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageOwnDia" ).gameObject.SetActive( false );
		}

		if( mail.nBonusDia > 0 )
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageDia/Text" ).GetComponent< Text >().text = mail.nBonusDia.ToString( "n0" );
			m_trnfPostAttachItem.Find( "Wealth/ImageDia" ).gameObject.SetActive( true );
		}
		else
		{
			m_trnfPostAttachItem.Find( "Wealth/ImageDia" ).gameObject.SetActive( false );
		}

		if( mail.bReceived == false )
		{
			if( mail.lMailAttachments.Count > 0 )
			{
				int i = 0;
				foreach( MailAttach attach in mail.lMailAttachments )
				{
					Transform trnfItem = m_trnfPostAttachItem.Find( "List/Item" + i );

					trnfItem.Find( "ImageEquipment" ).gameObject.SetActive( true );

					// ItemType 1 is gear and 2 is item, matching the checks in
					// UpdateReceivedMailUI.
					if( attach.ItemType == 1 )	// gear
					{
						HeroGear heroGear = attach.AttachItem as HeroGear;
						DisplayHeroGearImage( trnfItem, heroGear, false );
						// Clicking a gear slot opens the gear details. ResetPostInfo removes this
						// listener again.
						trnfItem.GetComponent< Button >().onClick.AddListener( () =>
						{
							DisplayHeroGearInfo( heroGear , true);
						} );

						trnfItem.Find( "ImageEquipment" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_equipments",
							"eqmt_" + heroGear.GearId );
						trnfItem.Find( "ImageEquipment" ).gameObject.SetActive( true );
						trnfItem.Find( "ImageBelong" ).gameObject.SetActive( heroGear.Owned );
						SetTierTextColor(trnfItem.Find("TextCount"), heroGear);
						trnfItem.Find( "ImageFrame" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_equipments",
							"grd_" + heroGear.Grade.ToString( "D2" ) );
					}
					else if( attach.ItemType == 2 )	// item
					{
						HeroItem heroItem = attach.AttachItem as HeroItem;
						trnfItem.Find( "ImageEquipment" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_items",
							"item_" + heroItem.ItemId );
						trnfItem.GetComponent< Button >().onClick.AddListener( () =>
						{
							DisplayHeroItemInfo( heroItem, heroItem.Owned );
						} );
						trnfItem.Find( "ImageEquipment" ).GetComponent< Image >().enabled = true;
						// Item slots show the attachment count in TextCount, while gear slots use
						// the same text for the tier label.
						trnfItem.Find( "TextCount" ).gameObject.SetActive( true );
						trnfItem.Find( "TextCount" ).GetComponent< Text >().text = attach.Count.ToString();
						trnfItem.Find( "ImageBelong" ).gameObject.SetActive( heroItem.Owned );
						trnfItem.Find( "ImageFrame" ).GetComponent< Image >().sprite = Config.instance.LoadBundleAsset< Sprite >( "gui_equipments", "grd_"
							+ heroItem.Item.Grade.ToString( "D2" ) );
					}

					i++;
				}
			}
		}
        else
        {
            ResetPostInfo(false);
        }
	}
}
