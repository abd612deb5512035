/*
 * Fills in the localized captions and attaches the input handlers for one of the character popup's
 * eight sub-displays. The display is chosen by an index from 0 to 7 that matches the Display0 to
 * Display7 children under m_trnfBg. Each case finds controls by slash-separated hierarchy path and
 * reads each caption from Config.instance.Dic by key. It then attaches a handler method of this
 * class to a Button's onClick or a Toggle's onValueChanged, and usually passes the control to
 * AddSoundEvent. Any other index matches no case and changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class PopupCharacterControl : MonoBehaviour
{
    /// <summary>
    /// Runs setup for the single display nDv and does not check whether that display was set up
    /// before. The effect of a second call therefore differs by control. Where RemoveAllListeners
    /// comes before AddListener, the control ends up with one runtime handler; elsewhere another
    /// handler is appended. Transform.Find returns null for a path that does not exist, so every
    /// path used here must match the prefab or the chained GetComponent call throws a
    /// NullReferenceException.
    /// </summary>
    private void InitStringDisplay(int nDv)
    {
        // These five locals sit at method scope, outside the switch sections. trnfStat,
        // toggleShowCostume, btnEnch and btnAuto are captured by listener lambdas below, and a
        // captured variable is read when the event fires, not when the lambda is created.
        Transform trnfStat;
        Transform trnfDis;
        Toggle toggleShowCostume;
        Button btnEnch;
        Toggle btnAuto;

        switch (nDv)
        {
            case 0:            
                // Display 0 header captions for the level, PK, job and guild rows, each looked up
                // in Config.instance.Dic when this line runs.
                m_trnfBg.Find("Display0/ImageCenterBackground/ImageLvl/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_342"];
                m_trnfBg.Find("Display0/ImageCenterBackground/ImagePK/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_343"];
                m_trnfBg.Find("Display0/ImageCenterBackground/ImageJob/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_003"];
                m_trnfBg.Find("Display0/ImageCenterBackground/ImageGuild/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_004"];
                                
                // Captions for the three tab toggles of display 0; their change handlers are
                // attached further down, after the stat and orb sections.
                m_trnfBg.Find("Display0/Toggles/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_005"];
                m_trnfBg.Find("Display0/Toggles/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_006"];
                m_trnfBg.Find("Display0/Toggles/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_069"]; // 업적

                // ABILITY ------------------------------
                Transform trnfAbility = m_trnfBg.Find("Display0/DisplayAttr/ImageBackground");
                // Only the eleven attribute row label Text components are written here; this
                // method sets no attribute values.
                trnfAbility.Find("TextMaxHP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_005"];
                trnfAbility.Find("TextMaxFP").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_282"];
                trnfAbility.Find("TextPhyAtk").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_007"];
                trnfAbility.Find("TextMgcAtk").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_008"];
                trnfAbility.Find("TextPhyDef").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_009"];
                trnfAbility.Find("TextMgcDef").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_010"];
                trnfAbility.Find("TextHit").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_011"];
                trnfAbility.Find("TextEvasion").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_012"];
                trnfAbility.Find("TextCritical").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_013"];
                trnfAbility.Find("TextBlock").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_014"];
                trnfAbility.Find("TextAtkSpd").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_015"];

                // STAT ------------------------------
                trnfStat = m_trnfBg.Find("Display0/DisplayStat/ImageBackground");
                trnfStat.Find("ImageRemainStat/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_016"];
                // The lambda ignores the new bool and re-finds the same Toggle through the
                // captured trnfStat each time it fires. It hands the Toggle itself to
                // OnValueChangedAutoDist, which can read isOn from it.
                trnfStat.Find("ImageRemainStat/Toggle").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedAutoDist(trnfStat.Find("ImageRemainStat/Toggle").GetComponent<Toggle>()); });
                AddSoundEvent(trnfStat.Find("ImageRemainStat/Toggle"));
                trnfStat.Find("ImageStrength/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_017"];
                trnfStat.Find("ImageAgility/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_018"];
                trnfStat.Find("ImageStemina/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_019"];
                trnfStat.Find("ImageIntelligence/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_020"];

                // Captions for the four stat action buttons. The onClick wiring and sound lines
                // below repeat the same paths, so renaming a button in the prefab needs every
                // matching line changed.
                m_trnfBg.Find("Display0/DisplayStat/ButtonInitStat/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_008"];
                m_trnfBg.Find("Display0/DisplayStat/ButtonRcmdStat/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_009"];
                m_trnfBg.Find("Display0/DisplayStat/ButtonConfirm/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_011"];
                m_trnfBg.Find("Display0/DisplayStat/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_012"];
                // These four AddListener calls do not clear earlier runtime listeners first,
                // unlike the costume, mount and constellation buttons.
                m_trnfBg.Find("Display0/DisplayStat/ButtonInitStat").GetComponent<Button>().onClick.AddListener(OpenInitiateStat);
                m_trnfBg.Find("Display0/DisplayStat/ButtonRcmdStat").GetComponent<Button>().onClick.AddListener(OpenRecommendStat);
                m_trnfBg.Find("Display0/DisplayStat/ButtonConfirm").GetComponent<Button>().onClick.AddListener(OnDistributeStat);
                m_trnfBg.Find("Display0/DisplayStat/ButtonCancel").GetComponent<Button>().onClick.AddListener(OnCancelStat);
                AddSoundEvent(m_trnfBg.Find("Display0/DisplayStat/ButtonInitStat"));
                AddSoundEvent(m_trnfBg.Find("Display0/DisplayStat/ButtonRcmdStat"));
                AddSoundEvent(m_trnfBg.Find("Display0/DisplayStat/ButtonConfirm"));
                AddSoundEvent(m_trnfBg.Find("Display0/DisplayStat/ButtonCancel"));

                // Slots 0 to 3 of m_stepperCtrls receive the strength, agility, stamina and
                // intelligence steppers in that order, so an array index picks the stat row. The
                // array must already hold at least four slots or these assignments throw
                // IndexOutOfRangeException.
                m_stepperCtrls[0] = trnfStat.Find("ImageStrength/Stepper").GetComponent<StepperControl>();
                m_stepperCtrls[1] = trnfStat.Find("ImageAgility/Stepper").GetComponent<StepperControl>();
                m_stepperCtrls[2] = trnfStat.Find("ImageStemina/Stepper").GetComponent<StepperControl>();
                m_stepperCtrls[3] = trnfStat.Find("ImageIntelligence/Stepper").GetComponent<StepperControl>();

                for (int i = 0; i < 4; i++)
                {
                    // All four steppers share the same add, subtract and set handlers and ask
                    // GetRemainStat for the points left. += appends, so running case 0 again
                    // subscribes each handler once more per stepper.
                    m_stepperCtrls[i].AddValue += OnAddValue;
                    m_stepperCtrls[i].SubtractValue += OnSubstractValue;
                    m_stepperCtrls[i].SetValue += OnSetValue;
                    m_stepperCtrls[i].GetRemainStatEvent += GetRemainStat;
                }

                // Orb
                Transform trnfOrb = m_trnfBg.Find("Display0/DisplayOrb/ImageBackground");
                // The orb panel reuses the four stat row names but takes its captions from its own
                // keys.
                trnfOrb.Find("ImageStrength/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_260"];
                trnfOrb.Find("ImageAgility/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_261"];
                trnfOrb.Find("ImageStemina/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_262"];
                trnfOrb.Find("ImageIntelligence/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_263"];

                // The tip texts and the acquire button are siblings of ImageBackground, which is
                // why they are reached through trnfOrb.parent.
                trnfOrb.parent.Find("TextTipTit").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_264"];
                trnfOrb.parent.Find("TextTip").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_265"];
                trnfOrb.parent.Find("ButtonAcq/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_070"];
                trnfOrb.parent.Find("ButtonAcq").GetComponent<Button>().onClick.AddListener(OnAcquireOrb);

                // Toggles ------------------
                m_trnfBg.Find("Display0/Toggles/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedStatToggle(m_trnfBg.Find("Display0/Toggles/Toggle0").GetComponent<Toggle>()); });
                m_trnfBg.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedStatToggle(m_trnfBg.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>()); });
                m_trnfBg.Find("Display0/Toggles/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedStatToggle(m_trnfBg.Find("Display0/Toggles/Toggle2").GetComponent<Toggle>()); });
                AddSoundEvent(m_trnfBg.Find("Display0/Toggles/Toggle0"));
                AddSoundEvent(m_trnfBg.Find("Display0/Toggles/Toggle1"));
                AddSoundEvent(m_trnfBg.Find("Display0/Toggles/Toggle2"));
                break;

            case 1:
                // Display 1 has two button sets: the inventory pair here and a second
                // cancel/arrange pair under Display1/Disassemble. Both Arrange buttons call
                // OnArrangeInventory.
                m_trnfBg.Find("Display1/Inventory/ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_026"];
                m_trnfBg.Find("Display1/Inventory/ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_027"];
                m_trnfBg.Find("Display1/Inventory/ButtonDisassemble").GetComponent<Button>().onClick.AddListener(OpenDisassemble);
                m_trnfBg.Find("Display1/Inventory/ButtonArrange").GetComponent<Button>().onClick.AddListener(OnArrangeInventory);
                AddSoundEvent(m_trnfBg.Find("Display1/Inventory/ButtonDisassemble"));
                AddSoundEvent(m_trnfBg.Find("Display1/Inventory/ButtonArrange"));

                // The disassemble panel inside the center background has its own confirm button,
                // wired to OnDisassembleGear. OpenDisassemble and CloseDisassemble are wired to
                // the inventory and cancel buttons.
                trnfDis = m_trnfBg.Find("Display1/ImageCenterBackground/Disassemble");
                trnfDis.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_031"];
                trnfDis.Find("ButtonDisassemble").GetComponent<Button>().onClick.AddListener(OnDisassembleGear);
                AddSoundEvent(trnfDis.Find("ButtonDisassemble"));

                // Five grade filter checkboxes for disassembly. Each one passes its own Toggle to
                // OnValueChangedCheckGrade, so a single handler serves all five.
                trnfDis.Find("Image/Toggle0/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_034"];
                trnfDis.Find("Image/Toggle1/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_035"];
                trnfDis.Find("Image/Toggle2/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_036"];
                trnfDis.Find("Image/Toggle3/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_037"];
                trnfDis.Find("Image/Toggle4/Label").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_038"];

                trnfDis.Find("Image/Toggle0").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedCheckGrade(trnfDis.Find("Image/Toggle0").GetComponent<Toggle>()); });
                trnfDis.Find("Image/Toggle1").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedCheckGrade(trnfDis.Find("Image/Toggle1").GetComponent<Toggle>()); });
                trnfDis.Find("Image/Toggle2").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedCheckGrade(trnfDis.Find("Image/Toggle2").GetComponent<Toggle>()); });
                trnfDis.Find("Image/Toggle3").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedCheckGrade(trnfDis.Find("Image/Toggle3").GetComponent<Toggle>()); });
                trnfDis.Find("Image/Toggle4").GetComponent<Toggle>().onValueChanged.AddListener((value) => { OnValueChangedCheckGrade(trnfDis.Find("Image/Toggle4").GetComponent<Toggle>()); });
                AddSoundEvent(trnfDis.Find("Image/Toggle0"));
                AddSoundEvent(trnfDis.Find("Image/Toggle1"));
                AddSoundEvent(trnfDis.Find("Image/Toggle2"));
                AddSoundEvent(trnfDis.Find("Image/Toggle3"));
                AddSoundEvent(trnfDis.Find("Image/Toggle4"));

                // The Disassemble child directly under Display1 is a different node from
                // ImageCenterBackground/Disassemble above, and holds the cancel and arrange
                // buttons shown during disassembly.
                m_trnfBg.Find("Display1/Disassemble/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_029"];
                m_trnfBg.Find("Display1/Disassemble/ButtonArrange/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_027"];
                m_trnfBg.Find("Display1/Disassemble/ButtonCancel").GetComponent<Button>().onClick.AddListener(CloseDisassemble);
                m_trnfBg.Find("Display1/Disassemble/ButtonArrange").GetComponent<Button>().onClick.AddListener(OnArrangeInventory);
                m_trnfBg.Find("Display1/Disassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_040"];
                AddSoundEvent(m_trnfBg.Find("Display1/Disassemble/ButtonCancel"));
                AddSoundEvent(m_trnfBg.Find("Display1/Disassemble/ButtonArrange"));


                //---------------------------------------------------
                Transform trnfbottom = m_trnfBg.Find("Display1/ImageCenterBackground/Inventory/BottomButtons");

                // btn is declared in this switch section, but under C# scoping its name spans the
                // whole switch block. Case 5 assigns and reuses it, so moving this declaration
                // into a nested block would break case 5.
                Button btn = trnfbottom.Find("ButtonEnchant").GetComponent<Button>();
                // Clearing before adding leaves one runtime listener per bottom button even if
                // this case runs again. The constant passed to OnClickBuffInfo is 0 for Enchant, 1
                // for Rare, 2 for Achieve and 3 for Honor.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => { OnClickBuffInfo(0); });

                btn = trnfbottom.Find("ButtonRare").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => { OnClickBuffInfo(1); });

                btn = trnfbottom.Find("ButtonAchieve").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(()=> { OnClickBuffInfo(2); });

                btn = trnfbottom.Find("ButtonHonor").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => { OnClickBuffInfo(3); });
                break;

            case 2:
                // Loads the ToggleCostume prefab from the gui_popupcharacter bundle and keeps its
                // Transform in m_trnfTogglepref; this method instantiates nothing from it.
                m_trnfTogglepref = Config.instance.LoadBundleAsset<GameObject>("gui_popupcharacter", "ToggleCostume").transform;

                Transform trnfCostume = m_trnfBg.Find("Display2/ImageBackground");

                // Costume options
                Transform trnfOption = trnfCostume.Find("ImageCostumeOption");
                trnfOption.Find("ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_001"];

                // Costume Enchant
                Transform trnfEnchant = trnfCostume.Find("ImageCostumeEnchant");
                trnfEnchant.Find("ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_023"];
                trnfEnchant.Find("ButtonEnchant/Text").GetComponent<Text>().text = Config.instance.Dic["A37_BTN_003"];

                // The enchant and disassemble buttons are cleared before their handlers are added,
                // so re-running case 2 keeps one handler each.
                Button btnEnchant = trnfEnchant.Find("ButtonEnchant").GetComponent<Button>();
                btnEnchant.onClick.RemoveAllListeners();
                btnEnchant.onClick.AddListener(OnEnchantCostume);

                AddSoundEvent(trnfEnchant.Find("ButtonEnchant"));

                trnfEnchant.Find("ButtonDisassemble/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_104"];

                Button btnDisassemble = trnfEnchant.Find("ButtonDisassemble").GetComponent<Button>();
                btnDisassemble.onClick.RemoveAllListeners();
                btnDisassemble.onClick.AddListener(OnDisassembleCostume);

                AddSoundEvent(trnfEnchant.Find("ButtonDisassemble"));

                // Show costume
                trnfCostume.Find("CheckBox/Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_025"];

                toggleShowCostume = trnfCostume.Find("CheckBox").GetComponent<Toggle>();
                // isOn is synced from the selected character's CostumeVisible before this call's
                // listener is attached, so the new listener does not receive that initial change.
                // A listener left from an earlier call is still attached at this point and would
                // be invoked if the value changes.
                toggleShowCostume.isOn = Config.instance.SelectedPlayCharacter.CostumeVisible;
                toggleShowCostume.onValueChanged.RemoveAllListeners();
                toggleShowCostume.onValueChanged.AddListener((value) => { OnValueChangedShowCostume(toggleShowCostume); });
                AddSoundEvent(trnfCostume.Find("CheckBox"));


                // Costume collection
                Button btnCostumeCeo = trnfCostume.Find("ButtonCostumeCollection").GetComponent<Button>();
                btnCostumeCeo.onClick.RemoveAllListeners();
                btnCostumeCeo.onClick.AddListener(OnShowCostumeCollection);
                trnfCostume.Find("ButtonCostumeCollection/Text").GetComponent<Text>().text = Config.instance.Dic["A37_TXT_022"];
                AddSoundEvent(trnfCostume.Find("ButtonCostumeCollection"));

                // Menu 52 gates the collection button: it is shown only when m_gameUI reports that
                // menu as activated and hidden otherwise. The check runs once per call of this
                // case.
                if (!m_gameUI.IsMenuActivated(52))
                {
                    btnCostumeCeo.gameObject.SetActive(false);
                }
                else
                {
                    btnCostumeCeo.gameObject.SetActive(true);
                }                
                // Unlike the other costume buttons, the help button gets no AddSoundEvent.
                Button btnHelp = trnfCostume.Find("ButtonHelp").GetComponent<Button>();
                btnHelp.onClick.RemoveAllListeners();
                btnHelp.onClick.AddListener(OpenCostumeHelpPopup);

                break;

            case 3:
                // Skill display section headers, inside the scroll view's content.
                Transform trnfSkill = m_trnfBg.Find("Display3/ImageInfo1/Scroll View/Viewport/Content");
                trnfSkill.Find("Image1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_198"]; // 일반
                trnfSkill.Find("Image2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_199"]; // 패시브

                Transform trnfReq = m_trnfBg.Find("Display3/ImageInfo2"); // 요구조건
                trnfReq.Find("TextReqLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_200"];
                trnfReq.Find("ImageMastery/TextMastery").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_202"];
                trnfReq.Find("TextReqRes").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_204"];

                m_trnfBg.Find("Display3/ImageCenterBackground/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_357"];
                m_trnfBg.Find("Display3/ButtonSkillLevelUp/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_057"];
                // The level-up listener is added without clearing existing ones.
                m_trnfBg.Find("Display3/ButtonSkillLevelUp").GetComponent<Button>().onClick.AddListener(OnLevelUpSkill);
                AddSoundEvent(m_trnfBg.Find("Display3/ButtonSkillLevelUp"));
                break;

            case 4:
                // Tradition display: one acquire button plus fixed captions for the level limit,
                // buff and condition rows.
                Transform trnfTradition = m_trnfBg.Find("Display4");
                trnfTradition.Find("ButtonTradition/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_062"];
                trnfTradition.Find("ButtonTradition").GetComponent<Button>().onClick.AddListener(OnAcquireTradition);
                AddSoundEvent(trnfTradition.Find("ButtonTradition"));

                trnfTradition.Find("ImageCenterBackground/ImageLevel/ImageLevelLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_216"];
                trnfTradition.Find("ImageBuff/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_218"];
                trnfTradition.Find("ImageCondition/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_226"];
                trnfTradition.Find("ImageCondition/TextReqLvl").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_227"];
                trnfTradition.Find("ImageCondition/TextReqRes").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_228"];
                break;

            case 5:
                Transform trnfEnch = m_trnfBg.Find("Display5/ImageCenterBackground");

                Transform trnfAttrs = trnfEnch.Find("FlyAttrs");
                // Fills ten fixed labels, TextItem0 to TextItem9. Items 0 to 8 take attribute
                // names from Config.instance.GetAttrName by id, and item 9 takes a dictionary
                // string. For example, i = 6 finds TextItem6 and writes GetAttrName(5), while i =
                // 7 writes GetAttrName(23).
                for (int i = 0; i < 10; i++)
                {
                    Transform trnfAttr = trnfAttrs.Find("TextItem" + (i));

                    string strAttrName = string.Empty;
                    switch (i)
                    {
                        case 0: strAttrName = Config.instance.GetAttrName(7); break;  // 힘
                        case 1: strAttrName = Config.instance.GetAttrName(8); break;  // 민첩	
                        case 2: strAttrName = Config.instance.GetAttrName(9); break;  // 체력
                        case 3: strAttrName = Config.instance.GetAttrName(10); break;  // 지성
                        case 4: strAttrName = Config.instance.GetAttrName(11); break;  // 정신
                        case 5: strAttrName = Config.instance.GetAttrName(12); break;  // 의지
                        case 6: strAttrName = Config.instance.GetAttrName(5); break;  // HP

                        case 7: strAttrName = Config.instance.GetAttrName(23); break;  // 물리공격
                        case 8: strAttrName = Config.instance.GetAttrName(16); break;  // 물리방어
                        case 9: strAttrName = Config.instance.Dic["A30_TXT_001"]; break;
                    }
                    trnfAttr.GetComponent<Text>().text = strAttrName;
                }

                Transform trnfMntEnch = m_trnfBg.Find("Display5/ImageEnchant");
                trnfMntEnch.Find("Image/ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_283"];
                trnfMntEnch.Find("Image/ImageSeed/TextNm").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_285"];
                trnfMntEnch.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_286"];

                // Enchant button
                trnfMntEnch.Find("ButtonEnchant/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_037"];
                // btnEnch and btnAuto are method-level locals because the auto toggle's lambda
                // captures both. Unlike the other toggle lambdas in this method, it forwards the
                // new isOn value to OnClickAutoButton along with the two controls.
                btnEnch = trnfMntEnch.Find("ButtonEnchant").GetComponent<Button>();
                btnEnch.onClick.RemoveAllListeners();
                btnEnch.onClick.AddListener(OnEnchantMountHandler);
                
                btnAuto = trnfMntEnch.Find("ButtonAutoEnchant").GetComponent<Toggle>();
                btnAuto.onValueChanged.RemoveAllListeners();
                btnAuto.onValueChanged.AddListener((isOn) => { OnClickAutoButton(isOn, btnEnch, btnAuto); });


                // This is the btn declared in case 1; C# requires it to be assigned here before
                // its first use in this section.
                btn = trnfEnch.Find("ButtonReinforcementBreath").GetComponent<Button>();

                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(OpenPopupReinforcementBreath);

                btn = trnfEnch.Find("ButtonSpellOfTheWitch").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                // The two additional-enchant buttons share OpenPopupAdditionalEnchant and differ
                // only by its argument: 1 for the witch button and 2 for the wind button.
                btn.onClick.AddListener(() => OpenPopupAdditionalEnchant(1));

                btn = trnfEnch.Find("ButtonBlessingOfTheWind").GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => OpenPopupAdditionalEnchant(2));

                AddSoundEvent(trnfEnch.Find("ButtonReinforcementBreath"));
                AddSoundEvent(trnfEnch.Find("ButtonSpellOfTheWitch"));
                AddSoundEvent(trnfEnch.Find("ButtonBlessingOfTheWind"));
                break;

            case 6:
                Transform trnfConstel = m_trnfBg.Find("Display6/ImageCenterBackground");
                trnfConstel.Find("ImageMain/ImageAttrs/Image/Text").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_012"];

                trnfConstel.Find("Constel/ImageAttrs/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_073"];
                Button btnconAttrs = trnfConstel.Find("Constel/ImageAttrs/Button").GetComponent<Button>();
                btnconAttrs.onClick.RemoveAllListeners();
                // PlayButtonSound is registered ahead of the action handler. The constellation
                // buttons get their click sound this way, not through AddSoundEvent.
                btnconAttrs.onClick.AddListener(PlayButtonSound);
                btnconAttrs.onClick.AddListener(OpenConstellationBuff);

                trnfConstel.Find("Constel/ImageCnd/ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A03_NAME_014"];
                trnfConstel.Find("Constel/ImageCnd/TextAttr0").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_297"];
                trnfConstel.Find("Constel/ImageCnd/TextAttr1").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_298"];
                trnfConstel.Find("Constel/ImageCnd/TextAttr2").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_299"];
                trnfConstel.Find("Constel/ImageCnd/TextAttr3").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_300"];
                trnfConstel.Find("Constel/ImageCnd/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_074"];
                Button btnconCnd = trnfConstel.Find("Constel/ImageCnd/Button").GetComponent<Button>();
                btnconCnd.onClick.RemoveAllListeners();
                btnconCnd.onClick.AddListener(PlayButtonSound);
                btnconCnd.onClick.AddListener(OnAcquireConstellationHandler);

                trnfConstel.Find("Constel/ImageStep/ImageTit/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_411"];
                trnfConstel.Find("Constel/ImageStep/TextAttr0").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_412"];
                trnfConstel.Find("Constel/ImageStep/TextAttr1").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_413"];
                // The step button only receives its caption here; this method attaches no click
                // handler to it.
                trnfConstel.Find("Constel/ImageStep/Button/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_078"];

                trnfConstel.Find("Constel/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_438"];
                Button btnconstelback = trnfConstel.Find("Constel/ButtonBack").GetComponent<Button>();
                btnconstelback.onClick.RemoveAllListeners();
                btnconstelback.onClick.AddListener(PlayButtonSound);
                // The back button's action is DisplayConstellation, registered after the sound as
                // on the other constellation buttons.
                btnconstelback.onClick.AddListener(DisplayConstellation);
                break;

            case 7:
                Transform trnfResource =  m_trnfBg.Find("Display7/ImageBackground/Scroll View/Viewport/Content");

                // Declared outside the loop and reassigned for each qualifying row.
                Button btnResource = null;
                // Builds one row per EAbilityResourceType value below MAX. Child names use a
                // two-digit index, and caption keys count up from 369. For example, i = 3 finds
                // ResourceItem:03/Text and reads A03_TXT_372, while i = 12 finds
                // ResourceItem:12/Text and reads A03_TXT_381.
                for (int i = 0; i < (int)EAbilityResourceType.MAX; i++)
                {
                    trnfResource.Find("ResourceItem:" + i.ToString("00") + "/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_" + (369 + i)];
                    // Only types ordered after TULIP get a go button wired to OnGoResource. Rows
                    // up to and including TULIP only receive their caption, so this code never
                    // looks up a Button under them.
                    if (i > (int)EAbilityResourceType.TULIP)
                    {
                        btnResource = trnfResource.Find("ResourceItem:" + i.ToString("00") + "/Button").GetComponent<Button>();
                        btnResource.transform.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_101"];

                        btnResource.onClick.RemoveAllListeners();
                        btnResource.onClick.AddListener(OnGoResource);
                    }
                }
                break;
        }
    }
}
