/*
 * Drives the training popup and the content screens reached from it. Each Send method forwards a
 * request to _controller, and the matching Update method passes the server's response to the popup
 * controller m_popTrainingCtrl or to m_DungeonUI. A training-result popup, m_trnfPopTrainingRes,
 * shows elapsed training time and earned exp, and the TrainingTime coroutine refreshes both while
 * it is open. Boss annihilation damage is kept in hero and party dictionaries, which are rebuilt
 * into ranking lists sorted by damage. The m_bDirect flag is set by the boss, arena and tournament
 * info requests and read by their responses, which either enter the dungeon directly or update the
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameUI : MonoBehaviour
{
	// popupTraining
	public void CloseTrainingPopup() {
		// event detach
		PopupClear -= CloseTrainingPopup;
		// Removes GameUI's handlers from the popup controller's events before the controller
		// object is destroyed.
		m_popTrainingCtrl.StartTrainingEvent -= SendStartTraining;
		m_popTrainingCtrl.EndTrainingEvent -= SendEndTraining;
		m_popTrainingCtrl.ReceiveTrainingEvent -= SendReceiveTraining;
		m_popTrainingCtrl.ReceiveTraining2xEvent -= SendReceiveTraining2x;
		m_popTrainingCtrl.ReceiveTraining4xEvent -= SendReceiveTraining4x;
		m_popTrainingCtrl.AnkouTombInfoEvent -= SendAnkouTombInfo;
		m_popTrainingCtrl.BossAnnihilationInfoEvent -= SendBossAnnihilationInfo;
		m_popTrainingCtrl.TradeShipInfoEvent -= SendTradeShipInfo;
		m_popTrainingCtrl.ArenaInfoEvent -= SendArenaInfo;
		m_popTrainingCtrl.FieldOfHonorMatchingRankerListEvent -= SendFieldOfHonorMatchingRankerList;
		m_popTrainingCtrl.FieldOfHonorTopRankerListEvent -= SendFieldOfHonorTopRankerList;
		m_popTrainingCtrl.FieldOfHonorChallengeEvent -= SendFieldOfHonorChallenge;
		m_popTrainingCtrl.FieldOfHonorBattleRecordListEvent -= SendFieldOfHonorBattleRecordList;
		m_popTrainingCtrl.FieldOfHonorWaitingTimeRemoveEvent -= SendFieldOfHonorWaitingTimeRemove;
		m_popTrainingCtrl.FieldOfhonorRankingRewardReceiveEvent -= SendFieldOfHonorRankingRewardReceive;
		m_popTrainingCtrl.AbyssTowerInfoEvent -= SendAbyssTowerInfo;
		m_popTrainingCtrl.AbyssTowerEnterEvent -= SendAbyssTowerEnter;
		m_popTrainingCtrl.AbyssTowerSweepEvent -= SendAbyssTowerSweep;
		m_popTrainingCtrl.ActualTrainingEnterEvent -= SendActualTrainingEnter;
		m_popTrainingCtrl.GoRanking -= GoFieldOfHonorRanking;
		m_popTrainingCtrl.GoHonor -= GoHonor;
		m_popTrainingCtrl.PlaySound -= PlaySound;
		m_popTrainingCtrl.ToastingEvent -= DisplayToastMessage;

		// These two go the other way: the popup's handlers are removed from GameUI's own events,
		// so GameUI stops calling into the destroyed controller.
		OnMissionNoticeUpdated -= m_popTrainingCtrl.UpdateMissionNotice;
		OnBattleFieldNoticeUpdated -= m_popTrainingCtrl.UpdateBattleFieldNotice;
		m_popTrainingCtrl.TeamBattleFieldInfoEvent -= SendTeamBattlefieldInfo;
		m_popTrainingCtrl.TeamBattleFieldEnterEvent -= () => { EnterBattleField(1); };
		m_popTrainingCtrl.GuildBattleFieldInfoEvent -= SendGuildBattlefieldInfo;
		m_popTrainingCtrl.GuildBattleFieldEnterEvent -= () => { EnterBattleField(2); };
		//delete traning pop up;
		m_popTrainingCtrl.transform.SetParent(null);
		Destroy(m_popTrainingCtrl.transform.gameObject);
		// Nulling the field lets later responses see that the popup is gone;
		// UpdateReceiveTraining, UpdateTradeShipInfo and UpdateBossAnnihilationInfo check for null
		// before forwarding.
		m_popTrainingCtrl = null;

		ToggleMainCamera (true);
		UnloadUnusedAssets(false);

		// traning time
		int trainingExp = (Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval) * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp;

		// trainingExp is (CurrentTrainingTime / TrainingRewardExpInterval) * TrainingRewardExp,
		// using integer division. For example, 1250 s with a 600 s interval and 50 exp gives 2 *
		// 50 = 100. Anything under one full interval gives 0, which hides the result popup and
		// stops its refresh coroutine; otherwise CheckPlayerTraining decides what to show.
		if (trainingExp == 0) {
			StopCoroutine ("TrainingTime");
			m_trnfPopTrainingRes.gameObject.SetActive (false);
		} else {
			CheckPlayerTraining ();
		}
	}

	/// <summary>
	/// Shows the result popup only while the character is training and standing in a Region or
	/// Town; in every other case it closes the popup.
	/// </summary>
	public void CheckPlayerTraining() {
		Debug.Log("StartCheckPlayerTraining :: " + m_bTrainingPopupFirstOpen);
		if (!Config.instance.SelectedPlayCharacter.IsTraining) {
			CloseTrainingResPopup();
		} else {
			if (InGameController.Inst.Location == PlayerLocation.Region || InGameController.Inst.Location == PlayerLocation.Town) {
				// The flag is set before the delayed open is started, so the first call after
				// login waits and every later call opens the popup at once.
				if(!m_bTrainingPopupFirstOpen) { // 최초 로그인
					m_bTrainingPopupFirstOpen = true;
					StartCoroutine ("OpenLoginTrainingPopup");
				} else {
					OpenTrainingResPopup();
				}
			} else {
				CloseTrainingResPopup ();
			}
		}
	}

	/// <summary>
	/// After a 60 second wait, IsTraining is checked again because training may have ended during
	/// the wait. Location is not checked again.
	/// </summary>
	IEnumerator OpenLoginTrainingPopup () {
		yield return new WaitForSeconds (60.0f);
		if (Config.instance.SelectedPlayCharacter.IsTraining) {
			OpenTrainingResPopup ();
		}
	}

	/// <summary>
	/// Each of the four Open...TrainingPopup methods opens the popup, switches it to menu page 2
	/// and requests that content's info. The reply arrives in the matching Update...Info method.
	/// </summary>
	public void OpenAnkouTombTrainingPopup(){
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
		SendAnkouTombInfo ();
	}

	public void OpenBossAnnihilationTrainingPopup(){
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
		SendBossAnnihilationInfo ();
	}

	public void OpenTradeShipTrainingPopup(){
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
		SendTradeShipInfo ();
	}

	public void OpenArenaTrainingPopup(){
		OpenTrainingPopup ();
		m_popTrainingCtrl.DisplayMenuPage (2);
		SendArenaInfo ();
	}

	public void ClearBossAnnihilationUserDic() {
		m_BossAnnihilationUserDic.Clear ();
	}

	public void ClearBossAnnihilationRankingList() {
		m_BossAnnihilationRankingList.Clear ();
	}

	public void ClearBossAnnihilationPartyDic() {
		m_BossAnnihilationPartyDic.Clear ();
	}

	public void ClearBossAnnihilationPartyRankingList() {
		m_BossAnnihilationPartyRankingList.Clear ();
	}

	/// <summary>
	/// Adds a placeholder entry with zero damage and a default DateTime. An id that is already
	/// present is left unchanged.
	/// </summary>
	public void AddBossAnnihilationUserDic(int id) {
		if(!m_BossAnnihilationUserDic.ContainsKey(id)) {
			m_BossAnnihilationUserDic.Add (id, new HeroDamageRanking(id, 0, new DateTime()));
		}
	}

	/// <summary>
	/// A damage of -1 removes an existing entry; any other value overwrites the damage and time in
	/// place. An id that is not yet present is added with the given values. This does not rebuild
	/// the ranking list; UpdateBossAnnihilationRanking does that and also takes the boss HP.
	/// </summary>
	public void UpdateBossAnnihilationUserDic(int id, int damage, DateTime date) {
		if(m_BossAnnihilationUserDic.ContainsKey(id)) {
			if(damage == -1) {
				m_BossAnnihilationUserDic.Remove (id);
			} else {
				m_BossAnnihilationUserDic[id].AccountHeroId = id;
				m_BossAnnihilationUserDic[id].Damage = damage;
				m_BossAnnihilationUserDic[id].LastDamageTime = date;
			}
		} else {
			m_BossAnnihilationUserDic.Add (id, new GameUI.HeroDamageRanking(id, damage, date));
		}
	}

	/// <summary>
	/// Works like the hero version but keys entries by party instance id. It rebuilds and pushes
	/// the party ranking after every change.
	/// </summary>
	public void UpdateBossAnnihilationPartyDic(long instanceId, int damage, DateTime date) {
		if (m_BossAnnihilationPartyDic.ContainsKey (instanceId)) {
			if (damage == -1) {
				m_BossAnnihilationPartyDic.Remove (instanceId);
			} else {
				m_BossAnnihilationPartyDic [instanceId].PartyInstanceId = instanceId;
				m_BossAnnihilationPartyDic [instanceId].Damage = damage;
				m_BossAnnihilationPartyDic [instanceId].LastDamageTime = date;
			}
		} else {
			m_BossAnnihilationPartyDic.Add (instanceId, new PartyDamageRanking (instanceId, damage, date));
		}
		UpdateBossAnnihilationPartyRanking ();
	}

	// 영웅 Damage 정렬 하기
	public void UpdateBossAnnihilationRanking(int currentBossMonsterHp) {
		// 보스레이드 랭킹텍스트 초기화
		m_BossAnnihilationRankingList.Clear ();
		// 람다식 이용
		Dictionary<int, HeroDamageRanking>.Enumerator UserEnumerator = m_BossAnnihilationUserDic.GetEnumerator ();
		// The list is cleared and refilled from the dictionary values. Its entries are therefore
		// the same objects the dictionary holds, so field changes made through the dictionary show
		// up in the list.
		while(UserEnumerator.MoveNext()) {
			if(m_BossAnnihilationRankingList.Find(a => a.AccountHeroId == UserEnumerator.Current.Key) == null) {
				m_BossAnnihilationRankingList.Add (UserEnumerator.Current.Value);
			} else {
				var content = m_BossAnnihilationRankingList.Find(a => a.AccountHeroId == UserEnumerator.Current.Key);
				content = UserEnumerator.Current.Value;
			}
		}

		// 데미지 순으로 정렬
		CalculateRanking ();

		// The dictionaries and list are updated even when no dungeon UI exists; only the display
		// step is skipped.
		if (m_DungeonUI != null) {
			m_DungeonUI.UpdateBossAnnihilationTrainingHP (currentBossMonsterHp);
			m_DungeonUI.UpdateBossAnnihiliationTrainingRanking (m_BossAnnihilationRankingList);
		}
	}

	// 파티 Damage 정렬 하기
	public void UpdateBossAnnihilationPartyRanking() {
		// 파티 랭킹텍스트 초기화
		m_BossAnnihilationPartyRankingList.Clear ();
		// 람다식 이용
		Dictionary<long, PartyDamageRanking>.Enumerator PartyEnumerator = m_BossAnnihilationPartyDic.GetEnumerator ();
		while(PartyEnumerator.MoveNext()) {
			if(m_BossAnnihilationPartyRankingList.Find(a => a.PartyInstanceId == PartyEnumerator.Current.Key) == null) {
				m_BossAnnihilationPartyRankingList.Add (PartyEnumerator.Current.Value);
			} else {
				var content = m_BossAnnihilationPartyRankingList.Find(a => a.PartyInstanceId == PartyEnumerator.Current.Key);
				content = PartyEnumerator.Current.Value;
			}
		}

		// 데미지 순으로 정렬
		CalculatePartyRanking ();

		// The party ranking is shown only when a dungeon UI exists.
		if (m_DungeonUI != null) {
			m_DungeonUI.UpdateBossAnnihiliationTrainingPartyRanking (m_BossAnnihilationPartyRankingList);
		}
	}

	/// <summary>
	/// The Field of Honor methods come in pairs: Send forwards the request to _controller, and
	/// Update hands the server reply to the popup controller.
	/// </summary>
	public void SendFieldOfHonorMatchingRankerList(){
		_controller.SendFieldOfHonorMatchingRankerList ();
	}

	public void UpdateFieldOfHonorMatchingRankerList(ClientCommon.PacketData.PDFieldOfHonorRanker[] rankers){
		m_popTrainingCtrl.UpdateFieldOfHonorMatchingRankerList (rankers);
	}

	public void UpdateAccountHero(ClientCommon.PacketData.PDAccountHero accountHero){
		_controller.UpdateAccountHero (accountHero);
	}
	public void UpdateAbnormalPlayLogRewarded(bool AbnormalPlayLogRewarded){
		m_popTrainingCtrl.UpdateAbnormalPlayLogRewarded (AbnormalPlayLogRewarded);
	}

	private void SendFieldOfHonorTopRankerList(){
		_controller.SendFieldOfHonorTopRankerList ();
	}

	public void UpdateFieldOfHonorTopRankerList(ClientCommon.PacketData.PDFieldOfHonorRanker[] rankers){
		m_popTrainingCtrl.UpdateFieldOfHonorTopRankerList (rankers);
	}

	private void SendFieldOfHonorChallenge(int nAccountHeroId, int nRanking, bool isFree){
		_controller.SendFieldOfHonorChallenge (nAccountHeroId, nRanking, isFree);
	}

	public void UpdateFieldOfHonorChallenge(){
		// When a challenge is accepted, the FieldOfHonor scene is loaded through the LoadScene
		// coroutine, which is started by name with the scene name as its argument.
		StartCoroutine ("LoadScene", "FieldOfHonor");
	}

	public void ExceptionFieldOfHonorChallenge(){
		m_popTrainingCtrl.ExceptionFieldOfHonorChallenge ();
	}

	private void SendFieldOfHonorBattleRecordList(){
		_controller.SendFieldOfHonorBattleRecordList ();
	}

	public void UpdateFieldOfHonorBattleRecordList(ClientCommon.PacketData.PDFieldOfHonorBattleRecord[] battleRecords){
		m_popTrainingCtrl.UpdateFieldOfHonorBattleRecordList (battleRecords);
	}

	private void SendFieldOfHonorWaitingTimeRemove(){
		_controller.SendFieldOfHonorWaitingTimeRemove ();
	}

	public void UpdateFieldOfHonorWaitingTimeRemove(){
		m_popTrainingCtrl.UpdateFieldOfHonorWaitingTimeRemove ();
	}

	private void SendFieldOfHonorRankingRewardReceive(){
		_controller.SendFieldOfHonorRankingRewardReceive ();
	}

	public void UpdateFieldOfHonorRankingRewardReceive(){
		m_popTrainingCtrl.UpdateFieldOfHonorRankingRewardReceive ();
		// After a ranking reward is received, the training notice is refreshed as well as the
		// popup.
		UpdateTrainingNotice();
	}

	public void ResetFieldOfHonorPlayCount(){
		// Clears the Field of Honor free play count stored in Config.
		Config.instance.FOH.SetFreePlayCount (0);
		if (m_popTrainingCtrl != null) {
		}
	}

	public void SendAbyssTowerInfo(){
		_controller.SendAbyssTowerInfo ();
	}

	public void UpdateAbyssTowerInfo(int nTopRankingFloor){
		m_popTrainingCtrl.UpdateAbyssTowerInfo (nTopRankingFloor);
	}

	public void SendAbyssTowerEnter(){
		// The target floor is the stored floor plus one. A stored floor of 4 looks up floor 5 and
		// loads its scene. If no floor matches, nothing happens. No controller request is sent
		// here.
		AbyssTowerFloor currentFloor = Config.instance.AbyssTower.AbyssTowerFloorList.Find(floor => floor.Floor == Config.instance.SelectedPlayCharacter.AbyssTowerFloor + 1);
		if (currentFloor != null) {
			StartCoroutine ("LoadScene", currentFloor.SceneName);
		}
	}

	public void SendAbyssTowerSweep(){
		// Sends the sweep request, then calls UpdateAssignSet(false).
		_controller.SendAbyssTowerSweep ();
		UpdateAssignSet (false);
	}

	public void UpdateAbyssTowerSweep(){
		m_popTrainingCtrl.UpdateAbyssTowerSweep ();
	}

	// 데미지 순으로 정렬
	private void CalculateRanking() {
		// Sorts by damage, highest first, and breaks ties by putting the later LastDamageTime
		// first. For example, C 700, B 500 at 10:05 and A 500 at 10:00 sort as C, B, A.
		m_BossAnnihilationRankingList.Sort ((HeroDamageRanking a, HeroDamageRanking b) => {
			if(a.Damage != b.Damage) {
				return b.Damage.CompareTo(a.Damage);
			}
			return b.LastDamageTime.CompareTo(a.LastDamageTime);
		});
	}

	// 파티 Damage 순으로 정렬
	private void CalculatePartyRanking() {
		// Uses the same order as the hero ranking: damage descending, then the most recent damage
		// time first.
		m_BossAnnihilationPartyRankingList.Sort ((PartyDamageRanking a, PartyDamageRanking b) => {
			if(a.Damage != b.Damage) {
				return b.Damage.CompareTo(a.Damage);
			}
			return b.LastDamageTime.CompareTo(a.LastDamageTime);
		});
	}

	// traning ui
	public void OpenTrainingResPopup(){
		m_trnfPopTrainingRes.Find("ImageIcon/Text").GetComponent<Text>().text = Config.instance.Dic["A10_TXT_010"];
		// Formats hours and minutes as two digits; for example, 3725 s shows as 01 and 02.
		TimeSpan trainingTime = TimeSpan.FromSeconds (Config.instance.SelectedPlayCharacter.CurrentTrainingTime);
		m_trnfPopTrainingRes.Find("TextTime").GetComponent<Text>().text = string.Format (Config.instance.Dic["A10_TXT_011"], trainingTime.Hours.ToString ("00"), trainingTime.Minutes.ToString ("00"));
		int m_nTrainingExp = (Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval) * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp;

		// When exp is zero or less, the method returns before registering with PopupClear,
		// starting the refresh or activating the popup, so its visible state stays as it was.
		if (m_nTrainingExp <= 0) {
			return;
		}

		m_trnfPopTrainingRes.Find("TextExp").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_012"], m_nTrainingExp.ToString("n0"));
		m_trnfPopTrainingRes.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A10_BTN_009"];
		StartCoroutine ("TrainingTime");
		// Existing listeners are cleared first so that reopening the popup does not stack click
		// handlers. A click opens the full training popup.
		m_trnfPopTrainingRes.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
		m_trnfPopTrainingRes.Find("Button").GetComponent<Button>().onClick.AddListener(delegate() {
			OpenTrainingPopup();
		});

		// PopupClear will call CloseTrainingResPopup, which removes this subscription again.
		PopupClear += CloseTrainingResPopup;

		m_trnfPopTrainingRes.gameObject.SetActive (true);
	}

	/// <summary>
	/// Undoes OpenTrainingResPopup: it detaches from PopupClear, stops the refresh by name and
	/// hides the popup.
	/// </summary>
	public void CloseTrainingResPopup(){
		PopupClear -= CloseTrainingResPopup;
		StopCoroutine ("TrainingTime");
		m_trnfPopTrainingRes.gameObject.SetActive (false);
	}

	// 훈련잠수 실패
	public void OpenTrainingFailPopup(long exp, long gold, int point, string titlename){
		// 프리팹 가져오기
		GameObject go = Instantiate (
			Config.instance.LoadBundleAsset<GameObject>("gui_indungeon", "DisplayTrainingLose")) as GameObject;
		// SetParent keeps world position by default, so position, offsets, scale and rotation are
		// reset afterwards. The zero offsets stretch the panel to fill the canvas.
		RectTransform trnfInDungeon = go.transform.GetComponent<RectTransform>();
		trnfInDungeon.name = "PanelPopupTrainingFail";
		trnfInDungeon.SetParent (GameObject.Find ("Canvas").transform);
		trnfInDungeon.anchoredPosition3D = new Vector3(0f, 0f, 0f);
		trnfInDungeon.offsetMax = new Vector2(0, 0);
		trnfInDungeon.offsetMin = new Vector2(0, 0);
		trnfInDungeon.localScale = new Vector3(1, 1, 1);
		trnfInDungeon.localEulerAngles = new Vector3(0, 0, 0);

		Transform trnf = trnfInDungeon.Find ("PopupBackground/ImageBackground");
		trnf.Find("ImageTitle/Text").GetComponent<Text>().text = titlename;
		trnf.Find("Texts/TextList0/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_064"];
		trnf.Find("Texts/TextList0/Value").GetComponent<Text>().text = point.ToString("n0");
		trnf.Find("Texts/TextList1/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_065"];
		trnf.Find("Texts/TextList1/Value").GetComponent<Text>().text = gold.ToString("n0");
		trnf.Find("Texts/TextList2/Text").GetComponent<Text>().text = Config.instance.Dic["A28_TXT_066"];
		trnf.Find("Texts/TextList2/Value").GetComponent<Text>().text = exp.ToString("n0");
		trnf.Find("Button/Text").GetComponent<Text>().text = Config.instance.Dic["A28_BTN_009"];
		Button btn = trnf.Find("Button").GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		// The listener captures this popup instance, so each click destroys its own panel and then
		// unloads unused assets.
		btn.onClick.AddListener(delegate() {
			trnfInDungeon.transform.SetParent(null);
			Destroy(trnfInDungeon.gameObject);
			UnloadUnusedAssets(false);
		});
	}

	/// <summary>
	/// Loops forever, waiting on delay and recomputing time and exp with the same formula as
	/// OpenTrainingResPopup. It ends only through StopCoroutine("TrainingTime"), which works
	/// because the coroutine is started by its name.
	/// </summary>
	IEnumerator TrainingTime () {
		while(true) {
			yield return delay;
			TimeSpan trainingTime = TimeSpan.FromSeconds (Config.instance.SelectedPlayCharacter.CurrentTrainingTime);
			m_trnfPopTrainingRes.Find("TextTime").GetComponent<Text>().text = string.Format (Config.instance.Dic["A10_TXT_011"], trainingTime.Hours.ToString ("00"), trainingTime.Minutes.ToString ("00"));
			int m_nTrainingExp = (Config.instance.SelectedPlayCharacter.CurrentTrainingTime / Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExpInterval) * Config.instance.TraditionList.Find(a => a.TraditionId == Config.instance.SelectedPlayCharacter.Tradition).TrainingRewardExp;
			m_trnfPopTrainingRes.Find("TextExp").GetComponent<Text>().text = string.Format(Config.instance.Dic["A10_TXT_012"], m_nTrainingExp.ToString("n0"));
		}
	}

	public void SendStartTraining(){
		_controller.SendStartTraining ();
	}

	public void SendEndTraining(){
		_controller.SendEndTraining ();
	}

	/// <summary>
	/// The three receive variants differ only in the controller request; each saves the current
	/// battle power before sending it.
	/// </summary>
	public void SendReceiveTraining(){
		SaveCurrentBattlePower ();
		_controller.SendReceiveTraining ();
	}

	public void SendReceiveTraining2x(){
		SaveCurrentBattlePower ();
		_controller.SendReceiveTraining2x ();
	}

	public void SendReceiveTraining4x(){
		SaveCurrentBattlePower ();
		_controller.SendReceiveTraining4x ();
	}

	public void ResponseActiveTraining(){
		m_popTrainingCtrl.UpdateTrainingButton ();
	}

	/// <summary>
	/// Responses that arrive after the popup has closed are ignored.
	/// </summary>
	public void UpdateReceiveTraining() {
		if (m_popTrainingCtrl != null) {
			m_popTrainingCtrl.UpdateReceiveTraining ();
		}
	}

	// traning ui
	public void SendAnkouTombInfo(){
		_controller.SendAnkouTombInfo ();
	}

	public void UpdateAnkouTombInfo(ClientCommon.CommandBody.AnkouTombInfoResponseBody body){
		m_popTrainingCtrl.UpdateAnkouTombInfo (body);
	}

	// traning ui
	public void SendAnkouTombEnter(){
		Debug.Log ("Enter AnkouTomb");
		_controller.SendAnkouTombEnter ();
	}

	public void UpdateAnkouTombEnter(ClientCommon.CommandBody.AnkouTombEnterResponseBody body){
		// When the main quest's TargetContinentId is -7, the tomb scene loads directly, using the
		// "_01" scene for advanced characters. Otherwise the popup handles the response.
		if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -7) {
			if(Config.instance.SelectedPlayCharacter.IsAdvanced) {
				LoadSceneWithData(Config.instance.AnkouTomb.SceneName + "_01", "AnkouTombView", body.myAccountHero, body.accountHeroes, null, null);
			} else {
				LoadSceneWithData(Config.instance.AnkouTomb.SceneName, "AnkouTombView", body.myAccountHero, body.accountHeroes, null, null);
			}
		} else {
			m_popTrainingCtrl.UpdateAnkouTombEnter(body);
		}
	}

	// traning ui boss annihilation
	public void SendBossAnnihilationInfo(bool bDirect = false) {
		// Stored for UpdateBossAnnihilationInfo. The arena and tournament info requests overwrite
		// the same flag.
		m_bDirect = bDirect;
		_controller.SendBossAnnihilationInfo ();
	}

	public void UpdateBossAnnihilationInfo(ClientCommon.CommandBody.BossAnnihilationInfoResponseBody body) {
		// For a direct request: a full room shows A10_TXT_116; an admitted, unfinished raid enters
		// flight dungeon 3; a finished raid shows A10_TXT_151; no admission shows A10_TXT_033. The
		// flag is reset afterwards so the next reply goes to the popup.
		if (m_bDirect) {
			if (body.memberCount >= Config.instance.BossAnnihilation.MaxMemberCount) {
				DisplayToastMessage (Config.instance.Dic ["A10_TXT_116"], (int)ToastType.TopRight, ToastPosition.Center);
			} else {
				if(Config.instance.BossAnnihilation.IsEnterAdmitted) {
					if (!Config.instance.BossAnnihilation.isFinished) {
						EnterFlightDungeon (3);
					} else {
						DisplayToastMessage (Config.instance.Dic ["A10_TXT_151"], (int)ToastType.TopRight, ToastPosition.Center);
					}
				} else {
					if (Config.instance.BossAnnihilation.MaxMemberCount <= body.memberCount) {
						DisplayToastMessage (Config.instance.Dic ["A10_TXT_116"], (int)ToastType.TopRight, ToastPosition.Center);
					} else {
						DisplayToastMessage (Config.instance.Dic ["A10_TXT_033"], (int)ToastType.TopRight, ToastPosition.Center);
					}
				}
			}
			m_bDirect = false;
		} else {
			if (m_popTrainingCtrl != null) {
				m_popTrainingCtrl.UpdateBossAnnihilationInfo (body);
			}
		}
	}

	public void SendBossAnnihilationEnter(){
		// When the main quest's TargetContinentId is -9, the open, finished and admission checks
		// are skipped and the enter request is sent directly.
		if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -9) { 
			//메인퀘스트진행중 바칼강제진입
		} else {
			// The checks run in order, and the first one that fails shows its toast and returns
			// without sending anything.
			if(!Config.instance.BossAnnihilation.isOpened) {
				DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], (int)ToastType.TopRight, ToastPosition.Center);
				return;
			}

			if(Config.instance.BossAnnihilation.isFinished) {
				_controller._view.DisplayToastMessage(Config.instance.Dic["A10_TXT_151"], (int)ToastType.TopRight, ToastPosition.Center);
				return;
			}
			if(!Config.instance.BossAnnihilation.IsEnterAdmitted) {
				_controller._view.DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], (int)ToastType.TopRight, ToastPosition.Center);
				return;
			}
		}

		_controller.SendBossAnnihilationEnter();
	}
	public void SendTradeShipEnter(){
		_controller.SendTradeShipEnter ();
	}

	public void UpdateTradeShipEnter(ClientCommon.CommandBody.TradeShipEnterResponseBody body){
		// When the main quest's TargetContinentId is -8, the trade ship scene loads with the
		// returned heroes and monsters. Otherwise the popup handles the response.
		if(Config.instance.SelectedPlayCharacter.MainQuest != null && Config.instance.SelectedPlayCharacter.MainQuest.TargetContinentId == -8) {
			LoadSceneWithData(Config.instance.TradeShip.SceneName, "TradeShipView", body.myAccountHero, body.accountHeroes, body.monsters, null);
		} else {
			m_popTrainingCtrl.UpdateTradeShipEnter (body);
		}
	}

	// traning ui => 길드선단 정보
	public void SendTradeShipInfo() {
		_controller.SendTradeShipInfo ();
	}

	// traning ui => 길드선단 정보 업데이트
	public void UpdateTradeShipInfo(ClientCommon.CommandBody.TradeShipInfoResponseBody body) {
		if (m_popTrainingCtrl != null) {
			m_popTrainingCtrl.UpdateTradeShipInfo (body);
		}
	}

	// traning ui => 투기장
	public void SendArenaInfo(bool bDirect = false) {
		// Stores the flag for UpdateArenaInfo, reusing the same m_bDirect field as the boss
		// request.
		m_bDirect = bDirect;
		_controller.SendArenaInfo ();
	}

	public void SendArenaEnter() {
		_controller.SendArenaEnter ();
	}

	public void SendTournamentArenaTrialEnter() {
		_controller.SendTournamentArenaTrialEnter();
	}

	public void SendTournamentArenaFinalEnter() {
		_controller.SendTournamentArenaFinalEnter ();
	}

	public void SendActualTrainingEnter () {
		_controller.SendActualTrainingEnter ();
	}

	// traning ui => 투기장
	public void UpdateArenaInfo(ClientCommon.CommandBody.ArenaInfoResponseBody body) {
		// For a direct request: a full arena shows A10_TXT_116, admission enters flight dungeon 4,
		// and anything else shows A10_TXT_033. The flag is then reset.
		if (m_bDirect) {
			if (body.memberCount >= Config.instance.Arena.MaxMemberCount) {
				DisplayToastMessage (Config.instance.Dic ["A10_TXT_116"], (int)ToastType.TopRight, ToastPosition.Center);
			} else {
				if (Config.instance.Arena.IsEnterAdmitted) {
					EnterFlightDungeon (4);
				} else {
					DisplayToastMessage (Config.instance.Dic ["A10_TXT_033"], (int)ToastType.TopRight, ToastPosition.Center);
				}
			}
			m_bDirect = false;
		} else {
			m_popTrainingCtrl.UpdateArenaInfo (body);
		}
	}

	// traning ui => 투기장 UI
	public void UpdateArenaMember(List<ArenaMember> arenaMemberList)
	{
		// Arena members are pushed only when a dungeon UI exists.
		if(m_DungeonUI != null)
		{
			m_DungeonUI.UpdateArenaMember(arenaMemberList);
		}
	}
	public void SendTournamentArenaInfo(bool bDirect = false)
	{
		m_bDirect = bDirect;
		_controller.SendTournamentArenaInfo();
	}

	// traning ui => 투기왕 UI
	public void UpdateTournamentArenaTrialInfo(ClientCommon.CommandBody.TournamentArenaTrialInfoResponseBody body)
	{
		// For a direct request there is no member count check: admission enters flight dungeon 5,
		// otherwise A10_TXT_033 is shown. The flag is then reset.
		if (m_bDirect)
		{
			if (Config.instance.TournamentArenaTrial.IsEnterAdmitted)
			{
				EnterFlightDungeon(5);
			}
			else
			{
				DisplayToastMessage(Config.instance.Dic["A10_TXT_033"], (int)ToastType.TopRight, ToastPosition.Center);
			}
			m_bDirect = false;
		}
		else
		{
			m_popTrainingCtrl.UpdateTournamentArenaTrialInfo(body);
		}
	}
}
