/*
 * Drives the guild dungeon HUD: a clock counting down to the next Monday, a damage row, a
 * user-count row and a win or lose result screen. Awake caches the transforms and wires the buff
 * button. AdaptDisplay then creates the two rows that UpdateDungeonDamage and UpdateDungeonState
 * write to, so it has to run before either of them. On clear or fail, CreateResultDisplay stops
 * the clock, builds the result panel and starts a ten-second timer that sends the exit request on
 * its own unless the button does it first.
 */
using ClientCommon;
using UnityEngine;
using System.Collections;

public class GuildDungeonUIControl : MonoBehaviour, IDungeonUI, IDungeonStateChange, IDungeonDamage, iDungeonExit
{
    #region property
    DungeonUI _dungeonUI;

    Transform _buttonBuff;
    Transform _damageText;
    Transform _imageInfoBg;
    Transform _imageTimeBg;
    Transform _panelResult;
    Transform _userCountText;

    bool _isFinish;
    /// <summary>
    /// One WaitForSeconds instance is reused by both coroutines so that each one-second tick avoids
    /// a new allocation.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(1.0f);
    #endregion

    #region internal
    IEnumerator IngameTimer()
    {
        System.DateTime curTime = Config.instance.GameConfig.GetCurrentServerTime();
        // The target is midnight at the start of the next Monday. DayOfWeek counts Sunday as 0, so
        // Sunday adds 1 day and Monday adds 7. For example, a Wednesday (3) adds 5 days.
        System.DateTime endTime = new System.DateTime(curTime.Year, curTime.Month, curTime.Day, 0, 0, 0).AddDays((7 - System.Convert.ToInt32(curTime.DayOfWeek)) % 7 + 1);

        // Runs until StopAllCoroutines in CreateResultDisplay ends it, refreshing the clock once
        // per second.
        while (true)
        {
            // Estimates server time as the last synced ServerTime plus the real time that has
            // passed since that sync.
            curTime = Config.instance.GameConfig.ServerTime + System.TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
            System.TimeSpan span = endTime.Subtract(curTime);
            // Whole days are folded into the hour field, e.g. 2 days 3 hours shows as 51.
            _imageTimeBg.Find("ImageClock/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(Config.instance.Dic["A27_TXT_180"], (24 * span.Days + span.Hours).ToString("00"), span.Minutes.ToString("00"), span.Seconds.ToString("00"));
            yield return delay;
        }
    }

    IEnumerator PopupTimer(Transform parent)
    {
        // Shows 10 down to 1, one per second, then sends the exit request automatically.
        for (int i = 10; i > 0; --i)
        {
            parent.Find("Timer/Text").GetComponent<UnityEngine.UI.Text>().text = string.Format(Config.instance.Dic["A27_TXT_187"], i);
            yield return delay;
        }

        GuildDungeonController.Inst.SendExitDungeon();
    }

    #endregion

    #region Monobehaviour
    void Awake()
    {
        _dungeonUI = GetComponent<DungeonUI>();

        _buttonBuff = transform.Find("PanelBackground/ButtonBuff");
        _imageInfoBg = transform.Find("PanelBackground/ImageInfoBg");
        _imageTimeBg = transform.Find("PanelBackground/ImageTimeBg");
        _panelResult = transform.Find("PanelResult");

        _buttonBuff.Find("Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A28_BTN_002"];
        _imageTimeBg.Find("ButtonOut/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A28_BTN_001"];

        _buttonBuff.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        _buttonBuff.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(_dungeonUI.OpenBuffPopup);
    }
    #endregion

    #region DungeonUI series
    private void CreateResultDisplay(object obj, string assetName)
    {
        // Stops IngameTimer and any earlier popup timer before the result screen takes over.
        StopAllCoroutines();

        _dungeonUI.CreateObject(_panelResult, assetName);
        _dungeonUI.InitResultDisplay();

        _isFinish = true;

        // Assumes the object created by CreateObject is named exactly after the asset, so it can
        // be found under the result panel.
        var tf = _panelResult.Find(assetName);

        // The branch depends only on the asset name: names that contain "Win" are treated as a
        // clear and get the clear body's rewards.
        if (assetName.Contains("Win"))
        {
            var responseBody = obj as ClientCommon.ServerEventBody.SEBGuildDungeonClearEventBody;
            // Each entry pairs with the label key at the same index; slot 1 is a fixed 0, so that
            // reward row is always hidden.
            var nums = new int[] { responseBody.ranking, 0, responseBody.rewardOwnGold, responseBody.rewardExp, responseBody.rewardGuildPoint };
            var arrStrKey = new string[] { "A27_TXT_181", "A27_TXT_182", "A27_TXT_183", "A27_TXT_184", "A27_TXT_185" };
            tf.Find("Wim/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_186"];

            for (int i = 0; i < 5; i++)
            {
                // Zero-valued rewards are hidden, not shown as 0.
                if (nums[i] == 0)
                    tf.Find("RewardList/Content/Item" + i).gameObject.SetActive(false);
                else
                {
                    tf.Find(string.Format("RewardList/Content/Item{0}/Text", i)).GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic[arrStrKey[i]];
                    // The group format adds thousands separators, e.g. 12345 becomes "12,345".
                    tf.Find(string.Format("RewardList/Content/Item{0}/Value", i)).GetComponent<UnityEngine.UI.Text>().text = nums[i].ToString("#,##0");
                }
            }

            (InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_DungeonClear", false);
        }
        else
        {
            var responseBody = obj as ClientCommon.ServerEventBody.SEBGuildDungeonFailEventBody;

            tf.Find("Wim/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_188"];

            (InGameController.Inst.ControlledView as InGame).PlayBGM("BGM_A_DungeonFail", false);
            // A loss shows no rewards, so the whole reward list is hidden.
            tf.Find("RewardList").gameObject.SetActive(false);
        }

        tf.Find("Button/Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_BTN_060"];

        StartCoroutine(PopupTimer(tf));

        tf.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        // The button and the popup timer both call the same exit request, whichever comes first.
        tf.Find("Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(GuildDungeonController.Inst.SendExitDungeon);
    }

    public void AdaptDisplay()
    {
        transform.Find("PanelBackground/ImageInfoBg/TitleTextList/TextTitle").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_176"];

        // Both rows come from the same template under ImageBg and are then told apart only by
        // their labels.
        _damageText = _dungeonUI.CreateTextInfo(_dungeonUI.GetInDungeonObject("TextInfo0"), transform.Find("PanelBackground/ImageInfoBg/ImageBg"));
        _userCountText = _dungeonUI.CreateTextInfo(_dungeonUI.GetInDungeonObject("TextInfo0"), transform.Find("PanelBackground/ImageInfoBg/ImageBg"));

        _damageText.Find("Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_178"];
        _userCountText.Find("Text").GetComponent<UnityEngine.UI.Text>().text = Config.instance.Dic["A27_TXT_177"];

        StartCoroutine(IngameTimer());

        // Fills the damage value with 0 so the row is not blank before the first damage update
        // arrives.
        UpdateDungeonDamage(0);

        // Moves the damage row to the end so that it appears after the user-count row.
        _damageText.SetAsLastSibling();

        transform.Find("PanelBackground/ImageTimeBg/ButtonOut").GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
        transform.Find("PanelBackground/ImageTimeBg/ButtonOut").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(GuildDungeonController.Inst.SendExitDungeon);
    }

    public void DisplayDungeonClear(object obj)
    {
        if (!(obj is ClientCommon.ServerEventBody.SEBGuildDungeonClearEventBody))
            return;

        var responseBody = obj as ClientCommon.ServerEventBody.SEBGuildDungeonClearEventBody;

        // Copies the server's post-clear character state into the selected character before the
        // result screen is built; HpBar is set to the same hp value.
        Config.instance.SelectedPlayCharacter.Experience = responseBody.exp;
        Config.instance.SelectedPlayCharacter.Guild.GuildPoint = responseBody.guildPoint;
        Config.instance.SelectedPlayCharacter.Hp = responseBody.hp;
        Config.instance.SelectedPlayCharacter.HpBar = responseBody.hp;
        Config.instance.SelectedPlayCharacter.Level = responseBody.level;
        Config.instance.SelectedPlayCharacter.OwnGold = responseBody.ownGold;
        Config.instance.SelectedPlayCharacter.StatAgility = responseBody.statAgility;
        Config.instance.SelectedPlayCharacter.StatIntelligence = responseBody.statIntelligence;
        Config.instance.SelectedPlayCharacter.StatPoint = responseBody.statPoint;
        Config.instance.SelectedPlayCharacter.StatStamina = responseBody.statStamina;
        Config.instance.SelectedPlayCharacter.StatStrength = responseBody.statStrength;

        CreateResultDisplay(obj, "DisplayGuildDungeonWin");
        (InGameController.Inst.ControlledView as InGame).gameUI.OnUpdateMainQuest();
    }

    public void DisplayDungeonFail(object obj)
    {
        if (!(obj is ClientCommon.ServerEventBody.SEBGuildDungeonFailEventBody))
            return;

        var responseBody = obj as ClientCommon.ServerEventBody.SEBGuildDungeonFailEventBody;
        // A failure updates only hp and HpBar; no other stat arrives with it.
        Config.instance.SelectedPlayCharacter.Hp = responseBody.hp;
        Config.instance.SelectedPlayCharacter.HpBar = responseBody.hp;
        
        CreateResultDisplay(obj, "DisplayGuildDungeonLose");
    }

    public void LoadControllerEvent()
    {
    }

    public void UpdateDungeonAbandon(object obj)
    {
    }

    #endregion

    #region IDungeonDamage
    public void UpdateDungeonDamage(int damage)
    {
        _damageText.Find("Value").GetComponent<UnityEngine.UI.Text>().text = string.Format(Config.instance.Dic["A27_TXT_179"], damage);
       
    }
    #endregion

    #region IDungeonStateChange
    /// <summary>
    /// The count passed in by the caller is shown as the raw number.
    /// </summary>
    public void UpdateDungeonState(int userCount)
    {
        _userCountText.Find("Value").GetComponent<UnityEngine.UI.Text>().text = userCount.ToString();
    }
    #endregion

    #region iDungeonExit
    public void DungeonExit()
    {
        // Exits directly with no abandon path or confirmation, unlike the battlefield control.
        GuildDungeonController.Inst.SendExitDungeon();
    }
    #endregion
}
