/*
 * Scene view for the team battlefield. Awake creates the controller, which stores this view and
 * sends the enter request. Start registers the UI handlers and sets up the panels. PlayStartBGM
 * plays the arena music on loop.
 */
using UnityEngine;

public class TeamBattlefieldView : InGame
{
	private TeamBattlefieldController _controller;
	
	public override IViewController Controller
	{
		get {return _controller;}
		protected set
		{
			_controller = value as TeamBattlefieldController;
		}
	}
	
	public override void Awake ()
	{
		Controller = new TeamBattlefieldController(this);
	}

	protected override void Start ()
	{
		base.Start();

		_gameUI.RegisterHandlers(_controller);
		
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);

		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);

		_gameUI.OpenDungeonPanel(PlayerLocation.TeamBattleField);
	}

	public override void PlayStartBGM()
	{
		PlayBGM("BGM_A_Arena", true);
	}
}
