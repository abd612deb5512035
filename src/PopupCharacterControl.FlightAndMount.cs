/*
 * Drives the constellation and mount panels of the character detail popup, filling UI text,
 * toggles, sliders and buttons from Config.instance tables and the selected play character. On the
 * constellation side, UpdateActivationTerms shows what the next entry of the current step needs,
 * the acquire handlers pass m_constellation and m_nConstellationStep on to the request methods,
 * and the Update* callbacks redraw the panel afterwards. On the mount side, DisplayFlight builds
 * the tier list once and picks a starting tier into m_mountSelected. DisplayMountInfo then renders
 * that tier's stats, stat gains, usable contents and enchant or evolve controls. UpdateMountList
 * re-syncs everything after enchant, evolve, equip or unequip results, resetting the selection to
 * the equipped tier. The enchant buttons read the shared _isAuto flag, so its state must be
 * current before DisplayMountInfo runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 캐릭터 상세화면
/// </summary>
public partial class PopupCharacterControl : MonoBehaviour
{
    #region 별자리
    /// <summary>
    /// Looks up the step matching m_nConstellationStep and asks it for its next entry. A non-null
    /// entry fills the condition rows and enables the button. A null entry hides every row and the
    /// button and shows only the completion text. The condition panel is always shown and the step
    /// image hidden first, so both branches start from the same layout.
    /// </summary>
    public void UpdateActivationTerms()
    {
        Transform trnfContents = m_trnfBg.Find("Display6/ImageCenterBackground/Constel");
        ConstellationStep step = m_constellation.ConstellationStepList.Find(a => a.Step == m_nConstellationStep);

        ConstellationStepEntry entry = step.GetNextConstellationStepEntry();
        Transform trnfActivationTerms = trnfContents.Find("ImageCnd");
        trnfActivationTerms.gameObject.SetActive(true);
        trnfContents.Find("ImageStep").gameObject.SetActive(false);

        if (entry != null)
        {
            trnfActivationTerms.Find("ImageTit").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextAttr0").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextAttr1").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextAttr2").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextAttr3").gameObject.SetActive(true);
            trnfActivationTerms.Find("Button").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextComplete").gameObject.SetActive(false);

            // The level requirement comes from the constellation as a whole, not from the entry,
            // so it reads the same for every step.
            trnfContents.Find("ImageCnd/TextAttr0/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_301"], m_constellation.RequiredHeroLevel.ToString());

            string format = "<color={0}>{1}</color>";
            string color = "#FFFFFF";
            // The amount turns red when the character has less star essence than the entry needs.
            // The same format string is reused for gold below.
            if (Config.instance.SelectedPlayCharacter.StarEssense < entry.StarEssense) color = "#FF0000";
            trnfContents.Find("ImageCnd/TextAttr1/Text").GetComponent<Text>().text = string.Format(format, color, entry.StarEssense.ToString("#,##0"));

            // Gold counts as the sum of OwnGold and Gold. For example, 300 + 500 = 800 is below a
            // requirement of 1000, so the amount turns red. The color is reset to white in the
            // else branch because the variable still holds the essence result.
            if (Config.instance.SelectedPlayCharacter.OwnGold + Config.instance.SelectedPlayCharacter.Gold < entry.RequiredGold) color = "#FF0000";
            else color = "#FFFFFF";
            trnfContents.Find("ImageCnd/TextAttr2/Text").GetComponent<Text>().text = string.Format(format, color, entry.RequiredGold.ToString("#,##0"));

            // Joins two localized strings: the success rate with one decimal place, and
            // CurrentFailPoint divided by 100. A fail point of 250 is shown as "2.5".
            trnfContents.Find("ImageCnd/TextAttr3/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A03_TXT_302"], entry.SuccessRate.ToString("0.0")) + string.Format(Config.instance.Dic["A05_TXT_013"], (entry.CurrentFailPoint/100f).ToString("0.0"));
            trnfContents.Find("ImageCnd/Button").GetComponent<Button>().interactable = true;
        }
        else
        {
            trnfActivationTerms.Find("ImageTit").gameObject.SetActive(false);
            trnfActivationTerms.Find("TextAttr0").gameObject.SetActive(false);
            trnfActivationTerms.Find("TextAttr1").gameObject.SetActive(false);
            trnfActivationTerms.Find("TextAttr2").gameObject.SetActive(false);
            trnfActivationTerms.Find("TextAttr3").gameObject.SetActive(false);
            trnfActivationTerms.Find("Button").gameObject.SetActive(false);
            trnfActivationTerms.Find("TextComplete").gameObject.SetActive(true);
            trnfActivationTerms.Find("TextComplete").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_433"];
        }
    }

    /// <summary>
    /// Skips the call while the AcquireConstellationStep command code is still in
    /// ListSendedCommands, so repeated clicks before that entry is cleared send nothing more.
    /// </summary>
    public void OnAcquireConstellationHandler()
    {
        if (Config.instance.ListSendedCommands.Contains((short)ClientCommon.ClientCommandName.AcquireConstellationStep))
        {
            return;
        }

        AcquireConstellation(m_constellation, m_nConstellationStep);
    }


    public void OnAcquireConstellationStepHandler()
    {
        AcquireConstellationStep(m_constellation);
    }


    /// <summary>
    /// Order matters here. Essence and stars are redrawn before the effect is attached to a star,
    /// and UpdateActivationTerms runs last so that it reads the step state after the toggles and
    /// buff info are refreshed.
    /// </summary>
    public void UpdateAcquireConstellation()
    {
        DisplayStarEssence();
        UpdateConstellationStar();
        ShowAcquireConstellationEffect();

        UpdateConstellationToggles();
        UpdateBuffInfo();
        UpdateActivationTerms();
    }


    /// <summary>
    /// Attaches the star effect to the star slot of the current step. It returns quietly when the
    /// step or the slot transform is missing.
    /// </summary>
    void ShowAcquireConstellationEffect()
    {
        ConstellationStep step = m_constellation.ConstellationStepList.Find(delegate(ConstellationStep match)
        {
            return(match.Step == m_nConstellationStep);
        });

        if (step == null) return;

        // The slot index is MaxEntryId - 1, so a step with MaxEntryId 3 puts the effect on
        // "Star2".
        Transform trnfAttachPoint = m_trnfBg.Find("Display6/ImageCenterBackground/Constel/Constel/Star" + (step.MaxEntryId - 1));

        if (trnfAttachPoint == null) return;


        GameObject objEffect = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "fx_star");
        Transform trnfEffect = (Instantiate(objEffect) as GameObject).transform;
        trnfEffect.SetParent(trnfAttachPoint);
        var rtrnf = trnfEffect.GetComponent<RectTransform>();
        // Once parented, the effect's anchored position is zeroed so that it sits centered on the
        // star.
        rtrnf.anchoredPosition3D = new Vector3(0, 0, 0);

        // The coroutine is started by name with the effect transform as its argument, so a
        // StopCoroutine call using the same name can stop it.
        StartCoroutine("DestroyEffect", trnfEffect);
    }


    /// <summary>
    /// The toggles are rebuilt first, then the toggle for nStep is switched on. If "Step" + nStep
    /// does not exist, Find returns null and GetComponent throws a NullReferenceException. The
    /// catch swallows it and leaves the new step unselected.
    /// </summary>
    public void UpdateAcquireConstellationStep(int nStep)
    {
        UpdateConstellationToggles();

        try
        {
            m_trnfBg.Find("Display6/ImageCenterBackground/Constel/Steps/Step" + nStep).GetComponent<Toggle>().isOn = true;
        }
        catch (System.NullReferenceException)
        {
        }
    }


    void OpenConstellationBuff()
    {
        Debug.Log("OpenConstellationBuff");

        // The child popup controller must be created before m_popCharcPopupCtrl is used on the
        // next line.
        InstantiatePopCharcPopupCtrl(false);
        m_popCharcPopupCtrl.OpenConstellationBuff(m_constellation, m_nConstellationStep);
    }
    #endregion


    #region 탈것
    /// <summary>
    /// Sets up the mount panel. It creates or reuses one list item per tier, picks the starting
    /// tier, wires the content-list help and close buttons, and labels each content entry. It then
    /// selects the starting tier and calls DisplayMountInfo, so m_mountSelected must be set before
    /// the final three calls.
    /// </summary>
    public void DisplayFlight()
    {
        SwitchDisplay5MountTier(true);

        Transform trnfFlyList = m_trnfBg.Find("Display5/ImageCondition/Scroll View/Viewport/Content");
        Transform trnfFlyContents = m_trnfBg.Find("Display5/ImageCenterBackground/FlyContents");
        Transform trnfContentsList = trnfFlyContents.Find("ContentListBg/Viewport/ContentsList");

        // The child count is taken once before the loop. When it is zero, an item is created for
        // every tier. Otherwise every tier reuses an existing item through GetFlightItem, so the
        // list is built only on the first call.
        int nChildCnt = trnfFlyList.childCount;

        for (int i = 0; i < Config.instance.MountTierList.Count; i++)
        {
            MountTier mountTier = Config.instance.MountTierList[i];
            Transform trnfFlightItem = null;

            if (nChildCnt == 0)
            {
                trnfFlightItem = Instantiate(m_trnfFlightPref, trnfFlyList.position, Quaternion.identity);
                RectTransform rtrnfFlightItem = trnfFlightItem.GetComponent<RectTransform>();
                // The "FlightItem:" + Tier name is the key UpdateMountList uses with Find, so it
                // must stay in step with that lookup.
                rtrnfFlightItem.name = "FlightItem:" + mountTier.Tier;
                rtrnfFlightItem.SetParent(trnfFlyList);
                rtrnfFlightItem.anchoredPosition3D = new Vector3(0, 0, 0);
                rtrnfFlightItem.offsetMax = new Vector2(0, 1);
                rtrnfFlightItem.offsetMin = new Vector2(0, 1);
                rtrnfFlightItem.localScale = new Vector3(1, 1, 1);
                rtrnfFlightItem.localEulerAngles = new Vector3(0, 0, 0);

                Button btnEquipMount = trnfFlightItem.GetComponent<Button>();
                // Clears runtime listeners so that OnClickMountHandler is the only click handler
                // added in code.
                btnEquipMount.onClick.RemoveAllListeners();
                btnEquipMount.onClick.AddListener(OnClickMountHandler);
            }
            else
            {
                trnfFlightItem = GetFlightItem(mountTier.Tier);
            }


            DisplayMountItemInfo(trnfFlightItem, mountTier);
        }

        // A positive MountTierId selects the character's own tier. Otherwise tier 0 is tried, then
        // the first list entry, so this fallback needs a non-empty tier list.
        if (Config.instance.SelectedPlayCharacter.MountTierId > 0)
        {
            m_mountSelected = Config.instance.SelectedPlayCharacter.MountTier;
        }
        else
        {
            m_mountSelected = Config.instance.MountTierList.Find(a => a.Tier == 0);
            if (m_mountSelected == null)
            {
                m_mountSelected = Config.instance.MountTierList[0];
            }
        }

        // 컨텐츠 이용 가능 정보 관련 이벤트 리스너
        trnfFlyContents.Find("ButtonHelp").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFlyContents.Find("ButtonHelp").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                // The help button toggles the list: it passes the opposite of ContentListBg's
                // current active state, so one click opens the list and the next click closes it.
                bool activated = !trnfFlyContents.Find("ContentListBg").gameObject.activeSelf;
                ActivationFlyContentsListBg(activated);
            }
        );

        trnfFlyContents.Find("ContentListBg/ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        trnfFlyContents.Find("ContentListBg/ButtonClose").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                ActivationFlyContentsListBg(false);
            }
        );

        trnfFlyContents.Find("ContentListBg/TextEnable").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_379"];
        // Every child gets a content mark built from its name, then gets localized text picked by
        // that name. A name with no case keeps string.Empty, so its label is blanked.
        for (int i = 0; i < trnfContentsList.childCount; i++)
        {
            Transform trnfChild = trnfContentsList.GetChild(i);
            string strLocalizationCode = string.Empty;

            AssembleContentMark(trnfChild, trnfChild.name);

            switch (trnfChild.name)
            {
                case "AnkouTomb": strLocalizationCode = Config.instance.Dic["A03_TXT_380"]; break;
                case "Arena": strLocalizationCode = Config.instance.Dic["A03_TXT_386"]; break;
                case "BossAnnihilation": strLocalizationCode = Config.instance.Dic["A03_TXT_387"]; break;
                case "CursedDock": strLocalizationCode = Config.instance.Dic["A03_TXT_384"]; break;
                case "FallenCity": strLocalizationCode = Config.instance.Dic["A03_TXT_382"]; break;
                case "Fly": strLocalizationCode = Config.instance.Dic["A03_TXT_383"]; break;
                case "SecretChamber": strLocalizationCode = Config.instance.Dic["A03_TXT_385"]; break;
                case "TradeShip": strLocalizationCode = Config.instance.Dic["A03_TXT_381"]; break;
                case "TeamBattleField":strLocalizationCode = Config.instance.Dic["A03_TXT_392"]; break;
                case "GuildBattleField":strLocalizationCode = Config.instance.Dic["A03_TXT_394"]; break;
                case "SkyDungeon":strLocalizationCode = Config.instance.Dic["A03_TXT_407"]; break;

                default: break;
            }

            trnfChild.Find("Text").GetComponent<Text>().text = strLocalizationCode;
        }

        // All items are deselected before the starting tier is selected, so that only one item
        // looks selected.
        SetUnSelectAll();
        SetSelectByMoundId(m_mountSelected.Tier);
        DisplayMountInfo();
    }


    /// <summary>
    /// Renders the selected tier in three parts: base stats (Text1) plus stat gains with arrows
    /// (Text2), then the usable-content icons, then the enchant area. The enchant area is in one of
    /// three modes: viewing a tier that is not equipped, evolve when bMax is set, or enchant.
    /// </summary>
    void DisplayMountInfo()
    {
        Transform trnfMountBg = m_trnfBg.Find("Display5/ImageCenterBackground");
        // The level suffix appears only when the selected tier is the character's current
        // MountTier. Other tiers show just their name.
        string strLevel = m_mountSelected == Config.instance.SelectedPlayCharacter.MountTier ?
            string.Format(Config.instance.Dic["A02_TXT_131"], Config.instance.SelectedPlayCharacter.MountLevel) :
            string.Empty;

        trnfMountBg.Find("ImageNameBg/Tier").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_364"] + m_mountSelected.Tier;
        trnfMountBg.Find("ImageNameBg/Text").GetComponent<Text>().text = m_mountSelected.Name + strLevel;

        Transform trnfFlyAttrs = trnfMountBg.Find("FlyAttrs");

        MountTierLevel mountTierLevelCurrent = null;
        MountTierLevel mountTierLevelNext = null;
        bool bMax = false;
        // For the equipped tier, current is the entry at MountLevel and next is the entry at
        // MountLevel + 1.
        if (m_mountSelected.Tier == Config.instance.SelectedPlayCharacter.MountTierId)
        {
            mountTierLevelCurrent = m_mountSelected.MountTierLevelList.Find(delegate(MountTierLevel match)
                {
                    return (match.Level == Config.instance.SelectedPlayCharacter.MountLevel);
                });

            mountTierLevelNext = m_mountSelected.MountTierLevelList.Find(delegate(MountTierLevel match)
            {
                return (match.Level == Config.instance.SelectedPlayCharacter.MountLevel + 1);
            });


            // 다음 진화수치나 레벨수치 없을 때
            if (mountTierLevelNext == null)
            {
                // 진화
                if (Config.instance.MountTierList.Find(delegate(MountTier match)
                {
                    return (match.Tier == Config.instance.SelectedPlayCharacter.MountTierId + 1);
                }) != null)
                {
                    mountTierLevelNext = Config.instance.MountTierList.Find(delegate(MountTier match)
                    {
                        return (match.Tier == Config.instance.SelectedPlayCharacter.MountTierId + 1);
                    }).MountTierLevelList.Find(delegate (MountTierLevel match)
                    {
                        return (match.Level == 1);
                    });

                    bMax = true;
                }

                // 최대 티어 마운트 성장치가 최대일 때
                else if (Config.instance.SelectedPlayCharacter.MountTierId == Config.instance.MountTierList[Config.instance.MountTierList.Count-1].Tier)
                {
                    bMax = true;
                }


            }


        }
        else
        {
            // For a tier that is not equipped, current is the character's equipped level and next
            // is level 1 of the viewed tier.
            mountTierLevelCurrent = Config.instance.SelectedPlayCharacter.MountTierLevel;
            mountTierLevelNext = m_mountSelected.MountTierLevelList.Find(delegate(MountTierLevel match)
            {
                return (match.Level == 1);
            });
        }


        // 다음 성장치 관련 정보 보여주고 화살표 표시
        for (var i = 0; i < 10; i++)
        {
            // Arrows and gain text are hidden when there is no next level or when next is on a
            // lower tier. For example, with tier 3 equipped, viewing tier 1 gives 1 < 3, so the
            // rows are hidden. When next is null, the || stops before current is read.
            trnfFlyAttrs.Find("TextItem" + i + "/Image/Image").gameObject.SetActive((mountTierLevelNext == null || mountTierLevelNext.Tier < mountTierLevelCurrent.Tier) ? false : true);
            trnfFlyAttrs.Find("TextItem" + i + "/Image/Text2").gameObject.SetActive((mountTierLevelNext == null || mountTierLevelNext.Tier < mountTierLevelCurrent.Tier) ? false : true);
        }

        // Each gain is next minus current for the same stat. For example, offense of 120 on next
        // and 100 on current shows 20 in that row's format.
        if (mountTierLevelNext != null && mountTierLevelNext.Tier >= mountTierLevelCurrent.Tier)
        {
            trnfFlyAttrs.Find("TextItem0/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_POWER, mountTierLevelNext.PhysicalOffense - mountTierLevelCurrent.PhysicalOffense);;
            trnfFlyAttrs.Find("TextItem1/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SPECIAL_ATTACK_POWER, mountTierLevelNext.MagicalOffense - mountTierLevelCurrent.MagicalOffense);;
            trnfFlyAttrs.Find("TextItem2/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_DEFENSE, mountTierLevelNext.PhysicalDefense - mountTierLevelCurrent.PhysicalDefense);;
            trnfFlyAttrs.Find("TextItem3/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SPECIAL_ATTACK_DEFENSE, mountTierLevelNext.MagicalDefense - mountTierLevelCurrent.MagicalDefense);;
            trnfFlyAttrs.Find("TextItem4/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SUCCESS_RATIO, mountTierLevelNext.Accuracy - mountTierLevelCurrent.Accuracy);;
            trnfFlyAttrs.Find("TextItem5/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_BLOCK, mountTierLevelNext.Dodge - mountTierLevelCurrent.Dodge);;
            trnfFlyAttrs.Find("TextItem6/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_MAX_HP, mountTierLevelNext.MaxHP - mountTierLevelCurrent.MaxHP);;

            trnfFlyAttrs.Find("TextItem7/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_HP_PER_HIT, mountTierLevelNext.HpPerHit - mountTierLevelCurrent.HpPerHit);;
            trnfFlyAttrs.Find("TextItem8/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_MOVE_SPEED, mountTierLevelNext.MoveSpeed - mountTierLevelCurrent.MoveSpeed);;
            trnfFlyAttrs.Find("TextItem9/Image/Text2").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_FP_COMSUME, mountTierLevelNext.FpConsume - mountTierLevelCurrent.FpConsume);
        }

        // The base stats use the equipped level for the equipped tier and level 1 for any other
        // tier. They match the current or next entry chosen above.
        MountTierLevel mountTierLevel = null;
        if (m_mountSelected.Tier == Config.instance.SelectedPlayCharacter.MountTierId)
        {
            mountTierLevel = m_mountSelected.MountTierLevelList.Find(delegate(MountTierLevel match)
            {
                return (match.Level == Config.instance.SelectedPlayCharacter.MountLevel);
            });
        }
        else
        {
            mountTierLevel = m_mountSelected.MountTierLevelList.Find(delegate(MountTierLevel match)
            {
                return (match.Level == 1);
            });
        }


        trnfFlyAttrs.Find("TextItem0/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_POWER, mountTierLevel.PhysicalOffense);;
        trnfFlyAttrs.Find("TextItem1/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SPECIAL_ATTACK_POWER, mountTierLevel.MagicalOffense);;
        trnfFlyAttrs.Find("TextItem2/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_DEFENSE, mountTierLevel.PhysicalDefense);;
        trnfFlyAttrs.Find("TextItem3/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SPECIAL_ATTACK_DEFENSE, mountTierLevel.MagicalDefense);;
        trnfFlyAttrs.Find("TextItem4/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_SUCCESS_RATIO, mountTierLevel.Accuracy);
        trnfFlyAttrs.Find("TextItem5/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_ATTACK_BLOCK, mountTierLevel.Dodge);;
        trnfFlyAttrs.Find("TextItem6/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_MAX_HP, mountTierLevel.MaxHP);

        trnfFlyAttrs.Find("TextItem7/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_HP_PER_HIT, mountTierLevel.HpPerHit);
        trnfFlyAttrs.Find("TextItem8/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_MOVE_SPEED, mountTierLevel.MoveSpeed);
        trnfFlyAttrs.Find("TextItem9/Image/Text1").GetComponent<Text>().text = Config.instance.FormatAttributeValue((int)CharacterStatAttr.ATTR_FP_COMSUME, mountTierLevel.FpConsume);

        Transform trnfFlyContents = trnfMountBg.Find("FlyContents");
        // Each key names a child of FlyContents. A true value adds that content's mark, and apart
        // from "JobBattleField" the value sets whether the child is active.
        Dictionary<string, bool> dicUsableContents = m_mountSelected.GetUsableContents();
        foreach (KeyValuePair<string, bool> a in dicUsableContents)
        {
            if (a.Value)
            {
                AssembleContentMark(trnfFlyContents.Find(a.Key), a.Key);
            }

            // FlyContents 에서 쟁탈의 전장은 비활성화된 상태이므로
            // 본래 쟁탈의 전장 텍스트를 반환하고도 표시가 되지 않는 버그를 방지하고자 한 부분
            if (a.Key == "JobBattleField")
            {
            }
            else
            {
                trnfFlyContents.Find(a.Key).gameObject.SetActive(a.Value);
            }
        }

        // 진화 재료
        Transform trnfEnchant = m_trnfBg.Find("Display5/ImageEnchant");
        // The format takes a color, an owned count and a required count. For example, owning 3 of
        // a required 5 gives red "3/5".
        string format = "<color={0}>{1}/{2}</color>";

        // When a tier that is not equipped is being viewed, the count, slider and slider text are
        // cleared. The equipped tier's enchant material is still shown, and both buttons are
        // disabled. The enchant listener is rewired anyway, so the button has a handler when it is
        // re-enabled later.
        if (m_mountSelected.Tier != Config.instance.SelectedPlayCharacter.MountTierId)
        {
            trnfEnchant.Find("Image/ImageSeed/TextCnt").GetComponent<Text>().text = string.Empty;
            Slider sldrForce = trnfEnchant.Find("Slider").GetComponent<Slider>();
            sldrForce.value = 0;
            sldrForce.transform.Find("Text").GetComponent<Text>().text = string.Empty;

            trnfEnchant.Find("Image/ImageSeed/Image/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId);
            trnfEnchant.Find("Image/ImageSeed/TextNm").GetComponent<Text>().text = Config.instance.ItemList.Find(match => match.ItemId == Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId).Name;
            trnfEnchant.Find("ButtonEnchant/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_037"];
            trnfEnchant.Find("ButtonAutoEnchant/Text").GetComponent<Text>().text = _isAuto ? Config.instance.Dic["A03_BTN_095"] : Config.instance.Dic["A03_BTN_094"];
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().interactable = false;
            trnfEnchant.Find("ButtonAutoEnchant").GetComponent<Toggle>().interactable = false;

            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.AddListener(OnEnchantMountHandler);
        }
        else if (bMax)
        {
            // Evolve mode compares the owned count of the equipped tier's evolution material
            // against its required count.
            int nOwnCnt = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemId);
            int nRequireCnt = Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemCount;
            string color = "#FFFFFF";
            if (nOwnCnt < nRequireCnt) color = "#FF0000";

            trnfEnchant.Find("Image/ImageSeed/TextCnt").GetComponent<Text>().text = string.Format(format, color, nOwnCnt, nRequireCnt);
            Slider sldrForce = trnfEnchant.Find("Slider").GetComponent<Slider>();

            // Slider fill is MountTierExp divided by EvolutionTierUpRequiredExp, both as floats.
            // For example, 30 of 120 gives 0.25. The float cast stops integer division from
            // rounding the value to 0.
            sldrForce.value = (float)Config.instance.SelectedPlayCharacter.MountTierExp / System.Convert.ToSingle(Config.instance.SelectedPlayCharacter.MountTier.EvolutionTierUpRequiredExp);
            sldrForce.transform.Find("Text").GetComponent<Text>().text = string.Empty;

            trnfEnchant.Find("Image/ImageSeed/Image/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemId);
            trnfEnchant.Find("Image/ImageSeed/TextNm").GetComponent<Text>().text = Config.instance.ItemList.Find(match => match.ItemId == Config.instance.SelectedPlayCharacter.MountTier.EvolutionMaterialItemId).Name;
            trnfEnchant.Find("ButtonEnchant/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_096"];
            trnfEnchant.Find("ButtonAutoEnchant/Text").GetComponent<Text>().text = _isAuto ? Config.instance.Dic["A03_BTN_098"] : Config.instance.Dic["A03_BTN_097"];
            // While _isAuto is on, the manual button is disabled and only the auto toggle stays
            // usable. Its label switches between the two localized keys.
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().interactable = !_isAuto;
            trnfEnchant.Find("ButtonAutoEnchant").GetComponent<Toggle>().interactable = true;

            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.RemoveAllListeners();
            // Listeners are cleared first so that the button calls either OnEvolveMountHandler or
            // OnEnchantMountHandler, never both.
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.AddListener(OnEvolveMountHandler);
        }
        else
        {
            int nOwnCnt = Config.instance.SelectedPlayCharacter.GetItemCount(Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId);
            int nRequireCnt = Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemCount;
            
            string color = "#FFFFFF";
            if (nOwnCnt < nRequireCnt) color = "#FF0000";

            trnfEnchant.Find("Image/ImageSeed/TextCnt").GetComponent<Text>().text = string.Format(format, color, nOwnCnt, nRequireCnt);
            Slider sldrForce = trnfEnchant.Find("Slider").GetComponent<Slider>();

            // Enchant mode fills the slider with MountLevelExp over EnchantLevelUpRequiredExp and
            // also writes "exp/required" in white. For example, 45 of 90 shows 0.5 and "45/90".
            sldrForce.value = (float)Config.instance.SelectedPlayCharacter.MountLevelExp / System.Convert.ToSingle(Config.instance.SelectedPlayCharacter.MountTier.EnchantLevelUpRequiredExp);
            sldrForce.transform.Find("Text").GetComponent<Text>().text = string.Format(format, "#FFFFFF", Config.instance.SelectedPlayCharacter.MountLevelExp, Config.instance.SelectedPlayCharacter.MountTier.EnchantLevelUpRequiredExp);

            trnfEnchant.Find("Image/ImageSeed/Image/Image").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId);
            trnfEnchant.Find("Image/ImageSeed/TextNm").GetComponent<Text>().text = Config.instance.ItemList.Find(match => match.ItemId == Config.instance.SelectedPlayCharacter.MountTier.EnchantMaterialItemId).Name;
            trnfEnchant.Find("ButtonEnchant/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_037"];
            trnfEnchant.Find("ButtonAutoEnchant/Text").GetComponent<Text>().text = _isAuto ? Config.instance.Dic["A03_BTN_095"] : Config.instance.Dic["A03_BTN_094"];
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().interactable = !_isAuto;
            trnfEnchant.Find("ButtonAutoEnchant").GetComponent<Toggle>().interactable = true;

            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.RemoveAllListeners();
            trnfEnchant.Find("ButtonEnchant").GetComponent<Button>().onClick.AddListener(OnEnchantMountHandler);
        }

        DisplayMountModel(30f);
    }


    /// <summary>
    /// Refreshes each tier's list item by its "FlightItem:" name, so DisplayFlight must have built
    /// the items first. It then resets the selection to the equipped tier, redraws the info, and
    /// moves the highlight to that tier.
    /// </summary>
    public void UpdateMountList()
    {
        Transform trnfFlyList = m_trnfBg.Find("Display5/ImageCondition/Scroll View/Viewport/Content");

        for (int i = 0; i < Config.instance.MountTierList.Count; i++)
        {
            MountTier mountTier = Config.instance.MountTierList[i];
            Transform trnfFlightItem = trnfFlyList.Find("FlightItem:" + mountTier.Tier);
            DisplayMountItemInfo(trnfFlightItem, mountTier);
        }


        // Any tier the user was viewing is replaced by the equipped tier, so after an enchant,
        // evolve or equip result the panel shows the character's actual mount.
        m_mountSelected = Config.instance.SelectedPlayCharacter.MountTier;
        DisplayMountInfo();

        SetUnSelectAll();
        SetSelectByMoundId(m_mountSelected.Tier);
    }


    /// <summary>
    /// Refreshes the list and info through UpdateMountList, then refreshes the flight toggle.
    /// </summary>
    public void UpdateEnchantMount(bool isJackpot)
    {
        UpdateMountList();
        UpdateFlightToggle();
    }


    public void UpdateEvolveMount(bool isJackpot)
    {
        // A jackpot evolve loads the effect from the "gui_tutorial" bundle and plays the success
        // sound before the list refresh. Without a jackpot, only the refresh runs.
        if (isJackpot)
        {
            RectTransform rtrnEffect = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_tutorial", "JackpotEffect")).GetComponent<RectTransform>();
            IResultEffect(rtrnEffect.transform);
            PlaySound.Invoke("SUCCESS");
        }

        UpdateMountList();
        UpdateFlightToggle();
    }


    /// <summary>
    /// Moves the effect under the object named "Canvas2", sets it at (-187, 0, 0) with unit scale,
    /// and has Unity destroy it after 1 second. No coroutine is needed for cleanup.
    /// </summary>
    void IResultEffect(Transform trnfEffect)
    {
        trnfEffect.transform.SetParent(GameObject.Find("Canvas2").transform);
        trnfEffect.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-187, 0, 0);
        trnfEffect.GetComponent<RectTransform>().localScale = Vector3.one;
        Destroy(trnfEffect.gameObject, 1f);
    }


    /// <summary>
    /// Unequip and equip results redraw the same way as the other results, because UpdateMountList
    /// re-reads the equipped tier itself.
    /// </summary>
    public void UpdateUnEquipMount()
    {
        UpdateMountList();
    }


    public void UpdateEquipMount()
    {
        UpdateMountList();
    }
    #endregion
}
