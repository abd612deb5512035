/*
 * Describes one task entry with its reward settings and three reward lists, which start empty.
 * Name is looked up by key in Config.instance.Dic. ReceivedEntryId, OpenDate and the lists can
 * change after construction. Reset clears ReceivedEntryId and stamps Date with the current server
 * date.
 */
using System;
using System.Collections.Generic;

public class TaskEntry
{
	public TaskEntry(int nEntryId, string sName, string sNameKey, bool bIsLastTask, int nLastTaskRewardType, int nRewardDiv1, int nRewardDiv2, int nRewardDiv3, int nReceivedEntryId, string sDate, int nActivationNo)
    {
        EntryId = nEntryId;
        Name = sName;
        NameKey = sNameKey;
        // Replaces the sName just assigned, so Name always ends as the Dic entry for sNameKey.
        Name = Config.instance.Dic[sNameKey];
        IsLastTask = bIsLastTask;
        LastTaskRewardType = nLastTaskRewardType;
        RewardDiv1 = nRewardDiv1;
        RewardDiv2 = nRewardDiv2;
        RewardDiv3 = nRewardDiv3;
        ReceivedEntryId = nReceivedEntryId;
        Date = sDate;
        ActivationNo = nActivationNo;

        TaskTraditionRewardList = new List<TaskTraditionReward>();
        TaskMainChapterRewardList = new List<TaskMainChapterReward>();
        TaskRewardItemList = new List<TaskRewardItem>();
        // OpenDate is nullable and stays null until a caller sets it.
        OpenDate = null;
    }
	public int EntryId { get; private set; }
	public string Name { get; private set; }
	public string NameKey { get; private set; }
	public bool IsLastTask { get; private set; }
	public int LastTaskRewardType { get; private set; }
	public int RewardDiv1 { get; private set; }
	public int RewardDiv2 { get; private set; }
	public int RewardDiv3 { get; private set; }
	public int ReceivedEntryId { get; set; }
	public string Date { get; private set; }
	public int ActivationNo { get; private set; }
    public DateTime? OpenDate { get; set; }
    public List<TaskTraditionReward> TaskTraditionRewardList { get; private set; }
    public List<TaskMainChapterReward> TaskMainChapterRewardList { get; private set; }
    public List<TaskRewardItem> TaskRewardItemList { get; private set; }

    /// <summary>
    /// Date is kept as a string, so Reset formats the server time with ToShortDateString. The
    /// result depends on the current culture, for example a short form like 3/9/2024 in some
    /// cultures.
    /// </summary>
    public void Reset()
    {
        ReceivedEntryId = 0;
        Date = Config.instance.GameConfig.GetCurrentServerTime().ToShortDateString();
    }
}
