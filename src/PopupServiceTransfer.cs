/*
 * Drives a popup for a service relocation that is tied to an email address. It queries the server
 * for the current state, applies with a new address, resends or changes the confirmation mail, and
 * finally requests completion. Awake finds the panels, fills their texts from Config.instance.Dic,
 * wires the buttons and sends the info request. Each response handler then redraws the popup
 * through InitDisplay, opens a child panel or shows a message. The nullable isCertification and
 * the isResend and isChange flags carry the state shared between button handlers and responses.
 * ShowMessage and the loading indicator adapt to whichever of GameUI or Intro was found in the
 * scene.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupServiceTransfer : MonoBehaviour
{
    /// <summary>
    /// Only lowercase letters appear in the character classes, and no RegexOptions are passed, so
    /// matching is case-sensitive as written.
    /// </summary>
    const string EmailRegex = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";

    /// <summary>
    /// At most one of m_gameUI and intro is expected to drive the UI. ShowMessage prefers GameUI,
    /// and the Intro-only paths (loading indicator, alerts) check intro for null.
    /// </summary>
    GameUI m_gameUI;
    Intro intro;

    /// <summary>
    /// m_trnfBg is the main view. The three panels are overlays whose active state is switched by
    /// the Open/Close methods below.
    /// </summary>
    Transform m_trnfBg;
    Transform m_CheckEmailAddressPanel;
    Transform m_InputEmailPanel;
    Transform m_CheckDeleteAccountPanel;

    /// <summary>
    /// Filled only from the info response. The resend confirmation and the status line use it,
    /// while the apply and change requests read the input field instead.
    /// </summary>
    string strEmailAddress = string.Empty;
    /// <summary>
    /// null means no relocation state is known, either before the first info response or after that
    /// request returned result 101. false means an address is registered but not yet confirmed, and
    /// true means it is confirmed. The delete-account panel's buttons and InitDisplay branch on it.
    /// </summary>
    bool? isCertification;
    /// <summary>
    /// isResend and isChange pick which request the address-check panel's OK button sends. Each is
    /// cleared when its request is sent and set again when the server reports a failure, so a retry
    /// goes the same way.
    /// </summary>
    bool isResend;
    bool isChange;
    /// <summary>
    /// Copied from the info response alongside isCertification.
    /// </summary>
    bool isRelocationCompleted;


    void Awake()
    {
        // GameObject.Find only returns active objects, so the context is fixed by what is active
        // when this popup awakes.
        if (GameObject.Find("GameUI") != null)
            m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();

        if (GameObject.Find("Intro") != null)
            intro = GameObject.Find("Intro").GetComponent<Intro>();

        // The panels must be found before InitString and InitButton run, because both dereference
        // these transforms without null checks.
        m_trnfBg = transform.Find("PopupBackground");
        m_CheckEmailAddressPanel = transform.Find("CheckEmailAddressPanel");
        m_InputEmailPanel = transform.Find("InputEmailPanel");
        m_CheckDeleteAccountPanel = transform.Find("CheckDeleteAccountPanel");

        InitString();
        InitButton();

        // The request runs at once. The popup shows its prefab layout, with the child panels
        // hidden by InitButton, until the response calls InitDisplay or opens a panel.
        SendServiceRelocationStartInfo();
    }

    /// <summary>
    /// A message over GameUI is a toast, and onConfirm runs at once; over Intro it is an alert, and
    /// onConfirm runs when the alert's button is pressed.
    /// </summary>
    void ShowMessage(string sMessage, UnityAction onConfirm = null)
    {
        if (m_gameUI != null)
        {
            m_gameUI.DisplayToastMessage(sMessage, 0, ToastPosition.Center);
            if (onConfirm != null)
                onConfirm();
        }
        else if (intro != null)
            intro.Alert(sMessage, Config.instance.Dic["A01_BTN_019"], onConfirm);
    }

    #region Init
    void InitString()
    {
        // Text
        m_trnfBg.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_006"];
        m_trnfBg.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_088"];
        m_trnfBg.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_188"];
        m_trnfBg.Find("TextBox/ViewPort/Content").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_186"];
        m_trnfBg.Find("ButtonDetail/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_187"];

        m_InputEmailPanel.Find("Title").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_199"];
        m_InputEmailPanel.Find("Popup/ButtonConfirm/Text").GetComponent<Text>().text = Config.instance.Dic["A01_BTN_015"];

        m_CheckEmailAddressPanel.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_005"];
        m_CheckEmailAddressPanel.Find("Popup/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];
        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_019"];

        m_CheckDeleteAccountPanel.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_004"];
        m_CheckDeleteAccountPanel.Find("Popup/TextBox/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_194"];
        m_CheckDeleteAccountPanel.Find("Popup/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];
        m_CheckDeleteAccountPanel.Find("Popup/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_019"];
    }

    /// <summary>
    /// Each listener list is cleared before adding, so calling InitButton again would not stack
    /// duplicate handlers on one click.
    /// </summary>
    void InitButton()
    {
        m_trnfBg.Find("ButtonDetail").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonDetail").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupDetailUrl(); });

        m_trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupInputEmailAddress(); });

        m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupResendEmail(); });

        m_trnfBg.Find("ButtonMailChange").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonMailChange").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupChangeEmailAddress(); });

        m_trnfBg.Find("ButtonTransfer").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonTransfer").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupCheckTransfer(); });
        
        m_InputEmailPanel.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_InputEmailPanel.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate () { ClosePopupInputEmailAddress(); });

        m_InputEmailPanel.Find("Popup/ButtonConfirm").GetComponent<Button>().onClick.RemoveAllListeners();
        m_InputEmailPanel.Find("Popup/ButtonConfirm").GetComponent<Button>().onClick.AddListener(delegate () { OpenPopupCheckEmailAddress(); });

        m_CheckEmailAddressPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
        // The flag order matters: isResend is tested before isChange, and with neither set the
        // click is a fresh application using the typed address.
        m_CheckEmailAddressPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate () {
            if (isResend)
                SendServiceRelocationStartEmailResend();
            else if (isChange)
                SendServiceRelocationStartEmailChange();
            else
                SendServiceRelocationStart();
        });

        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.AddListener(delegate () { ClosePopupCheckEmailAddress(); });

        m_CheckEmailAddressPanel.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_CheckEmailAddressPanel.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate () { ClosePopupCheckEmailAddress(); });

        m_CheckDeleteAccountPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
        // This panel is shared. When isCertification is true it is the transfer check opened by
        // OpenPopupCheckTransfer, and OK completes the relocation. Otherwise it is the prompt
        // shown after info result 101, and OK shows the main view in its null state.
        m_CheckDeleteAccountPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.AddListener(delegate () {
            if (isCertification == true)
                SendServiceRelocationCompletion();
            else
                InitDisplay();
        });

        m_CheckDeleteAccountPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        // Cancel and the close button behave alike. Once confirmed they only hide the panel;
        // otherwise they destroy the whole popup.
        m_CheckDeleteAccountPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.AddListener(delegate () {
            if (isCertification == true)
                ClosePopupCheckDeleteAccount();
            else
                ClosePopupServiceTransfer();
        });

        m_CheckDeleteAccountPanel.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_CheckDeleteAccountPanel.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(delegate () {
            if (isCertification == true)
                ClosePopupCheckDeleteAccount();
            else
                ClosePopupServiceTransfer();
        });

        // EmailAddress content type only changes the keyboard and character filtering. The regex
        // in OpenPopupCheckEmailAddress is the check that gates the request.
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().contentType = InputField.ContentType.EmailAddress;
        m_InputEmailPanel.gameObject.SetActive(false);
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
        m_CheckDeleteAccountPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the main view from isCertification and strEmailAddress. It is called after every
    /// info response that succeeds and from the delete-account panel's OK in the non-confirmed
    /// case.
    /// </summary>
    void InitDisplay()
    {
        // With no known state, only the status text A02_TXT_189 is set, and the remaining children
        // keep their current active state.
        if (isCertification == null)
        {
            m_CheckEmailAddressPanel.gameObject.SetActive(false);
            m_CheckDeleteAccountPanel.gameObject.SetActive(false);
            m_trnfBg.gameObject.SetActive(true);
            m_trnfBg.Find("State").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_189"];
        }
        else
        {
            m_CheckEmailAddressPanel.gameObject.SetActive(false);
            m_CheckDeleteAccountPanel.gameObject.SetActive(false);
            m_trnfBg.gameObject.SetActive(true);

            m_trnfBg.Find("ButtonApply").gameObject.SetActive(false);
            m_trnfBg.Find("State").gameObject.SetActive(false);
            m_trnfBg.Find("Text").gameObject.SetActive(false);
            m_trnfBg.Find("Text1").gameObject.SetActive(true);

            m_trnfBg.Find("ButtonMailResend").gameObject.SetActive(true);

            // Confirmed users see the transfer button in place of resend, and both states keep the
            // change-address button.
            if (isCertification == true)
            {
                m_trnfBg.Find("ButtonMailResend").gameObject.SetActive(false);
                m_trnfBg.Find("ButtonTransfer").gameObject.SetActive(true);
            }
            else
            {
                m_trnfBg.Find("ButtonMailResend").gameObject.SetActive(true);
                m_trnfBg.Find("ButtonTransfer").gameObject.SetActive(false);
            }

            m_trnfBg.Find("ButtonMailChange").gameObject.SetActive(true);
            m_trnfBg.Find("EmailState").gameObject.SetActive(true);

            m_trnfBg.Find("ButtonMailResend/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_086"];
            m_trnfBg.Find("ButtonMailChange/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_087"];
            m_trnfBg.Find("ButtonTransfer/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_088"];

            m_trnfBg.Find("Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_188"];

            string color = string.Empty;
            if (isCertification == true)
                color = "<color=#008800>";
            else
                color = "<color=#ff9d00>";

            m_trnfBg.Find("EmailState").GetComponent<Text>().text = strEmailAddress + color + "(" + (isCertification == true ? Config.instance.Dic["A02_TXT_191"] : Config.instance.Dic["A02_TXT_190"]) + ")</color>";
        }
    }

    /// <summary>
    /// Hides the main view and restores this panel's own title and body, because
    /// OpenPopupCheckTransfer rewrites the same two texts.
    /// </summary>
    void OpenPopupCheckDeleteAccount()
    {
        m_trnfBg.gameObject.SetActive(false);
        m_CheckDeleteAccountPanel.gameObject.SetActive(true);
        m_CheckDeleteAccountPanel.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_004"];
        m_CheckDeleteAccountPanel.Find("Popup/TextBox/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_194"];
    }

    void ClosePopupCheckDeleteAccount()
    {
        m_CheckDeleteAccountPanel.gameObject.SetActive(false);
    }

    void ClosePopupServiceTransfer()
    {
        // Destroy takes effect at the end of the frame, so detaching first removes the popup from
        // its parent's hierarchy right away.
        transform.SetParent(null);
        Destroy(this.gameObject);
    }

    void OpenPopupDetailUrl()
    {
        // Without the serviceRelocationUrl entry in the system settings, the detail button does
        // nothing.
        if (Config.instance.SystemSettingList.ContainsKey("serviceRelocationUrl"))
        {
            Application.OpenURL(Config.instance.SystemSettingList["serviceRelocationUrl"]);
        }
    }

    /// <summary>
    /// Leaves the main view active behind the panel, unlike OpenPopupCheckDeleteAccount, so closing
    /// the panel returns to it directly.
    /// </summary>
    void OpenPopupCheckTransfer()
    {
        m_CheckDeleteAccountPanel.gameObject.SetActive(true);
        m_CheckDeleteAccountPanel.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_200"];
        m_CheckDeleteAccountPanel.Find("Popup/TextBox/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_201"];
    }

    /// <summary>
    /// Also passed as the alert callback for server results that ask for a new address, so the user
    /// lands back on an empty field.
    /// </summary>
    void OpenPopupInputEmailAddress()
    {
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
        m_InputEmailPanel.gameObject.SetActive(true);
        // The input field is the only store of a newly typed address. The apply and change
        // requests and their success messages all read it, so it must not be cleared between
        // confirming and the response.
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text = string.Empty;
    }

    void ClosePopupInputEmailAddress()
    {
        // Closing clears the field, but the confirm path in OpenPopupCheckEmailAddress only hides
        // the panel and keeps the text.
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text = string.Empty;
        m_InputEmailPanel.gameObject.SetActive(false);
    }

    void ClosePopupCheckEmailAddress()
    {
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Validates the typed address, then swaps the input panel for the confirmation panel that
    /// shows it through A02_TXT_192.
    /// </summary>
    void OpenPopupCheckEmailAddress()
    {
        Regex EmailRE = new Regex(EmailRegex);

        string address = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;

        if(!EmailRE.IsMatch(address))
        {
            ShowMessage(Config.instance.Dic["A02_TXT_202"]);

            return;
        }

        m_InputEmailPanel.gameObject.SetActive(false);
        m_CheckEmailAddressPanel.gameObject.SetActive(true);

        m_CheckEmailAddressPanel.Find("Popup/EmailText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_192"], address);
    }

    /// <summary>
    /// Goes straight to the confirmation panel with the registered address, since a resend takes no
    /// new input.
    /// </summary>
    void OpenPopupResendEmail()
    {
        isResend = true;

        m_CheckEmailAddressPanel.gameObject.SetActive(true);
        m_CheckEmailAddressPanel.Find("Popup/EmailText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_192"], strEmailAddress);
    }

    /// <summary>
    /// isResend is cleared so the change request wins the OK button's check even after an earlier
    /// failed resend left it set.
    /// </summary>
    void OpenPopupChangeEmailAddress()
    {
        isResend = false;
        isChange = true;

        OpenPopupInputEmailAddress();
    }

    #endregion Init

    #region Service Logic
    void ServiceRelocationComplete()
    {
        // Finishing the move reloads the client: through Intro over the intro scene, and over
        // GameUI through its return to the login, which disconnects first.
        if (intro != null)
            intro.StartLoadScene();
        else
            m_gameUI.GotoLogin();
    }
    #endregion Service Logic

    #region Network API
    // 서비스 이전 정보 조회
    void SendServiceRelocationStartInfo()
    {
        // The loading indicator is only shown over Intro; over GameUI the request runs without
        // one.
        if (intro != null)
        {
            intro.SetLoading(true);
        }

        var cmd = new ServiceRelocationStartInfoASCommand();
        cmd.Finished += ServiceRelocationStartInfoASCommand_Finished;
        cmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        cmd.Run();
    }

    /// <summary>
    /// Every _Finished handler here follows the same order. It hides the loader, treats a transport
    /// failure (cmd.isOK false) as log-only with no UI, and then branches on the server's result
    /// code.
    /// </summary>
    void ServiceRelocationStartInfoASCommand_Finished(object sender, EventArgs e)
    {
        if (intro != null)
        {
            intro.SetLoading(false);
        }

        var cmd = (ServiceRelocationStartInfoASCommand)sender;
        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            return;
        }

        var res = cmd.response as ServiceRelocationStartInfoASResponse;
        if (!res.isOK)
        {
            // Result 101 marks the no-state case. The main view stays as it is and the shared
            // panel opens with its delete-account texts.
            if (res.result == 101)
            {
                isCertification = null;

                OpenPopupCheckDeleteAccount();
            }
            else
            {
                ShowMessage(res.Trace());
                Util.LogError(res.Trace());
            }
            return;
        }

        if (res.result == 0)
        {
            Debug.Log("res.relocationConfirmed ::: " + res.relocationConfirmed);
        }

        // These fields are written only on success, so a failed query leaves the previous values
        // and display in place.
        strEmailAddress = res.emailAddress;
        isCertification = res.relocationConfirmed;
        isRelocationCompleted = res.relocationCompleted;

        InitDisplay();
    }

    // 서비스 이전 신청
    public void SendServiceRelocationStart()
    {
        if (intro != null)
        {
            intro.SetLoading(true);
        }

        var cmd = new ServiceRelocationStartASCommand();
        cmd.Finished += ServiceRelocationStartASCommand_Finished;
        cmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        // Sends whatever is still in the input field, which OpenPopupCheckEmailAddress validated
        // before the confirmation panel appeared.
        cmd.emailAddress = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;
        cmd.languageId = Config.instance.LanguageId;
        cmd.Run();
    }

    void ServiceRelocationStartASCommand_Finished(object sender, EventArgs e)
    {
        if (intro != null)
        {
            intro.SetLoading(false);
        }

        var cmd = (ServiceRelocationStartASCommand)sender;
        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            return;
        }

        var res = cmd.response as ServiceRelocationStartASResponse;
        if (!res.isOK)
        {
            // Results 101 to 104 get their own messages. The 101 alert appears only over Intro,
            // and its button reopens the address input.
            if (res.result == 101)
            {
                if (intro != null)
                {
                    intro.Alert(Config.instance.Dic["A02_TXT_214"], Config.instance.Dic["A01_BTN_019"], OpenPopupInputEmailAddress);
                }
            }
            else if (res.result == 102)
            {
                ShowMessage("이미 신청된 유저");
            }
            else if (res.result == 103)
            {
                ShowMessage("서비스 이전이 이미 완료");
            }
            else if (res.result == 104)
            {
                ShowMessage("게스트 유저");
            }
            else
            {
                ShowMessage(res.Trace());
                Util.LogError(res.Trace());
            }
            return;
        }

        if (res.result == 0)
        {
            // After success the info request is sent again to redraw from the server's state. Over
            // GameUI it follows the toast at once, and over Intro it waits for the alert's button.
            ShowMessage(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), SendServiceRelocationStartInfo);
        }
    }

    // 서비스 이전 이메일 재발송
    public void SendServiceRelocationStartEmailResend()
    {
        if (intro != null)
        {
            intro.SetLoading(true);
        }

        // Cleared before sending so later OK clicks fall back to other routes; the failure path
        // sets it again.
        isResend = false;

        var cmd = new ServiceRelocationStartEmailResendASCommand();
        cmd.Finished += ServiceRelocationStartEmailResendASCommand_Finished;
        cmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        cmd.languageId = Config.instance.LanguageId;
        cmd.Run();
    }

    void ServiceRelocationStartEmailResendASCommand_Finished(object sender, EventArgs e)
    {
        if (intro != null)
        {
            intro.SetLoading(false);
        }

        var cmd = (ServiceRelocationStartEmailResendASCommand)sender;
        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            return;
        }

        var res = cmd.response as ServiceRelocationStartEmailResendASResponse;
        if (!res.isOK)
        {
            if (res.result == 101)
            {
                if (intro != null)
                {
                    intro.Alert(Config.instance.Dic["A02_TXT_208"], Config.instance.Dic["A01_BTN_019"]);
                }
            }
            else
            {
                ShowMessage(res.Trace());
                Util.LogError(res.Trace());
            }
            // Set again for every result the server reports as a failure, so pressing OK again
            // retries the resend.
            isResend = true;

            return;
        }

        if (res.result == 0)
        {
            ShowMessage(string.Format(Config.instance.Dic["A02_TXT_193"], strEmailAddress), SendServiceRelocationStartInfo);
        }
    }

    // 서비스 이전 이메일 변경
    public void SendServiceRelocationStartEmailChange()
    {
        if (intro != null)
        {
            intro.SetLoading(true);
        }

        // Cleared before sending, like isResend, and set again in the handler for every failure
        // the server reports.
        isChange = false;

        var cmd = new ServiceRelocationStartEmailChangeASCommand();
        cmd.Finished += ServiceRelocationStartEmailChangeASCommand_Finished;
        cmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        // The new address comes from the input field, reached through OpenPopupChangeEmailAddress
        // and the regex check.
        cmd.emailAddress = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;
        cmd.languageId = Config.instance.LanguageId;
        cmd.Run();
    }

    void ServiceRelocationStartEmailChangeASCommand_Finished(object sender, EventArgs e)
    {
        if (intro != null)
        {
            intro.SetLoading(false);
        }

        var cmd = (ServiceRelocationStartEmailChangeASCommand)sender;
        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            return;
        }

        var res = cmd.response as ServiceRelocationStartEmailChangeASResponse;
        // Result 102 re-queries the info so the view reflects a relocation that is already
        // finished. Results 101 and 103 alert only over Intro, and 103 sends the user back to the
        // address input.
        if (!res.isOK)
        {
            if (res.result == 101)
            {
                if (intro != null)
                {
                    intro.Alert(Config.instance.Dic["A02_TXT_208"], Config.instance.Dic["A01_BTN_019"]);
                }
            }
            else if (res.result == 102)
            {
                ShowMessage("서비스 이전이 이미 완료되었습니다.", SendServiceRelocationStartInfo);
            }
            else if (res.result == 103)
            {
                if (intro != null)
                {
                    intro.Alert(Config.instance.Dic["A02_TXT_214"], Config.instance.Dic["A01_BTN_019"], OpenPopupInputEmailAddress);
                }
            }
            else
            {
                ShowMessage(res.Trace());
                Util.LogError(res.Trace());
            }
            isChange = true;

            return;
        }

        if (res.result == 0)
        {
            // Same follow-up as a fresh application: a message with the new address, then a
            // re-query.
            ShowMessage(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), SendServiceRelocationStartInfo);
        }
    }

    // 서비스 이전 완료
    public void SendServiceRelocationCompletion()
    {
        // Sent only from the shared panel's OK when isCertification is true.
        if (intro != null)
        {
            intro.SetLoading(true);
        }

        var cmd = new ServiceRelocationCompletionASCommand();
        cmd.Finished += ServiceRelocationCompletionASCommand_Finished;
        cmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        cmd.Run();
    }

    void ServiceRelocationCompletionASCommand_Finished(object sender, EventArgs e)
    {
        if (intro != null)
        {
            intro.SetLoading(false);
        }

        var cmd = (ServiceRelocationCompletionASCommand)sender;
        if (!cmd.isOK)
        {
            Util.LogError(cmd.Trace());
            return;
        }

        var res = cmd.response as ServiceRelocationCompletionASResponse;
        if (!res.isOK)
        {
            // Result 101 re-queries the info instead of ending the flow, so the display is rebuilt
            // from the server.
            if (res.result == 101)
            {
                ShowMessage("서비스 이전이 이미 완료되었습니다.", SendServiceRelocationStartInfo);
            }
            else
            {
                ShowMessage(res.Trace());
                Util.LogError(res.Trace());
            }
            return;
        }

        // Only result 0 reloads the client through ServiceRelocationComplete; any other success
        // code leaves the popup as it is.
        if (res.result == 0)
        {
            ServiceRelocationComplete();
        }
    }
    #endregion Network API
}
