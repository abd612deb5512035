/*
 * Builds the clickable cards of the training popup. InstantiateCard overloads for boss
 * annihilation, trade ship, arena, tournament arena trial and team battlefield share one pattern:
 * instantiate the "Card0" prefab from the "gui_training" bundle, parent it, and reset its local
 * transform. They then fill its labels from Config.instance.Dic, split two localized schedule
 * strings across four labels, and store the card's TextTime label in a mode-specific field.
 * Finally they hook the preview button to a mode event and lock or unlock the card from the
 * selected character's main quest progress. InstantiateBattleFieldGrid creates a "Grid0" container
 * and fills it with battlefield cards, and DestroyBattleFieldTraining removes such grids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public partial class PopupTrainingControl : MonoBehaviour
{
    /// <summary>
    /// Builds the boss annihilation card under ParentObj. Unlike the other card builders here, it
    /// writes the whole A10_TXT_178 string into Schedule/Text0/Text1 and never assigns
    /// Schedule/Text0/Text0, so that label keeps the prefab's text.
    /// </summary>
    private void InstantiateCard (BossAnnihilation training, Transform ParentObj)
    {
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Card0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();
        rect.name = "BossAnnihilation";
        // SetParent keeps the world transform by default. The three lines after it move the card
        // to the parent's local origin with unit scale and no rotation, instead of keeping the
        // placement it had when instantiated.
        rect.SetParent (ParentObj);
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);

        rect.Find ("ImagePrev").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_training", "btn_mission_03");
        rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_BTN_013"];
        // The lock label formats the required main quest id into placeholder {0} of A10_TXT_115.
        rect.Find ("ImageLock/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_115"], training.RequiredMainQuestId);
        rect.Find ("ImageBox/TextTitle").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_025"];
        // The format string receives PlayCount as {0} and MaxPlayCount as {1}.
        rect.Find ("PlayCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_163"], training.PlayCount, training.MaxPlayCount);

        string _txtAlwaysEnter = Config.instance.Dic ["A10_TXT_178"];
        string _txtDelayStart = Config.instance.Dic ["A10_TXT_181"];

        // The first space-separated token becomes p0 and the rest of the string, including its
        // leading space, becomes p1. For example, "ab cd ef" gives p0 "ab" and p1 " cd ef".
        string[] taesu = _txtAlwaysEnter.Split (' ');
        var p0 = _txtAlwaysEnter.Substring (0, taesu [0].Length);
        var p1 = _txtAlwaysEnter.Substring (taesu [0].Length);

        // The delay string needs at least two space-separated tokens, or taesu[1] throws
        // IndexOutOfRangeException.
        taesu = _txtDelayStart.Split (' ');
        // The prefix length is the first two tokens plus the space between them. For "x {0} y",
        // that is 1+3+1=5, giving "x {0}", formatted with the minutes part of StartDelayTime.
        // TimeSpan.Minutes drops hours, so 5400 seconds gives 30, not 90.
        var p0_ = string.Format (_txtDelayStart.Substring (0, taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        var p1_ = _txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1);
        // p2_ formats the remainder after the prefix with the same minutes. If the remainder has
        // no placeholder, string.Format returns it unchanged, e.g. " y".
        var p2_ = string.Format (_txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        rect.Find ("Schedule/Text0/Text1").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_178"];
        rect.Find ("Schedule/Text1/Text0").GetComponent<Text> ().text = p0_;
        rect.Find ("Schedule/Text1/Text1").GetComponent<Text> ().text = p2_;

        // The card's time label is kept in a field so it can be written after this method returns.
        // This method leaves its text as the prefab has it.
        m_txtBossAnnihilationTime = rect.Find ("ImageBox/TextTime").GetComponent<Text> ();

        // The listener is added whether or not the card is locked. A disabled Button component
        // does not raise onClick, so the enable flag set below is what gates the click.
        rect.Find ("ImagePrev").GetComponent<Button> ().onClick.AddListener (delegate () {
            BossAnnihilationInfoEvent.Invoke (false);
        });

        // The comparison is strict. With RequiredMainQuestId 10, a character at main quest 10
        // stays locked and one at 11 unlocks. Unlocking enables the button, hides the ImagePanel
        // overlay image and deactivates the lock label; locking does the reverse.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId) {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = true;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = false;
            rect.Find ("ImageLock").gameObject.SetActive (false);
        } else {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = false;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = true;
            rect.Find ("ImageLock").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Builds the trade ship card. It differs from the others in three ways: its title depends on
    /// the character's IsAdvanced flag, its maximum play count includes a VIP bonus, and its click
    /// event takes no argument.
    /// </summary>
    private void InstantiateCard (TradeShip training, Transform ParentObj)
    {
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Card0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();

        // VIP 입장횟수 추가 계산
        int AdditionVipCount = 0;
        // GetMyVIPLevel can return null here. In that case AdditionVipCount stays 0 and the
        // maximum shown is EnterCount alone.
        VIPLevel m_VIPLevel = Config.instance.SelectedPlayCharacter.GetMyVIPLevel();
        if (m_VIPLevel != null) { AdditionVipCount = m_VIPLevel.AdditionalTradeShipEnterCount; }

        rect.name = "TradeShip";
        rect.SetParent (ParentObj);
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);
        rect.Find ("ImagePrev").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_training", "btn_mission_01");

        // Advanced characters get the A10_BTN_053 title and others get A10_BTN_011. Only the text
        // changes; the sprite is the same.
        if (Config.instance.SelectedPlayCharacter.IsAdvanced) 
            rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_BTN_053"];
        else 
            rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_BTN_011"];

        rect.Find ("ImageLock/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_115"], training.RequiredMainQuestId);
        rect.Find ("ImageBox/TextTitle").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_021"];
        // The maximum is EnterCount plus the VIP bonus. For example, EnterCount 3 with
        // AdditionalTradeShipEnterCount 2 shows PlayCount against 5. This uses format key
        // A10_TXT_162, while the other cards use A10_TXT_163 with MaxPlayCount.
        rect.Find ("PlayCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_162"], training.PlayCount, training.EnterCount + AdditionVipCount);

        string _txtAlwaysEnter = Config.instance.Dic ["A10_TXT_179"];
        string _txtDelayStart = Config.instance.Dic ["A10_TXT_181"];

        string[] taesu = _txtAlwaysEnter.Split (' ');
        var p0 = _txtAlwaysEnter.Substring (0, taesu [0].Length);
        var p1 = _txtAlwaysEnter.Substring (taesu [0].Length);

        taesu = _txtDelayStart.Split (' ');
        var p0_ = string.Format (_txtDelayStart.Substring (0, taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        var p1_ = _txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1);
        var p2_ = string.Format (_txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);

        // The always-enter row shows the split pieces: the first token in Text0 and the remainder
        // in Text1.
        rect.Find ("Schedule/Text0/Text0").GetComponent<Text> ().text = p0;
        rect.Find ("Schedule/Text0/Text1").GetComponent<Text> ().text = p1;
        rect.Find ("Schedule/Text1/Text0").GetComponent<Text> ().text = p0_;
        rect.Find ("Schedule/Text1/Text1").GetComponent<Text> ().text = p2_;

        m_txtTradeShipTime = rect.Find ("ImageBox/TextTime").GetComponent<Text> ();

        rect.Find ("ImagePrev").GetComponent<Button> ().onClick.AddListener (delegate () {
            TradeShipInfoEvent.Invoke ();
        });

        // The same strict quest check as the other cards: the card unlocks only when MainQuestId
        // exceeds RequiredMainQuestId.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId) {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = true;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = false;
            rect.Find ("ImageLock").gameObject.SetActive (false);
        } else {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = false;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = true;
            rect.Find ("ImageLock").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Builds the arena card. Its schedule text comes from A10_TXT_180, and its preview click
    /// invokes ArenaInfoEvent with false.
    /// </summary>
    private void InstantiateCard (Arena training, Transform ParentObj)
    {
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Card0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();
        rect.name = "Arena";
        rect.SetParent (ParentObj);
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);

        rect.Find ("ImagePrev").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_training", "btn_mission_04");
        rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_BTN_014"];
        rect.Find ("ImageLock/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_115"], training.RequiredMainQuestId);
        rect.Find ("ImageBox/TextTitle").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_021"];
        rect.Find ("PlayCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_163"], training.PlayCount, training.MaxPlayCount);

        string _txtAlwaysEnter = Config.instance.Dic ["A10_TXT_180"];
        string _txtDelayStart = Config.instance.Dic ["A10_TXT_181"];

        string[] taesu = _txtAlwaysEnter.Split (' ');
        var p0 = _txtAlwaysEnter.Substring (0, taesu [0].Length);
        var p1 = _txtAlwaysEnter.Substring (taesu [0].Length);

        // The same two-token split as above, so A10_TXT_181 must contain at least two
        // space-separated tokens.
        taesu = _txtDelayStart.Split (' ');
        var p0_ = string.Format (_txtDelayStart.Substring (0, taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        var p1_ = _txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1);
        var p2_ = string.Format (_txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);

        rect.Find ("Schedule/Text0/Text0").GetComponent<Text> ().text = p0;
        rect.Find ("Schedule/Text0/Text1").GetComponent<Text> ().text = p1;
        rect.Find ("Schedule/Text1/Text0").GetComponent<Text> ().text = p0_;
        rect.Find ("Schedule/Text1/Text1").GetComponent<Text> ().text = p2_;

        // Stored like the other time labels; this card's text is left as the prefab has it.
        m_txtArenaTime = rect.Find ("ImageBox/TextTime").GetComponent<Text> ();

        rect.Find ("ImagePrev").GetComponent<Button> ().onClick.AddListener (delegate () {
            ArenaInfoEvent.Invoke (false);
        });

        // Locks or unlocks with the same strict MainQuestId comparison.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId) {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = true;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = false;
            rect.Find ("ImageLock").gameObject.SetActive (false);
        } else {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = false;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = true;
            rect.Find ("ImageLock").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// Builds the tournament arena trial card. Its title comes from A10_NAME_019 and its schedule
    /// text from A10_TXT_203.
    /// </summary>
    private void InstantiateCard (TournamentArenaTrial training, Transform ParentObj)
    {
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Card0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();

        rect.name = "TournamentArena";
        rect.SetParent (ParentObj);
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);

        rect.Find ("ImagePrev").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_training", "btn_mission_08");
        rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_NAME_019"];
        rect.Find ("ImageLock/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_115"], training.RequiredMainQuestId);
        rect.Find ("ImageBox/TextTitle").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_021"];
        rect.Find ("PlayCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_163"], training.PlayCount, training.MaxPlayCount);

        string _txtAlwaysEnter = Config.instance.Dic ["A10_TXT_203"];
        string _txtDelayStart = Config.instance.Dic ["A10_TXT_181"];

        string[] taesu = _txtAlwaysEnter.Split (' ');
        var p0 = _txtAlwaysEnter.Substring (0, taesu [0].Length);
        var p1 = _txtAlwaysEnter.Substring (taesu [0].Length);

        taesu = _txtDelayStart.Split (' ');
        // The prefix keeps the first two tokens and the space between them, formatted with
        // StartDelayTime's minutes component.
        var p0_ = string.Format (_txtDelayStart.Substring (0, taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        var p1_ = _txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1);
        var p2_ = string.Format (_txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);

        rect.Find ("Schedule/Text0/Text0").GetComponent<Text> ().text = p0;
        rect.Find ("Schedule/Text0/Text1").GetComponent<Text> ().text = p1;
        rect.Find ("Schedule/Text1/Text0").GetComponent<Text> ().text = p0_;
        rect.Find ("Schedule/Text1/Text1").GetComponent<Text> ().text = p2_;

        // The time label is stored in m_txtTournamentArenaTrialTime so it can be updated after the
        // card is built.
        m_txtTournamentArenaTrialTime = rect.Find ("ImageBox/TextTime").GetComponent<Text> ();

        rect.Find ("ImagePrev").GetComponent<Button> ().onClick.AddListener (delegate () {
            TournamentArenaTrialInfoEvent.Invoke (false);
        });

        // Uses the same unlock rule: MainQuestId must be strictly greater than
        // RequiredMainQuestId.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId) {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = true;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = false;
            rect.Find ("ImageLock").gameObject.SetActive (false);
        } else {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = false;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = true;
            rect.Find ("ImageLock").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// The guard reads m_trnfBattleField's child count, while the loop destroys the children of
    /// m_trnfBattleFieldParent.
    /// </summary>
    private void DestroyBattleFieldTraining ()
    {
        if (m_trnfBattleField.childCount > 0) {
            // Destroy is deferred to the end of the frame, so childCount and the child indexes
            // stay the same during the loop. A forward loop therefore reaches every child.
            for (int i = 0; i < m_trnfBattleFieldParent.childCount; i++) {
                Destroy(m_trnfBattleFieldParent.GetChild (i).gameObject);
            }
        }
    }

    /// <summary>
    /// Creates one "Grid0" container under m_trnfBattleFieldParent and fills it with cards chosen
    /// by nIndex. The grid's own transform is the parent passed to the card builders.
    /// </summary>
    private void InstantiateBattleFieldGrid (int nIndex)
    {
        Transform ParentObj = null;
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Grid0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();
        ParentObj = objGrid0.transform;

        // Parented first and then reset to the local origin with unit scale and no rotation, for
        // the same reason as the cards.
        rect.SetParent (m_trnfBattleFieldParent);
        rect.name = "Grid0";
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);

        // Only index 0 adds cards: team battlefield, then guild battlefield, through their
        // InstantiateCard overloads. Any other value leaves an empty grid in the hierarchy.
        switch (nIndex) {
        case 0:
            InstantiateCard (Config.instance.TeamBattlefield, ParentObj);
            InstantiateCard (Config.instance.GuildBattlefield, ParentObj);
            break;
        }
    }

    /// <summary>
    /// Builds the team battlefield card. Its schedule string is split at the last token rather than
    /// the first, and its play count label is filled but then hidden.
    /// </summary>
    private void InstantiateCard (TeamBattlefield training, Transform ParentObj)
    {
        GameObject objGrid0 = (GameObject)Instantiate (Config.instance.LoadBundleAsset<GameObject> ("gui_training", "Card0"));
        RectTransform rect = objGrid0.GetComponent<RectTransform> ();

        rect.name = "TeamBattleField";
        rect.SetParent (ParentObj);
        rect.anchoredPosition3D = new Vector3 (0, 0, 0);
        rect.localScale = new Vector3 (1, 1, 1);
        rect.localEulerAngles = new Vector3 (0, 0, 0);

        rect.Find ("ImagePrev").GetComponent<Image> ().sprite = Config.instance.LoadBundleAsset<Sprite> ("gui_training", "btn_mission_05");
        rect.Find ("ImageTitle/Text").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_190"];
        rect.Find ("ImageLock/Text").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_115"], training.RequiredMainQuestId);
        rect.Find ("ImageBox/TextTitle").GetComponent<Text> ().text = Config.instance.Dic ["A10_TXT_021"];
        rect.Find ("PlayCount").GetComponent<Text> ().text = string.Format (Config.instance.Dic ["A10_TXT_163"], training.PlayCount, training.MaxPlayCount);
        // PlayCount is formatted and then deactivated, so the count text exists on the card but is
        // not shown.
        rect.Find ("PlayCount").gameObject.SetActive (false);

        string _txtAlwaysEnter = Config.instance.Dic ["A10_TXT_193"];
        string _txtDelayStart = Config.instance.Dic ["A10_TXT_181"];

        string[] taesu = _txtAlwaysEnter.Split (' ');
        // p0 is everything before the last token, including the space in front of it. p1 is that
        // last token with a space added in front. For "ab cd ef", p0 is "ab cd " and p1 is " ef",
        // so the joining space appears in both labels.
        var p0 = _txtAlwaysEnter.Remove (_txtAlwaysEnter.Length - taesu [taesu.Length - 1].Length);
        var p1 = " " + taesu [taesu.Length - 1];

        // The delay string is split with the same rule as the other cards, so A10_TXT_181 needs at
        // least two tokens here too.
        taesu = _txtDelayStart.Split (' ');
        var p0_ = string.Format (_txtDelayStart.Substring (0, taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);
        var p1_ = _txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1);
        var p2_ = string.Format (_txtDelayStart.Substring (taesu [0].Length + taesu [1].Length + 1), TimeSpan.FromSeconds (training.StartDelayTime).Minutes);

        rect.Find ("Schedule/Text0/Text0").GetComponent<Text> ().text = p0;
        rect.Find ("Schedule/Text0/Text1").GetComponent<Text> ().text = p1;
        rect.Find ("Schedule/Text1/Text0").GetComponent<Text> ().text = p0_;
        rect.Find ("Schedule/Text1/Text1").GetComponent<Text> ().text = p2_;

        // Kept in m_txtTeamBattleFieldTime so the time label can be written later.
        m_txtTeamBattleFieldTime = rect.Find ("ImageBox/TextTime").GetComponent<Text> ();

        // When the card is locked, the Button is disabled below, so this listener fires only on
        // unlocked cards.
        rect.Find ("ImagePrev").GetComponent<Button> ().onClick.AddListener (delegate () {
            TeamBattleFieldInfoEvent.Invoke (false);
        });

        // The same strict comparison decides locking: equal quest ids keep the card locked.
        if (Config.instance.SelectedPlayCharacter.MainQuestId > training.RequiredMainQuestId) {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = true;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = false;
            rect.Find ("ImageLock").gameObject.SetActive (false);
        } else {
            rect.Find ("ImagePrev").GetComponent<Button> ().enabled = false;
            rect.Find ("ImagePanel").GetComponent<Image> ().enabled = true;
            rect.Find ("ImageLock").gameObject.SetActive (true);
        }
    }
}
