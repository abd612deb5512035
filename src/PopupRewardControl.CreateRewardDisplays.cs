/*
 * Builds the reward popup's display pages from the tables in Config.instance. Each builder finds a
 * container under m_trnfBg by path and instantiates prefabs from asset bundles as its children. It
 * names each child by index, resets its anchored position and scale, and fills icon, grade frame
 * and count. Each clickable slot gets two listeners: a button sound, then DisplayHeroItem with the
 * HeroItem that SetHeroItem made at build time. Display2 and Display3 build only into an empty
 * container, while Display4 and Display6 add slots on every call. Display6 first fills
 * m_arrayLoginTimes, which the rest of that method indexes. InitDisplay0 fills the diamond totals
 * and sends toggle changes to OnValueChangedTopMenu.
 */
using UnityEngine;

using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.EventSystems;

using UnityEngine.Events;

using DG.Tweening;
using UnityEngine.SceneManagement;
using LitJson;

public partial class PopupRewardControl : MonoBehaviour
{
	/// <summary>
	/// Builds both Display2 lists. The left list gets one ActivitiesAttr row per
	/// DailyActiveEntryList entry, and the right list gets one Today'sActivityPoint block per
	/// DailyActiveRewardList tier. Each list has its own childCount == 0 guard, so a second call
	/// adds nothing to a list that is already filled. m_nTotalActivePoint is reset to 0 on every
	/// call, whether or not anything is built.
	/// </summary>
	void OnCreateDisplay2ActivitiesReward()
	{
        //Display2 의 여러 컨텐츠가 진행된 정도를 Left 에 Instantiate
        Transform aLeftScroll = m_trnfBg.Find("Display2/ImageRight/ImageAttr/Scroll View/Viewport/Content");
		Transform aContentLeft = m_trnfBg.Find("Displays/Display2/ImageLeft/ImageAttr/Scroll View/Viewport/Content");
        m_nTotalActivePoint = 0;
        //Left 리스트 children 이 0 인지 체크 하고 컨텐츠의 개수를 읽어서 Instantiate
        if (aContentLeft.childCount == 0)
        {
            for (int i = 0; i < Config.instance.DailyActiveEntryList.Count; ++i)
            {
                // The prefab is instantiated with no parent and attached afterwards. SetParent
                // keeps the world position by default, so anchoredPosition3D and localScale are
                // reset after parenting to place the row at the content's origin with unit scale.
                Transform AttrUI = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "ActivitiesAttr").transform);
                RectTransform rtAttrUI = AttrUI.GetComponent<RectTransform>();

                // The suffix matches the row's index in DailyActiveEntryList: ActivitiesAttr0,
                // ActivitiesAttr1, and so on.
                AttrUI.name = "ActivitiesAttr" + i;
                AttrUI.SetParent(aContentLeft);
                rtAttrUI.anchoredPosition3D = Vector3.zero;
                rtAttrUI.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
        //Display2 의 획득 가능 보상들 Instantiate
        Transform aContentRight = m_trnfBg.Find("Displays/Display2/ImageRight/ImageAttr/Scroll View/Viewport/Content");
        int childCntRight = aContentRight.childCount;
        if (childCntRight == 0)
        {
            for (int i = 0; i < Config.instance.DailyActiveRewardList.Count; ++i)
            {
                // One block per reward tier i, named ActivitiesReward0, ActivitiesReward1, and so
                // on.
                Transform TodayActivityPointUI = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "Today'sActivityPoint").transform);
                RectTransform rtTodayActivityPoint = TodayActivityPointUI.GetComponent<RectTransform>();
                TodayActivityPointUI.name = "ActivitiesReward" + i;

                TodayActivityPointUI.SetParent(aContentRight);
                rtTodayActivityPoint.anchoredPosition3D = Vector3.zero;
                rtTodayActivityPoint.localScale = Vector3.one;

                // Item j of tier i goes into the block's child "item" + j. The prefab therefore
                // needs at least as many item slots as the longest item list, because Find returns
                // null for a missing slot and GetComponent on null throws.
                for (int j = 0; j < Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList.Count; ++j)
                {
                    DailyActiveRewardItem dailyActiveRewardItem = Config.instance.DailyActiveRewardList[i].DailyActiveRewardItemList[j];
                    // SetHeroItem runs once per reward item while the page is built. The returned
                    // HeroItem is reused by every later click on that slot.
                    HeroItem heroItem = SetHeroItem(dailyActiveRewardItem.ItemId, true);
                    // Each pass of j clears the listeners of slot "item" + j and adds new ones, so
                    // each slot shows its own entry of DailyActiveRewardItemList. An empty item
                    // list leaves item0 with whatever listeners its prefab had.
                    TodayActivityPointUI.Find("item" + j).GetComponent<Button>().onClick.RemoveAllListeners();
                    
                    TodayActivityPointUI.Find("item" + j).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnPlaySound("BTN");
                    });
                    
