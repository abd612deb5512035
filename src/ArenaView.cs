/*
 * Unity view for the arena scene. Awake builds its ArenaController, and Start registers the
 * controller's handlers with the game UI and sets the visible menus and the arena dungeon panel.
 * Update sends an arena exit when keypad 5 is pressed.
 */
using UnityEngine;

public class ArenaView : InGame
{
	ArenaController _controller;

	public override IViewController Controller
	{
		get { return _controller; }
		// The as cast keeps only an ArenaController; any other controller type leaves _controller
		// null.
		protected set { _controller = value as ArenaController; }
	}

	public override void Awake()
	{
		Controller = new ArenaController(this);
	}

	protected override void Start()
	{
		base.Start();
		
		_gameUI.RegisterHandlers(this._controller);
		
		_gameUI.ShowRightBottomBattleMenu(true);
		_gameUI.ShowQuestInfo(false);
		_gameUI.ShowAutoPlayerButton(true);
		_gameUI.ShowRightTopMenu(false);
		_gameUI.ShowLeftTopMenu(false);
        _gameUI.OpenDungeonPanel(PlayerLocation.Arena);
	}

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Keypad5))
        {
            _controller.SendArenaExit();
        }
    }

    public override void PlayStartBGM()
    {
        PlayBGM("BGM_A_Arena", true);
    }
}
