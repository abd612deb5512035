/*
 * Unity scene component for a story dungeon that owns a DungeonController and carries out its
 * timed presentation steps. Awake creates the controller, whose constructor already sends the
 * enter command, and Start then registers it with the game UI. The controller drives the boss and
 * clear sequences by starting this component's coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dungeon : InGame
{
	private DungeonController _controller;

	public override IViewController Controller
	{
		get
		{
			return this._controller;
		}
		protected set
		{
			// Any value that is not a DungeonController is stored as null.
			this._controller = (value as DungeonController);
		}
	}

    public Dungeon()
    {
    }

	public override void Awake()
	{
		this.Controller = new DungeonController(this, 1);
	}

    protected override void Start()
    {
        base.Start();
        _gameUI.RegisterHandlers(_controller);
        _gameUI.ShowRightBottomBattleMenu(true);
        _gameUI.ShowQuestInfo(false);
        _gameUI.ShowAutoPlayerButton(true);
        _gameUI.ShowRightTopMenu(false);
        _gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.Dungeon);
    }

    public void OpenDungeonTalk(TalkScriptElement[] scripts)
	{
		base.StartCoroutine(this.OpenDungeonTalkSequence(scripts));
	}

	private IEnumerator OpenDungeonTalkSequence(TalkScriptElement[] scripts)
	{
		this._gameUI.IsMovable = false;
		yield return new WaitForSeconds(1f);
		this._gameUI.OpenDungeonTalkPopup(scripts);
		yield break;
	}

    private void OnDestroy()
    {
        _controller.SendExitDungeon();
    }

	/// <summary>
	/// The controller starts this by name, so renaming it breaks that call. The win animation fires
	/// after 1 second and the clear display opens after 3 seconds in total.
	/// </summary>
	public IEnumerator DungeonClear(ClientCommon.ServerEventBody.SEBStoryDungeonClearEventBody storyDungeonClearEventBody)
	{
		this.gameUI.ClearPopup();
		this.gameUI.CloseBuffPopup();
		this.gameUI.UpdateDungeonState((byte)DungeonState.Clear);
		yield return new WaitForSeconds(1f);
		// Needs a scene object named Player that carries an Animator.
		GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");
		yield return new WaitForSeconds(2f);
		this.gameUI.DisplayDungeonClear(storyDungeonClearEventBody, false, 0f);
		yield break;
	}

	public IEnumerator DungeonBossWaitSec(ClientCommon.PacketData.PDStoryDungeonMonsterInstance[] monsters, bool bAuto)
	{
		// The boss appears 2 seconds after the battle-start event reaches the controller.
		yield return new WaitForSeconds(2f);
		this._controller.DisplayDungeonBoss(monsters, bAuto);
		yield break;
	}

	public void DungeonBossAppears(Transform boss, PlayerControl player, string DungeonName, string bossName, bool bAuto)
	{
		this.gameUI.IsMovable = false;
		this.gameUI.DisplayDungeonBossAppears(boss, this.cameraControl, DungeonName, bossName, bAuto);
		this.PlayBGM("BGM_A_BossBattle", true);
	}

	public override void PlayStartBGM()
	{
		base.PlayStartBGM();
		this.PlayBGM("BGM_A_StoryDungeon", true);
	}

	public void DestroyGameObject(GameObject gmObj)
	{
		UnityEngine.Object.Destroy(gmObj);
	}
}
