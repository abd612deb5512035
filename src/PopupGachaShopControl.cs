using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;
using System.Collections.Generic;
using System;
using ClientCommon;
using ClientCommon.PacketData;
using LitJson;
using UnityEngine.EventSystems;

public partial class PopupGachaShopControl : MonoBehaviour {
    private Character _character;
    private Animator _gachaAnimator1x;
    private Animator _gachaAnimator10x;
    private GameObject _gachaEffect;
    private GameObject _prefabInventorySlot;
    private GameObject _prefabOptionText;
    private GameObject _prefabPetSlot;
    private GameUI _gameUI;
    private InventorySlot _selectedInventorySlot;
    private PDAccountHeroPetEx[] _pickPetList;
    private PDAccountHeroGearEx[] _pickProductList;
    private PDPickWarehouseSlot[] _pickWarehouseList;
    private PopupCharacterPopupControl _popupCharacterCtrl;
    private ScrollSnap _snapInventory;
    private ScrollSnap _snapWarehouse;
    private Toggle _selectedToggle;
    private Transform _panelBackground;
    private Transform _panelEquipmentInfo;
    private Transform _panelInputNumber;
    private Transform _panelItemBox;
    private Transform _panelPetInfo;
    private Transform m_trPopupGachaDetail;
    private Text m_textItemFreeState;
    private Text m_textPetFreeState;
    private bool _isItemWithdrawAuto = true;
    private bool _isPetWithdrawAuto = true;
    private bool _isReceive = true;
    private bool _isTutorial;
    private bool _isDisplayItemTimer;
    private bool _isDisplayPetTimer;
    private bool _isMoveItem;
    private bool _isPick1x;
    private bool[] _isInitPagesItemInventory = new bool[5]; // 아이템 가방 페이지
    private bool[] _isInitPagesItemWarehouse;               // 아이템 창고 페이지
    private bool[] _isInitPagesPetInventory = new bool[6];  // 탈것 가방 페이지
    private bool[] _isInitPagesPetWarehouse = new bool[6];  // 탈것 창고 페이지
    private int _countItem;
    private int _index;
    private int _indexGear;
    private int _pageItemInventory = -1;
    private int _pageItemWarehouse = -1;
    private int _pagePetInventory = -1;
    private int _pagePetWarehouse = -1;
    private int _pickMethodItem = -1;
    private int _pickMethodPet = -1;
    private int m_nGachaCategoryIndex = -1;

    public bool IsPick1X { set { _isPick1x = value; } get { return _isPick1x; } }
    public bool IsReceive { set { _isReceive = value; } get { return _isReceive; } }
    private string _beforeBGM;
    private float m_fTime;
    private Color32 GetGradeColor32(int nGrade) {
        Color32 color32 = new Color32(255, 255, 255, 255);
        switch (nGrade) {
            case 1: { color32 = new Color32(255, 255, 255, 255); break; }
            case 2: { color32 = new Color32(116, 229, 33, 255); break; }
            case 3: { color32 = new Color32(16, 213, 255, 255); break; }
            case 4: { color32 = new Color32(252, 41, 255, 255); break; }
        } return color32;
    }