                    // The closure captures heroItem and dailyActiveRewardItem, which are declared
                    // inside the loop body, not j. Each button therefore keeps its own item and
                    // count after the loop ends. Listeners run in the order added, so the sound
                    // plays before the item popup.
                    TodayActivityPointUI.Find("item" + j).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        DisplayHeroItem(heroItem, dailyActiveRewardItem.Count, true);
                    });
                
                }
            }
        }
    }

	/// <summary>
	/// Builds one levelReward row per HeroLevelRewardList entry, but only while the content has no
	/// children. A row holds gold, magic powder, item slots, the button and completion labels from
	/// Config.instance.Dic, and the required hero level.
	/// </summary>
	void OnCreateDisplay3HeroLevelReward()
	{
        //Display3 의 보상들 Instantiate
        Transform aItemsContent = m_trnfBg.Find("Displays/Display3/ImageBackground/ImageItems/Scroll View/Viewport/Content");
        int childCnt = aItemsContent.childCount;
        if (aItemsContent.childCount == 0)
        {
            for (int i = 0; i < Config.instance.HeroLevelRewardList.Count; ++i)
            {
                Transform aLevelRewardUI = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_reward", "levelReward").transform);
                RectTransform rtUI = aLevelRewardUI.GetComponent<RectTransform>();

                aLevelRewardUI.name = "List" + i;

                aLevelRewardUI.SetParent(aItemsContent);
                rtUI.anchoredPosition3D = Vector3.zero;
                rtUI.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // "#,##0" groups thousands with the current culture's separator and always prints
                // at least one digit. For example, 1234567 becomes "1,234,567" and 0 becomes "0".
                aLevelRewardUI.Find("ImageGold/Text").GetComponent<Text>().text = Config.instance.HeroLevelRewardList[i].OwnGold.ToString("#,##0");
                aLevelRewardUI.Find("ImageMagicPowder/Text").GetComponent<Text>().text = Config.instance.HeroLevelRewardList[i].MagicPowder.ToString("#,##0");

                for (int j = 0; j < Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList.Count; ++j)
                {
                    HeroLevelRewardItem heroLevelRewardItem = Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList[j];
                    HeroItem heroItem = SetHeroItem(heroLevelRewardItem.ItemId, true);
                    // Only slots 0 to Count-1 are switched on and filled. Any further item slots
                    // in the prefab keep their prefab state.
                    aLevelRewardUI.Find("Items/item" + j + "/ImageEquipment").gameObject.SetActive(true);
                    aLevelRewardUI.Find("Items/item" + j + "/ImageBelong").gameObject.SetActive(true);
                    // The icon sprite name is "item_" plus the ItemId, so ItemId 1203 looks up
                    // "item_1203" in the gui_items bundle.
                    aLevelRewardUI.Find("Items/item" + j + "/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList[j].ItemId);
                    // The frame comes from the item's Grade in ItemList, zero-padded to two
                    // digits: Grade 3 gives "grd_03" and Grade 12 gives "grd_12". The Find lambda
                    // runs immediately, so it reads the current i and j. The reward's ItemId must
                    // exist in ItemList for Grade to be read.
                    aLevelRewardUI.Find("Items/item" + j + "/ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList[j].ItemId).Grade.ToString("D2"));

                    aLevelRewardUI.Find("Items/item" + j).GetComponent<Button>().onClick.RemoveAllListeners();
                    aLevelRewardUI.Find("Items/item" + j).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnPlaySound("BTN");
                    });
                    // heroItem and heroLevelRewardItem are per-iteration locals, so every slot's
                    // click shows its own item and count.
                    aLevelRewardUI.Find("Items/item" + j).GetComponent<Button>().onClick.AddListener(() =>
                    {
                        DisplayHeroItem(heroItem, heroLevelRewardItem.Count, true);
                    });

                    // The count label is shown only for a positive Count. With a Count of 0 or
                    // less, TextCount stays as the prefab left it.
                    if (Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList[j].Count > 0)
                    {
                        aLevelRewardUI.Find("Items/item" + j + "/TextCount").gameObject.SetActive(true);
                        aLevelRewardUI.Find("Items/item" + j + "/TextCount").GetComponent<Text>().text = Config.instance.HeroLevelRewardList[i].HeroLevelRewardItemList[j].Count.ToString();
                    }
                }
                aLevelRewardUI.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A20_BTN_022"];
                // 보상완료 상태,다음번 보상 버튼 상태
                aLevelRewardUI.Find("ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_036"];
                // HeroLevel is passed as the first format argument of the A20_TXT_037 text. The
                // text is set on every row whatever the hero's current level is.
                aLevelRewardUI.Find("ButtonGetItem/ImageNeededLv/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_037"], Config.instance.HeroLevelRewardList[i].HeroLevel);
            }
        }
    }

    /// <summary>
    /// Fills the seven-column Display4 grid, where column i stands for LoginCount i + 1, and sets
    /// the title from m_character.ConLoginCount. There is no childCount guard, so each call adds
    /// another set of InvenItem slots to every column.
    /// </summary>
    void OnCreateDisplay4ContinuationLoginReward()
    {
        //누적 로그인일에 맞춰 타이틀 바꿔주기
		m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageBackground/ImageTitle/TextDay").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_038"], m_character.ConLoginCount);

        //Display4의 아이템 배치 (가장 아랫층)
        m_trnfCntLogin = new Transform[7];
        // Columns are fixed at seven and map to scene objects Item0 to Item6.
        for (int i = 0; i < 7; ++i)
        {
            // The slot count is chosen per day. It is 1 if any entry for that day has
            // ReceivedRewardNo > 0, which pins that entry. Otherwise it is 10 slots that cycle
            // through all of that day's entries.
            int ilength = 0;
            //로그인 일차에 대한 얻을 수 있는 보상이 몇가지인지 파악
            if (Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == i + 1 && a.ReceivedRewardNo > 0).Count > 0)
            {       
                ilength = 1;
            }
            else
            {
                ilength = 10;
            }

            // The column's ImageItems container becomes the parent of its slots and stays in
            // m_trnfCntLogin after the method returns.
            m_trnfCntLogin[i] = m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems");
            if (ilength == 1) //롤링형 아이템을 하나만 있을 경우와 여러개일 경우로 판단
            {
                // The FindAll check above guarantees a match here, and Find returns the first
                // entry in list order.
                ContinuationLoginRewardItem continuationLoginRewardItem = Config.instance.ContinuationLoginRewardItemList.Find(a => a.LoginCount == i + 1 && a.ReceivedRewardNo > 0);
                HeroItem heroItem = SetHeroItem(continuationLoginRewardItem.ItemId, true);

                Transform aLoginRewardUI = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform);
                aLoginRewardUI.SetParent(m_trnfCntLogin[i]);
                // The name item0 matches the first slot of the ten-slot case, so the leading slot
                // has the same name in both layouts.
                aLoginRewardUI.name = "item0";

                RectTransform rtaLoginRewardUI = aLoginRewardUI.GetComponent<RectTransform>();
                rtaLoginRewardUI.anchoredPosition3D = Vector3.zero;
                rtaLoginRewardUI.localScale = Vector3.one;

                aLoginRewardUI.Find("ImageEquipment").gameObject.SetActive(true);
                aLoginRewardUI.Find("ImageBelong").gameObject.SetActive(true);
                aLoginRewardUI.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + continuationLoginRewardItem.ItemId);
                aLoginRewardUI.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == continuationLoginRewardItem.ItemId).Grade.ToString("D2"));

                aLoginRewardUI.GetComponent<Button>().onClick.RemoveAllListeners();
                aLoginRewardUI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnPlaySound("BTN");
                });
                aLoginRewardUI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    DisplayHeroItem(heroItem, continuationLoginRewardItem.Count, true);
                });

                if (continuationLoginRewardItem.Count > 0)
                {
                    aLoginRewardUI.Find("TextCount").gameObject.SetActive(true);
                    aLoginRewardUI.Find("TextCount").GetComponent<Text>().text = continuationLoginRewardItem.Count.ToString();
                }
            }
            else
            {
                // nItemNum walks the day's entries and wraps around. With three entries, slots 0
                // to 9 show entries 0,1,2,0,1,2,0,1,2,0. Each day needs at least one entry,
                // because indexing an empty list at 0 throws.
                int nItemNum = 0;
                List<ContinuationLoginRewardItem> continuationLoginRewardItem = new List<ContinuationLoginRewardItem>();
                // All of the day's entries are taken here. This branch runs only when none of them
                // has ReceivedRewardNo > 0.
                continuationLoginRewardItem = Config.instance.ContinuationLoginRewardItemList.FindAll(a => a.LoginCount == i + 1);
                for (int j = 0; j < ilength; ++j)
                {
                    Transform ContinuationLoginItems = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform);
                    ContinuationLoginItems.SetParent(m_trnfCntLogin[i]);
                    ContinuationLoginItems.name = "item" + j;
                    
                    RectTransform rtContinuationLoginItems = ContinuationLoginItems.GetComponent<RectTransform>();
                    rtContinuationLoginItems.anchoredPosition3D = Vector3.zero;
                    rtContinuationLoginItems.localScale = Vector3.one;
                    
                    ContinuationLoginItems.Find("ImageEquipment").gameObject.SetActive(true);
                    ContinuationLoginItems.Find("ImageBelong").gameObject.SetActive(true);
                    ContinuationLoginItems.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + continuationLoginRewardItem[nItemNum].ItemId);
                    ContinuationLoginItems.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == continuationLoginRewardItem[nItemNum].ItemId).Grade.ToString("D2"));

                    // The count is copied into a local declared in the loop body, so the click
                    // closure keeps this slot's value. Reading
                    // continuationLoginRewardItem[nItemNum] inside the closure would instead see
                    // nItemNum's final value.
                    int nItemCount = continuationLoginRewardItem[nItemNum].Count;
                    // Only slot 0 gets click listeners, and it shows the day's first entry. Slots
                    // 1 to 9 keep whatever listeners the prefab has.
                    if(j == 0)
                    {
                        HeroItem heroItem = SetHeroItem(continuationLoginRewardItem[nItemNum].ItemId, true);
                        ContinuationLoginItems.GetComponent<Button>().onClick.RemoveAllListeners();
                    
                        ContinuationLoginItems.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            OnPlaySound("BTN");
                        });
                        ContinuationLoginItems.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            DisplayHeroItem(heroItem, nItemCount, true);
                        });
                    }

                    if (continuationLoginRewardItem[nItemNum].Count > 0)
                    {
                    ContinuationLoginItems.Find("TextCount").gameObject.SetActive(true);
                    ContinuationLoginItems.Find("TextCount").GetComponent<Text>().text = continuationLoginRewardItem[nItemNum].Count.ToString();
                    }

                    // Wraps back to 0 after the last entry. With a single entry, every slot shows
                    // entry 0.
                    if (nItemNum < continuationLoginRewardItem.Count - 1)
                        nItemNum++;
                    else
                        nItemNum = 0;
                
                }
            }
                
            //상단 Day 부분 알맞게 배치(가장 상단층)
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextDay").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_042"], i + 1);
            // 보상 가능 상태,획득 완료 상태
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/TextPossible").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_041"];
            // Only the texts of the day number, possible and completed labels are set here. None
            // of the column's objects are shown or hidden.
            m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageComplete/Text").GetComponent<Text>().text = Config.instance.Dic["A20_TXT_040"];
        }
        for (int i = 0; i < m_trnfCntLogin.Length; ++i)
        {
            m_trnfCntLogin[i] = m_trnfBg.Find("Displays/Display4/ImageDisplay/ImageItems/Item" + i + "/ImageMask/ImageItems");
        }
    }

    /// <summary>
    /// Fills the four-slot Display6 time rewards. It first collects the distinct AccessTime values
    /// into m_arrayLoginTimes, then builds each slot the same way Display4 builds its columns. It
    /// also wires the shared claim button.
    /// </summary>
    void OnCreateDisplay6DailyAccessReward()
    {
        //보상 수령시간 가져오기
        int nlength = 0;
        int nArrayLoginTimes = 0;
        // Each AccessTime is compared only with the previous value, so the list must be grouped by
        // AccessTime. For example, 10,10,30,30,60,120 gives 10,30,60,120. Because nlength starts
        // at 0, an AccessTime of 0 is never recorded. m_arrayLoginTimes needs room for every
        // distinct group.
        for (int i = 0; i < Config.instance.DailyAccessRewardList.Count; ++i)
        {
            if (nlength != Config.instance.DailyAccessRewardList[i].AccessTime)
            {
                nlength = Config.instance.DailyAccessRewardList[i].AccessTime;
                m_arrayLoginTimes[nArrayLoginTimes] = nlength;
                ++nArrayLoginTimes;
            }
        }

        // 보상 수령시간 UI Text 세팅
        for (int i = 0; i < 4; ++i)
        {
            // Reads m_arrayLoginTimes[0] to [3], so the table must supply four distinct access
            // times for all four labels to get a real time.
            m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/TextRewardTime").GetComponent<Text>().text = string.Format(Config.instance.Dic["A20_TXT_051"], m_arrayLoginTimes[i]);
        }

        //Display6의 아이템 배치 (가장 아랫층)
        m_trnfDailyLogin = new Transform[4];
        for (int i = 0; i < 4; ++i)
        {
            int ilength = 0;
            //로그인 일차에 대한 얻을 수 있는 보상이 몇가지인지 파악
            if (Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime == m_arrayLoginTimes[i] && a.ReceivedRewardNo > 0).Count > 0)
            {
                ilength = 1;
            }
            else
            {
                ilength = 10;
            }

            m_trnfDailyLogin[i] = m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageMask/ImageItems");
            if (ilength == 1) //롤링형 아이템을 하나만 있을 경우와 여러개일 경우로 판단
            {
                // The check above guarantees a match here. Find returns the first received entry
                // for this access time.
                DailyAccessReward dailyAccessRewardItem = Config.instance.DailyAccessRewardList.Find(a => a.AccessTime == m_arrayLoginTimes[i] && a.ReceivedRewardNo > 0);
                HeroItem heroItem = SetHeroItem(dailyAccessRewardItem.ItemId, true);

                Transform aLoginRewardUI = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform);

                aLoginRewardUI.SetParent(m_trnfDailyLogin[i]);
                aLoginRewardUI.name = "item0";

                RectTransform rtaLoginRewardUI = aLoginRewardUI.GetComponent<RectTransform>();
                rtaLoginRewardUI.anchoredPosition3D = Vector3.zero;
                rtaLoginRewardUI.localScale = Vector3.one;
                aLoginRewardUI.GetComponent<Button>().onClick.RemoveAllListeners();

                aLoginRewardUI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnPlaySound("BTN");
                });
                
                aLoginRewardUI.GetComponent<Button>().onClick.AddListener(() =>
                {
                    DisplayHeroItem(heroItem, dailyAccessRewardItem.Count, true);
                });

                aLoginRewardUI.Find("ImageEquipment").gameObject.SetActive(true);
                aLoginRewardUI.Find("ImageBelong").gameObject.SetActive(true);
                aLoginRewardUI.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + dailyAccessRewardItem.ItemId);
                aLoginRewardUI.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == dailyAccessRewardItem.ItemId).Grade.ToString("D2"));

                if (dailyAccessRewardItem.Count > 0)
                {
                    aLoginRewardUI.Find("TextCount").gameObject.SetActive(true);
                    aLoginRewardUI.Find("TextCount").GetComponent<Text>().text = dailyAccessRewardItem.Count.ToString();
                }

                // A received slot hides its locked overlay and time gauge and shows the completed
                // mark. The ten-slot branch leaves these three objects untouched.
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageNoInteractable").gameObject.SetActive(false);
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageTimeGauge").gameObject.SetActive(false);
                m_trnfBg.Find("Displays/Display6/ImageBackground/ImageItems/item" + i + "/ImageRewardOk").gameObject.SetActive(true);
            }
            else
            {
                int nItemNum = 0;
                List<DailyAccessReward> dailyAccessRewardItem = new List<DailyAccessReward>();
                // Every entry with this access time is taken. The list must not be empty, because
                // index 0 is read below.
                dailyAccessRewardItem = Config.instance.DailyAccessRewardList.FindAll(a => a.AccessTime == m_arrayLoginTimes[i]);
                for (int j = 0; j < ilength; ++j)
                {
                    Transform DailyAccessReward = (Transform)Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem").transform);
                                                                                                                                                                   
                    DailyAccessReward.SetParent(m_trnfDailyLogin[i]);
                    DailyAccessReward.name = "item" + j;

                    RectTransform rtDailyAccessReward = DailyAccessReward.GetComponent<RectTransform>();

                    rtDailyAccessReward.anchoredPosition3D = Vector3.zero;
                    rtDailyAccessReward.localScale = Vector3.one;
                    // The count is copied into a loop-scoped local so that slot 0's click keeps
                    // the count of the entry it shows, not the one nItemNum points to at the end.
                    int nItemCount = dailyAccessRewardItem[nItemNum].Count;
                    if (j == 0)
                    {
                        HeroItem heroItem = SetHeroItem(dailyAccessRewardItem[nItemNum].ItemId, true);
                        DailyAccessReward.GetComponent<Button>().onClick.RemoveAllListeners();
                        
                        DailyAccessReward.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            OnPlaySound("BTN");
                        });
                        
                        DailyAccessReward.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            DisplayHeroItem(heroItem, nItemCount, true);
                        });
                    }
                    DailyAccessReward.Find("ImageEquipment").gameObject.SetActive(true);
                    DailyAccessReward.Find("ImageBelong").gameObject.SetActive(true);
                    DailyAccessReward.Find("ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + dailyAccessRewardItem[nItemNum].ItemId);
                    DailyAccessReward.Find("ImageFrame").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "grd_" + Config.instance.ItemList.Find(a => a.ItemId == dailyAccessRewardItem[nItemNum].ItemId).Grade.ToString("D2"));


                    if (dailyAccessRewardItem[nItemNum].Count > 0)
                    {
                        DailyAccessReward.Find("TextCount").gameObject.SetActive(true);
                        DailyAccessReward.Find("TextCount").GetComponent<Text>().text = dailyAccessRewardItem[nItemNum].Count.ToString();
                    }
                    
                    // Same wrap as Display4: with two entries, the ten slots alternate between
                    // entry 0 and entry 1.
                    if (nItemNum < dailyAccessRewardItem.Count - 1)
                        nItemNum++;
                    else
                        nItemNum = 0;
                }
            }

            // The claim button is outside the per-slot container, yet it is rewired on each of the
            // four passes. Clearing first means that after the loop it holds exactly one sound
            // listener and one claim listener.
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().onClick.RemoveAllListeners();
            
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnPlaySound("BTN");
            });
            m_trnfBg.Find("Displays/Display6/ImageBackground/ButtonGetReward").GetComponent<Button>().onClick.AddListener(() =>
            {
                // m_nLoginTimeMin is read when the button is clicked, not when the listener is
                // added, because the lambda reaches the field through this.
                OnGetRewardItems(9, m_nLoginTimeMin);
            });
        }
    }

	/// <summary>
	/// Refreshes the notice mark before checking for Display0. The mark is therefore updated even
	/// when Display0 is absent and the rest of the method returns early.
	/// </summary>
	public void InitDisplay0()
    {
        //세팅되어 있을 시 MOTD("~" 표시) 체크

        UpdateToggleNoticeMark();

        //Display0 UI 객체들 정보 초기화
        if (m_trnfBg.Find("Displays/Display0") == null) 
            return;
		// Toggle2 shows the selected character's total purchased diamonds and Toggle3 the total
		// consumed, both thousands-grouped.
		m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle2/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.TotalPurchasedDia.ToString("#,##0");
		m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle3/ImageDia/Text").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.TotalConsumedDia.ToString("#,##0");

        //토글 메뉴 내용을 바꿀 때 발생하는 신호를 Observer Design Pattern 을 통해 받는다.
        for (int i = 0; i < 4; i++)
        {
			// toggle is declared inside the loop body, so each closure captures its own Toggle.
			// Capturing i instead would give every closure the value 4 once the loop ends.
			UnityEngine.UI.Toggle toggle = m_trnfBg.Find("Displays/Display0/ToggleTop/Toggle" + i).GetComponent<UnityEngine.UI.Toggle>();
            // RemoveAllListeners drops only listeners added from script, not ones set in the
            // inspector. Calling InitDisplay0 again therefore replaces just the closure below
            // instead of stacking copies.
            toggle.onValueChanged.RemoveAllListeners();
            // onValueChanged fires when the toggle turns on and when it turns off. The bool is
            // ignored, and OnValueChangedTopMenu gets the Toggle itself to read its state.
            toggle.onValueChanged.AddListener((bool value) =>
            {
                OnValueChangedTopMenu(toggle);
            });
        }
    }
}
