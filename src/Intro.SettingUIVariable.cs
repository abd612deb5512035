/*
 * Looks up the intro screen's panels, buttons, toggles, texts and input fields by hierarchy path
 * and stores them in Intro's fields, so later code can show panels and bind handlers without
 * searching again. Each lookup starts from ui_Canvas or from a panel already found under it, so
 * ui_Canvas must be set before Setting_UI_Variable runs. Along the way it empties the loading
 * bar's fill, sets the nickname input's length limit, and wires the character-select page buttons.
 * Those buttons change m_nSlotPageNum, pick that page's first character and reopen the select
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using LitJson;

public partial class Intro : View
{
    /// <summary>
    /// Order matters throughout: each parent panel is fetched before the children searched under
    /// it, and each array is allocated before its slots are filled. Paths are relative to their
    /// parent, so renaming an object in the scene means editing the matching string here.
    /// </summary>
    private void Setting_UI_Variable()
    {

        ui_Grade_Panel = GetSafeComponent<Transform>(ui_Canvas, "UseGradePanel");
        ui_Logo_Panel = GetSafeComponent<Transform>(ui_Canvas, "Logo");

        ui_Agreement_Panel = GetSafeComponent<Transform>(ui_Canvas, "Agreement");
        ui_Agreement_Toggle_CheckAgree1 = GetSafeComponent<Toggle>(ui_Agreement_Panel, "Background/Agreement1/Toggle");
        ui_Agreement_Toggle_CheckAgree2 = GetSafeComponent<Toggle>(ui_Agreement_Panel, "Background/Agreement2/Toggle");
        ui_Agreement_Button_Agree = GetSafeComponent<Button>(ui_Agreement_Panel, "Background/Button");

        ui_MainLoding_Panel = GetSafeComponent<Transform>(ui_Canvas, "MainLoding");
        // The fill amount is driven through the Image's material property "_Fill", not through
        // Image.fillAmount, so the material is kept and reset to 0 so loading starts from an empty
        // bar.
        ui_Loding_Progress_Material = GetSafeComponent<Image>(ui_MainLoding_Panel, "Progress Bar/Fill").material;
        ui_Loding_Progress_Material.SetFloat("_Fill", 0);

        // These three use Transform.Find first and pass the found transform to the one-argument
        // GetSafeComponent overload, not the parent-plus-path form used elsewhere.
        ui_Loding_Progress_Title = GetSafeComponent<Text>(ui_MainLoding_Panel.transform.Find("Progress Bar/PerText/Title"));
        ui_Loding_Progress_Value = GetSafeComponent<Text>(ui_MainLoding_Panel.transform.Find("Progress Bar/PerText/Value"));
        ui_Loading_IntroBaner = GetSafeComponent<IntroBaner>(ui_MainLoding_Panel.transform.Find("BanerList"));

        ui_MainLobby_Panel = GetSafeComponent<Transform>(ui_Canvas, "MainLobby");
        ui_MainLobby_Button_GameStart = GetSafeComponent<Button>(ui_MainLobby_Panel, "GameStart");
        ui_MainLobby_Button_ServerOpen = GetSafeComponent<Button>(ui_MainLobby_Panel, "Server/Button");
        ui_MainLobby_Button_Login = GetSafeComponent<Button>(ui_MainLobby_Panel, "Login/Button");
        ui_MainLobby_Button_Config = GetSafeComponent<Button>(ui_MainLobby_Panel, "Config/Button");

        ui_Login_Panel = GetSafeComponent<Transform>(ui_Canvas, "Login");
        ui_Login_Button_FaceBook = GetSafeComponent<Button>(ui_Login_Panel, "Group/ButtonFacebook");
        ui_Login_Button_Google = GetSafeComponent<Button>(ui_Login_Panel, "Group/ButtonGoogle");
        ui_Login_Button_Guest = GetSafeComponent<Button>(ui_Login_Panel, "Group/ButtonGuest");
        ui_Login_Button_Close = GetSafeComponent<Button>(ui_Login_Panel, "CloseButton");
        ui_Login_Text_FirstLogin = GetSafeComponent<Text>(ui_Login_Panel, "FirstLoginText");
        ui_Login_Text_CurrLoginText = GetSafeComponent<Text>(ui_Login_Panel, "CurrLoginText");

        ui_Server_Panel = GetSafeComponent<Transform>(ui_Canvas, "Server");
        ui_Server_Button_Close = GetSafeComponent<Button>(ui_Server_Panel, "ButtonClose");

        ui_Config_Panel = GetSafeComponent<Transform>(ui_Canvas, "Config");
        ui_Config_Panel_Sound = GetSafeComponent<Transform>(ui_Config_Panel, "PopupBackground/ImageSound");
        ui_Config_Panel_Graphic = GetSafeComponent<Transform>(ui_Config_Panel, "PopupBackground/ImageGraphic");
        ui_Config_Button_Close = GetSafeComponent<Button>(ui_Config_Panel, "PopupBackground/ButtonClose");
        ui_Config_Toggle_Sound0 = GetSafeComponent<Toggle>(ui_Config_Panel_Sound, "Items/SoundItem0");
        ui_Config_Toggle_Sound1 = GetSafeComponent<Toggle>(ui_Config_Panel_Sound, "Items/SoundItem1");
        ui_Config_Toggle_Graphic0 = GetSafeComponent<Toggle>(ui_Config_Panel_Graphic, "Items/GraphicItem0");
        ui_Config_Toggle_Graphic1 = GetSafeComponent<Toggle>(ui_Config_Panel_Graphic, "Items/GraphicItem1");
        ui_Config_Toggle_Graphic2 = GetSafeComponent<Toggle>(ui_Config_Panel_Graphic, "Items/GraphicItem2");
        ui_Config_Toggle_Graphic3 = GetSafeComponent<Toggle>(ui_Config_Panel_Graphic, "Items/GraphicItem3");

        ui_Advertising_Panel = GetSafeComponent<Transform>(ui_Canvas, "Advertising");

        ui_AccessAuthority_Panel = GetSafeComponent<Transform>(ui_Canvas, "AccessAuthority");
        ui_AccessAuthority_OK = GetSafeComponent<Button>(ui_AccessAuthority_Panel, "PopupBackground/Button");

        // The jobs, faces and stat arrays hold one entry per character job (3). The face-button
        // array holds 3 faces for each of the 3 jobs, so it has 9 entries.
        ui_CharacterCreate_Button_JobsSelect = new Button[3];
        ui_CharacterCreate_Transform_Faces = new Transform[3];
        ui_CharacterCreate_Image_Stets = new Image[3];
        ui_CharacterCreate_Button_FacesSelect = new Button[9];

        ui_CharacterCreate_Panel = GetSafeComponent<Transform>(ui_Canvas, "CharacterCreate");
        ui_CharacterCreate_Panel_Left = GetSafeComponent<Transform>(ui_CharacterCreate_Panel, "LeftPanel");
        ui_CharacterCreate_Panel_Right = GetSafeComponent<Transform>(ui_CharacterCreate_Panel, "RightPanel");

        ui_CharacterCreate_Text_Name = GetSafeComponent<Text>(ui_CharacterCreate_Panel, "RightPanel/Description/Name");
        ui_CharacterCreate_Text_Description = GetSafeComponent<Text>(ui_CharacterCreate_Panel, "RightPanel/Description/Text");

        ui_CharacterCreate_InputField_Name = GetSafeComponent<InputField>(ui_CharacterCreate_Panel, "TextNickname");

        ArabicSwitcher.SetDummyText(m_textNickName, ui_CharacterCreate_InputField_Name);
        // Caps the typed nickname at 20 characters; the input field enforces this while the user
        // types.
        ui_CharacterCreate_InputField_Name.characterLimit = 20;

        // Index 0 to 2 follows the Character1 to Character3 child names. The faces and stat images
        // below use the same order, so a given index refers to the same job in all three arrays.
        ui_CharacterCreate_Button_JobsSelect[0] = GetSafeComponent<Button>(ui_CharacterCreate_Panel, "LeftPanel/Character/Character1");
        ui_CharacterCreate_Button_JobsSelect[1] = GetSafeComponent<Button>(ui_CharacterCreate_Panel, "LeftPanel/Character/Character2");
        ui_CharacterCreate_Button_JobsSelect[2] = GetSafeComponent<Button>(ui_CharacterCreate_Panel, "LeftPanel/Character/Character3");

        ui_CharacterCreate_Transform_Faces[0] = GetSafeComponent<Transform>(ui_CharacterCreate_Panel, "RightPanel/Face/Character1");
        ui_CharacterCreate_Transform_Faces[1] = GetSafeComponent<Transform>(ui_CharacterCreate_Panel, "RightPanel/Face/Character2");
        ui_CharacterCreate_Transform_Faces[2] = GetSafeComponent<Transform>(ui_CharacterCreate_Panel, "RightPanel/Face/Character3");

        ui_CharacterCreate_Image_Stets[0] = GetSafeComponent<Image>(ui_CharacterCreate_Panel, "RightPanel/Stet/Character1");
        ui_CharacterCreate_Image_Stets[1] = GetSafeComponent<Image>(ui_CharacterCreate_Panel, "RightPanel/Stet/Character2");
        ui_CharacterCreate_Image_Stets[2] = GetSafeComponent<Image>(ui_CharacterCreate_Panel, "RightPanel/Stet/Character3");

        // Fills the flat face-button array as job * 3 + face; for example, job 2 with face 1 lands
        // at index 7. (int)job also indexes ui_CharacterCreate_Transform_Faces, so the job values
        // visited must stay within 0 to 2. Each button is found under its job's face transform by
        // face.ToString(), so those child objects must be named exactly like the CharacterFaces
        // members.
        for (GalmerelCharacter job = GalmerelCharacter.Mercenary; (int)job < 3; job++)
        {
            for (CharacterFaces face = CharacterFaces.Face1; (int)face < 3; face++)
            {
                ui_CharacterCreate_Button_FacesSelect[(int)job * 3 + (int)face] = GetSafeComponent<Button>(ui_CharacterCreate_Transform_Faces[(int)job].transform, face.ToString());
            }
        }

        ui_CharacterCreate_Button_Back = GetSafeComponent<Button>(ui_CharacterCreate_Panel, "BackButton");
        ui_CharacterCreate_Button_Create = GetSafeComponent<Button>(ui_CharacterCreate_Panel, "CreateButton");

        ui_CharacterSelect_Panel = GetSafeComponent<Transform>(ui_Canvas, "CharacterSelect");
        ui_CharacterSelect_Panel_Right = GetSafeComponent<Transform>(ui_CharacterSelect_Panel, "RightPanel");

        ui_CharacterSelect_Panel_Delete = GetSafeComponent<Transform>(ui_CharacterSelect_Panel, "DeletePanel");

        ui_CharacterSelect_Transform_Baner = GetSafeComponent<Transform>(ui_CharacterSelect_Panel, "CharacterBaner");

        ui_CharacterSelect_InputField_Delete = GetSafeComponent<InputField>(ui_CharacterSelect_Panel_Delete, "Popup/InputField");

        ArabicSwitcher.SetDummyText(m_textDeletePanel, ui_CharacterSelect_InputField_Delete);

        ui_CharacterSelect_InputField_Delete = GetSafeComponent<InputField>(ui_CharacterSelect_Panel_Delete, "Popup/InputField");
        ui_CharacterSelect_Button_Delete = GetSafeComponent<Button>(ui_CharacterSelect_Panel_Delete, "Popup/ButtonConfirm");
        ui_CharacterSelect_Button_CloseDeletePopup = GetSafeComponent<Button>(ui_CharacterSelect_Panel_Delete, "ButtonClose");

        ui_CharacterSelect_Button_GameStart = GetSafeComponent<Button>(ui_CharacterSelect_Panel, "GameStartButton");
        ui_CharacterSelect_Button_Back = GetSafeComponent<Button>(ui_CharacterSelect_Panel, "BackButton");

        // Unlike the lookups above, the Page children are read with plain Transform.Find and
        // GetComponent. Page must contain children named PrevButton, NextButton and Text, or these
        // lines throw a NullReferenceException.
        ui_CharacterSelect_Page = ui_CharacterSelect_Panel.Find("Page");

        ui_CharacterSelect_Button_Prev = ui_CharacterSelect_Page.Find("PrevButton").GetComponent<Button>();
        ui_CharacterSelect_Button_Next = ui_CharacterSelect_Page.Find("NextButton").GetComponent<Button>();
        ui_CharacterSelect_Text_SlotLabel = ui_CharacterSelect_Page.Find("Text").GetComponent<Text>();

        // RemoveAllListeners clears runtime listeners added earlier, so running this method again
        // leaves one handler per button instead of stacking duplicates.
        ui_CharacterSelect_Button_Prev.onClick.RemoveAllListeners();
        ui_CharacterSelect_Button_Prev.onClick.AddListener(() =>
        {
            // The handler does not clamp the page. With three slots per page, the selected
            // character becomes the first one on the new page; for example, page 1 picks
            // CharacterList[3]. That index must exist in CharacterList.
            m_nSlotPageNum--;

            Config.instance.SelectedPlayCharacter = Config.instance.CharacterList[m_nSlotPageNum * 3];

            CharacterSelect_Open(false, true);
        });

        ui_CharacterSelect_Button_Next.onClick.RemoveAllListeners();
        ui_CharacterSelect_Button_Next.onClick.AddListener(() =>
        {
            // Mirrors the previous-page handler one page forward. Page 2 selects CharacterList[6],
            // so the list must reach that index for the move to succeed.
            m_nSlotPageNum++;

            Config.instance.SelectedPlayCharacter = Config.instance.CharacterList[m_nSlotPageNum * 3];

            CharacterSelect_Open(false, true);
        });

        ui_CharacterSelect_Button_Characters = new Button[3];
        ui_CharacterSelect_Button_Create = new Button[3];
        ui_CharacterSelect_Image_CharactersSelect = new Image[3];
        ui_CharacterSelect_Button_OpenDeletePopup = new Button[3];

        // Slot i maps to the children named Character(i+1) and Empty(i+1). The frame and
        // DeleteButton are searched under that slot's character image, so the image must be
        // resolved first in each iteration.
        for (int i = 0; i < 3; i++)
        {
            ui_CharacterSelect_Image_CharactersSelect[i] = GetSafeComponent<Image>(ui_CharacterSelect_Panel, "RightPanel/Character/Character" + (i + 1));
            ui_CharacterSelect_Button_Characters[i] = GetSafeComponent<Button>(ui_CharacterSelect_Image_CharactersSelect[i].transform, "frame");
            ui_CharacterSelect_Button_Create[i] = GetSafeComponent<Button>(ui_CharacterSelect_Panel, "RightPanel/Slot/Empty" + (i + 1));
            ui_CharacterSelect_Button_OpenDeletePopup[i] = GetSafeComponent<Button>(ui_CharacterSelect_Image_CharactersSelect[i].transform, "DeleteButton");
        }

        // The message log popup and the simple loading overlay are found last; nothing in this
        // method depends on them.
        ui_MessageLog_Panel = GetSafeComponent<Transform>(ui_Canvas, "MessageLog");
        ui_MessageLog_Button_Okey = GetSafeComponent<Button>(ui_MessageLog_Panel, "Popup/ButtonConfirm");

        ui_SimpleLoading_Panel = GetSafeComponent<Transform>(ui_Canvas, "SimpleLoading");
    }
}
