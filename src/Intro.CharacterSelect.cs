/*
 * Runs the intro scene's character screens: the result handlers for character creation, the
 * three-slot select page with paging, the 3D preview characters and their gear, selection
 * highlighting, delete confirmation and game start. It also covers the permission popup, the fixed
 * preview characters for the create screen, background music and effects, the message popup and
 * modal alerts. The select page reads Config.instance.CharacterList and SelectedIndex, reuses the
 * three introCharacters slots, and keeps the highlighted and pending-delete indexes in introData.
 * Popups switch the operation through SetOperation, and their close methods restore
 * PreviousOperation. Screens are torn down through CharacterSelect_Reset, which disposes the slot
 * previews before another screen opens.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RTLService;
using UnityEngine.SceneManagement;

public partial class Intro : View
{
    #region CharacterCreate Func

    /// <summary>
    /// Handles a successful creation. It sends two tracking events, then starts the game with the
    /// current selection and closes the loading overlay.
    /// </summary>
    public void CharacterCreate_Create_Succese()
    {
        Config.instance.SendTrackEvent("Create_character", null);
        Config.instance.SendTapjoyTracking("Create Character", false);
        
        CharacterSelect_GameStart();
        SimpleLoading_Close();
    }

    public void CharacterCreate_Create_Failed(int nRes)
    {
        SimpleLoading_Close();
        // Each known server code fills the shared A01_TXT_031 template with its own text. For
        // example, nRes 102 gives A01_TXT_032, and any code other than 101 to 103 falls back to
        // A01_TXT_067.
        switch (nRes)
        {
            case 101: MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_031"], Config.instance.Dic["A01_TXT_076"])); break;
            case 102: MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_031"], Config.instance.Dic["A01_TXT_032"])); break;
            case 103: MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_031"], Config.instance.Dic["A01_TXT_068"])); break;
            default: MessageLog_Open(string.Format(Config.instance.Dic["A01_TXT_031"], Config.instance.Dic["A01_TXT_067"])); break;
        }
    }
    #endregion

    #region CharactserSelect Func
    /// <summary>
    /// Shows the page of three slots that holds Config.instance.SelectedIndex, or goes to the
    /// create screen when the list is empty. With pageChange set, introData is kept and the
    /// previous page's previews are disposed before the slots are refilled.
    /// </summary>
    public void CharacterSelect_Open(bool isCameraAnim, bool pageChange = false)
    {
        if (Config.instance.CharacterList.Count > 0)
        {
            // Index of the last page, counted from zero at three characters per page. For example,
            // 7 characters give (7-1)/3 = 2, so there are pages 0..2 and the label reads "n/3".
            int slotPageMax = (Config.instance.CharacterList.Count - 1) / 3;
            // The page comes from the selected index. For example, SelectedIndex 4 gives page 1,
            // which shows list entries 3..5.
            m_nSlotPageNum = Config.instance.SelectedIndex / 3;

            // Paging controls appear only with more than three characters, and then every create
            // button is hidden. With three or fewer, only the empty slots get a create button: a
            // count of 1 enables buttons 1 and 2.
            if (Config.instance.CharacterList.Count > 3)
            {
                ui_CharacterSelect_Page.gameObject.SetActive(true);

                ui_CharacterSelect_Text_SlotLabel.text = string.Format("{0}/{1}", m_nSlotPageNum + 1, slotPageMax + 1);

                // Prev is hidden on the first page and Next on the last, so the page number stays
                // between 0 and slotPageMax.
                if (m_nSlotPageNum <= 0)
                {
                    ui_CharacterSelect_Button_Prev.gameObject.SetActive(false);

                }
                else
                {
                    ui_CharacterSelect_Button_Prev.gameObject.SetActive(true);
                }

                if (m_nSlotPageNum >= slotPageMax)
                {
                    ui_CharacterSelect_Button_Next.gameObject.SetActive(false);

                }
                else
                {
                    ui_CharacterSelect_Button_Next.gameObject.SetActive(true);
                }
                for (int i = 0; i < 3; i++)
                {
                    ui_CharacterSelect_Button_Create[i].gameObject.SetActive(false);
                }
            }
            else
            {
                ui_CharacterSelect_Page.gameObject.SetActive(false);

                for (int i = Config.instance.CharacterList.Count; i < 3; i++)
                {
                    ui_CharacterSelect_Button_Create[i].gameObject.SetActive(true);
                }
            }
            // Input stays blocked while the open animation runs. CharacterSelect_ClickedBlock
            // switches the operation to CharacterSelect when it lifts the block.
            SetOperation(IntroOperation.Animation);
            StartCoroutine(CharacterSelect_ClickedBlock());

            // introData is cleared only on a fresh open. Paging keeps it, and the selection call
            // below passes pageChange so the highlight is still redone.
            if (!pageChange)
            {
                introData.Reset();
            }
            
            introCamera.gameObject.SetActive(true);
            ui_CharacterSelect_Panel.gameObject.SetActive(true);

            // 캐릭터 선택화면 캐릭터 빈슬롯 처리
            int minValue = m_nSlotPageNum * 3;
            int maxValue;
            if (Config.instance.CharacterList.Count - minValue > 3)
                maxValue = minValue + 2;
            else
                maxValue = Config.instance.CharacterList.Count - 1;

            // maxValue % 3 is the slot of the last character on the page. With maxValue 4 it is
            // slot 1, so Character3 is hidden. When it is 2 all three are re-enabled, which undoes
            // slots hidden by an earlier, shorter page.
            if (maxValue % 3 != 2)
            {
                //캐릭터 빈슬롯 시작 위치 찾기
                for (int i = (maxValue % 3) + 1; i < 3; i++)
                {
                    ui_CharacterSelect_Panel
                        .Find("RightPanel/Character/Character" + (i + 1).ToString()).gameObject.SetActive(false);
                }

            }
            else
            {   //캐릭터 선택화면에서 array로 select 이미지와 스프라이트가 밀리는 문제 처리 
                for (int i = 0; i < 3; i++)
                {
                    ui_CharacterSelect_Panel.Find("RightPanel/Character/Character" + (i + 1).ToString()).gameObject.SetActive(true);
                }
            }
            

            // 딴 슬롯에 있던 캐릭터 처리
            if(pageChange)
            {
                // All three slots are disposed before they are reused, so preview objects from the
                // previous page do not stay in the scene.
                for (int i = 0; i < 3; i++)
                {
                    introCharacters[i].Dispose();
                }
            }
            

            // Slots are filled until the list runs out. ParentHeroId counts from 1, so the prefab
            // index is ParentHeroId - 1.
            for (int i = 0; i < 3; i++)
            {
                if (m_nSlotPageNum * 3 + i >= Config.instance.CharacterList.Count)
                    break;

                introCharacters[i].SetGameObject(Instantiate(introResources.prefab_character[Config.instance.CharacterList[m_nSlotPageNum * 3 + i].ParentHeroId - 1]));
                introCharacters[i].equipment.SetBroom(false, Config.instance.CharacterList[m_nSlotPageNum * 3 + i].MountTierId);

                // A visible costume with a nonzero id is applied as a whole together with the gear
                // list. Otherwise each piece of gear is applied on its own.
                if (Config.instance.CharacterList[m_nSlotPageNum * 3 + i].CostumeId > 0 && Config.instance.CharacterList[m_nSlotPageNum * 3 + i].CostumeVisible)
                {
                    introCharacters[i].equipment.Init(Config.instance.CharacterList[m_nSlotPageNum * 3 + i].ParentHeroId);
                    introCharacters[i].equipment.SetCharacterIdx(Config.instance.CharacterList[m_nSlotPageNum * 3 + i].ParentHeroId);
                    introCharacters[i].equipment.SetCostume(Config.instance.CharacterList[m_nSlotPageNum * 3 + i].CostumeId, Config.instance.CharacterList[m_nSlotPageNum * 3 + i].EquippedHeroGearList);
                }
                else
                {
                    introCharacters[i].equipment.SetCharacterIdx(Config.instance.CharacterList[m_nSlotPageNum * 3 + i].ParentHeroId);

                    EquippedHeroGear heroGear;
                    var changedSlot = new System.Collections.Generic.List<int>();
                    for (int j = 0; j < Config.instance.CharacterList[m_nSlotPageNum * 3 + i].EquippedHeroGearList.Count; j++)
                    {
                        //  intro character에 아바타 입음
                        heroGear = Config.instance.CharacterList[m_nSlotPageNum * 3 + i].EquippedHeroGearList[j];
                        // Only slot ids 6 and 8 to 11 change the preview. Gear in any other slot
                        // is skipped.
                        switch (heroGear.SlotId)
                        {
                            case 6:
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                                changedSlot.Add(heroGear.SlotId);
                                introCharacters[i].equipment.ChangeEquipment(heroGear.SlotId, heroGear.HeroGear.GearId, heroGear.HeroGear.EnchantLevel);
                                break;
                        }
                    }
                    // Slots that had no gear get a default. Slot 6 gets gear id 0, and slots 8 to
                    // 11 get slot*1000 (for example slot 9 gets 9000), all at enchant 0.
                    if (!changedSlot.Contains(6))
                        introCharacters[i].equipment.ChangeEquipment(6, 0, 0);
                    if (!changedSlot.Contains(8))
                        introCharacters[i].equipment.ChangeEquipment(8, 8000, 0);
                    if (!changedSlot.Contains(9))
                        introCharacters[i].equipment.ChangeEquipment(9, 9000, 0);
                    if (!changedSlot.Contains(10))
                        introCharacters[i].equipment.ChangeEquipment(10, 10000, 0);
                    if (!changedSlot.Contains(11))
                        introCharacters[i].equipment.ChangeEquipment(11, 11000, 0);
                }
                introCharacters[i].animator.SetBool("change", false);
                introCharacters[i].SetFx(Instantiate(introResources.prefab_character_fx[Config.instance.CharacterList[m_nSlotPageNum * 3 + i].ParentHeroId - 1]));
                introCharacters[i].fx.transform.localPosition = CharacterPosition;
                introCharacters[i].fx.transform.localEulerAngles = CharacterRotation;
                introCharacters[i].fx.transform.localScale = CharacterScale;

                // Every filled slot starts in the unselected pose. CharacterSelect_SelectCharacter
                // then moves the chosen one forward.
                SetTransform_Character(i, false);
                CharacterSelect_Open_InitData(i, (m_nSlotPageNum * 3 + i));
            }

            StartCoroutine(CharacterSelect_Open_UIAnimation());

            // With the camera animation, the selected character's animation waits 0.8 seconds;
            // otherwise it starts at once.
            if (isCameraAnim)
            {
                CharacterSelect_SelectCharacter(Config.instance.SelectedIndex, 0.8f, pageChange);
            }
            else
            {
                CharacterSelect_SelectCharacter(Config.instance.SelectedIndex, 0f, pageChange);
            }
        }
        else 
        {
            CharacterCreate_Open(true);
        }
    }


    /// <summary>
    /// Fills one slot's UI from the list entry at characterIndex. The face sprite is found by name
    /// with two-digit ids, so hero 2 with face 5 gives "Image/img_face_02_05". The job text comes
    /// from the DefaultCharacterList entry with the same CharacterId, which is expected to exist.
    /// The nickname goes through RTL.Convert, the level is shown as "Lv.N", and the preview is
    /// scaled by that entry's ViewScale.
    /// </summary>
    void CharacterSelect_Open_InitData(int slotIndex, int characterIndex)
    {
        ui_CharacterSelect_Image_CharactersSelect[slotIndex].sprite = GetSafeComponent<Image>(introResoucesBox.Find(string.Format("Image/img_face_{0:00}_{1:00}", Config.instance.CharacterList[characterIndex].ParentHeroId, Config.instance.CharacterList[characterIndex].FaceId))).sprite;
        var characterData = Config.instance.DefaultCharacterList.Find(id => id.CharacterId == Config.instance.CharacterList[characterIndex].CharacterId);
        GetSafeComponent<Text>(ui_CharacterSelect_Button_Characters[slotIndex].transform, "Job").text = characterData.Name;
        GetSafeComponent<Text>(ui_CharacterSelect_Button_Characters[slotIndex].transform, "NickName").text = RTL.Convert(Config.instance.CharacterList[characterIndex].Name, RTL.NumberFormat.Arabic, false);
        GetSafeComponent<Text>(ui_CharacterSelect_Button_Characters[slotIndex].transform, "Level").text = "Lv." + Config.instance.CharacterList[characterIndex].TotalLevel;
        
        ui_CharacterSelect_Image_CharactersSelect[slotIndex].gameObject.SetActive(true);
        introCharacters[slotIndex].transform.scale = CharacterScale * characterData.ViewScale;   
    }

    /// <summary>
    /// The right panel is placed 700 units to the right, waits 0.2 seconds, then slides back to the
    /// origin over 0.25 seconds.
    /// </summary>
    IEnumerator CharacterSelect_Open_UIAnimation()
    {
        ui_CharacterSelect_Panel_Right.localPosition = new Vector3(700, 0, 0);

        yield return new WaitForSeconds(0.2f);

        ui_CharacterSelect_Panel_Right.DOLocalMove(Vector3.zero, 0.25f);

    }
    /// <summary>
    /// Turns the EventSystem off for two seconds so nothing can be clicked during the open
    /// animation, then sets the select operation and turns input back on.
    /// </summary>
    IEnumerator CharacterSelect_ClickedBlock()
    {
        mEventSystem.enabled = false;

        yield return new WaitForSeconds(2f);
        SetOperation(IntroOperation.CharacterSelect);
        mEventSystem.enabled = true;
    }

    /// <summary>
    /// Clears m_bOpenAlert, tears down the select screen and returns to the main lobby.
    /// </summary>
    public void CharacterSelect_Close()
    {
        m_bOpenAlert = false;
        if (CharacterSelect_Reset())
        {
            ui_CharacterSelect_Panel.gameObject.SetActive(false);
            MainLobby_Open();
        }
    }

    /// <summary>
    /// Turns off every slot's SelectFX, disposes the previews that are not null, and clears and
    /// hides the face images and create buttons. It always returns true, so callers that check it
    /// always go on.
    /// </summary>
    public bool CharacterSelect_Reset()
    {
        for (int i = 0; i < ui_CharacterSelect_Image_CharactersSelect.Length; i++)
        {
            ui_CharacterSelect_Image_CharactersSelect[i].transform.Find("SelectFX").gameObject.SetActive(false);
        }

        for (int i = 0; i < introCharacters.Length; i++)
        {
            if (introCharacters[i] != null)
            {
                introCharacters[i].Dispose();
            }
        }


        for (int i = 0; i < 3; i++)
        {
            ui_CharacterSelect_Image_CharactersSelect[i].sprite = null;
            ui_CharacterSelect_Image_CharactersSelect[i].gameObject.SetActive(false);
            ui_CharacterSelect_Button_Create[i].gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Destroys the panel at once and drops the references to it. After this, the CharacterSelect_
    /// methods that use these fields cannot run.
    /// </summary>
    void CharacterSelect_Dispose()
    {
        DestroyImmediate(ui_CharacterSelect_Panel.gameObject);
        ui_CharacterSelect_Panel = null;
        ui_CharacterSelect_Panel_Delete = null;
        ui_CharacterSelect_Panel_Right = null;

        ui_CharacterSelect_Transform_Baner = null;

        ui_CharacterSelect_Button_OpenDeletePopup = null;
        ui_CharacterSelect_Button_GameStart = null;
        ui_CharacterSelect_Button_Delete = null;
        ui_CharacterSelect_Button_Create = null;
        ui_CharacterSelect_Button_CloseDeletePopup = null;
        ui_CharacterSelect_Button_Characters = null;
        ui_CharacterSelect_Button_Back = null;

        ui_CharacterSelect_Image_CharactersSelect = null;

        ui_CharacterSelect_InputField_Delete = null;
    }

    /// <summary>
    /// characterIndex is a full list index, and %3 gives its slot: index 4 goes to slot 1.
    /// introData holds the highlighted slot, with -1 meaning none. Reselection is skipped only when
    /// the slot is unchanged and no page change happened, because the same slot on a new page holds
    /// a different character. The old slot is reset before the new one is raised.
    /// </summary>
    void CharacterSelect_SelectCharacter(int characterIndex, float delay, bool pageChange = false)
    {
        var index = introData.CharacterSelect_SelectNumber_Character;
        if (!index.Equals(characterIndex % 3) || pageChange)
        {
            if (!index.Equals(-1))
            {
                CharacterSelect_SelectFX(index % 3, false);
                SetTransform_Character(index % 3, false);
            }

            introData.CharacterSelect_SelectNumber_Character = characterIndex % 3;
            
            Config.instance.SelectedPlayCharacter = Config.instance.CharacterList[characterIndex];
            SetTransform_Character(characterIndex % 3, true);
            CharacterSelect_SelectFX(characterIndex % 3, true);
            StartCoroutine(CharacterSelect_CharacterAnimation(characterIndex, delay));
        }
    }

    /// <summary>
    /// characterId here is a list index, not an id. After the delay, Mercenary plays "skill1" and
    /// Acrobat and Magician play "win"; other values trigger nothing. A fresh copy of the create
    /// effect is then attached to the slot, and the class's select sound plays.
    /// </summary>
    IEnumerator CharacterSelect_CharacterAnimation(int characterId, float delay)
    {
        yield return new WaitForSeconds(delay);
        switch ((GalmerelCharacter)(Config.instance.CharacterList[characterId].ParentHeroId - 1))
        {
            case GalmerelCharacter.Mercenary:
                introCharacters[characterId % 3].animator.SetTrigger("skill1");   // Mercenary
                break;

            case GalmerelCharacter.Acrobat:
                introCharacters[characterId % 3].animator.SetTrigger("win");   // Acrobat
                break;
            case GalmerelCharacter.Magician:
                introCharacters[characterId % 3].animator.SetTrigger("win");   // Magician
                break;

            default:
                break;
        }
        
        introResources.prefab_characterSelect_Fx = Instantiate(introResources.prefab_CharacterCreate_FX);
        // The copy is kept inactive while it is reparented and zeroed, then turned on, so it
        // starts playing at its final place. Each call replaces the stored
        // prefab_characterSelect_Fx reference with the new copy.
        introResources.prefab_characterSelect_Fx.SetActive(false);
        introResources.prefab_characterSelect_Fx.transform.parent = introCharacters[characterId % 3].transform.transform;
        introResources.prefab_characterSelect_Fx.transform.localPosition = Vector3.zero;
        introResources.prefab_characterSelect_Fx.transform.localEulerAngles = Vector3.zero;
        introResources.prefab_characterSelect_Fx.transform.localScale = Vector3.one;
        introResources.prefab_characterSelect_Fx.SetActive(true);

        Sound_SelectedCharacter_Play(Config.instance.CharacterList[characterId].ParentHeroId - 1);

    }

    /// <summary>
    /// characterId is a slot number from 0 to 2, not a list index.
    /// </summary>
    void CharacterSelect_SelectFX(int characterId, bool isActive)
    {
        ui_CharacterSelect_Image_CharactersSelect[characterId].transform.Find("SelectFX").gameObject.SetActive(isActive);
    }


    /// <summary>
    /// Remembers which list entry the confirmation applies to and clears the typed text left from
    /// an earlier attempt.
    /// </summary>
    void CharacterSelect_DeletePopup_Open(int characterIndex)
    {
        SetOperation(IntroOperation.CharacterDelete);

        introData.CharacterSelect_SelectDeleteNumber_Character = characterIndex;
        ui_CharacterSelect_Panel_Delete.gameObject.SetActive(true);
        ui_CharacterSelect_InputField_Delete.text = string.Empty;
    }


    /// <summary>
    /// Restores the operation that was active before the popup and sets the pending index back to
    /// -1.
    /// </summary>
    void CharacterSelect_DeletePopup_Close()
    {
        CurrentOperation = PreviousOperation;
        introData.CharacterSelect_SelectDeleteNumber_Character = -1;
        ui_CharacterSelect_Panel_Delete.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deletion goes ahead only when the typed text, after RTL conversion, equals the localized
    /// A01_TXT_024 string. The request is sent with the entry's CharacterAccountId, and the popup
    /// closes without waiting for the reply, which CharacterSelect_Delete_Sucesse handles.
    /// </summary>
    void CharacterSelect_Delete()
    {
        string inputMessage = RTL.Convert(ui_CharacterSelect_InputField_Delete.text, RTL.NumberFormat.Arabic, false);
        if (inputMessage.Equals(Config.instance.Dic["A01_TXT_024"]))
        {
            _controller.DeleteCharacter(Config.instance.CharacterList[introData.CharacterSelect_SelectDeleteNumber_Character].CharacterAccountId);
            CharacterSelect_DeletePopup_Close();
        }
        else
        {
            MessageLog_Open(Config.instance.Dic["A01_TXT_034"]);
        }
    }

    /// <summary>
    /// After a deletion, an empty list leads to the create screen. Otherwise the select screen is
    /// rebuilt without the camera delay.
    /// </summary>
    public void CharacterSelect_Delete_Sucesse()
    {
        if (Config.instance.CharacterList.Count == 0)
        {
            m_bOpenAlert = false;
            if (CharacterSelect_Reset())
            {
                ui_CharacterSelect_Panel.gameObject.SetActive(false);
                CharacterCreate_Open(false);
            }
        }
        else
        {
            if (CharacterSelect_Reset())
            {
                CharacterSelect_Open(false);
            }
        }
    }

    public void CharacterSelect_Delete_Failed()
    {
        
    }

    void CharacterSelect_OpenCreate()
    {
        if (CharacterSelect_Reset())
        {
            ui_CharacterSelect_Panel.gameObject.SetActive(false);
            CharacterCreate_Open(false);
        }
    }

    /// <summary>
    /// An IsBlocked result of 2 shows an alert and stops the start. Results 0 and 1, and any other
    /// value, go on. The banner uses the entry at SelectedIndex, and then login time, start time
    /// and optional crash-report user data are recorded.
    /// </summary>
    void CharacterSelect_GameStart()
    {
        switch (Config.instance.SelectedPlayCharacter.IsBlocked())
        {
            case 0: break;
            case 1: break;
            case 2:
                Alert(Config.instance.Dic["A01_TXT_072"], Config.instance.Dic["A04_BTN_016"], null);
                return;
        }

        CharacterSelect_CharacterBaner_Open(Config.instance.CharacterList[Config.instance.SelectedIndex].ParentHeroId);
        _controller.AccountHeroInfo();

        _controller.FyberInit();
        _controller.BannersInfo();
        _controller.StoreBannersInfo();

        Config.instance.LoginTime = Config.instance.GameConfig.GetCurrentServerTime();
        Config.instance.StartTime = Time.realtimeSinceStartup;

        if (Config.instance.UseRaygunSDK() == true)
        {
            /// Raygun Setting
            RaygunInit.SetRaygunClientUser(_controller.SelectedServer.DisplayNo, Config.instance.SelectedPlayCharacter.CharacterAccountId);
            RaygunInit.RegisterLogCallBack();
        }
    }

    /// <summary>
    /// The banner child is picked by hero id: ParentHeroId 3 shows "Character3".
    /// </summary>
    void CharacterSelect_CharacterBaner_Open(int characterId)
    {
        Debug.Log(characterId);
        ui_CharacterSelect_Transform_Baner.Find(string.Format("Character{0}", characterId)).gameObject.SetActive(true);
    }

    #endregion

    #region Access Authority

    /// <summary>
    /// Sets the operation before the popup shows and closes the loading overlay so it does not
    /// cover the popup.
    /// </summary>
    public void AccessAuthority_OpenPopup()
    {
        SetOperation(IntroOperation.AccessAuthority);
        SimpleLoading_Close();
        InitAcecssAuthorityPopup();
        ui_AccessAuthority_Panel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Writes fixed right-to-left labels through RTL.Convert. The OK listeners are removed before
    /// one is added, so repeated openings do not stack handlers.
    /// </summary>
    void InitAcecssAuthorityPopup()
    {
        Transform backGroundTransform = ui_AccessAuthority_Panel.Find("PopupBackground");
        backGroundTransform.Find("TitleText").GetComponent<Text>().text = RTL.Convert("الرجاء منح الإذن لاستخدام اللعبة", RTL.NumberFormat.Arabic, false);

        backGroundTransform.Find("Image/Panel1/Text0").GetComponent<Text>().text = RTL.Convert("قائمة الاتصال", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel1/Text1").GetComponent<Text>().text = RTL.Convert("السماح بالحصول على قائمة الحسابات المسجلة عبر التطبيق", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel1/Text2").GetComponent<Text>().text = RTL.Convert("السماح بزيادة السهولة لتسجيل الأعضاء", RTL.NumberFormat.Arabic, false);

        backGroundTransform.Find("Image/Panel2/Text0").GetComponent<Text>().text = RTL.Convert("قراءة الملفات", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel2/Text1").GetComponent<Text>().text = RTL.Convert("السماح بقراءة ملفات الذاكرة الخارجية", RTL.NumberFormat.Arabic, false);

        backGroundTransform.Find("Image/Panel3/Text0").GetComponent<Text>().text = RTL.Convert("كتابة الملفات", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel3/Text1").GetComponent<Text>().text = RTL.Convert("السماح باستخدام الذاكرة الخارجية", RTL.NumberFormat.Arabic, false);

        backGroundTransform.Find("Image/Panel4/Text0").GetComponent<Text>().text = RTL.Convert("حالة الجهاز", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel4/Text1").GetComponent<Text>().text = RTL.Convert("السماح بالحصول على معلومات حول حالة الجهاز", RTL.NumberFormat.Arabic, false);
        backGroundTransform.Find("Image/Panel4/Text2").GetComponent<Text>().text = RTL.Convert("السماح بالوصول إلى سجل الاتصال ومعرف الجهاز وغير ذلك", RTL.NumberFormat.Arabic, false);

        backGroundTransform.Find("Button/Text").GetComponent<Text>().text = RTL.Convert("موافق", RTL.NumberFormat.Arabic, false);

        ui_AccessAuthority_OK.onClick.RemoveAllListeners();
        ui_AccessAuthority_OK.onClick.AddListener(() =>
        {
            AccessAuthority_Close();
        });
    }

    /// <summary>
    /// Hides the popup and passes control back to the controller.
    /// </summary>
    void AccessAuthority_Close()
    {
        ui_AccessAuthority_Panel.gameObject.SetActive(false);
        _controller.AccessAuthority();
    }

    #endregion

    #region Define Character
    /// <summary>
    /// Builds a preview for the create screen. The enum value is both the slot and the prefab
    /// index, and the equipment index is value+1 to match the 1-based ParentHeroId. Each class gets
    /// fixed gear at enchant 15 (only Mercenary also fills slot 7) and a pet with class-specific
    /// transforms. It always returns true.
    /// </summary>
    bool CharacterCreate(GalmerelCharacter characterId)
    {
        int index = (int)characterId;

        introCharacters[index].SetGameObject(Instantiate(introResources.prefab_character[(int)characterId]));
        introCharacters[index].SetFx(Instantiate(introResources.prefab_character_fx[(int)characterId]));
        introCharacters[index].fx.transform.localPosition = CharacterPosition;
        introCharacters[index].fx.transform.localEulerAngles = CharacterRotation;
        introCharacters[index].fx.transform.localScale = CharacterScale;
        introCharacters[index].equipment.SetCharacterIdx(index + 1);

        switch (characterId)
        {
            case GalmerelCharacter.Mercenary:
                introCharacters[index].equipment.ChangeEquipment(6, 1008, 15);
                introCharacters[index].equipment.ChangeEquipment(7, 7015, 15);
                introCharacters[index].equipment.ChangeEquipment(8, 8022, 15);
                introCharacters[index].equipment.ChangeEquipment(9, 9022, 15);
                introCharacters[index].equipment.ChangeEquipment(10, 10022, 15);
                introCharacters[index].equipment.ChangeEquipment(11, 11022, 15);
                introCharacters[index].AddPet(Instantiate(introResources.prefab_character_pet[index]));
                introCharacters[index].pet.transform.localPosition = PetPosition_Mercenary;
                introCharacters[index].pet.transform.localEulerAngles = PetRotation_Mercenary;
                introCharacters[index].pet.transform.localScale = PetScale_Mercenary;
                break;
            case GalmerelCharacter.Acrobat:
                introCharacters[index].equipment.ChangeEquipment(6, 3008, 15);
                introCharacters[index].equipment.ChangeEquipment(8, 8023, 15);
                introCharacters[index].equipment.ChangeEquipment(9, 9023, 15);
                introCharacters[index].equipment.ChangeEquipment(10, 10023, 15);
                introCharacters[index].equipment.ChangeEquipment(11, 11023, 15);       
                introCharacters[index].AddPet(Instantiate(introResources.prefab_character_pet[index]));
                introCharacters[index].pet.transform.localPosition = PetPosition_Acrobat;
                introCharacters[index].pet.transform.localEulerAngles = PetRotation_Acrobat;
                introCharacters[index].pet.transform.localScale = PetScale_Acrobat;
                break;
            case GalmerelCharacter.Magician:
                introCharacters[index].equipment.ChangeEquipment(6, 6008, 15);
                introCharacters[index].equipment.ChangeEquipment(8, 8024, 15);
                introCharacters[index].equipment.ChangeEquipment(9, 9024, 15);
                introCharacters[index].equipment.ChangeEquipment(10, 10024, 15);
                introCharacters[index].equipment.ChangeEquipment(11, 11024, 15);
                introCharacters[index].AddPet(Instantiate(introResources.prefab_character_pet[index]));
                introCharacters[index].pet.transform.localPosition = PetPosition_Magician;
                introCharacters[index].pet.transform.localEulerAngles = PetRotation_Magician;
                introCharacters[index].pet.transform.localScale = PetScale_Magician;
                break;
        }

        introCharacters[index].animator.SetBool("change", false);
        SetTransform_Character(characterId, false);
        return true;
    }

    /// <summary>
    /// The nested conditionals create Mercenary, Acrobat and Magician in that order and would stop
    /// at the first false. Since CharacterCreate always returns true, all three are built.
    /// </summary>
    bool CharacterCreate_ObjectCreate_All()
    {
        var bResult = CharacterCreate(GalmerelCharacter.Mercenary) ? CharacterCreate(GalmerelCharacter.Acrobat) ?
            CharacterCreate(GalmerelCharacter.Magician) : false : false;
        return bResult;
    }

    /// <summary>
    /// The enum overload also shows or hides the pet. The pet is not checked for null, so it needs
    /// one added by CharacterCreate first.
    /// </summary>
    void SetTransform_Character(GalmerelCharacter characterId, bool isView)
    {
        int index = (int)characterId;

        if (isView == true)
        {
            if (introCharacters[index].gameObject != null)
            {
                introCharacters[index].transform.Translate();
            }
            if (introCharacters[index].fx != null)
            {
                introCharacters[index].fx.SetActive(true);
            }

            introCharacters[index].pet.SetActive(true);

        }
        else
        {
            if (introCharacters[index].gameObject != null)
            {
                introCharacters[index].transform.ResetTranslate();
            }
            if (introCharacters[index].fx != null)
            {
                introCharacters[index].fx.SetActive(false);
            }

            introCharacters[index].pet.SetActive(false);
        }
    }

    /// <summary>
    /// Used for the select-screen slots, whose previews get no pet here, so the pet is left alone.
    /// </summary>
    void SetTransform_Character(int characterId, bool isView)
    {
        if (isView == true)
        {
            if (introCharacters[characterId].gameObject != null)
            {
                introCharacters[characterId].transform.Translate();
            }
            if (introCharacters[characterId].fx != null)
            {
                introCharacters[characterId].fx.SetActive(true);
            }

    
        }
        else
        {
            if (introCharacters[characterId].gameObject != null)
            {
                introCharacters[characterId].transform.ResetTranslate();
            }
            if (introCharacters[characterId].fx != null)
            {
                introCharacters[characterId].fx.SetActive(false);
            }
        }
    }
    #endregion

    #region Sound
    /// <summary>
    /// Fades the main music in over ten seconds with volume 0.1*t, so after 5 seconds it is at 0.5.
    /// It then pins the volume to 1, and it does not check the background-sound setting.
    /// </summary>
    IEnumerator Sound_BGM_VolumeControlPlay()
    {
        BGMBox.volume = 0;
        BGMBox.clip = MainBGM;
        BGMBox.Play();

        for (float t = 0; t < 10; t += Time.deltaTime)
        {
            BGMBox.volume = 0.1f * t;
            yield return null;
        }
        BGMBox.volume = 1;
    }


    /// <summary>
    /// Acts only when nothing is playing. It starts the main music and jumps 3.5 seconds into the
    /// clip.
    /// </summary>
    void Sound_BGM_Play()
    {
        if (!BGMBox.isPlaying)
        {
            Sound_MainBGM_Play();
            BGMBox.time = 3.5f;
        }
    }

    void Sound_MainBGM_Play()
    {
        // A stored 0 under BackgroundSoundId means music is off; a missing key defaults to 1,
        // which means on.
        if (PlayerPrefs.GetInt("BackgroundSoundId", 1) == 0)
            return;

        // Returns early so that a call while the main clip is already playing does not restart it
        // from the beginning.
        if (BGMBox.clip == MainBGM && BGMBox.isPlaying == true)
            return;

        BGMBox.clip = MainBGM;
        BGMBox.Play();

    }

    /// <summary>
    /// All three Stop methods pause the same BGMBox, so each one stops whatever clip is current.
    /// </summary>
    void Sound_MainBGM_Stop()
    {
        BGMBox.Pause();
    }

    /// <summary>
    /// Unlike the main and select versions, this one restarts the intro clip even if it is already
    /// playing.
    /// </summary>
    void Sound_IntroBGM_Play()
    {
        if (PlayerPrefs.GetInt("BackgroundSoundId", 1) == 0)
            return;

        BGMBox.clip = IntroBGM;
        BGMBox.Play();
    }

    void Sound_IntroBGM_Stop()
    {
        BGMBox.Pause();
    }

    void Sound_SelectBGM_Play()
    {
        if (PlayerPrefs.GetInt("BackgroundSoundId", 1) == 0)
            return;

        if (BGMBox.clip == SelectBGM && BGMBox.isPlaying == true)
            return;

        BGMBox.clip = SelectBGM;
        BGMBox.Play();
    }

    void Sound_SelectBGM_Stop()
    {
        BGMBox.Pause();
    }

    void Sound_Button_Play()
    {
        if (PlayerPrefs.GetInt("SfxSoundId", 1) == 0)
            return;

        // Volume goes back to 1 because the character-select sound sets this shared source to 0.6.
        mAudio.volume = 1f;
        mAudio.PlayOneShot(BasicButtonSound);
    }

    void Sound_Check_Play()
    {
        if (PlayerPrefs.GetInt("SfxSoundId", 1) == 0)
            return;

        mAudio.volume = 1f;
        mAudio.PlayOneShot(CheckButtonSound);
    }

    /// <summary>
    /// characterIdx counts from zero (ParentHeroId - 1) and indexes CharacterSelectSounds.
    /// </summary>
    void Sound_SelectedCharacter_Play(int characterIdx)
    {
        if (PlayerPrefs.GetInt("SfxSoundId", 1) == 0)
            return;

        mAudio.volume = 0.6f;
        mAudio.PlayOneShot(CharacterSelectSounds[characterIdx]);
    }
    #endregion

    #region Animaion
    /// <summary>
    /// Sets the MessageLog operation, shows the panel and punches the popup's scale by 0.1 over 0.4
    /// seconds (one vibration, elasticity 1) before setting its text.
    /// </summary>
    public void MessageLog_Open(string text)
    {
        SetOperation(IntroOperation.MessageLog);
        ui_MessageLog_Panel.gameObject.SetActive(true);
        Transform target = ui_MessageLog_Panel.Find("Popup");
        target.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.4f, 1, 1);

        target.Find("Text").GetComponent<Text>().text = text;
    }

    void MessageLog_Close()
    {
        // Goes back to the operation that was active before the message was opened.
        CurrentOperation = PreviousOperation;
        ui_MessageLog_Panel.gameObject.SetActive(false);
    }

    void MessageLog_Dispose()
    {
        DestroyImmediate(ui_MessageLog_Panel.gameObject);
        ui_MessageLog_Panel = null;
    }
    #endregion

    #region Alert
    /// <summary>
    /// Turns the EventSystem back on so the modal can be clicked even inside the two-second input
    /// block. The modal has one button whose action may be null.
    /// </summary>
    public void Alert(string message, string buttonText, UnityAction unityAction = null)
    {
        mEventSystem.enabled = true;
        ModalPanelDetails details = new ModalPanelDetails() { question = message, };
        details.button1Details = new EventButtonDetails() { buttonTitle = buttonText, action = unityAction };
        ModalPanel.Instance().NewChoice(details);
    }

    /// <summary>
    /// The first call only sets m_bOpenAlert. Later calls, while the flag is still set, show an
    /// alert whose button reloads scene 0. CharacterSelect_Close and a deletion that empties the
    /// list clear the flag.
    /// </summary>
    public void ReStatrt()
    {
        if (m_bOpenAlert)
        {
            Alert(Config.instance.Dic["A01_TXT_074"], Config.instance.Dic["A01_BTN_026"], StartLoadScene);
        }
        m_bOpenAlert = true;
    }


    public void ReTry(string sMsg = "")
    {
        // Uses the literal "Retry" as the button text, and the button reloads the first scene.
        Alert(sMsg, "Retry", StartLoadScene);
    }

    public void StartLoadScene()
    {
        // Loads build index 0, which replaces the current scene.
        SceneManager.LoadScene(0);
    }

    public void OpenServerListPopup()
    {
        // Asks the controller for the server list, passing 1.
        _controller.GetServerList(1);
    }
    #endregion
}
