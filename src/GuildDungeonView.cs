/*
 * Unity view for the guild dungeon. Awake creates the GuildDungeonController, which sends the
 * enter command at once, and Start registers its handlers with the game UI. The dungeon HUD is set
 * up only in Initialize, once the enter reply arrives.
 */
using System.Collections;
using ClientCommon.ServerEventBody;
using UnityEngine;

public class GuildDungeonView : InGame
{
	private GuildDungeonController _controller;
	
	public override IViewController Controller
	{
		get { return _controller; }
		protected set
		{
			_controller = value as GuildDungeonController;
		}
	}
	
	public override void Awake()
	{
        Controller = new GuildDungeonController(this);
	}

	protected override void Start()
	{
		base.Start();
		_gameUI.RegisterHandlers(_controller);
	}

	public void Initialize()
	{
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);
		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);
		_gameUI.OpenDungeonPanel(PlayerLocation.GuildDungeon);
	}

    /// <summary>
    /// Started by name through StartCoroutine("DungeonClear", body), so renaming this method breaks
    /// the clear sequence without a compile error. It waits 1 s, fires the win trigger, waits 2 s,
    /// then shows the clear panel.
    /// </summary>
    public IEnumerator DungeonClear(SEBGuildDungeonClearEventBody body)
	{
		gameUI.ClearPopup();

		yield return new WaitForSeconds(1.0f);
		
		GameObject.Find("Player").GetComponent<Animator>().SetTrigger("win");
		
		yield return new WaitForSeconds(2.0f);

		gameUI.DisplayDungeonClear(body, false);
	}
	
	public override void PlayStartBGM()
	{
		PlayBGM("BGM_A_GuildDungeon", true);
	}
}
