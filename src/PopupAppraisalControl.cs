/*
 * Runs a two-stage rating popup. The first view offers five satisfaction buttons; the second
 * view's message and second button depend on the chosen score. Awake caches the GameUI component
 * and the background transform, fills labels from Config.instance.Dic, wires the buttons and then
 * shows the first view. Picking a score stores it for the current character in PlayerPrefs,
 * reports it through GameUI and swaps views. The follow-up buttons hand control back to GameUI to
 * close the popup and, for Button2, open the store review or customer service.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAppraisalControl : MonoBehaviour
{
	private Transform m_trnfBg;

    private GameUI m_gameUI;

    /// <summary>
    /// Score from 1 (VeryUnsatisfactionBtn) to 5 (VerySatisfactionBtn), set by each button handler
    /// just before OpenReviewPopup reads it; stays 0 until a button is pressed.
    /// </summary>
    private int Satisfaction = 0;

    void Awake()
    {
        // GameObject.Find only sees active objects, so if none named GameUI is active this returns
        // null and GetComponent throws.
        this.m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        m_trnfBg = transform.Find("PopupBackground");
        InitSTring();
        InitButton();
        // True shows the rating view and hides Image2, Button1 and Button2 until a score is
        // picked.
        this.ActivateTransform(true);
    }

    void InitSTring()
    {
        m_trnfBg.Find("Image1/ExplainText").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_505"];
        m_trnfBg.Find("Image1/CautionText").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_506"];
        m_trnfBg.Find("Panel/VeryUnsatisfactionBtn/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_118"];
        m_trnfBg.Find("Panel/UnsatisfactionBtn/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_125"];
        m_trnfBg.Find("Panel/NormalBtn/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_119"];
        m_trnfBg.Find("Panel/SatisfactionBtn/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_126"];
        m_trnfBg.Find("Panel/VerySatisfactionBtn/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_120"];
    }

    void InitButton()
    {
        // Clearing script-added listeners first keeps a repeated InitButton call from stacking
        // duplicate handlers on the same button.
        m_trnfBg.Find("Panel/VeryUnsatisfactionBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Panel/VeryUnsatisfactionBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.Satisfaction = 1;
            this.OpenReviewPopup();
        });

        m_trnfBg.Find("Panel/UnsatisfactionBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Panel/UnsatisfactionBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.Satisfaction = 2;
            this.OpenReviewPopup();
        });

        m_trnfBg.Find("Panel/NormalBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Panel/NormalBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.Satisfaction = 3;
            this.OpenReviewPopup();
        });

        m_trnfBg.Find("Panel/SatisfactionBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Panel/SatisfactionBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.Satisfaction = 4;
            this.OpenReviewPopup();
        });

        m_trnfBg.Find("Panel/VerySatisfactionBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Panel/VerySatisfactionBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            this.Satisfaction = 5;
            this.OpenReviewPopup();
        });

        // Button1 only closes the popup in both follow-up branches; its label is set later by
        // OpenReviewPopup.
        m_trnfBg.Find("Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        m_trnfBg.Find("Button1").GetComponent<Button>().onClick.AddListener(() => { this.CloseAppraisalPopup(); });
    }

    void CloseAppraisalPopup()
    {
        this.m_gameUI.OnCloseAppraisalPopup();
    }

    void OpenReviewPopup()
    {
        // The key is the character's account id, so only the first score for a character is saved;
        // later scores are still sent below but do not overwrite it.
        if (PlayerPrefs.HasKey(Config.instance.SelectedPlayCharacter.CharacterAccountId.ToString()) == false)
        {
            PlayerPrefs.SetString(Config.instance.SelectedPlayCharacter.CharacterAccountId.ToString(), Satisfaction.ToString());
            PlayerPrefs.Save();
        }
        m_gameUI.SendReviewRegister(this.Satisfaction);
        this.ActivateTransform(false);

        // Example: with a threshold of 4, scores 4 and 5 lead to the store review button and
        // scores 1 to 3 lead to customer center.
        if (this.Satisfaction >= Config.instance.GameConfig.StoreReviewAvailableSatisfaction)
        {
            m_trnfBg.Find("Image2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_508"];
            m_trnfBg.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_121"];
            m_trnfBg.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_123"];

            // Button2's handler is replaced each time so only the action of the chosen branch
            // runs.
            m_trnfBg.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfBg.Find("Button2").GetComponent<Button>().onClick.AddListener(() => { this.OnGoMarketReview(); });
        }
        else
        {
            m_trnfBg.Find("Image2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_TXT_507"];
            m_trnfBg.Find("Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_121"];
            m_trnfBg.Find("Button2/Text").GetComponent<Text>().text = Config.instance.Dic["A03_BTN_122"];

            m_trnfBg.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
            m_trnfBg.Find("Button2").GetComponent<Button>().onClick.AddListener(() => { this.OnGoCustomerCenter(); });
        }
    }

    /// <summary>
    /// The rating group and the follow-up group are always set to opposite states, so only one view
    /// is visible.
    /// </summary>
    void ActivateTransform(bool isActive)
    {
        m_trnfBg.Find("Image1").gameObject.SetActive(isActive);
        m_trnfBg.Find("Panel/VeryUnsatisfactionBtn").gameObject.SetActive(isActive);
        m_trnfBg.Find("Panel/UnsatisfactionBtn").gameObject.SetActive(isActive);
        m_trnfBg.Find("Panel/NormalBtn").gameObject.SetActive(isActive);
        m_trnfBg.Find("Panel/SatisfactionBtn").gameObject.SetActive(isActive);
        m_trnfBg.Find("Panel/VerySatisfactionBtn").gameObject.SetActive(isActive);

        m_trnfBg.Find("Image2").gameObject.SetActive(!isActive);
        m_trnfBg.Find("Button1").gameObject.SetActive(!isActive);
        m_trnfBg.Find("Button2").gameObject.SetActive(!isActive);
    }

    void OnGoMarketReview()
    {
        // The popup is closed before the next screen is opened, in both Button2 actions.
        m_gameUI.OnCloseAppraisalPopup();
        m_gameUI.OpenMarketReview();
    }

    void OnGoCustomerCenter()
    {
        m_gameUI.OnCloseAppraisalPopup();
        m_gameUI.OpenCustomServicePopup();
    }
}
