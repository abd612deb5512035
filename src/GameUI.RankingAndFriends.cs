/*
 * Connects the main game UI to its honor, ranking, friend and collection popups, and handles the
 * follow-up steps after achievements. Every popup goes through the same lifecycle. An Open method
 * instantiates a bundle prefab under the canvas, hides the main camera, subscribes GameUI handlers
 * to the popup's events and to PopupClear, and stores a popup code in m_nPopup. The matching Close
 * method removes each subscription, destroys the object and nulls the field. Popup actions come
 * back here as Send methods that forward to _controller, and server results arrive through Update
 * methods that push data into whichever popup fields are set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using ClientCommon.CommandBody;


public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Refreshes the battle power display, the stored battle power and HP after an achievement
    /// trophy enchant response; ResponseEnchantFameTrophy runs the same three calls for the fame
    /// trophy.
    /// </summary>
    public void ResponseEnchantAchieveTrophy()
    {
        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    /// <summary>
    /// m_popAchieveCtrl is used without a null check, so the achievement popup must exist; the
    /// acquirable-achievement notice is refreshed after the image update is requested.
    /// </summary>
    public void UpdateTrophyImage(int trophyId, int switchId, int entryId)
    {
        m_popAchieveCtrl.UpdateTrophyImageCoroutine(trophyId, switchId, entryId);

        NoticeAcquirableAchieve();
    }

    /// <summary>
    /// The coroutine comes from the achievement controller but is started on GameUI, so it runs
    /// under this component's lifetime.
    /// </summary>
    public void NextTrophyActivate(int trophyId, int switchId, int entryId)
    {
        StartCoroutine(m_popAchieveCtrl.NextTrophyActivate(trophyId, switchId, entryId));
    }
    /// <summary>
    /// Shows one result popup per accomplished entry ID, spaced out over time by the coroutine
    /// below.
    /// </summary>
    public void DisplayAchieveAccomplishedEvent(int[] nArrEntry)
    {
        StartCoroutine(StartAchieveAccomplishedEvent(nArrEntry));
    }

    /// <summary>
    /// For each ID the achievement master list is scanned in order, and the first list that returns
    /// an entry wins. A matched ID opens a result popup and then waits two seconds; an unmatched ID
    /// is skipped with no wait. For IDs A, B, C where only B is unknown, A's popup opens at once,
    /// C's about two seconds later, and the coroutine ends two seconds after that.
    /// </summary>
    IEnumerator StartAchieveAccomplishedEvent(int[] nArrEntry)
    {
        for (int i = 0; i < nArrEntry.Length; i++)
        {
            // Stays null when the master list is empty or no list knows the ID, and the entry is
            // then skipped.
            AccountHeroAchieveEntry subAch = null;
            for (int a = 0; a < Config.instance.AchieveMasterList.Count; a++)
            {
                subAch = Config.instance.AchieveMasterList[a].GetAccountHeroAchieveEntry(nArrEntry[i]);
                if (subAch != null) break;
            }
            
            if (subAch != null)
            {
                OpenAchieveResPopup(subAch);
                yield return new WaitForSeconds(2f);
            }
            
            
        }
    }



    /// <summary>
    /// Returns early if the honor popup already exists, so repeated calls never stack two copies.
    /// </summary>
    public void OpenHonorPopup()
    {
        if (m_popHonorCtrl != null)
            return;

        // The main camera stays off while this full-screen popup is up and is turned back on in
        // CloseHonorPopup.
        ToggleMainCamera(false);
        // Instantiate Prefab
        GameObject clone = UnityEngine.GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_honor", "PanelPopupHonor"));
        RectTransform trfRoot = clone.transform.GetComponent<RectTransform>();

        // Attatch To Parent
        trfRoot.name = "PanelPopupHonor";
        // SetParent with one argument keeps the world position, so the local position, offsets,
        // scale and rotation are reset below to place the panel relative to the canvas.
        trfRoot.SetParent(m_trnfCanvas);

        // Initialize Transform
        trfRoot.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        // Zero offsets put the rect's edges exactly on its anchors.
        trfRoot.offsetMax = new Vector2(0f, 0f);
        trfRoot.offsetMin = new Vector2(0f, 0f);
        trfRoot.localScale = new Vector3(1f, 1f, 1f);
        trfRoot.localEulerAngles = new Vector3(0f, 0f, 0f);

        SetBackground(trfRoot);

        // Every subscription made here is undone in CloseHonorPopup, so the two lists must be
        // changed together.
        m_popHonorCtrl = trfRoot.GetComponent<PopupHonorControl>();
        m_popHonorCtrl.SendAcquireFameEvent += SendAcquireFame;
		m_popHonorCtrl.PlaySound += PlaySound;
        m_popHonorCtrl.ToastingEvent += DisplayToastMessage;
		// The close button's existing listeners are cleared before two are added, so a click plays
		// the button sound and then closes through OnCloseHonorPopup.
		GameObject btnClose =  trfRoot.transform.Find("PopupBackground/ButtonClose").gameObject;
		btnClose.GetComponent<Button>().onClick.RemoveAllListeners();
		btnClose.GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        btnClose.GetComponent<Button>().onClick.AddListener(OnCloseHonorPopup);

        // PopupClear lets an outside clear close this popup through CloseHonorPopup, which, unlike
        // OnCloseHonorPopup, leaves m_nPopup unchanged.
        PopupClear += CloseHonorPopup;
        m_popHonorCtrl.EntryAction();

        // m_nPopup holds a code for each popup (300 here, 500 for ranking, 400 for friends, 2900
        // for collection), and the On-close handlers set it back to 0.
        m_nPopup = 300;
    }
    /// <summary>
    /// Close-button path: resets the popup code first, then tears the popup down.
    /// </summary>
    public void OnCloseHonorPopup()
    {
        m_nPopup = 0;
        CloseHonorPopup();
    }

    /// <summary>
    /// Expects the honor popup to be open, because m_popHonorCtrl is used without a check; leaving
    /// PopupClear first stops a later clear from calling this again on a null field.
    /// </summary>
    public void CloseHonorPopup()
    {
        PopupClear -= CloseHonorPopup;

        m_popHonorCtrl.SendAcquireFameEvent -= SendAcquireFame;
		m_popHonorCtrl.PlaySound -= PlaySound;
        m_popHonorCtrl.ToastingEvent -= DisplayToastMessage;
		m_popHonorCtrl.transform.Find("PopupBackground/ButtonClose").gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        // Object.Destroy takes effect only at the end of the frame, so the panel is detached first
        // to remove it from the canvas hierarchy right away.
        m_popHonorCtrl.transform.SetParent(null);

        UnityEngine.GameObject.Destroy(m_popHonorCtrl.gameObject);
        // Nulling the field lets OpenHonorPopup build a new popup and makes UpdateAcquireFame skip
        // the popup.
        m_popHonorCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets();
    }

    public void GoHonor()
    {
		// The training popup is closed first so the honor popup opens on its own.
		OnCloseTrainingPopup();
        OpenHonorPopup();
    }

    public void SendAcquireFame()
    {
        // Battle power is saved before the request goes out, so the value from before the fame
        // acquisition is kept.
        SaveCurrentBattlePower();
        _controller.SendAcquireFame();
    }

    /// <summary>
    /// Runs on the fame acquisition result. The player-side refreshes always run, but the honor
    /// popup is updated only if it is still open, since the reply can arrive after the popup has
    /// closed.
    /// </summary>
    public void UpdateAcquireFame()
    {
        UpdatePlayerHUD();
        DisplayBattlePower();
        SetBattlePower();
        SetHP();
        SetFP();
        UpdateTrainingNotice();

        if (m_popHonorCtrl != null)
            m_popHonorCtrl.UpdateAcquireFame();

        UpdateBuffs();
    }

    public void SendFameTrophyEnchant(int nEnchantItemUseCount)
    {
        // The enchant item count is passed through unchanged.
        _controller.SendFameTrophyEnchant(nEnchantItemUseCount);
    }

    public void UpdateFameTrophyImage(int trophyId, int switchId, int entryId)
    {
        // This method and the next two fame methods use m_popHonorCtrl without a check, so the
        // honor popup must be open.
        m_popHonorCtrl.UpdateTrophyImageCoroutine(trophyId, switchId, entryId);
    }

    public void ChangeEnchantItemCount()
    {
        m_popHonorCtrl.ChangeEnchantItemCount();
    }

    public void ResponseEnchantFameTrophy()
    {
        DisplayBattlePower();
        SetBattlePower();
        SetHP();
    }

    public void NextFameTrophyActivate(int trophyId, int switchId, int entryId)
    {
        // Started on GameUI like NextTrophyActivate, so the coroutine is tied to this component.
        StartCoroutine(m_popHonorCtrl.NextTrophyActivate(trophyId, switchId, entryId));
    }




    /// <summary>
    /// Same lifecycle as OpenHonorPopup; a second call while the ranking popup exists returns
    /// early.
    /// </summary>
    public void OpenRankingPopup()
    {
        if (m_popRankingCtrl != null)
            return;

        Debug.Log("OpenRankingPopup");

        ToggleMainCamera(false);
        // Instantiate Prefab
        GameObject clone = UnityEngine.GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_ranking", "PanelPopupRanking"));
        RectTransform trfRoot = clone.transform.GetComponent<RectTransform>();

        // Attatch To Parent
        trfRoot.name = "PanelPopupRanking";
        // The transform is reset after SetParent for the same reason as in OpenHonorPopup.
        trfRoot.SetParent(m_trnfCanvas);

        // Initialize Transform
        trfRoot.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        trfRoot.offsetMax = new Vector2(0f, 0f);
        trfRoot.offsetMin = new Vector2(0f, 0f);
        trfRoot.localScale = new Vector3(1f, 1f, 1f);
        trfRoot.localEulerAngles = new Vector3(0f, 0f, 0f);

        SetBackground(trfRoot);

        // Eleven handlers are wired here: five ranking requests, two cheer requests, the cheer
        // count query, toasts, ranker inquiry and sound. CloseRankingPopup removes the same
        // eleven.
        m_popRankingCtrl = trfRoot.GetComponent<PopupRankingControl>();
        m_popRankingCtrl.SendBattlePowerRankingEvent += SendBattlePowerRankings;
        m_popRankingCtrl.SendLevelRankingEvent += SendLevelRankings;
        m_popRankingCtrl.SendGoldRankingEvent += SendGoldRankings;
        m_popRankingCtrl.SendFieldOfHonorRankingEvent += SendFieldOfHonorRankings;
        m_popRankingCtrl.SendAbyssTowerRankingEvent += SendAbyssTowerRankings;
        m_popRankingCtrl.SendCheerEvent += SendCheer;
        m_popRankingCtrl.SendFieldOfHonorCheerEvent += SendFieldOfHonorRankingCheer;
        m_popRankingCtrl.SendAccountHeroCheerCountEvent += SendAccountHeroCheerCount;
        m_popRankingCtrl.ToastingEvent += DisplayToastMessage;
        m_popRankingCtrl.InquiryRankerEvent += InquiryCharacter;
		m_popRankingCtrl.PlaySound += PlaySound;

		GameObject btnClose =  trfRoot.transform.Find("PopupBackground/ButtonClose").gameObject;
		btnClose.GetComponent<Button>().onClick.RemoveAllListeners();
		btnClose.GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        btnClose.GetComponent<Button>().onClick.AddListener(OnCloseRankingPopup);

        
        PopupClear += CloseRankingPopup;
        m_popRankingCtrl.EntryAction();

        m_nPopup = 500;
    }
    public void OnCloseRankingPopup()
    {
        m_nPopup = 0;
        CloseRankingPopup();
    }

    /// <summary>
    /// Needs an open ranking popup; it is reached from the close button through OnCloseRankingPopup
    /// or from PopupClear.
    /// </summary>
    public void CloseRankingPopup()
    {
        PopupClear -= CloseRankingPopup;

        m_popRankingCtrl.SendBattlePowerRankingEvent -= SendBattlePowerRankings;
        m_popRankingCtrl.SendLevelRankingEvent -= SendLevelRankings;
        m_popRankingCtrl.SendGoldRankingEvent -= SendGoldRankings;
        m_popRankingCtrl.SendFieldOfHonorRankingEvent -= SendFieldOfHonorRankings;
        m_popRankingCtrl.SendAbyssTowerRankingEvent -= SendAbyssTowerRankings;
        m_popRankingCtrl.SendCheerEvent -= SendCheer;
        m_popRankingCtrl.SendFieldOfHonorCheerEvent -= SendFieldOfHonorRankingCheer;
        m_popRankingCtrl.SendAccountHeroCheerCountEvent -= SendAccountHeroCheerCount;
        m_popRankingCtrl.ToastingEvent -= DisplayToastMessage;
        m_popRankingCtrl.InquiryRankerEvent -= InquiryCharacter;
		m_popRankingCtrl.PlaySound -= PlaySound;
		
        // Detached before Destroy, for the same reason as the honor popup.
        m_popRankingCtrl.transform.SetParent(null);

        UnityEngine.GameObject.Destroy(m_popRankingCtrl.gameObject);
        m_popRankingCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets();
    }

    public void SendBattlePowerRankings()
    {
        // Each ranking type is a Send/Update pair: a popup event triggers the Send method, which
        // asks _controller, and the matching Update method hands the response body back to the
        // popup.
        _controller.SendBattlePowerRankings();
    }

    public void UpdateBattlePowerRankings(BattlePowerRankingsResponseBody response)
    {
        // The ranking and cheer Update methods use m_popRankingCtrl without a check, so the popup
        // must still be open when the response arrives.
        m_popRankingCtrl.UpdateBattlePowerRanking(response);
    }

    public void SendLevelRankings()
    {
        _controller.SendLevelRankings();
    }

    public void UpdateLevelRankings(LevelRankingsResponseBody response)
    {
        m_popRankingCtrl.UpdateLevelRanking(response);
    }

    public void SendGoldRankings()
    {
        _controller.SendGoldRankings();
    }

    public void UpdateGoldRankings(GoldRankingsResponseBody response)
    {
        m_popRankingCtrl.UpdateGoldRanking(response);
    }

    public void SendFieldOfHonorRankings()
    {
        _controller.SendFieldOfHonorRankings();
    }

    public void UpdateFieldOfHonorRankings(FieldOfHonorRankingsResponseBody response)
    {
        m_popRankingCtrl.UpdateFieldOfHonorRankings(response);
    }

    public void SendAbyssTowerRankings()
    {
        _controller.SendAbyssTowerRankings();
    }

    public void UpdateAbyssTowerRankings(AbyssTowerRankingsResponseBody response)
    {
        m_popRankingCtrl.UpdateAbyssTowerRanking(response);
    }

    public void SendCheer(int nAccountHeroId)
    {
        // Cheers a hero by account hero ID; the field-of-honor variant below sends the ranking
        // value it receives instead.
        _controller.SendCheer(nAccountHeroId);
    }

    public void SendFieldOfHonorRankingCheer(int nTargetRanking)
    {
        _controller.SendFieldOfHonorRankingCheer(nTargetRanking);
    }

    public void UpdateCheer(DateTime dateTime, long exp, int cheerCount)
    {
        // The cheer time, experience and count are passed to the ranking popup unchanged.
        m_popRankingCtrl.UpdateCheer(dateTime, exp, cheerCount);
    }

    public void SendAccountHeroCheerCount(int nAccountHeroId)
    {
        _controller.SendAccountHeroCheerCount(nAccountHeroId);
    }

    public void UpdateAccountHeroCheerCount(int cheerCount)
    {
        m_popRankingCtrl.UpdateAccountHeroCheerCount(cheerCount);
    }

    public void GoFieldOfHonorRanking()
    {
		// OpenRankingPopup returns early when the popup already exists, so either way
		// m_popRankingCtrl is set before the jump to the field-of-honor ranking.
		OnCloseTrainingPopup();
        OpenRankingPopup();        
        m_popRankingCtrl.DirectGoFieldOfHonorRanking();
    }

    public void RevivalFieldOfHonor()
    {
        // Goes to the training popup, not the ranking one, and expects the training popup to be
        // open.
        m_popTrainingCtrl.RevivalFieldOfHonor();
    }

    public void RevivalRankingCamera()
    {
        // Null-checked, so it does nothing while the ranking popup is closed.
        if(m_popRankingCtrl != null)
            m_popRankingCtrl.RevivalRankingCamera();
    }


    /// <summary>
    /// Same lifecycle as the other Open methods; the friend popup also wires a whisper event.
    /// </summary>
    public void OpenFriendsPopup()
    {
        if (m_popFriendCtrl != null)
            return;

        ToggleMainCamera(false);
        // Instantiate Prefab
        GameObject clone = UnityEngine.GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_friend", "PanelPopupFriend"));
        RectTransform trfRoot = clone.transform.GetComponent<RectTransform>();

        // Attatch To Parent
        trfRoot.name = "PanelPopupFriend";
        trfRoot.SetParent(m_trnfCanvas);

        // Initialize Transform
        trfRoot.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        trfRoot.offsetMax = new Vector2(0f, 0f);
        trfRoot.offsetMin = new Vector2(0f, 0f);
        trfRoot.localScale = new Vector3(1f, 1f, 1f);
        trfRoot.localEulerAngles = new Vector3(0f, 0f, 0f);

        SetBackground(trfRoot);

        m_popFriendCtrl = trfRoot.GetComponent<PopupFriendControl>();
        m_popFriendCtrl.SendFriendListEvent += SendFriendList;
        m_popFriendCtrl.SendFriendRecommendListEvent += SendFriendRecommendList;
        m_popFriendCtrl.SendFriendAddEvent += SendFriendAdd;
        m_popFriendCtrl.SendFriendAddRecommendEvent += SendFriendAddRecommend;
        m_popFriendCtrl.SendFriendAddToNameEvent += SendFriendAddToName;
        m_popFriendCtrl.SendFriendDeleteEvent += SendFriendDelete;
        // InquiryCharacter handles friend inquiries here and ranker inquiries from the ranking
        // popup.
        m_popFriendCtrl.InquiryFriendEvent += InquiryCharacter;
        m_popFriendCtrl.ToastingEvent += DisplayToastMessage;
		m_popFriendCtrl.PlaySound += PlaySound;
        m_popFriendCtrl.GoWhisperEvent += GoWhisper;
		
		GameObject btnClose = trfRoot.transform.Find("PopupBackground/ButtonClose").gameObject;
		btnClose.GetComponent<Button>().onClick.RemoveAllListeners();
		btnClose.GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        btnClose.GetComponent<Button>().onClick.AddListener(OnCloseFriendsPopup);
        


        PopupClear += CloseFriendsPopup;
        m_popFriendCtrl.EntryAction();

        m_nPopup = 400;
    }
    public void OnCloseFriendsPopup()
    {
        m_nPopup = 0;
        CloseFriendsPopup();
    }

    public void CloseFriendsPopup()
    {
        PopupClear -= CloseFriendsPopup;

        m_popFriendCtrl.SendFriendListEvent -= SendFriendList;
        m_popFriendCtrl.SendFriendRecommendListEvent -= SendFriendRecommendList;
        m_popFriendCtrl.SendFriendAddEvent -= SendFriendAdd;
        m_popFriendCtrl.SendFriendAddRecommendEvent -= SendFriendAddRecommend;
        m_popFriendCtrl.SendFriendAddToNameEvent -= SendFriendAddToName;
        m_popFriendCtrl.SendFriendDeleteEvent -= SendFriendDelete;
        m_popFriendCtrl.InquiryFriendEvent -= InquiryCharacter;
        m_popFriendCtrl.ToastingEvent -= DisplayToastMessage;
		m_popFriendCtrl.PlaySound -= PlaySound;
        m_popFriendCtrl.GoWhisperEvent -= GoWhisper;
		
        m_popFriendCtrl.transform.SetParent(null);

        UnityEngine.GameObject.Destroy(m_popFriendCtrl.gameObject);
        m_popFriendCtrl = null;

        ToggleMainCamera(true);
        UnloadUnusedAssets();
    }

    //송신
    public void SendFriendList()
    {
        _controller.SendFriendList();
    }

    //수신
    public void UpdateFriendList(Friend[] friends)
    {
        // The same friend array goes to the friend popup and to the chat popup, each only if it is
        // open, so the list may arrive while either, both or neither is showing.
        if(m_popFriendCtrl != null)
            m_popFriendCtrl.UpdateFriendList(friends);

        if (m_popChatCtrl != null)
            m_popChatCtrl.UpdateFriendList(friends);
    }

    //송신
    public void SendFriendRecommendList()
    {
        _controller.SendFriendRecommendList();
    }

    //수신
    public void UpdateFriendRecommendList(Friend[] recommendFriends)
    {
        // Unlike UpdateFriendList, the remaining friend responses use m_popFriendCtrl without a
        // check and expect the friend popup to be open.
        m_popFriendCtrl.UpdateFriendRecommendList(recommendFriends);
    }

    //송신
    public void SendFriendAdd(int nAccountHeroId, int nType, string sName)
    {
        // The type and name are passed to _controller along with the ID.
        _controller.SendFriendAdd(nAccountHeroId, nType, sName);
    }

    //수신
    public void UpdateFriendAdd(Friend[] friends)
    {
        // Only the first friend in the response feeds the toast, so the array must hold at least
        // one entry.
        string sCharName = friends[0].Name;    //캐릭터명
        string sType = friends[0].TypeName;     //추가타입명

        // The dictionary format string gets the character name as argument 0 and the type name as
        // argument 1.
        DisplayToastMessage(string.Format(Config.instance.Dic["A22_TXT_020"], sCharName, sType), 0, ToastPosition.Center);

        // The friend popup and the detail popup are each updated only if open, so the response is
        // handled whichever of them is showing.
        if (m_popFriendCtrl != null)
        {
            m_popFriendCtrl.UpdateFriendAdd(friends);
        }

        if (m_popDetailCtrl != null)
        {
            m_popDetailCtrl.UpdateFriendAdd(friends);
        }

        if (m_popPartyCtrl != null)
        {
            
        }
    }

    public void SendFriendAddRecommend(int[] nAccountHeroIdArr)
    {
        // All IDs in the array go out in one request.
        _controller.SendFriendAddRecommend(nAccountHeroIdArr);
    }

    public void UpdateFriendAddRecommend(Friend[] addedFriends)
    {
        m_popFriendCtrl.UpdateFriendAddRecommend(addedFriends);
    }

    public void SendFriendAddToName(string sName, int nType)
    {
        _controller.SendFriendAddToName(sName, nType);
    }

    public void UpdateFriendAddToName(Friend[] friends)
    {
        m_popFriendCtrl.UpdateFriendAddToName(friends);
    }

    public void SendFriendDelete(int nAccountHeroId)
    {
        _controller.SendFriendDelete(nAccountHeroId);
    }

    public void UpdateFriendDelete(Friend[] friends)
    {
        m_popFriendCtrl.UpdateFriendDelete(friends);
    }

    public void NotFoundFriendName()
    {
        // Like the other friend replies, this needs the friend popup to be open.
        m_popFriendCtrl.NotFoundFriendName();
    }



    /// <summary>
    /// Idx defaults to 2 and is handed to EntryAction; returns early if the collection popup
    /// already exists.
    /// </summary>
    public void OpenCollectionPopup(int Idx=2)
    {
        if (m_popCollectionCtrl != null)
            return;

        ToggleMainCamera(false);
        // Instantiate Prefab
        GameObject clone = UnityEngine.GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_collection", "PanelPopupCollection"));
        // The panel is renamed PanelPopupCollection below, and both collection senders find it by
        // that name with GameObject.Find to anchor the get-way popup.
        RectTransform trfRoot = clone.transform.GetComponent<RectTransform>();

        // Attatch To Parent
        trfRoot.name = "PanelPopupCollection";
        trfRoot.SetParent(m_trnfCanvas);

        // Initialize Transform
        trfRoot.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        trfRoot.offsetMax = new Vector2(0f, 0f);
        trfRoot.offsetMin = new Vector2(0f, 0f);
        trfRoot.localScale = new Vector3(1f, 1f, 1f);
        trfRoot.localEulerAngles = new Vector3(0f, 0f, 0f);

        SetBackground(trfRoot);

        // Four collection request events plus toast and sound are wired here, and
        // CloseCollectionPopup removes the same six.
        m_popCollectionCtrl = trfRoot.GetComponent<PopupCollectionControl>();
        m_popCollectionCtrl.SendCostumeCollectionApplyEvent += SendCostumeCollectionApply;
        m_popCollectionCtrl.SendCostumeCollectionShuffleEvent += SendCostumeCollectionShuffle;
        m_popCollectionCtrl.SendPetCollectionActivateEvent += SendPetCollectionActivate;
        m_popCollectionCtrl.SendCostumeProductBuyEvent += SendCostumeProductBuy;
        
        m_popCollectionCtrl.ToastingEvent += DisplayToastMessage;
		m_popCollectionCtrl.PlaySound += PlaySound;
		
		GameObject btnClose =  trfRoot.transform.Find("PopupBackground/ButtonClose").gameObject;
		btnClose.GetComponent<Button>().onClick.RemoveAllListeners();
		btnClose.GetComponent<Button>().onClick.AddListener(PlayButtonSound);
        btnClose.GetComponent<Button>().onClick.AddListener(OnCloseCollectionPopup);

        PopupClear += CloseCollectionPopup;
        m_popCollectionCtrl.EntryAction(Idx);

        m_nPopup = 2900;
    }
    public void OnCloseCollectionPopup()
    {
        m_nPopup = 0;
        CloseCollectionPopup();
    }

    /// <summary>
    /// Needs an open collection popup; removal order does not matter, only that each subscription
    /// in OpenCollectionPopup has a matching removal.
    /// </summary>
    public void CloseCollectionPopup()
    {
        PopupClear -= CloseCollectionPopup;

        m_popCollectionCtrl.SendCostumeCollectionShuffleEvent -= SendCostumeCollectionShuffle;

        m_popCollectionCtrl.SendCostumeCollectionApplyEvent -= SendCostumeCollectionApply;
        m_popCollectionCtrl.SendPetCollectionActivateEvent -= SendPetCollectionActivate;
        m_popCollectionCtrl.SendCostumeProductBuyEvent -= SendCostumeProductBuy;

        m_popCollectionCtrl.ToastingEvent -= DisplayToastMessage;
		m_popCollectionCtrl.PlaySound -= PlaySound;
		m_popCollectionCtrl.transform.SetParent(null);

        UnityEngine.GameObject.Destroy(m_popCollectionCtrl.gameObject);
        m_popCollectionCtrl = null;

        ToggleMainCamera(true);

        UnloadUnusedAssets();
    }


    //송신
    public void SendPetCollectionActivate(int nPetCollectionId)
    {
        // A pet collection is sent for activation only when every entry is met by an owned pet at
        // or above its required level and enough activation items are held; otherwise the
        // shortfall is reported locally and nothing is sent. The ID must exist in
        // PetCollectionList, because petCollection is dereferenced in the item filter and below.
        PetCollection petCollection = Config.instance.PetCollectionList.Find(delegate(PetCollection a) { return a.PetCollectionId == nPetCollectionId; });
        // Every inventory slot holding the required item is collected so the stacks can be summed.
        List<InventorySlot> findItem = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
            delegate(InventorySlot match)
            {
                return match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == petCollection.RequiredItemId;
            });

        List<PetCollectionEntry> petCollectionEntryList = Config.instance.PetCollectionEntryList.FindAll(
            delegate(PetCollectionEntry a)
            {
                return a.PetCollectionId == nPetCollectionId;
            });

        // check counts satisfied entries, and useIdList records the pet IDs that the inventory
        // pass already satisfied.
        int check = 0;
        List<int> useIdList = new List<int>();

        // First pass: an entry is met by the first pet inventory slot with the same pet ID and at
        // least the required level, and the inner loop then stops so one entry counts only once.
        for (int i = 0; i < petCollectionEntryList.Count; i++)
        {
            for (int j = 0; j < Config.instance.SelectedPlayCharacter.PetInventorySlotList.Count; j++)
            {
                if (Config.instance.SelectedPlayCharacter.PetInventorySlotList[j].HeroPet.PetId == petCollectionEntryList[i].PetId
                    && Config.instance.SelectedPlayCharacter.PetInventorySlotList[j].HeroPet.Level >= petCollectionEntryList[i].RequiredPetLevel)
                {
                    check++;
                    useIdList.Add(petCollectionEntryList[i].PetId);
                    break;
                }
            }
        }

        // Second pass: entries the inventory did not meet can still be met by an equipped pet
        // under the same ID and level rule.
        for (int i = 0; i < petCollectionEntryList.Count; i++)
        {
            if (useIdList.Contains(petCollectionEntryList[i].PetId)) continue;

            for (int j = 0; j < Config.instance.SelectedPlayCharacter.EquippedPetList.Count; j++)
            {
                if (petCollectionEntryList[i].PetId == Config.instance.SelectedPlayCharacter.EquippedPetList[j].HeroPet.PetId
                    && petCollectionEntryList[i].RequiredPetLevel <= Config.instance.SelectedPlayCharacter.EquippedPetList[j].HeroPet.Level)
                {
                    check++;
                    break;
                }
            }
        }

        // Stacks are summed; for example, two slots holding 3 and 4 give 7.
        int itemCount = 0;
        if (findItem != null)
        {
            for (int i = 0; i < findItem.Count; i++)
            {
                itemCount += findItem[i].Count;
            }
        }

        // Example: a collection with three entries that needs 5 items. If two entries are met from
        // inventory, one from equipped pets, and 7 items are held, check is 3 and the request is
        // sent. If the equipped pet is one level short, check is 2 and the toast below is shown
        // instead.
        if (itemCount >= petCollection.RequiredItemCount && check == petCollectionEntryList.Count)
        {
            // Battle power is saved and the pending collection ID is stored on the popup before
            // the request goes out.
            SaveCurrentBattlePower();
            m_popCollectionCtrl.ActivatePetCollectionId = nPetCollectionId;
            _controller.SendPetCollectionActivate(nPetCollectionId);
        }
        else if (findItem == null || itemCount < petCollection.RequiredItemCount)
        {
            // An item shortage is checked before a pet shortage: the get-way popup opens, anchored
            // to the collection panel found by name.
            Transform targetPopup = GameObject.Find("PanelPopupCollection").transform;
            OpenGetWayPopup(ShortageItem.PetCollectionActivationItem, targetPopup);
        }
        else
        {
            
            // Reached only when enough items are held but at least one entry is unmet.
            DisplayToastMessage(Config.instance.Dic["A41_TXT_014"], 0, ToastPosition.Center);
        }

        useIdList.Clear();
    }

    public void SendCostumeProductBuy(int nMasterId, int nProductId)
    {
        // The master and product IDs are passed through unchanged.
        _controller.SendCostumeProductBuy(nMasterId, nProductId);
    }

    /// <summary>
    /// Checks a costume collection apply locally before sending it. ID 0 shows a toast and stops
    /// before any lookup. Otherwise the activation item stacks are summed, and the request goes out
    /// only with enough items and bCollectionFinish true; the controller call takes no arguments,
    /// so the ID serves only this check. With ActivateItemCount 2 and one stack of 1, the get-way
    /// popup opens even if bCollectionFinish is true.
    /// </summary>
    public void SendCostumeCollectionApply(int nCostumeCollectionId, bool bCollectionFinish)
    {
        if (nCostumeCollectionId == 0)
        {
          
            DisplayToastMessage(Config.instance.Dic["A41_TXT_017"], 0, ToastPosition.Center);
            return;
        }

        int itemCount = 0;
        // The ID must exist in CostumeCollectionList, because the result is dereferenced in the
        // filter and below.
        CostumeCollection costumeCollection = Config.instance.CostumeCollectionList.Find(delegate(CostumeCollection a) { return a.CostumeCollectionId == nCostumeCollectionId; });
        List<InventorySlot> applyItem = Config.instance.SelectedPlayCharacter.InventoryList.FindAll(
            delegate(InventorySlot match)
            {
                return match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == costumeCollection.ActivateItemId;
            });
        if (applyItem != null)
        {
            for (int i = 0; i < applyItem.Count; i++)
            {
                itemCount += applyItem[i].Count;
            }
        }

        if (itemCount >= costumeCollection.ActivateItemCount && bCollectionFinish)
        {
            // Battle power is saved before the request, as in the fame and pet paths.
            SaveCurrentBattlePower();
            _controller.SendCostumeCollectionApply();
        }
        else if (applyItem == null || itemCount < costumeCollection.ActivateItemCount)
        {
            Debug.Log("applyItem.Count ::: " + applyItem.Count + " ::: ActivateItemCount ::: " + costumeCollection.ActivateItemCount);
            Transform targetPopup = GameObject.Find("PanelPopupCollection").transform;
            OpenGetWayPopup(ShortageItem.CostumeCollectionActivationItem, targetPopup);
        }
        else
        {
            
            // Reached when enough items are held but bCollectionFinish is false.
            DisplayToastMessage(Config.instance.Dic["A41_TXT_014"], 0, ToastPosition.Center);
        }
    }
}
