/*
 * Fills the panels of a character popup: a 3D mount preview and the mount list items with their
 * usable-content marks, the tradition (mastery) page, the stat toggles and orb sliders, and a 3D
 * preview of the player character. Two preview roots are shared across methods: m_trnfMnt and
 * m_trnfMdl each keep a camera at child 0 and at most one loaded model at child 1, and the code
 * decides whether to reload by checking child count or the model's name. Every UI element is
 * reached by a path string under m_trnfBg, so renaming a prefab child breaks the matching Find
 * call. Values come from Config.instance.SelectedPlayCharacter and the Config tables.
 * DisplayTradition and DisplayCharacterModel() both start the StartDisplayCharacterModel
 * coroutine, so the model appears on a later frame than the texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RTLService;

public partial class PopupCharacterControl : MonoBehaviour
{
	// 탈것 모델을 그려 줌 1) FOV (화각)
    private void DisplayMountModel(float fFOV)
	{
        // Child 0 of m_trnfMnt must be the camera, and child 1, if present, is the mount model
        // placed by an earlier call.
        Transform child = m_trnfMnt.GetChild(0);
        Camera camera = child.GetComponent<Camera>();
        camera.transform.localPosition = new Vector3(1.61f, 1.57f, -10f);
        camera.fieldOfView = fFOV;
        // The culling mask 32 is the bit 1 << 5, so the camera renders only layer 5; the model is
        // moved to the layer named "UI" below, and it is visible only if that name resolves to
        // layer 5.
        camera.cullingMask = 32;
        child.gameObject.SetActive(true);

        // A model is reused when its name matches the selected tier. For example, if tier 3 is
        // shown and tier 3 is asked for again, the method returns at once; if tier 5 is asked for,
        // the old model is removed and a new one is loaded.
        int nChildCount = m_trnfMnt.childCount;
        if(nChildCount > 1)
        {
            if (m_trnfMnt.GetChild(1).name == m_mountSelected.Tier.ToString())
                return;

            // DestroyImmediate removes the old model within this call, so the new instance becomes
            // child 1 right away; the deferred Destroy would leave the old one at index 1 until
            // the end of the frame.
            DestroyImmediate(m_trnfMnt.GetChild(1).gameObject);
        }

        Transform trnfRes = Resources.Load("Mount/Mount_Tier" + m_mountSelected.Tier.ToString("D2"), typeof(Transform)) as Transform;
        Transform trnfMnt = Transform.Instantiate(trnfRes, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
        trnfMnt.name = m_mountSelected.Tier.ToString();
        // SetParent keeps the world transform, so the local rotation, position and scale are set
        // after parenting to place the model relative to the mount root.
        trnfMnt.SetParent(m_trnfMnt);                                                       // 계층으로 만들어줌
        trnfMnt.localEulerAngles = new Vector3(270, 270, 0);                                // 회전
        trnfMnt.localPosition = new Vector3(0.0f, -0.2f, 0.0f);                             // 위치
        trnfMnt.localScale = new Vector3(0.75f, 0.75f, 0.75f);                              // 크기
        trnfMnt.gameObject.layer = LayerMask.NameToLayer("UI");                             // 레이어 설정
        // GetComponentsInChildren returns the root and its active descendants, so every active
        // part of the model ends up on the "UI" layer for the camera's mask.
        Transform[] trnfArr = trnfMnt.GetComponentsInChildren<Transform>();
        foreach (Transform trnfChild in trnfArr) 
        {
            trnfChild.gameObject.layer = LayerMask.NameToLayer("UI");                       // 자식들에게까지 레이어 설정
        }
    }

	// 탈것에 대한 ui정보 갱신
    private void DisplayMountItemInfo(Transform trnf, MountTier mount)
	{
		// 탈것명+탈것레벨
        string strLevel = (mount == Config.instance.SelectedPlayCharacter.MountTier) ?
            string.Format(Config.instance.Dic["A02_TXT_131"], Config.instance.SelectedPlayCharacter.MountLevel) : string.Empty;
        // The level suffix is added only for the mount that is the character's current MountTier;
        // other mounts show the bare name. The lines that follow dim tiers above the equipped tier
        // id (equipped 3 dims 4 and up), show the check mark only on the equipped tier, and
        // rebuild the content marks.
        trnf.Find("Image/Text").GetComponent<Text>().text = mount.Name + strLevel;
        
        // 비활성화용 이미지
        trnf.Find("ItemBg/ImageDim").gameObject.SetActive(mount.Tier > Config.instance.SelectedPlayCharacter.MountTierId);
        
        // 해당 탈것 이미지
        trnf.Find("ItemBg/ImageItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "mount_" + mount.Tier.ToString("00"));

        // 장착중인 탈것일 때 체크
        trnf.Find("ImageCheck").gameObject.SetActive(Config.instance.SelectedPlayCharacter.MountTierId == mount.Tier);

        // 사용가능한 콘텐츠에 대한 마크
        CreateFlyContentsMark(trnf.Find("FlyContents"), mount);
    }

    // 사용가능한 컨텐츠에 대한 마크 생성
    private void CreateFlyContentsMark(Transform trnfParent, MountTier mountTier)
    {
        // Existing mark objects under trnfParent are reused by position before new ones are
        // created, so the panel can be refreshed for another mount without piling up children.
        Transform trnfContentMark = null;
        Dictionary<string, bool> dicContents = new Dictionary<string, bool>();
        dicContents = mountTier.GetUsableContents();

        // Only entries whose value is true get a mark; nIdx counts the marks placed so far and is
        // also the child index the next mark uses.
        Dictionary<string, bool>.Enumerator etor = dicContents.GetEnumerator();
        int nIdx = 0;
        while (etor.MoveNext())
        {
            KeyValuePair<string, bool> kvp = etor.Current;
            if(kvp.Value == true)
            {
                // When there is already a child at position nIdx it is recycled; otherwise a new
                // "FlyContent" prefab is loaded from the "gui_popupcharacter" bundle.
                if (trnfParent.childCount > nIdx)
                    trnfContentMark = trnfParent.GetChild(nIdx);
                else
                {
                    trnfContentMark = GameObject.Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "FlyContent")).transform;
                    trnfContentMark.SetParent(trnfParent);
                    // After SetParent the mark keeps its world placement and scale, so they are
                    // reset to zero and one to fit the parent's layout.
                    trnfContentMark.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    trnfContentMark.GetComponent<RectTransform>().localScale = Vector3.one;
                }

                AssembleContentMark(trnfContentMark, kvp.Key);
                // A recycled mark may have been hidden by the loop below on an earlier pass, so it
                // is switched back on here.
                trnfContentMark.gameObject.SetActive(true);
                nIdx++;
            }

            // This runs after every dictionary entry and hides all children from nIdx onward. For
            // example, if the previous mount showed three marks and the new one has one true
            // entry, child 0 is reused and children 1 and 2 are hidden. If the dictionary has no
            // entries, the while body never runs and nothing is hidden.
            for(int i = nIdx; i < trnfParent.childCount; i++)
            {
                trnfParent.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private void AssembleContentMark(Transform trnfMark, string contentName)
    {
        // The sprite name is built from the content key: a key K loads "ico_contents_" + K from
        // the "gui_popupcharacter" bundle.
        trnfMark.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupcharacter", "ico_contents_" + contentName);
    }

    void ActivationMountCamera(bool bActivation)
    {
        // The mount camera is switched on and off through its GameObject, and child 0 must hold a
        // Camera.
        m_trnfMnt.GetChild(0).GetComponent<Camera>().gameObject.SetActive(bActivation);
    }

    // 비행가능 콘텐츠 목록에 활성화, 비활성화
    void ActivationFlyContentsListBg(bool bActivation)
    {
        // The content list and the 3D mount view are shown one at a time: opening the list turns
        // the mount camera off, and closing it turns the camera back on.
        Transform trnfFlyContentListBg = m_trnfBg.Find("Display5/ImageCenterBackground/FlyContents/ContentListBg");
        trnfFlyContentListBg.gameObject.SetActive(bActivation);

        ActivationMountCamera(!bActivation);
    }

    private void OnClickMountHandler()
    {
        // The clicked object is read from the EventSystem, so this handler works only when the
        // clicked button is the current selection.
        GameObject goSelected = EventSystem.current.currentSelectedGameObject;

        // Item names must look like "prefix:id", as in "FlightItem:4", which gives 4. A name
        // without a colon throws IndexOutOfRangeException, and a part that is not a number throws
        // FormatException.
        int tierId = int.Parse(goSelected.name.Split(':')[1]);

        // Clicks are ignored until some mount has been selected and when the clicked tier is
        // already the selected one, so the preview is not rebuilt needlessly.
        if (m_mountSelected == null || m_mountSelected.Tier == tierId)
            return;

        // Every highlight is cleared before the clicked item's ImageSelected is turned on, so only
        // one item shows as selected.
        OffToggle();
        SetUnSelectAll();
        goSelected.transform.Find("ImageSelected").gameObject.SetActive(true);

        // 탈것 티어id 정보 
        m_mountSelected = Config.instance.MountTierList.Find(match => match.Tier == tierId);        
        // m_mountSelected now holds the tier found by id, which is null if MountTierList has no
        // match, and DisplayMountInfo redraws from it.
        DisplayMountInfo();


    }

    private void SetUnSelectAll()
    {
        // Every child of this Content node must have an "ImageSelected" child, or the loop throws
        // a NullReferenceException.
        Transform trnfContent = m_trnfBg.Find("Display5/ImageCondition/Scroll View/Viewport/Content");
        for (int i = 0; i < trnfContent.childCount; i++)
        {
            trnfContent.GetChild(i).Find("ImageSelected").gameObject.SetActive(false);
        }
    }

    private void DeleteAllFlightItem()
    {
        // The destroyed items stay under Content until the end of the frame, so items created in
        // the same frame sit after them, and a Find by name can still return an old item.
        Transform trnfContent = m_trnfBg.Find("Display5/ImageCondition/Scroll View/Viewport/Content");
        int nChildCount = trnfContent.childCount;

        // The count is taken once and child i is destroyed each pass; Destroy is deferred to the
        // end of the frame, so the indexes stay stable and the children stay in the hierarchy
        // until then.
        for (int i = 0; i < nChildCount; i++)
        {
            Destroy(trnfContent.GetChild(i).gameObject);
        }
    }
    
    private void SetSelectByMoundId(int nMoundId)
    {
        // The item is looked up by its "FlightItem:id" name; an id with no item is skipped and not
        // highlighted.
        Transform trnf = GetFlightItem(nMoundId);
        if (trnf != null)
            trnf.Find("ImageSelected").gameObject.SetActive(true);

        // OffToggle is called only when the highlighted id differs from the mount the character
        // has equipped.
        if (nMoundId != Config.instance.SelectedPlayCharacter.MountTierId)
            OffToggle();
    }

    private Transform GetFlightItem(int nMoundId)
    {
        Transform trnfContent = m_trnfBg.Find("Display5/ImageCondition/Scroll View/Viewport/Content");
        // Transform.Find matches the direct child's name exactly, so id 7 looks for "FlightItem:7"
        // and returns null when there is none.
        Transform trnfItem = trnfContent.Find("FlightItem:" + nMoundId.ToString());
        return trnfItem;
    }

    #region [[ Inventory ]]
    // 인벤토리를 갱신 시킴 : 인자값 => (변경된 슬롯들 번호)
    public void RefreshInventory(List<int> changedSlotNoList)
    {
        // Updates are skipped while the inventory is closed. With an empty list, only the resource
        // display is updated.
        if (m_bInvenOpened)
        {
            for (int i = 0; i < changedSlotNoList.Count; i++)
            {
                UpdateInventorySlot(changedSlotNoList[i]);
            }
            UpdateResources();
        }
    }
    #endregion

    #region [[ Dimension 4 : Tradition ]]
    
    // 숙련도 정보를 보여줌
    private void DisplayTradition()
    {
        // The current tradition is found by id, which is null if no entry matches. The checks
        // below compare ids with TraditionList.Count - 1, so the ids are expected to run 0, 1, 2
        // and so on in step with the list.
        Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);

        Transform trnfLevel = m_trnfBg.Find("Display4/ImageCenterBackground/ImageLevel/ImageLevelLimit/LevelLimit");
        // Below the top tier, the level range is (id + 1) * 100 to (id + 2) * 100; tradition 2
        // shows 300 and 400. At the top tier the A03_TXT_237 text is shown at font size 30.
        if (Config.instance.SelectedPlayCharacter.Tradition < Config.instance.TraditionList.Count - 1)
            trnfLevel.GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_360"], ((tradition.TraditionId + 1) * 100), (tradition.TraditionId + 2) * 100);
        else
        {
            trnfLevel.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_237"];
            trnfLevel.GetComponent<Text>().fontSize = 30;
        }

        m_trnfBg.Find("Display4/ImageCenterBackground/ImageCharacterName/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_001"], m_character.TotalLevel, RTL.Convert(m_character.Name, RTL.NumberFormat.Arabic));
        m_trnfBg.Find("Display4/ImageCenterBackground/ImageBattlePoint/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_002"], m_character.BattlePower);
        
        Transform trnfBuffList = m_trnfBg.Find("Display4/ImageBuff/BuffList");
        List<TraditionBuff> traditionBuffList = tradition.GetTraditionListByHeroId(Config.instance.SelectedPlayCharacter.CharacterId);

        for (int i = 0; i < traditionBuffList.Count; i++)
        {
            Transform trnfBuff = trnfBuffList.Find("TextBuff" + i);
            trnfBuff.GetComponent<Text>().text = traditionBuffList[i].Name;

            // Below the top tier, TextNxt shows the raw gain to the next tier: a current value of
            // 120 and a next value of 150 show "30". The next tier's list must be in the same
            // order and at least as long as the current list.
            if (tradition.TraditionId < Config.instance.TraditionList.Count - 1)
            {
                Tradition nextTradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition + 1);
                List<TraditionBuff> nextTraditionBuffList = nextTradition.GetTraditionListByHeroId(Config.instance.SelectedPlayCharacter.CharacterId);
                trnfBuff.Find("Image/TextCur").GetComponent<Text>().text = Config.instance.FormatAttributeValue(traditionBuffList[i].AttrId, traditionBuffList[i].Value);
                trnfBuff.Find("Image/TextNxt").GetComponent<Text>().text = (nextTraditionBuffList[i].Value - traditionBuffList[i].Value).ToString();
            }
            else
            {
                trnfBuff.Find("Image/TextCur").GetComponent<Text>().text = Config.instance.FormatAttributeValue(traditionBuffList[i].AttrId, traditionBuffList[i].Value);
                // At the top tier, the arrow image and the next-value text are hidden, and only
                // the current value remains.
                trnfBuff.Find("Image/Image").gameObject.SetActive(false);
                trnfBuff.Find("Image/TextNxt").gameObject.SetActive(false);
            }
        }

        Transform trnfBuffFp = trnfBuffList.Find("TextBuff6");
        trnfBuffFp.GetComponent<Text>().text = Config.instance.Dic["A03_TXT_282"];

        // This check uses the id of the last list entry rather than Count - 1; both give the same
        // result when ids match list positions.
        if (tradition.TraditionId < Config.instance.TraditionList[Config.instance.TraditionList.Count - 1].TraditionId)
        {
            Tradition nextTradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition + 1);
            // "#,##0" adds group separators under the current culture: 12000 shows as "12,000",
            // and a next MaxFP of 15000 gives a gain of "3,000".
            trnfBuffFp.Find("Image/TextCur").GetComponent<Text>().text = tradition.MaxFP.ToString("#,##0");
            trnfBuffFp.Find("Image/TextNxt").GetComponent<Text>().text = (nextTradition.MaxFP - tradition.MaxFP).ToString("#,##0");
        }
        else
        {
            trnfBuffFp.Find("Image/TextCur").GetComponent<Text>().text = tradition.MaxFP.ToString("#,##0");
            trnfBuffFp.Find("Image/Image").gameObject.SetActive(false);
            trnfBuffFp.Find("Image/TextNxt").gameObject.SetActive(false);
        }

        // The requirement panel shows the level, gold and magic powder needed for the next tier,
        // and the acquire button can be pressed only below the top tier.
        Transform trnfCondition = m_trnfBg.Find("Display4/ImageCondition");

        if (Config.instance.SelectedPlayCharacter.Tradition < Config.instance.TraditionList.Count - 1)
        {
            // The required level is (id + 1) * 100, so tradition 2 needs 300.
            trnfCondition.Find("TextReqLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_229"], ((tradition.TraditionId + 1) * 100));

            // The color tag is Unity rich text, and an amount the character cannot afford is
            // wrapped in red. For example, with 500 gold and 1000 required, the label is
            // "<color=#FF0000>1,000</color>".
            string color = "<color={0}>{1}</color>";
            string red = "#FF0000";

            if (Config.instance.SelectedPlayCharacter.TotalGold >= tradition.RequiredGold)
                trnfCondition.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = tradition.RequiredGold.ToString("#,##0");
            else
                trnfCondition.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = string.Format(color, red, tradition.RequiredGold.ToString("#,##0"));

            if (Config.instance.SelectedPlayCharacter.MagicPowder >= tradition.RequiredMagicPowder)
                trnfCondition.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = tradition.RequiredMagicPowder.ToString("#,##0");
            else
                trnfCondition.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = string.Format(color, red, tradition.RequiredMagicPowder.ToString("#,##0"));

            m_trnfBg.Find("Display4/ButtonTradition").GetComponent<Button>().interactable = true;
        }
        else
        {
            // At the top tier the level is last id * 100 + 100 (id 4 gives 500), and both costs
            // show "0".
            trnfCondition.Find("TextReqLvl/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_229"], (Config.instance.TraditionList[Config.instance.TraditionList.Count - 1].TraditionId * 100 + 100));
            trnfCondition.Find("TextReqRes/ImageGold/Text").GetComponent<Text>().text = "0";
            trnfCondition.Find("TextReqRes/ImageMagic/Text").GetComponent<Text>().text = "0";

            m_trnfBg.Find("Display4/ButtonTradition").GetComponent<Button>().interactable = false;
        }

        // The character preview is drawn with viewport y -0.05 and field of view 21, loading the
        // model asynchronously if it is not present.
        StartCoroutine(StartDisplayCharacterModel(-0.05f, 21, -0.26f));
    }

    // 조건에 따른 숙력도 재련 요청
    public void OnAcquireTradition()
    {
        AcquireTradition();
    }

    // 숙력도 재련에 따른 UI 갱신
    public void UpdateAcquireTradition()
    {
        // The popup controller is set up first, then the tradition page is redrawn with the new
        // tier, and only then is the result popup opened through m_popCharcPopupCtrl.
        this.InstantiatePopCharcPopupCtrl(false);
        this.DisplayTradition();
        this.m_popCharcPopupCtrl.OpenTraditionResult();
    }
    #endregion

    // 선택된 메뉴 선택하기
    public void SelectLeftMenu(int nIdx)
    {
        // m_nDv is stored before the toggle is switched on, so anything reacting to the toggle
        // change can already read the new index.
        m_nDv = nIdx;
        m_trnfBg.Find("Toggles/Toggle" + nIdx).GetComponent<Toggle>().isOn = true;
    }

    #region [[ Dimension 0 : Attributes and battle stats ]]
    
    // 능력치 캐릭터 디스플레이
    public void DisplayStatCharacter()
    {
		// The model coroutine is started first, then the attribute panel is filled, and toggle 0
		// is selected.
		DisplayCharacterModel();
        
        DisplayStatCharacterAttributes();
        SelectStatCharacterToggle(0);
    }

    // 능력치 캐릭터의 토글 선택
    public void SelectStatCharacterToggle(int nIdx)
    {
        m_trnfBg.Find("Display0/Toggles/Toggle" + nIdx).GetComponent<Toggle>().isOn = true;
    }

    // 능력치 캐릭터 토글 변경 처리
    public void OnValueChangedStatToggle(Toggle toggle)
    {
        int nSelectIdx = 0;
        Text text = toggle.transform.Find("Label").GetComponent<Text>();

        if (toggle.isOn)
        {
            // The index is the last character of the toggle's name: "Toggle2" gives 2. Only
            // indices 0 to 9 can be read this way.
            nSelectIdx = int.Parse(toggle.name.Substring(toggle.name.Length - 1));
            text.fontSize = 33;
            text.color = new Color32(109, 60, 30, 255);
            text.GetComponent<Outline>().enabled = true;

            // Index 0 shows attributes and index 1 shows stats; any other index shows the orb
            // panel. Each branch hides the other two panels.
            if (nSelectIdx == 0)
            {
                m_trnfBg.Find("Display0/DisplayAttr").gameObject.SetActive(true);
                m_trnfBg.Find("Display0/DisplayStat").gameObject.SetActive(false);
                m_trnfBg.Find("Display0/DisplayOrb").gameObject.SetActive(false);
                DisplayStatCharacterAttributes();
            }
            else if (nSelectIdx == 1)
            {
                m_trnfBg.Find("Display0/DisplayAttr").gameObject.SetActive(false);
                m_trnfBg.Find("Display0/DisplayStat").gameObject.SetActive(true);
                m_trnfBg.Find("Display0/DisplayOrb").gameObject.SetActive(false);
                DisplayStatCharacterStats();
            }
            else
            {
                m_trnfBg.Find("Display0/DisplayAttr").gameObject.SetActive(false);
                m_trnfBg.Find("Display0/DisplayStat").gameObject.SetActive(false);
                m_trnfBg.Find("Display0/DisplayOrb").gameObject.SetActive(true);

                DisplayStatOrb();
            }
        }
        else
        {
            // A toggle that turns off keeps the same font size but uses a lighter color and no
            // outline.
            text.fontSize = 33;
            text.color = new Color32(239, 183, 110, 255);
            text.GetComponent<Outline>().enabled = false;
        }
    }

    // 구슬 정보 갱신
    public void DisplayStatOrb()
    {
        Transform trnfOrbBg = m_trnfBg.Find("Display0/DisplayOrb/ImageBackground");
        Tradition tradition = Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition);

        Transform trnfStrength = trnfOrbBg.Find("ImageStrength");
        Slider slider = trnfStrength.Find("Slider").GetComponent<Slider>();
        // Multiplying by 1.0f makes the division floating-point: 30 strength with a limit of 100
        // gives 0.3 and not 0. A limit of 0 gives Infinity or NaN and throws no exception.
        slider.value = Config.instance.SelectedPlayCharacter.Strength * 1.0f / tradition.MarbleStatLimit;
        slider.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}", Config.instance.SelectedPlayCharacter.Strength, tradition.MarbleStatLimit);

        Transform trnfAgility = trnfOrbBg.Find("ImageAgility");
        slider = trnfAgility.Find("Slider").GetComponent<Slider>();
        slider.value = Config.instance.SelectedPlayCharacter.Agility * 1.0f / tradition.MarbleStatLimit;
        slider.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}", Config.instance.SelectedPlayCharacter.Agility, tradition.MarbleStatLimit);

        Transform trnfStemina = trnfOrbBg.Find("ImageStemina");
        slider = trnfStemina.Find("Slider").GetComponent<Slider>();
        slider.value = Config.instance.SelectedPlayCharacter.Stamina * 1.0f / tradition.MarbleStatLimit;
        slider.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}", Config.instance.SelectedPlayCharacter.Stamina, tradition.MarbleStatLimit);

        Transform trnfIntel = trnfOrbBg.Find("ImageIntelligence");
        slider = trnfIntel.Find("Slider").GetComponent<Slider>();
        slider.value = Config.instance.SelectedPlayCharacter.Intelligence * 1.0f / tradition.MarbleStatLimit;
        slider.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}/{1}", Config.instance.SelectedPlayCharacter.Intelligence, tradition.MarbleStatLimit);
    }

    #endregion

    #region [[ Character Model ]]

    // 1) Panel의 좌우상하위치, 2) FOV (화각)
    public void DisplayCharacterModel(float rectY, float fFOV)
    {
        // The camera at child 0 of m_trnfMdl is positioned and tilted, and a viewport x of -0.26
        // shifts the picture to the left.
        Transform child = m_trnfMdl.GetChild(0);
        Camera camera = child.GetComponent<Camera>();
        camera.transform.localPosition = new Vector3(0f, 2.9f, -10.0f);
        camera.transform.localEulerAngles = new Vector3(10f, 0f, 0f);
        camera.rect = new Rect(-0.26f, rectY, 1.0f, 1.0f);
        camera.fieldOfView = fFOV;
		       

		int nChildCount = m_trnfMdl.childCount;
        // The model is loaded only when the camera is the sole child. If a model already exists,
        // it is kept as it is and its equipment is not reapplied.
        if (nChildCount == 1)
        {
            Character character = Config.instance.SelectedPlayCharacter;

            // The "0#" format pads to two digits, so ParentHeroId 3 loads "Characters/Player03"
            // and 12 loads "Characters/Player12".
            Transform trnfRes = Resources.Load("Characters/Player" + character.ParentHeroId.ToString("0#"), typeof(Transform)) as Transform;
            Transform trnfObj = Transform.Instantiate(trnfRes, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as Transform;
            trnfObj.name = "Player" + character.ParentHeroId.ToString("0#");
            trnfObj.SetParent(m_trnfMdl);
			trnfObj.localEulerAngles = new Vector3 (0, 180, 0);
            trnfObj.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            trnfObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            SwitchEquipment switcher = trnfObj.GetComponent<SwitchEquipment>();
            switcher.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
            // A costume is shown only when the character has a costume id above 0 and
            // CostumeVisible is true. Otherwise the switcher is initialised with the gear list,
            // any costume is removed, and each equipped gear is applied with its slot, id and
            // enchant level.
            if (Config.instance.SelectedPlayCharacter.CostumeId > 0 && Config.instance.SelectedPlayCharacter.CostumeVisible == true)
            {
                switcher.SetCharacterIdx(character.CharacterId);
                switcher.SetCostume(Config.instance.SelectedPlayCharacter.CostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
            }
            else
            {
                switcher.Init(character.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
                switcher.RemoveCostume();

                for (int i = 0; i < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; i++)
                {
                    EquippedHeroGear equippedGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[i];
                    switcher.ChangeEquipment(equippedGear.SlotId, equippedGear.HeroGear.GearId, equippedGear.HeroGear.EnchantLevel);
                }
            }
        }

        // The preview camera is switched on only after the model and its equipment are in place.
        m_trnfMdl.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// In this asynchronous version, a missing model is loaded with LoadAsync, and yield return req
    /// resumes once the asset has loaded. An existing model at child 1 is reused but still gets its
    /// equipment reapplied.
    /// </summary>
    private IEnumerator StartDisplayCharacterModel(float rectY, float fFOV, float rectX = -0.26f) {
        Debug.Log("StartDisplayCharacterModel");
        Transform child = this.m_trnfMdl.GetChild(0);
        Camera comp = child.GetComponent<Camera>();
        comp.transform.localPosition = new Vector3(0.0f, 2.9f, -10f);
        comp.transform.localEulerAngles = new Vector3(10f, 0.0f, 0.0f);
        comp.rect = new Rect(rectX, rectY, 1f, 1f);
        comp.fieldOfView = fFOV;
        int childCount = this.m_trnfMdl.childCount;
        Character selectedPlayCharacter = Config.instance.SelectedPlayCharacter;
        Transform character1;
        if (childCount == 1) {
            ResourceRequest req = Resources.LoadAsync("Characters/Player" + selectedPlayCharacter.ParentHeroId.ToString("0#"));
            yield return req;
            character1 = Transform.Instantiate<GameObject>(req.asset as GameObject).transform;
            character1.name = "Player" + selectedPlayCharacter.ParentHeroId.ToString("0#");
            character1.SetParent(this.m_trnfMdl);
            character1.localEulerAngles = new Vector3(0.0f, 180f, 0.0f);
            character1.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            character1.localScale = new Vector3(1f, 1f, 1f);
        }
        else
            character1 = this.m_trnfMdl.GetChild(1);
        SwitchEquipment component = character1.GetComponent<SwitchEquipment>();
        component.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
        // The costume choice here depends on m_nSelectedCostumeId alone, not on the character's
        // CostumeId and CostumeVisible.
        if (this.m_nSelectedCostumeId > 0) {
            component.SetCharacterIdx(selectedPlayCharacter.CharacterId);
            component.SetCostume(this.m_nSelectedCostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        }
        else {
            component.Init(selectedPlayCharacter.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
            component.RemoveCostume();
            for (int n = 0; n < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++n) {
                EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[n];
                component.ChangeEquipment(equippedHeroGear.SlotId, equippedHeroGear.HeroGear.GearId, equippedHeroGear.HeroGear.EnchantLevel);
            }
        }
        // The camera is switched on one frame after the equipment calls.
        yield return null;
        this.m_trnfMdl.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// This always instantiates a new model under m_trnfMdl without checking whether one already
    /// exists. The load is synchronous, and equipment is applied one frame later using the same
    /// costume rule as DisplayCharacterModel(float, float).
    /// </summary>
    private IEnumerator StartLoadPlayer() {
        Character selectedPlayCharacter = Config.instance.SelectedPlayCharacter;
        Transform trnfPref = Resources.Load("Characters/Player" + selectedPlayCharacter.ParentHeroId.ToString("0#"), typeof(Transform)) as Transform;
        Transform trnf = Transform.Instantiate<Transform>(trnfPref, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        trnf.name = "Player" + selectedPlayCharacter.ParentHeroId.ToString("0#");
        trnf.SetParent(this.m_trnfMdl);
        trnf.localEulerAngles = new Vector3(0.0f, 180f, 0.0f);
        trnf.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        trnf.localScale = new Vector3(1f, 1f, 1f);
        yield return null;
        SwitchEquipment component = trnf.GetComponent<SwitchEquipment>();
        component.SetBroom(false, Config.instance.SelectedPlayCharacter.MountTierId);
        if (Config.instance.SelectedPlayCharacter.CostumeId > 0 && Config.instance.SelectedPlayCharacter.CostumeVisible) {
            component.SetCharacterIdx(selectedPlayCharacter.CharacterId);
            component.SetCostume(Config.instance.SelectedPlayCharacter.CostumeId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
        }
        else {
            component.Init(selectedPlayCharacter.CharacterId, Config.instance.SelectedPlayCharacter.EquippedHeroGearList);
            component.RemoveCostume();
            for (int n = 0; n < Config.instance.SelectedPlayCharacter.EquippedHeroGearList.Count; ++n) {
                EquippedHeroGear equippedHeroGear = Config.instance.SelectedPlayCharacter.EquippedHeroGearList[n];
                component.ChangeEquipment(equippedHeroGear.SlotId, equippedHeroGear.HeroGear.GearId, equippedHeroGear.HeroGear.EnchantLevel);
            }
        }
    }

    public void DisplayCharacterModel()
    {
        // The model is drawn with viewport y 0 and field of view 23. Since that runs as a
        // coroutine, the labels below are filled before the model appears.
        StartCoroutine(StartDisplayCharacterModel(0f, 23, -0.26f));
		
		// The job name comes from the default character whose CharacterId matches; no match leaves
		// defchar null, and reading defchar.Name then throws.
		DefaultCharacter defchar = Config.instance.DefaultCharacterList.Find(id => id.CharacterId == this.m_character.CharacterId);

        // 캐릭터명
		m_trnfBg.Find("Display0/ImageCenterBackground/ImageCharacterName/Text").GetComponent<Text>().text = RTL.Convert(this.m_character.Name, RTL.NumberFormat.Arabic);

        // 전투력
        m_trnfBg.Find("Display0/ImageCenterBackground/ImageBattlePoint/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_002"], m_character.BattlePower);

        // 레벨
        m_trnfBg.Find("Display0/ImageCenterBackground/ImageLvl/Image/TextVal").GetComponent<Text>().text = this.m_character.TotalLevel.ToString();

        // PK
        m_trnfBg.Find("Display0/ImageCenterBackground/ImagePK/Image/TextVal").GetComponent<Text>().text = this.m_character.PkPoint.ToString();

        // 직업
        m_trnfBg.Find("Display0/ImageCenterBackground/ImageJob/Image/TextVal").GetComponent<Text>().text = defchar.Name;           // 직업

        // 길드
        if(m_character.Guild == null)
            m_trnfBg.Find("Display0/ImageCenterBackground/ImageGuild/Image/TextVal").GetComponent<Text>().text = "";
        else
            m_trnfBg.Find("Display0/ImageCenterBackground/ImageGuild/Image/TextVal").GetComponent<Text>().text = RTL.Convert(m_character.Guild.Name, RTL.NumberFormat.Arabic);                     //길드
    }
	#endregion
}
