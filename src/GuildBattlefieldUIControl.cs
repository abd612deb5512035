/*
 * Drives the guild battlefield HUD through a waiting phase, a combat phase and a result screen.
 * Awake caches the panel transforms and builds six score rows; AdaptDisplay starts the countdown
 * to the next scheduled opening; DungeonStart switches to the combat clock.
 * UpdateBattleFieldMember refills the per-guild totals, the leading guild and the top-five rows on
 * each server update. bIsFinish is shared state: it decides whether leaving exits or abandons, and
 * it is set true again by every result handler. LoadControllerEvent must run before the out button
 * or DungeonExit fire, because both events are invoked without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildBattlefieldUIControl : MonoBehaviour, IDungeonUI, IDungeonStart, IBattleFieldMember, iDungeonExit
{
    DungeonUI dungeonUI;

    Transform trnfTime;
    Transform trnfBuff;
    Transform trnfInfo;
    Transform panelResult;

    /// <summary>
    /// Matched against each member's AccountHeroId to find the player's own entry in member
    /// updates.
    /// </summary>
    int nMyAccountHeroId;
    /// <summary>
    /// One-based position of the player in the last member list received; the abandon result
    /// reports it.
    /// </summary>
    int nMyRanking;
    int nRemainPlayer = 0;
    int nScore = 0;
    int nKillCount = 0;

	string sMyTeamName;

    BattleFieldMember myData = null;

    /// <summary>
    /// Summed points per team name, rebuilt from scratch on every member update.
    /// </summary>
    Dictionary<string, int> totalPointGuild = new Dictionary<string, int>();

    /// <summary>
    /// Highest guild total seen so far; it is not reset between updates, and the fail and abandon
    /// results read its key as the winner name.
    /// </summary>
    KeyValuePair<string, int> teamWinner = new KeyValuePair<string, int>(string.Empty, 0);
    System.DateTime startTime = new System.DateTime();
    public System.Action GuildBattleFieldExitEvent; // 던전 나감
    public System.Action GuildBattleFieldAbandonEvent; // 던전 포기 끝내기
    public System.DateTime _EndTime = new System.DateTime();
    /// <summary>
    /// Starts true so the out button exits directly before combat; DungeonStart clears it and each
    /// result handler sets it again.
    /// </summary>
    bool bIsFinish = true;
    /// <summary>
    /// Rows 0 to 4 hold the top five members and row 5 holds the player's own points.
    /// </summary>
    List<Text> textInfoList = new List<Text>();

    void Awake()
    {
        dungeonUI = GetComponent<DungeonUI>();
        nMyAccountHeroId = Config.instance.SelectedPlayCharacter.CharacterAccountId;
        nMyRanking = 0;
        // InitTransform has to come first, because the three calls after it read the cached
        // transforms.
        InitTransform();
        InitString();
        InitButton();
        InitTextInfoList();
    }

    void InitTransform()
    {
        var panelBackground = this.transform.Find("PanelBackground");
        trnfTime = panelBackground.Find("ImageTimeBg");
        trnfBuff = panelBackground.Find("ButtonBuff");
        trnfInfo = panelBackground.Find("ImageInfoBg");
    }

    void InitString() // init text
    {
        trnfTime.Find("ButtonOut/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_001"];
        trnfBuff.Find("Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_002"];
    }

    void InitButton()
    {
        trnfBuff.GetComponent<Button>().onClick.RemoveAllListeners();
        trnfBuff.GetComponent<Button>().onClick.AddListener(() => dungeonUI.OpenBuffPopup());
        return;
    }
    void InitTextInfoList()
    {
        // Builds six rows from the shared "TextInfo0" template under ImageBg; the top-five loop
        // and the own-points row use indices 0 to 5 directly.
        for (int i = 0; i < 6; ++i)
        {
            var value = dungeonUI.CreateTextInfo(dungeonUI.GetInDungeonObject("TextInfo0"), trnfInfo.Find("ImageBg")).Find("Value").GetComponent<Text>();
            value.text = string.Empty;
            value.color = ColorUtility.GetColor32(1);
            textInfoList.Add(value);
        }

        // Row 5 is the player's own row, so its label and value use different colors from the
        // other rows.
        textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().color = ColorUtility.GetColor32(1); // me color
        textInfoList[5].color = ColorUtility.GetColor32(9);
    }

    public void AdaptDisplay()
    {
        trnfInfo.gameObject.SetActive(false);
        trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_049"];

        nRemainPlayer = 0;
        nScore = 0;
        nKillCount = 0;
        trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.RemoveAllListeners(); // out button
        trnfTime.Find("ButtonOut").GetComponent<Button>().onClick.AddListener(() =>
        {
			// Before DungeonStart or after a result, leaving sends a plain exit; during combat the
			// alert popup runs the abandon event only if it is confirmed.
			if (bIsFinish)
                GuildBattleFieldExitEvent.Invoke();
            else
                dungeonUI.OpenAlertPopup(Config.instance.Dic["A28_TXT_086"], GuildBattleFieldAbandonEvent);
        });

        trnfBuff.gameObject.SetActive(false);

        CalculateGuildBattlefieldWaitingDuration();
    }

    /// <summary>
    /// The type check guards the cast, and any other body is logged and ignored with no UI change.
    /// </summary>
    public void DisplayDungeonClear(object eventBody)
    {
        ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody responseBody;
        if (eventBody is ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody)
            responseBody = (ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody)eventBody;
        else
        {
            print("EventBody is not GuildBattleField Clear EventBody");
            return;
        }

        nScore = responseBody.point;
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonClear", false);
        dungeonUI.InitResultDisplay();
        // Stops the waiting and time-limit coroutines started on this component so they cannot
        // keep updating over the result screen.
        StopAllCoroutines();
       
        bIsFinish = true;

        // Unlike the fail and abandon paths, the winner name here comes from the server body
        // instead of the locally tracked teamWinner.
        dungeonUI.OpenBattleFieldResult(true, responseBody.winnerGuildName, responseBody.rewardExp, responseBody.point, responseBody.rewardFamePoint, responseBody.ranking, responseBody.rewardMagicPowder, true, false);
    }

    public void DisplayDungeonFail(object eventBody)
    {
        ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody responseBody;
        if (eventBody is ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody)
            responseBody = (ClientCommon.ServerEventBody.SEBGuildBattlefieldCompletedEventBody)eventBody;
        else
        {
            print("EventBody is not GuildBattleField Clear EventBody");
            return;
        }

        nScore = responseBody.point;
        ((InGame)InGameController.Inst.ControlledView).PlayBGM("BGM_A_DungeonFail", false);

        dungeonUI.InitResultDisplay();    
        StopAllCoroutines();
        
        bIsFinish = true;

        // The winner name comes from teamWinner as last computed in UpdateBattleFieldMember.
        dungeonUI.OpenBattleFieldResult(false, teamWinner.Key, responseBody.rewardExp, responseBody.point, responseBody.rewardFamePoint, responseBody.ranking, responseBody.rewardMagicPowder, true, false);
    }

    public void UpdateDungeonAbandon(object responseBody)
    {
        ClientCommon.CommandBody.GuildBattlefieldAbandonResponseBody abandonResponseBody;
        if (responseBody is ClientCommon.CommandBody.GuildBattlefieldAbandonResponseBody)
            abandonResponseBody = (ClientCommon.CommandBody.GuildBattlefieldAbandonResponseBody)responseBody;
        else
        {
            print("EventBody is not GuildBattleField Fail ResponseBody");
            return;
        }

        dungeonUI.InitResultDisplay();
        StopAllCoroutines();
       
        bIsFinish = true;

        // The ranking is the locally computed nMyRanking, so it reflects the last member update
        // received before abandoning.
        BattleFieldResult br = new BattleFieldResult
            (abandonResponseBody.point, nMyRanking, abandonResponseBody.rewardExp, abandonResponseBody.famePoint, abandonResponseBody.rewardMagicPowder, teamWinner.Key);

        dungeonUI.OpenBattleFieldResult(br);
    }

    public void LoadControllerEvent()
    {
        // Binds the exit and abandon actions to the controller; the out button and DungeonExit
        // depend on this having run.
        GuildBattleFieldExitEvent += GuildBattlefieldController.Inst.SendGuildBattlefieldExit;
        GuildBattleFieldAbandonEvent += GuildBattlefieldController.Inst.SendGuildBattlefieldAbandon;
    }

    public void DungeonStart()
    {
		sMyTeamName = GuildBattlefieldController.Inst.MyTeamName;
        bIsFinish = false;
        AdaptToCombatTime();
		Config.instance.GuildBattlefield.PlayCount += 1;
    }

    void CalculateGuildBattlefieldWaitingDuration()
    {
        // Finds the schedule entry that opened most recently within the last 12 hours and counts
        // down to its opening time plus StartDelayTime.
        System.DateTime now = Config.instance.GameConfig.GetCurrentServerTime();

	    // Falls back to the first entry when no opening lies in that window, so the list needs at
	    // least one entry.
	    OpenSchedule next = Config.instance.GuildBattlefield.OpenScheduleList[0];
	    double remain = 12 * 60 * 60;
	    for(int i = 0; i < Config.instance.GuildBattlefield.OpenScheduleList.Count; i++)
	    {
		    // Seconds since this entry's opening today. For example, at 20:05 an entry at 72000
		    // seconds (20:00) gives 300 and one at 21:00 gives -3300, so the 20:00 entry wins.
		    var diff = now.TimeOfDay.Subtract(System.TimeSpan.FromSeconds(Config.instance.GuildBattlefield.OpenScheduleList[i].OpenTime)).TotalSeconds;

		    if(diff >= 0 && diff < remain)
		    {
			    remain = diff;
			    next = Config.instance.GuildBattlefield.OpenScheduleList[i];
		    }
	    }
	    // Midnight of the current server day; adding OpenTime + StartDelayTime to it gives the end
	    // of the wait, e.g. 20:00 plus a 600-second delay ends at 20:10.
	    System.DateTime nowServer = new System.DateTime(now.Year, now.Month, now.Day);

	    _EndTime = nowServer.Add(System.TimeSpan.FromSeconds(next.OpenTime + Config.instance.GuildBattlefield.StartDelayTime));

        StartCoroutine(dungeonUI.DisplayWaitingMessage(_EndTime));
        // The delay message gets the seconds left until _EndTime, truncated to an int.
        StartCoroutine(dungeonUI.DisplayDelayMessage(Config.instance.Dic["A38_TXT_201"], (int)(_EndTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds, 10));
        StartCoroutine(dungeonUI.ITimeLimit(_EndTime, 0, false));
        StartCoroutine(dungeonUI.ICountDown(_EndTime));
    }

    void AdaptToWaitTime()
    {
        trnfInfo.gameObject.SetActive(false);
        trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_059"];
        trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_060"], 100);
        trnfBuff.gameObject.SetActive(false);
    }

    void AdaptToCombatTime()
    {
        trnfInfo.gameObject.SetActive(true);
        trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_146"];
        trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Empty;
        trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Empty;
        trnfBuff.gameObject.SetActive(false);

        // The combat deadline is measured from the moment combat starts, not from the schedule.
        startTime = Config.instance.GameConfig.GetCurrentServerTime();
        _EndTime = startTime.AddSeconds(Config.instance.GuildBattlefield.LimitTime);
        double _duration = (_EndTime - Config.instance.GameConfig.GetCurrentServerTime()).TotalSeconds;
        // Only the Minutes and Seconds parts are shown, e.g. a 90-second limit reads 01:30.
        trnfTime.Find("ImageClock/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_039"],
                                                    System.TimeSpan.FromSeconds(_duration).Minutes.ToString("00"),
                                                    System.TimeSpan.FromSeconds(_duration).Seconds.ToString("00")); // timeover
        StartCoroutine(dungeonUI.ITimeLimit(_EndTime, -1, true));
    }

    public void UpdateBattleFieldMember(List<BattleFieldMember> battleFieldMemberList)
    {
        totalPointGuild.Clear();
        for (int i = 0; i < battleFieldMemberList.Count; ++i)
        {
            var member = battleFieldMemberList[i];
            if (!totalPointGuild.ContainsKey(member.TeamName))
                totalPointGuild.Add(member.TeamName, 0);
            // Adds the member's points to its team total; a team's first member creates the entry
            // at 0 first.
            totalPointGuild[member.TeamName] += battleFieldMemberList[i].Point;
            if (battleFieldMemberList[i].AccountHeroId == nMyAccountHeroId)
            {
                myData = battleFieldMemberList[i];
                // The ranking is the member's position in the list as sent, so it assumes the list
                // comes already sorted by rank.
                nMyRanking = i + 1;
            }
        }

        using (var e = totalPointGuild.GetEnumerator())
        {
            while (e.MoveNext())
            {
                var item = e.Current;
                // Replaces the leader only on a strictly higher total, so in a tie the guild that
                // already leads keeps the title, and the header texts are rewritten only when the
                // leader changes.
                if (teamWinner.Value < item.Value)
                {
                    teamWinner = item;
	                trnfInfo.Find("TitleTextList/BossTitle").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_146"];
	                trnfInfo.Find("TitleTextList/TextTitle").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_164"], RTLService.RTL.Convert(teamWinner.Key, RTLService.RTL.NumberFormat.Keep, false)); // 1등 길드
	                trnfInfo.Find("TitleTextList/TextValue").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_165"], teamWinner.Value); // 1등 길드 타점
                }
            }
        }

        // Shows at most five members; a shorter list fills only that many rows.
        int index = Mathf.Clamp(battleFieldMemberList.Count, 0, 5);
        // For Arabic the member name goes through the RTL converter before formatting; otherwise
        // the two loops are the same.
        if (Config.instance.Language == "ar")
        {
            for (int i = 0; i < index; ++i)
            {
                // Members with zero or negative points are skipped, so their rows keep whatever
                // text they held before.
                if (battleFieldMemberList[i].Point <= 0)
                    continue;
                textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], i + 1, RTLService.RTL.Convert(battleFieldMemberList[i].Name, RTLService.RTL.NumberFormat.Keep, false));
                textInfoList[i].text = string.Format(Config.instance.Dic["A28_TXT_149"], battleFieldMemberList[i].Point);
            }
        }
        else
        {
            for (int i = 0; i < index; ++i)
            {
                if (battleFieldMemberList[i].Point <= 0)
                    continue;
                textInfoList[i].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_106"], i + 1, battleFieldMemberList[i].Name);
                textInfoList[i].text = string.Format(Config.instance.Dic["A28_TXT_149"], battleFieldMemberList[i].Point);
            }
        }

        textInfoList[5].transform.parent.Find("Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A28_TXT_150"]);
        // Reads myData, which is set only when a member's AccountHeroId matched the player in this
        // or an earlier update.
        textInfoList[5].text = myData.Point.ToString();
    }

    public void DungeonExit()
    {
        // Same choice as the out button but with no confirmation: exit when finished, abandon
        // otherwise.
        if (bIsFinish)
            GuildBattleFieldExitEvent();
        else
            GuildBattleFieldAbandonEvent();
    }
}
