/*
 * Shows a new-server event popup with one reward cell per day and lets the player claim the
 * current day's reward. Awake works out the current reward day from server time and the event
 * start date, fills in the texts, then sets each cell's icon, count, check marks and whether it
 * can be clicked. A click on any cell sends a claim for the current day through GameUI, unless the
 * event end date has passed. ResponseNewServerEventRewardReceive records that day as received and
 * marks its cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupNewServerEventControl : MonoBehaviour {
	private GameUI m_gameUI;
	private Transform m_trnfBg;
	private Transform m_Display;
	private Transform RewardPanel;

	private int RewardDay;
	private System.DateTime ServerOpenTime;
	private System.DateTime CompareTime;

	void Awake(){
		ServerOpenTime = System.Convert.ToDateTime(Config.instance.SelectedServerOpenTime);
		CompareTime = ServerOpenTime.AddDays(Config.instance.GameConfig.NewServerEventActivationAvailableDay);

		m_gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
		m_trnfBg = transform.Find("PopupBackground");

		m_trnfBg.Find("Display1").gameObject.SetActive(false);
		m_Display = m_trnfBg.Find("Display2");

		RewardPanel = m_Display.Find("RewardPanel");

		// With no start date, RewardDay stays 0, so no cell is enabled and the last loop in
		// InitRewardPanelDisplay clears every check mark.
		if(Config.instance.NewServerEvent.NewServerEventStartDate != null){
			CalculateRewardDay();
		}
		InitString();
		InitDisplay();
		m_gameUI.SetVisibleNewServerEventRewardable();
	}

	private void InitString(){
		m_Display.Find("Title/Text").GetComponent<Text>().text = Config.instance.Dic["A02_NAME_008"];
		m_Display.Find("TextBox/Text").GetComponent<Text>().text = Config.instance.Dic["A02_TXT_210"];
		
		for(int i=0; i<RewardPanel.childCount; i++){
			// Ribbons are labelled only at positions 0, 3 and 6 of each block of seven cells. For
			// example, i = 3 gives the text for day 4, and i = 7 gives day 8.
			if(i % 7 == 0 || i % 7 == 3 || i % 7 == 06){
				RewardPanel.GetChild(i).Find("Ribbon/Text").GetComponent<Text>().text = string.Format(Config.instance.Dic["A02_TXT_211"], i+1);
			}
		}
	}

	private void InitDisplay(){
		m_Display.gameObject.SetActive(true);
		InitRewardPanelDisplay();
	}

	private void InitRewardPanelDisplay(){
		List<NewServerEventRewardEntry>list = Config.instance.NewServerEventRewardEntryList.FindAll(a=>a.VipLevel == Config.instance.NewServerEvent.ActivateVipLevel);
		int count = RewardPanel.childCount;

		for(int i = 0; i < RewardPanel.childCount; i++){
			RewardPanel.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
			RewardPanel.GetChild(i).GetComponent<Button>().onClick.AddListener(() => {
				SendNewServerEventRewardReceive();
				});
			// Only the cell at index RewardDay-1 (today) accepts clicks.
			if(i != RewardDay-1)
				RewardPanel.GetChild(i).GetComponent<Button>().interactable = false;
			else
				RewardPanel.GetChild(i).GetComponent<Button>().interactable = true;

			// The entry comes from the rewards already filtered by the activated VIP level. Type 1
			// shows that item's icon and ItemCount, while any other type shows a fixed icon and
			// OwnDia.
			NewServerEventRewardEntry entry = list.Find(a=>a.Day == i+1);

			if(entry.Type == 1){
				RewardPanel.GetChild(i).Find("RewardItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + entry.ItemId.ToString());
				RewardPanel.GetChild(i).Find("TextCount").GetComponent<Text>().text = entry.ItemCount.ToString();
			}
			else{
				RewardPanel.GetChild(i).Find("RewardItem").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_items", "item_" + "26000");
				RewardPanel.GetChild(i).Find("TextCount").GetComponent<Text>().text = entry.OwnDia.ToString();
			}
		}

		// Check2 marks every day up to today, and the count bound stops RewardDay from running
		// past the cells.
		for(int i = 0; i < RewardDay && i < count; i++){
			RewardPanel.GetChild(i).Find("Check2").gameObject.SetActive(true);
			RewardPanel.GetChild(i).Find("Check2").SetAsLastSibling();
		}

		// Received days are stored 1-based. They override the marks set above: Check1 is shown,
		// the other marks are hidden and the button is disabled.
		for(int i = 0; i < Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Count; i++){
			int day = Config.instance.NewServerEvent.NewServerEventRewardReceiveDays[i]-1;
			RewardPanel.GetChild(day).Find("Check1").gameObject.SetActive(true);
			RewardPanel.GetChild(day).Find("Check1").SetAsLastSibling();
			RewardPanel.GetChild(day).Find("Check2").gameObject.SetActive(false);
			RewardPanel.GetChild(day).Find("Check3").gameObject.SetActive(false);
			RewardPanel.GetChild(day).GetComponent<Button>().interactable = false;
		}

		// Today gets Check3 and stays clickable unless it is the last received day. For example,
		// RewardDay 3 with received [1,2] is highlighted, but with [1,2,3] this step is skipped.
		if(RewardDay > 0 && RewardDay <= count && (Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Count == 0 || RewardDay != Config.instance.NewServerEvent.NewServerEventRewardReceiveDays[Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Count-1])){
			RewardPanel.GetChild(RewardDay-1).Find("Check1").gameObject.SetActive(false);
			RewardPanel.GetChild(RewardDay-1).Find("Check2").gameObject.SetActive(false);
			RewardPanel.GetChild(RewardDay-1).Find("Check3").gameObject.SetActive(true);
			RewardPanel.GetChild(RewardDay-1).Find("Check3").SetAsLastSibling();
			RewardPanel.GetChild(RewardDay-1).GetComponent<Button>().interactable = true;
		}

		// Cells after today are cleared and disabled. When RewardDay is 0, this covers every cell.
		for(int i = RewardDay; i < RewardPanel.childCount; i++){
			RewardPanel.GetChild(i).Find("Check1").gameObject.SetActive(false);
			RewardPanel.GetChild(i).Find("Check2").gameObject.SetActive(false);
			RewardPanel.GetChild(i).Find("Check3").gameObject.SetActive(false);
			RewardPanel.GetChild(i).GetComponent<Button>().interactable = false;
		}
	}

	private void CalculateRewardDay(){
		System.TimeSpan residue = Config.instance.GameConfig.GetCurrentServerTime() - Config.instance.NewServerEvent.NewServerEventStartDate.Value;
		// TimeSpan.Days counts whole days only. For example, 1 day and 5 hours after the start
		// gives RewardDay 2.
		RewardDay = residue.Days + 1;
	}

	private void SendNewServerEventRewardReceive(){
		// Only the date part of the server time is compared, so a claim made on the end date
		// itself is still sent.
		if(Config.instance.GameConfig.GetCurrentServerTime().Date.CompareTo(Config.instance.NewServerEvent.NewServerEventEndDate) > 0){
			m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_212"], 0, ToastPosition.Center);
		}
		else
			m_gameUI.SendNewServerEventRewardReceive(RewardDay);
	}

	/// <summary>
	/// Applies the same received-day state that InitRewardPanelDisplay would show for today, then
	/// refreshes the rewardable indicator in GameUI.
	/// </summary>
	public void ResponseNewServerEventRewardReceive(){
		m_gameUI.DisplayToastMessage(Config.instance.Dic["A02_TXT_213"], 0, ToastPosition.Center);
		Config.instance.NewServerEvent.NewServerEventRewardReceiveDays.Add(RewardDay);
		RewardPanel.GetChild(RewardDay-1).Find("Check1").gameObject.SetActive(true);
		RewardPanel.GetChild(RewardDay-1).Find("Check1").SetAsLastSibling();											
		RewardPanel.GetChild(RewardDay-1).Find("Check2").gameObject.SetActive(false);
		RewardPanel.GetChild(RewardDay-1).Find("Check3").gameObject.SetActive(false);
		RewardPanel.GetChild(RewardDay-1).GetComponent<Button>().interactable = false;
		m_gameUI.SetVisibleNewServerEventRewardable();
	}
}
