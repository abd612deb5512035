/*
 * Runs scene transitions for the UI layer and works out the notice marks on menu and warning
 * buttons. LoadScene, ReloadScene and LoadSceneWithDataRoutine share the IsSceneChanging flag:
 * each returns early if it is set, then sets it, shows the loading control and clears HUDs, popups
 * and the minimap. Each then unloads the active scene, frees unused assets, forces a collection,
 * loads the target additively and makes it the active scene. The notice methods read
 * Config.instance data for the selected character and store one boolean per reward category in
 * m_RewardDic. CheckRewardNotice lights the rewards button when any stored value is true. Several
 * notice routines are coroutines that re-check on a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using DG.Tweening;

using LitJson;
using ClientCommon;
using ClientCommon.PacketData;

public partial class GameUI : MonoBehaviour
{
    public void SavePreviousScene(string sSceneName)
    {
        m_previousSceneName = sSceneName; 
    }

    /// <summary>
    /// Passes false to UnloadUnusedAssets, where ReleaseSceneData passes true; what the flag
    /// changes is decided inside UnloadUnusedAssets. GC.Collect then forces a managed collection
    /// after the assets are released.
    /// </summary>
    public void ReleasePreviousSceneData()
    {
        UnloadUnusedAssets(false);

        GC.Collect();
    }

    public void ReleaseSceneData()
    {
        UnloadUnusedAssets(true);

        GC.Collect();
    }

    /// <summary>
    /// Invoke finds EndLoadingDisplay by its string name at runtime, so renaming that method breaks
    /// this timer without a compile error. Because EndLoadingDisplay also clears IsSceneChanging,
    /// the timed display releases the scene-change guard when it ends.
    /// </summary>
    public void StartLoadingDisplayWhile(float fTime)
    {
        StartLoadingDisplay();

        Invoke("EndLoadingDisplay", fTime);
    }

    public void StartLoadingDisplay()
    {
        if (m_loadingCtrl != null)
        {
            m_loadingCtrl.StartLoading();
        }
    }

    /// <summary>
    /// Clears IsSceneChanging even when m_loadingCtrl is null. This is the shown way to release the
    /// guard after FirstLoadScene, which sets the flag and leaves it set.
    /// </summary>
    public void EndLoadingDisplay()
    {
        if (m_loadingCtrl != null)
        {
            m_loadingCtrl.EndLoading();
        }
        IsSceneChanging = false;
    }

    /// <summary>
    /// Forwards the value together with a fixed second argument of 2.0 to the loading control.
    /// </summary>
    public void SetLoadingProgressValue(float value)
    {
        if (m_loadingCtrl != null)
        {
            m_loadingCtrl.SetProgressValue(value, 2.0f);
        }
    }

    /// <summary>
    /// Disabling and re-enabling the current EventSystem deactivates and reactivates its input
    /// module, which drops any press or drag still in progress. Without that step, a finger still
    /// held on the stick could keep feeding it after the reset. The joystick is looked up by the
    /// child name "JoystickImg"; if that name changes, Find returns null and the GetComponent call
    /// throws.
    /// </summary>
    private void LockMovement()
    {
        EventSystem system = EventSystem.current;

        IsMovable = false;

        m_trnfCanvas.Find("JoystickImg").GetComponent<CJoyStick>().Reset();

        system.enabled = false;
        system.enabled = true;
    }

    private void ReleaseMovement()
    {
        IsMovable = true;
    }

    /// <summary>
    /// BGM events are cleared only once the SoundController reports it is initialized.
    /// </summary>
    private void ClearSoundControllerEvents()
    {
        if (SoundController.Instance.Initialized == true)
        {
            SoundController.Instance.ClearBgmEvents();
        }
    }

    /// <summary>
    /// Resets the open-popup counter, raises PopupClear for its subscribers, then closes the buff
    /// popup separately.
    /// </summary>
    public void ClearPopup()
    {
        m_nPopup = 0;

        if (PopupClear != null)
        {
            PopupClear();
        }

        CloseBuffPopup(); // şą±Í Ăł¸®
    }

    public IEnumerator LoadScene(string sSceneName)
    {
        // Set before the guard, so the flag becomes true even when this call returns early because
        // a change is already in progress.
        m_bOpenDeadPopup = true;

        if (IsSceneChanging)
        {
            yield break;
        }
        IsSceneChanging = true;

        // The start time is stored so the end log can report how long the load took.
        fTime = Time.time;
        Debug.Log("Start LoadScene : " + sSceneName);

        m_loadingCtrl.StartLoading();

        m_trnfPanelGame2.Find("ImageMarble").gameObject.SetActive(false);

        if (InGameController.Inst != null)
        {
            InGameController.Inst.ResetObjects();
        }
        
        ClearAllHUDs();

        m_panelTouch.RemoveFingerIdList();

        // The popup counter is reset before the ExitScene and PopupClear handlers run. The luxury
        // shop is closed only when PopupClear has subscribers.
        m_nPopup = 0;
        if (ExitScene != null)
        {
            ExitScene();
        }
        if (PopupClear != null)
        {
            PopupClear();

            if (m_popLuxuryShopCtrl != null)
            {
                OnCloseLuxuryMarketPopup();
            }
        }
        CloseTargetPlayerInfo();

        m_selectedAccountHero = null;
        
        // Contains matches substrings, so a name such as "Region_02" takes this branch. Other
        // scene names are compared exactly against every story dungeon SceneName. The break leaves
        // only the inner loop, so later continents are still scanned; a repeat match calls
        // CloseDungeonPanel again only if m_DungeonUI is still non-null.
        if (sSceneName.Contains("Town") ||
            sSceneName.Contains("Region") ||
            sSceneName.Contains("Abyss") ||
            sSceneName.Contains("a01_pvp_01") ||
            sSceneName.Contains("TournamentArenaFinal")) // żŐ ĹĹ˝Ă, ĂÖ»óŔş, ľîşń˝ş ŔÔŔĺ˝Ăżˡ Ŕ§ŔÇ DungeonUI Á¤ş¸ ´Ý±â
        {
            if (m_DungeonUI != null)
            {
                CloseDungeonPanel();
            }
        }
        else
        {
            for (int i = 0; i < Config.instance.ContinentList.Count; i++)
            {
                for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++)
                {
                    if (0 == sSceneName.CompareTo(Config.instance.ContinentList[i].StoryDungeonList[j].SceneName))
                    {
                        if (m_DungeonUI != null)
                        {
                            CloseDungeonPanel();
                        }
                        break;
                    }
                }
            }
        }

        // The target is loaded additively, so the scene holding this UI stays loaded while the
        // level scene under it is swapped out.
        string sName = SceneManager.GetActiveScene().name;

        SceneManager.UnloadScene(sName);

        if (m_minimapCtrl != null)
        {
            m_minimapCtrl.Terminate();
        }

        UnloadUnusedAssets(true);
        
        GC.Collect();

        // Đç˝Ă »çłÉĹÍ¸¦ ·çÇÁ ѹŮ±ű°í ˝ÍŔ¸¸é ŔÎ°ÔŔÓ ¸đµĺ¸¦ ŔÎÁöÇĎ°í ąŮ˛ăľßÇŃ´Ů
        if ((InGameController.Inst.Location == PlayerLocation.Region) && (sSceneName != "Town") && (sSceneName.Contains("Region") == false))
        {
            SoundController.Instance.PauseBgm(SoundController.Instance.PlayingBGMKey);
        }

        // yield return async suspends the coroutine until the additive load finishes.
        // SetActiveScene then makes the new scene active; GetSceneByName only finds it if
        // sSceneName matches the scene's own name.
        AsyncOperation async = SceneManager.LoadSceneAsync(sSceneName, LoadSceneMode.Additive);

        yield return async;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sSceneName));

        Debug.Log("End LoadScene : " + (Time.time - fTime));

        // The guard is cleared before the follow-up popups below run, so a new load request can
        // start while they are being shown.
        IsSceneChanging = false;

        yield return new WaitUntil (()=> async.isDone == true);
        // Reached only once the load reports isDone, so the old scene's assets are freed after the
        // new scene is in place.
        ReleasePreviousSceneData();

        // On return to Town or Region, at most one follow-up is shown, in this priority: low-level
        // dead tip, high-level dead tip, advance-quest popup, story-dungeon popup. The
        // advance-quest branch clears both character flags so that popup appears once. Any other
        // scene discards pending dead tips, so they are not shown later.
        if (sSceneName.Contains("Town") ||
            sSceneName.Contains("Region")) // DungeonUI // °ÔŔÓ łŞ°ŁČÄ ´řŔü Ăë¼Ň˝Ă żľżř˝Ă˝ĂĹł ľŕ1ĂĘ~
        {
            if (m_DeadTipLowLevelEntry != null)
            {
                ShowDeadTipLowLevel();
            }
            else if (m_DeadTipHighLevelEntry != null)
            {
                ShowDeadTipHighLevel();
            }
            // advanced quest
            else if (Config.instance.SelectedPlayCharacter.EnterDungeonByAdvanceQuest == true)
            {
                OpenAdvanceQuestPopup();

                Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId = 0;
                Config.instance.SelectedPlayCharacter.EnterDungeonByAdvanceQuest = false;
            }
            else if (Config.instance.SelectedPlayCharacter.SucceededStoryDungeonId != 0)
            {
                OpenDungeonPopup();
            }
        }
        else
        {
            m_DeadTipLowLevelEntry = null;
            m_DeadTipHighLevelEntry = null;
        }

        // In Town, the flag is cleared and the limited-product request is sent. In Region, the
        // flag stays set and is passed to TeleportTownDelay, so a later LoadScene into Town takes
        // the Town branch. In any other scene, the flag is kept and nothing more happens.
        if (m_bGoToVarietyMarket)
        {
            if (m_popTrainingCtrl != null)
            {
                OnCloseTrainingPopup();
            }

            if (sSceneName.Contains("Town"))
            {
                m_bGoToVarietyMarket = false;

                SendVarietyMarketLimitedProduct(2);
            }
            else if (sSceneName.Contains("Region"))
            {
                TeleportTownDelay(m_bGoToVarietyMarket);
            }
        }
    }

    /// <summary>
    /// Same teardown and load as LoadScene, with these differences: the marble image, touch list
    /// and luxury shop are left alone, and dungeon panels are closed only for Town, Region and
    /// Abyss names. It also passes false to UnloadUnusedAssets, and after loading it sends the
    /// enter-town request and subscribes to main-quest updates.
    /// </summary>
    public IEnumerator ReloadScene(string sSceneName)//320ŔĎ˝Ăżˡ »çżëÇĎ´Â µĄ şŻ°ćÇĘżä..
    {
        if (IsSceneChanging)
        {
            yield break;
        }
        IsSceneChanging = true;

        fTime = Time.time;
        Debug.Log("Start LoadScene : " + sSceneName);

        m_loadingCtrl.StartLoading();


        if (InGameController.Inst != null)
        {
            InGameController.Inst.ResetObjects();
        }

        ClearAllHUDs();

        // Here ExitScene is raised before the popup counter is reset, which is the reverse of the
        // order in LoadScene.
        if (ExitScene != null)
        {
            ExitScene();
        }
        m_nPopup = 0;
        if (PopupClear != null)
        {
            PopupClear();
        }

        if (sSceneName.Contains("Town") ||
            sSceneName.Contains("Region") ||
            sSceneName.Contains("Abyss")) // żŐ ĹĹ˝Ă, ĂÖ»óŔş, ľîşń˝ş ŔÔŔĺ˝Ăżˡ Ŕ§ŔÇ DungeonUI Á¤ş¸ ´Ý±â
        {
            if (m_DungeonUI != null)
            {
                CloseDungeonPanel();
            }
        }

        string sName = SceneManager.GetActiveScene().name;

        SceneManager.UnloadScene(sName);

        if (m_minimapCtrl != null)
        {
            m_minimapCtrl.Terminate();
        }

        UnloadUnusedAssets(false);
        
        GC.Collect();

        // Đç˝Ă »çłÉĹÍ¸¦ ·çÇÁ ѹŮ±ű°í ˝ÍŔ¸¸é ŔÎ°ÔŔÓ ¸đµĺ¸¦ ŔÎÁöÇĎ°í ąŮ˛ăľßÇŃ´Ů
        if ((InGameController.Inst.Location == PlayerLocation.Region) && (sSceneName != "Town") && (sSceneName.Contains("Region") == false))
        {
            SoundController.Instance.PauseBgm(SoundController.Instance.PlayingBGMKey);
        }

        AsyncOperation async = SceneManager.LoadSceneAsync(sSceneName, LoadSceneMode.Additive);

        yield return async;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sSceneName));

        Debug.Log("End LoadScene : " + (Time.time - fTime));

        _controller.SendEnterTown();

        IsSceneChanging = false;

        if (Config.instance.SelectedPlayCharacter.MainQuest != null)
        {
            // += adds one more handler on each ReloadScene that finds a MainQuest.
            Config.instance.SelectedPlayCharacter.MainQuest.UpdateMainQuest += OnUpdateMainQuest;
        }

        yield return new WaitUntil(() => async.isDone == true);
        ReleasePreviousSceneData();
    }

    /// <summary>
    /// Skips the guard check and the teardown, since no level scene is loaded yet; it only enables
    /// the audio listener and loads the scene. IsSceneChanging is still true when this coroutine
    /// ends, so LoadScene, ReloadScene and LoadSceneWithData requests return at once until
    /// EndLoadingDisplay clears it.
    /// </summary>
    public IEnumerator FirstLoadScene(string sSceneName)
    {
        m_nPopup = 0;

        fTime = Time.time;
        Debug.Log("Start LoadScene : " + sSceneName);

        if (SoundController.Instance.Initialized)
        {
            SoundController.Instance.AudioListener.enabled = true;
        }

        IsSceneChanging = true;

        m_loadingCtrl.StartLoading();

        AsyncOperation async = SceneManager.LoadSceneAsync(sSceneName, LoadSceneMode.Additive);

        yield return async;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sSceneName));

        Debug.Log("End LoadScene : " + (Time.time - fTime));

        _controller.SendEnterTown();

        CheckPlayerTraining();
    }

    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so Unity stops it if this object is disabled or
    /// destroyed. The caller gets no handle to wait on.
    /// </summary>
    public void LoadSceneWithData(string sSceneName, string sSceneViewName, PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters, PDDropObject[] dropObjects)
    {
        StartCoroutine(LoadSceneWithDataRoutine(sSceneName, sSceneViewName, myAccountHero, accountHeroes, monsters, dropObjects));
    }

    private IEnumerator LoadSceneWithDataRoutine(string sSceneName, string sSceneViewName, PDAccountHero myAccountHero, PDAccountHero[] accountHeroes, PDMonsterInstance[] monsters, PDDropObject[] dropObjects)
    {
        if (IsSceneChanging)
        {
            yield break;
        }

        fTime = Time.time;

        IsSceneChanging = true;
        Debug.Log("Start LoadScene");

        m_loadingCtrl.StartLoading();

        if (InGameController.Inst != null)
        {
            InGameController.Inst.ResetObjects();
        }

        ClearAllHUDs();

        if (ExitScene != null)
        {
            ExitScene();
        }
        m_nPopup = 0;
        if (PopupClear != null)
        {
            PopupClear();
        }

        string sName = SceneManager.GetActiveScene().name;

        // Makes the scene named "GameUI" active before unloading, so the scene being removed is no
        // longer the active one.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("GameUI"));
        SceneManager.UnloadScene(sName);

        if (m_minimapCtrl != null)
        {
            m_minimapCtrl.Terminate();
        }

        UnloadUnusedAssets(false);
        
        GC.Collect();
        
        AsyncOperation async = SceneManager.LoadSceneAsync(sSceneName, LoadSceneMode.Additive);

        yield return async;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sSceneName));

        Debug.Log("End LoadScene : " + (Time.time - fTime));

        // The loaded scene must contain an InGame whose Controller is an InGameController. If
        // either is missing, inGame or the as-cast is null and the call throws before the guard is
        // cleared. The hero, monster and drop data passed in are handed over only after the scene
        // has finished loading.
        InGame inGame = GameObject.FindObjectOfType<InGame>();
        (inGame.Controller as InGameController).ReceiveEnterPlayer(myAccountHero, accountHeroes, monsters, dropObjects);

        IsSceneChanging = false;
    }

    public void StartLoadScene()
    {
        // Only when the active scene is not build index 0. LoadScene(0) uses single mode, which
        // replaces every loaded scene, including the additive ones.
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            string sName = SceneManager.GetActiveScene().name;


            UnloadUnusedAssets(false);

            GC.Collect();

            SceneManager.LoadScene(0);
        }
    }

    //UnityEngine.EventSystems.StandaloneInputModuleŔÇ Áß¸łĂł ¸®˝şĹ© ąćÁö, 20150326
    public void ToggleMainCamera(bool bVisible)
    {
    }

    //»ó˝Â, ÇĎ°­ŔĚµż˝Ăżˡ ŔÖ´Â ř ¸Ţ˝ĂĘň¸ŻżˡĽ­ ąÜÁ¤ÇĎ´ř ¸±°ÔŔÓ˛Ţ µŃ Áß ÇĎłŞµµ ŐÉÁ¤Ăß°ˇ¼öÁ¤ÇĎ20150630
    public void ToggleMainCameraTemp(bool bVisible)
    {
        // Hiding saves the current cullingMask and sets it to 0, so the main camera renders no
        // layers; showing restores the saved mask. If the saved mask is 0, showing does nothing.
        // Hiding twice in a row saves 0, so the camera then stays blank.
        if (bVisible)
        {
            if (m_nCurMask == 0)
                return;
            Camera.main.cullingMask = m_nCurMask;
        }
        else
        {
            m_nCurMask = Camera.main.cullingMask;
            Camera.main.cullingMask = 0;
        }
    }

    public void PanelOff()
    {
		// Records each canvas child's own active state by index, then deactivates it. PanelOn
		// depends on this list and on the child order not changing in between.
		PanelActivationList.Clear();
		for (int i = 0; i < m_trnfCanvas.childCount; ++i)
        {
            PanelActivationList.Add(m_trnfCanvas.GetChild(i).gameObject.activeSelf);
            m_trnfCanvas.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void PanelOn()
    {
        // Reactivates only children that were active before PanelOff and are inactive now. Calling
        // this without an earlier PanelOff, or after children are added, indexes past the list and
        // throws ArgumentOutOfRangeException.
        for (int i = 0; i < m_trnfCanvas.childCount; ++i)
        {
            if (m_trnfCanvas.GetChild(i) != null)
            {
                if (false == m_trnfCanvas.GetChild(i).gameObject.activeSelf)
                {
                    if (true == PanelActivationList[i])
                    {
                        m_trnfCanvas.GetChild(i).gameObject.SetActive(PanelActivationList[i]);
                    }
                }
            }
        }

        PanelActivationList.Clear();
    }

    private void SwitchUICamera1(bool bIsEnabled)
    {
        UICamera1.enabled = bIsEnabled;
    }

    private bool GetIsMovvable()
    {
        return IsMovable;
    }

    private bool GetIsChangingScene()
    {
        return IsSceneChanging;
    }

    public void NoticeAtStart() // ŔĚŔüżˇ ŔÖľúąöŔüŔ¸·Î ş¸ŔĚ´ř 2°ł Tween¸ŢĽŇµĺ¸¦ ČŁĂâÇĎÁöľĘµµ·Ď ĽöÁ¤ÇÔ
    {
        NoticeAcquirableAchieve();
    }

    public IEnumerator NoticeFreeGacha()
    {
		// Returns early until MainQuestId is above the RequiredMainQuestId of the menu entry whose
		// Title equals the localized text for key "TITLEOPEN_NAME_0035". If no entry matches, Find
		// returns null and this line throws.
		if (Config.instance.SelectedPlayCharacter.MainQuestId <= Config.instance.MenuActivationList.Find(match => match.Title == Config.instance.Dic["TITLEOPEN_NAME_0035"]).RequiredMainQuestId)//ĆáŔÇ ĽŇČŻ°ˇ´É ˝ĂÁˇŔ¸·Î µÇ¸é żř·°˛Ţ şŻ°ć
        {
            yield break;
        }

        InventorySlot itemCoupon = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 21001 );
        InventorySlot petCoupon = Config.instance.SelectedPlayCharacter.InventoryList.Find(match => match.SlotItem is HeroItem && (match.SlotItem as HeroItem).ItemId == 33001 );

        // Remaining seconds until each free pick: interval minus time already counted. For
        // example, an interval of 600 with 450 elapsed leaves 150. A pick counts as free when
        // nothing remains or when the matching coupon item (id 21001 or 33001) is in the
        // inventory.
        float freeItemPickDuration = Config.instance.GameConfig.PickFreeInterval - Config.instance.SelectedPlayCharacter.CurrentFreeItemPickDuration;
        float freePetPickDuration = Config.instance.GameConfig.PickPetFreeInterval - Config.instance.SelectedPlayCharacter.CurrentFreePetPickDuration;

        bool isItemPickFree = freeItemPickDuration <= 0 || itemCoupon != null;
        bool isPetPickFree = freePetPickDuration <= 0 || petCoupon != null;

        // Both marks are cleared before any waiting, so they stay off while the coroutine waits
        // for the next free pick.
        _isShowingNotice[Convert.ToInt32(ContentsNotice.Pet)] = false;
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuPets/Menu/ContentsNoticeMark").gameObject.SetActive(false);
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSelect/ContentsNoticeMark").gameObject.SetActive(false);

        if (!isItemPickFree && !isPetPickFree)
        {
            // Waits for the sooner of the two timers, then treats the pet pick as free only if it
            // is due no later than the item pick. For example, item 150 and pet 300: wait 150,
            // then isPetPickFree = 300 <= 150 = false, so the pet mark stays off.
            yield return new WaitForSeconds(freeItemPickDuration < freePetPickDuration ? freeItemPickDuration : freePetPickDuration);
            isPetPickFree = freePetPickDuration <= freeItemPickDuration;
        }

        _isShowingNotice[Convert.ToInt32(ContentsNotice.Pet)] = isPetPickFree;
        m_trnfPanelMenuBottom.Find("Grid/ButtonMenuPets/Menu/ContentsNoticeMark").gameObject.SetActive(isPetPickFree);
        // The right-top select mark is switched on whatever isPetPickFree is.
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuSelect/ContentsNoticeMark").gameObject.SetActive(true);
    }

    public IEnumerator NoticeEnchantGear()
    {
        m_bEnchantable = false;
        int nInventoryItemCount = 0;
        long nTotalGold = Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold;

        List<EquippedHeroGear> equippedGearList = Config.instance.SelectedPlayCharacter.EquippedHeroGearList;
        // Rechecks every 10 seconds for as long as the coroutine runs; m_bEnchantable is cleared
        // at the start of each pass.
        while (true)
        {
            m_bEnchantable = false;
            nTotalGold = Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold;
            for (int i = 0; i < equippedGearList.Count; i++)
            {
                EquippedHeroGear equippedGear = equippedGearList[i];
                // Ultimate gear is checked against the single GearUltimateNormalEnchantRecipe. It
                // needs both materials, gold, and an inventory slot of type 1 holding a grade 4,
                // tier 6 or higher gear for the same parent hero. That gear must have the same
                // GearType, or be type 104 when the equipped gear is type 107.
                if (equippedGear.HeroGear.Gear.IsUltimateGear == true)
                {
                    List<GearAttr> GearAttrList = Config.instance.GearAttrList.FindAll(a => a.GearId == equippedGear.HeroGear.GearId);

                    if (equippedGear.HeroGear.IsEnchantable == false)
                    {
                        // Each failed check yields one frame before moving on, so a full scan
                        // spans several frames, with one per skipped gear or inventory slot.
                        yield return null;
                        continue;
                    }

                    nInventoryItemCount = (int)Config.instance.SelectedPlayCharacter.GetInventoryItemCount(Config.instance.GearUltimateNormalEnchantRecipe.Material1ItemId);
                    if (nInventoryItemCount < Config.instance.GearUltimateNormalEnchantRecipe.Material1ItemCount)
                    {
                        yield return null;
                        continue;
                    }
                    nInventoryItemCount = (int)Config.instance.SelectedPlayCharacter.GetInventoryItemCount(Config.instance.GearUltimateNormalEnchantRecipe.Material2ItemId);
                    if (nInventoryItemCount < Config.instance.GearUltimateNormalEnchantRecipe.Material2ItemCount)
                    {
                        yield return null;
                        continue;
                    }
                    bool bHasGearMaterial = false;
                    for (int j = 0; j < Config.instance.SelectedPlayCharacter.InventoryList.Count; ++j)
                    {
                        if (Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItemType != 1)
                        {
                            yield return null;
                            continue;
                        }
                        HeroGear heroGear = (HeroGear)Config.instance.SelectedPlayCharacter.InventoryList[j].SlotItem;

                        if (heroGear.Grade != 4)
                        {
                            yield return null;
                            continue;
                        }
                        if (heroGear.Tier < 6)
                        {
                            yield return null;
                            continue;
                        }
                        if (Config.instance.GetParentHeroId(heroGear.CharacterId) != Config.instance.GetParentHeroId(equippedGear.HeroGear.CharacterId))
                        {
                            yield return null;
                            continue;
                        }
                        if (heroGear.GearType != equippedGear.HeroGear.GearType)
                        {
                            if (equippedGear.HeroGear.GearType != 107 || heroGear.GearType != 104)   // ±Ű±Ůą«±âŔÇ °ćżěżŁ ŔĎąÝą«±â 1°łą¸ Ŕüżë
                            {
                                yield return null;
                                continue;
                            }
                        }

                        bHasGearMaterial = true;
                        break;
                    }
                    if (bHasGearMaterial == false)
                    {
                        yield return null;
                        continue;
                    }
                    if (nTotalGold < Config.instance.GearUltimateNormalEnchantRecipe.RequiredGold)
                    {
                        yield return null;
                        continue;
                    }

                    m_bEnchantable = true;
                    break;
                }
                else
                {

                    // Normal gear uses the recipe for the next enchant level; for example, a gear
                    // at level 3 looks up the level-4 recipe. With no such recipe, the gear is
                    // skipped. The first gear that passes every check sets m_bEnchantable and ends
                    // the scan.
                    GearEnchantRecipe recipe = Config.instance.GearEnchantRecipeList.Find(match => match.EnchantLevel == equippedGear.HeroGear.EnchantLevel + 1);
                    if (equippedGear.HeroGear.IsEnchantable == false || recipe == null)
                    {
                        yield return null;
                        continue;
                    }
                    nInventoryItemCount = (int)Config.instance.SelectedPlayCharacter.GetInventoryItemCount(recipe.OrichalcumId);
                    if (nInventoryItemCount < recipe.OrichalcumCount)
                    {
                        yield return null;
                        continue;
                    }
                    nInventoryItemCount = (int)Config.instance.SelectedPlayCharacter.GetInventoryItemCount(recipe.Material1ItemId);
                    if (nInventoryItemCount < recipe.Material1ItemCount)
                    {
                        yield return null;
                        continue;
                    }
                    nInventoryItemCount = (int)Config.instance.SelectedPlayCharacter.GetInventoryItemCount(recipe.Material2ItemId);
                    if (nInventoryItemCount < recipe.Material2ItemCount)
                    {
                        yield return null;
                        continue;
                    }
                    if (nTotalGold < recipe.Gold)
                    {
                        yield return null;
                        continue;
                    }

                    m_bEnchantable = true;
                    break;
                }
            }

            // The refinery button and an open refinery popup both get the result of this pass.
            TurnBottomGridButton(ContentsNotice.Refinery, m_bEnchantable);

            if (m_popRefineryCtrl != null)
            {
                m_popRefineryCtrl.Enchantable = m_bEnchantable;
            }
            yield return new WaitForSeconds(10.0f);
        }
    }

    /// <summary>
    /// Adds up active points for completed daily entries. For ObjectType 1, the target is
    /// ObjectValue / 60 in integer division, so 1800 gives 30 and 90 gives 1. The VIP bonus is
    /// added once per completed entry. Example: entries worth 20 and 30, both completed, with a VIP
    /// bonus of 5 give 60, so an unreceived tier at 50 lights key 2.
    /// </summary>
    public void NoticeActiveReward()
    {
        int nTotalPoint = 0;
        bool isReward = false;

        for (int i = 0; i < Config.instance.DailyActiveEntryList.Count; i++)
        {
            int vipBonusActivePoint = 0;

            int objectCount = Config.instance.DailyActiveEntryList[i].ObjectCount;

            if (Config.instance.DailyActiveEntryList[i].ObjectType == 1)
            {
                objectCount = Config.instance.DailyActiveEntryList[i].ObjectValue / 60;
            }

            if (objectCount <= Config.instance.DailyActiveEntryList[i].CurrentObjectCount)
            {
                if (Config.instance.SelectedPlayCharacter.VIPLevel > 0)
                {
                    vipBonusActivePoint = Config.instance.SelectedPlayCharacter.GetMyVIPLevel().AdditionalActivePoint;
                }

                nTotalPoint += Config.instance.DailyActiveEntryList[i].ActivePoint + vipBonusActivePoint;
            }
        }

        for (int i = 0; i < Config.instance.DailyActiveRewardList.Count; i++)
        {
            if (nTotalPoint >= Config.instance.DailyActiveRewardList[i].ActivePoint && Config.instance.DailyActiveRewardList[i].ReceivedRewardNo == 0)
            {
                isReward = true;
                break;
            }
        }

        if (!m_RewardDic.ContainsKey(2))
        {
            m_RewardDic.Add(2, isReward);
        }
        else
        {
            m_RewardDic[2] = isReward;
        }

        CheckRewardNotice();
    }

    public void NoticeLevelReward()
    {
        bool isReward = false;

        for (int i = 0; i < Config.instance.HeroLevelRewardList.Count; i++)
        {
            // Key 3 becomes true if any level reward at or below TotalLevel has not been received.
            if (Config.instance.SelectedPlayCharacter.TotalLevel >= Config.instance.HeroLevelRewardList[i].HeroLevel && Config.instance.HeroLevelRewardList[i].ReceivedRewardNo == 0)
            {
                isReward = true;
                break;
            }
        }

        if (!m_RewardDic.ContainsKey(3))
        {
            m_RewardDic.Add(3, isReward);
        }
        else
        {
            m_RewardDic[3] = isReward;
        }

        CheckRewardNotice();
    }

    public void NoticeLoginReward()
    {
        bool isReward = false;

        // The continuous login count is capped at 7, so 10 checks the day-7 rewards. Key 4 is true
        // when no reward item for that count has been received, including when there is no item
        // for that count at all.
        int nConLogin = Config.instance.SelectedPlayCharacter.ConLoginCount > 7 ? 7 : Config.instance.SelectedPlayCharacter.ConLoginCount;

        if (Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == nConLogin && a.ReceivedRewardNo > 0).Count <= 0)
        {
            isReward = true;
        }

        if (!m_RewardDic.ContainsKey(4))
        {
            m_RewardDic.Add(4, isReward);
        }
        else
        {
            m_RewardDic[4] = isReward;
        }

        // isReward is not reset here, so key 5 is true whenever key 4 is, or when an
        // accumulated-login reward at or below AccLoginCount has not been received.
        for (int i = 0; i < Config.instance.AccumulateLoginRewardList.Count; i++)
        {
            if (Config.instance.AccumulateLoginRewardList[i].LoginCount <= Config.instance.SelectedPlayCharacter.AccLoginCount && Config.instance.AccumulateLoginRewardList[i].ReceivedLoginCount == 0)
            {
                isReward = true;
                break;
            }
        }

        if (!m_RewardDic.ContainsKey(5))
        {
            m_RewardDic.Add(5, isReward);
        }
        else
        {
            m_RewardDic[5] = isReward;
        }

        CheckRewardNotice();

    }

    public void NoticeDailyAccessReward()
    {
        bool isReward = false;


        // Checked only while fewer than 4 access rewards have been received. Rewards whose time
        // (in minutes) has passed and that were received are counted, then compared with whole
        // 600-second periods played. Example: 1250 s played gives 2 periods; entries at 10 and 20
        // minutes with one received gives 1 < 2, so the reward is on.
        if (Config.instance.DailyAccessRewardList.FindAll(a => a.ReceivedRewardNo > 0).Count < 4)
        {
            if (Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime * 60 <= GetPlayTime()).FindAll(a => a.ReceivedRewardNo > 0).Count < Mathf.FloorToInt(GetPlayTime()) / 600)
            {
                isReward = true;
                if (m_popRewardCtrl != null)
                {
                    // The popup mark is switched on here but not switched off when there is no
                    // reward.
                    m_popRewardCtrl.ActiveNoticeMark(6);
                }
            }
        }

        if (!m_RewardDic.ContainsKey(6))
        {
            m_RewardDic.Add(6, isReward);
        }
        else
        {
            m_RewardDic[6] = isReward;
        }

        // Warning button 5 follows the access-reward result directly, in addition to the shared
        // reward mark.
        m_trnfPanelWarning.Find("Warnings/ButtonWarning5").gameObject.SetActive(isReward);

        CheckRewardNotice();

    }

    private void CheckAdvanceNotice()
    {
        // Warning button 6 shows only for a character who has not yet advanced, has reached the
        // activation level, and whose Location has the int value 1 or 2.
        if (Config.instance.SelectedPlayCharacter.IsAdvanced == true ||
        	Config.instance.SelectedPlayCharacter.TotalLevel < Config.instance.GameConfig.HeroAdvanceActivationLevel ||
            ((int)InGameController.Inst.Location == 0) || ((int)InGameController.Inst.Location > 2))
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning6").gameObject.SetActive(false);
        }
        else
        {
            m_trnfPanelWarning.Find("Warnings/ButtonWarning6").gameObject.SetActive(true);
        }
    }

    public void CheckRewardNotice()
    {
        // Keys 0 to 6 are written in this file; any true value lights the rewards button.
        if (m_RewardDic.ContainsValue(true))
        {
            ActiveRewardNoticeMark(true);
        }
        else
        {
            ActiveRewardNoticeMark(false);
        }
    }

    public void CheckEventNotice()
    {
        // Keys 0 and 1 are reset first, so an entry rewarded since the last check clears the mark.
        if (m_RewardDic.ContainsKey(0))
        {
            m_RewardDic[0] = false;
        }
        else
        {
            m_RewardDic.Add(0, false);
        }

        if (m_RewardDic.ContainsKey(1))
        {
            m_RewardDic[1] = false;
        }
        else
        {
            m_RewardDic.Add(1, false);
        }

        for (int i = 0; i < Config.instance.ContinuationChargeEntryList.Count; i++)
        {
            ContinuationChargeEntry entry = Config.instance.ContinuationChargeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.ContinuationChargeDayCount >= entry.DayCount)
            {
                // Key 0 becomes true once any entry whose threshold is met has not been rewarded.
                // The same OR rule is applied across the four charge and consume lists.
                m_RewardDic[0] = m_RewardDic[0] || (!entry.IsRewarded);
            }
        }

        for (int i = 0; i < Config.instance.DailyChargeEntryList.Count; i++)
        {
            DailyChargeEntry entry = Config.instance.DailyChargeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.DailyAccumulateChargeDia >= entry.ChargeDia)
            {
                m_RewardDic[0] = m_RewardDic[0] || (!entry.IsRewarded);
            }
        }

        for (int i = 0; i < Config.instance.AccumulateChargeEntryList.Count; i++)
        {
            AccumulateChargeEntry entry = Config.instance.AccumulateChargeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.TotalPurchasedDia >= entry.ChargeDia)
            {
                m_RewardDic[0] = m_RewardDic[0] || (!entry.IsRewarded);
            }
        }

        for (int i = 0; i < Config.instance.AccumulateConsumeEntryList.Count; i++)
        {
            AccumulateConsumeEntry entry = Config.instance.AccumulateConsumeEntryList[i];

            if (Config.instance.SelectedPlayCharacter.TotalConsumedDia >= entry.ConsumeDia)
            {
                m_RewardDic[0] = m_RewardDic[0] || (!entry.IsRewarded);
            }
        }

        // 30 Day Event
        double today = 0;

        if (Config.instance.Day30RewardEvent.StartDate != null)
        {
            DateTime date = Config.instance.GameConfig.GetCurrentServerTime().Date;

            if (date.CompareTo(Config.instance.Day30RewardEvent.EndDate) <= 0)
            {
                // Day within a 30-day cycle, counting from 1. The start date gives 1, 29 days
                // later gives 30 (30 % 30 = 0, mapped to 30), and 30 days later gives 1 again.
                // Before the start date the value is 0 or negative, because C# % keeps the
                // dividend's sign, so it does not land on 1 to 30. The check runs only up to
                // EndDate.
                today = (date - Config.instance.Day30RewardEvent.StartDate.Value.Date).TotalDays + 1;
                today %= 30;
                if (today == 0)
                {
                    today = 30;
                }

                Day30Reward entry = Config.instance.Day30RewardEvent.Day30RewardList.Find(match => match.Day == today);
                if (entry != null)
                {
                    if (entry.IsRewarded == false)
                    {
                        m_RewardDic[1] = true;
                    }
                }
            }
        }

        CheckRewardNotice();

    }

    /// <summary>
    /// NoticeDailyAccessReward runs twice on the first pass, then once after each wait. Each wait
    /// lasts until the next 600-second mark; at 1250 s, 1250 % 600 = 50, so it waits 550. The loop
    /// ends when a wake-up lands at or past 2400 s, without another check at that point.
    /// </summary>
    public IEnumerator NoticePlayTimeReward()
    {
        NoticeDailyAccessReward();

        while (GetPlayTime() < 2400.0f)
        {
            NoticeDailyAccessReward();

            yield return new WaitForSeconds(600.0f - Mathf.FloorToInt(GetPlayTime()) % 600);
        }
    }

    public void ActiveRewardNoticeMark(bool isActivate)
    {
        m_trnfPanelMenuRightTop.Find("Grid/ButtonMenuRewards/ContentsNoticeMark").gameObject.SetActive(isActivate);
    }

    public float GetPlayTime()
    {
        // TimeSpan.FromSeconds(...).TotalSeconds gives back LoginTime as seconds. The second term
        // is the time since StartCharacterLoginTime, kept non-negative by Duration() even if the
        // server clock reads earlier. For example, LoginTime 1200 with a login 300 s ago gives
        // 1500.
        return (float)TimeSpan.FromSeconds(Config.instance.SelectedPlayCharacter.LoginTime).TotalSeconds + (float)(Config.instance.GameConfig.GetCurrentServerTime() - Config.instance.SelectedPlayCharacter.StartCharacterLoginTime).Duration().TotalSeconds;
    }
}
