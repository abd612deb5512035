/*
 * Drives a popup through which the current user applies for service relocation with an email
 * address, resends the confirmation mail, or changes the address. On wake it caches the hosting
 * GameUI or Intro screen and the three panels, fills in localized labels, wires the buttons, then
 * asks the server for the current state. That reply sets strEmailAddress and the tri-state
 * isCertification, and InitDisplay redraws from them. Typed addresses pass a regex check and a
 * confirmation panel whose OK button picks apply, resend or change from two flags. After success,
 * each request refreshes the state by asking for the info again.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupServiceRelocation : MonoBehaviour 
{
    /// <summary>
    /// The pattern is not anchored, so IsMatch succeeds when any substring of the input has the
    /// shape of an address, and extra text before or after it still passes. The character classes
    /// list only lowercase letters, and no RegexOptions are passed.
    /// </summary>
    private const string EmailRegex = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";

	/// <summary>
	/// Host screen used for loading indicators and messages. When both references are set, m_gameUI
	/// is used in every branch below and intro only when m_gameUI is null. If neither is found,
	/// messages and loading are skipped.
	/// </summary>
	private GameUI m_gameUI;
    private Intro intro;

	private Transform m_trnfBg;
    private Transform m_CheckEmailAddressPanel;
    private Transform m_InputEmailPanel;

    /// <summary>
    /// Address reported by the last info reply. It is shown in EmailState and reused by the resend
    /// confirmation and its success message.
    /// </summary>
    private string strEmailAddress = string.Empty;
    /// <summary>
    /// Null until the info reply arrives, and reset to null when that reply has result 101; this
    /// keeps the apply view. True or false comes from res.requestCompleted and switches to the
    /// registered-address view, with resend disabled when true.
    /// </summary>
    private bool? isCertification = null;
    /// <summary>
    /// isResend and isChange select the OK action of the confirmation panel, with resend checked
    /// first. Each is cleared when its request is sent and set again when the server answers with a
    /// non-OK response, so pressing OK again repeats the same action.
    /// </summary>
    private bool isResend = false;
    private bool isChange = false;
    
    private int LanguageId;

	void Awake()
	{
        // Looks up the host objects by scene name; whichever exists decides how feedback is shown.
        if(GameObject.Find("GameUI") != null) {
            this.m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        }
        if(GameObject.Find("Intro") != null) {
            this.intro = GameObject.Find("Intro").GetComponent<Intro>();
        }

        // These child lookups must succeed before InitString and InitButton run, since both
        // dereference the transforms without checks.
        this.m_trnfBg = transform.Find("PopupBackground");
        this.m_CheckEmailAddressPanel = transform.Find("CheckEmailAddressPanel");
        this.m_InputEmailPanel = transform.Find("InputEmailPanel");

        InitString();
        InitButton();

        // Requested last, so the labels are already set and the panels hidden when the reply
        // triggers InitDisplay.
        SendServiceRelocationInfo();
	}

	/// <summary>
	/// string 셋팅
	/// </summary>	
    private void InitString() {
        // Each label is read from Config.instance.Dic by key. State, Text1, EmailState and the
        // resend and change captions are filled later by InitDisplay, once the state is known.
        m_trnfBg.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_002"];
        m_trnfBg.Find("ButtonApply/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_085"];
        m_trnfBg.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_188"];
        m_trnfBg.Find("TextBox/ViewPort/Content").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_186"];

        m_InputEmailPanel.Find("Title").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_198"];
        m_InputEmailPanel.Find("Popup/ButtonConfirm/Text").GetComponent<Text>().text = Config.instance.Dic["A01_BTN_015"];

        m_CheckEmailAddressPanel.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_005"];
        m_CheckEmailAddressPanel.Find("Popup/ButtonOk/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_018"];
        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel/Text").GetComponent<Text>().text = Config.instance.Dic["A05_BTN_019"];

        m_trnfBg.Find("ButtonDetail/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_187"];
    }

    /// <summary>
    /// 버튼 초기화
    /// </summary>
    private void InitButton() {
        // Listeners are removed before adding, so calling InitButton again does not stack
        // duplicate handlers.
        m_trnfBg.Find("ButtonDetail").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonDetail").GetComponent<Button>().onClick.AddListener(() => OpenPopupDetailUrl());

        m_trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonApply").GetComponent<Button>().onClick.AddListener(() => OpenPopupInputEmailAddress());

        m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().onClick.AddListener(() => OpenPopupResendEmail());

        m_trnfBg.Find("ButtonMailChange").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("ButtonMailChange").GetComponent<Button>().onClick.AddListener(() => OpenPopupChangeEmailAddress());

        m_InputEmailPanel.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_InputEmailPanel.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => ClosePopupInputEmailAddress());

        m_InputEmailPanel.Find("Popup/ButtonConfirm").GetComponent<Button>().onClick.RemoveAllListeners();
        m_InputEmailPanel.Find("Popup/ButtonConfirm").GetComponent<Button>().onClick.AddListener(() => OpenPopupCheckEmailAddress());

        m_CheckEmailAddressPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.RemoveAllListeners();
        // One OK button serves three flows. With both flags false it submits a new application
        // using the input field text.
        m_CheckEmailAddressPanel.Find("Popup/ButtonOk").GetComponent<Button>().onClick.AddListener(() => {
            if(isResend) {
                SendServiceRelocationEmailResend();
            } else if(isChange) {
                SendServiceRelocationChangeEmailAddress();
            } else {
                SendServiceRelocationApplycation();
            }
        });
        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.RemoveAllListeners();
        m_CheckEmailAddressPanel.Find("Popup/ButtonCancel").GetComponent<Button>().onClick.AddListener(() => ClosePopupCheckEmailAddress());

        m_CheckEmailAddressPanel.Find("ButtonClose").GetComponent<Button>().onClick.RemoveAllListeners();
        m_CheckEmailAddressPanel.Find("ButtonClose").GetComponent<Button>().onClick.AddListener(() => ClosePopupCheckEmailAddress());

        // The EmailAddress content type only shapes input. The regex check in
        // OpenPopupCheckEmailAddress still gates the confirmation step.
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().contentType = InputField.ContentType.EmailAddress;

        // Both sub-panels start hidden; only the background view is visible until a button opens
        // one.
        m_InputEmailPanel.gameObject.SetActive(false);
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 화면 표시
    /// </summary>
    private void InitDisplay() {
        // Null only sets the State caption and leaves the apply view as it is. Any boolean swaps
        // in the registered view: the apply button, State and Text are hidden, and Text1, resend,
        // change and EmailState are shown.
        if(isCertification == null) {
            m_trnfBg.Find("State").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_189"];
        } else {
            m_trnfBg.Find("ButtonApply").gameObject.SetActive(false);
            m_trnfBg.Find("State").gameObject.SetActive(false);
            m_trnfBg.Find("Text").gameObject.SetActive(false);
            m_trnfBg.Find("Text1").gameObject.SetActive(true);
            m_trnfBg.Find("ButtonMailResend").gameObject.SetActive(true);
            if(isCertification == true) {
                // Resend is disabled once requestCompleted is true; false keeps it clickable.
                m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().interactable = false;
            } else {
                m_trnfBg.Find("ButtonMailResend").GetComponent<Button>().interactable = true;
            }
            m_trnfBg.Find("ButtonMailChange").gameObject.SetActive(true);
            m_trnfBg.Find("EmailState").gameObject.SetActive(true);

            m_trnfBg.Find("ButtonMailResend/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_086"];
            m_trnfBg.Find("ButtonMailChange/Text").GetComponent<Text>().text = Config.instance.Dic["A02_BTN_087"];

            m_trnfBg.Find("Text1").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_188"];

            // EmailState is built from four parts in order: the stored address, a rich-text color
            // tag chosen by isCertification, the status text in parentheses, and the closing
            // </color>. The tag renders as color only while the Text component has rich text
            // enabled.
            string colorCode = string.Empty;
            if(isCertification == true) {
                colorCode = "<color=#008800>";
            } else {
                colorCode = "<color=#ff9d00>";
            }

            m_trnfBg.Find("EmailState").GetComponent<Text>().text = strEmailAddress + colorCode + "("
                                                  + (isCertification == true ? Config.instance.Dic["A02_TXT_191"] : Config.instance.Dic["A02_TXT_190"]) + ")</color>";
        }

        // Closing both panels here returns the user to the background view after every refresh.
        m_InputEmailPanel.gameObject.SetActive(false);
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 자세히 보기 (Url)
    /// </summary>
    private void OpenPopupDetailUrl() {
        // Nothing happens if the setting is absent; the URL comes only from the system settings
        // list.
        if(Config.instance.SystemSettingList.ContainsKey("serviceRelocationUrl")) {
            Application.OpenURL(Config.instance.SystemSettingList["serviceRelocationUrl"]);
        }
    }

    /// <summary>
    /// 이메일 주소 입력 팝업 열기
    /// </summary>
    private void OpenPopupInputEmailAddress() {
        // Clears earlier input each time it opens, so the change flow also starts from an empty
        // field.
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
        m_InputEmailPanel.gameObject.SetActive(true);
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text = string.Empty;
    }

    /// <summary>
    /// 이메일 주소 입력 팝업 닫기
    /// </summary>
    private void ClosePopupInputEmailAddress() {
        // Does not touch isResend or isChange, so a pending change flag stays set after closing.
        m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text = string.Empty;
        m_InputEmailPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 이메일 주소 선택 팝업 닫기
    /// </summary>
    private void ClosePopupCheckEmailAddress() {
        m_CheckEmailAddressPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 이메일 주소 선택 팝업 열기
    /// </summary>
    private void OpenPopupCheckEmailAddress() {
        // The typed text stays in the input field after validation. Apply and change read it from
        // there again when OK is pressed, so the field must not be cleared between this step and
        // OK.
        Regex regex = new Regex(EmailRegex);
        string answer = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;

        // Rejected input keeps the input panel open and shows the message through whichever host
        // exists.
        if(!regex.IsMatch(answer)) {
            if(m_gameUI != null) {
                m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_202"], 0, ToastPosition.Center);
            } else if(intro != null) {
                intro.Alert(Config.instance.Dic["A02_TXT_202"], Config.instance.Dic["A01_BTN_019"], null);
            }
            return;
        }

        m_InputEmailPanel.gameObject.SetActive(false);
        m_CheckEmailAddressPanel.gameObject.SetActive(true);
        // The confirmation text is a localized format string filled with the typed address as its
        // only argument.
        m_CheckEmailAddressPanel.Find("Popup/EmailText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_192"], answer);
    }

    /// <summary>
    /// Resend skips the input panel and confirms the stored address from the last info reply.
    /// </summary>
    private void OpenPopupResendEmail() {
        isResend = true;
        isChange = false;

        m_CheckEmailAddressPanel.gameObject.SetActive(true);
        m_CheckEmailAddressPanel.Find("Popup/EmailText/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_192"], strEmailAddress);
    }

    /// <summary>
    /// Change reuses the input and confirmation panels; the flags make OK call the change request
    /// instead of a new application.
    /// </summary>
    private void OpenPopupChangeEmailAddress() {
        isChange = true;
        isResend = false;

        OpenPopupInputEmailAddress();
    }

    /// <summary>
    /// 메일 서비스 이전 신청 정보 가져오기
    /// </summary>
    public void SendServiceRelocationInfo() {
        // Loading is shown on the same host whose loading the Finished handler later hides.
        if(m_gameUI != null) {
            m_gameUI.SetLoading(true, true);
        } else if(intro != null) {
            intro.SetLoading(true, true);
        }

        ServiceRelocationInfoASCommand asCmd = new ServiceRelocationInfoASCommand();
        asCmd.Finished += ServiceRelocationInfoASCommand_Finished;
        asCmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        asCmd.Run();
    }
    private void ServiceRelocationInfoASCommand_Finished(object sender, System.EventArgs e) {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(false, true);
        } else if(intro != null) {
            intro.SetLoading(false, true);
        }

		// There are two failure levels. If cmd.isOK is false the command itself failed and is only
		// logged. If res.isOK is false the reply carries a server result code.
		ServiceRelocationInfoASCommand cmd = (ServiceRelocationInfoASCommand)sender;
		if(!cmd.isOK) {
			Util.LogError(cmd.Trace());
			return;
		}

		ServiceRelocationInfoASResponse res = (ServiceRelocationInfoASResponse)cmd.response;

		if(!res.isOK) {
            // Result 101 is treated as a state rather than an error: isCertification is reset to
            // null and the apply view is drawn.
            if(res.result == 101) {
                isCertification = null;
                InitDisplay();
            } else {
				Util.LogError(res.Trace());     
            }
            return;
        }

        // Only the log line depends on result 0. Address and status are taken from any response
        // whose isOK is true.
        if(res.result == 0) {
            Debug.Log("res.requestCompleted ::: "+res.requestCompleted);
        }
        strEmailAddress = res.emailAddress;
        isCertification = res.requestCompleted;
        InitDisplay();
    }

    /// <summary>
    /// 메일 서비스 이전 신청
    /// </summary>
    public void SendServiceRelocationApplycation() {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(true, true);
        } else if(intro != null) {
            intro.SetLoading(true, true);
        }
        
        // Sends the input field text, not strEmailAddress, together with the current language id.
        ServiceRelocationApplicationASCommand asCmd = new ServiceRelocationApplicationASCommand();
        asCmd.Finished += ServiceRelocationApplicationASCommand_Finished;
        asCmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        asCmd.emailAddress = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;
        asCmd.languageId = Config.instance.LanguageId;
        asCmd.Run();
    }
    private void ServiceRelocationApplicationASCommand_Finished(object sender, System.EventArgs e) {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(false, true);
        } else if(intro != null) {
            intro.SetLoading(false, true);
        }

		ServiceRelocationApplicationASCommand cmd = (ServiceRelocationApplicationASCommand)sender;

		if(!cmd.isOK) {
			Util.LogError(cmd.Trace());
			return;
		}

		ServiceRelocationApplicationASResponse res = (ServiceRelocationApplicationASResponse)cmd.response;

		if(!res.isOK) {
            // For results 101 and 102 the input panel is reopened so the user can enter another
            // address. With GameUI it opens at once beside the toast; with Intro it opens only
            // when the alert invokes its callback.
            if(res.result == 101) {
                if(m_gameUI != null) {
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_206"], 0, ToastPosition.Center);
                    OpenPopupInputEmailAddress();
                } else if(intro != null) {
                    intro.Alert(Config.instance.Dic["A02_TXT_206"], Config.instance.Dic["A01_BTN_019"], OpenPopupInputEmailAddress);
                }
            } else if(res.result == 102) {
                if(m_gameUI != null) {
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_207"], 0, ToastPosition.Center);
                    OpenPopupInputEmailAddress();
                } else if(intro != null) {
                    intro.Alert(Config.instance.Dic["A02_TXT_207"], Config.instance.Dic["A01_BTN_019"], OpenPopupInputEmailAddress);
                }
            } else {
 				Util.LogError(res.Trace());
            }

            return;
        }

        // After success the info request runs again, so InitDisplay switches to the registered
        // view. With Intro this waits for the alert callback.
        if(res.result == 0) {
            if(m_gameUI != null) {
                m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), 0, ToastPosition.Center);
                SendServiceRelocationInfo();
            } else if(intro != null) {
                intro.Alert(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), Config.instance.Dic["A01_BTN_019"], SendServiceRelocationInfo);
            }
        }
    }

    public void SendServiceRelocationEmailResend() {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(true, true);
        } else if(intro != null) {
            intro.SetLoading(true, true);
        }
        
        // Cleared before sending, so a later OK does not resend again unless the handler restores
        // the flag on failure.
        isResend = false;
        ServiceRelocationEmailResendASCommand asCmd = new ServiceRelocationEmailResendASCommand();
        asCmd.Finished += ServiceRelocationEmailResnedASCommand_Finished;
        asCmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        asCmd.languageId = Config.instance.LanguageId;
        asCmd.Run();
    }
    private void ServiceRelocationEmailResnedASCommand_Finished(object sender, System.EventArgs e) {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(false, true);
        } else if(intro != null) {
            intro.SetLoading(false, true);
        }

		ServiceRelocationEmailResendASCommand cmd = (ServiceRelocationEmailResendASCommand)sender;

		if(!cmd.isOK) {
			Util.LogError(cmd.Trace());
			return;
		}

		ServiceRelocationEmailResendASResponse res = (ServiceRelocationEmailResendASResponse)cmd.response;

		if(!res.isOK) {
            // Result 101 shows a message; other codes are only logged. Either way the flag is set
            // back to true below.
            if(res.result == 101) {
                if(m_gameUI != null) {
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_208"], 0, ToastPosition.Center);
                } else if(intro != null) {
                    intro.Alert(Config.instance.Dic["A02_TXT_208"], Config.instance.Dic["A01_BTN_019"], null);
                }
            } else {
 				Util.LogError(res.Trace());
            }

            isResend = true;
            return;
        }

        if(res.result == 0) {
            if(m_gameUI != null) {
                // The success message uses strEmailAddress, since resend has no typed address.
                m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_193"], strEmailAddress), 0, ToastPosition.Center);
                SendServiceRelocationInfo();
            } else if(intro != null) {
                intro.Alert(string.Format(Config.instance.Dic["A02_TXT_193"], strEmailAddress), Config.instance.Dic["A01_BTN_019"], SendServiceRelocationInfo);
            }
        }
    }

    public void SendServiceRelocationChangeEmailAddress() {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(true, true);
        } else if(intro != null) {
            intro.SetLoading(true, true);
        }
        
        // Cleared before the request; restored at the end of the non-OK branch in the handler.
        isChange = false;
        ServiceRelocationEmailChangeASCommand asCmd = new ServiceRelocationEmailChangeASCommand();
        asCmd.Finished += ServiceRelocationEmailChangeASCommand_Finished;
        asCmd.userAccessToken = Config.instance.CurrentUser.accessToken;
        asCmd.emailAddress = m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text;
        asCmd.languageId = Config.instance.LanguageId;
        asCmd.Run();
    }
    private void ServiceRelocationEmailChangeASCommand_Finished(object sender, System.EventArgs e) {
        if(m_gameUI != null) {
            m_gameUI.SetLoading(false, true);
        } else if(intro != null) {
            intro.SetLoading(false, true);
        }

		ServiceRelocationEmailChangeASCommand cmd = (ServiceRelocationEmailChangeASCommand)sender;

		if(!cmd.isOK) {
			Util.LogError(cmd.Trace());
			return;
		}

		ServiceRelocationEmailChangeASResponse res = (ServiceRelocationEmailChangeASResponse)cmd.response;

		if(!res.isOK) {
            // Result 101 reopens the input panel, as in the apply flow. Result 102 only shows a
            // message and leaves the panels as they are.
            if(res.result == 101) {
                if(m_gameUI != null) {
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_206"], 0, ToastPosition.Center);
                    OpenPopupInputEmailAddress();
                } else if(intro != null) {
                    intro.Alert(Config.instance.Dic["A02_TXT_206"], Config.instance.Dic["A01_BTN_019"], OpenPopupInputEmailAddress);
                }
            } else if(res.result == 102) {
                if(m_gameUI != null) {
                    m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_208"], 0, ToastPosition.Center);
                } else if(intro != null) {
                    intro.Alert(Config.instance.Dic["A02_TXT_208"], Config.instance.Dic["A01_BTN_019"], null);
                }
            } else {
 				Util.LogError(res.Trace());
            }

            // Keeps OK routed to the change request, so after result 101 the reopened input panel
            // submits a change again.
            isChange = true;
            return;
        }

        // The success message shows the newly typed address, then the info request refreshes
        // strEmailAddress and EmailState from the server.
        if(res.result == 0) {
            if(m_gameUI != null) {
                m_gameUI.DisplayToastMessage(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), 0, ToastPosition.Center);
                SendServiceRelocationInfo();
            } else if(intro != null) {
                intro.Alert(string.Format(Config.instance.Dic["A02_TXT_193"], m_InputEmailPanel.Find("Popup/InputField").GetComponent<InputField>().text), Config.instance.Dic["A01_BTN_019"], SendServiceRelocationInfo);
            }
        }
    }
}
