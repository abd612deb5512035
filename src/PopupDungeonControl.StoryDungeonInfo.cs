/*
 * Fills the story-dungeon and experience-dungeon popups from server info responses and wires their
 * buttons. UpdateStoryDungeonInfo looks up the selected dungeon in Config through m_nSelContId and
 * m_nStoryDungeonId. It writes the play count, the default difficulty toggle, the best records for
 * m_nDifficulty and the reward list into m_trnfPopupStory, then replaces the sweep and enter
 * button listeners. _isReceive is set true only at its very end; the sweep listener checks and
 * clears it, so one sweep runs per response. UpDateStoryDungeonSweep raises the dungeon's stored
 * count in Config and calls StoryDungeonInfoEvent again, and UpdateExpDungeonInfo fills
 * m_trnfPopupDaily, matching records by the selected character's Tradition.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ClientCommon;
using ClientCommon.CommandBody;
using RTLService;
using UnityEngine.Events;

public partial class PopupDungeonControl : MonoBehaviour {

    /// <summary>
    /// 스토리 팝업 업데이트
    /// </summary>
    /// <param name="storyDungeonInfoResponseBody"></param>
    public void UpdateStoryDungeonInfo(StoryDungeonInfoResponseBody storyDungeonInfoResponseBody) {
        // Both ids must exist in Config, because List.Find returns null on no match and the
        // chained access would then throw; later steps read Name, PlayCount and the difficulty
        // list from this object.
        StoryDungeon storyDungeon = Config.instance.ContinentList.Find(a => a.ContinentId == this.m_nSelContId).StoryDungeonList.Find(a => a.StoryDungeonId == this.m_nStoryDungeonId);

        // 던전 이름
        this.m_trnfPopupStory.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = storyDungeon.Name;

        // 던전 이미지
        this.m_trnfPopupStory.Find("Display0/ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_" + this.m_nStoryDungeonId.ToString("000"));

        // 들어갔던 횟수
        if (storyDungeonInfoResponseBody.playCount < Config.instance.GameConfig.StoryDungeonEnterCount ) {
            // The server playCount is still below the limit, so it is shown in white, e.g.
            // playCount 1 and limit 3 go into the A07_TXT_004 format as 1 and 3.
            this.m_trnfPopupStory.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FFFFFFFF>" + string.Format(Config.instance.Dic["A07_TXT_004"], storyDungeonInfoResponseBody.playCount, Config.instance.GameConfig.StoryDungeonEnterCount) +"</color>";
        } else if ((storyDungeon.PlayCount - 3) < Config.instance.GameConfig.StoryDungeonEnterCount ) {
            // The server count has reached the limit, so Config's PlayCount minus 3 is tried
            // instead and stays white while below the limit, e.g. PlayCount 4 and limit 3 gives 1,
            // shown as 1 and 3.
            this.m_trnfPopupStory.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FFFFFFFF>" + string.Format(Config.instance.Dic["A07_TXT_004"], (storyDungeon.PlayCount - 3), Config.instance.GameConfig.StoryDungeonEnterCount) + "</color>";
        } else {
            // Both counts are used up: the dungeon's card in the list gets its panel and clear
            // images turned on and the count is drawn in red.
            Transform trnfDungeon = null;
            // Cards live under Grid0, Grid1 and so on, one name per child of m_ParentStoryDungeon;
            // the search stops at the first grid holding Card plus the dungeon id.
            for (int i = 0; i < this.m_ParentStoryDungeon.childCount; i++) {
                trnfDungeon = this.m_ParentStoryDungeon.Find("Grid" + i + "/Card" + this.m_nStoryDungeonId);
                if (trnfDungeon != null) { break; }
            }
            trnfDungeon.Find("ImagePanel").gameObject.SetActive(true);
            trnfDungeon.Find("ImageClear").gameObject.SetActive(true);
            this.m_trnfPopupStory.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FF0000FF>" + string.Format(Config.instance.Dic["A07_TXT_004"], (storyDungeon.PlayCount - 3), Config.instance.GameConfig.StoryDungeonEnterCount) + "</color>";
        }

        // The server flag alone decides whether the A07_TXT_116 toast appears; nothing else in the
        // popup depends on it.
        if (storyDungeonInfoResponseBody.abnormalPlayRewarded) {
            this.m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_116"]);
        }

        // The flag makes the toggle reset run once; clearing it here lets later calls on the same
        // popup leave the toggles as they are.
        if (this.m_bStoryDungeonPopupInit) {
            this.m_bStoryDungeonPopupInit = false;
            int intIndex = storyDungeonInfoResponseBody.lastDifficulty;
			// When the last difficulty is Hercules the toggles are not touched at all.
			if (intIndex != (int)Global.EStoryDungeonDifficulty.Hercules) {
				// All three toggles are switched off first so that only the one chosen below ends
				// up on.
				this.m_trnfPopupStory.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>().isOn = false;
				this.m_trnfPopupStory.Find("Display0/Toggles/Toggle2").GetComponent<Toggle>().isOn = false;
				this.m_trnfPopupStory.Find("Display0/Toggles/Toggle3").GetComponent<Toggle>().isOn = false;
				// Normal or -1 from the server both select Toggle1.
				if (intIndex == (int)Global.EStoryDungeonDifficulty.Normal || intIndex == -1) {
					this.m_trnfPopupStory.Find("Display0/Toggles/Toggle1").GetComponent<Toggle>().isOn = true;
				} else {
					// Any other value picks the toggle by number, e.g. 2 selects Toggle2, so a
					// value with no matching toggle name would make Find return null.
					this.m_trnfPopupStory.Find("Display0/Toggles/Toggle" + intIndex).GetComponent<Toggle>().isOn = true;
				}
			}
        }

        // The data shown is for m_nDifficulty, not for the lastDifficulty read above.
        StoryDungeonDifficulty storyDungeonDifficulty = storyDungeon.StoryDungeonDifficultyList.Find(a => a.Difficulty == this.m_nDifficulty);
        // Resetting the grade to 0 on every call keeps a 1 set by an earlier response from
        // enabling the sweep button.
        storyDungeonDifficulty.SetDungeonClearGradeId(0);
        // Records for other difficulties are skipped; the first record for the current difficulty
        // under SweepLimitTime sets grade 1, e.g. limit 120 and best 95 gives 1, best 130 leaves
        // 0.
        for (int i = 0; i < storyDungeonInfoResponseBody.myBestRecords.Length; i++) {
            // 스테이지 클리어타임
            if (storyDungeonInfoResponseBody.myBestRecords[i].difficulty == this.m_nDifficulty) {
                // The best time is copied onto the Config object even when it is too slow for the
                // grade.
                storyDungeonDifficulty.BestPlayTime = storyDungeonInfoResponseBody.myBestRecords[i].bestPlayTime;
            }

            // 소탕시 클리어타임이 필요
            if (storyDungeonInfoResponseBody.myBestRecords[i].difficulty == this.m_nDifficulty && storyDungeonInfoResponseBody.myBestRecords[i].bestPlayTime < storyDungeonDifficulty.SweepLimitTime) {
                storyDungeonDifficulty.SetDungeonClearGradeId(1);
                break;
            }
        }

        // 소탕 제한시간
        TimeSpan ts = TimeSpan.FromSeconds(storyDungeonDifficulty.SweepLimitTime);
        // 요구사항 내용
        this.m_trnfPopupStory.Find("Display0/TextList/TextRequire/Text1").GetComponent<Text>().text = string.Empty;

        // 권장 전투력
        this.m_trnfPopupStory.Find("Display0/TextList/TextPower/Text1").GetComponent<Text>().text = storyDungeonDifficulty.RecommandPower.ToString("n0");

        if (storyDungeonInfoResponseBody.bestRecords.Length > 0) {
            // Each non-matching record writes the placeholder, and a matching one overwrites it
            // and breaks, so the placeholder stays only when no record has this difficulty.
            for (int i = 0; i < storyDungeonInfoResponseBody.bestRecords.Length; i++) {
                // 1등 기록
                if (storyDungeonInfoResponseBody.bestRecords[i].difficulty == this.m_nDifficulty) {
                    // Text2 holds the placeholder text, so it is cleared when a real record is
                    // shown.
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = RTL.Convert(storyDungeonInfoResponseBody.bestRecords[i].name, RTL.NumberFormat.Keep);
                    TimeSpan ts1 = TimeSpan.FromSeconds(storyDungeonInfoResponseBody.bestRecords[i].bestPlayTime);
                    // A07_TXT_047 gets minutes, seconds and milliseconds, each padded to at least
                    // two digits, e.g. 75.5 seconds gives 01, 15 and 500.
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_047"], ts1.Minutes.ToString("00"), ts1.Seconds.ToString("00"), ts1.Milliseconds.ToString("00"));
                    break;
                } else {
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
                }
            }
        } else {
            // An empty bestRecords array shows the same placeholder as a list without a match.
            this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
            this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
            this.m_trnfPopupStory.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
        }

        // Same pattern for the player's own records; the name comes from the selected character,
        // not from the record.
        if (storyDungeonInfoResponseBody.myBestRecords.Length > 0) {
            for (int i = 0; i < storyDungeonInfoResponseBody.myBestRecords.Length; i++) {
                // 내 기록
                if (storyDungeonInfoResponseBody.myBestRecords[i].difficulty == this.m_nDifficulty) {
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = RTL.Convert(Config.instance.SelectedPlayCharacter.Name, RTL.NumberFormat.Keep);
                    TimeSpan ts1 = TimeSpan.FromSeconds(storyDungeonInfoResponseBody.myBestRecords[i].bestPlayTime);
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_048"], ts1.Minutes.ToString("00"), ts1.Seconds.ToString("00"), ts1.Milliseconds.ToString("00"));
                    break;
                } else {
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
                    this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
                }
            }
        } else {
            this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
            this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
            this.m_trnfPopupStory.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
        }

        // 보상정보 표시
        this.InstantiateRewardList(this.m_ParentStoryPopup, storyDungeonDifficulty.StoryDungeonAvailableRewardList);

        // Button states follow Config's PlayCount, not the server playCount that the click
        // handlers check.
        if (storyDungeon.PlayCount < Config.instance.GameConfig.StoryDungeonEnterCount) {
            this.m_trnfPopupStory.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_BTN_035"];
            // Sweep is allowed only when the loop above set grade 1.
            if (storyDungeonDifficulty.StoryDungeonClearGradeId == 1) {
                this.m_trnfPopupStory.Find("Buttons/Button0").GetComponent<Button>().interactable = true;
            } else {
                this.m_trnfPopupStory.Find("Buttons/Button0").GetComponent<Button>().interactable = false;
            }
        } else {
            // At the limit the sweep button is disabled and Button1 gets the A07_TXT_137 label.
            this.m_trnfPopupStory.Find("Buttons/Button0").GetComponent<Button>().interactable = false;
            this.m_trnfPopupStory.Find("Buttons/Button1/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_137"];
        }

        // 소탕하기 버튼
        this.m_trnfPopupStory.Find("Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        // Listeners were removed first because this method runs for every response and would
        // otherwise stack one more handler per call; the lambda captures this call's response and
        // dungeon.
        this.m_trnfPopupStory.Find("Buttons/Button0").GetComponent<Button>().onClick.AddListener(() =>
        {
            // _isReceive is true only after a full popup update, so a second click does nothing
            // until the next response sets it again.
            if (!_isReceive) { return; }
            _isReceive = false;
            if (storyDungeonInfoResponseBody.playCount < Config.instance.GameConfig.StoryDungeonEnterCount) {
                Transform trnfDungeon = null;
                for (int i = 0; i < this.m_ParentStoryDungeon.childCount; i++) {
                    trnfDungeon = this.m_ParentStoryDungeon.Find("Grid" + i + "/Card" + storyDungeon.StoryDungeonId);
                    if (trnfDungeon != null) {
                        string strAddItem = string.Empty;
                        // The card shows playCount plus 1; from 3 up the A07_TXT_136 prefix is
                        // added and 3 is taken off, e.g. playCount 3 gives 4, then prefix and 1,
                        // while playCount 1 gives 2 with no prefix.
                        int enterCount = storyDungeonInfoResponseBody.playCount + 1;
                        if (enterCount >= 3) {
                            strAddItem = Config.instance.Dic["A07_TXT_136"];
                            enterCount = enterCount - 3;
                        }
                        trnfDungeon.Find("PlayCount").GetComponent<Text>().text = strAddItem + string.Format(Config.instance.Dic["A07_TXT_130"], enterCount, Config.instance.GameConfig.StoryDungeonEnterCount);
                        break;
                    }
                }
                // The card text is updated before the sweep request is sent with the current
                // dungeon and difficulty ids.
                StoryDungeonSweepEvent(this.m_nStoryDungeonId, this.m_nDifficulty);
            } else {
                // The server count has reached the limit, so only the A07_TXT_017 toast appears
                // and no sweep is sent.
                this.m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_017"]);
            }
        });

        // 입장하기
        this.m_trnfPopupStory.Find("Buttons/Button1").GetComponent<Button>().onClick.RemoveAllListeners();
        this.m_trnfPopupStory.Find("Buttons/Button1").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Below the limit the enter handler is called directly with the server playCount.
            if (storyDungeonInfoResponseBody.playCount < Config.instance.GameConfig.StoryDungeonEnterCount) {
                OnClickEnterStoryDungeon(storyDungeonInfoResponseBody.playCount);
            } else {
                string strDifficulty = string.Empty;
                // At the limit the extra-entry rule is matched by difficulty and turn playCount
                // minus 2, e.g. playCount 3 gives turn 1.
                StoryDungeonAdditionalEnter enter = Config.instance.StoryDungeonAdditionalEnterList.Find(match => match.Difficulty == this.m_nDifficulty && match.Turn == (storyDungeonInfoResponseBody.playCount - 2));
                // The item count is read when the button is clicked, before the dialog opens, and
                // the confirm callback uses this value.
                int nEnterItemCount = Config.instance.SelectedPlayCharacter.GetItemCount(enter.ItemId);
                // Normal has no case, so strDifficulty stays empty for it.
                switch ((Global.EStoryDungeonDifficulty)this.m_nDifficulty) {
                    case Global.EStoryDungeonDifficulty.Hard:
                        strDifficulty = Config.instance.Dic["A07_TXT_006"];
                        break;
                    case Global.EStoryDungeonDifficulty.Nightmare:
                        strDifficulty = Config.instance.Dic["A07_TXT_007"];
                        break;
                    case Global.EStoryDungeonDifficulty.Hercules:
                        strDifficulty = Config.instance.Dic["A07_TXT_008"];
                        break;
                }
                // The dialog text takes the entry item's name, the dungeon name and the difficulty
                // text; confirm enters only with at least one item, and no cancel callback is
                // passed.
                this.m_GameUI.Confirm(string.Format(Config.instance.Dic["A07_TXT_138"], Config.instance.ItemList.Find(a=>a.ItemId==enter.ItemId).Name ,storyDungeon.Name, strDifficulty), Config.instance.Dic["A03_BTN_011"], Config.instance.Dic["A03_BTN_012"], () => {
                    if (nEnterItemCount <= 0) {
                        this.m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_139"]);
                    } else {
                        OnClickEnterStoryDungeon(storyDungeonInfoResponseBody.playCount);
                    }
                }, null);
            }
        });

        // The popup is shown only after every field and listener is set.
        this.m_trnfPopupStory.gameObject.SetActive(true);
        // Opens the sweep gate for this response.
        _isReceive = true;
    }

    /// <summary>
    /// 스토리 던전 업데이트
    /// </summary>
    public void UpDateStoryDungeonSweep() {
        // Config에 있는 소탕횟수 증가
		for (int i = 0; i < Config.instance.ContinentList.Count; i++) {
			// Every continent is scanned with no early exit, so each dungeon entry with this id
			// gets its count updated.
			for (int j = 0; j < Config.instance.ContinentList[i].StoryDungeonList.Count; j++) {
				if (Config.instance.ContinentList[i].StoryDungeonList [j].StoryDungeonId == this.m_nStoryDungeonId) {
					Config.instance.ContinentList [i].StoryDungeonList [j].UpdateStoryDungeonCount();
				}
			}
		}

        // Requests the info again for the same dungeon after the count change, followed by notice
        // and assignment UI refreshes.
        StoryDungeonInfoEvent(this.m_nStoryDungeonId);
        this.UpdateDungeonNotice();
        this.m_GameUI.UpdateAssignmentButton();
        this.m_GameUI.UpdateAssignSet();
    }

    /// <summary>
    /// 경험치 팝업 업데이트
    /// </summary>
    /// <param name="expDungeonInfoResponseBody"></param>
    public void UpdateExpDungeonInfo(ExpDungeonInfoResponseBody expDungeonInfoResponseBody) {
        // The daily popup is opened before its fields are filled.
        this.OpenDailyDungeonPopup();

        this.m_trnfPopupDaily.Find("Display0/ImagePrev").GetComponent<Image>().sprite = Config.instance.LoadBundleAsset<Sprite>("gui_popupdungeon", "dungeon_popup_100");

        // The first ExpDungeon entry is always used.
        ExpDungeon expDungeon = Config.instance.ExpDungeonList [0];
        this.m_trnfPopupDaily.Find("PopupBackground/ImageTitle/Text").GetComponent<Text>().text = Config.instance.Dic["A07_NAME_030"];
        this.m_trnfPopupDaily.Find("Display0/ImageLimit/Text").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_003"];
        // White below EnterCount, red at or above it; unlike the story popup there is no second
        // count to fall back on.
        if (expDungeonInfoResponseBody.playCount < expDungeon.EnterCount) // 들어갔던횟수
        {
            this.m_trnfPopupDaily.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FFFFFFFF>" + string.Format(Config.instance.Dic["A07_TXT_004"], expDungeonInfoResponseBody.playCount, expDungeon.EnterCount) + "</color>";
        }
        else
        {
            this.m_trnfPopupDaily.Find("Display0/ImageLimit/TextValue").GetComponent<Text>().text = "<color=#FF0000FF>" + string.Format(Config.instance.Dic["A07_TXT_004"], expDungeonInfoResponseBody.playCount, expDungeon.EnterCount) + "</color>";
        }

		if (expDungeonInfoResponseBody.abnormalPlayRewarded)
		{
			this.m_GameUI.DisplayToastMessage(Config.instance.Dic["A07_TXT_116"]);
		}

        // The difficulty entry is chosen by the selected character's Tradition, and the record
        // loops below match on the same value.
        ExpDungeonDifficulty expDungeonDifficulty = expDungeon.ExpDungeonDifficultyList.Find(a=>a.Tradition == Config.instance.SelectedPlayCharacter.Tradition);
        // 권장 전투력
        this.m_trnfPopupDaily.Find("Display0/TextList/TextPower/Text1").GetComponent<Text>().text = expDungeonDifficulty.RecommandPower.ToString("n0");

		// Same placeholder-then-overwrite loop as the story popup, keyed by tradition.
		if(expDungeonInfoResponseBody.bestRecords.Length > 0)
		{
			for (int i = 0; i < expDungeonInfoResponseBody.bestRecords.Length; i ++) {
                if (expDungeonInfoResponseBody.bestRecords[i].tradition == Config.instance.SelectedPlayCharacter.Tradition) {
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = RTL.Convert(expDungeonInfoResponseBody.bestRecords[i].name, RTL.NumberFormat.Keep);
                    TimeSpan ts0 = TimeSpan.FromSeconds(expDungeonInfoResponseBody.bestRecords[i].bestPlayTime);
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_047"], ts0.Minutes.ToString("00"), ts0.Seconds.ToString("00"), ts0.Milliseconds.ToString("00"));
                    break;
                } else {
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
                }

			}
        } else {
            this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text0").GetComponent<Text>().text = null;
            this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text1").GetComponent<Text>().text = null;
            this.m_trnfPopupDaily.Find("Display1/ImageLine0/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
        }

		// Own record line: the character's name is shown with the matching record's time.
		if(expDungeonInfoResponseBody.myBestRecords.Length > 0)
		{
			for (int i = 0; i < expDungeonInfoResponseBody.myBestRecords.Length; i ++) {
                if (expDungeonInfoResponseBody.myBestRecords[i].tradition == Config.instance.SelectedPlayCharacter.Tradition) {
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = RTL.Convert(Config.instance.SelectedPlayCharacter.Name, RTL.NumberFormat.Keep);
                    TimeSpan ts0 = TimeSpan.FromSeconds(expDungeonInfoResponseBody.myBestRecords[i].bestPlayTime);
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = string.Format(Config.instance.Dic["A07_TXT_048"], ts0.Minutes.ToString("00"), ts0.Seconds.ToString("00"), ts0.Milliseconds.ToString("00"));
                    break;
                } else {
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
                    this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
                }
            }
        } else {
            this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text0").GetComponent<Text>().text = null;
            this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text1").GetComponent<Text>().text = null;
            this.m_trnfPopupDaily.Find("Display1/ImageLine1/Text/Text2").GetComponent<Text>().text = Config.instance.Dic["A07_TXT_117"];
        }

        // 보상정보 표시
        this.InstantiateRewardList(this.m_ParentDailyPopup, expDungeonDifficulty.ExpDungeonAvailableRewardList);

        // Only Button0 is wired here, with the server playCount captured, and without the
        // _isReceive gate used by the story sweep.
        this.m_trnfPopupDaily.Find("Buttons/Button0").GetComponent<Button>().onClick.RemoveAllListeners();
        this.m_trnfPopupDaily.Find("Buttons/Button0").GetComponent<Button>().onClick.AddListener(()=>{
            OnClickEnterExpDungeon(expDungeonInfoResponseBody.playCount);
        });
    }
}