    // Hero gear 패킷 설정
    private HeroGear SetHeroGear(PDAccountHeroGearEx heroGearEx) {
        HeroGear heroGear = new HeroGear {
            AccountHeroGearId = heroGearEx.id.ToString(), GearId = heroGearEx.gearId, Grade = heroGearEx.grade, Owned = heroGearEx.owned, Identified = heroGearEx.identified, EnchantLevel = heroGearEx.enchantLevel,
            ElementalId = heroGearEx.elemental, ElementalLevel = heroGearEx.elementalLevel, SocketCount = heroGearEx.sockets.Length, Strength = heroGearEx.strength, Agility = heroGearEx.agility, Stamina = heroGearEx.stamina,
            Intelligence = heroGearEx.intelligence, MaxHp = heroGearEx.maxHP, MaxMp = heroGearEx.maxMP, PhysicalOffense = heroGearEx.physicalOffense, MagicalOffense = heroGearEx.magicalOffense,
            PhysicalDefense = heroGearEx.physicalDefense, MagicalDefense = heroGearEx.magicalDefense, Accuracy = heroGearEx.accuracy, Dodge = heroGearEx.dodge, Critical = heroGearEx.critical, Block = heroGearEx.block,
            AttackSpeed = heroGearEx.attackSpeed, MoveSpeed = heroGearEx.moveSpeed, EquipRequirementIgnored = heroGearEx.equipRequirementIgnored, PhysicalOffenseAmp = heroGearEx.physicalOffenseAmp, MagicalOffenseAmp = heroGearEx.magicalOffenseAmp,
            PhysicalDefenseAmp = heroGearEx.physicalDefenseAmp, MagicalDefenseAmp = heroGearEx.magicalDefenseAmp, HpAmp = heroGearEx.hpAmp,
            OptStrength = heroGearEx.optStrength, OptAgility = heroGearEx.optAgility, OptIntelligence = heroGearEx.optIntelligence, OptStamina = heroGearEx.optStamina, OptMaxHp = heroGearEx.optMaxHP, OptMaxMp = heroGearEx.optMaxMP,
            OptPhysicalOffense = heroGearEx.optPhysicalOffense, OptMagicalOffense = heroGearEx.optMagicalOffense, OptPhysicalDefense = heroGearEx.optPhysicalDefense, OptMagicalDefense = heroGearEx.optMagicalDefense, OptAccuracy = heroGearEx.optAccuracy,
            OptDodge = heroGearEx.optDodge, OptCritical = heroGearEx.optCritical, OptBlock = heroGearEx.optBlock, OptAttackSpeed = heroGearEx.optAttackSpeed, OptMoveSpeed = heroGearEx.optMoveSpeed, OptPhysicalOffenseAmp = heroGearEx.optPhysicalOffenseAmp,
            OptMagicalOffenseAmp = heroGearEx.optMagicalOffenseAmp, OptHpAmp = heroGearEx.optHPAmp, OptMpAmp = heroGearEx.optMPAmp, OptHpPerSecond = heroGearEx.optHPPerSecond, OptMpPerSecond = heroGearEx.optMPPerSecond,
            OptHpPerHit = heroGearEx.optHPPerHit, OptMpPerHit = heroGearEx.optMPPerHit, OptAddDamage = heroGearEx.optAdditionalDamage, OptDamageReduction = heroGearEx.optDamageReduction, OptDamageReflex = heroGearEx.optDamageReflection,
            OptAllStat = heroGearEx.optAllStat, OptPhysicalDefenseAmp = heroGearEx.optPhysicalDefenseAmp, OptMagicalDefenseAmp = heroGearEx.optMagicalDefenseAmp, BlessStrength = heroGearEx.blessingStrength, BlessAgility = heroGearEx.blessingAgility,
            BlessIntelligence = heroGearEx.blessingIntelligence, BlessStamina = heroGearEx.blessingStamina, BlessCritical = heroGearEx.blessingCritical, SkillDegree = heroGearEx.skillDegree, AttrEnchantLevel = heroGearEx.attrEnchantLevel
        };

        for (var i = 0; i < heroGearEx.runes.Length; i++)
            heroGear.HeroGearRuneList.Add(new HeroGearRune(heroGearEx.id.ToString(), heroGearEx.runes[i].id, heroGearEx.runes[i].value));

        return heroGear;
    }

    // Hero item 패킷 설정
    private HeroItem SetHeroItem(int itemID, bool isOwn = false) {
        return new HeroItem { ItemId = itemID, Owned = isOwn };
    }

    // Hero pet 패킷 설정
    private HeroPet CreateHeroPet(PDAccountHeroPetEx pet) {
        return new HeroPet(Config.instance.SelectedPlayCharacter.CharacterAccountId, pet.accountHeroPetId.ToString(), pet.petId, pet.level, pet.owned, pet.optDodge, pet.optDamageReflection, pet.optHPAmp, pet.optHpPerHit, pet.optAddDamage,
                        pet.optDamageReduction, pet.optMaxHP, pet.optAccuracy, pet.optPhysicalOffenseAmp, pet.optMagicalOffenseAmp, pet.optPhysicalDefenseAmp, pet.optMagicalDefenseAmp);
    }

