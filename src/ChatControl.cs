/*
 * Drives a chat panel: each incoming Chat is kept in a capped history and, if it passes the
 * current ChatType filter, laid out as one or more ChatGroup line objects under the display. Each
 * line holds Text units for the sender prefix, plain text runs and clickable item or party links.
 * Wrapping is done by measuring Text.preferredWidth character by character in the two
 * CheckOverflow overloads, which share the m_trnfChatGroup and m_trnfChatMember cursors with
 * CatchAndWrite and open new lines as needed. Clicking a link either raises an event or builds an
 * item, gear or unidentified-gear popup under Canvas2 from bundle prefabs. Awake must run before
 * any message arrives, since it loads those prefabs and measures the line width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using ClientCommon.PacketData;

/// <summary>
/// Expects a child named "Image" as the line container and, for Arabic, a child named "Button"; a
/// GameObject named "Canvas2" must exist in the scene. Host code feeds messages through
/// UpdateChattingMessage, and sets ChatType then calls ChattingFilter to redraw.
/// </summary>
public class ChatControl : MonoBehaviour
{
    /// <summary>
    /// Parent for every popup; it is looked up again by name each time a popup opens, so it follows
    /// whichever Canvas2 is current.
    /// </summary>
    private Transform m_trnfCanvas2;
    /// <summary>
    /// Container whose direct children are ChatGroup line objects. Child order is display order,
    /// oldest first, because every new line is appended as the last child.
    /// </summary>
    private Transform m_trnfChatDisplay;

    /// <summary>
    /// Bundle prefabs used as templates: ChatMsg for plain text runs and the sender prefix, ItemMsg
    /// for clickable links, ChatGroup for one visual line. ItemMsg must carry Button and
    /// EventTrigger components, since they are fetched without checks.
    /// </summary>
    private GameObject m_objChatMsg;
    private GameObject m_objItemMsg;
    private GameObject m_objChatGroup;
    /// <summary>
    /// Transform of the TextOpt prefab, cloned by CreateInfoOpt for each comparison or rare-option
    /// row in the gear popup.
    /// </summary>
    private Transform m_trnfTextOpt;

    /// <summary>
    /// Write cursors shared by CatchAndWrite and both CheckOverflow overloads: the line being
    /// filled and the Text unit being measured. CheckOverflow replaces both when it wraps, so units
    /// created afterwards continue on the newest line.
    /// </summary>
    private RectTransform m_trnfChatGroup;
    private RectTransform m_trnfChatMember;
    /// <summary>
    /// PopupInfo prefab, loaded on first use and reused for both item and gear popups.
    /// </summary>
    private GameObject m_objInfoPopup;

    /// <summary>
    /// History of received chats, oldest first, capped at 500 entries; ChattingFilter redraws from
    /// it when the filter changes.
    /// </summary>
    private List<Chat> m_chatMessageList;

    /// <summary>
    /// Usable width of one line in UI units, measured once in InitData; each new line starts with
    /// this full budget.
    /// </summary>
    private float m_fRestWidth;

    /// <summary>
    /// True while a PopupUndefined instance exists under Canvas2; CloseUndefinedPopup resets it.
    /// </summary>
    private bool m_bCreateUndefinedPopup;

    /// <summary>
    /// Active filter tab, compared with Chat.ChatType values from Constants.eChattingType. ALL
    /// shows everything, and PARTY also admits fellowship, fellowship-notice, whisper and item
    /// chats. Awake sets it to 0.
    /// </summary>
    public int ChatType { get; set; }

    /// <summary>
    /// Raised for gear belonging to another character so host code can fetch it, with the gear id
    /// as a string. Like the other events here it is invoked without a null check, so a handler
    /// must be attached before a gear link is clicked.
    /// </summary>
    public delegate void SendAccountHeroGearInfoDelegate(int nAccountHeroId, string sAccountHeroGearId);
    public event SendAccountHeroGearInfoDelegate SendAccountHeroGearInfoEvent;

    /// <summary>
    /// Raised by party-advertisement links with the join-popup type, the dungeon type and the
    /// instance id carried by the chat.
    /// </summary>
    public delegate void JoinPartyDelegate(int nDungeonIndex, int nDungeonTyne, long nInstanceId);
    public event JoinPartyDelegate JoinPartyEvent;

    /// <summary>
    /// Used to show a centred notice when a clicked gear link matches nothing the current character
    /// holds.
    /// </summary>
    public delegate void ToastingDelegate(string Msg, int type, ToastPosition position);
    public event ToastingDelegate ToastingEvent;

    /// <summary>
    /// Receives the sound key, "BTN" or "CHK", from the click triggers added by InsertSoundEvent.
    /// </summary>
    public delegate void PlaySoundDelegate(string sSnd);
    public event PlaySoundDelegate PlaySound;

    //캐릭터 정보 조회
    public delegate void InquiryCharacterDelegate(int nAccountHeroId);
    /// <summary>
    /// Raised with the sender's hero id when the sender prefix of a chat line is clicked.
    /// </summary>
    public event InquiryCharacterDelegate InquiryCharacter;

    /// <summary>
    /// The list is created first, and InitTransform must precede InitData because InitData measures
    /// the m_trnfChatDisplay transform that InitTransform finds.
    /// </summary>
    private void Awake()
    {
        ChatType = 0;

        m_chatMessageList = new List<Chat>();

        InitTransform();
        InitData();
    }

    /// <summary>
    /// Resolves scene objects and loads the bundle prefabs. The font size is written on the loaded
    /// prefabs themselves, so every later Instantiate copy starts at 26 and the widths measured in
    /// CheckOverflow use that size.
    /// </summary>
    private void InitTransform()
    {
        m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
        m_trnfChatDisplay = transform.Find("Image");

        m_trnfTextOpt = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt").transform;

        m_objChatMsg = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatMsg");
        m_objItemMsg = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ItemMsg");
        m_objChatGroup = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "ChatGroup");

        m_objChatMsg.GetComponent<Text>().fontSize = 26;
        m_objItemMsg.GetComponent<Text>().fontSize = 26;
    }

    /// <summary>
    /// For Arabic the button beside the display takes part of the line: the budget is the display
    /// width minus (button width - 30). Example: a display 600 wide and a button 100 wide give 600
    /// - 70 = 530, while other languages use the full 600.
    /// </summary>
    private void InitData()
    {
        //ui에서 찾지 말고 이렇게 찾을 것~
        if (Config.instance.Language == "ar")
        {
            m_fRestWidth = m_trnfChatDisplay.GetComponent<RectTransform>().rect.width - (transform.Find("Button").GetComponent<RectTransform>().rect.width - 30f);
        }
        else
        {
            m_fRestWidth = m_trnfChatDisplay.GetComponent<RectTransform>().rect.width;
        }
    }

    /// <summary>
    /// Stores the chat, draws it only when it passes the current filter, then trims the display to
    /// the most recent CHAT_MAX_LINE lines.
    /// </summary>
    public void UpdateChattingMessage(Chat chat)
    {
        //ChatMessage 저장
        m_chatMessageList.Add(chat);
        // Drops the oldest entries so the history never holds more than 500. With 500 stored,
        // adding the 501st removes index 0.
        while (m_chatMessageList.Count > 500)
        {
            m_chatMessageList.RemoveAt(0);
        }

        //Filter
        if (chat.ChatType == ChatType || ChatType == Constants.eChattingType.ALL
            || (ChatType == Constants.eChattingType.PARTY
                && (chat.ChatType == Constants.eChattingType.FELLOWSHIP || chat.ChatType == Constants.eChattingType.FELLOWSHIPNOTICE
                    || chat.ChatType == Constants.eChattingType.WHISPER || chat.ChatType == Constants.eChattingType.ITEM)))
        {
            // Reached when the chat matches the tab exactly, the tab is ALL, or the tab is PARTY
            // and the chat is fellowship, fellowship notice, whisper or item. This matches the
            // selection in ChattingFilter, so live and redrawn views show the same kinds.
            CatchAndWrite(chat);
        }

        // 최대 4줄에서 버튼이 스크롤되도록 함.
        if (m_trnfChatDisplay.childCount >= Constants.CHAT_MAX_LINE)
        {
            // Destroys the oldest surplus lines. Unity defers Destroy to the end of the frame, so
            // childCount and child indexes stay fixed while the loop runs: with 7 lines and a
            // limit of 4 it removes children 0, 1 and 2.
            for (int i = 0; i < m_trnfChatDisplay.childCount - Constants.CHAT_MAX_LINE; i++)
            {
                Destroy(m_trnfChatDisplay.GetChild(i).gameObject);
            }
        }
    }


    /***
     * 채팅타입으로 필터링
     */
    public void ChattingFilter()
    {
        // With no history, the current display is left as it is, even when the filter has just
        // changed.
        if (m_chatMessageList.Count <= 0)
            return;

        List<Chat> chatList = new List<Chat>();
        chatList.Clear();

        //ALL이면 모두 찾기
        if (ChatType == Constants.eChattingType.ALL)
        {
            // Assigns the history list itself, not a copy; it is only read below.
            chatList = m_chatMessageList;
        }
        else
        {
            for (int i = 0; i < m_chatMessageList.Count; i++)
            {
                //파티 찾기
                if (ChatType == Constants.eChattingType.PARTY)
                {
                    // PARTY gathers party chats plus the related kinds listed below, matching the
                    // live filter in UpdateChattingMessage.
                    switch (m_chatMessageList[i].ChatType)
                    {
                        //결성
                        case Constants.eChattingType.FELLOWSHIP:
                        //결성 공지
                        case Constants.eChattingType.FELLOWSHIPNOTICE:
                        case Constants.eChattingType.WHISPER:
                        //아이템
                        case Constants.eChattingType.ITEM:
                        case Constants.eChattingType.PARTY:
                            chatList.Add(m_chatMessageList[i]);
                            break;
                    }
                }
                // 전체,파티,결성 제외 타입은 그대로의 채팅 타입 출력
                else if (m_chatMessageList[i].ChatType == ChatType)
                {
                    chatList.Add(m_chatMessageList[i]);
                }
            }
        }

        //리스트가 가지고 있는 메시지를 모두 보여준다. 
        for (int i = 0; i < m_trnfChatDisplay.childCount; i++)
        {
            // Clears all current lines before the filtered list is redrawn. Destroy takes effect
            // at the end of the frame, so these objects remain children until then.
            Destroy(m_trnfChatDisplay.GetChild(i).gameObject);
        }

        // Redraws the selected chats in history order, oldest first, so the newest ends up as the
        // last line.
        for (int i = 0; i < chatList.Count; i++)
        {
            CatchAndWrite(chatList[i]);
        }

        // 최대 4줄에서 버튼이 스크롤되도록 함.
        if (m_trnfChatDisplay.childCount >= Constants.CHAT_MAX_LINE)
        {
            // Same trim as in UpdateChattingMessage, keeping only the last CHAT_MAX_LINE children.
            for (int i = 0; i < m_trnfChatDisplay.childCount - Constants.CHAT_MAX_LINE; i++)
            {
                Destroy(m_trnfChatDisplay.GetChild(i).gameObject);
            }
        }
    }


    /***
     * 아이템 아이콘 캡쳐 및 출력
     */
    private void CatchAndWrite(Chat chat)
    {
        // Lays one chat out as one or more lines. The pattern matches an item tag such as
        // <color=#FFD52CFF>[Sword]</color>: a colour tag of word characters, a bracketed name and
        // the closing tag. All parts are lazy, so two tags in one message match separately.
        string sItemPattern = "\\<color=#\\w+?\\>\\[.+?\\]\\<\\/color\\>";
        string sPrefix = string.Empty;
        int nItemCount = 0;
        // The chat's own colour type, used for the prefix and plain text runs through GetColor32.
        int nTextColor = chat.ChatColorType;

        // Width budget left on the current line. Each unit written subtracts its measured width,
        // and CheckOverflow returns the budget left on whichever line it ended on.
        float fRestWidth = m_fRestWidth;

        //접두사 만들기
        switch (chat.ChatType)
        {
            // Each prefix is a localized template filled with a nickname and an empty second
            // argument. ITEM chats have no case here, so their prefix stays empty.
            case Constants.eChattingType.NORMAL:
                sPrefix = string.Format(Config.instance.Dic["A04_TXT_002"], chat.SenderNicName, string.Empty);
                break;
            case Constants.eChattingType.FELLOWSHIP:
                sPrefix = string.Format(Config.instance.Dic["A04_TXT_003"], chat.SenderNicName, string.Empty);
                break;
            case Constants.eChattingType.FELLOWSHIPNOTICE:
                sPrefix = string.Format(Config.instance.Dic["A04_TXT_004"], chat.SenderNicName, string.Empty);
                break;
            case Constants.eChattingType.WHISPER:
                //내가 보내는 귓말
                if (chat.SenderAccountHeroId == Config.instance.SelectedPlayCharacter.CharacterAccountId)
                {
                    // An outgoing whisper uses A04_TXT_005 with the recipient's nickname; a
                    // received one uses A04_TXT_020 with the sender's.
                    sPrefix = string.Format(Config.instance.Dic["A04_TXT_005"], chat.TargetNicName, string.Empty);
                }
                else
                {
                    sPrefix = string.Format(Config.instance.Dic["A04_TXT_020"], chat.SenderNicName, string.Empty);
                }
                break;
            case Constants.eChattingType.SYSTEM:
                sPrefix = string.Format(Config.instance.Dic["A04_TXT_001"], chat.SenderNicName, string.Empty);
                break;
            case Constants.eChattingType.PARTY:
                sPrefix = string.Format(Config.instance.Dic["A04_TXT_027"], chat.SenderNicName, string.Empty);
                break;
        }

        // For Arabic the prefix is rebuilt as " : " followed by the RTL-converted text before the
        // first ':' and then the trimmed text after it. The template must contain a ':', because
        // strTok[1] is indexed without a check. Any text after a second ':' is not included.
        if (Config.instance.Language == "ar" && Constants.eChattingType.ITEM != chat.ChatType)
        {
            //#FFD52C : [길동]  겜블 : 파율의 유력
            //'최길동' 님 : 게임메뉴 : 로그아웃
            string[] strTok = sPrefix.Split(':');

            StringBuilder stbDesc = new StringBuilder();
            stbDesc.Append(" : ");
            stbDesc.Append(RTLService.RTL.Convert(strTok[0].Trim(), RTLService.RTL.NumberFormat.Arabic, false));
            stbDesc.Append(" ");
            stbDesc.Append(strTok[1].Trim());
            sPrefix = stbDesc.ToString();
        }

        //아이템 체크
        MatchCollection mcMatch = Regex.Matches(chat.Message, sItemPattern);

        // Starts the first line of this chat as a new last child of the display and points the
        // shared group cursor at it. mcMatch above holds every item tag in the message, in order,
        // for the split loop below.
        m_trnfChatGroup = CreateChatUnit(m_objChatGroup, m_trnfChatDisplay, "ChatGroup");

        //닉네임
        RectTransform ChatSender = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatSender");
        // The sender unit becomes the current member. It is also kept in ChatSender, so the Arabic
        // step at the end can still move it after wrapping has replaced the cursor.
        m_trnfChatMember = ChatSender;

        m_trnfChatMember.GetComponent<Text>().color = GetColor32(nTextColor);
        m_trnfChatMember.GetComponent<Text>().text = sPrefix;
        // The prefix itself is never wrapped; its full width is subtracted at once. A prefix wider
        // than the line leaves a negative budget, so the first message run fails the width test at
        // its first character and starts on a new line.
        fRestWidth -= m_trnfChatMember.GetComponent<Text>().preferredWidth;
        // raycastTarget lets the Text receive pointer events, so the Button added next can be
        // clicked.
        m_trnfChatMember.GetComponent<Text>().raycastTarget = true;

        Button btn;
        // Adds a Button at runtime, turning the prefix into a link to the sender's character info.
        // The lambda captures the chat object.
        btn = m_trnfChatMember.gameObject.AddComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(
            () =>
            {
                InquiryCharacter(chat.SenderAccountHeroId);
            }
        );

        // Party advertisement: the message text is laid out first, then a join link whose text
        // comes from a system message.
        if (chat.PartyAdvertisement == true)
        {
            m_trnfChatMember = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatMsg");
            // DungeonType and DungeonInstanceId select the dungeon overload. If the text wraps,
            // the cursors move, so the join link created next lands on the newest line.
            fRestWidth = CheckOverflow(chat.Message, fRestWidth, chat.DungeonType, chat.DungeonInstanceId);

            // The join link is an ItemMsg unit coloured HORNET; its Button raises JoinPartyEvent
            // with this chat's dungeon values.
            m_trnfChatMember = CreateChatUnit(m_objItemMsg, m_trnfChatGroup, "ItemMsg");
            m_trnfChatMember.GetComponent<Text>().color = ColorUtility.GetColor32(Constants.eColorType.HORNET);
            m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
              () =>
              {
                  JoinPartyEvent(Constants.ePopupJoinParty.JOIN_DUNGEON_MATCHIG, chat.DungeonType, chat.DungeonInstanceId);
              }
            );

            // Looks up the SystemMessage with MessageId 34. When none exists, the link unit stays
            // in place with no text written here.
            SystemMessage systemMessage = Config.instance.SystemMessageList.Find((SystemMessage id) => { return id.MessageId == 34; });
            if (systemMessage != null)
            {
                // Also laid out through the dungeon overload, so if the link text wraps, the
                // continuation is another ItemMsg that raises JoinPartyEvent with the same values.
                fRestWidth = CheckOverflow(systemMessage.Description, fRestWidth, chat.DungeonType, chat.DungeonInstanceId);
            }
        }
        else
        {
            // Regex.Split with a pattern that has no capture groups yields one more piece than
            // there are matches. For "a <tag1> b <tag2>" the pieces are "a ", " b ", "" and the
            // matches are tag1 and tag2. The loop writes piece i and then match i, so text and
            // links keep their original order.
            string[] strTok = Regex.Split(chat.Message, sItemPattern);
            for (int i = 0; i < strTok.Length; i++)
            {
                // Empty or whitespace-only pieces are skipped, so adjacent tags produce no empty
                // units. The untrimmed piece is what gets written.
                if (strTok[i].Trim().Length > 0)
                {
                    m_trnfChatMember = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatMsg");
                    m_trnfChatMember.GetComponent<Text>().color = GetColor32(nTextColor);
                    // null selects the PDChatItem overload, which scans from the end of the text
                    // and continues wraps as plain ChatMsg units.
                    fRestWidth = CheckOverflow(strTok[i], fRestWidth, null, chat.SenderAccountHeroId);
                }

                // The last piece has no following match; this guard stops match access past the
                // end.
                if (i < mcMatch.Count)
                {
                    // nItemCount walks ChatItemList separately from i, pairing the n-th tag with
                    // the n-th chat item. Tags beyond the list's length fall to the plain-text
                    // branch below.
                    if (nItemCount < chat.ChatItemList.Length)
                    {
                        // ITEM chats whose first item is not a FRAME show the whole matched tag
                        // text in the chat colour. Otherwise the tag is reduced to its bracketed
                        // name and coloured from its own hex code.
                        if ((chat.ChatType == Constants.eChattingType.ITEM) && null != chat.ChatItemList[0] && chat.ChatItemList[0].type != Constants.eChatItemType.FRAME)
                        {
                            m_trnfChatMember = CreateChatUnit(m_objItemMsg, m_trnfChatGroup, "ItemMsg");
                            m_trnfChatMember.GetComponent<Text>().color = GetColor32(nTextColor);

                            // tmpIndex is a fresh variable in each branch, so each lambda keeps
                            // its own index. Capturing nItemCount directly would see its final
                            // value after the loop.
                            int tmpIndex = nItemCount;
                            m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
                            m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
                                () =>
                                {
                                    OpenInfoPopup(chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId);
                                }
                            );

                            // Replaces the unit's EventTrigger entries with a single click sound.
                            InsertSoundEvent(m_trnfChatMember.transform, Constants.eSndType.BUTTON);

                            // Passing the chat item makes any wrapped continuation another
                            // clickable ItemMsg that opens the same item.
                            fRestWidth = CheckOverflow(mcMatch[i].Value, fRestWidth, chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId);
                            nItemCount++;
                        }
                        else
                        {
                            // Example: "<color=#74E521FF>[Ring]</color>" gives the name "[Ring]"
                            // and the colour (116, 229, 33, 255).
                            string sItemName = DecapsulateItemName(mcMatch[i].Value);
                            Color32 ItemColor = HaxColorToColor32(mcMatch[i].Value);

                            m_trnfChatMember = CreateChatUnit(m_objItemMsg, m_trnfChatGroup, "ItemMsg");
                            m_trnfChatMember.GetComponent<Text>().color = ItemColor;

                            int tmpIndex = nItemCount;
                            m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
                            m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
                                () =>
                                {
                                    OpenInfoPopup(chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId);
                                }
                            );

                            InsertSoundEvent(m_trnfChatMember.transform, Constants.eSndType.BUTTON);

                            fRestWidth = CheckOverflow(sItemName, fRestWidth, chat.ChatItemList[tmpIndex], chat.SenderAccountHeroId);
                            nItemCount++;
                        }
                    }
                    else
                    {
                        // More tags than chat items: the raw tag text is written as ordinary,
                        // non-clickable text in the chat colour.
                        m_trnfChatMember = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatMsg");
                        m_trnfChatMember.GetComponent<Text>().color = GetColor32(nTextColor);
                        fRestWidth = CheckOverflow(mcMatch[i].Value, fRestWidth, null, chat.SenderAccountHeroId);
                    }
                }
            }
            // Clears the cursors once this chat is done; the party-advertisement branch leaves
            // them set. The next chat overwrites both before using them in either case.
            m_trnfChatGroup = null;
            m_trnfChatMember = null;
        }

        //이름은 마지막에 출력됨으로 뒤로 보내자
        //라이브러리 공백 처리 미숙으로 전체를 밀지않고 마지막 개행에 올바르게 출력되지않는 이슈가 발생한다.
        if (Config.instance.Language == "ar" && null != ChatSender)
        {
            // Moves the sender prefix to the end of its group. That group is the chat's first
            // line, even when the message wrapped onto later lines.
            ChatSender.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Clones a prefab under a parent and names it. SetParent keeps world values by default, so
    /// position, rotation and scale are reset afterwards to place the unit at the parent's origin
    /// at unit scale. The dungeon CheckOverflow overload relies on the names set here.
    /// </summary>
    private RectTransform CreateChatUnit(GameObject objUnit, Transform trnfParent, string sName)
    {
        RectTransform rectTrnf = Instantiate(objUnit).GetComponent<RectTransform>();
        rectTrnf.transform.SetParent(trnfParent);
        rectTrnf.anchoredPosition3D = Vector3.zero;

        rectTrnf.name = sName;
        rectTrnf.rotation = Quaternion.identity;
        rectTrnf.localScale = Vector3.one;

        return rectTrnf;
    }


    /// <summary>
    /// Strips the colour tags from an item tag, keeping the bracketed name. Callers pass a match of
    /// the item pattern, which always has both tags. string.Replace removes every occurrence of the
    /// matched text.
    /// </summary>
    private string DecapsulateItemName(string sCapsule)
    {
        string sColSPattern = "<color=#\\w+?>";
        // '+?' applies only to '>', so this matches the literal </color>.
        string sColNPattern = "<\\/color>+?";

        Match mColS = Regex.Match(sCapsule, sColSPattern);
        sCapsule = sCapsule.Replace(mColS.Value, string.Empty);

        mColS = Regex.Match(sCapsule, sColNPattern);
        sCapsule = sCapsule.Replace(mColS.Value, string.Empty);

        return sCapsule;
    }


    /***
     * 텍스트 오버플로우를 체크하고 처리한다.
     */
    private float CheckOverflow(string sChat, float fRestWidth, int nDungeonType, long nInstanceId)
    {
        // Left-to-right wrapper used for party advertisements. It grows the text in
        // m_trnfChatMember one character at a time until the measured width reaches the budget
        // less a 30-unit margin. It then backs up to the last space, starts a new line with a unit
        // of the same kind and recurses on the rest with a full-line budget. It returns the budget
        // left on the last line; an empty string leaves the unit empty and returns the budget
        // unchanged.
        string sSubStr = string.Empty;
        float fNewRestWidth = fRestWidth;

        // Measuring starts from an empty text, so preferredWidth is 0 before the first character
        // is added.
        m_trnfChatMember.GetComponent<Text>().text = sSubStr;

        // Char 스캔.
        for (int i = 0; i < sChat.Length; i++)
        {
            // The width test runs before a character is added, so the last accepted character can
            // push the unit past budget - 30 by up to one character's width.
            if ((m_trnfChatMember.GetComponent<Text>().preferredWidth) < fRestWidth - 30)
            {
                sSubStr += sChat.Substring(i, 1);
                m_trnfChatMember.GetComponent<Text>().text = sSubStr;
                // Budget left after this unit, measured against the budget passed in rather than
                // the full line width.
                fNewRestWidth = fRestWidth - m_trnfChatMember.GetComponent<Text>().preferredWidth;
            }
            else
            {
                //오버플로우 되었을 때,
                bool bExistEmpty = false;
                // Searches the written text from its end for an ASCII or ideographic space.
                // Because the text is a prefix of sChat, index j in it is also index j in sChat.
                for (int j = m_trnfChatMember.GetComponent<Text>().text.Length - 1; j >= 0; j--)
                {
                    if ((m_trnfChatMember.GetComponent<Text>().text[j].CompareTo(' ') == 0)
                        || (m_trnfChatMember.GetComponent<Text>().text[j].CompareTo('　') == 0))
                    {
                        bExistEmpty = true;
                        // i now points just after the space, where the next line resumes.
                        i = j + 1;
                        break;
                    }
                }

                //끊어서 출력할 공백이 발견되면, 해당 인덱스까지만 출력
                //없다면 이전 루프에서 쌓아온 정보를 그대로 출력, 이전 루프 정보를 활용하면 좋지 않을까 생각했지만 Space 위치로까지 당겨지지지 않아서 보류.
                if (bExistEmpty == true)
                {
                    // Keeps the text before the space. Example: sChat "ab cd" overflowing at text
                    // "ab c" finds the space at 2, so i = 3, this line shows "ab" and "cd"
                    // continues. With no space, the line keeps everything written and the rest
                    // starts at the current i.
                    sSubStr = sSubStr.Substring(0, i - 1);
                    m_trnfChatMember.GetComponent<Text>().text = sSubStr;
                }

                // 남은 문자열을 에코.
                string sRestStr = sChat.Substring(i, sChat.Length - i);
                // The continuation unit copies the colour of the unit it continues.
                Color32 colorTemp = m_trnfChatMember.GetComponent<Text>().color;

                //새 출력라인 만들고(새로운 부모)
                m_trnfChatGroup = CreateChatUnit(m_objChatGroup, m_trnfChatDisplay, "ChatGroup");

                //멤버 오브젝트도 만들고(새로운 자식)
                if (m_trnfChatMember.name == "ChatMsg")
                {
                    // The continuation type is chosen by name: a ChatMsg continues as ChatMsg, and
                    // anything else as an ItemMsg wired to JoinPartyEvent with this call's dungeon
                    // values and a click sound.
                    m_trnfChatMember = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatMsg");
                }
                else
                {
                    m_trnfChatMember = CreateChatUnit(m_objItemMsg, m_trnfChatGroup, "ItemMsg");

                    m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
                    m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            JoinPartyEvent(Constants.ePopupJoinParty.JOIN_DUNGEON_MATCHIG, nDungeonType, nInstanceId);
                        }
                    );

                    InsertSoundEvent(m_trnfChatMember.transform, Constants.eSndType.BUTTON);
                }
                m_trnfChatMember.GetComponent<Text>().color = colorTemp;
                fRestWidth = m_fRestWidth;
                // Recursion ends once the rest fits, and each level adds one line. The outer loop
                // stops with break, since the rest now belongs to the new unit.
                fNewRestWidth = CheckOverflow(sRestStr, fRestWidth, nDungeonType, nInstanceId);
                break;
            }
        }

        return fNewRestWidth;
    }

    /// <summary>
    /// Right-to-left counterpart of the other overload, used for plain text and item links. It
    /// prepends characters from the end of sChat until the width test fails, then cuts the kept
    /// tail at its first space. That tail stays on the current line, and the leading part goes to a
    /// new line through recursion. Continuations are ChatMsg when pdChatItem is null, otherwise
    /// ItemMsg units that open the item popup. The margin and empty-string behaviour are the same.
    /// </summary>
    private float CheckOverflow(string sChat, float fRestWidth, PDChatItem pdChatItem, int nSenderHeroId)
    {
        string sSubStr = string.Empty;
        float fNewRestWidth = fRestWidth;

        m_trnfChatMember.GetComponent<Text>().text = sSubStr;

        // Char 스캔.
        for (int i = sChat.Length - 1; i >= 0; i--)
        {
            if ((m_trnfChatMember.GetComponent<Text>().preferredWidth) < fRestWidth - 30)
            {
                // Prepending keeps the text a suffix of sChat, so the unit always holds the last
                // characters of the string.
                sSubStr = sChat.Substring(i, 1) + sSubStr;
                m_trnfChatMember.GetComponent<Text>().text = sSubStr;
                fNewRestWidth = fRestWidth - m_trnfChatMember.GetComponent<Text>().preferredWidth;
            }
            else
            {
                //오버플로우 되었을 때,
                bool bExistEmpty = false;
                // Finds the first space in the kept tail, scanning forward.
                for (int j = 0; j < m_trnfChatMember.GetComponent<Text>().text.Length; j++)
                {
                    if ((m_trnfChatMember.GetComponent<Text>().text[j].CompareTo(' ') == 0)
                        || (m_trnfChatMember.GetComponent<Text>().text[j].CompareTo('　') == 0))
                    {
                        bExistEmpty = true;
                        i = j + 1;
                        break;
                    }
                }

                //끊어서 출력할 공백이 발견되면, 해당 인덱스까지만 출력
                //없다면 이전 루프에서 쌓아온 정보를 그대로 출력, 이전 루프 정보를 활용하면 좋지 않을까 생각했지만 Space 위치로까지 당겨지지지 않아서 보류.
                if (bExistEmpty == true)
                {
                    // Keeps only what follows that space. Example: sChat "ab cd" overflows with
                    // text "b cd"; the space is at 1, so i = 2, this line keeps "cd" and the rest
                    // is "ab", because the extra 1 subtracted below drops the space. Without a
                    // space, the rest is everything before the kept tail.
                    sSubStr = sSubStr.Substring(i, m_trnfChatMember.GetComponent<Text>().text.Length - i);
                    m_trnfChatMember.GetComponent<Text>().text = sSubStr;
                }

                // 남은 문자열을 에코.
                string sRestStr = sChat.Substring(0, sChat.Length - sSubStr.Length - (bExistEmpty ? 1 : 0));
                // The continuation unit copies the current colour, as in the other overload.
                Color32 colorTemp = m_trnfChatMember.GetComponent<Text>().color;

                //새 출력라인 만들고
                m_trnfChatGroup = CreateChatUnit(m_objChatGroup, m_trnfChatDisplay, "ChatGroup");

                //멤버 만들고
                if (pdChatItem == null)
                {
                    // Plain text continues as ChatMsg. With an item, the continuation is another
                    // ItemMsg that opens the same item and plays the click sound.
                    m_trnfChatMember = CreateChatUnit(m_objChatMsg, m_trnfChatGroup, "ChatMsg");
                }
                else
                {
                    //아이템
                    m_trnfChatMember = CreateChatUnit(m_objItemMsg, m_trnfChatGroup, "ItemMsg");

                    m_trnfChatMember.GetComponent<Button>().onClick.RemoveAllListeners();
                    m_trnfChatMember.GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            OpenInfoPopup(pdChatItem, nSenderHeroId);
                        }
                    );

                    InsertSoundEvent(m_trnfChatMember.transform, Constants.eSndType.BUTTON);
                }
                m_trnfChatMember.GetComponent<Text>().color = colorTemp;
                fRestWidth = m_fRestWidth;
                // Recurses on the leading part with a full-line budget, then leaves the loop with
                // break.
                fNewRestWidth = CheckOverflow(sRestStr, fRestWidth, pdChatItem, nSenderHeroId);
                break;
            }
        }

        return fNewRestWidth;
    }

    /// <summary>
    /// 아이템 정보 Dictionary를 이용해서 ui에 메시지로 표시할 dll 형식의 cs파일화
    /// </summary>
    /// <param name="chatItem"></param>
    /// <returns></returns>
    private HeroItem RelieveChatItem(PDChatItem chatItem)
    {
        // 아이템 타입
        if (chatItem.type == Constants.eChatItemType.ITEM)
        {
            //여기서 itemid, owned가 변경되서 나감. 값은 실제 보낸것과 동일
            HeroItem retItem = new HeroItem()
            {
                ItemId = chatItem.itemId,
                Owned = chatItem.owned,
            };

            // Only ITEM entries convert: the result carries the item id and owned flag, while
            // other types log and return null. OpenInfoPopup calls this only for ITEM entries.
            return retItem;
        }
        else
        {
            Debug.Log("아이템이 아닙니다.");
            return null;
        }
    }

    /// <summary>
    /// True when the five bless stats sum to more than zero; a single positive value with the
    /// others at zero qualifies.
    /// </summary>
    private bool GetIsBlessed(HeroGear heroGear)
    {
        if ((heroGear.BlessAgility + heroGear.BlessIntelligence + heroGear.BlessStrength + heroGear.BlessStamina + heroGear.BlessCritical) > 0)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Fills the gear popup's fixed labels with localized strings. Every path must exist in the
    /// PopupInfo prefab, because Find returning null makes the GetComponent call throw.
    /// </summary>
    private void InitGearPopupString(Transform trnfInfo)
    {
        Transform trancTemp = trnfInfo.Find("ImageEquipmentInfo");
        Transform Sections = trancTemp.Find("Sections");

        Sections.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_050"];
        //의류, 무기
        Sections.Find("QualificationSection/TextQualification").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_279"];
        //직업
        Sections.Find("QualificationSection/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_057"];
        //레벨
        Sections.Find("QualificationSection/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_058"];
        //~제 옵션
        Sections.Find("OptionSection/TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        //마법의 가루로 분해
        Sections.Find("DisassembleSection/TextDisassemble").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_053"];

        // The option labels live in the scroll content of the options panel.
        trancTemp = trnfInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");

        //품목 변경시
        trancTemp.Find("TextOptionChange").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_076"];
        //레어 옵션
        trancTemp.Find("TextOptionRare").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_109"];
        //없음
        trancTemp.Find("TextOptionRare/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_178"];
        //없음
        trancTemp.Find("TextOptionAttr/TextNo").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_179"];
        //축복
        trancTemp.Find("TextOptionBless").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_173"];
    }

    /// <summary>
    /// Localized fixed labels for the item popup; the same path rule applies.
    /// </summary>
    private void InitItemPopupString(Transform trnfInfo)
    {
        //직업
        trnfInfo.Find("Item/TextJob").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_185"];
        //사용가능
        trnfInfo.Find("Item/TextJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_213"];
        //레벨
        trnfInfo.Find("Item/TextLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_186"];
        //판매 가격
        trnfInfo.Find("SellDiv/TextSellPrice").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_188"];
    }

    /// <summary>
    /// Opens detail for a clicked chat item. GEAR goes through SendAccountHeroGearInfo, which may
    /// raise an event for host code to fetch the gear; ITEM builds a PopupInfo clone at once; other
    /// types do nothing.
    /// </summary>
    private void OpenInfoPopup(PDChatItem chatItem, int nSenderId)
    {
        if (chatItem.type == Constants.eChatItemType.GEAR) //장비라면 장비정보 팝업을 열어준다.
        {
            // The gear id is turned into a string to match the AccountHeroGearId comparisons in
            // SendAccountHeroGearInfo.
            string geardbId = chatItem.accountHeroGearId.ToString();
            SendAccountHeroGearInfo(nSenderId, geardbId);
        }
        else if (chatItem.type == Constants.eChatItemType.ITEM) //ITEM이면 ITEM정보 팝업을 열어준다.
        {
            if (m_objInfoPopup == null)
            {
                m_objInfoPopup = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupInfo");
            }

            // Each click makes a new popup instance, and its close button destroys only that
            // instance.
            Transform trnfChatItemInfo = Instantiate(m_objInfoPopup).transform;

            m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
            trnfChatItemInfo.SetParent(m_trnfCanvas2);
            // Zero offsets stretch the popup over its anchors inside Canvas2. Position, rotation
            // and scale are then reset because SetParent kept world values.
            trnfChatItemInfo.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            trnfChatItemInfo.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            trnfChatItemInfo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            trnfChatItemInfo.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            trnfChatItemInfo.GetComponent<RectTransform>().localScale = Vector3.one;

            //itemid가 원래 정보이다.
            HeroItem item = new HeroItem();
            // The HeroItem created above is replaced by RelieveChatItem's result, which is
            // non-null in this ITEM branch.
            item = RelieveChatItem(chatItem);

            Transform trnfTemp = trnfChatItemInfo.Find("ImageItemInfo");
            InitItemPopupString(trnfTemp);

            //팝업 출력부
            trnfTemp.Find("ItemName").GetComponent<Text>().text = item.Item.Name;

            // The icon sprite key is "item_" followed by the item id.
            trnfTemp.Find("Item/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + item.ItemId);
            trnfTemp.Find("Item/ImageItem").gameObject.SetActive(true);

            // The owned badge is always hidden for items.
            trnfTemp.Find("Item/ImageBelong").gameObject.SetActive(false);

            //직업종류
            trnfTemp.Find("Item/TextType").GetComponent<Text>().text = item.Item.ItemTypeName;

            //레벨 제한 확인
            if (item.Item.CsRequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
            {//제한 있음
                // The level label turns WARNING red when the requirement exceeds the current
                // character's total level. An equal level counts as met and stays NORMAL.
                trnfTemp.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
                trnfTemp.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
            }
            else
            {//제한 없음
                trnfTemp.Find("Item/TextLvl").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
                trnfTemp.Find("Item/TextLvl/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
            }

            //레벨
            trnfTemp.Find("Item/TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], item.Item.CsRequiredHeroLevel.ToString());

            //설명
            trnfTemp.Find("TextDescription").GetComponent<Text>().text = item.Item.Description;

            //판매가격
            trnfTemp.Find("SellDiv/TextSellPrice/Text").GetComponent<Text>().text = item.Item.SellingPrice.ToString("#,###,##0");

            // The popup and its inner panel are activated only after every field is filled.
            trnfChatItemInfo.gameObject.SetActive(true);
            trnfTemp.gameObject.SetActive(true);

            trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfTemp.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    // Closing destroys this popup instance.
                    Destroy(trnfChatItemInfo.gameObject);
                }
            );

            // Gives the close button a click sound.
            InsertSoundEvent(trnfTemp.Find("ButtonClose"), Constants.eSndType.BUTTON);
        }
    }

    /// <summary>
    /// Builds the full gear popup from an identified HeroGear, section by section: header,
    /// requirements, base options, comparison with the equipped piece in the same slot, rare
    /// options, attribute enchant, runes, bless, and two ultimate-gear blocks. It is public so host
    /// code can call it, and SendAccountHeroGearInfo also calls it for the current character's own
    /// gear. Sections with nothing to show are hidden along with their separator images.
    /// </summary>
    public void UpdateRequestGearInfo(HeroGear heroGear)
    {
        if (m_objInfoPopup == null)
        {
            m_objInfoPopup = Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupInfo");
        }

        Transform trnfChatItemInfo = Instantiate(m_objInfoPopup).transform;

        m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
        trnfChatItemInfo.SetParent(m_trnfCanvas2);
        trnfChatItemInfo.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        trnfChatItemInfo.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        trnfChatItemInfo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        trnfChatItemInfo.GetComponent<RectTransform>().localRotation = Quaternion.identity;
        trnfChatItemInfo.GetComponent<RectTransform>().localScale = Vector3.one;

        // trnfTemp is the options scroll content and Sections is the info panel; later steps write
        // into one or the other.
        Transform trnfTemp = trnfChatItemInfo.Find("ImageEquipmentOptions/Scroll View/Viewport/Content");
        Transform Sections = trnfChatItemInfo.Find("ImageEquipmentInfo");

        //Options
        int nOptionCount = 1;
        // One map is reused for every stat list below. It is cleared before each rebuild because
        // Dictionary.Add throws on a repeated key.
        Dictionary<Attribute, float> attrMap = new Dictionary<Attribute, float>();

        InitGearPopupString(trnfChatItemInfo);

        //팝업 출력부
        Sections.Find("ItemName").GetComponent<Text>().text = heroGear.ItemName;

        //아이템 아이콘, 희귀도 Frame, 신성한거 분배됨 아이콘 - 여기서?
        Transform trTemp = Sections.Find("Sections/ItemSection");
        // The frame sprite key uses the grade as two digits, so grade 3 gives "grd_03". The bless
        // icon key is built the same way.
        trTemp.Find("Item/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + heroGear.Grade.ToString("D2"));
        trTemp.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId.ToString());

        // Fills or clears the tier label on the icon through SetTierTextColor.
        SetTierTextColor(trTemp.Find("Item/TextCount"), heroGear);

        //아이템 옵션이 하나라도 있을 경우 축복 아이콘 생성
        if (GetIsBlessed(heroGear) == true)
        {
            // A bless icon keyed by grade appears only when GetIsBlessed is true.
            trTemp.Find("Item/ImageOption").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "opt_" + heroGear.Grade.ToString("D2"));
            trTemp.Find("Item/ImageOption").gameObject.SetActive(true);
        }
        else
        {
            trTemp.Find("Item/ImageOption").gameObject.SetActive(false);
        }

        trTemp.Find("Item/ImageEquipment").gameObject.SetActive(true);
        // The owned badge follows heroGear.Owned.
        trTemp.Find("Item/ImageBelong").gameObject.SetActive(heroGear.Owned);
        trTemp.Find("TextBattlePower/Text").GetComponent<Text>().text = heroGear.BattlePoint.ToString();

        // Gear definition lookup for the tier line. If the id is unknown, the tier text is left as
        // the prefab has it.
        Gear temp = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

        if (temp != null)
        {
            if (temp.IsUltimateGear == true)
            {
                trTemp.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_448"], heroGear.ItemColor, heroGear.GradeName);
            }
            else
            {
                trTemp.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_051"], heroGear.ItemColor, heroGear.Tier, heroGear.GradeName);
            }
        }

        // The weapon check divides the gear type by 100 with integer division, so types 105 and
        // 199 both fall in category 1. Only weapons show the hand and weapon-type labels.
        if ((heroGear.GearType / 100) == Constants.eCatetoryClassification.WEAPON)
        {
            trTemp.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trTemp.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;

            trTemp.Find("TextHand").gameObject.SetActive(true);
            trTemp.Find("TextWeapon").gameObject.SetActive(true);
            trTemp.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trTemp.Find("TextHand").gameObject.SetActive(false);
            trTemp.Find("TextWeapon").gameObject.SetActive(false);
            trTemp.Find("Image").gameObject.SetActive(false);
        }

        trTemp = Sections.Find("Sections/QualificationSection");

        // The job label turns red when the gear's CheckCharacterType is false.
        if (heroGear.CheckCharacterType == true)
        {//사용 가능 직업
            trTemp.Find("TextJob").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
            trTemp.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
        }
        else
        {
            trTemp.Find("TextJob").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
            trTemp.Find("TextJob/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
        }

        //직업
        trTemp.Find("TextJob/Text").GetComponent<Text>().text = heroGear.CharacterName;

        // Same level rule as the item popup: red only when the requirement is above the
        // character's total level.
        if (heroGear.RequiredHeroLevel > Config.instance.SelectedPlayCharacter.TotalLevel)
        {//레벨 못 맞춰서 사용 불가
            trTemp.Find("TextLvl").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
            trTemp.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.WARNING);
        }
        else
        {
            trTemp.Find("TextLvl").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
            trTemp.Find("TextLvl/Text").GetComponent<Text>().color = GetColor32(Constants.eColorType.NORMAL);
        }

        //레벨
        trTemp.Find("TextLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_187"], heroGear.RequiredHeroLevel.ToString());

        //스탯 (요구)
        nOptionCount = 0;
        // Both requirement slots start hidden; nOptionCount counts how many have been filled.
        trTemp.Find("TextStat1").gameObject.SetActive(false);
        trTemp.Find("TextStat2").gameObject.SetActive(false);

        // Each positive requirement is written in white, or red when it exceeds the character's
        // matching stat; the hex string is passed into the localized templates. The first one
        // fills TextStat1 and every later one TextStat2, so with three requirements the last one
        // written is what the second slot shows.
        if (heroGear.RequiredStrength > 0)
        {
            string sColor = "FFFFFF";

            if (heroGear.RequiredStrength > Config.instance.SelectedPlayCharacter.CharacterStrength)
            {
                sColor = "FF0000";
            }

            if (nOptionCount == 0)
            {
                //~제 필요
                trTemp.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trTemp.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
                trTemp.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trTemp.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Strength));
                trTemp.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStrength);
                trTemp.Find("TextStat2").gameObject.SetActive(true);
            }

            nOptionCount++;
        }

        if (heroGear.RequiredAgility > 0)
        {
            string sColor = "FFFFFF";

            if (heroGear.RequiredAgility > Config.instance.SelectedPlayCharacter.CharacterAgility)
            {
                sColor = "FF0000";
            }

            if (nOptionCount == 0)
            {
                trTemp.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trTemp.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
                trTemp.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trTemp.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Agility));
                trTemp.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredAgility);
                trTemp.Find("TextStat2").gameObject.SetActive(true);
            }

            nOptionCount++;
        }

        if (heroGear.RequiredIntelligence > 0)
        {
            string sColor = "FFFFFF";

            if (heroGear.RequiredIntelligence > Config.instance.SelectedPlayCharacter.CharacterIntelligence)
            {
                sColor = "FF0000";
            }

            if (nOptionCount == 0)
            {
                trTemp.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trTemp.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
                trTemp.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trTemp.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Intelligence));
                trTemp.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredIntelligence);
                trTemp.Find("TextStat2").gameObject.SetActive(true);
            }

            nOptionCount++;
        }

        if (heroGear.RequiredStamina > 0)
        {
            string sColor = "FFFFFF";

            if (heroGear.RequiredStamina > Config.instance.SelectedPlayCharacter.CharacterStamina)
            {
                sColor = "FF0000";
            }

            if (nOptionCount == 0)
            {
                trTemp.Find("TextStat1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trTemp.Find("TextStat1/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
                trTemp.Find("TextStat1").gameObject.SetActive(true);
            }
            else
            {
                trTemp.Find("TextStat2").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_278"], sColor, Config.instance.GetAttrName((int)Attribute.Stamina));
                trTemp.Find("TextStat2/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_211"], sColor, heroGear.RequiredStamina);
                trTemp.Find("TextStat2").gameObject.SetActive(true);
            }
        }

        trTemp = Sections.Find("Sections/OptionSection");
        // Base option rows are numbered from 1.
        nOptionCount = 1;

        attrMap.Clear();
        attrMap.Add(Attribute.Strength, heroGear.Strength);
        attrMap.Add(Attribute.Agility, heroGear.Agility);
        attrMap.Add(Attribute.Intelligence, heroGear.Intelligence);
        attrMap.Add(Attribute.Stamina, heroGear.Stamina);
        attrMap.Add(Attribute.MaxHp, heroGear.MaxHp);
        attrMap.Add(Attribute.MaxMp, heroGear.MaxMp);
        attrMap.Add(Attribute.PhysicalOffense, heroGear.PhysicalOffense);
        attrMap.Add(Attribute.MagicalOffense, heroGear.MagicalOffense);
        attrMap.Add(Attribute.PhysicalDefense, heroGear.PhysicalDefense);
        attrMap.Add(Attribute.MagicalDefense, heroGear.MagicalDefense);
        attrMap.Add(Attribute.Accuracy, heroGear.Accuracy);
        attrMap.Add(Attribute.Dodge, heroGear.Dodge);
        attrMap.Add(Attribute.Critical, heroGear.Critical);
        attrMap.Add(Attribute.Block, heroGear.Block);
        attrMap.Add(Attribute.AttackSpeed, heroGear.AttackSpeed);
        attrMap.Add(Attribute.MoveSpeed, heroGear.MoveSpeed);

        attrMap.Add(Attribute.PhysicalOffenseAmp, heroGear.PhysicalOffenseAmp);
        attrMap.Add(Attribute.MagicalOffenseAmp, heroGear.MagicalOffenseAmp);
        attrMap.Add(Attribute.PhysicalDefenseAmp, heroGear.PhysicalDefenseAmp);
        attrMap.Add(Attribute.MagicalDefenseAmp, heroGear.MagicalDefenseAmp);
        attrMap.Add(Attribute.HpAmp, heroGear.HpAmp);

        // Hides rows TextOpt1 up to TextOpt(EQUIP_OPT_COUNT - 1), the slots filled below.
        for (int i = 1; i < Constants.EQUIP_OPT_COUNT; i++)
        {
            trTemp.Find("TextOpt" + i).gameObject.SetActive(false);
        }

        // Fills rows in map enumeration order, using positive values only. It stops once every row
        // is used, so at most EQUIP_OPT_COUNT - 1 options appear and any further ones are not
        // shown.
        foreach (var item in attrMap)
        {
            if (item.Value > 0)
            {
                AssembleInfoOpt(trTemp.Find("TextOpt" + nOptionCount), (int)item.Key, item.Value);
                trTemp.Find("TextOpt" + nOptionCount).gameObject.SetActive(true);

                nOptionCount++;

                if (nOptionCount >= Constants.EQUIP_OPT_COUNT)
                {
                    break;
                }
            }
        }

        // Ultimate gear appends its normal enchant rate to the option header.
        if (heroGear.Gear.IsUltimateGear == true)
        {
            trTemp.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"] + " " + string.Format(Config.instance.Dic["A03_TXT_496"], heroGear.GetUltimateNormalEnchantRate()); //초월 확률
        }
        else
        {
            trTemp.Find("TextOption").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_056"];
        }

        trTemp = Sections.Find("Sections/DisassembleSection");
        // Format "#,###,##0" groups thousands and keeps at least one digit: 1234567 shows
        // "1,234,567" and 0 shows "0". The item popup's sell price uses the same format.
        trTemp.Find("TextDisassemble/Text").GetComponent<Text>().text = heroGear.MagicPowderCount.ToString("#,###,##0");

        //착용중 장비와의 비교 부
        HeroGear prevHeroGear = null;

        // The comparison target is whatever the current character has equipped in the slot this
        // gear uses. If that slot is empty, the change section is hidden.
        if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId) != null)
        {
            prevHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(gear => gear.SlotId == heroGear.EquippedSlotId).HeroGear;
        }

        //이전 장비와의 차이 분석 부
        if (prevHeroGear != null)
        {
            // Differences are the shown gear's totals minus the equipped gear's totals.
            attrMap.Clear();
            attrMap.Add(Attribute.Strength, heroGear.TotalStrength - prevHeroGear.TotalStrength);
            attrMap.Add(Attribute.Agility, heroGear.TotalAgility - prevHeroGear.TotalAgility);
            attrMap.Add(Attribute.Intelligence, heroGear.TotalIntelligence - prevHeroGear.TotalIntelligence);
            attrMap.Add(Attribute.Stamina, heroGear.TotalStamina - prevHeroGear.TotalStamina);
            attrMap.Add(Attribute.MaxHp, heroGear.TotalMaxHp - prevHeroGear.TotalMaxHp);
            attrMap.Add(Attribute.MaxMp, heroGear.TotalMaxMp - prevHeroGear.TotalMaxMp);
            attrMap.Add(Attribute.PhysicalOffense, heroGear.TotalPhysicalOffense - prevHeroGear.TotalPhysicalOffense);
            attrMap.Add(Attribute.MagicalOffense, heroGear.TotalMagicalOffense - prevHeroGear.TotalMagicalOffense);
            attrMap.Add(Attribute.PhysicalDefense, heroGear.TotalPhysicalDefense - prevHeroGear.TotalPhysicalDefense);
            attrMap.Add(Attribute.MagicalDefense, heroGear.TotalMagicalDefense - prevHeroGear.TotalMagicalDefense);

            attrMap.Add(Attribute.Accuracy, heroGear.TotalAccuracy - prevHeroGear.TotalAccuracy);
            attrMap.Add(Attribute.Dodge, heroGear.TotalDodge - prevHeroGear.TotalDodge);
            attrMap.Add(Attribute.Critical, heroGear.TotalCritical - prevHeroGear.TotalCritical);
            attrMap.Add(Attribute.Block, heroGear.TotalBlock - prevHeroGear.TotalBlock);
            attrMap.Add(Attribute.AttackSpeed, heroGear.TotalAttackSpeed - prevHeroGear.TotalAttackSpeed);
            attrMap.Add(Attribute.MoveSpeed, heroGear.TotalMoveSpeed - prevHeroGear.TotalMoveSpeed);

            // Amplification differences are multiplied by 10000 before formatting, so a difference
            // of 0.015 becomes 150.
            attrMap.Add(Attribute.PhysicalOffenseAmp, (heroGear.TotalPhysicalOffenseAmp - prevHeroGear.TotalPhysicalOffenseAmp) * 10000);
            attrMap.Add(Attribute.MagicalOffenseAmp, (heroGear.TotalMagicalOffenseAmp - prevHeroGear.TotalMagicalOffenseAmp) * 10000);
            attrMap.Add(Attribute.HpAmp, (heroGear.TotalHpAmp - prevHeroGear.TotalHpAmp) * 10000);
            attrMap.Add(Attribute.MpAmp, (heroGear.TotalMpAmp - prevHeroGear.TotalMpAmp) * 10000);
            attrMap.Add(Attribute.HpPerSecond, (heroGear.TotalHpPerSecond - prevHeroGear.TotalHpPerSecond));
            attrMap.Add(Attribute.MpPerSecond, (heroGear.TotalMpPerSecond - prevHeroGear.TotalMpPerSecond));
            attrMap.Add(Attribute.HpPerHit, (heroGear.TotalHpPerHit - prevHeroGear.TotalHpPerHit));
            attrMap.Add(Attribute.MpPerHit, (heroGear.TotalMpPerHit - prevHeroGear.TotalMpPerHit));

            attrMap.Add(Attribute.AddDamage, (heroGear.TotalAddDamage - prevHeroGear.TotalAddDamage));
            attrMap.Add(Attribute.DamageReduction, (heroGear.TotalDamageReduction - prevHeroGear.TotalDamageReduction));
            attrMap.Add(Attribute.DamageReflex, (heroGear.TotalOptDamageReflex - prevHeroGear.TotalOptDamageReflex));
            attrMap.Add(Attribute.AllStat, (heroGear.TotalAllStat - prevHeroGear.TotalAllStat));

            // Zero differences make no row; gains are coloured HORNET and losses WARNING. Rows are
            // new TextOpt clones appended under TextOptionChange.
            foreach (var item in attrMap)
            {
                if (item.Value > 0)
                {
                    CreateInfoOpt(trnfTemp.Find("TextOptionChange"), (int)item.Key, item.Value, Constants.eColorType.HORNET);
                }
                else if (item.Value < 0)
                {
                    CreateInfoOpt(trnfTemp.Find("TextOptionChange"), (int)item.Key, item.Value, Constants.eColorType.WARNING);
                }
            }

            trnfTemp.Find("TextOptionChange").gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit1").gameObject.SetActive(true);
        }
        else
        {
            trnfTemp.Find("TextOptionChange").gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit1").gameObject.SetActive(false);
        }

        // 분해 옵션
        if (heroGear.Grade > 1)
        {
            // Rare options exist only above grade 1. Positive ones are added as rows and counted,
            // so the "none" label shows only when there are none.
            nOptionCount = 0;

            attrMap.Clear();
            attrMap.Add(Attribute.Strength, heroGear.OptStrength);
            attrMap.Add(Attribute.Agility, heroGear.OptAgility);
            attrMap.Add(Attribute.Intelligence, heroGear.OptIntelligence);
            attrMap.Add(Attribute.Stamina, heroGear.OptStamina);
            attrMap.Add(Attribute.MaxHp, heroGear.OptMaxHp);
            attrMap.Add(Attribute.MaxMp, heroGear.OptMaxMp);
            attrMap.Add(Attribute.PhysicalOffense, heroGear.OptPhysicalOffense);
            attrMap.Add(Attribute.MagicalOffense, heroGear.OptMagicalOffense);
            attrMap.Add(Attribute.PhysicalDefense, heroGear.OptPhysicalDefense);
            attrMap.Add(Attribute.MagicalDefense, heroGear.OptMagicalDefense);
            attrMap.Add(Attribute.Accuracy, heroGear.OptAccuracy);
            attrMap.Add(Attribute.Dodge, heroGear.OptDodge);
            attrMap.Add(Attribute.Critical, heroGear.OptCritical);
            attrMap.Add(Attribute.Block, heroGear.OptBlock);
            attrMap.Add(Attribute.AttackSpeed, heroGear.OptAttackSpeed);
            attrMap.Add(Attribute.MoveSpeed, heroGear.OptMoveSpeed);

            attrMap.Add(Attribute.PhysicalOffenseAmp, heroGear.OptPhysicalOffenseAmp);
            attrMap.Add(Attribute.MagicalOffenseAmp, heroGear.OptMagicalOffenseAmp);
            attrMap.Add(Attribute.HpAmp, heroGear.OptHpAmp);
            attrMap.Add(Attribute.MpAmp, heroGear.OptMpAmp);
            attrMap.Add(Attribute.HpPerSecond, heroGear.OptHpPerSecond);
            attrMap.Add(Attribute.MpPerSecond, heroGear.OptMpPerSecond);
            attrMap.Add(Attribute.HpPerHit, heroGear.OptHpPerHit);
            attrMap.Add(Attribute.MpPerHit, heroGear.OptMpPerHit);

            attrMap.Add(Attribute.AddDamage, heroGear.OptAddDamage);
            attrMap.Add(Attribute.DamageReduction, heroGear.OptDamageReduction);
            attrMap.Add(Attribute.DamageReflex, heroGear.OptDamageReflex);
            attrMap.Add(Attribute.AllStat, heroGear.OptAllStat);

            foreach (var item in attrMap)
            {
                if (item.Value > 0)
                {
                    CreateInfoOpt(trnfTemp.Find("TextOptionRare"), (int)item.Key, item.Value);
                    nOptionCount++;
                }
            }

            if (nOptionCount > 0)
            {
                trnfTemp.Find("TextOptionRare/TextNo").gameObject.SetActive(false);
            }
            else
            {
                trnfTemp.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
            }
        }
        else
        {
            // Grade 1 or lower always shows the "none" label for rare options.
            trnfTemp.Find("TextOptionRare/TextNo").gameObject.SetActive(true);
        }//분해옵션 옵션

        //속성 옵션
        Transform trnfTextOptAttr = trnfTemp.Find("TextOptionAttr");

        // The attribute enchant header shows the current level against the grade's maximum; the
        // grade must exist in GradeList.
        if (heroGear.attrEnchantEnabled == true)
        {
            //최대 속성 강화 단계
            int nMaxLevel = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade).MaxGearAttrEnchantLevel;
            trnfTextOptAttr.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_138"], heroGear.AttrEnchantLevel, nMaxLevel);

            trnfTextOptAttr.gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit2").gameObject.SetActive(true);

            //속옵 없는 경우
            if (heroGear.AttrEnchantLevel == 0)
            {
                trnfTextOptAttr.Find("TextNo").gameObject.SetActive(true);

                // Two fixed slots, TextAttr0 and TextAttr1, are both hidden at enchant level 0.
                for (int i = 0; i < 2; i++)
                {
                    trnfTextOptAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                }
            }
            else
            {
                trnfTextOptAttr.Find("TextNo").gameObject.SetActive(false);

                //속성강화 속성 리스트
                List<GearAttrEnchantLevelAttr> attrList = heroGear.GetGearAttrEnchantLevelAttrList();

                // At most two enchant attributes are shown; list entries past the second are
                // ignored and unused slots are hidden.
                for (int i = 0; i < 2; i++)
                {
                    if (i < attrList.Count)
                    {
                        Transform trnfTemp2 = trnfTextOptAttr.Find("TextAttr" + i);
                        // The element icon set next uses the last two decimal digits of the gear
                        // type's enchant material id, through % 100.
                        trnfTemp2.gameObject.SetActive(true);

                        trnfTemp2.GetComponent<Text>().text = Config.instance.GetAttrName(attrList[i].AttrId);

                        //속성 석 이미지
                        trnfTemp2.Find("Image").GetComponent<Image>().sprite =
                            Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "elem_" + Config.instance.GearTypeList.Find(a => a.GearTypeId == heroGear.GearType).AttrEnchantMaterialItemId % 100);

                        trnfTemp2.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(attrList[i].AttrId, attrList[i].Value));
                    }
                    else
                    {
                        trnfTextOptAttr.Find("TextAttr" + i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            trnfTextOptAttr.gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit2").gameObject.SetActive(false);
        }

        //룬
        Transform trnfTextOptPiercing = trnfTemp.Find("TextOptionPiercing");
        // Grade lookup for the rune flag; runes show only when both the gear and its grade allow
        // them.
        Grade grade = Config.instance.GradeList.Find(a => a.GradeId == heroGear.Grade);

        if (heroGear.RuneEnchantEnabled == true && grade.RuneEnchantEnabled == true)
        {
            trnfTextOptPiercing.gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit3").gameObject.SetActive(true);

            trnfTextOptPiercing.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_401"];

            // There is one row, TextP0, TextP1 and so on, per rune defined for this gear type, so
            // the prefab needs at least that many rows.
            List<GearTypeRune> listRune = Config.instance.GearTypeRuneList.FindAll(a => a.GearType == heroGear.GearType);

            //타입 dm info에서 오는 겅우만 있겠지
            if (listRune.Count > 0)
            {
                //장착된 룬을 검색해서 계속 있는지 확인
                trnfTemp.Find("ImageSplit3").gameObject.SetActive(true);
                trnfTextOptPiercing.gameObject.SetActive(true);

                for (int i = 0; i < listRune.Count; i++)
                {
                    Transform trnfOpt = trnfTextOptPiercing.Find("TextP" + i);
                    trnfOpt.gameObject.SetActive(true);

                    // An installed rune shows its own attribute and value. Otherwise the rune
                    // definition supplies the name and icon, and the value shows 0.
                    HeroGearRune heroGearRune = heroGear.HeroGearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                    //룬데이터가 있는 경우
                    if (heroGearRune != null)
                    {
                        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(heroGearRune.AttrId);

                        GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == heroGearRune.RuneId);
                        // The socket icon key uses the last two decimal digits of the rune's
                        // material item id.
                        trnfOpt.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);

                        trnfOpt.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(heroGearRune.AttrId, heroGearRune.Value);

                        // The maximum comes from the enchant setting that matches gear, grade and
                        // rune. A missing setting, or a maximum of 0 or less, shows the
                        // A05_TXT_236 text instead.
                        GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(
                            a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == heroGearRune.RuneId);

                        if (gearRuneEnchantSetting != null)
                        {
                            trnfOpt.Find("TextMax").GetComponent<Text>().text = string.Format(
                                Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(heroGearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                            if (gearRuneEnchantSetting.MaxValue <= 0)
                                trnfOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"]; //무기의 경우 최대값이 0일 수 있음. 0일 경우 '-'로 표기
                        }
                        else
                        {
                            trnfOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                    else //장착중인 룬 데이터가 없는 경우 검색해서 일단 뿌리자
                    {
                        //없으면 룬이 있든 말든 리스트 출력
                        GearRune gearRune = Config.instance.GearRuneList.Find(a => a.RuneId == listRune[i].RuneId);
                        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(gearRune.AttrId);
                        trnfOpt.Find("Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "socket_" + gearRune.MaterialItemId % 100);
                        trnfOpt.Find("Text").GetComponent<Text>().text = "0";

                        //기본 세팅명에서 최대값가져오기 이건 db 다름
                        GearRuneEnchantSetting gearRuneEnchantSetting = Config.instance.GearRuneEnchantSettingList.Find(
                            a => a.GearId == heroGear.GearId && a.Grade == heroGear.Grade && a.RuneId == listRune[i].RuneId);

                        //강화명에 데이터 없어도 표시
                        if (gearRuneEnchantSetting != null)
                        {
                            trnfOpt.Find("TextMax").GetComponent<Text>().text = string.Format(
                                Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(gearRune.AttrId, gearRuneEnchantSetting.MaxValue));
                            if (gearRuneEnchantSetting.MaxValue <= 0)
                                trnfOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                        else
                        {
                            trnfOpt.Find("TextMax").GetComponent<Text>().text = Config.instance.Dic["A05_TXT_236"];
                        }
                    }
                }
            }
        }
        else
        {
            trnfTextOptPiercing.gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit3").gameObject.SetActive(false);
        }

        //축복
        attrMap.Clear();
        // The bless map holds the same five stats that GetIsBlessed sums.
        attrMap.Add(Attribute.Strength, heroGear.BlessStrength);
        attrMap.Add(Attribute.Agility, heroGear.BlessAgility);
        attrMap.Add(Attribute.Intelligence, heroGear.BlessIntelligence);
        attrMap.Add(Attribute.Stamina, heroGear.BlessStamina);
        attrMap.Add(Attribute.Critical, heroGear.BlessCritical);

        if (GetIsBlessed(heroGear) == true)
        {
            // Every positive bless stat is written into the same TextBless row, so the row ends up
            // showing the last positive stat in map order.
            foreach (var item in attrMap)
            {
                if (item.Value > 0)
                {
                    AssembleInfoOpt(trnfTemp.Find("TextOptionBless/TextBless"), (int)item.Key, item.Value);
                }
            }

            trnfTemp.Find("TextOptionBless").gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit4").gameObject.SetActive(true);
        }
        else
        {
            trnfTemp.Find("TextOptionBless").gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit4").gameObject.SetActive(false);
        }

        // 초월 능력
        Transform trnfTextOptUltimate = trnfTemp.Find("TextOptionUltimate");

        // Ultimate rows are the UltimateAwakeLevelAttr entries for this gear at its current
        // awakening level with Type 4; Type 5 entries feed the gem block further on.
        List<UltimateAwakeLevelAttr> ultimateAwakeLevelAttrs = Config.instance.UltimateAwakeLevelAttrList.FindAll(
            delegate (UltimateAwakeLevelAttr level) { return level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 4; });

        if (heroGear.Gear.IsUltimateGear == false || ultimateAwakeLevelAttrs == null || ultimateAwakeLevelAttrs.Count == 0)
        {
            trnfTextOptUltimate.gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit5").gameObject.SetActive(false);
        }
        else
        {
            trnfTextOptUltimate.gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit5").gameObject.SetActive(true);

            trnfTextOptUltimate.Find("Button").gameObject.SetActive(false);

            if (heroGear.AwakeningLevel > 0)
            {
                trnfTextOptUltimate.GetComponent<Text>().text = (
                    string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel)  // {0}단계
                    + Config.instance.Dic["A03_TXT_450"]); // 초월 능력
            }
            else
            {
                trnfTextOptUltimate.GetComponent<Text>().text = (Config.instance.Dic["A03_TXT_450"]);
            }

            // All children, including the Button, are hidden before rows are re-enabled by index.
            for (int i = 0; i < trnfTextOptUltimate.childCount; i++)
            {
                trnfTextOptUltimate.GetChild(i).gameObject.SetActive(false);
            }

            // Sorting by AttrId ascending fixes the row order regardless of table order.
            ultimateAwakeLevelAttrs.Sort((UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) =>
            {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                return 0;
            });

            for (int i = 0; i < ultimateAwakeLevelAttrs.Count; i++)
            {
                // Row i is simply child i of the section, so the prefab's first children must be
                // the rows.
                Transform trnfTemp2 = trnfTextOptUltimate.GetChild(i);
                if (trnfTemp2 == null)
                {
                    continue;
                }

                trnfTemp2.gameObject.SetActive(true);

                trnfTemp2.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrs[i].AttrId);

                trnfTemp2.Find("Text").GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrs[i].AttrId);
                // The value text shows the gear's current ultimate option for the attribute, next
                // to the table maximum set below.
                trnfTemp2.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrs[i].AttrId, heroGear.GetUltimateOption(ultimateAwakeLevelAttrs[i].AttrId));

                trnfTemp2.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrs[i].AttrId, ultimateAwakeLevelAttrs[i].AttrMaxValue));
            }
        }

        // 보석 슬롯
        Transform trnfTextOptGem = trnfTemp.Find("TextOptionGem");

        // Same lookup with Type 5, for the gem slots.
        ultimateAwakeLevelAttrs = Config.instance.UltimateAwakeLevelAttrList.FindAll(
            delegate (UltimateAwakeLevelAttr level) { return level.GearId == heroGear.GearId && level.AwakeLevel == heroGear.AwakeningLevel && level.Type == 5; });

        if (heroGear.Gear.IsUltimateGear == false || ultimateAwakeLevelAttrs == null || ultimateAwakeLevelAttrs.Count == 0)
        {
            trnfTextOptGem.gameObject.SetActive(false);
            trnfTemp.Find("ImageSplit6").gameObject.SetActive(false);
        }
        else
        {
            trnfTextOptGem.gameObject.SetActive(true);
            trnfTemp.Find("ImageSplit6").gameObject.SetActive(true);

            trnfTextOptGem.Find("Button").gameObject.SetActive(false);

            if (heroGear.AwakeningLevel > 0)
            {
                trnfTextOptGem.GetComponent<Text>().text = (
                    string.Format(Config.instance.Dic["A03_TXT_449"], heroGear.AwakeningLevel)  // {0}단계
                    + Config.instance.Dic["A03_TXT_451"]);
            }
            else
            {
                trnfTextOptGem.GetComponent<Text>().text = (Config.instance.Dic["A03_TXT_451"]);
            }

            ultimateAwakeLevelAttrs.Sort((UltimateAwakeLevelAttr a, UltimateAwakeLevelAttr b) =>
            {
                if (a.AttrId > b.AttrId)
                {
                    return 1;
                }
                else if (a.AttrId < b.AttrId)
                {
                    return -1;
                }
                return 0;
            });

            for (int i = 0; i < ultimateAwakeLevelAttrs.Count; i++)
            {
                // Gem rows are found by the names TextP0, TextP1 and so on. Unlike the ultimate
                // rows, they are not hidden first.
                Transform trnfTemp2 = trnfTextOptGem.Find($"TextP{i}");

                trnfTemp2.GetComponent<Text>().text = Config.instance.GetAttrName(ultimateAwakeLevelAttrs[i].AttrId);
                trnfTemp2.Find("Text").GetComponent<Text>().text = Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrs[i].AttrId, heroGear.GetGemOption(ultimateAwakeLevelAttrs[i].AttrId));

                trnfTemp2.Find("TextMax").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_398"], Config.instance.FormatAttributeValue(ultimateAwakeLevelAttrs[i].AttrId, ultimateAwakeLevelAttrs[i].AttrMaxValue));
            }
        }

        //팝업 출력 부
        trnfChatItemInfo.gameObject.SetActive(true);
        // Both panels are activated after all content has been written.
        trnfChatItemInfo.Find("ImageEquipmentOptions").gameObject.SetActive(true);
        trnfChatItemInfo.Find("ImageEquipmentInfo").gameObject.SetActive(true);

        Sections.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        Sections.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                Destroy(trnfChatItemInfo.gameObject);
            }
        );

        InsertSoundEvent(Sections.Find("ButtonClose"), Constants.eSndType.BUTTON);
    }

    /// <summary>
    /// Writes an attribute name and its absolute value into an existing row. The sign is dropped,
    /// so callers pass positive values.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue)
    {
        trnfOpt.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Coloured variant: the name is wrapped in a rich-text colour tag, and the value uses
    /// A03_TXT_209 when positive or A03_TXT_210 when negative, filled with a hex colour. A zero
    /// value leaves the value text unchanged.
    /// </summary>
    private void AssembleInfoOpt(Transform trnfOpt, int nAttributeId, float nOptValue, int nColor)
    {
        trnfOpt.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));

        if (nOptValue > 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOpt.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// Clones the TextOpt template as a new row under the parent, named after the attribute id, and
    /// fills it like AssembleInfoOpt. Rows are appended, never reused; each popup is a fresh
    /// instance.
    /// </summary>
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue)
    {
        Transform trnfOption = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);

        RectTransform rectTrnf = trnfOption.GetComponent<RectTransform>();
        rectTrnf.transform.SetParent(trnfParent);

        rectTrnf.name = "TextOpt" + nAttributeId;

        rectTrnf.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTrnf.offsetMax = new Vector2(0, 1f);
        rectTrnf.offsetMin = new Vector2(0, 1f);
        rectTrnf.localScale = new Vector3(1f, 1f, 1f);
        rectTrnf.localEulerAngles = new Vector3(0, 0, 0);

        trnfOption.GetComponent<Text>().text = Config.instance.GetAttrName(nAttributeId);
        trnfOption.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_207"], Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
    }

    /// <summary>
    /// Coloured variant used for comparison rows: the name is tinted by CoverColorToString and the
    /// value by GetHaxColor. Both return empty strings for colour types they do not list, and
    /// HORNET and WARNING are handled by both.
    /// </summary>
    private void CreateInfoOpt(Transform trnfParent, int nAttributeId, float nOptValue, int nColor)
    {
        Transform trnfOption = Instantiate(m_trnfTextOpt, trnfParent.position, Quaternion.identity);

        RectTransform rectTrnf = trnfOption.GetComponent<RectTransform>();
        rectTrnf.transform.SetParent(trnfParent);

        rectTrnf.name = "TextOpt" + nAttributeId;

        rectTrnf.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rectTrnf.offsetMax = new Vector2(0, 1f);
        rectTrnf.offsetMin = new Vector2(0, 1f);
        rectTrnf.localScale = new Vector3(1f, 1f, 1f);
        rectTrnf.localEulerAngles = new Vector3(0, 0, 0);

        trnfOption.GetComponent<Text>().text = CoverColorToString(nColor, Config.instance.GetAttrName(nAttributeId));

        if (nOptValue > 0)
        {
            trnfOption.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_209"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
        else if (nOptValue < 0)
        {
            trnfOption.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_210"], GetHaxColor(nColor), Config.instance.FormatAttributeValue(nAttributeId, Mathf.Abs(nOptValue)));
        }
    }

    /// <summary>
    /// 생성되지 않는 팝업이라고 표시해주는 창.
    /// </summary>
    private void CreateUndefinedPopup()
    {
        // The undefined-item popup is created once until it is closed; later calls reuse the
        // instance found under Canvas2.
        if (m_bCreateUndefinedPopup == true)
            return;

        // The popup is parented under Canvas2 and stretched with zero offsets; its fixed name lets
        // later calls find it by path.
        GameObject objUndefinedPopup = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_chat", "PopupUndefined"));
        RectTransform rectPopup = objUndefinedPopup.GetComponent<RectTransform>();

        m_trnfCanvas2 = GameObject.Find("Canvas2").transform;
        rectPopup.transform.SetParent(m_trnfCanvas2);

        rectPopup.name = "PopupUndefined";

        rectPopup.anchoredPosition3D = Vector3.zero;
        rectPopup.localScale = Vector3.one;
        rectPopup.offsetMin = Vector3.zero;
        rectPopup.offsetMax = Vector3.zero;

        // Set only after the popup exists, so later calls skip creation and reuse this instance.
        m_bCreateUndefinedPopup = true;
    }

    /// <summary>
    /// Fills fixed labels of the popup found by path under Canvas2. CreateUndefinedPopup must have
    /// run first, so that m_trnfCanvas2 is set and the popup exists.
    /// </summary>
    private void InitUndefinedPopupString()
    {
        Transform trnfPopup = m_trnfCanvas2.Find("PopupUndefined/PopupBackground");

        //전치 행렬 처리라 색상 표시가 안된다. 
        //["A03_TXT_181"]미식별 장비
        trnfPopup.Find("ItemSection/TextBattlePower").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_181"];
        //["A03_TXT_182"] ?????
        trnfPopup.Find("ItemSection/TextBattlePower/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_182"];
        //["A03_TXT_184"]미식별 장비는 아직 확인이 되지 않은 장비입니다.\n의뢰를 통해 장비 등급을 확인할 수 있습니다."
        trnfPopup.Find("TextDescription").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_184"];
    }

    /// <summary>
    /// Shows an unidentified gear with its name, icon, owned badge, tier or grade line and weapon
    /// labels, but no stats. Calling it while the popup is open refills the same instance.
    /// </summary>
    public void OpenUndefinedPopup(HeroGear heroGear)
    {
        CreateUndefinedPopup();
        InitUndefinedPopupString();

        Transform trnfPopup = m_trnfCanvas2.Find("PopupUndefined/PopupBackground");

        //이름
        trnfPopup.Find("TextName").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_273"], heroGear.ItemName);

        Transform trnfTemp = trnfPopup.Find("ItemSection");

        trnfTemp.Find("Item/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + heroGear.GearId);
        trnfTemp.Find("Item/ImageEquipment").gameObject.SetActive(true);

        if (heroGear.Owned == true)
        {
            trnfTemp.Find("Item/ImageBelong").gameObject.SetActive(true);
        }
        else
        {
            trnfTemp.Find("Item/ImageBelong").gameObject.SetActive(false);
        }

        Gear temp = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);

        if (temp != null)
        {
            if (temp.IsUltimateGear == true) //초월 장비
            {
                trnfTemp.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_447"], heroGear.GradeName);
            }
            else
            {
                // Non-ultimate gear shows its tier; ultimate gear shows its grade name instead.
                trnfTemp.Find("TextTier").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_183"], heroGear.Tier);
            }
        }

        if ((heroGear.GearType / 100) == Constants.eCatetoryClassification.WEAPON)
        {
            trnfTemp.Find("TextHand").GetComponent<Text>().text = heroGear.TwoHand ? Config.instance.Dic["A03_TXT_206"] : Config.instance.Dic["A03_TXT_205"];
            trnfTemp.Find("TextWeapon").GetComponent<Text>().text = heroGear.GearTypeName;

            trnfTemp.Find("TextHand").gameObject.SetActive(true);
            trnfTemp.Find("TextWeapon").gameObject.SetActive(true);
            trnfTemp.Find("Image").gameObject.SetActive(true);
        }
        else
        {
            trnfTemp.Find("TextHand").gameObject.SetActive(false);
            trnfTemp.Find("TextWeapon").gameObject.SetActive(false);
            trnfTemp.Find("Image").gameObject.SetActive(false);
        }


        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfPopup.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(
            () => { CloseUndefinedPopup(); }
        );

        InsertSoundEvent(trnfPopup.Find("ButtonClose"), Constants.eSndType.BUTTON);

        // Activates PopupUndefined itself, which is the parent of PopupBackground.
        trnfPopup.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Destroys the popup and clears the flag, so the next CreateUndefinedPopup call builds a new
    /// one.
    /// </summary>
    private void CloseUndefinedPopup()
    {
        Transform trnfPopup = m_trnfCanvas2.Find("PopupUndefined");
        Destroy(trnfPopup.gameObject);
        m_bCreateUndefinedPopup = false;
    }

    /// <summary>
    /// Maps the first "#..." token of a colour tag to a Color32. Eight-digit codes and some
    /// six-digit forms are listed; any other code returns the default Color32, which is transparent
    /// black (0, 0, 0, 0).
    /// </summary>
    private Color32 HaxColorToColor32(string sHaxColor)
    {
        Color32 color = new Color32();

        //#FFFFFFFF, #count - 1
        //sHaxColor 태그 완성분
        string sHaxPattern = "#\\w+";

        // \w+ stops at '>', so "<color=#FFD52CFF>[x]</color>" yields "#FFD52CFF".
        Match mHax = Regex.Match(sHaxColor, sHaxPattern);

        switch (mHax.Value)
        {
            case "#FFFFFFFF":
            case "#FFFFFF":
                color = new Color32(255, 255, 255, 255);
                break;
            case "#DBA771FF":
                color = new Color32(219, 167, 113, 255);
                break;
            case "#FFD52CFF":
                color = new Color32(255, 213, 44, 255);
                break;
            case "#74E521FF":
            case "#74E521":
                color = new Color32(116, 229, 33, 255);
                break;
            case "#FC29FFFF":
            case "#FC29FF":
                color = new Color32(252, 41, 255, 255);
                break;
            case "#FF0000FF":
                color = new Color32(255, 0, 0, 255);
                break;
            case "#10D5FFFF":
            case "#10D5FF":
                color = new Color32(16, 213, 255, 255);
                break;
            case "#FF7200FF":
            case "#FF7200":
                color = new Color32(255, 114, 0, 255);
                break;
            case "#FF64B8FF":
                color = new Color32(255, 100, 184, 255);
                break;
            default:
                break;
        }
        return color;
    }

    /// <summary>
    /// Maps a colour type to RGBA; unknown types keep the white default.
    /// </summary>
    private Color32 GetColor32(int nColorType)
    {
        Color32 color = new Color32(255, 255, 255, 255);

        switch (nColorType)
        {
            case Constants.eColorType.NORMAL:
                color = new Color32(255, 255, 255, 255);
                break;
            case Constants.eColorType.GOLD:
                color = new Color32(219, 167, 113, 255);
                break;
            case Constants.eColorType.GOLD_WARNING:
                color = new Color32(255, 213, 44, 255);
                break;
            case Constants.eColorType.HORNET:
                color = new Color32(116, 229, 33, 255);
                break;
            case Constants.eColorType.GEM:
                color = new Color32(252, 41, 255, 255);
                break;
            case Constants.eColorType.WARNING:
                color = new Color32(255, 0, 0, 255);
                break;
            case Constants.eColorType.MAGIC:
                color = new Color32(16, 213, 255, 255);
                break;
            case Constants.eColorType.CIDNEO:
                color = new Color32(255, 114, 0, 255);
                break;
            case Constants.eColorType.LUCK:
                color = new Color32(255, 100, 184, 255);
                break;
            case Constants.eColorType.EMERALD:
                color = new Color32(0, 255, 191, 255);
                break;
            default:
                break;
        }

        return color;
    }

    /// <summary>
    /// Wraps text in a rich-text colour tag. Types without a case, such as GEM and EMERALD, return
    /// an empty string, so the text is not shown.
    /// </summary>
    private string CoverColorToString(int nColorType, string sContents)
    {
        string sReturnRawData = string.Empty;

        switch (nColorType)
        {
            case Constants.eColorType.NORMAL:
                sReturnRawData = "<color=#FFFFFFFF>" + sContents + "</color>";
                break;
            case Constants.eColorType.GOLD:
                sReturnRawData = "<color=#DBA771FF>" + sContents + "</color>";
                break;
            case Constants.eColorType.GOLD_WARNING:
                sReturnRawData = "<color=#FFD52CFF>" + sContents + "</color>";
                break;
            case Constants.eColorType.HORNET:
                sReturnRawData = "<color=#74E521FF>" + sContents + "</color>";
                break;
            case Constants.eColorType.WARNING:
                sReturnRawData = "<color=#FF0000FF>" + sContents + "</color>";
                break;
            case Constants.eColorType.MAGIC:
                sReturnRawData = "<color=#10D5FFFF>" + sContents + "</color>";
                break;
            case Constants.eColorType.CIDNEO:
                sReturnRawData = "<color=#FF7200FF>" + sContents + "</color>";
                break;
            case Constants.eColorType.LUCK:
                sReturnRawData = "<color=#FF64B8FF>" + sContents + "</color>";
                break;
            default:
                break;
        }

        return sReturnRawData;
    }

    /// <summary>
    /// Hex colour without '#' for the value templates. Only GOLD, HORNET and WARNING have one; the
    /// rest give an empty string.
    /// </summary>
    private string GetHaxColor(int nColorType)
    {
        string strHaxColor = string.Empty;

        switch (nColorType)
        {
            case Constants.eColorType.GOLD:
                strHaxColor = "DBA771FF";
                break;
            case Constants.eColorType.HORNET:
                strHaxColor = "74E521FF";
                break;
            case Constants.eColorType.WARNING:
                strHaxColor = "FF0000FF";
                break;
            default:
                break;
        }

        return strHaxColor;
    }

    /// <summary>
    /// Gives a UI object a single click sound. The object must already carry an EventTrigger, and
    /// its existing entries are cleared first, so repeated calls do not stack sounds. Types other
    /// than BUTTON and TOGGLE add an entry with no listener.
    /// </summary>
    private void InsertSoundEvent(Transform trnf, int nType)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.RemoveAllListeners();

        entry.eventID = EventTriggerType.PointerClick;
        switch (nType)
        {
            case Constants.eSndType.BUTTON:
                entry.callback.AddListener(PlayButtonSound);
                break;
            case Constants.eSndType.TOGGLE:
                entry.callback.AddListener(PlayToggleSound);
                break;
            default:
                break;
        }

        trnf.GetComponent<EventTrigger>().triggers.Clear();
        trnf.GetComponent<EventTrigger>().triggers.Add(entry);
    }

    /// <summary>
    /// Raises PlaySound with "BTN"; a PlaySound handler must be attached.
    /// </summary>
    private void PlayButtonSound(BaseEventData data)
    {
        PlaySound("BTN");
    }


    /// <summary>
    /// Raises PlaySound with "CHK" for toggles.
    /// </summary>
    private void PlayToggleSound(BaseEventData data)
    {
        PlaySound("CHK");
    }

    /// <summary>
    /// Gear owned by another character is requested through SendAccountHeroGearInfoEvent. The
    /// current character's gear is searched in its equipped gear, then its inventory equipment
    /// slots, then its pick-product list. The first hit opens the full popup when identified and
    /// the undefined popup otherwise; no hit shows the A04_TXT_021 toast.
    /// </summary>
    private void SendAccountHeroGearInfo(int nAccountHeroId, string sAccountHeroGearId)
    {
        if (nAccountHeroId != Config.instance.SelectedPlayCharacter.CharacterAccountId) // 계정내에 타캐릭의 것일 경우
        {
            SendAccountHeroGearInfoEvent(nAccountHeroId, sAccountHeroGearId);
        }
        else
        {
            //버프는 확인을 위해 처리
            HeroGear tempHeroGear = null;

            //appliedequip
            if (Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(item => item.HeroGear.AccountHeroGearId == sAccountHeroGearId) != null)
            {
                //장착된 장비를 검색
                tempHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Find(item => item.HeroGear.AccountHeroGearId == sAccountHeroGearId).HeroGear;
            }

            //appliedequipment가 null이 아니면
            if (tempHeroGear != null)
            {
                // Identification decides which popup the equipped piece gets.
                if (tempHeroGear.Identified == true)
                {
                    //disassemble까지 추가
                    UpdateRequestGearInfo(tempHeroGear);
                }
                else
                {
                    OpenUndefinedPopup(tempHeroGear);
                }
            }
            else //인벤에서 검색
            {
                List<InventorySlot> inventorySlots = new List<InventorySlot>();
                // Only EQUIP slots are kept, so the HeroGear casts in the lookups below apply only
                // to equipment.
                inventorySlots = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(slot => slot.SlotItemType == Constants.eItemType.EQUIP);

                if (inventorySlots.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId) != null)
                {
                    tempHeroGear = (HeroGear)(inventorySlots.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId).SlotItem);

                    if (tempHeroGear.Identified == true)
                    {
                        //disassemble까지 추가
                        UpdateRequestGearInfo(tempHeroGear);
                    }
                    else
                    {
                        OpenUndefinedPopup(tempHeroGear);
                    }
                }
                else //프로덕트로 찾아보기
                {
                    // Same search over the pick-product list, again limited to equipment.
                    inventorySlots = Config.instance.SelectedPlayCharacter.PickProductList.FindAll(pickProduct => pickProduct.SlotItemType == Constants.eItemType.EQUIP);

                    if (inventorySlots.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId) != null)
                    {
                        tempHeroGear = (HeroGear)(inventorySlots.Find(slot => ((HeroGear)slot.SlotItem).AccountHeroGearId == sAccountHeroGearId).SlotItem);

                        if (tempHeroGear.Identified == true)
                        {
                            //disassemble까지 추가
                            UpdateRequestGearInfo(tempHeroGear);
                        }
                        else
                        {
                            OpenUndefinedPopup(tempHeroGear);
                        }
                    }
                    else
                    {
                        // Nothing matched in any of the three lists.
                        ToastingEvent(Config.instance.Dic["A04_TXT_021"], (int)ToastType.Normal, ToastPosition.Center);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the tier label for non-ultimate gear with a white fill and a dark outline offset by
    /// (1, -1). Ultimate or unknown gear gets an empty label, and a missing transform is ignored.
    /// </summary>
    private void SetTierTextColor(Transform trText, HeroGear heroGear)
    {
        if (trText == null)
        {
            return;
        }
        var gear = Config.instance.GearList.Find(id => id.GearId == heroGear.GearId);
        if (gear == null || gear.IsUltimateGear == true)
        {
            trText.GetComponent<Text>().text = string.Empty;
            return;
        }

        Text text = trText.GetComponent<Text>();
        text.text = string.Format(Config.instance.Dic["A03_TXT_437"], heroGear.Tier);
        text.color = new Color32(255, 255, 255, 255);

        // The Outline is added on first use, and its settings are applied again on every call, so
        // a reused label always ends up the same.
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
