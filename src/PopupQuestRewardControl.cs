/*
 * Fills a quest-reward popup for the selected play character's main quest and handles claiming or
 * dismissing it. On Awake it caches the popup background, the GameUI and the character, then sets
 * the texts, the NPC portrait, the claim-button state and the reward slots, all read from the
 * character's MainQuest and the lookup lists on Config.instance. Each shown reward slot gets a
 * click listener that opens an info popup through GameUI. Claiming tells GameUI the quest is
 * complete, restarts the player's auto-quest coroutine and closes the popup, while the close
 * button stops auto mode instead. Sounds are not played here but raised by name through the
 * PlaySound event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;


public class PopupQuestRewardControl : MonoBehaviour
{
    public delegate void PlaySoundDelegate( string sSnd);
    public event PlaySoundDelegate PlaySound = null;    // 사운드 재생요청 delegate

    /// <summary>
    /// Root of every child lookup in this class; all UI paths below are relative to the
    /// PopupBackground child.
    /// </summary>
    private Transform m_trnfBg;
    private Character m_character;
    private GameUI _gameUI;
    
    private bool bIsComplete = false;
    private string clickedNpcName;

    /// <summary>
    /// The three fill calls run after the fields are set because each one reads m_trnfBg and
    /// m_character.
    /// </summary>
    void Awake()
    {
        m_trnfBg = this.transform.Find("PopupBackground");
        _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_character = Config.instance.SelectedPlayCharacter;
        
        InitString();
        InitDisplay();
        DisplayQuestRewardItems();

        // Listeners run in the order added, so the button sound is raised before the popup closes.
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(()=>{OnPlaySound("BTN");});
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(CloseQuestReward);
    }

    private void InitString()
    {
        m_trnfBg.Find("ImageTitle/Text").GetComponent<Text>().text = m_character.MainQuest.Name;
        m_trnfBg.Find("ImageQuestReward/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A08_TXT_035"];
        m_trnfBg.Find("ButtonGetReward/Text").GetComponent<Text>().text = Config.instance.Dic["A08_BTN_015"];
        // The continent is chosen by the selected character's ContinentId, and its NPC list
        // supplies the name of the quest's CompleteNpcId NPC on the next line.
        Continent _continent = Config.instance.ContinentList.Find(a =>a.ContinentId == Config.instance.SelectedPlayCharacter.ContinentId); 

        m_trnfBg.Find("ImageQuestResult/TextNpcScript").GetComponent<Text>().text = _continent.NpcList.Find(a => a.NpcId == m_character.MainQuest.CompleteNpcId).Name.ToString();

        m_trnfBg.Find("ImageQuestResult/TextNpcScript/Text").GetComponent<Text>().text = m_character.MainQuest.CompleteDialogue;
        // The "#,##0" format adds group separators, so 12345 shows as "12,345" and 0 shows as "0".
        m_trnfBg.Find("ImageQuestReward/ImageExp/Text").GetComponent<Text>().text = m_character.MainQuest.Exp.ToString("#,##0");
        m_trnfBg.Find("ImageQuestReward/ImageGold/Text").GetComponent<Text>().text = m_character.MainQuest.Gold.ToString("#,##0");
    }

    private void InitDisplay()
    {
        // Pads the id to four digits, so NPC 12 loads the sprite "npc_0012"; when that asset is
        // not found, the "npc_0002" portrait is used instead.
        string strNpcId = m_character.MainQuest.CompleteNpcId.ToString("0000");
        Sprite _spriteNPC = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_" + strNpcId);

        if (_spriteNPC == null)
        {
            _spriteNPC = Config.instance.LoadBundleAsset<Sprite>("gui_quests", "npc_0002");
        }
        m_trnfBg.Find("ImageNpc").GetComponent<Image>().sprite = _spriteNPC;

        if (m_character.MainQuest != null)
        {
            // The reward can be claimed only when the character's TotalLevel is at least
            // RequiredHeroLevel: with 30 required and a level of 25 the button is disabled and its
            // Image child (if present) is shown; at level 30 it is enabled and the child is
            // hidden.
            if (m_character.MainQuest.RequiredHeroLevel > m_character.TotalLevel)
            {
                m_trnfBg.Find("ButtonGetReward").GetComponent<Button>().interactable = false;
                if (m_trnfBg.Find("ButtonGetReward/Image") != null)
                {
                    m_trnfBg.Find("ButtonGetReward/Image").gameObject.SetActive(true);
                }
            }
            else
            {
                m_trnfBg.Find("ButtonGetReward").GetComponent<Button>().interactable = true;
                if (m_trnfBg.Find("ButtonGetReward/Image") != null)
                {
                    m_trnfBg.Find("ButtonGetReward/Image").gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetNpcName(string npcName)
    {
        clickedNpcName = npcName;
    }
    
    /// <summary>
    /// Walks every reward in order and fills slots QuestItem0, QuestItem1, and so on, using a
    /// separate counter _i so that skipped rewards leave no gaps. For example, with rewards [gear
    /// for another hero, item], the item lands in QuestItem0. Type 1 is gear, 2 an item, 3 a mount
    /// and 4 a pet; other types are skipped without using a slot.
    /// </summary>
    public void DisplayQuestRewardItems()
    {
        int _i = 0;
        for (int i = 0; i < m_character.MainQuest.MainQuestRewardList.Count; i++)
        {
            Gear gear = Config.instance.GearList.Find(a => a.GearId == m_character.MainQuest.MainQuestRewardList[i].GearId);
            
            if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 1)
            {
                // Gear is shown when its CharacterId is 0, or, for ultimate gear, when it equals
                // the character's own CharacterId, or otherwise when it equals the character's
                // ParentHeroId. The same test appears in OnGetQuestReward.
                if (gear.CharacterId == 0 || (gear.IsUltimateGear ? gear.CharacterId == m_character.CharacterId : gear.CharacterId == m_character.ParentHeroId))
                {
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").gameObject.SetActive(true);
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + m_character.MainQuest.MainQuestRewardList[i].GearId);
                    // The grade is padded to two digits, so grade 5 uses the frame "grd_05".
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + m_character.MainQuest.MainQuestRewardList[i].GearInstance.Grade.ToString("00"));
                    if (Config.instance.SelectedPlayCharacter.MainQuest.MainQuestRewardList[i].GearInstance.Owned)
                    {
                        m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageBelong").gameObject.SetActive(true);
                    }
                    else
                    {
                        m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageBelong").gameObject.SetActive(false);
                    }

                    // Copies the loop index because a lambda capturing i would see the value i has
                    // when the button is clicked, which is the list count after the loop ends.
                    int tmpNum = i;
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i).GetComponent<Button>().onClick.AddListener(() => _gameUI.OpenQuestEqmtInfoPopup(m_character.MainQuest.MainQuestRewardList[tmpNum].GearId, m_character.MainQuest.MainQuestRewardList[tmpNum].Count, m_character.MainQuest.MainQuestRewardList[tmpNum].GearInstance, null));
                    _i++;
                }
            }
            else if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 2)
            {
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").gameObject.SetActive(true);
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + m_character.MainQuest.MainQuestRewardList[i].ItemId);
                // The count label is turned on only for positive counts; otherwise it stays in
                // whatever state the prefab has.
                if (m_character.MainQuest.MainQuestRewardList[i].Count > 0)
                {
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").gameObject.SetActive(true);
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").GetComponent<Text>().text = m_character.MainQuest.MainQuestRewardList[i].Count.ToString();
                }

                int tmpNum = i;
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i).GetComponent<Button>().onClick.AddListener(() => _gameUI.OpenQuestEqmtInfoPopup(m_character.MainQuest.MainQuestRewardList[tmpNum].ItemId, m_character.MainQuest.MainQuestRewardList[tmpNum].Count, null, null));
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageBelong").gameObject.SetActive(true);
                _i++;
            }
            else if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 3)
            {
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").gameObject.SetActive(true);
                // Every mount reward uses the same "mount_01" sprite, and unlike the other types
                // its slot gets no click listener.
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "mount_01");
                if (m_character.MainQuest.MainQuestRewardList[i].Count > 0)
                {
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").gameObject.SetActive(true);
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").GetComponent<Text>().text = m_character.MainQuest.MainQuestRewardList[i].Count.ToString();
                }

                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageBelong").gameObject.SetActive(true);
                _i++;
            }
            else if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 4)
            {
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").gameObject.SetActive(true);
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_pet", "img_pet_" + m_character.MainQuest.MainQuestRewardList[i].PetId);
                if (m_character.MainQuest.MainQuestRewardList[i].Count > 0)
                {
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").gameObject.SetActive(true);
                    m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/TextCount").GetComponent<Text>().text = m_character.MainQuest.MainQuestRewardList[i].Count.ToString();
                }
                
                int tmpNum = i;
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i).GetComponent<Button>().onClick.AddListener(() => _gameUI.OpenQuestEqmtInfoPopup(m_character.MainQuest.MainQuestRewardList[tmpNum].PetId, m_character.MainQuest.MainQuestRewardList[tmpNum].Count, null, m_character.MainQuest.MainQuestRewardList[tmpNum].PetInstance));
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + _i + "/ImageBelong").gameObject.SetActive(true);
                _i++;
                
                // _i has already been advanced for this slot, so _i - 1 addresses the pet's own
                // slot. The frame comes from the pet's phase: PhaseId 2 gives "grd_0" + 3, which
                // is "grd_03".
                PetPhase petPhase = Config.instance.PetList.Find(a => a.PetId == m_character.MainQuest.MainQuestRewardList[i].PetId).PetPhase;
                m_trnfBg.Find("ImageQuestReward/ImageItemList/List/QuestItem" + (_i - 1) + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_0" + (petPhase.PhaseId + 1));
            }
        }
    }

    /// <summary>
    /// Claims the rewards. The quest-completion call to GameUI comes first, then the auto-quest
    /// coroutine is restarted, the sound is raised and the popup is closed last.
    /// </summary>
    public void OnGetQuestReward()
    {
        // Only main quest 2 triggers the potion-slot explanation placement, and it does so before
        // the completion call.
        if(m_character.MainQuest.MainQuestId == 2)
        {
            Config.instance.ShowTapjoyPlacement(Config.instance.PlacementPotionSlotExplanation);
        }
        
        _gameUI.OnQuestComplete();

        // Each reward's display name is looked up with the same type and gear-eligibility rules
        // used in DisplayQuestRewardItems.
        for (int i = 0; i < m_character.MainQuest.MainQuestRewardList.Count; i++)
        {
            if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 1)
            {

                Gear gear = Config.instance.GearList.Find(a => a.GearId == m_character.MainQuest.MainQuestRewardList[i].GearId);
            
                if (gear.CharacterId == 0 || (gear.IsUltimateGear ? gear.CharacterId == m_character.CharacterId : gear.CharacterId == m_character.ParentHeroId))
                {
                    int itemId = m_character.MainQuest.MainQuestRewardList[i].GearId;
                    string itemName = Config.instance.GearList.Find(a => a.GearId == itemId).Name;
                }
            }
            else if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 2)
            {
                int itemId = m_character.MainQuest.MainQuestRewardList[i].ItemId;
                string itemName = Config.instance.ItemList.Find(a => a.ItemId == itemId).Name;
            }
            else if (m_character.MainQuest.MainQuestRewardList[i].ItemType == 3)
            {
                string itemName = Config.instance.MountTierList.Find(a => a.Tier == 1).Name;
            }
        }
        
        PlayerControl _playerControl = GameObject.Find("Player").GetComponent<PlayerControl>();
        if (_playerControl != null)
        {
            // The coroutine is started by its string name, so it has to be a method named
            // StartAutoQuest on PlayerControl.
            _playerControl.StartCoroutine("StartAutoQuest");
        }

        OnPlaySound("GET_POST");

        _gameUI.CloseQuestRewardPopup();
    }

    /// <summary>
    /// Dismisses the popup without claiming. Unlike OnGetQuestReward, it stops the player's auto
    /// mode rather than restarting it, then clears the close button's listeners, including the
    /// sound listener added in Awake.
    /// </summary>
    public void CloseQuestReward()
    {
        _gameUI.CloseQuestRewardPopup();
        GameObject.FindObjectOfType<PlayerControl>().StopAuto(false);
        m_trnfBg.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public void OnPlaySound( string sSnd)
    {
        PlaySound( sSnd);   // sSnd : 짧은시간 on 또는 loop on 효과음
    }
}