    private IEnumerator AddActionPickPointExchangeProduct(PickPointExchangeProduct product, Transform item) {
        item.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
        item.Find("ImageRightSlot").GetComponent<Button>().onClick.RemoveAllListeners();
        item.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate { OnBuyPickPointItem(item); });
        item.Find("ButtonGetItem").GetComponent<Button>().onClick.AddListener(delegate { OnPlaySound("BTN"); });
        item.Find("ImageRightSlot").GetComponent<Button>().onClick.AddListener(delegate { DisplayShopItemInfo(product); });
        item.Find("ImageRightSlot").GetComponent<Button>().onClick.AddListener(delegate { OnPlaySound("BTN"); });
        yield return null;
    }

    private IEnumerator CreateDisplay2Bottom(int bottomNum) {
        Transform contents = _panelBackground.Find("Displays/Display2/DisplayBottom" + bottomNum + "/Scroll View/Viewport/Content");
        List<PickPointExchangeProduct> products = Config.instance.PickPointExchangeProductList.FindAll(match => match.Division == bottomNum + 1);
        if (contents.childCount == 0) {
            for (int num = 0; num < products.Count; num++) {
                Transform item = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_shop", "Gacha_ItemChangePoint").transform);
                PickPointExchangeProduct product = products[num];
                var itemRectTr = item.GetComponent<RectTransform>();

                item.Find("ButtonGetItem").GetComponent<Button>().onClick.RemoveAllListeners();
                item.Find("ImageRightSlot").GetComponent<Button>().GetComponent<Button>().onClick.RemoveAllListeners();
                item.Find("ButtonGetItem/Image").gameObject.SetActive(products[num].PickPoint > _character.PickPoint);

                // 아이템 정보 팝업
                item.Find("ImageRightSlot").GetComponent<Button>().GetComponent<Button>().onClick.AddListener(delegate { DisplayShopItemInfo(product); });

                item.SetParent(contents);
                itemRectTr.anchoredPosition3D = Vector3.zero;
                itemRectTr.localScale = Vector3.one;

                item.Find("ButtonGetItem").GetComponent<Button>().interactable = (products[num].PickPoint <= _character.PickPoint);
                item.Find("ButtonGetItem/Text").GetComponent<Text>().text = Config.instance.Dic["A21_BTN_060"];
                item.Find("ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], (products[num].LimitCount - products[num].ExchangedCount));
                item.Find("ImageLeftSlot/TextName").GetComponent<Text>().text = Config.instance.Dic["A21_TXT_054"];
                item.Find("ImageLeftSlot/TextName/Text").GetComponent<Text>().text = products[num].PickPoint.ToString("#,##0");
                item.name = "item" + products[num].ProductId;

                switch (products[num].Type) {
                    case 1: // 장비
                        item.Find("ImageRightSlot/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_equipments", "eqmt_" + products[num].GearId);
                        item.Find("ImageRightSlot/ImageItemDis").gameObject.SetActive(true);
                        break;
                    case 2: // 아이템
                        item.Find("ImageRightSlot/ImageEquipment").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + products[num].ItemId);
                        item.Find("ImageRightSlot/ImageItemDis").gameObject.SetActive(false);

                        if (products[num].ItemCount > 0) {
                            item.Find("ImageRightSlot/TextCount").GetComponent<Text>().text = products[num].ItemCount.ToString();
                            item.Find("ImageRightSlot/TextCount").gameObject.SetActive(true);
                        } break;
                }

                yield return AddActionPickPointExchangeProduct(products[num], item);
            }
        } else {
            for (int num = 0; num < contents.childCount; num++) {
                Transform item = contents.Find("item" + products[num].ProductId);
                item.Find("ButtonGetItem").GetComponent<Button>().interactable = (products[num].PickPoint <= _character.PickPoint);
                item.Find("ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], (products[num].LimitCount - products[num].ExchangedCount));
                item.Find("ButtonGetItem/Image").gameObject.SetActive(products[num].PickPoint > _character.PickPoint);
                yield return null;
            }
        }
    }
#if !RTL_TEST
    private IEnumerator PlayGachaSound() {
        yield return new WaitForSeconds(1.75f);
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_Gacha10_2", false);
        yield return new WaitForSeconds(3.25f);
        for (int a = 0; a < 10; a++) {
            OnPlaySound("GET_CARD");
            yield return new WaitForSeconds(0.167f);
        }
    }

    private IEnumerator ShakitBox() {
        _panelItemBox.Find("ImageItem").gameObject.SetActive(false);
        _panelItemBox.Find("ImageItems10").gameObject.SetActive(false);
        yield return new WaitForSeconds(_isPick1x ? 2f : 5f);
        OnPlaySound("BOX_OPEN");
        if (_isPick1x) {
            _gachaAnimator1x.Play("Gacha_Item");
            _panelItemBox.Find("ImageItem").gameObject.SetActive(true);
            CardInvoker();
        } else {
            _gachaAnimator10x.Play("ImageItems10");
            _panelItemBox.Find("ImageItems10").gameObject.SetActive(true);
            _panelItemBox.Find("ButtonOpen").gameObject.SetActive(true);
        }
    }

    private IEnumerator TurnOverAllCards() {
        _panelItemBox.Find("ButtonOpen").gameObject.SetActive(false);
        yield return new WaitUntil(() => 1f <= _gachaAnimator10x.GetCurrentAnimatorStateInfo(0).normalizedTime);
        Button[] buttons = _panelItemBox.Find("ImageItems10").GetComponentsInChildren<Button>();
        foreach (Button button in buttons) if (button.name.StartsWith("item") && button.IsActive()) button.interactable = false;
        for (int i = 0; i < buttons.Length; i++) {
            if (buttons[i].name.StartsWith("item") && buttons[i].IsActive()) {
                buttons[i].onClick.Invoke();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    private IEnumerator TurnOverCard(Transform card, bool isUnique) {
        _gachaAnimator1x.enabled = false;
        _gachaAnimator10x.enabled = false;
        CreateOpenCardEffect(card);
        OnPlaySound("SELECT_CARD");
        yield return new WaitForSeconds(0.4f);
        card.Find("Item").gameObject.SetActive(true);
        card.GetComponent<Button>().enabled = false;
        card.GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_shop", (isUnique ? "frm_gachacard_04" : "frm_gachacard_02"));
        _index++;
        yield return new WaitForSeconds(0.4f);
        if (_isPick1x || _index == 10) {
            _panelItemBox.Find("ButtonOpen").gameObject.SetActive(false);
            _panelItemBox.Find("Buttons").gameObject.SetActive(true);
        }
    }
#endif

    // PickPoint교환 BuyList Update
    private IEnumerator UpdatePickPointExchangeProductBuyListItem() {
        List<PickPointExchangeProduct> products = Config.instance.PickPointExchangeProductList.FindAll(a => a.Division == 1);
        Transform trnfParent = _panelBackground.Find("Displays/Display2/DisplayBottom0/Scroll View/Viewport/Content");
        for (int i = 0; i < products.Count; i++) {
            trnfParent.Find("item" + products[i].ProductId + "/ButtonGetItem/ImagePossibleCnt/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A21_TXT_055"], products[i].LimitCount - products[i].ExchangedCount);
            yield return null;
        }
    }

    private void AutoInsertOn() {
        _isItemWithdrawAuto = true;
        _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonAuto").gameObject.SetActive(true);
        _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonManual").gameObject.SetActive(false);
    }

    private void AutoInsertOff() {
        _isItemWithdrawAuto = false;
        _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonAuto").gameObject.SetActive(false);
        _panelBackground.Find("Displays/Display1/ImageLeftBg/ButtonManual").gameObject.SetActive(true);
    }
    
    private void Awake() {
        try {
            _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
            _character = Config.instance.SelectedPlayCharacter;
            _panelBackground = transform.Find("PopupBackground");
            int count = (int)Mathf.Ceil(Config.instance.GameConfig.PickWarehouseSlotCount / 20f);
            _isInitPagesItemWarehouse = new bool[count];
            _gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
            _prefabInventorySlot = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "InvenItem");
            _prefabPetSlot = Config.instance.LoadBundleAsset<GameObject>("gui_shop", "PetInvenSlot");
            _prefabOptionText = Config.instance.LoadBundleAsset<GameObject>("gui_equipments", "TextOpt");
            _panelBackground.Find("ImageDia").gameObject.SetActive(false);
        } catch {
            _gameUI.DisplayToastMessage(":: ERROR 0 ::", 1, ToastPosition.Center);
        }
#if !RTL_TEST
        InitShopDisplay();
        InitUserProperty();
        InitString();
        Config.instance.ShowTapjoyPlacement(Config.instance.PlacementGacha);
#endif
    }

    private void ChangePetWithdrawMode() { // 탈것 창고 출납 모드 변환
        OnPlaySound("BTN");
        _isPetWithdrawAuto = !_isPetWithdrawAuto;
        _panelBackground.Find("Displays/Display2/ButtonManual").gameObject.SetActive(!_isPetWithdrawAuto);
        _panelBackground.Find("Displays/Display2/ButtonAuto").gameObject.SetActive(_isPetWithdrawAuto);
        if (_panelPetInfo != null) {
            _panelPetInfo.gameObject.SetActive(false);
        }
    }

    private void CheckPickFree() {
    }

    private void CheckPickPetFree() {

    }

}
