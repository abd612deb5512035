/*
 * Runs the guild dungeon popup, which has two views in one display: a paged list of boss cards and
 * a detail view for one chosen dungeon. EntryAction sets up the arrays, the tab toggle and the
 * navigation buttons. Turning the tab on builds the display and asks the guild control for the
 * dungeon list. Server replies come back through UpdateGuildDungeonList, which fills the card
 * grid, and through UpdateGuildDungeonInfo, which switches to the detail view. The chosen dungeon
 * is cached in _challengeDungeon between the info request and its reply, so each reply must follow
 * the request that set it.
 */
using ClientCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PopupGuildDungeonControl : MonoBehaviour {
  /// <summary>
  /// Prefabs and live instances kept in parallel arrays, indexed by State values and sized to
  /// _assetNames in EntryAction; an instance slot stays null until ChangeDisplay first builds it.
  /// </summary>
  private GameObject[] _displayPrefabs;
  private Transform[] _displays;

  /// <summary>
  /// Dungeon definition picked by the last challenge click; UpdateGuildDungeonInfo and the entrance
  /// button read it.
  /// </summary>
  private GuildDungeon _challengeDungeon;

  private PopupGuildControl m_guildControl;
  /// <summary>
  /// The one boss model now shown; CreateModel destroys the old one before making the next.
  /// </summary>
  private Transform _model;

  private RectTransform m_trnfGridParent;

  /// <summary>
  /// Last scroll page seen, so OnSettingScrollSnap only updates the indicator when the page really
  /// changes.
  /// </summary>
  private int m_nNowPage = 0;

  private ScrollSnap m_scrollSnap;
  /// <summary>
  /// Number of Section0..SectionN children that the two views show or hide.
  /// </summary>
  private readonly int _sectionCount = 4;

  private string[] _assetNames = new string[] { "DisplayGuildDungeon" };

  private enum State {
    DungeonList,
    DungeonInfo
  }

  public void OnSettingScrollSnap(int nPage) {
    if(m_nNowPage != nPage) {
      // Page indicator toggles are named Toggle plus the page index, the same way InstantiateGrid
      // names the ones it adds.
      _displays[0].Find("Section3/Scroll View/Toggles/Toggle" + nPage).GetComponent<Toggle>().isOn = true;
      m_nNowPage = nPage;
    }
  }

  /// <summary>
  /// Fills the prefab array at one asset per frame. ChangeDisplay also loads a prefab on demand if
  /// it runs before this has reached that slot.
  /// </summary>
  private IEnumerator LoadResource() {
    for(var index = 0; index < _assetNames.Length; ++index) {
      _displayPrefabs[index] = m_guildControl.GetGuildObject(_assetNames[index]);
      yield return null;
    }
    yield return null;
  }

  private IEnumerator UpdateGuildDungeonInfoTimer() {
    var curTime = Config.instance.GameConfig.GetCurrentServerTime();

    // Midnight of the current day plus ((7 - DayOfWeek) % 7 + 1) days always lands on a Monday 00:00, one to
    // seven days ahead. Sunday (0) adds 1, Monday (1) adds 7, Wednesday (3) adds 5, Saturday (6)
    // adds 2.
    var endTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, 0, 0, 0).AddDays((7 - Convert.ToInt32(curTime.DayOfWeek)) % 7 + 1);

    var display = _displays[0];
    var delay = new WaitForSeconds(1f);
    while(true) {
      // Server time is rebuilt each tick from the cached server time plus the real seconds elapsed
      // since that time was cached.
      curTime = Config.instance.GameConfig.ServerTime + TimeSpan.FromSeconds(Time.realtimeSinceStartup - Config.instance.GameConfig.RealtimeSinceStartup);
      var span = endTime.Subtract(curTime);
      // Days are folded into hours, so 2 days 3 hours shows as 51. The "00" format still prints
      // three digits past 99.
      display.Find("Section1/TextTime").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_171"], (24 * span.Days + span.Hours).ToString("00"), span.Minutes.ToString("00"), span.Seconds.ToString("00"));
      yield return delay;
    }
  }

  private void ChangeDisplay(int changeIndex) {
    // Hides the built displays and stops at the first slot not yet built.
    for(var a = 0; a < _displays.Length && _displays[a] != null; a++) {
      _displays[a].transform.gameObject.SetActive(false);
    }

    // Builds the display on first use and stretches it over this popup. Only the list view starts
    // its data request and countdown, and only on that first build; later calls just show it
    // again.
    if(_displays[changeIndex] == null) {
      if(_displayPrefabs[changeIndex] == null) {
        _displayPrefabs[changeIndex] = m_guildControl.GetGuildObject(_assetNames[changeIndex]);
      }
      _displays[changeIndex] = Instantiate(_displayPrefabs[changeIndex]).transform;
      _displays[changeIndex].SetParent(this.transform);
      var display = _displays[changeIndex].GetComponent<RectTransform>();
      display.anchoredPosition3D = Vector3.zero;
      display.offsetMin = Vector3.zero;
      display.offsetMax = Vector3.zero;
      display.localScale = Vector3.one;
      switch(changeIndex) {
        case (int)State.DungeonList:
          InitGuildDungeon();
          StartCoroutine(UpdateGuildDungeonInfoTimer());
          break;
      }
    } else {
      _displays[changeIndex].gameObject.SetActive(true);
    }
  }

  private void ChangeToggle(Toggle toggle, bool isOn) {
    var text = toggle.GetComponentInChildren<Text>();
    toggle.isOn = true;
    text.GetComponent<Outline>().enabled = isOn;
    text.color = isOn ? new Color32(109, 60, 113, 255) : new Color32(219, 167, 30, 255);
    text.fontSize = isOn ? 33 : 30;
    text.resizeTextMaxSize = isOn ? 33 : 30;
    // Character 6 of a name such as "Toggle0" is a digit, and taking away 48 ('0') gives its
    // value, 0 here. Only single-digit indexes work this way.
    ChangeDisplay(toggle.name[6] - 48);
  }

  private void CreateModel(Transform display, int monsterCharacterId) {
    if(_model != null) {
      Destroy(_model.gameObject);
    }
    // Ids are padded to four digits, so 12 loads "mon_0012".
    var modelPrefab = Config.instance.LoadBundleAsset<GameObject>("monster", "mon_" + monsterCharacterId.ToString("0000"));
    _model = Instantiate(modelPrefab).transform;
    // The model goes under Section0, the section that holds the HP bar in the detail view.
    _model.SetParent(display.Find("Section0"));
    _model.localPosition = Vector3.zero;
    _model.localRotation = Quaternion.identity;
    _model.localScale = Vector3.one * 5f;
  }

  private void InitGuildDungeon() {
    SendGuildDungeonList();
  }

  private void InitToggle() {
    var Keys = new string[] { "A27_BTN_057" };
    var toggles = transform.Find("Toggles");
    var toggle = toggles.Find("Toggle0").GetComponent<Toggle>();
    toggle.onValueChanged.AddListener((bool value) => {
      ChangeToggle(toggle, value);
    });
    toggle.GetComponentInChildren<Text>().text = Config.instance.Dic[Keys[0]];
    toggle.isOn = true;
  }

  /// <summary>
  /// The arrays and m_guildControl have to exist before InitToggle, because the toggle listener
  /// calls ChangeDisplay, which uses all of them.
  /// </summary>
  public void EntryAction() {
    _displayPrefabs = new GameObject[_assetNames.Length];
    _displays = new Transform[_assetNames.Length];
    m_guildControl = GetComponentInParent<PopupGuildControl>();

    InitToggle();
    StartCoroutine(LoadResource());
    InitButtons();
  }

  /// <summary>
  /// Each button destroys this popup and asks the parent guild control to open another view from
  /// its two numbers. Destroy takes effect at the end of the frame, so the OpenGuild call after it
  /// still runs. Listeners are cleared first so that a second call does not stack handlers.
  /// </summary>
  private void InitButtons() {
    var toggles = transform.Find("Toggles");

    toggles.Find("Button0/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_010"];
    toggles.Find("Button0").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button0").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(10, 0);
    });

    toggles.Find("Button1/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_012"];
    toggles.Find("Button1").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button1").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(10, 1);
    });

    toggles.Find("Button2/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_011"];
    toggles.Find("Button2").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button2").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(10, 2);
    });

    toggles.Find("Button3/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_013"];
    toggles.Find("Button3").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button3").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(10, 3);
    });

    toggles.Find("Button4/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_050"];
    toggles.Find("Button4").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button4").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(20, 0);
    });

    toggles.Find("Button5/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_051"];
    toggles.Find("Button5").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button5").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(20, 1);
    });

    toggles.Find("Button6/Label").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_055"];
    toggles.Find("Button6").GetComponent<Button>().onClick.RemoveAllListeners();
    toggles.Find("Button6").GetComponent<Button>().onClick.AddListener(() => {
      Destroy(gameObject);
      m_guildControl.OpenGuild(40, 0);
    });
  }

  private void SendGuildDungeonEnter(int dungeonId, long instanceId) {
    // Entry is allowed only from Town or Region; anywhere else it shows a toast and sends nothing.
    if(InGameController.Inst.Location != PlayerLocation.Town && InGameController.Inst.Location != PlayerLocation.Region) {
      m_guildControl.DisplayToasting(Config.instance.Dic["A28_TXT_142"]);
      return;
    }

    // The instance id from the info reply is stored on the selected character before the enter
    // request goes out.
    Config.instance.SelectedPlayCharacter.GuildDungeonId = instanceId;
    m_guildControl.SendGuildDungeonEnter(dungeonId);
  }

  private void SendGuildDungeonInfo(int currentDungeonId, int dungeonId) {
    // List.Find gives null when no definition has this id.
    _challengeDungeon = Config.instance.GuildDungeonList.Find(match => {
      return match.DungeonId == dungeonId;
    });
    m_guildControl.SendGuildDungeonInfo(currentDungeonId, dungeonId);
  }

  private void SendGuildDungeonList() {
    m_guildControl.SendGuildDungeonList();
  }

  /// <summary>
  /// Reply handler for the list request. It builds the cards, hooks paging to the indicator toggles
  /// and shows gold and water. It also shows only Section3, the list, and hides the entrance
  /// button.
  /// </summary>
  public void UpdateGuildDungeonList(ClientCommon.CommandBody.GuildDungeonListResponseBody body) {
    var display = _displays[0];
    m_trnfGridParent = display.transform.Find("Section3/Scroll View/Viewport/Content").GetComponent<RectTransform>();
    InstantiateGrid(body.currentDungeonId);

    m_scrollSnap = display.transform.Find("Section3/Scroll View").GetComponent<ScrollSnap>();
    m_scrollSnap.onPageChange += OnSettingScrollSnap;

    display.Find("ButtonEntrance").gameObject.SetActive(false);
    display.Find("ImageGoldBg").gameObject.SetActive(true);
    display.Find("ImageWaterBg").gameObject.SetActive(true);
    display.Find("ImageGoldBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Gold.ToString("#,##0");
    display.Find("ImageWaterBg/TextValue").GetComponent<Text>().text = Config.instance.SelectedPlayCharacter.Guild.Water.ToString("#,##0");
    display.Find("Section3/ImageNoticeBg/TextNotice").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_170"];
    for(var index = 0; index < _sectionCount; index++) {
      display.Find("Section" + index).gameObject.SetActive((index == 3));
    }
  }

  /// <summary>
  /// Places five cards on each grid page. Index 0 uses the existing Grid0. Every index that is a
  /// multiple of 5 adds a new page Grid(n/5) and its indicator Toggle(n/5). With 12 dungeons, cards
  /// 0–4 go in Grid0, 5–9 in Grid1 and 10–11 in Grid2, and Toggle1 and Toggle2 are added.
  /// </summary>
  public void InstantiateGrid(int nCurrentDungeonId) {
    GameObject preGridObj = null;
    RectTransform preGridRectTrnf = null;

    var display = _displays[0];
    for(int nCount = 0; nCount < Config.instance.GuildDungeonList.Count; nCount++) {
      if(nCount == 0) {
        preGridRectTrnf = m_trnfGridParent.Find("Grid0").GetComponent<RectTransform>();
      } else {
        if(nCount % 5 == 0) {
          preGridObj = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_guild", "Grid0"));

          preGridRectTrnf = preGridObj.GetComponent<RectTransform>();

          // If a page has no RectTransform, this skips the card for that index and the next
          // indexes go on the previous page.
          if(preGridRectTrnf == null) {
            Debug.Log("GridParent is null");
            continue;
          }

          preGridRectTrnf.SetParent(m_trnfGridParent);
          preGridRectTrnf.name = "Grid" + (nCount / 5);
          preGridRectTrnf.anchoredPosition3D = new Vector3(0, 0, 0);
          preGridRectTrnf.localScale = new Vector3(1, 1, 1);
          preGridRectTrnf.localEulerAngles = new Vector3(0, 0, 0);

          var toggle = Instantiate(Config.instance.LoadBundleAsset<GameObject>("gui_guild", "Toggle0")).GetComponent<RectTransform>();
          toggle.name = "Toggle" + (nCount / 5);
          toggle.transform.SetParent(display.Find("Section3/Scroll View/Toggles").GetComponent<RectTransform>());
          toggle.GetComponent<Toggle>().group = display.Find("Section3/Scroll View/Toggles").GetComponent<ToggleGroup>();
          toggle.localScale = Vector3.one;
          toggle.anchoredPosition3D = Vector3.zero;
          toggle.offsetMin = Vector3.zero;
          toggle.offsetMax = Vector3.zero;
        }
      }

      var card = Instantiate(m_guildControl.GetGuildObject("GuildBossCard")).transform;
      var monsterInfo = Config.instance.MonsterList.Find(match => {
        return match.MonsterId == Config.instance.GuildDungeonList[nCount].SpawnMonsterId;
      });

      var cardRectTransform = card.GetComponent<RectTransform>();

      int nDungeonId = Config.instance.GuildDungeonList[nCount].DungeonId;
      // Only the card for the current dungeon has its dim overlay off.
      card.Find("ButtonChallenge/Dim").gameObject.SetActive(nDungeonId == nCurrentDungeonId ? false : true);
      card.SetParent(preGridRectTrnf);
      card.Find("ButtonChallenge").GetComponent<Button>().onClick.RemoveAllListeners();
      // nDungeonId is declared inside the loop, so each listener keeps the id of its own card.
      card.Find("ButtonChallenge").GetComponent<Button>().onClick.AddListener(() => {
        SendGuildDungeonInfo(nCurrentDungeonId, nDungeonId);
      });
      card.Find("ButtonChallenge/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_058"];
      // This sprite name uses the plain id, so 12 gives "mon_12".
      card.Find("ImageBoss").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_monsters", "mon_" + monsterInfo.MonsterCharacterId);
      card.Find("TextName").GetComponent<Text>().text = monsterInfo.Name;
      // If current is 3, dungeon 2 gets A27_TXT_167, dungeon 3 gets A27_TXT_168, and dungeon 5
      // gets A27_TXT_169 formatted with its list index. When current is 0, every card gets
      // A27_TXT_167.
      card.Find("TextState").GetComponent<Text>().text = (nCurrentDungeonId == 0) || (nDungeonId < nCurrentDungeonId) ?
              Config.instance.Dic["A27_TXT_167"] : (nDungeonId > nCurrentDungeonId) ? string.Format(Config.instance.Dic["A27_TXT_169"], nCount) : Config.instance.Dic["A27_TXT_168"];

      card.name = "GuildBossCard" + nCount;
      // Keeps the x and y of the anchored position and sets z to zero.
      cardRectTransform.anchoredPosition3D = Vector3.right * cardRectTransform.anchoredPosition3D.x + Vector3.up * cardRectTransform.anchoredPosition3D.y;
      cardRectTransform.localScale = Vector3.one;
    }
  }

  /// <summary>
  /// Reply handler for the info request. It shows the boss model, HP, reward labels and damage
  /// ranking in Sections 0–2 and hides the list in Section3. It then points the entrance button at
  /// the cached dungeon and the instance id from this reply.
  /// </summary>
  public void UpdateGuildDungeonInfo(ClientCommon.CommandBody.GuildDungeonInfoResponseBody body) {
    var display = _displays[0];
    var monsterInfo = Config.instance.MonsterList.Find(match => {
      return match.MonsterId == _challengeDungeon.SpawnMonsterId;
    });
    // The boss's remaining HP as a percentage of MaxHp, such as 250 of 1000 giving 25.
    var hpRatio = 100 * body.monsterHp / monsterInfo.MaxHp;
    CreateModel(display, monsterInfo.MonsterCharacterId);
    display.Find("ButtonEntrance").gameObject.SetActive(true);
    display.Find("ImageGoldBg").gameObject.SetActive(false);
    display.Find("ImageWaterBg").gameObject.SetActive(false);
    // Damage is reset here and set again below only if the player's own hero is in the ranking.
    Config.instance.SelectedPlayCharacter.GuildDungeonDamage = 0;

    display.Find("ButtonEntrance").GetComponent<Button>().onClick.RemoveAllListeners();
    display.Find("ButtonEntrance").GetComponent<Button>().onClick.AddListener(() => {
      SendGuildDungeonEnter(_challengeDungeon.DungeonId, body.instanceId);
    });
    display.Find("ButtonEntrance/Text").GetComponent<Text>().text = Config.instance.Dic["A27_BTN_059"];
    // The bar is 5.15 units wide for each percent and 30 high, so 25 gives a width of 128.75.
    display.Find("Section0/ImageHPBg/ImageHP").GetComponent<RectTransform>().sizeDelta = 5.15f * Vector2.right * hpRatio + 30f * Vector2.up;
    display.Find("Section0/ImageHPBg/TextHP").GetComponent<Text>().text = string.Format(Config.instance.Dic["A27_TXT_179"], hpRatio);
    display.Find("Section1/TextName").GetComponent<Text>().text = monsterInfo.Name;
    display.Find("Section1/ImageRewardBg/ImageRewardTextBg/Text").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_172"];
    display.Find("Section2/ImageTagBg/TextRank").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_173"];
    display.Find("Section2/ImageTagBg/TextName").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_174"];
    display.Find("Section2/ImageTagBg/TextValue").GetComponent<Text>().text = Config.instance.Dic["A27_TXT_175"];

    for(var index = 0; index < _sectionCount; index++) {
      display.Find("Section" + index).gameObject.SetActive(!(index == 3));
    }

    // Every existing rank row is hidden first, so rows from an earlier reply that has more entries
    // don't stay visible.
    for(var a = 0; a < display.Find("Section2/Viewport/Content").childCount; a++) {
      display.Find("Section2/Viewport/Content").GetChild(a).gameObject.SetActive(false);
    }

    for(var index = 0; index < body.rankings.Length; index++) {
      Transform t;
      // The first three rows are looked up by name, GuildDungeonRank1 to 3. Later ones reuse a row
      // of that name if there is one, or else a new row is made from the prefab.
      if(index < 3 || (display.Find("Section2/Viewport/Content/GuildDungeonRank" + (index + 1)) != null)) {
        t = display.Find("Section2/Viewport/Content/GuildDungeonRank" + (index + 1));
      } else {
        t = Instantiate(
                m_guildControl.GetGuildObject("GuildDungeonRank")).transform;
      }

      if(Config.instance.SelectedPlayCharacter.MyAccountHero.AccountHeroId == body.rankings[index].accountHeroId) {
        Config.instance.SelectedPlayCharacter.GuildDungeonDamage = body.rankings[index].damage;
      }

      t.SetParent(display.Find("Section2/Viewport/Content"));
      t.gameObject.SetActive(true);
      t.Find("TextName").GetComponent<Text>().text = body.rankings[index].name;
      t.Find("TextRank").GetComponent<Text>().text = body.rankings[index].ranking.ToString();
      t.Find("TextValue").GetComponent<Text>().text = body.rankings[index].damage.ToString();
    }
  }
}
