/*
 * Unity view for the guild battlefield scene. Awake creates the GuildBattlefieldController, whose
 * constructor already sends the enter request. Start then registers that controller's handlers
 * with the game UI and sets which HUD parts are shown.
 */
using UnityEngine;

public class GuildBattlefieldView : InGame
{
	private GuildBattlefieldController _controller;
	
	public override IViewController Controller
	{
		get { return _controller; }
		protected set
		{
			// The setter casts with as, so assigning any other controller type leaves the field
			// null.
			_controller = value as GuildBattlefieldController;
		}
	}
	
	public override void Awake()
	{
        Controller = new GuildBattlefieldController(this);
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

        _gameUI.OpenDungeonPanel(PlayerLocation.GuildBattleField);
	}
	
	public override void PlayStartBGM()
	{
		PlayBGM("BGM_A_Arena", true);
	}
}
